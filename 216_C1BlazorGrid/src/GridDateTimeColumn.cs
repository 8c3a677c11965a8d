/*
 * Edits DateTime cells with a native text input. It is a date input in Date mode and a time input
 * in every other mode. GetCellEditorFragment writes the cell value in a fixed invariant format the
 * input accepts. GetEditorValue later parses the edited text in that same format and merges it
 * with the parts of the old cell value that the input did not show.
 */
using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.ComponentModel.Design;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a column bound to a DateTime.
    /// </summary>
    public class GridDateTimeColumn : GridColumn
    {
        /// <summary>
        /// Creates new instance of <see cref="GridDateTimeColumn"/>.
        /// </summary>
        public GridDateTimeColumn() : base()
        {
        }

        /// <summary>
        /// Creates new instance of <see cref="GridDateTimeColumn"/>.
        /// <param name="property">The property metadata to bind the column to.</param>
        /// </summary>
        public GridDateTimeColumn(PropertyInfo property) : base(property)
        {
        }


        /// <summary>
        /// Determines whether column is date, time or datetime column and whether to allow editing of values other than data and time parts.
        /// </summary>
        [Parameter]
        public GridDateTimeColumnMode Mode { get; set; }

        protected internal override RenderFragment GetCellEditorFragment(GridRow row, Action<ComponentBase> editorCreated)
        {
            return (RenderTreeBuilder b) =>
            {
                // A cell value that is not a DateTime becomes null here, so the editor starts
                // empty.
                var value = Grid[row, this] as DateTime?;
                b.OpenComponent<C1TextBox>(0);
                b.AddAttribute(1, nameof(C1TextBox.Style), new C1Style()
                {
                    Width = C1StyleLength.FitParent,
                    Height = C1StyleLength.FitParent,
                    BorderWidth = 0,
                    BorderRadius = 0,
                    Padding = Grid.CellPadding
                });
                b.AddAttribute(2, nameof(C1TextBox.Type), Mode == GridDateTimeColumnMode.Date ? TextBoxType.Date : TextBoxType.Time);
                // The formats must match the ones parsed in GetEditorValue: yyyy-MM-dd for date
                // inputs and HH:mm for time inputs.
                b.AddAttribute(3, nameof(C1TextBox.Text), 
                    Mode == GridDateTimeColumnMode.Date ? value?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) ?? "" : value?.ToString("HH:mm", CultureInfo.InvariantCulture) ?? "");
                b.AddComponentReferenceCapture(4, r => editorCreated(r as ComponentBase));
                b.CloseComponent();
            };
        }

        protected internal override object? GetEditorValue(GridRow row, ComponentBase editor)
        {
            var dateTime = Grid[row, this] as DateTime?;
            // The base class supplies the editor's raw value, which is expected to be the input's
            // text.
            var val = base.GetEditorValue(row, editor) as string;
            if (Mode == GridDateTimeColumnMode.Date)
            {
                // If parsing fails, TryParseExact sets newDate to DateTime.MinValue and that value
                // is used.
                DateTime.TryParseExact(val, "yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out var newDate);
                if (!dateTime.HasValue)
                {
                    return newDate;
                }
                else
                {
                    // The old time of day is carried over to the new date down to seconds, while
                    // milliseconds are dropped. For example, an old value at 14:35:20.500 edited
                    // to a new date gives that date at 14:35:20.
                    return newDate.AddHours(dateTime.Value.Hour).AddMinutes(dateTime.Value.Minute).AddSeconds(dateTime.Value.Second);
                }
            }
            else
            {
                // The format has no date part, so the parsed time is placed on the current date.
                DateTime.TryParseExact(val, "HH:mm", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out var newTime);
                if (!dateTime.HasValue)
                {
                    return newTime;
                }
                else
                {
                    dateTime = dateTime.Value.Date;
                    // The old date is kept and only the hour and minute change, so seconds reset
                    // to zero. For example, an old value at 09:10:45 edited to 17:30 gives the
                    // same day at 17:30:00.
                    return dateTime.Value.AddHours(newTime.Hour).AddMinutes(newTime.Minute);
                }
            }
        }
    }
}
