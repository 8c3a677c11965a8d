/*
 * Tracks whether a grid row is expanded and keeps its detail row's hosted control in step with
 * that state. Two flags are involved: Collapsed is the row's own expand state, and IsCollapsed
 * marks a row hidden because an outer row is collapsed. The DetailRow gets IsCollapsed cleared,
 * and its control created, only when this row is expanded and not hidden. Collapsing this row or
 * hiding it hides the DetailRow and removes its control.
 */
namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a row that can be expanded to show a <see cref="DetailRow"/>.
    /// </summary>
    public class RowWithDetails : Row
    {
        #region Fields
        private DetailRow _detailRow;
        #endregion

        #region Constructors
        internal RowWithDetails(RowCollection coll) : base(coll)
        {
            // A new row starts collapsed, so its detail control is not created until the row is
            // expanded.
            SetFlags(RowColFlags.Collapsed, true);
        }
        #endregion

        #region Public

        /// <summary>
        /// Gets or sets the <see cref="DetailRow"/> of this <see cref="RowWithDetails"/> object.
        /// </summary>
        /// <value>The <see cref="DetailRow"/> of the parent.</value>
        /// <remarks>For more details on adding controls into the <see cref="DetailRow"/> please see 
        /// <see cref="RowDetailProvider"/> event of the <see cref="C1FlexGrid" /> and
        /// <see cref="RowWithDetails"/> class.</remarks>
        public DetailRow DetailRow
        {
            get { return _detailRow; }
            internal set
            {
                // The equality check ends the mutual assignment with DetailRow.Parent, which sets
                // this property back to the same row.
                if (_detailRow == value)
                    return;
                _detailRow = value;

                if (_detailRow == null)
                    return;

                _detailRow.Parent = this;
            }
        }
        /// <summary>
        /// Gets or sets whether the row is collapsed or expended.
        /// </summary>
        public bool Collapsed
        {
            get
            {
                // Reads only this row's own flag; whether an outer row hides it is tracked
                // separately by HiddenByParent.
                return (_flags & RowColFlags.Collapsed) != 0;
            }
            set
            {
                if (value)
                    this.Collapse();
                else
                    this.Expand();
            }
        }

        private void Expand()
        {
            if (!(_coll is RowCollection rows))
                return;
            int index = Index;
            // Fixed header rows and rows not inside the collection are ignored.
            if (rows.Fixed > index || index >= rows.Count)
                return;

            var detailRow = _detailRow;
            if (_detailRow == null)
                return;

            if (!(rows.Grid is C1FlexGrid grid))
                return;

            // Column -1 marks the event as applying to the whole row; a handler that sets Cancel
            // stops the expand before any flag changes.
            var ea = new RowColEventArgs(index, -1);
            grid.OnBeforeCollapse(ea);
            if (ea.Cancel)
                return;

            grid.BeginUpdate();

            SetFlags(RowColFlags.Collapsed, false);
            // When an outer row hides this one, only the Collapsed flag is cleared; ShowByParent
            // later reveals the detail row, because it checks this flag.
            if (!this.HiddenByParent)
            {
                detailRow.SetFlags(RowColFlags.IsCollapsed, false);
                detailRow.CreateControlIfNotExist();
            }
            grid.EndUpdate();
            grid.OnAfterCollapse(ea);
        }

        private void Collapse()
        {
            if (!(_coll is RowCollection rows))
                return;
            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            var detailRow = _detailRow;
            if (_detailRow == null)
                return;

            if (!(rows.Grid is C1FlexGrid grid))
                return;

            var ea = new RowColEventArgs(index, -1);
            grid.OnBeforeCollapse(ea);
            if (ea.Cancel)
                return;

            grid.BeginUpdate();
            // Both flags are set and the hosted control is removed, so a collapsed row keeps no
            // detail control alive.
            SetFlags(RowColFlags.Collapsed, true);
            detailRow.SetFlags(RowColFlags.IsCollapsed, true);
            detailRow.RemoveControlIfExist();

            grid.OnAfterCollapse(ea);
            grid.EndUpdate();
        }

        internal bool HiddenByParent
        {
            // True when the row's IsCollapsed flag is set, meaning an outer row currently hides
            // it.
            get { return (_flags & RowColFlags.IsCollapsed) != 0; }
            set
            {
                if (value)
                    HideByParent();
                else
                    ShowByParent();
            }
        }

        private void ShowByParent()
        {
            if (!(_coll is RowCollection rows))
                return;
            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            SetFlags(RowColFlags.IsCollapsed, false);
            var detailRow = _detailRow;
            if (detailRow == null)
                return;

            // A collapsed row keeps its detail row hidden even when the row itself is shown again.
            if (this.Collapsed)
                return;

            detailRow.SetFlags(RowColFlags.IsCollapsed, false);
            detailRow.CreateControlIfNotExist();
        }

        private void HideByParent()
        {
            if (!(_coll is RowCollection rows))
                return;
            int index = Index;
            if (rows.Fixed > index || index >= rows.Count)
                return;

            SetFlags(RowColFlags.IsCollapsed, true);
            var detailRow = _detailRow;
            if (detailRow == null)
                return;

            // A collapsed row has already hidden its detail row and removed the control, so
            // nothing more is needed.
            if (this.Collapsed)
                return;

            detailRow.SetFlags(RowColFlags.IsCollapsed, true);
            detailRow.RemoveControlIfExist();
        }
        #endregion Public
    }
}
