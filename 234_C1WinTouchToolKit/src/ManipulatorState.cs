/*
 * Tracks each active pointer of a manipulation by its id. ManipulatorState holds where the pointer
 * went down, the point used in the last processed step, and the point waiting for the next step.
 * ManipulatorCollection keeps them in insertion order with linear lookups by id, and ItemAt(0) is
 * the earliest remaining pointer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// 记录触点Move状态信息
    /// </summary>
    internal class ManipulatorState
    {
        public ManipulatorState(uint id)
        {
            this.ID = id;
        }


        public uint ID { get; private set; }

        public System.Drawing.Point InitialPoint { get; set; }

        public System.Drawing.Point PreviousPoint { get; set; }

        /// <summary>
        /// Null until the pointer reports a move in the current round; ManipulationProcessor copies
        /// it into PreviousPoint and clears it after each processed step.
        /// </summary>
        public System.Drawing.Point? CurrentPoint { get; set; }
    }

    internal class ManipulatorCollection : IEnumerable<ManipulatorState>
    {
        private List<ManipulatorState> _list = new List<ManipulatorState>();

        public bool Contains(uint id)
        {
            foreach (var i in this._list)
            {
                if (i.ID == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rejects a duplicate id with InvalidOperationException, so each id appears at most once.
        /// </summary>
        public void Add(ManipulatorState state)
        {
            if (this.Contains(state.ID))
                throw new InvalidOperationException("不允许加已经存在的ID");

            this._list.Add(state);
        }

        /// <summary>
        /// An unknown id is ignored. Removing an item shifts later pointers down, which changes
        /// what ItemAt returns.
        /// </summary>
        public void Remove(uint id)
        {
            for (int i = 0; i < this._list.Count; i++)
            {
                var item = this._list[i];
                if (item.ID == id)
                {
                    this._list.RemoveAt(i);
                    return;
                }
            }
        }

        public int Count => this._list.Count;

        /// <summary>
        /// Returns null for an id that is not in the list.
        /// </summary>
        public ManipulatorState this[uint id]
        {
            get
            {
                foreach (var item in this._list)
                {
                    if (item.ID == id)
                        return item;
                }
                return null;
            }
        }

        public ManipulatorState ItemAt(int index)
        {
            return this._list[index];
        }

        public IEnumerator<ManipulatorState> GetEnumerator()
        {
            return this._list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._list.GetEnumerator();
        }

        internal void Clear()
        {
            this._list.Clear();
        }
    }
}
