namespace ActionLib.Common.Utils
{
    public static class ArrayUtil
    {
        public static T getRandomItem<T>(this T[] array)
        {
            return array[RandomUtil.random.Next(array.Length)];
        }

        /// <summary>
        /// Shuffles in place (Fisher-Yates).
        /// </summary>
        public static void shuffle<T>(T[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = RandomUtil.random.Next(i + 1);
                T item = array[i];
                array[i] = array[j];
                array[j] = item;
            }
        }

        /// <summary>
        /// The index after the given one, wrapping to 0 after the last.
        /// </summary>
        public static int nextIndex<T>(T[] array, int index)
        {
            return (index + 1) % array.Length;
        }
    }
}
