using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Represents an interface for the Apply To item range displayed in the Conditional Formatting dialog. 
    /// </summary>
    /// <remarks>
    /// <para>The Apply To item range can be "10", "20:30", "0:$" or "$:$".</para>
    /// <para>Use the <see cref="IItemRange.SetRange(int, int, string[])"/> method
    /// to specify the range bounds. Use the <see cref="IItemRange.IsInRange"/> method to
    /// test whether the specific item falls into this range.</para>
    /// </remarks>
    public interface IItemRange : IEquatable<IItemRange>, INotifyPropertyChanged, ICloneable, IXmlSerializable
    {
    /// <summary>
        /// Resets the range to the specified first and last items.
        /// </summary>
        /// <param name="firstItem">The index of the first item in the range. Specify -1
        /// (or <see langword="null"/> reference in Visual Basic code) to represent the last item
        /// bound ("$" sign) in the range.</param>
        /// <param name="lastItem">The index of the last item in the range. Specify -1
        /// (or <see langword="null"/> reference in Visual Basic code) to represent the last item
        /// bound ("$" sign) in the range.</param>
        /// <param name="fields">One or several fields to which this range applies. If this argument
        /// is not set, the range applies to all the fields.</param>
        void SetRange(int firstItem, int lastItem, params string[] fields);

        /// <summary>
        /// Returns <see langword="true"/> if the item with the specified index is in range.
        /// </summary>
        /// <param name="item">The index of the item to check for containment.</param>
        /// <param name="field">The field name to which this range applies.</param>
        /// <returns><see langword="true" /> if the item with the specified index is
        /// in the range, <see langword="false" /> otherwise.</returns>
        bool IsInRange(int item, string field);
    }
}
