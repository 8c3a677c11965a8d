/*
 * Row list whose elements are themselves rows, since TRow derives from ViewRow<T>, so the row
 * selector is the identity. GetRowEnumerator exposes the elements typed as ViewRow<T>.
 */
using System;
using System.Collections.Generic;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.LiveViews
{
    internal class RowListWithEvents<TRow, T> : RowListWithEventsBase<TRow, T>
        where TRow : ViewRow<T>
    {
        public RowListWithEvents(Action<RowChange<T>> onChanged, int count) : base(r => r, onChanged, count)
        {
        }

        public RowListWithEvents(Action<RowChange<T>> onChanged)
            : base(r => r, onChanged)
        {
        }

        /// <summary>
        /// The wrapping iterator disposes the inner enumerator when iteration ends or is abandoned.
        /// </summary>
        internal IEnumerator<ViewRow<T>> GetRowEnumerator()
        {
            using (var e = GetEnumerator())
                while (e.MoveNext())
                {
                    TRow row = e.Current;
                    yield return row;
                }
        }
    }
}
