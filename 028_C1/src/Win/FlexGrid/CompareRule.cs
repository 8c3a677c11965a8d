using System;
using System.ComponentModel;

#nullable disable

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Confirms that the value of one data-bound field or its associated control and 
    /// the value of another data-bound field or its associated control are equal.
    /// </summary>
    public class CompareRule : ValidationRule
    {

        /// <summary>
        /// Gets or sets a property to compare with the current property.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RCC.OtherProperty", "A property to compare with the current property.")]
        public string OtherProperty
        {
            get;
            set;
        }


        /// <summary>
        /// Gets a value indicating the validation result.
        /// </summary>
        /// <param name="value">The value of editor.</param>
        public override EditorValidationFailedReason Validate(object value)
        {
            // Any missing link from rule to collection to column to the grid's column collection
            // makes the rule fail, never pass.
            ColumnCollection grid_cols = this.ParentCollection?.Column?._coll as ColumnCollection;
            if (grid_cols == null) 
            {
                return EditorValidationFailedReason.Compare;
            }

            var col_name = this.OtherProperty;
            // An OtherProperty that names no column in the grid also fails the comparison.
            if (!grid_cols.Contains(col_name))
            {
                return EditorValidationFailedReason.Compare;
            }

            var grid = grid_cols?.Grid;
            if (grid == null)
            {
                return EditorValidationFailedReason.Compare;
            }

            var edit_handler = grid.EditHandler;
            if (edit_handler == null)
            {
                return EditorValidationFailedReason.Compare;
            }

            // The row comes from the active edit handler, so this rule only gives a meaningful
            // result while a cell is being edited.
            int row_idx = edit_handler.Row;
            if (row_idx == -1)
            {
                return EditorValidationFailedReason.Compare;
            }

            object another_value = grid.GetData(row_idx, col_name);
            // The editor value is coerced to the other cell's type before comparing, so "5" typed
            // against an int 5 compares equal. A value that cannot be coerced throws instead of
            // returning a failure reason.
            if (another_value != null)
            {
                if (Util.Types.Compare(
                    Util.Types.Coerce(value, another_value.GetType(), /*throw*/true),
                    another_value) == 0)
                {
                    return EditorValidationFailedReason.None;
                }
            }
            else
            {
                // When the other cell is null, only a null or empty editor value counts as equal.
                if (string.IsNullOrEmpty(value?.ToString()))
                {
                    return EditorValidationFailedReason.None;
                }
            }

            return EditorValidationFailedReason.Compare;
        }
    }
}
