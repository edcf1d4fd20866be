using System.Collections.Generic;

namespace GD
{
    public static class ListExtensions
    {
        /// <summary>
        /// An item drawn uniformly; the list must not be empty.
        /// </summary>
        public static T GetRandomItem<T>(this List<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
