using C1.WinUI.Core;
using System.Reflection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a column that displays numeric values.
    /// </summary>
    public class GridNumericColumn : GridColumn
    {
        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="GridNumericColumn"/> class.
        /// </summary>
        public GridNumericColumn()
        {
            // Numbers are right-aligned by default only when the column is created without a
            // property; the property-based constructor keeps the base alignment.
            HorizontalAlignment = HorizontalAlignmentEx.Right;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridNumericColumn"/> class based on the specified <see cref="PropertyInfo"/>.
        /// </summary>
        /// <param name="property">
        /// A <see cref="PropertyInfo"/> instance representing the property to bind to numeric values.
        /// </param>
        public GridNumericColumn(PropertyInfo property) : base(property)
        {
        }

        /// <summary>
        /// Gets or sets the minimum value to display within cell column.
        /// </summary>
        public double? Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum value to display within cell column.
        /// </summary>
        public double? Maximum { get; set; }

        /// <summary>
        /// Gets or sets the amount to increment or decrement when pressing the spin buttons.
        /// </summary>
        public double? Step { get; set; }

        #endregion Public Interface
    }
}
