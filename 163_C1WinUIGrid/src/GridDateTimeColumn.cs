using C1.WinUI.Core;
using System.Reflection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a column that binds DateTime values to a <see cref="DatePicker"/>.
    /// </summary>
    public class GridDateTimeColumn : GridColumn
    {
        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDateTimeColumn"/> class.
        /// </summary>
        public GridDateTimeColumn()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridDateTimeColumn"/> class based on the specified <see cref="PropertyInfo"/>.
        /// </summary>
        /// <param name="property">
        /// A <see cref="PropertyInfo"/> instance representing the property to bind to DateTime values.
        /// </param>
        public GridDateTimeColumn(PropertyInfo property) : base(property)
        {
        }

        /// <summary>
        /// Gets or sets the display mode for the DateTime values (allow date, or time only).
        /// </summary>
        public GridDateTimeColumnMode Mode { get; set; }

        #endregion Public Interface

        #region Implementation

        /// <summary>
        /// Gets the display text for the cell.
        /// </summary>
        /// <param name="cellType">
        /// The type of cell.
        /// </param>
        /// <param name="row">
        /// The current <see cref="GridRow"/>.
        /// </param>
        /// <returns>
        /// The text to display in the cell.
        /// </returns>
        public override string GetCellText(GridCellType cellType, GridRow row)
        {
            // Only data cells are formatted here; every other cell type falls through to the base
            // text.
            if (cellType == GridCellType.Cell)
            {
                var value = Grid.GetCellValue(cellType, row, this);
                switch (cellType)
                {
                    case GridCellType.Cell:
                        // With no Format set, the short date pattern "d" is used in Date mode and
                        // the short time pattern "t" otherwise, both following the current
                        // culture.
                        return GetFormattedString(value, DataMap, ValueConverter, string.IsNullOrWhiteSpace(Format) ? (Mode == GridDateTimeColumnMode.Date ? "d" : "t") : Format);
                }
            }
            return base.GetCellText(cellType, row);
        }

        /// <summary>
        /// Creates an editing element for the cell.
        /// </summary>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell being edited.
        /// </param>
        /// <returns>
        /// The element to use for the editing.
        /// </returns>
        protected internal override FrameworkElement CreateCellEditor(GridRow row)
        {
            var value = Grid[row, this] as DateTime?;
            if (Mode == GridDateTimeColumnMode.Date)
            {
                var datePicker = new DatePicker();
                datePicker.BorderThickness = ThicknessEx.Create(0);
                datePicker.CornerRadius = CornerRadiusEx.Create(0);
                // An empty cell opens the picker on today's date and a time picker on midnight, so
                // confirming an untouched editor writes that default.
                datePicker.Date = new DateTimeOffset(value != null ? value.Value.Date : DateTime.Today);
                datePicker.Padding = Grid.CellPadding;
                datePicker.SetBackground(Grid.EditorBackground);
                datePicker.SetForeground(Grid.EditorForeground);
                return datePicker;
            }
            else
            {
                var timePicker = new TimePicker();
                timePicker.BorderThickness = ThicknessEx.Create(0);
                timePicker.CornerRadius = CornerRadiusEx.Create(0);
                timePicker.Time = value != null ? value.Value.TimeOfDay : TimeSpan.Zero;
                timePicker.Padding = Grid.CellPadding;
                timePicker.SetBackground(Grid.EditorBackground);
                timePicker.SetForeground(Grid.EditorForeground);
                return timePicker;
            }
        }

        /// <summary>
        /// Gets the value from the cell editor that will be set as the cell value.
        /// </summary>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell being edited.
        /// </param>
        /// <param name="editor">
        /// The <see cref="FrameworkElement"/> being used as the cell editor.
        /// </param>
        /// <returns>
        /// The value from the editor element.
        /// </returns>
        protected internal override object GetEditorValue(GridRow row, FrameworkElement editor)
        {
            var currentValue = Grid[row, this] as DateTime?;
            if (Mode == GridDateTimeColumnMode.Date)
            {
                // DatePicker.Date is a DateTimeOffset; taking DateTime keeps the picked calendar
                // date and drops the offset.
                var value = (editor as DatePicker).Date.DateTime as DateTime?;
                if (currentValue == null)
                {
                    return value;
                }
                // Comparing the picked date with the stored date and time always differs when the
                // stored value has a time part, so this branch also runs when the date is
                // unchanged.
                if (value != currentValue)
                {
                    // The picker yields the date at midnight, so the stored hour, minute and
                    // second are added back; for example a picked 5 March with a stored 14:30:15
                    // gives 5 March 14:30:15. Milliseconds are not carried over.
                    return value?.AddHours(currentValue.Value.Hour).AddMinutes(currentValue.Value.Minute).AddSeconds(currentValue.Value.Second);
                }
                return currentValue;
            }
            else
            {
                TimeSpan? time = (editor as TimePicker).Time;
                // A cleared time picker leaves the stored value as it is instead of writing null.
                if (time == null)
                {
                    return currentValue;
                }
                if (currentValue == null)
                {
                    return DateTime.Today.Add(time.Value);
                }
                // The date part is kept and the time replaced; for example 5 March 14:30 with a
                // picked 09:00 gives 5 March 09:00.
                currentValue = currentValue.Value.Date;
                return currentValue.Value.Add(time.Value);
            }
        }

        #endregion Implementation
    }
}
