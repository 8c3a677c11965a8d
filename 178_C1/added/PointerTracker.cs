// The pointers TouchInputRouter has seen go down and not yet up, by pointer id (written from its calls;
// 234's ActivePointerCollection is the earlier edition).
using System.Collections.Generic;

namespace C1.Win.TouchToolKit
{
    internal class PointerTracker
    {
        private readonly Dictionary<uint, PointerEventArgs> _pointers = new Dictionary<uint, PointerEventArgs>();

        public int PointersCount
        {
            get { return _pointers.Count; }
        }

        /// <summary>A repeated down for the same id replaces the stored state.</summary>
        public void Add(uint id, PointerEventArgs state)
        {
            _pointers[id] = state;
        }

        public bool Remove(uint id)
        {
            return _pointers.Remove(id);
        }

        /// <summary>The last state of the pointer, or null when it is not down.</summary>
        public PointerEventArgs GetState(uint id)
        {
            PointerEventArgs state;
            return _pointers.TryGetValue(id, out state) ? state : null;
        }

        public void Reset()
        {
            _pointers.Clear();
        }
    }
}
