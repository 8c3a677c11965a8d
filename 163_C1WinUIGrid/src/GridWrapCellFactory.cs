using Microsoft.UI.Xaml;
using System;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// This class can be used together with FlexGrid to provide your cell factory as child and use its 
    /// overridden methods when base ones are called.
    /// </summary>
    public class GridWrapCellFactory : GridCellFactory
    {
        /// <summary>
        /// Initializes new instance of the class with specific <see cref="GridCellFactory"/>.
        /// </summary>
        /// <param name="cellFactory">Cell factory till be used.</param>
        public GridWrapCellFactory(GridCellFactory cellFactory)
        {
            // The wrapper owns the inner factory for its lifetime; setting Parent links it back so
            // the inner factory can reach this wrapper. A null argument fails here on the Parent
            // assignment.
            this.InnerFactory = cellFactory;
            this.InnerFactory.Parent = this;
        }

        /// <summary>
        /// Gets cell factory inside <see cref="GridWrapCellFactory"/> 
        /// from which method will be called
        /// instead of the base ones in FlexGrid.
        /// </summary>
        public GridCellFactory InnerFactory { get; private set; }

        /// <summary>
        /// Reports a match for this wrapper itself or anywhere down the chain of wrapped factories,
        /// so nested wrappers are searched recursively.
        /// </summary>
        protected internal override bool Contains(GridControlAdapter cellFactory)
        {
            if (this != cellFactory)
                return InnerFactory?.Contains(cellFactory) == true;
            else return true;
        }

        #region HostedCellPanel Navigation and Events

        /// <summary>
        /// Prepare the customizable aspects 
        /// of the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The cell range.</param>
        /// <param name="cell">The cell to prepare.</param>
        /// <param name="internalBorders">Internal borders of the cell view.</param>
        public override void PrepareCell(GridCellType cellType, GridCellRange range, GridCellView cell, Thickness internalBorders)
        {
            // Each override forwards to the inner factory; when it is null, nothing is prepared
            // and the cell keeps the state it arrived with.
            if (this.InnerFactory != null)
            {
                this.InnerFactory.PrepareCell(cellType, range, cell, internalBorders);
            }
        }

        /// <summary>
        /// Gets a value that represents the 
        /// type of content to be used for the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The cell range.</param>
        public override object GetCellContentType(GridCellType cellType, GridCellRange range)
        {
            // With no inner factory the content type falls back to typeof(object), which still
            // gives callers a non-null key to pair with CreateCellContent.
            if (this.InnerFactory != null)
            {
                return this.InnerFactory.GetCellContentType(cellType, range);
            }
            else return typeof(object);
        }

        /// <summary>
        /// Creates a content element for the specified cell.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The cell range.</param>
        /// <param name="cellContentType">Content type of the cell obtained from <see cref="GetCellContentType(GridCellType, GridCellRange)"/> method.</param>
        public override FrameworkElement CreateCellContent(GridCellType cellType, GridCellRange range, object cellContentType)
        {
            // A null result means no content element is created for the cell.
            if (this.InnerFactory != null)
            {
                return this.InnerFactory.CreateCellContent(cellType, range, cellContentType);
            }
            else return null;
        }

        /// <summary>
        /// Binds the data item in the specified cell to the content element.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The cell range.</param>
        /// <param name="cellContent">Content element.</param>
        public override void BindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            if (this.InnerFactory != null)
            {
                this.InnerFactory.BindCellContent(cellType, range, cellContent);
            }
            else return;
        }

        /// <summary>
        /// Unbinds the data item bound to the content element.
        /// </summary>
        /// <param name="cellType">The type of cell.</param>
        /// <param name="range">The cell range.</param>
        /// <param name="cellContent">Content element.</param>
        public override void UnbindCellContent(GridCellType cellType, GridCellRange range, FrameworkElement cellContent)
        {
            if (this.InnerFactory != null)
            {
                this.InnerFactory.UnbindCellContent(cellType, range, cellContent);
            }
            else return;
        }

        /// <summary>
        /// Determines whether a cell within range can be edited.
        /// </summary>        
        /// <param name="range">The cell range.</param>
        public override bool AllowEditing(GridCellRange range)
        {
            // Unlike the other forwards, this one and OnEditEnded have no null check, so they need
            // InnerFactory to be set.
            return this.InnerFactory.AllowEditing(range);
        }

        /// <summary>
        /// Creates a cell editor for the cell within range.
        /// </summary>        
        /// <param name="range">The cell range.</param>
        public override FrameworkElement CreateCellEditor(GridCellRange range)
        {
            if (this.InnerFactory != null)
            {
                return this.InnerFactory.CreateCellEditor(range);
            }
            else return null;
        }

        /// <summary>
        /// Called when an editor is about to be closed.
        /// </summary>
        /// <param name="range">The current cell range.</param>
        /// <param name="editor">The content element of the cell.</param>
        /// <param name="editCancelled">True if edit action was cancelled (i.e. should not commit the new value back to the cell value).</param>
        public override void OnEditEnded(GridCellRange range, FrameworkElement editor, bool editCancelled)
        {
            this.InnerFactory.OnEditEnded(range, editor, editCancelled);
        }
        #endregion
    }
}
