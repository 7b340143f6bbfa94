using System;

namespace ActionLib.Common.Utils
{
    /// <summary>
    /// Raises an event or calls a callback only when something is attached.
    /// </summary>
    public static class EventUtil
    {
        public static void dispatch(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        public static void dispatch<T>(this Action<T> action, T arg)
        {
            if (action != null)
            {
                action(arg);
            }
        }
    }
}
