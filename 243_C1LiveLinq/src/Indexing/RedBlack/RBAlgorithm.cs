using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Expressions;
using SmartAssembly.Attributes;

///<summary>
///The RedBlack.RBAlgorithm indexing algorithm class.
///</summary>
namespace C1.LiveLinq.Indexing.RedBlack
{
    ///<summary>
    ///Represents the indexing algorithm.
    ///</summary>
    sealed class RBAlgorithm : IndexingAlgorithm
    {
        /// <summary>
        /// Gets a value indicating whether this indexing algorithm supports Join operations.
        /// </summary>
        /// <value>
        /// if this indexing algorithm supports Join operations, true; otherwise, false.
        /// </value>
        internal override bool SupportsJoin
        {
            // Every capability flag of this algorithm returns true, so callers that check these
            // flags may send joins, ranges, prefix lookups, ordering, grouping, subindexes and
            // group joins to this index.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this indexing algorithm supports range queries.
        /// </summary>
        /// <value>
        /// if this indexing algorithm supports a range queries, true;
        /// otherwise, false.
        /// </value>
        internal override bool SupportsRangeSearch
        {
            // A red-black tree keeps keys sorted, so a range is a walk between two bounds in key
            // order.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this indexing algorithm supports "StartsWith" queries, such as
        /// "WHERE StartsWith(key, keyValue)".
        /// </summary>
        /// <value>
        /// if this indexing algorithm supports "StartsWith" operations, true; otherwise, false.
        /// </value>
        internal override bool SupportsStartsWith
        {
            // Keys sharing a prefix sit next to each other in sorted order, so a prefix lookup is
            // also a range walk.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this indexing algorithm supports fast ordering (ie. OrderBy operations).
        /// </summary>
        /// <value>
        /// If this indexing algorithm supports fast ordering, true; otherwise, false.
        /// </value>
        internal override bool SupportsOrdering
        {
            // Walking the tree in order yields items already sorted by key, so no separate sort is
            // needed.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this indexing algorithm supports group by operations.
        /// </summary>
        /// <value>
        /// if this indexing algorithm supports group by operations, true; otherwise, false.
        /// </value>
        internal override bool SupportsGroupBy
        {
            // Equal keys are adjacent in the tree, so groups can be read off in one pass.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this indexing algorithm supports subindexes.
        /// </summary>
        /// <value>
        /// If this indexing algorithm supports subindexes, true; otherwise, false.
        /// </value>
        internal override bool SupportsSubindexes
        {
            get { return true; }
        }

        /// <summary>
        /// Gets value indicating whether this indexing algorithm supports GroupJoin operations.
        /// </summary>
        /// <value>
        /// if this indexing algorithm supports GroupJoin operations, true; otherwise, false.
        /// </value>
        internal override bool SupportsGroupJoin
        {
            get { return true; }
        }

        /// <summary>
        /// Creates an index based on this index algorithm (a red-black tree index).
        /// </summary>
        /// <typeparam name="T">The element type of the source.</typeparam>
        /// <typeparam name="TKey">The element type of the key.</typeparam>
        /// <param name="source">
        /// The input source for which to create the index.
        /// </param>
        /// <param name="keySelector">
        /// The key selector for the elements.
        /// </param>
        /// <param name="keyIsUnique">
        /// The value indicating whether the key is unique. If true, it is known that the key is unique
        /// across all source items; this parameter may assist with creating a compact index.
        /// </param>
        /// <param name="locale">
        /// The locale to use when indexing string keys.
        /// </param>
        /// <returns>
        /// The index created.
        /// </returns>
        /// <exception cref="ArgumentNullException" accessor="get">
        /// The value of keySelector is null.
        ///-or-
        /// The value of source is null.
        ///</exception>
        internal override Index<T, TKey> CreateIndex<T, TKey>(IObservableSource<T> source, Function<T, TKey> keySelector, bool keyIsUnique, System.Globalization.CultureInfo locale)
        {
            // keySelector is checked first, so when both arguments are null the exception names
            // keySelector.
            Argument.NotNull(keySelector, "keySelector");
            Argument.NotNull(source, "source");
            // Only T is given explicitly; TKey is inferred from keySelector, and keyIsUnique and
            // locale are passed through unchanged.
            return RBIndex<T>.Create(source, keySelector, keyIsUnique, locale);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "Red Black Tree indexing algorithm";
        }
    }
}
