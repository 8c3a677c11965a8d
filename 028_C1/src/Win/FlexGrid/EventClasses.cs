using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexGrid
{
    #region EventArgs
    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.ColumnContextMenu"/> event.
    /// </summary>
    public class ColumnContextMenuOpenedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnContextMenuOpenedEventArgs"/> class.
        /// </summary>
        /// <param name="columnContextMenu">The column context menu.</param>
        /// <param name="columnIndex">Index of the column.</param>
        public ColumnContextMenuOpenedEventArgs(ContextMenuStrip columnContextMenu, int columnIndex)
        {
            ContextMenuStrip = columnContextMenu;
            Col = columnIndex;
        }

        /// <summary>
        /// Gets the <see cref="ContextMenuStrip"/>.
        /// </summary>
        /// <value>The <see cref="ContextMenuStrip"/>.</value>
        public ContextMenuStrip ContextMenuStrip { get; }

        /// <summary>
        /// Gets the column index.
        /// </summary>
        /// <value>The column index.</value>
        public int Col { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.ColumnContextMenuOpening"/> event.
    /// </summary>
    public class ColumnContextMenuOpeningEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnContextMenuOpeningEventArgs"/> class.
        /// </summary>
        /// <param name="columnContextMenu">The column context menu.</param>
        /// <param name="columnIndex">Index of the column.</param>
        public ColumnContextMenuOpeningEventArgs(ContextMenuStrip columnContextMenu, int columnIndex)
        {
            ContextMenuStrip = columnContextMenu;
            Col = columnIndex;
        }

        /// <summary>
        /// Gets the <see cref="ContextMenuStrip"/>.
        /// </summary>
        /// <value>The <see cref="ContextMenuStrip"/>.</value>
        public ContextMenuStrip ContextMenuStrip { get; }

        /// <summary>
        /// Gets the column index.
        /// </summary>
        /// <value>The column index.</value>
        public int Col { get; }
    }

    #region OwnerDrawOutlineButtonEventArgs

        /// <summary>
        /// Provides data for the <see cref="C1FlexGridBase.OwnerDrawOutlineButton"/> event.
        /// </summary>
        public class OwnerDrawOutlineButtonEventArgs : EventArgs
        {
            /// <summary>
            /// Grid that raised the event; drawing and style resolution are passed back to it.
            /// </summary>
            C1FlexGridBase _view;
            /// <summary>
            /// Initializes a new instance of the <see cref="OwnerDrawOutlineButtonEventArgs"/> class.
            /// </summary>
            public OwnerDrawOutlineButtonEventArgs(C1FlexGridBase view, Graphics graphics, int row, int col, int level, CellStyle style, Rectangle bounds, string text, Image img)
            {
                _view = view;
                Graphics = graphics;
                Row = row;
                Col = col;
                Level = level;
                Style = style;
                Bounds = bounds;
                Text = text;
                Image = img;
            }

            /// <summary>
            /// Gets the graphics context used to draw the button.
            /// </summary>
            public Graphics Graphics { get; }

            /// <summary>
            /// Gets the index of the row that contains the cell being drawn.
            /// </summary>
            public int Row { get; }

            /// <summary>
            /// Gets the index of the column that contains the cell being drawn.
            /// </summary>
            public int Col { get; }

            /// <summary>
            /// Gets the rectangle where the cell is drawn.
            /// </summary>
            public Rectangle Bounds { get; }

            /// <summary>
            /// Gets or sets the level. This property is read-write.
            /// </summary>
            public int Level { get; set; }
            /// <summary>
            /// Gets or sets the style of the button. This property is read-write.
            /// </summary>
            public CellStyle Style { get; set; }
            /// <summary>
            /// Gets or sets the button text. This property is read-write.
            /// </summary>
            public string Text { get; set; }
            /// <summary>
            /// Gets or sets the picture that appear on the button. This property is read-write.
            /// </summary>
            public Image Image { get; set; }

            /// <summary>
            /// Gets or sets whether the event was handled. This property is read-write.
            /// </summary>
            /// <remarks>Handled property values are important for packages or
            /// applications that use C1FlexGrid as a component. Set this property to true to indicate that
            /// an event was handled, preventing the control from further handling it. 
            /// If the event has not been handled, or if the property is false, the C1FlexGrid continues with the event normally.
            /// </remarks>
            public bool Handled { get; set; }

            /// <summary>
            /// Draws the outline button filled with text and image specified.
            /// </summary>
            public void DrawOutlineButton(DrawCellFlags flags)
            {
                // A zero-size cell draws nothing and leaves Handled unchanged.
                if (Bounds.Width == 0 || Bounds.Height == 0)
                    return;
                _view.DrawOutlineButton(this.Graphics, Row, Col, StyleDisplay, Bounds, Text, Image, flags);
                // Marking the event handled tells the grid to skip its own drawing of the button.
                Handled = true;
            }
            /// <summary>
            /// Draws the outline button filled with text and image specified.
            /// </summary>
            public void DrawOutlineButton()
            {
                DrawOutlineButton(DrawCellFlags.All);
            }

            /// <summary>
            /// Combines the user-set Style with the cell's display style so that attributes not set
            /// on Style are inherited from the cell.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal C1.Win.FlexGrid.Util.Styles.Style StyleDisplay
            {
                get
                {
                    // A null Style cannot be merged, so it is reported here with a specific
                    // message and does not surface as a plain null dereference later.
                    if (Style == null)
                        throw new NullReferenceException(RuntimeStrings.Errors.NullStyleInOwnerDraw);

                    var s = Style._style;
                    // support inheritance
                    var p = s.GetParent();
                    var s2 = _view.GetStyleDisplay(Row, Col);
                    // When Style already is the cell's display style, or already has it as parent,
                    // it is used as it stands and is not re-parented.
                    if ((s2.Equals(s) || s2.Equals(p)))
                        return s;
                    // Otherwise the cell's display style becomes the parent of Style's inner
                    // style.
                    return s.SetParent(s2, false);
                }
            }
        }
        #endregion
    #endregion
}
namespace C1.Win.FlexGrid
{
    #region RowDetailsApplyingEventArgs

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridRowDetailsProvider.RowDetailsApplying"/> event.
    /// </summary>
    public class RowDetailsApplyingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RowDetailsApplyingEventArgs"/> class.
        /// </summary>
        /// <param name="dataObject"></param>
        public RowDetailsApplyingEventArgs(object dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The data object involved in the event.
        /// </summary>
        public object DataObject { get; }
    }

    #endregion

    #region SearchApplyingEventArgs
    /// <summary>
    /// Provides data for the <see cref="C1FlexGridSearch.SearchApplying"/> event.
    /// </summary>
    public class SearchApplyingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchApplyingEventArgs"/> class.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="highlight"></param>
        /// <param name="filter"></param>
        /// <param name="onlyVisibleColumns"></param>
        /// <param name="onlyVisibleRows"></param>
        public SearchApplyingEventArgs(string text, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            Text = text;
            Highlight = highlight;
            Filter = filter;
            OnlyVisibleColumns = onlyVisibleColumns;
            OnlyVisibleRows = onlyVisibleRows;
        }

        /// <summary>
        /// Gets the text to search. This property is read-only.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets whether to highlight searched items. This property is read-only.
        /// </summary>
        public bool Highlight { get; }

        /// <summary>
        /// Gets whether to filter items by the text. This property is read-only.
        /// </summary>
        public bool Filter { get; }

        /// <summary>
        /// Gets whether to search in visible columns only. This property is read-only.
        /// </summary>
        public bool OnlyVisibleColumns { get; }

        /// <summary>
        /// Gets whether to search in visible rows only. This property is read-only.
        /// </summary>
        public bool OnlyVisibleRows { get; }
    }
    #endregion

    #region SearchAppliedEventArgs
    /// <summary>
    /// Provides data for the <see cref="C1FlexGridSearch.SearchApplied"/> event.
    /// </summary>
    public class SearchAppliedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchAppliedEventArgs"/> class.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="highlight"></param>
        /// <param name="filter"></param>
        /// <param name="onlyVisibleColumns"></param>
        /// <param name="onlyVisibleRows"></param>
        public SearchAppliedEventArgs(string text, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            Text = text;
            Highlight = highlight;
            Filter = filter;
            OnlyVisibleColumns = onlyVisibleColumns;
            OnlyVisibleRows = onlyVisibleRows;
        }

        /// <summary>
        /// Gets the text to search. This property is read-only.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets whether to highlight searched items. This property is read-only.
        /// </summary>
        public bool Highlight { get; }

        /// <summary>
        /// Gets whether to filter items by the text. This property is read-only.
        /// </summary>
        public bool Filter { get; }

        /// <summary>
        /// Gets whether to search in visible columns only. This property is read-only.
        /// </summary>
        public bool OnlyVisibleColumns { get; }

        /// <summary>
        /// Gets whether to search in visible rows only. This property is read-only.
        /// </summary>
        public bool OnlyVisibleRows { get; }
    }
    #endregion
}
