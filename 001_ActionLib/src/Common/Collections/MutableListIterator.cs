/*
 * Walks a list by a cursor index that MoveNext advances before reading, and remove moves that
 * cursor back when it deletes an item at or before it, so later items keep their turn.
 */
using System.Collections.Generic;

namespace ActionLib.Common.Collections
{
    /// <summary>
    /// Walks a list that may lose items through remove while it is walked; no item is skipped.
    /// </summary>
    public class MutableListIterator<T>
    {
        private readonly List<T> _list;
        private int _index = -1;
        private T _current;

        public MutableListIterator(List<T> list)
        {
            _list = list;
        }

        public T Current
        {
            get { return _current; }
        }

        public bool MoveNext()
        {
            _index++;
            if (_index >= _list.Count)
            {
                _current = default(T);
                return false;
            }
            _current = _list[_index];
            return true;
        }

        public void remove(T item)
        {
            int index = _list.IndexOf(item);
            if (index < 0)
            {
                return;
            }
            _list.RemoveAt(index);
            // Removal shifts every later item down one: with the cursor at 2, removing index 1
            // sets it to 1, so the next MoveNext reads the item that moved to 2.
            if (index <= _index)
            {
                _index--;
            }
        }
    }
}
