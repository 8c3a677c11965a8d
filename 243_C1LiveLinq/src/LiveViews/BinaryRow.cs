using System;
using System.Linq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Transactions;

namespace C1.LiveLinq.LiveViews
{
    /// <summary>
    /// ViewRow that corresponds to a result of binary operation such as join/groupjoin that enhanced with meta information 
    /// and enchanced to support C1LinqSourceUpdater properties and events.
    /// </summary>
    internal class BinaryRow<TOuter, TInner, TResult> : ViewRow<TResult>
    {
        /// <summary>
        /// The rows from each source that produced this joined result. Either one can be an empty
        /// item when only the other side has data.
        /// </summary>
        ViewRow<TOuter> _outer;
        ViewRow<TInner> _inner;

        /// <summary>
        /// Returns original (non-enhanced) item of Outer ViewRow.
        /// Can be empty item, if the view is empty on Outer side while Inner is not.
        /// </summary>
        public ViewRow<TOuter> Outer
        {
            get { return _outer; }

            set
            {
                // The field is swapped inside the pinning scope, so pinning bookkeeping brackets
                // every change of source row.
                using (BeginChangingSourcesToPin())
                {
                    _outer = value;
                }
            }
        }

        /// <summary>
        /// Returns original (non-enhanced) item of Inner ViewRow.
        /// Can be empty item, if the view is empty on Inner side while Outer is not.
        /// </summary>
        public ViewRow<TInner> Inner
        {
            get { return _inner; }
            set
            {
                using (BeginChangingSourcesToPin())
                {
                    _inner = value;
                }
            }
        }

        /// <summary>
        /// The unwrapped items of the outer and inner rows, in that order.
        /// </summary>
        internal sealed override object ArgItem1
        {
            get { return this.Outer.ValueInternal; }
        }

        internal sealed override object ArgItem2
        {
            get { return this.Inner.ValueInternal; }
        }

        internal override bool HasSameSourceAs(ViewRow other)
        {
            // Another BinaryRow of the same type arguments counts as sharing a source when either
            // side shares one. One matching side is enough.
            return 
                base.HasSameSourceAs(other) || 
                (other as BinaryRow<TOuter, TInner, TResult>) is var row &&
                row != null &&
                (this.Outer.HasSameSourceAs(row.Outer) || this.Inner.HasSameSourceAs(row.Inner));
        }

        internal BinaryRow(ViewRow<TOuter> outer, ViewRow<TInner> inner, TResult item, BinaryView<TOuter, TInner, TResult> owner)
            : base(item, owner)
        {
            // Assigning through the properties means the initial rows also go through the pinning
            // scope.
            this.Outer = outer;
            this.Inner = inner;
        }

        /// <summary>
        /// Gets the actual target to redirect row updates through
        /// </summary>
        internal override ViewRow GetUpdateTarget()
        {
            // Owner must be a BinaryView with the same type arguments. Any other owner makes the
            // cast yield null.
            var view = this.Owner as BinaryView<TOuter, TInner, TResult>;

            // Every case returns or throws, so the body runs only once. Null means neither side
            // accepts updates.
            for (; ; )
            {
                switch (view.UpdateSide)
                {
                    case UpdateSide.None: return null;
                    case UpdateSide.Outer: return this.Outer;
                    case UpdateSide.Inner: return this.Inner;
                    default: throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }

    /// <summary>
    /// A pair of arguments which specify data sources of binary operation,
    /// e.g. BinaryView&lt;Order, Customer, Invoice&gt;
    /// </summary>
    internal struct BinaryViewArgs<TOuter, TInner>
    {
        internal ViewArgument<TOuter> Outer;
        internal ViewArgument<TInner> Inner;
        /// <summary>
        /// All three copy methods carry this flag over unchanged.
        /// </summary>
        internal bool IsUpdateTarget;     // true it the last argument in the chain of binary operations

        /// <summary>
        /// Each argument is copied through its own Clone, not shared with the original.
        /// </summary>
        internal BinaryViewArgs<TOuter, TInner> Clone()
        {
            return new BinaryViewArgs<TOuter, TInner> { Outer = this.Outer.Clone(), Inner = this.Inner.Clone(), IsUpdateTarget = this.IsUpdateTarget };
        }
        internal BinaryViewArgs<TOuter, TInner> DestroyOrder()
        {
            return new BinaryViewArgs<TOuter, TInner> { Outer = this.Outer.DestroyOrder(), Inner = this.Inner.DestroyOrder(), IsUpdateTarget = this.IsUpdateTarget };
        }
        internal BinaryViewArgs<TOuter, TInner> Clone(ViewImpl<TOuter> newOuter, ViewImpl<TInner> newInner)
        {
            return new BinaryViewArgs<TOuter, TInner> { Outer = this.Outer.Clone(newOuter), Inner = this.Inner.Clone(newInner), IsUpdateTarget = this.IsUpdateTarget };
        }
    }
}
