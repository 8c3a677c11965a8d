/*
 * Turns list modifications into RowChange<T> events. Each stored element is mapped to its row by a
 * selector, the source change kind is converted to a row change kind, and the top of a stack of
 * extra information is attached to the event. RemoveAt(ordinal, oldItem) pushes the removed item
 * for the duration of the removal, so the resulting event carries it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.LiveViews
{
    internal class RowListWithEventsBase<TData, T> : ListWithEventsBase<TData, RowChange<T>>
    {
        readonly Func<TData,ViewRow<T>> _rowSelector;
        /// <summary>
        /// A stack lets nested pushes be undone in order. FirstOrDefault returns the most recently
        /// pushed value, or null when the stack is empty.
        /// </summary>
        Stack<object> _additionalInfos = new Stack<object>();

        internal void PushAdditionalInfo(object info)
        {
            _additionalInfos.Push(info);
        }

        internal void PopAdditionalInfo()
        {
            _additionalInfos.Pop();
        }

        internal override RowChange<T> CreateEventData(TData data, SourceChangeType changeType, int ordinal)
        {
            return new RowChange<T>(_rowSelector(data), changeType.ToRowChangeType(), ordinal, _additionalInfos.FirstOrDefault());
        }

        public RowListWithEventsBase(Func<TData, ViewRow<T>> rowSelector, Action<RowChange<T>> onChanged, int count)
            : base(onChanged, count)
        {
            _rowSelector = rowSelector;
        }

        /// <summary>
        /// Passes 4 as the count argument of the full constructor.
        /// </summary>
        public RowListWithEventsBase(Func<TData, ViewRow<T>> rowSelector, Action<RowChange<T>> onChanged)
            : this(rowSelector, onChanged, 4)
        {
        }

        /// <summary>
        /// The finally block pops even when the removal throws, keeping pushes and pops balanced.
        /// </summary>
        internal void RemoveAt(int ordinal, T oldItem)
        {
            PushAdditionalInfo(oldItem);
            try
            {
                RemoveAt(ordinal, true);
            }
            finally
            {
                PopAdditionalInfo();
            }
        }
    }
}
