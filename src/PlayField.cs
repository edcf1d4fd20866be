/*
 * At Awake, works out whether the screen has a notch, marks the field initialized and raises the
 * static OnInited event. CheckHasNotch returns false, so HasNotch is false.
 */
using System;
using UnityEngine;

public class PlayField : MonoBehaviour
{
    /// <summary>
    /// Starts with an empty handler so the event can be invoked without a null check.
    /// </summary>
    public static event Action OnInited = () => { };

    public bool HasNotch { get; private set; }

    private bool inited;
    public bool Inited
    {
        get
        {
            return inited;
        }
        private set
        {
            inited = value;
        }
    }

    [Header("Test")]
    [SerializeField]
    private bool test_hasNotch;


    public void Awake()
    {
        Init();
    }

    private void Init()
    {
        HasNotch = CheckHasNotch();

        // Inited is set before the event fires, so listeners that read it see true.
        Inited = true;
        OnInited();
    }

    private bool CheckHasNotch()
    {
        return false;
    }
}
