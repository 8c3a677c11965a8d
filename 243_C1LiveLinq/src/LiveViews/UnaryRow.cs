/*
 * Row of a single-input view that keeps the source row it was derived from. Updates are routed to
 * that source row, and two rows count as having the same source when their source rows do.
 */
#nullable disable

namespace C1.LiveLinq.LiveViews
{
    internal class UnaryRow<TSource, TResult> : ViewRow<TResult>
    {
        public readonly ViewRow<TSource> Source;

        public TSource SourceItem
        {
            get {
                // A null source gives default(TSource) instead of throwing.
                if (Source == null)
                    return default(TSource);
                return Source.Item;
            }
        }

        internal override object ArgItem1
        {
            get { return SourceItem; }
        }

        /// <summary>
        /// Source rows are compared only when the other row is of the same generic UnaryRow type.
        /// </summary>
        internal override bool HasSameSourceAs(ViewRow other)
        {
            if (base.HasSameSourceAs(other))
                return true;
            var otherRow = other as UnaryRow<TSource, TResult>;
            return otherRow != null && Source.HasSameSourceAs(otherRow.Source);
        }

        internal UnaryRow(ViewRow<TSource> source, TResult result, ViewImpl<TResult> owner):base(result, owner)
        {
            Source = source;
        }
        
        /// <summary>
        /// Updates on this row go to the source row it was derived from.
        /// </summary>
        internal override ViewRow GetUpdateTarget()
        {
            return Source;
        }
    }
}
