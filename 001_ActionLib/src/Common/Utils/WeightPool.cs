/*
 * Chooses a key with chance weight / total. It draws a position below the summed weights and walks
 * the entries, subtracting each weight, until the position drops below zero.
 */
using System.Collections.Generic;

namespace ActionLib.Common.Utils
{
    /// <summary>
    /// Picks objects at random by relative weight; a picked object stays in the pool.
    /// </summary>
    public class WeightPool<T>
    {
        private readonly Dictionary<T, int> _weights;
        private readonly int _totalWeight;

        public WeightPool(Dictionary<T, int> weights)
        {
            _weights = weights;
            foreach (int weight in weights.Values)
            {
                _totalWeight += weight;
            }
        }

        public T acquireObject()
        {
            // With A:1 and B:3 the total is 4; a draw of 2 leaves 1 after A and -2 after B, so B
            // is picked.
            int position = RandomUtil.random.Next(_totalWeight);
            foreach (KeyValuePair<T, int> pair in _weights)
            {
                position -= pair.Value;
                if (position < 0)
                {
                    return pair.Key;
                }
            }
            // Reached when every weight is zero or the dictionary is empty: Next(0) gives 0, which
            // no subtraction takes below zero.
            return default(T);
        }
    }
}
