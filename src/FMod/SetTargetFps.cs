/*
 * Sets the application's target frame rate when the component wakes, using the serialized value,
 * 60 by default.
 */
using UnityEngine;

namespace FMod
{
    public class SetTargetFps : MonoBehaviour
    {
        [SerializeField]
        private int targetFps = 60;

        public void Awake()
        {
            Application.targetFrameRate = targetFps;
        }
    }
}
