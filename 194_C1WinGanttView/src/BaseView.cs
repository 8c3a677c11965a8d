/*
 * Provides the shared base for the grid and chart panes of a RenvaLin control. AttachGanttView
 * must run first, because selection handling and keyboard shortcuts both go through the attached
 * view. Selection changes are intercepted so that the horizontal scroll offset survives a new
 * selection. Ctrl shortcuts are routed to the view's zoom, undo and redo commands. For printing,
 * MakeOwnerPrintCellRO renders one cell into a metafile through the owner-print event and turns it
 * into a printable image when a handler draws the cell itself.
 */
namespace C1.Win.GanttView
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
    using System.Windows.Forms;
    using C1.Win.FlexGrid;
    using C1.Win.FlexGrid.Util.Styles;
	using C1.Win.GanttView.Printing;

    /// <summary>
    /// Represents the base class for the internal <see cref="C1FlexGrid"/> objects in the <see cref="RenvaLin"/> control.
    /// </summary>
    internal abstract class BaseView : C1FlexGrid
    {
        /// <summary>
        /// Set by AttachGanttView and read by the View property, the selection handler and the
        /// keyboard shortcuts.
        /// </summary>
        private RenvaLin _view;
        /// <summary>
        /// Set while this class re-issues a selection, so the BeforeSelChange that Select raises
        /// goes to the base handler instead of looping.
        /// </summary>
        private bool _selecting;

        protected BaseView()
        {
        }

        internal virtual void AttachGanttView(RenvaLin view)
        {
            // Every pane gets exactly one fixed header row.
            this._view = view;
            this.Rows.Fixed = 1;
        }

        /// <summary>
        /// Gets the <see cref="RenvaLin"/> object attached.
        /// </summary>
        public RenvaLin View
        {
            get
            {
                return _view;
            }
        }

        #region left pane scrolling
        /// <summary>
        /// Overrides the <see cref="C1FlexGrid.OnBeforeSelChange"/> method. 
        /// </summary>
        /// <param name="e">Additional information for the OnBeforeSelChange method.</param>
        protected override void OnBeforeSelChange(RangeEventArgs e)
        {
            // While the view is sorting, or while the re-issued selection is running, the grid's
            // normal selection behaviour applies.
            if (!this._selecting && !View.Sorting)	// hide the infamous selection
            {
                // avoid recursion
                this._selecting = true;
                // cancel automatic selection stuff
                e.Cancel = true;
                // disable updates
                BeginUpdate();

                // Only the horizontal part of this is restored after selecting; the vertical
                // scroll the selection caused is kept.
                Point scrollpos = ScrollPosition;
                Select(e.NewRange.r1, e.NewRange.c1, e.NewRange.r2, e.NewRange.c2, false);

                ScrollPosition = new Point(scrollpos.X, ScrollPosition.Y);

                // enable updates
                EndUpdate();
                _selecting = false;
            }
            else
                base.OnBeforeSelChange(e);
        }
        #endregion

        #region avoid grid's auto editing behavoir
        /// <summary>
        /// Overrides the <see cref="Control.OnKeyDown"/> method. 
        /// </summary>
        /// <param name="e">Additional information for the OnKeyDown method.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Only a bare Ctrl matches here, so Ctrl+Shift+Z, for example, does nothing.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    // Ctrl+/ and Ctrl+Divide on the numeric pad both zoom in.
                    case Keys.OemQuestion:
                    case Keys.Divide:
                        _view.ZoomIn();
                        break;
                    case Keys.Multiply:
                        _view.ZoomOut();
                        break;
                    case Keys.Z:
                        _view.ClickButton(CommandButton.Undo);
                        break;
                    case Keys.Y:
                        _view.ClickButton(CommandButton.Redo);
                        break;
                }
            }
            else if (e.Modifiers.Equals(Keys.Control | Keys.Shift) && e.KeyCode == Keys.D8)
            {
                _view.ZoomOut();
            }
        }
        #endregion

        /// <summary>
        /// Makes the base grid's protected cell drawing callable from other classes in this
        /// assembly.
        /// </summary>
        internal void DrawCellBase(Graphics g, int row, int col, Style s, Rectangle rc, string str, Image img, DrawCellFlags flags)
        {
            base.DrawCellBase(g, row, col, s, rc, str, img, flags);
        }

        /// <summary>
        /// Renders one cell for printing. If the owner-print handler marks the event handled, the
        /// drawn metafile is wrapped as a render image and returned. Otherwise null is returned,
        /// and the handler's style, text and image come back through the ref parameters so the
        /// caller prints the cell itself. When bigMetaFile is supplied, allocResource hands the
        /// metafile to the caller; otherwise it is null.
        /// </summary>
        internal object MakeOwnerPrintCellRO(int row, int col, C1.Win.GanttView.Printing.RenvaLinPrintable printable,
            ref C1.Win.FlexGrid.CellStyle cellStyle, ref string text, ref Image image,
            Graphics bigMetaFile, out Image allocResource)
        {
            //corresponds to a WriteHeadersOrTotals in stock printing
            bool handled = false;
            Rectangle rc = Rectangle.Empty;

            // Grid panes use the column's displayed width. Other panes take the printable's width
            // for its last column.
            rc.Width = (this is GridView) ? Cols[col].WidthDisplay : printable.GetColumnPrintWidth(printable.ColumnCount - 1);
            rc.Height = Rows[row].HeightDisplay;
            rc.Y = Rows[row].Top;

            Rectangle tempBounds = rc;
            // A chart cell printed without a shared chart metafile gets a frame that starts at Y =
            // 0.
            if (this is ChartView && bigMetaFile == null)
                tempBounds.Y = 0;
            Metafile cellGraph;   // metafile to render the cell into
            IntPtr dc;
            using (var grfx = Graphics.FromHwnd(IntPtr.Zero))
            {
                dc = grfx.GetHdc();
                // The metafile is created against the screen's device context and measured in
                // pixels over the cell bounds.
                cellGraph = new Metafile(dc, tempBounds, MetafileFrameUnit.Pixel, EmfType.EmfOnly);

                using (Graphics cellGfx = Graphics.FromImage(cellGraph))
                {
                    cellGfx.SetClip(tempBounds);

                    //preserve border style
                    CellBorder cb = cellStyle.Border;
                    BorderStyleEnum border_style = cb.Style;
                    OwnerPrintCellEventArgs e = new OwnerPrintCellEventArgs(this, cellGfx, row, col, cellStyle, rc, text, image, printable.StartDate, printable.EndDate);
                    e.BigMetafileForChart = bigMetaFile;
                    try
                    {
                        OnOwnerPrintCell(e);
                    }
                    finally
                    {
                        // Runs even if the handler throws, so a border style changed inside the
                        // handler never leaks back into the shared cell style.
                        cb.Style = border_style;
                    }

                    handled = e.Handled;
                    // The ref values are replaced only for unhandled cells, because a handled cell
                    // is printed from the metafile.
                    if (!handled)
                    {
                        cellStyle = e.Style;
                        text = e.Text;
                        image = e.Image;
                    }
                }

                grfx.ReleaseHdc(dc);
            }
            if (handled)
            {
                allocResource = bigMetaFile != null ? cellGraph : null;
                return C1.Win.GanttView.Printing.C1PrintingHelper.Instance.RenderImage_Create(cellGraph);
            }

            allocResource = null;
            // The metafile is not needed when the cell is printed normally.
            cellGraph.Dispose();
            return null;
        }

        /// <summary>
        /// By default a printed cell goes through the same owner-draw path as an on-screen cell.
        /// Derived panes can override this to act differently.
        /// </summary>
        internal virtual void OnOwnerPrintCell(OwnerPrintCellEventArgs e)
        {
            OnOwnerDrawCell(e);
        }

    }
}
