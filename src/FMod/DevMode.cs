/*
 * Keeps a static dev-mode flag that starts false and stays true once SetAsDevMode is called.
 */
using UnityEngine;

namespace FMod {
    public class DevMode : MonoBehaviour
    {
        private static bool isInDevMode;

        public static bool IsInDevMode
        {
            get { return isInDevMode; }
        }
        
        public static void SetAsDevMode()
        {
            isInDevMode = true;
        }
    }
}
