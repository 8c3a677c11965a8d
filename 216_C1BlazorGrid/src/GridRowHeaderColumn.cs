/*
 * Renders the row header cells, choosing their look from each row's editing state. A row that is
 * not being edited gets the base column's styling and content. A row in the Editing state gets a
 * centered edit icon. A row in any other state keeps whatever style it was given and shows an
 * activity indicator.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents the default row header column.
    /// </summary>
    public class GridRowHeaderColumn : GridColumn
    {
        /// <summary>
        /// Creates new instance of <see cref="GridRowHeaderColumn"/>.
        /// </summary>
        public GridRowHeaderColumn() : base()
        {
            // The header column has fixed size and position, so users can neither resize it nor
            // drag it.
            AllowResizing = false;
            AllowDragging = false;
        }

        protected internal override void PrepareCellStyle(GridCellType cellType, GridRow row, C1Style style, C1Thickness internalBorders)
        {
            var state = row.EditingState;
            // Only a row in the None state gets base styling. An editing row gets only centered
            // content, and any other state leaves the style as it came in.
            if (state == GridRowEditingState.None)
            {
                base.PrepareCellStyle(cellType, row, style, internalBorders);
            }
            else if (state == GridRowEditingState.Editing)
            {
                style.JustifyContent = C1StyleJustifyContent.Center;
            }
        }

        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridRow row)
        {
            var state = row.EditingState;
            if (state == GridRowEditingState.None)
            {
                return base.GetCellContentRenderFragment(cellType, row);
            }
            else if (state == GridRowEditingState.Editing)
            {
                return (RenderTreeBuilder builder) =>
                {
                    // The grid's EditIconTemplate is used when it is set, otherwise the built-in
                    // edit icon, sized to DefaultIconSize.
                    builder.AddContent(0, Grid.EditIconTemplate ?? C1IconTemplate.Edit, new C1Style
                    {
                        Width = C1GridControl.DefaultIconSize,
                        Height = C1GridControl.DefaultIconSize
                    });
                };
            }
            else
            {
                // Every state other than None and Editing falls through to here and shows a
                // spinner of the same size as the edit icon.
                return (RenderTreeBuilder builder) =>
                {
                    builder.OpenComponent<C1ActivityIndicator>(0);
                    builder.AddAttribute(1, nameof(C1ActivityIndicator.Style), new C1Style
                    {
                        Width = C1GridControl.DefaultIconSize,
                        Height = C1GridControl.DefaultIconSize
                    });
                    builder.CloseComponent();
                };
            }
        }
    }

}
