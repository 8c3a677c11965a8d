/*
 * A fixed ring of ten slots keeps the newest items in arrival order, with logical index 0 as the
 * oldest. Once the ring is full, Enqueue drops the oldest item to make room.
 */
using System;
using System.Collections.Generic;


namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// 环实现
    /// </summary>
    internal class HistoryCollection<T>
    {
        private List<T> _history = new List<T>(maxCount);
        internal const int maxCount = 10;

        private int start;
        private int count;

        public HistoryCollection()
        {
            // Fills all ten slots with default values so Enqueue can assign by slot index.
            this._history.AddRange(new T[maxCount]);
        }

        public T this[int index]
        {
            get { return this._history[this.GetInnerListIndex(index)]; }
        }

        public T Last
        {
            get { return this[Count - 1]; }
        }

        public virtual void Enqueue(T snap)
        {
            if (this.count == maxCount)
            {
                this.Dequeue();
            }

            this.count++;
            this._history[this.GetInnerListIndex(this.count - 1)] = snap;
        }

        public virtual void Dequeue()
        {
            if (this.count == 0)
                throw new Exception();

            this.start++;
            if (this.start == maxCount)
            {
                this.start = 0;
            }

            this.count--;
        }

        public int Count
        {
            get { return this.count; }
        }

        /// <summary>
        /// Maps a logical index to a slot; for example, start 8 and index 3 give slot 1. Indexes
        /// outside 0..Count-1 throw, and so does Last on an empty ring.
        /// </summary>
        private int GetInnerListIndex(int index)
        {
            if (index < 0 || index >= this.count)
            {
                throw new Exception();
            }

            return (this.start + index) % maxCount;
        }

        /// <summary>
        /// Resets only the count; start and the slot contents stay as they were.
        /// </summary>
        internal void Clear()
        {
            this.count = 0;
        }
    }
}
