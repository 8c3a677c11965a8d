/*
 * Provides the drop-down editor UI for a PageLayout. Assigning Value or PageLayout copies the
 * layout's page settings and column definitions into the working fields _pageSettings and
 * _columns, sets the two "Use default" check boxes, and refreshes every control through
 * UpdateControls. The event handlers change only those working copies. btnOk_Click writes them
 * back into the layout, or sets the layout to null when both defaults are checked, then calls
 * CloseDropDown and PropertyChanged. The column grid runs in virtual mode and holds no values of
 * its own: it reads and writes _columns through CellValueNeeded and CellValuePushed.
 */
using C1.FenleVel.Localization;
using C1.Win.Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media.Animation;

namespace C1.FenleVel.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    partial class PageLayoutEditorControl : DropDownEditorControlBase
    {
        /// <summary>
        /// The layout being edited, returned through Value. Only btnOk_Click and bUseDefault_Click
        /// replace it, with a new instance or null.
        /// </summary>
        private PageLayout _pageLayout;
        /// <summary>
        /// Working copy of the page settings. It is copied into the layout only on OK, so Cancel
        /// leaves the layout untouched.
        /// </summary>
        private C1PageSettings _pageSettings;
        /// <summary>
        /// Working copy of the column definitions. Grid row i shows _columns[i], and any row past
        /// the end is the grid's new-row placeholder.
        /// </summary>
        private PageColumnDefCollection _columns;

        public PageLayoutEditorControl()
        {
            InitializeComponent();

            // Localization runs after InitializeComponent because the child controls must already
            // exist.
            StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(PageLayoutEditorControl));

            // fill paper size combo box
            var paperKinds = System.Enum.GetValues(typeof(PaperKind)).Cast<PaperKind>();
            // Every PaperKind value is added, and because cbPaperSize is Sorted, the list shows
            // them in alphabetical order of their names.
            foreach (var paperKind in paperKinds.ToArray())
                cbPaperSize.Items.Add(paperKind);
        }

        #region Update controls
        /// <summary>
        /// A virtual-mode grid stores no cells, so refreshing means re-creating _columns.Count
        /// rows, whose cells are then pulled through CellValueNeeded. The previous current cell is
        /// restored only if it still fits. For example, a cell at row 3 is dropped after the column
        /// count falls to 2.
        /// </summary>
        private void UpdateColumnsGrid()
        {
            // keep current cell
            var cell = dgvColumns.CurrentCellAddress;

            // reinit rows
            dgvColumns.Rows.Clear();
            // Rows.Add(count) needs a positive count, so an empty collection leaves the grid with
            // only its new row.
            if (_columns.Count > 0)
                dgvColumns.Rows.Add(_columns.Count);

            // return current cell if exists
            if (cell.Y < dgvColumns.Rows.Count && cell.Y >= 0 && cell.X < dgvColumns.Columns.Count && cell.X >= 0)
                dgvColumns.CurrentCell = dgvColumns.Rows[cell.Y].Cells[cell.X];
        }

        /// <summary>
        /// Up needs a column above the current row and Down a column below it. Delete also needs
        /// more than one column, so at least one always remains. With 3 columns and row 2 current,
        /// Up is enabled and Down is not, because 2 &lt; 2 fails. All four buttons are off while
        /// default columns are checked.
        /// </summary>
        private void UpdateColumnsButtons()
        {
            // current row index
            int idx = dgvColumns.CurrentCellAddress.Y;

            btnUp.Enabled = !chkDefaultColumns.Checked && idx > 0 && idx < _columns.Count;
            btnDown.Enabled = !chkDefaultColumns.Checked && idx >= 0 && idx < _columns.Count - 1;
            btnInsert.Enabled = !chkDefaultColumns.Checked && idx >= 0;
            btnDelete.Enabled = !chkDefaultColumns.Checked && _columns.Count > 1 && idx >= 0 && idx < _columns.Count;
        }

        /// <summary>
        /// The new default column goes before the current row, or at index 0 when no cell is
        /// current. UpdateColumnsControls then raises the counter and rebuilds the grid.
        /// </summary>
        private void InsertColumn()
        {
            // current row index
            int idx = dgvColumns.CurrentCell == null ? 0 : dgvColumns.CurrentCell.RowIndex;

            // insert new PageColumnDef
            _columns.Insert(idx, new PageColumnDef());

            UpdateColumnsControls();
        }

        private void DeleteColumn()
        {
            // current row index
            int idx = dgvColumns.CurrentCell == null ? 0 : dgvColumns.CurrentCell.RowIndex;

            // Ignores the new-row placeholder, whose index equals _columns.Count, and refuses to
            // remove the last column.
            if (idx >= _columns.Count || _columns.Count <= 1)
                return;

            // delete current PageColumnDef
            _columns.RemoveAt(idx);

            UpdateColumnsControls();
        }

        private void UpdateColumnsControls()
        {
            BeginUpdate();

            // NumericUpDown throws when Value falls below its Minimum of 1, so an empty collection
            // still shows 1.
            numColumnCount.Value = Math.Max(_columns.Count, 1);

            UpdateColumnsGrid();

            lblColumnCount.Enabled = !chkDefaultColumns.Checked;
            numColumnCount.Enabled = !chkDefaultColumns.Checked;
            dgvColumns.Enabled = !chkDefaultColumns.Checked;
            UpdateColumnsButtons();

            EndUpdate();
        }

        private void UpdatePaperSizeControls()
        {
            BeginUpdate();
            // The label shows the sizes of the working copy, so it reflects edits not yet applied.
            lblPaperSize.Text = string.Format("Current size: {0} x {1}", _pageSettings.Width, _pageSettings.Height);
            cbPaperSize.SelectedItem = _pageSettings.PaperKind;
            chkLandscape.Checked = _pageSettings.Landscape;
            chkUsePrinterPaperSize.Checked = _pageSettings.UsePrinterPaperSize;
            
            lblPaperSize.Visible = !chkDefaultPaperSize.Checked;
            // The paper list and the landscape option apply only when own settings are used and
            // they do not come from the printer.
            cbPaperSize.Enabled = !chkDefaultPaperSize.Checked && !chkUsePrinterPaperSize.Checked;
            btnCustomizePaperSize.Enabled = !chkDefaultPaperSize.Checked;
            chkLandscape.Enabled = !chkDefaultPaperSize.Checked && !chkUsePrinterPaperSize.Checked;
            EndUpdate();
        }

        private void UpdateControls()
        {
            BeginUpdate();
            
            UpdatePaperSizeControls();
            UpdateColumnsControls();

            EndUpdate();
        }
        #endregion

        #region Public
        [Browsable(false)]
        public bool DefaultPageLayout
        {
            // True only when the edited layout is its document's default layout, which has nothing
            // to fall back on.
            get { return _pageLayout != null && _pageLayout.Document != null && _pageLayout.Document.PageLayouts.Default == _pageLayout; }
        }

        public override object Value
        {
            get
            {
                return PageLayout;
            }
            set
            {
                PageLayout = (PageLayout)value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageLayout PageLayout
        {
            get { return _pageLayout; }
            set
            {
                // The check boxes below are set while UpdateLocked may be off, so their handlers
                // can run. That is harmless here because _pageSettings and _columns are already
                // rebuilt before them.
                _pageLayout = value;

                // if PageSettings == null, use default values
                if (_pageLayout == null || _pageLayout.PageSettings == null)
                    _pageSettings = C1PageSettings.CreateDefaultPageSettings();
                else
                    _pageSettings = _pageLayout.PageSettings.Clone();

                // clone columns
                _columns = new PageColumnDefCollection();
                if (_pageLayout != null && _pageLayout.HasColumns)
                {
                    foreach (PageColumnDef d in _pageLayout.Columns)
                        _columns.Add(d.Clone());
                }

                // cannot use default for default page layout
                chkDefaultColumns.Enabled = !DefaultPageLayout;
                chkDefaultPaperSize.Enabled = !DefaultPageLayout;
                btnUseDefault.Visible = !DefaultPageLayout;

                // determines if PageSettings/Columns is empty (use default value)
                chkDefaultPaperSize.Checked = !DefaultPageLayout && (_pageLayout == null || _pageLayout.PageSettings == null);
                chkDefaultColumns.Checked = !DefaultPageLayout && (_pageLayout == null || !_pageLayout.HasColumns);

                UpdateControls();
            }
        }
        #endregion

        #region Control Events
        private void cbtnDefaultPaperSize_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            UpdatePaperSizeControls();
        }

        #region Columns
        private void cbtnDefaultColumns_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            UpdateColumnsControls();
        }

        /// <summary>
        /// Resizes _columns to match the counter by adding defaults at the end or removing from the
        /// end. For example, going from 2 to 5 adds 3 columns, and going from 5 to 1 removes the
        /// last 4.
        /// </summary>
        private void nudColumnCount_ValueChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            int count = (int)numColumnCount.Value;
            if (count > _columns.Count)
            {
                int toAdd = count - _columns.Count;
                for (int i = 0; i < toAdd; i++)
                    _columns.Add();
            }
            else
            {
                int toRemove = _columns.Count - count;
                for (int i = 0; i < toRemove; i++)
                    _columns.RemoveAt(_columns.Count - 1);
            }

            UpdateColumnsControls();
        }

        private void dgvColumns_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Rows past _columns (the new row) show PageColumnDef's default width and spacing.
            if (e.RowIndex >= _columns.Count)
            {
                // new PageColumnDef - default values
                switch (e.ColumnIndex)
                {
                    case 0:     // Width
                        e.Value = PageColumnDef.c_DefWidth;
                        break;
                    case 1:     // Space
                        e.Value = PageColumnDef.c_DefSpacing;
                        break;
                }
            }
            else
            {
                // existing PageColumnDef
                switch (e.ColumnIndex)
                {
                    case 0:     // Width
                        e.Value = _columns[e.RowIndex].Width;
                        break;
                    case 1:     // Space
                        e.Value = _columns[e.RowIndex].Spacing;
                        break;
                }
            }
        }

        /// <summary>
        /// An edit in the new row first extends _columns so that e.RowIndex exists. For example,
        /// pushing into row 3 with 3 columns adds one. Spaces are then stripped before the text is
        /// parsed into a Unit.
        /// </summary>
        private void dgvColumns_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (UpdateLocked)
                return;

            // add new PageColumnDef if not exists
            for (int i = 0; i < e.RowIndex - _columns.Count + 1; i++ )
                _columns.Add();

            string value = e.Value as string;
            value = value.Replace(" ", "");

            switch (e.ColumnIndex)
            {
                case 0:     // Width
                    _columns[e.RowIndex].Width = new Unit(value);
                    break;
                case 1:     // Space
                    _columns[e.RowIndex].Spacing = new Unit(value);
                    break;
            }

            UpdateColumnsControls();
        }

        /// <summary>
        /// A width must parse to an absolute or auto length, and a spacing must parse to an
        /// absolute length only. Setting e.Cancel keeps focus in the cell, and ErrorText marks the
        /// row. The new row is not checked.
        /// </summary>
        private void dgvColumns_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!dgvColumns.Rows[e.RowIndex].IsNewRow)
            {
                // check value format
                LengthBase value = LengthBase.Parse((e.FormattedValue as string).Replace(" ", ""), false);

                switch (e.ColumnIndex)
                {
                    case 0:     // Width
                        if (value == null || (!(value is LengthAbs) && !(value is LengthAuto)))
                        {
                            e.Cancel = true;
                            dgvColumns.Rows[e.RowIndex].ErrorText = Strings.PageColumnDef.Errors.InvalidWidth;
                        }
                        break;
                    case 1:     // Space
                        if (value == null || !(value is LengthAbs))
                        {
                            e.Cancel = true;
                            dgvColumns.Rows[e.RowIndex].ErrorText = Strings.PageColumnDef.Errors.InvalidSpacing;
                        }
                        break;
                }
            }
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            InsertColumn();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            DeleteColumn();
        }

        private void dgvColumns_CurrentCellChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            // Moving between rows changes which buttons apply, so the buttons are re-evaluated.
            UpdateColumnsButtons();
        }
        #endregion

        #region Paper Size
        private void cbtnLandscape_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            // Only the working copy changes here, and the label and enabled states are then
            // refreshed from it.
            _pageSettings.Landscape = chkLandscape.Checked;
            UpdatePaperSizeControls();
        }

        private void chkUsePrinterPaperSize_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;

            _pageSettings.UsePrinterPaperSize = chkUsePrinterPaperSize.Checked;
            UpdatePaperSizeControls();
        }
        #endregion

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With both defaults checked, the property becomes null. Otherwise the layout is
            // created if needed, and each part is either cleared to null or default or filled from
            // the working copies.
            if (chkDefaultColumns.Checked && chkDefaultPaperSize.Checked)
            {
                _pageLayout = null;
            }
            else
            {
                if (_pageLayout == null)
                    _pageLayout = new PageLayout();

                // PageSettings
                if (chkDefaultPaperSize.Checked)
                {
                    _pageLayout.PageSettings = null;
                }
                else
                {
                    if (_pageLayout.PageSettings == null)
                        _pageLayout.PageSettings = new C1PageSettings();

                    // Copying into the existing settings object keeps its identity, and a new
                    // object is created only when the layout had none.
                    _pageLayout.PageSettings.AssignFrom(_pageSettings);
                }

                // Columns
                _pageLayout.Columns.Clear();
                if (!chkDefaultColumns.Checked)
                {
                    // Clones are added so that later edits in the editor do not alter the
                    // committed layout.
                    foreach (PageColumnDef d in _columns)
                        _pageLayout.Columns.Add(d.Clone());
                }
            }

            CloseDropDown();
            PropertyChanged();
        }

        private void btnCustomizePaperSize_Click(object sender, EventArgs e)
        {
            // The dialog edits a clone that carries the current layout through SetPageLayout. If
            // it returns null settings, the editor switches to the default paper size. Otherwise
            // the result is copied into the working copy.
            using (var sf = new C1PageSettingsEditorForm())
            {
                C1PageSettings settings = _pageSettings.Clone();
                settings.SetPageLayout(_pageLayout);
                sf.PageSettings = settings;
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    if (sf.PageSettings == null)
                        chkDefaultPaperSize.Checked = true;
                    else
                      _pageSettings.AssignFrom(sf.PageSettings);

                    UpdatePaperSizeControls();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CloseDropDown();
        }

        private void bUseDefault_Click(object sender, EventArgs e)
        {
            // Clears the edited layout to null and closes the drop-down.
            _pageLayout = null;
            CloseDropDown();
        }

        private void cbPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection, such as when SelectedItem was assigned a value not in the list,
            // must not be cast to PaperKind.
            if (UpdateLocked || cbPaperSize.SelectedItem == null)
                return;

            _pageSettings.PaperKind = (PaperKind)cbPaperSize.SelectedItem;
            UpdatePaperSizeControls();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the designer's component container before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
