using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a column that is specifically for displaying the row header. The row header can also display row editing and row change state.
    /// </summary>
    public class GridRowHeaderColumn : GridColumn
    {
        #region Public Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="GridRowHeaderColumn"/> class.
        /// </summary>
        public GridRowHeaderColumn()
        {
            // The header column has a fixed width and position in the grid.
            AllowResizing = false;
            AllowDragging = false;
        }

        #endregion Public Interface

        #region Implementation

        /// <summary>
        /// Gets the type of content that should be created for the given cell type.
        /// </summary>
        /// <param name="cellType">
        /// The type of cell.
        /// </param>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell.
        /// </param>
        /// <returns>
        /// An object kind or type to be consumed by the <see cref="CreateCellContent"/> method.
        /// </returns>
        protected internal override object GetCellContentType(GridCellType cellType, GridRow row)
        {
            // The content type follows the row's editing state: the default content when idle, an
            // edit icon while editing, and a progress ring in every transitional state.
            var rowState = row.EditingState;
            switch (rowState)
            {
                case GridRowEditingState.None:
                    return base.GetCellContentType(cellType, row);
                case GridRowEditingState.Editing:
                    // The same fallback is used in CreateCellContent so that the template compared
                    // there equals the one returned here.
                    return Grid.EditIconTemplate ?? C1IconTemplate.Edit;
                default:
                    return typeof(ProgressRing);
            }
        }

        /// <summary>
        /// Creates an element for the cell based on a given content type.
        /// </summary>
        /// <param name="cellType">
        /// The type of cell.
        /// </param>
        /// <param name="cellContentType">
        /// An object kind or type that must be handled when creating the element.
        /// </param>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell.
        /// </param>
        /// <returns>
        /// The element to use.
        /// </returns>
        protected internal override FrameworkElement CreateCellContent(GridCellType cellType, object cellContentType, GridRow row)
        {
            var editTemplate = Grid.EditIconTemplate ?? C1IconTemplate.Edit;
            // The row editing icon has a size set to it.
            if (editTemplate.Equals(cellContentType))
            {
                var content = editTemplate.CreateContent<C1Icon>();
                content.SetRenderSize(C1GridControl.DefaultIconSize, C1GridControl.DefaultIconSize);
                return content;
            }
            else if (typeof(ProgressRing).Equals(cellContentType))
            {
                var progressRing = new ProgressRing()
                {
                    Width = C1GridControl.DefaultIconSize,
                    Height = C1GridControl.DefaultIconSize,
                };
                return progressRing;
            }

            return base.CreateCellContent(cellType, cellContentType, row);
        }

        /// <summary>
        /// Prepares the content element based on the specified cell type and associated data.
        /// </summary>
        /// <param name="cellContent">
        /// The content element to bind to.
        /// </param>
        /// <param name="cellType">
        /// The <see cref="GridCellType"/> that owns the element.
        /// </param>
        /// <param name="row">
        /// The <see cref="GridRow"/> that owns the cell.
        /// </param>
        protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
        {
            var rowState = row.EditingState;
            switch (rowState)
            {
                case GridRowEditingState.Beginning:
                case GridRowEditingState.Finishing:
                case GridRowEditingState.Removing:
                    {
                        // The ring is activated in every transitional state; the Editing state
                        // needs no binding because the icon is static.
                        if (cellContent is ProgressRing progressRing)
                        {
                            progressRing.IsActive = true;
                        }
                        break;
                    }

                case GridRowEditingState.Editing:
                    {
                        break;
                    }
                // The None state, and any other state, gets the base header content.
                default:
                    base.BindCellContent(cellContent, cellType, row);
                    break;
            }
        }

        #endregion Implementation
    }
}
