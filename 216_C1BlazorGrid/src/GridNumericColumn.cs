using C1.Blazor.Core;
using C1.Blazor.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Globalization;
using System.Reflection;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a column bound to a numeric value.
    /// </summary>
    public class GridNumericColumn : GridColumn
    {
        /// <summary>
        /// Creates new instance of <see cref="GridNumericColumn"/>.
        /// </summary>
        public GridNumericColumn() : base()
        {
            // Only the parameterless constructor right-aligns. The PropertyInfo overload keeps the
            // base alignment.
            HorizontalAlignment = HorizontalAlignmentEx.Right;
        }

        /// <summary>
        /// Creates new instance of <see cref="GridNumericColumn"/>.
        /// <param name="property">The property metadata to bind the column to.</param>
        /// </summary>
        public GridNumericColumn(PropertyInfo property) : base(property)
        {
        }

        /// <summary>
        /// Gets or sets the minimum value for the editor content.
        /// </summary>
        [Parameter]
        public double? Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum value for the editor content.
        /// </summary>
        [Parameter]
        public double? Maximum { get; set; }

        /// <summary>
        /// Gets or sets the amount to decrement or increment with the spin buttons of the editor.
        /// </summary>
        [Parameter]
        public double? Step { get; set; }

        protected internal override RenderFragment GetCellEditorFragment(GridRow row, Action<ComponentBase> editorCreated)
        {
            return (RenderTreeBuilder builder) =>
            {
                builder.OpenComponent<C1TextBox>(0);
                builder.AddAttribute(1, nameof(C1TextBox.Style), new C1Style(Grid.EditorStyle)
                {
                    Width = C1StyleLength.FitParent,
                    Height = C1StyleLength.FitParent,
                    BorderWidth = 0,
                    BorderRadius = 0,
                    Padding = Grid.CellPadding,
                    TextAlign = HorizontalAlignment.ToTextAlignment()
                });
                // The value is formatted with the invariant culture, which is what a number
                // input accepts.
                builder.AddAttribute(2, nameof(C1TextBox.Text), Convert.ToString(Grid[row, this], CultureInfo.InvariantCulture) ?? "");
                builder.AddAttribute(3, nameof(C1TextBox.Type), TextBoxType.Number);
                // Step, Min and Max are emitted only when set, so the browser defaults apply
                // otherwise.
                if (Step != null)
                {
                    builder.AddAttribute(4, nameof(C1TextBox.Step), (TextBoxStep)Step.Value);
                }
                if (Minimum != null)
                {
                    builder.AddAttribute(5, nameof(C1TextBox.Min), (TextBoxMinMax)Minimum.Value);
                }
                if (Maximum != null)
                {
                    builder.AddAttribute(6, nameof(C1TextBox.Max), (TextBoxMinMax)Maximum.Value);
                }
                // The captured reference is assumed to be a C1TextBox.
                builder.AddComponentReferenceCapture(7, r => editorCreated((r as C1TextBox)!));
                builder.CloseComponent();
            };
        }
    }
}
