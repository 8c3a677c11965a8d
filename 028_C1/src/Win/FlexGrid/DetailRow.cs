using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a row that hosts the detail control of a <see cref="RowWithDetails"/>.
    /// </summary>
    public class DetailRow : Row, IDisposable
    {
        #region Fields
        private bool _disposed;
        private RowWithDetails _parent;
        private Control _scrollWrapper;
        private Control _detailControl;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts hidden; RowWithDetails clears IsCollapsed only when the parent is expanded and
        /// not itself hidden by an ancestor.
        /// </summary>
        internal DetailRow(RowCollection coll) : base(coll)
        {
            SetFlags(RowColFlags.IsCollapsed, true);
        }
        #endregion

        #region IDisposable members
        /// <summary>
        /// Releases all resources used by this DetailRow.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the DetailRow and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (_disposed)
                return;
            if (disposing) {
                if (_detailControl != null)
                    _detailControl.Dispose();
                if (_scrollWrapper != null)
                    _scrollWrapper.Dispose();
            }

            _disposed = true;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the parent of current row
        /// </summary>
        public RowWithDetails Parent
        {
            get { return _parent; }
            internal set
            {
                // DetailRow.Parent and RowWithDetails.DetailRow each set the other, and this
                // equality check ends that exchange once both sides point at each other.
                if (_parent == value)
                    return;
                _parent = value;

                if (_parent == null)
                    return;

                _parent.DetailRow = this;
            }
        }

        internal object Theme { get; private set; }
        #endregion

        #region internals
        /// <summary>
        /// Builds the detail control through grid.RowDetailProvider, wraps it in a hidden container
        /// added to grid.Controls, themes it, positions it, and only then makes both visible. If a
        /// live control already exists, only its theme and bounds are refreshed. Nothing happens
        /// for fixed or out-of-range rows, or when the provider is missing or returns null, a
        /// non-Control or a disposed control.
        /// </summary>
        internal void CreateControlIfNotExist()
        {
            if (!(_coll is RowCollection rows))
                return;

            if (!(rows.Grid is C1FlexGrid grid))
                return;
            var theme = grid.Theme;

            // True means an existing control was re-themed and re-laid out. False can also mean
            // the old control was just removed, so a new one is created below.
            if (ApplyThemeIfExist(theme))
                return;

            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            var action = grid.RowDetailProvider;
            if (action == null)
                return;

            var detail = action(grid, index);
            if (detail == null)
                return;

            // Add the row detail into the grid control collection:
            _detailControl = detail as Control;
            if (_detailControl == null || _detailControl.IsDisposed)
                return;

            // Both controls stay hidden until setup and positioning are done, so they are never
            // drawn at a provisional location.
            _detailControl.Visible = false;

            // wrap the control inside one that is positioned within the grid surface
            _scrollWrapper = new Control();
            _scrollWrapper.Visible = false;
            _scrollWrapper.Controls.Add(_detailControl);
            grid.Controls.Add(_scrollWrapper);

            detail.Setup(grid, index);

            ApplyTheme(theme);

            UpdateBounds();

            _detailControl.Visible = true;
            _scrollWrapper.Visible = true;
        }

        /// <summary>
        /// Places the wrapper over the row's first non-fixed cell, but not above the last
        /// fixed/frozen row or, unless details are frozen, left of the fixed columns. Inside the
        /// wrapper the control is shifted up and left by the clipped amount, so the part that would
        /// lie under the fixed area is cut off rather than drawn over it.
        /// </summary>
        private void UpdateBounds()
        {
            if (!(_coll is RowCollection rows))
                return;
            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            if (!(rows.Grid is C1FlexGrid grid))
                return;

            if (_detailControl == null || _detailControl.IsDisposed)
                return;

            if (!(_detailControl is IC1FlexGridRowDetail detail))
                return;

            int fixedCols = grid.Cols.Fixed;
            int frozenCols = grid.Cols.Frozen;
            int colsToPin = fixedCols + frozenCols;
            if (colsToPin >= grid.Cols.Count) // no need to wrap the control at all
                return;

            var lockedBounds = System.Drawing.Size.Empty; // size of bounds of the grid which are above or to the left of the current cell location

            // hide the view-layer of the grid which is obscured by the row detail ("stamp mask")
            var cellRect = grid.GetCellRectDisplay(index, grid.Cols.Fixed);
            var detailCellPoint = cellRect.Location;

            var fixedLastRectBottom = grid.Rows.Fixed + grid.Rows.Frozen > 0 && grid.Cols.Count > 0
                ? grid.GetCellRectDisplay(grid.Rows.Fixed + grid.Rows.Frozen - 1, 0)
                : Rectangle.Empty;

            // Example: fixed rows end at y=40 and the cell starts at y=25. Then 15 px are locked,
            // the wrapper starts at y=40, and the control sits at y=-15 inside it.
            if (fixedLastRectBottom.Bottom > detailCellPoint.Y) {
                lockedBounds.Height = fixedLastRectBottom.Bottom - detailCellPoint.Y;
                detailCellPoint.Y = fixedLastRectBottom.Bottom;
            }
 
            var fixedLastColRect = fixedCols > 0 && grid.Rows.Count > 0
                ? grid.GetCellRectDisplay(0, fixedCols - 1)
                : Rectangle.Empty;
            if (!grid.AreRowDetailsFrozen)
            {
                if (fixedLastColRect.Right > detailCellPoint.X) {
                    lockedBounds.Width = fixedLastColRect.Right - detailCellPoint.X;
                    detailCellPoint.X = fixedLastColRect.Right;
                }
            }
            else
            {
                // With frozen details the wrapper stays at the right edge of the fixed columns
                // whatever the horizontal scroll.
                detailCellPoint.X = fixedLastColRect.Right;
            }
            _scrollWrapper.Location = detailCellPoint;
            _detailControl.Location = new Point(-lockedBounds.Width, -lockedBounds.Height);


            // compute frozen/pinned area width (padding between the last fixed column..the first column to the right of the control)
            int frozenWidth = 0;
            if (frozenCols > 0 && grid.Cols.Count > 0)
            {
                int leftmost = fixedCols;
                int rightmost = colsToPin - 1;
                frozenWidth = grid.Cols[rightmost].Right - grid.Cols[leftmost].Left + grid.ScrollPosition.X;
            }
            // The width passed to UpdateSize adds the frozen-column term (if any) to the span from
            // the first unpinned column to the last column's right edge, less one pixel.
            frozenWidth += grid.Cols[grid.Cols.Count - 1].Right - grid.Cols[colsToPin].Left - 1;
            
            // compute control size from row & grid bounds
            detail.UpdateSize(grid, index, new Size(frozenWidth, _detailControl.Height));
            _scrollWrapper.Size = new Size(_detailControl.Width - lockedBounds.Width, _detailControl.Height - lockedBounds.Height);
            // Row height follows the control after UpdateSize, plus one pixel, so the row resizes
            // with whatever size the detail chose.
            Height = _detailControl.Height + 1;
        }

        // checks whether the control contains focus
        internal bool ControlContainsFocus()
        {
            return _detailControl != null && !_detailControl.IsDisposed && _detailControl.ContainsFocus;
        }

        /// <summary>
        /// The detail gets Removing before it is disposed. Both references are then cleared so that
        /// CreateControlIfNotExist builds a fresh control next time.
        /// </summary>
        internal void RemoveControlIfExist()
        {
            if (!(_coll is RowCollection rows))
                return;
            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            if (!(rows.Grid is C1FlexGrid grid))
                return;

            if (_detailControl == null)
                return;

            if (!(_detailControl is IC1FlexGridRowDetail detail))
                return;

            detail.Removing(grid, index);

            _detailControl.Dispose();
            _scrollWrapper.Controls.Remove(_detailControl);
            _detailControl = null;
            _scrollWrapper.Dispose();
            grid.Controls.Remove(_scrollWrapper);
            _scrollWrapper = null;
        }

        private void ApplyTheme(object theme)
        {
            if (theme != null)
            {
                C1.Win.Themes.Shared.C1ThemeProxy proxy = new C1.Win.Themes.Shared.C1ThemeProxy(theme);
                proxy.ApplyThemeToControlTree(_detailControl);
            }
        }

        /// <summary>
        /// Returns true only when an existing control is kept and re-laid out. If a theme was set
        /// and the new theme is null, the control is removed instead and false is returned.
        /// </summary>
        private bool ApplyThemeIfExist(object newTheme)
        {
            if (_detailControl != null && !_detailControl.IsDisposed)
            {
                ApplyTheme(newTheme);
                if (Theme == null || newTheme != null)
                {
                    Theme = newTheme;
                    UpdateBounds();
                    return true;
                }
                else
                {
                    Theme = null;
                    RemoveControlIfExist();
                }
            }
            return false;
        }
        #endregion
    }
}
