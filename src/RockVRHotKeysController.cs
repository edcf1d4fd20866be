/*
 * Holds two hot keys and a read-only capture status field for the RockVR video capture; it
 * declares no methods.
 */
using RockVR.Video;
using UnityEngine;

public class RockVRHotKeysController : MonoBehaviour
{
    [SerializeField]
    private KeyCode startStopKey = KeyCode.Z;
    [SerializeField]
    private KeyCode pauseContinueKey = KeyCode.X;

    [Space]
    [SerializeField]
    [ReadOnly]
    private VideoCaptureCtrlBase.StatusType status;
}
