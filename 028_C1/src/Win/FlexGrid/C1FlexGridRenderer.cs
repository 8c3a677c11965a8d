using System;
using System.Drawing;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides a base class for rendering FlexGrid cell backgrounds.
    /// </summary>
    /// <remarks>
    /// Any class that inherits from <see cref="C1FlexGridRenderer"/> can provide custom rendering for a 
    /// <see cref="C1FlexGridBase"/>-derived grid control. To specify that a grid should use a custom renderer, 
    /// set the grid's <see cref="C1FlexGridBase.RenderHelper"/> property to an instance of the 
    /// your renderer class.
    /// </remarks>
    public abstract partial class C1FlexGridRenderer
    {
        /// <summary>
        /// Created lazily on the first header that needs HeaderForeColor, then reused for every
        /// later cell, so one style is added to the grid per renderer.
        /// </summary>
        private CellStyle _csHeaderforeground;
        /// <summary>
        /// Specifies whether this renderer tracks the <see cref="C1FlexGrid.Selection"/> range.
        /// </summary>
        /// <remarks>
        /// Setting this property to true reduces performance during update of selected range, 
        /// because the grid causes invalidation of every affected row or column. 
        /// Therefore a renderer sets this property to false 
        /// unless it requires this functionality.
        /// </remarks>
        public virtual bool TracksSelection
        {
            get { return true; }
        }
        /// <summary>
        /// Specifies whether this renderer tracks current mouse position.
        /// <seealso cref="C1FlexGrid.HotTrack.X"/>
        /// <seealso cref="C1FlexGrid.HotTrack.Y"/>
        /// </summary>
        /// <remarks>
        /// Setting this property to true reduces performance during mouse tracking, 
        /// because the grid causes invalidation of rows and columns as mouse moves. 
        /// Therefore a renderer sets this property to false 
        /// unless it requires this functionality.
        /// </remarks>
        public virtual bool TracksMouse
        {
            get { return false; }
        }
        /// <summary>
        /// Specified the foreground color for a header
        /// When assigned to a grid as RenderHelper the header text <see cref="Images.C1Grid.HeaderForeColor"/> property is ignored.
        /// </summary>
        public virtual Color HeaderForeColor
        {
            get { return Color.Empty; }
        }
        /// <summary>
        /// Overridden to update visual styles for a cell with the <see cref="OnDrawCell(C1FlexGridBase, OwnerDrawCellEventArgs, CellType)"/> method.
        /// </summary>
        /// <param name="flex">Grid drawing the cell.</param>
        /// <param name="e">Information about the drawing operation.</param>
        /// <remarks>
        /// This method tests the cell type and calls the 
        /// <see cref="OnDrawCell(C1FlexGridBase, OwnerDrawCellEventArgs, CellType)"/> method. You don't normally 
        /// need to override this method, the default implementation simply overrides the CellType
        /// for highlighted rows and columns.
        /// </remarks>
        public virtual void OnDrawCell(C1FlexGridBase flex, OwnerDrawCellEventArgs e)
        {
            CellType cellType = CellType.Normal;

            // The corner cell is TopLeft only when the grid has both fixed rows and fixed columns;
            // otherwise cell (0,0) falls through to the header or normal checks.
            if (e.Row == 0 && e.Col == 0 && flex.Rows.Fixed > 0 && flex.Cols.Fixed > 0)
            {
                cellType = CellType.TopLeft;
            }
            else if (e.Col < flex.Cols.Fixed) // Row header
            {
                // row header selection kind?
                bool selHeader = flex.Rows[e.Row].Selected || flex.Selection.ContainsRow(e.Row)
                    || flex.IsCellSelectedRowHeader(e.Row, e.Col);

                // row header theming
                if (flex.ShowThemedHeaders != ShowThemedHeadersEnum.SelectedOnly)
                {
                    // Unless themed headers are shown only for the selection, column-based
                    // selection modes paint every row header as selected.
                    selHeader |= (flex.SelectionMode == SelectionModeEnum.Column || flex.SelectionMode == SelectionModeEnum.ColumnRange);
                }

                // row header hot tracking?
                bool hotHeader = (flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row);

                // map TableStyle to CellType
                cellType = (selHeader && hotHeader) ? CellType.RowHeaderSelectedHot :
                           hotHeader ? CellType.RowHeaderHot :
                           selHeader ? CellType.RowHeaderSelected :
                           CellType.RowHeader;
            }
            else if (e.Row < flex.Rows.Fixed) // Column header
            {
                // column header selection kind?
                bool selHeader = flex.Cols[e.Col].Selected || flex.Selection.ContainsCol(e.Col)
                    || flex.IsCellSelectedColumnHeader(e.Row, e.Col);

                // column header theming
                if (flex.ShowThemedHeaders != ShowThemedHeadersEnum.SelectedOnly)
                {
                    // Likewise, row-based and ListBox selection modes paint every column header as
                    // selected.
                    selHeader |= (flex.SelectionMode == SelectionModeEnum.ListBox ||
                                 flex.SelectionMode == SelectionModeEnum.Row ||
                                 flex.SelectionMode == SelectionModeEnum.RowRange);
                }

                // column header hot tracking?
                bool hotHeader = (flex.HotTrack.X == e.Col && flex.HotTrack.Y == e.Row);

                // map TableStyle to CellType
                cellType = (hotHeader && selHeader) ? CellType.ColumnHeaderSelectedHot :
                           hotHeader ? CellType.ColumnHeaderHot :
                           selHeader ? CellType.ColumnHeaderSelected :
                           CellType.ColumnHeader;
            }
            else if (flex.IsCellHighlighted(e.Row, e.Col))
            {
                // A highlighted cell is drawn as Cursor only when it is the cursor cell, the grid
                // has focus and a focus rectangle is shown; otherwise it is Highlight.
                cellType = ((flex.FocusRect != FocusRectEnum.None) && flex.IsCellCursor(e.Row, e.Col) && flex.ContainsFocus)
                    ? CellType.Cursor : CellType.Highlight;
            }
            else if (flex.Rows[e.Row].IsFooter)
            {
                cellType = CellType.Footer;
            }
            OnDrawCell(flex, e, cellType);
        }
        /// <summary>
        /// Draws a cell in a grid.
        /// </summary>
        /// <param name="flex">Grid drawing the cell.</param>
        /// <param name="e">Information about the drawing operation.</param>
        /// <param name="cellType">The cell type.</param>
        /// <remarks>
        /// The default implementation of this method gets the appropriate brush by calling
        /// <see cref="C1FlexGridRenderer.GetBackgroundBrush"/> and fills the drawing rectangle
        /// with that brush.
        /// Then, it tells the grid to draw the cell as it normally would do by calling
        /// the <see cref="OwnerDrawCellEventArgs.DrawCell()"/> method.
        /// </remarks>
        public virtual void OnDrawCell(C1FlexGridBase flex, OwnerDrawCellEventArgs e, CellType cellType)
        {
            Rectangle rc = e.Bounds;
            // Empty or collapsed cells are not drawn at all.
            if (rc.Width < 1 || rc.Height < 1)
                return;
            Graphics g = e.Graphics;
            var flags = DrawCellFlags.All;
            // Current merged style
            Style userCustomizedCellStyle = flex.GridModel.ComposeCustomStyle(null, e.Row, e.Col);
            CellStyle cs = (userCustomizedCellStyle != null) ? new CellStyle(userCustomizedCellStyle) : null;
            if (cellType == CellType.Cursor)
            {
                // Cursor cells get a style copied from the custom or display style, so later
                // changes to e.Style do not alter a shared grid style.
                e.Style = (cs != null) ? cs : new CellStyle(flex.GridModel.GetStyleDisplay(e.Row, e.Col));
            }
            // Background fill
            if (cellType != CellType.Highlight && !StyleHasCustomBackground(cs))
            {
                var brush = GetBackgroundBrush(flex, cellType, rc);

                if (brush != null)
                {
                    g.FillRectangle(brush, rc);
                    // The grid is told not to paint the background again over the brush fill, but
                    // it still draws the back image.
                    flags &= ~DrawCellFlags.Background;
                    e.Style.DrawBackImage = true;
                }
            }
            bool hasCustomBorder = StyleHasCustomBorder(cs);
            if (cellType == CellType.ColumnHeader || cellType == CellType.RowHeader)
            {
                // Header text color is overridden only when the renderer supplies a color and the
                // cell's own style does not define a fore color.
                if (!object.Equals(HeaderForeColor, Color.Empty))
                {
                    if (!(cs != null && (cs.DefinedElements & StyleElementFlags.ForeColor) != 0))
                    {
                        if (_csHeaderforeground == null)
                            _csHeaderforeground = flex.Styles.Add((string)null);

                        // Assigned only when it differs, which avoids changing the shared style on
                        // every paint.
                        if (_csHeaderforeground.ForeColor != HeaderForeColor)
                            _csHeaderforeground.ForeColor = HeaderForeColor;
                        e.Style = _csHeaderforeground;
                    }

                }
            }
            // Draw cell with specified drawing flags
            e.DrawCell(flags);
            // Border draw
            if (!hasCustomBorder)
            {
                // Custom border styles are left to the cell; the renderer draws its pen only
                // otherwise.
                Pen pen = GetBorderPen(cellType);

                if (pen != null)
                {
                    // Width and Height are reduced by one so the right and bottom lines fall
                    // inside the cell bounds.
                    rc.Width--;
                    rc.Height--;

                    g.DrawLine(pen, rc.X, rc.Bottom, rc.Right, rc.Bottom);
                    g.DrawLine(pen, rc.Right, rc.Y, rc.Right, rc.Bottom);

                    if (cellType == CellType.ColumnHeaderHot || cellType == CellType.ColumnHeaderSelected || cellType == CellType.ColumnHeaderSelectedHot)
                    {
                        // A left edge is drawn only when the neighbouring column is neither
                        // selected nor hot, since that neighbour already draws the shared line on
                        // its right side.
                        if (e.Col > 0 && !flex.IsCellSelected(flex.Row, e.Col - 1))
                        {
                            if (flex.HotTrack.X != e.Col - 1)
                            {
                                g.DrawLine(pen, rc.X, rc.Y, rc.X, rc.Bottom);
                            }
                        }
                    }

                    if (cellType == CellType.RowHeaderHot || cellType == CellType.RowHeaderSelected || cellType == CellType.RowHeaderSelectedHot)
                    {
                        // The same rule applies to the top edge of row headers, checked against
                        // the row above.
                        if (e.Row > 0 && !flex.IsCellSelected(e.Row - 1, flex.Col))
                        {
                            if (flex.HotTrack.Y != e.Row - 1)
                            {
                                g.DrawLine(pen, rc.X, rc.Y, rc.Right, rc.Y);
                            }
                        }
                    }

                    // The first footer row gets a top line that separates it from the data rows.
                    if (flex.Footers.Rows.IndexOf(flex.Rows[e.Row]) == 0)
                    {
                        g.DrawLine(pen, rc.X, rc.Y, rc.Right, rc.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a background brush for a given cell or cell area.
        /// </summary>
        /// <param name="flex">The source grid.</param>
        /// <param name="cellType">Type of a cell to get a brush for.</param>
        /// <param name="bounds">The cell bounds.</param>
        /// <returns>A brush object used to paint cell's background.</returns>
        public virtual Brush GetBackgroundBrush(C1FlexGridBase flex, CellType cellType, Rectangle bounds)
        {
            // Null means no fill, and the grid paints the background as usual.
            return null;
        }
        /// <summary>
        /// Gets a border pen for a given cell or cell area.
        /// </summary>
        /// <param name="cellType">Type of a cell to get a pen for.</param>
        /// <returns>A pen object used to draw cell's border.</returns>
        public virtual Pen GetBorderPen(CellType cellType)
        {
            return null; // borders are drawn by the cells
        }
        /// <summary>
        /// If the style has BackColor or BackImage attributes, the renderer shouldn't fill the background.
        /// </summary>
        private bool StyleHasCustomBackground(CellStyle cs)
        {
            // Inherited attributes count too, given the second argument true.
            return cs != null && (cs._style.HasAttribute("BackColor", true)
                            || cs._style.HasAttribute("BackImage", true));
        }
        /// <summary>
        /// If the style has a Border attribute, the renderer shouldn't draw borders. Let the cell do it.
        /// </summary>
        private bool StyleHasCustomBorder(CellStyle cs)
        {
            return cs != null && cs._style.HasAttribute("Border", true);
        }
    }
}
