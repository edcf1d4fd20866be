using UnityEngine;

namespace FMod
{
    // Put this script on an object to run the app in Dev Mode.
    public class DevModeMarker : MonoBehaviour
    {
        /// <summary>
        /// The flag stays set after this object is destroyed.
        /// </summary>
        public void Awake()
        {
            DevMode.SetAsDevMode();
        }
    }
}
