/*
 * At Start, fires the inspector event if the play field reports a notch.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnNotchEvent : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onNotch = new UnityEvent();


    public void Start()
    {
        if (Entry.Instance.playField.HasNotch)
        {
            onNotch.Invoke();
        }
    }
}
