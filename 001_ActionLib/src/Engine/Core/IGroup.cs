/*
 * Contravariant group of ElementBase items with add, remove, count and emptiness queries, plus
 * emptyEvent and changeEvent.
 */
using System;

namespace ActionLib.Engine.Core
{
    public interface IGroup<in T> where T : ElementBase
    {
        event Action<object> emptyEvent;
        event Action<object> changeEvent;
        int count { get; }
        bool isEmpty { get; }
        bool hasItems { get; }
        void add(T item);
        void remove(T item);
    }
}
