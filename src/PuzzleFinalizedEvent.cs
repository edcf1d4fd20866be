/*
 * Relays the static PuzzleFinalizer.OnFinalized event to the inspector-assigned ordered dispatcher
 * for as long as this object exists.
 */
using UnityEngine;
using UnityEngine.Events;

using FH.Core.Architecture;

public class PuzzleFinalizedEvent : MonoBehaviour
{
    [SerializeField]
    private FH.Core.Architecture.OrderedEventDispatcher onFinalized;


    public void Awake()
    {
        PuzzleFinalizer.OnFinalized += PuzzleFinalizer_OnFinalized;
    }

    public void OnDestroy()
    {
        PuzzleFinalizer.OnFinalized -= PuzzleFinalizer_OnFinalized;
    }

    private void PuzzleFinalizer_OnFinalized()
    {
        // The null-conditional call skips dispatching when no dispatcher is assigned.
        onFinalized?.Dispatch();
    }
}
