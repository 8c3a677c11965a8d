using System.Collections;
using System.Collections.Generic;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Interface used by <see cref="C1GridExpressionAddIn"/> expression editor to interact with various controls
    /// for which it could be used.
    /// </summary>
    public interface ISupportExpressions
    {
        /// <summary>
        /// Gets or sets source for the expression validation and evaluation.
        /// </summary>
        IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// Gets <see cref="ExpressionEditorCollection"/> instance for containing an expressions
        /// with corresponding column names.
        /// </summary>
        ExpressionEditorCollection ExpressionEditors { get; }

        /// <summary>
        /// Sets the value to the properties of collection items required for evaluation.
        /// </summary>
        /// <param name="row">Row index of collection item.</param>
        /// <param name="colName">Name of column or property.</param>
        /// <param name="value">Value to set.</param>
        void SetCellValue(int row, string colName, object value);
    }
}
