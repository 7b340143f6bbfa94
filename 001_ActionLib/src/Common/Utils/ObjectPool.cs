using System;
using System.Collections.Generic;

namespace ActionLib.Common.Utils
{
    /// <summary>
    /// Reuses instances: getObject takes a pooled one or makes one with objectFactory, and runs
    /// initAction on every hand-out.
    /// </summary>
    public class ObjectPool<T>
    {
        private readonly Stack<T> _objects = new Stack<T>();

        public Func<T> objectFactory;
        public Action<T> initAction;

        public ObjectPool()
        {
        }

        public ObjectPool(Func<T> objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public T getObject()
        {
            T result;
            lock (_objects)
            {
                if (!_objects.TryPop(out result))
                {
                    result = objectFactory();
                }
            }
            if (initAction != null)
            {
                initAction(result);
            }
            return result;
        }

        public void putObject(T item)
        {
            lock (_objects)
            {
                _objects.Push(item);
            }
        }

        /// <summary>
        /// Fills the pool up to count instances.
        /// </summary>
        public void precacheObjects(int count)
        {
            lock (_objects)
            {
                while (_objects.Count < count)
                {
                    _objects.Push(objectFactory());
                }
            }
        }
    }
}
