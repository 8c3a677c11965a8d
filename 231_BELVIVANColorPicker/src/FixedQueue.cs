/*
 * Keeps at most Capacity items in arrival order, dropping the oldest when a new one would exceed
 * the limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELVIVAN.ColorPicker
{
    class FixedQueue<T>
    {
        private List<T> _queue = new List<T>();
        public int Capacity { get; private set; }
        public FixedQueue(int capacity)
        {
            Capacity = capacity;
        }

        public void Enqueue(T item)
        {
            // Only equality with Capacity is checked; with capacity 0, the first call reaches
            // RemoveAt(0) on an empty list, which throws.
            if(_queue.Count == this.Capacity)
            {
                _queue.RemoveAt(0);
            }
            _queue.Add(item);
        }

        public void Clear()
        {
            _queue.Clear();
        }

        public bool Contains(T item)
        {
            return _queue.Contains(item);
        }

        /// <summary>
        /// Force an item to the last element of the queue.
        /// </summary>
        /// <param name="item"></param>
        public void ForceEnqueue(T item)
        {
            // An absent item is not added; duplicates are allowed, and only the first occurrence
            // moves to the end.
            if (_queue.Contains(item))
            {
                _queue.Remove(item);
                _queue.Add(item);
            }
        }

        public IList<T> ToList()
        {
            return new List<T>(_queue);
        }

        public int Count 
        {
            get { return _queue.Count; }
        }
    }
}
