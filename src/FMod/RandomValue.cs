using UnityEngine;

namespace FMod
{
    /// <summary>
    /// An random float number which could always get same result after pinned value.
    /// </summary>
    [System.Serializable]
    public struct RandomFloat
    {
        /// <summary>
        /// Not marked SerializeField, so the pin is not saved with the object; values set up in the
        /// Inspector start with a pin of 0, not MinValue.
        /// </summary>
        private float pinnedValue;

        public float PinnedValue
        {
            get { return pinnedValue; }
            private set { pinnedValue = value; }
        }
        
        /// <summary>
        /// Assigning this goes through the implicit float conversion, so each call draws a new
        /// value in [MinValue, MaxValue] and stores it; it does not reuse the previous pin.
        /// </summary>
        public void PinAValue()
        {
            PinnedValue = this;
        }

        [SerializeField]
        private float minValue;

        public float MinValue
        {
            get { return minValue; }
            private set { minValue = value; }
        }
        [SerializeField]
        private float maxValue;

        public float MaxValue
        {
            get { return maxValue; }
            private set { maxValue = value; }
        }

        /// <summary>
        /// A random float which could always get same result after pinned value.
        /// </summary>
        /// <param name="min">Default pinned value is min.</param>
        /// <param name="max">Generated value range: [min, max]</param>
        public RandomFloat(float min, float max)
        {
            minValue = min;
            maxValue = max;
            pinnedValue = min;
        }

        /// <summary>
        /// Each conversion draws a fresh value and ignores PinnedValue. Unity's float Range
        /// includes both ends, e.g. (1, 2) can return exactly 2.
        /// </summary>
        public static implicit operator float(RandomFloat randomFloat)
        {
            return Random.Range(randomFloat.MinValue, randomFloat.MaxValue);
        }
    }

    /// <summary>
    /// An random int number which could always get same result after pinned value.
    /// </summary>
    [System.Serializable]
    public struct RandomInt
    {
        private int pinnedValue;

        public int PinnedValue
        {
            get { return pinnedValue; }
            private set { pinnedValue = value; }
        }

        /// <summary>
        /// Pin a random result and next time get same random result.
        /// </summary>
        public void PinAValue()
        {
            // Draws through the implicit int conversion, so the pin lies in [MinValue, MaxValue)
            // when max is greater than min.
            PinnedValue = this;
        }

        [SerializeField]
        private int maxValue;

        public int MaxValue
        {
            get { return maxValue; }
            private set { maxValue = value; }
        }

        [SerializeField]
        private int minValue;

        public int MinValue
        {
            get { return minValue; }
            private set { minValue = value; }
        }

        /// <summary>
        /// A random int which could always get same result after pinned value.
        /// </summary>
        /// <param name="min">Default pinned value is min.</param>
        /// <param name="max">Generated value range: [min, max)</param>
        public RandomInt(int min, int max)
        {
            minValue = min;
            maxValue = max;
            pinnedValue = min;
        }

        /// <summary>
        /// Unity's int Range excludes the max, e.g. (0, 3) gives 0, 1 or 2. When min equals max it
        /// returns min.
        /// </summary>
        public static implicit operator int(RandomInt randomInt)
        {
            return Random.Range(randomInt.MinValue, randomInt.MaxValue);
        }
    }
}
