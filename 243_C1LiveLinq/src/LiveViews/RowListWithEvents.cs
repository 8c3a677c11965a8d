/*
 * Shorthand row list whose stored element type is ViewRow<T>, forwarding both constructors.
 */
using System;
using C1.LiveLinq.DataStructures;

namespace C1.LiveLinq.LiveViews
{
    internal class RowListWithEvents<T> : RowListWithEvents<ViewRow<T>, T>
    {
        public RowListWithEvents(Action<RowChange<T>> onChanged, int count) : base(onChanged, count)
        {
        }

        public RowListWithEvents(Action<RowChange<T>> onChanged)
            : base(onChanged)
        {
        }
    }
}
