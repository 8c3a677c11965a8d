using System.Collections.Generic;

namespace C1.Win.RulesManager.Model
{
    /// <summary>
    /// Specifies the needed methods in addition to the basic collection interfaces.
    /// </summary>
    public interface IItemRangeCollection : IList<IItemRange>
    {
        /// <summary>
        /// Specifies enumeration of the item ranges that should be added to the collection.
        /// </summary>
        /// <param name="ranges">The ranges to add to the collection.</param>
        void AddRange(IEnumerable<IItemRange> ranges);

        /// <summary>
        /// Sets a range from a string representation.
        /// </summary>
        /// <param name="text">Item range formatted as a string.</param>
        /// <returns>If text doesn't represent a range returns <see langword="false"/>;
        /// otherwise returns <see langword="true"/>.</returns>
        bool SetRange(string text);
    }
}
