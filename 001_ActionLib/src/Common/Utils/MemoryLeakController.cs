using System;
using System.Collections.Generic;
using ActionLib.Common.Logging;

namespace ActionLib.Common.Utils
{
    /// <summary>
    /// Holds weak references to objects that should go away; collectAndTest collects garbage and
    /// logs the tracked objects still alive.
    /// </summary>
    public static class MemoryLeakController
    {
        private static readonly Logger _logger = new Logger(nameof(MemoryLeakController));
        private static readonly List<WeakReference> _objects = new List<WeakReference>();

        public static void trackObject(object target)
        {
            _objects.Add(new WeakReference(target));
        }

        public static void collectAndTest()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            _objects.RemoveAll(reference => !reference.IsAlive);
            foreach (WeakReference reference in _objects)
            {
                _logger.warnFormat("still alive: {0}", reference.Target);
            }
        }
    }
}
