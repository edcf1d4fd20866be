using System.Collections.Generic;

namespace GD
{
    public interface IWeighted
    {
        float Weight { get; }
    }

    public static class Weighter
    {
        /// <summary>
        /// Picks an item with a chance proportional to its weight.
        /// </summary>
        public static T PickOne<T>(List<T> items) where T : IWeighted
        {
            float total = 0;
            foreach (T item in items)
                total += item.Weight;

            float pick = UnityEngine.Random.Range(0, total);
            foreach (T item in items)
            {
                pick -= item.Weight;
                if (pick < 0)
                    return item;
            }

            // A draw of exactly the total lands on the last item.
            return items[items.Count - 1];
        }
    }
}
