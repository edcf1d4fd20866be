using UnityEngine;

namespace FMod
{
    /// <summary>
    /// A string set in the inspector, used where a string is wanted.
    /// </summary>
    [System.Serializable]
    public class MString
    {
        [SerializeField]
        private string value;

        public static implicit operator string(MString mString)
        {
            return mString?.value;
        }
    }
}
