/*
 * Provides a modal dialog that edits a named list of task filter conditions in a grid and stores
 * them as an AdvancedFilter. Initialize binds the grid to copies made with Clone() of the filter's
 * conditions. The Shown handler then restores each row's operator list and value cell. Changing a
 * row's field resets its operator and rebuilds its value cell through ListChanged, and picking an
 * operator can swap a date value cell between calendar and text. Apply or Save copies the value
 * cells into the conditions, validates them, then updates an existing filter through a command or
 * adds a new one, asking before replacing a filter with the same name.
 */
namespace C1.Win.GanttView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using C1.Win.GanttView.Localization;

    /// <summary>
    /// Grid columns are fixed by InitializeGridView: 0 is And/Or, 1 is the field, 2 is the test
    /// operator and 3 is the value. Grid row i is always read as _conditions[i], so the two must
    /// stay in the same order.
    /// </summary>
    class AdvancedFilterEditor : Form, ITaskFilterEditor
    {
        /// <summary>
        /// Supplies the dialog font, the column list used for custom fields and the resource list,
        /// and is passed to the commands that change and run the filter.
        /// </summary>
        RenvaLin _ganttView;
        /// <summary>
        /// Stays null when Initialize receives a filter that is not an AdvancedFilter.
        /// </summary>
        AdvancedFilter _filter;
        /// <summary>
        /// Set by any cell edit once the dialog is shown, and by Delete. Reset after Shown restores
        /// the rows and after a successful apply. An existing filter is only updated through
        /// ChangeAdvancedFilterCommand while this is true.
        /// </summary>
        bool _cellChanged;
        /// <summary>
        /// The grid's data source. The field column binds to each item's UniqueIdentity and the
        /// And/Or column to CombinationOperator.
        /// </summary>
        BindingList<ConditionTaskFilter> _conditions = new BindingList<ConditionTaskFilter>();
        /// <summary>
        /// Controls three things: whether the Apply button is visible, whether Save closes the
        /// dialog, and whether OnClosing runs the filter when the result is OK.
        /// </summary>
        bool _showApplyButton = true;
        /// <summary>
        /// Collection that is searched for name clashes and receives new filters. It starts empty
        /// unless the caller replaces it through Items.
        /// </summary>
        AdvancedFilterCollection _items = new AdvancedFilterCollection();

        private IContainer components;
        private DataGridView gridView;
        private Button btnApply;
        private Button btnCancel;
        private Button btnClear;
        private Button btnSave;
        private Label lblFilterName;
        private TextBox txtFilterName;
        private Button btnDelete;

        /// <summary>
        /// Only takes effect if set before the form loads, because OnLoad copies it to
        /// btnApply.Visible.
        /// </summary>
        public bool ShowApplyButton
        {
            set
            {
                if (_showApplyButton != value)
                    _showApplyButton = value;
            }
        }

        public AdvancedFilterCollection Items
        {
            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// Combo cell whose editor accepts typed text as well as list picks. It is used for
        /// resource names, so a value not in the list can be entered and is added by
        /// AddToResouceDropDown.
        /// </summary>
        private class DataGridViewComboBoxCellExtended : DataGridViewComboBoxCell
        {
            /// <summary>
            /// After the base setup, switches the shared editing combo to DropDown style so the
            /// user can type into it rather than only choose.
            /// </summary>
            public override void InitializeEditingControl(
                int rowIndex,
                object initialFormattedValue,
                DataGridViewCellStyle dataGridViewCellStyle)
            {
                base.InitializeEditingControl(rowIndex,
                initialFormattedValue, dataGridViewCellStyle);
                DataGridViewComboBoxEditingControl ComboBox =
                    (DataGridViewComboBoxEditingControl)DataGridView.EditingControl;
                ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            }

            public override Type EditType
            {
                get
                {
                    return typeof(DataGridViewComboBoxEditingControl);
                }
            }
        }

        /// <summary>
        /// Localize must run after InitializeComponent, because it writes into the controls that
        /// InitializeComponent creates.
        /// </summary>
        public AdvancedFilterEditor()
        {
            InitializeComponent();

            // Make sure language is configured properly:
            Localize();
        }

        // Init the dialog according to a couple of parameters.
        public void Initialize(RenvaLin ganttView, BaseTaskFilter filter)
        {
            // Initialize must be called before the form is shown. InitializeGridView reads
            // _ganttView.Columns, and the Shown and Load handlers use the fields set here.
            _ganttView = ganttView;
            Font = _ganttView.GetDialogFont();

            // The grid is bound before the conditions are added, so each condition added
            // afterwards appears as a row through the BindingList.
            _filter = filter as AdvancedFilter;

            // setup gridview style
            InitializeGridView();

            if (_filter.Conditions.Count > 0)
            {
                List<ConditionTaskFilter> fConditions = _filter.Conditions;
                for (int i = 0; i < fConditions.Count; i++)
                {
                    _conditions.Add(fConditions[i].Clone() as ConditionTaskFilter);
                }
            }
            // The handler is attached only after the initial conditions are in place.
            _conditions.ListChanged += new ListChangedEventHandler(_conditions_ListChanged);

            return;
        }

        /// <summary>
        /// Reacts only when a row's field selection (UniqueIdentity, the column 1 binding) changes.
        /// It reloads that row's operator list, drops the old operator and rebuilds the value cell.
        /// Because TestOperator is nulled first, a date field always gets a calendar cell here; for
        /// example, switching a row from Name to Start gives a calendar showing today.
        /// </summary>
        void _conditions_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.PropertyDescriptor != null && e.PropertyDescriptor.Name == "UniqueIdentity")
            {
                ConditionTaskFilter condition = _conditions[e.NewIndex];
                int rowIndex = e.NewIndex;

                this.AssignTestOperators(rowIndex, condition.FilterField, condition.FilterFieldName);
                condition.TestOperator = null;
                UpdateValuesSelectionControl(rowIndex, condition.FilterField, condition.FilterFieldType);
            }
        }

        // Apply changes dialog to object.
        public void ApplyChanges()
        {
            // Discards the bool result, so a declined overwrite is silently ignored here.
            this.ApplyChangesRes();
            return;
        }

        /// <summary>
        /// Returns false only when the user declines to overwrite a filter of the same name;
        /// otherwise it returns true, including when _filter is null. Rows without a field or
        /// operator are left out of the stored conditions.
        /// </summary>
        public bool ApplyChangesRes()
        {
            if (_filter != null)
            {
                List<ConditionTaskFilter> conditions = new List<ConditionTaskFilter>();

                foreach (ConditionTaskFilter validFilter in _conditions)
                {
                    if (validFilter.FilterField != FilterField.None && validFilter.TestOperator != null)
                    {
                        conditions.Add(validFilter);
                    }
                }

                string name = this.txtFilterName.Text.Trim();
                // An existing filter is left untouched unless something was edited. It is only
                // checked for name clashes when the name changed beyond case; for example,
                // renaming "Late" to "late" skips the prompt, so the filter never clashes with
                // itself.
                if (_items.Contains(_filter))
                {
                    if (_cellChanged)
                    {
                        if (string.Compare(_filter.Name, name, true) != 0 && !CanOverwrite(name))
                            return false;

                        new ChangeAdvancedFilterCommand(_ganttView, _filter, name, conditions).Execute();
                    }
                }
                else
                {
                    // For a new filter, CanOverwrite removes any same-named entry before this one
                    // is added, so the collection keeps one filter per name, compared without
                    // regard to case.
                    if (!CanOverwrite(name))
                        return false;

                    _filter.UpdateFilterAction(name, conditions);
                    _items.Add(_filter);
                }
                _cellChanged = false;
            }
            return true;
        }

        /// <summary>
        /// base.OnClosing runs first so any handler that cancels the close is honoured before the
        /// filter is run. The cleanup after it runs in every case and pairs with the
        /// CellValueChanged subscription made in the Shown handler.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (_showApplyButton && !e.Cancel && DialogResult == DialogResult.OK)
                new FilterCommand(_ganttView, _filter).Execute();
            _conditions.Clear();
            gridView.CellValueChanged -= new DataGridViewCellEventHandler(gridView_CellValueChanged);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.btnApply.Visible = _showApplyButton;
            // Save stays disabled until a cell goes dirty or a row is deleted.
            this.btnSave.Enabled = false;
        }

        /// <summary>
        /// Paints the row header itself: the current row gets a LightSteelBlue fill, other rows use
        /// their header back colour, and the header text is drawn 2 pixels in and 4 down.
        /// </summary>
        private void gridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridViewRow row = gridView.Rows[e.RowIndex];
            object value = row.HeaderCell.Value;
            string rowText = value != null ? value.ToString() : "";
            TextFormatFlags flags = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
            var p = new Point(e.RowBounds.Left + 2, e.RowBounds.Top + 4);

            var brush = new SolidBrush(gridView.CurrentCell != null && e.RowIndex == gridView.CurrentCell.RowIndex ?
                 Color.LightSteelBlue : row.HeaderCell.Style.BackColor);
            e.Graphics.FillRectangle(brush, new Rectangle(e.RowBounds.Left, e.RowBounds.Top,
                row.HeaderCell.Size.Width, row.HeaderCell.Size.Height));
            TextRenderer.DrawText(e.Graphics, rowText, gridView.Font, p,
                gridView.RowHeadersDefaultCellStyle.ForeColor, flags);
        }

        private void gridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Every new row is labelled with the same localized header text.
            gridView.Rows[e.RowIndex].HeaderCell.Value = Strings.Filter.FilterBy;
        }

        /// <summary>
        /// The grid reuses one editing control across cells. Removing the handler before adding it
        /// keeps exactly one subscription, however often an editor is shown.
        /// </summary>
        private void gridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox comboBox = e.Control as ComboBox;
            if (comboBox != null)
            {
                comboBox.SelectedValueChanged -= new EventHandler(combo_SelectionChangeCommitted);
                comboBox.SelectedValueChanged += new EventHandler(combo_SelectionChangeCommitted);
            }
        }

        /// <summary>
        /// Commits at once instead of waiting for the cell to lose focus. A combo pick therefore
        /// reaches the cell straight away, which is what lets a field change drive the ListChanged
        /// handler immediately.
        /// </summary>
        private void gridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
            gridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Fires for every combo editor in the grid, but acts only when the selected value is a
        /// BaseTestOperator. The operator cell sets DisplayMember without ValueMember, so its
        /// SelectedValue is the operator object itself. The other combos use Key or UniqueIdentity,
        /// so their selected values are not operators.
        /// </summary>
        private void combo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            int rowIndex = ((DataGridViewBand)gridView.CurrentRow).Index;
            object selectedValue = ((ListControl)comboBox).SelectedValue;
            object selectedItem = ((ComboBox)comboBox).SelectedItem;

            ConditionTaskFilter condition = _conditions[rowIndex];
            if (selectedValue is BaseTestOperator
                && selectedValue != null)
            {
                BaseTestOperator testOpr = selectedValue as BaseTestOperator;
                condition.TestOperator = testOpr;

                UpdateValuesSelectionControlAfterTestOperatorChanged(rowIndex, testOpr);
            }
        }

        #region apply/save buttons click
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Value cells are copied into FilterValue first, because validation checks
            // FilterValue. Setting DialogResult to OK closes the modal dialog, and OnClosing then
            // runs the filter.
            this.LoadFilterValues();
            if (VerifyNameAndConditions() && (ApplyChangesRes()))
                this.DialogResult = DialogResult.OK;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // With Apply shown, Save keeps the dialog open and only disables itself until the next
            // edit.
            this.LoadFilterValues();
            if (VerifyNameAndConditions() && ApplyChangesRes())
            {
                if (!_showApplyButton)
                    this.DialogResult = DialogResult.OK;
                btnSave.Enabled = false;
            }
        }
        #endregion

        private void btnClear_Click(object sender, EventArgs e)
        {
            _conditions.Clear();
            gridView.Rows.Clear();
        }

        /// <summary>
        /// btnDelete is disabled on the new-row placeholder by gridView_CellPainting, so the
        /// current row index normally maps to an existing condition. Removing it from the bound
        /// list also removes the grid row.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (gridView.CurrentCell == null)
                return;
            _conditions.RemoveAt(gridView.CurrentCell.RowIndex);
            btnSave.Enabled = true;
            _cellChanged = true;
        }

        #region Dialog event handlers
        /// <summary>
        /// Restores each complete row after the grid exists. It runs only when the condition is
        /// valid, which loads the operator list and shows the operator name. It builds the value
        /// cell and fills it from FilterValue for within-type operators and from ValueToFilter
        /// otherwise. A resource name that is missing from the drop-down is added to it instead of
        /// being assigned directly.
        /// </summary>
        private void AdvancedFilterEditor_Shown(object sender, System.EventArgs e)
        {
            if (_filter != null)
            {
                txtFilterName.Text = _filter.Name;

                if (_filter.Conditions.Count > 0)
                {
                    for (int i = 0; i < _conditions.Count; i++)
                    {
                        ConditionTaskFilter condition = _conditions[i];
                        if (condition.FilterField != FilterField.None
                            && condition.TestOperator != null)
                        {
                            if (ValidateCondition(condition))
                            {
                                AssignTestOperators(i, condition.FilterField, condition.FilterFieldName);

                                gridView[2, i].Value = condition.TestOperator.Name;
                            }
                            UpdateValuesSelectionControl(i, condition.FilterField, condition.FilterFieldType);
                            BaseTestOperator testOperator = condition.TestOperator;
                            if (testOperator is IsWithinOperator || testOperator is IsNotWithinOperator)
                            {
                                if (!AddToResouceDropDown(gridView[3, i], condition.FilterValue))
                                    gridView[3, i].Value = condition.FilterValue;
                            }
                            else
                            {
                                if (!AddToResouceDropDown(gridView[3, i], condition.ValueToFilter))
                                    gridView[3, i].Value = condition.ValueToFilter;
                            }
                        }
                    }
                }
            }

            // Subscribing only now keeps the restore above from counting as a user edit.
            gridView.CellValueChanged += new DataGridViewCellEventHandler(gridView_CellValueChanged);
            _cellChanged = false;
        }
        #endregion

        /// <summary>
        /// Replaces the first row's And/Or combo with a read-only text cell. Together with the
        /// colour trick in gridView_CellPainting, this leaves the first condition with no visible
        /// combination operator.
        /// </summary>
        void gridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (gridView.Rows.Count > 0 && !(gridView[0, 0] is DataGridViewTextBoxCell))
            {
                gridView[0, 0] = new DataGridViewTextBoxCell();
                gridView[0, 0].ReadOnly = true;
            }
        }

        void gridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            _cellChanged = true;
        }

        /// <summary>
        /// Re-evaluates the Delete button on each cell paint, so it follows the current row. It
        /// also paints cell (0,0) with its text colour equal to its background, which hides its
        /// content.
        /// </summary>
        void gridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (gridView.CurrentCell != null)
            {
                btnDelete.Enabled = !gridView.Rows[gridView.CurrentCell.RowIndex].IsNewRow;
            }

            if (e.RowIndex == 0 && e.ColumnIndex == 0)
            {
                e.CellStyle.ForeColor = e.CellStyle.BackColor;
                e.CellStyle.SelectionForeColor = e.CellStyle.SelectionBackColor;
            }
        }

        /// <summary>
        /// For a resource combo in the value column, typed text that is not yet in the list is
        /// added and selected before validation finishes. This lets free text pass as a valid
        /// choice.
        /// </summary>
        void gridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 3
                && AddToResouceDropDown(gridView[e.ColumnIndex, e.RowIndex], e.FormattedValue))
                gridView.EditingControl.Text = (string)e.FormattedValue;
        }

        private void AdvancedFilterEditor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape cancels the dialog even when a child control has focus, because KeyPreview is
            // on.
            if (e.KeyChar == '\x1b')
                this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Returns true when no filter in _items has this name, compared without regard to case, or
        /// when the user agrees to replace it. The first match is then removed; for example, saving
        /// "Critical" while "critical" exists prompts, and Yes drops the old one.
        /// </summary>
        private bool CanOverwrite(string newName)
        {
            AdvancedFilter matchFilter = null;
            foreach (AdvancedFilter item in _items)
            {
                if (string.Compare(item.Name, newName, true) == 0)
                {
                    matchFilter = item;
                    break;
                }
            }

            if (matchFilter != null)
            {
                if (MessageBox.Show(this, string.Format(Localization.Strings.Filter.FilterOverwrite, newName), "RenvaLin", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return false;
                _items.Remove(matchFilter);
            }
            return true;
        }

        #region GridView initilize...
        /// <summary>
        /// Rebuilds the columns from scratch and binds them to _conditions. The field list holds
        /// the built-in fields followed by one entry per CustomFieldColumn in the view. Each custom
        /// entry carries its column name and data type, so later type lookups work for it.
        /// </summary>
        private void InitializeGridView()
        {
            gridView.Columns.Clear();

            gridView.AutoGenerateColumns = false;
            gridView.DataSource = null;
            gridView.DataSource = _conditions;

            // The row header padding below is set from this width, and the header text itself is
            // drawn by gridView_RowPostPaint.
            gridView.RowHeadersWidth = 70;

            DataGridViewComboBoxColumn andor = new DataGridViewComboBoxColumn();
            andor.HeaderText = Strings.Filter.AndOr;
            andor.Width = 85;
            // Bound through a BindingSource over the dictionary, so each item is a KeyValuePair:
            // Key is the stored enum and Value is the shown text.
            System.Collections.Generic.Dictionary<CombinationOperator, string> combinationOpSource = new System.Collections.Generic.Dictionary<CombinationOperator, string>();
            combinationOpSource[CombinationOperator.And] = Strings.Filter.And;
            combinationOpSource[CombinationOperator.Or] = Strings.Filter.Or;
            andor.DataSource = new BindingSource(combinationOpSource, null);
            andor.DataPropertyName = "CombinationOperator";
            andor.DisplayMember = "Value";
            andor.ValueMember = "Key";
            gridView.Columns.Add(andor);

            DataGridViewComboBoxColumn condition = new DataGridViewComboBoxColumn();
            condition.HeaderText = Strings.Filter.FieldName;
            condition.Width = 150;
            BindingList<FilterFieldItem> items = new BindingList<FilterFieldItem>();
            items.Add(new FilterFieldItem(FilterField.None, Strings.Filter.FilterField_None));
            items.Add(new FilterFieldItem(FilterField.ConstraintDate, Strings.Filter.FilterField_ConstraintDate));
            items.Add(new FilterFieldItem(FilterField.ConstraintType, Strings.Filter.FilterField_ConstraintType));
            items.Add(new FilterFieldItem(FilterField.Deadline, Strings.Filter.FilterField_Deadline));
            items.Add(new FilterFieldItem(FilterField.Duration, Strings.Filter.FilterField_Duration));
            items.Add(new FilterFieldItem(FilterField.DurationOnly, Strings.Filter.FilterField_DurationOnly));
            items.Add(new FilterFieldItem(FilterField.DurationUnits, Strings.Filter.FilterField_DurationUnits));
            items.Add(new FilterFieldItem(FilterField.Finish, Strings.Filter.FilterField_Finish));
            items.Add(new FilterFieldItem(FilterField.Milestone, Strings.Filter.FilterField_Milestones));
            items.Add(new FilterFieldItem(FilterField.Mode, Strings.Filter.FilterField_Mode));
            items.Add(new FilterFieldItem(FilterField.Name, Strings.Filter.FilterField_Name));
            items.Add(new FilterFieldItem(FilterField.Notes, Strings.Filter.FilterField_Notes));
            items.Add(new FilterFieldItem(FilterField.OutlineLevel, Strings.Filter.FilterField_OutlineLevel));
            items.Add(new FilterFieldItem(FilterField.PercentComplete, Strings.Filter.FilterField_PercentComplete));
            items.Add(new FilterFieldItem(FilterField.ResourceNames, Strings.Filter.FilterField_ResourceNames));
            items.Add(new FilterFieldItem(FilterField.Start, Strings.Filter.FilterField_Start));
            items.Add(new FilterFieldItem(FilterField.Summary, Strings.Filter.FilterField_Summary));
            
            foreach (BaseColumn column in _ganttView.Columns)
            {
                if (column is CustomFieldColumn)
                {
                    CustomFieldColumn customColumn = column as CustomFieldColumn;
                    items.Add(new FilterFieldItem(FilterField.Custom, customColumn.Name, customColumn.DataType));
                }
            }

            condition.DataPropertyName = "UniqueIdentity";
            condition.DataSource = items;
            condition.DisplayMember = "Name";
            condition.ValueMember = "UniqueIdentity";
            gridView.Columns.Add(condition);

            DataGridViewComboBoxColumn test = new DataGridViewComboBoxColumn();
            test.HeaderText = Strings.Filter.Test;
            test.Width = 150;
            // Gets no column-level data source; each row's cell gets its own operator list from
            // AssignTestOperators.
            gridView.Columns.Add(test);

            // Unbound text column by default. Individual cells are swapped for calendar or combo
            // cells per row.
            gridView.Columns.Add("values", Strings.Filter.Values);
            gridView.Columns[3].Width = 160;

            gridView.RowHeadersDefaultCellStyle.Padding = new Padding(gridView.RowHeadersWidth);
            gridView.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(gridView_DataBindingComplete);
            gridView.CellPainting += new DataGridViewCellPaintingEventHandler(gridView_CellPainting);
            gridView.CellValidating += new DataGridViewCellValidatingEventHandler(gridView_CellValidating);
        }
        #endregion

        #region Language

        private void Localize()
        {
            Text = Strings.Filter.Title_AdvancedFilter;
            this.lblFilterName.Text = Strings.Filter.Name;
            this.btnApply.Text = Strings.Common.Apply;
            this.btnSave.Text = Strings.Common.Save;
            this.btnCancel.Text = Strings.Common.Cancel;
            this.btnClear.Text = Strings.Filter.Clear;
            this.btnDelete.Text = Strings.Filter.Delete;
        }
        #endregion

        /// <summary>
        /// DataSource is cleared before Value so the old value is not checked against the new list.
        /// For a None field the new source is null, which leaves the cell empty.
        /// </summary>
        private void AssignTestOperators(int rowIndex, FilterField field, string fieldName)
        {
            DataGridViewComboBoxCell testCell = (DataGridViewComboBoxCell)gridView[2, rowIndex];
            testCell.DataSource = null;
            testCell.Value = null;
            testCell.DisplayMember = "Name";
            testCell.DataSource = GetAvailableTestOperators(field, fieldName);
            testCell.ValueType = typeof(BaseTestOperator);
        }

        /// <summary>
        /// Returns the operators offered for a field type. Enums and bools get 2 (equality only).
        /// Dates and numbers get 8, adding comparisons and within. Any other type, such as string,
        /// gets 11, adding the contain tests. It returns null when no type is known, as for None or
        /// a custom column that no longer exists.
        /// </summary>
        private List<BaseTestOperator> GetAvailableTestOperators(FilterField field, string name)
        {
            Type type = GetFieldType(field, name);
            if (type != null)
            {
                List<BaseTestOperator> results = new List<BaseTestOperator>();
                if (type.IsEnum || type == typeof(bool))
                {
                    results.Add(TestOperators.Equal);
                    results.Add(TestOperators.DoesNotEqual);
                }
                else if (type == typeof(DateTime) || Util.IsNumericType(type))
                {
                    results.Add(TestOperators.Equal);
                    results.Add(TestOperators.DoesNotEqual);
                    results.Add(TestOperators.IsGreaterThan);
                    results.Add(TestOperators.IsGreaterThanOrEqualTo);
                    results.Add(TestOperators.IsLessThan);
                    results.Add(TestOperators.IsLessThanOrEqualTo);
                    results.Add(TestOperators.IsWithin);
                    results.Add(TestOperators.IsNotWithin);
                }
                else
                {
                    results.Add(TestOperators.Equal);
                    results.Add(TestOperators.DoesNotEqual);
                    results.Add(TestOperators.IsGreaterThan);
                    results.Add(TestOperators.IsGreaterThanOrEqualTo);
                    results.Add(TestOperators.IsLessThan);
                    results.Add(TestOperators.IsLessThanOrEqualTo);
                    results.Add(TestOperators.IsWithin);
                    results.Add(TestOperators.IsNotWithin);
                    results.Add(TestOperators.Contain);
                    results.Add(TestOperators.DoesNotContain);
                    results.Add(TestOperators.ContainExactly);
                }
                return results;
            }

            return null;
        }

        /// <summary>
        /// Maps built-in fields to fixed types. Custom fields are looked up by column name in the
        /// view, so a renamed or removed column yields null.
        /// </summary>
        private Type GetFieldType(FilterField field, string name)
        {
            switch (field)
            {
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                    return typeof(DateTime);

                case FilterField.DurationOnly:
                case FilterField.Milestone:
                case FilterField.Summary:
                    return typeof(Boolean);

                case FilterField.Duration:
                case FilterField.PercentComplete:
                    return typeof(Double);

                case FilterField.OutlineLevel:
                    return typeof(int);

                case FilterField.ConstraintType:
                    return typeof(ConstraintType);

                case FilterField.Mode:
                    return typeof(TaskMode);

                case FilterField.DurationUnits:
                    return typeof(DurationUnits);

                case FilterField.Name:
                case FilterField.Notes:
                case FilterField.ResourceNames:
                    return typeof(string);

                case FilterField.Custom:
                    CustomFieldColumn customColumn = _ganttView.Columns.FindCustomFieldColumnByName(name);
                    if (customColumn != null)
                        return customColumn.DataType;
                    break;
            }

            return null;
        }

        /// <summary>
        /// Picks the value editor from the field: calendar, yes/no combo, enum combo, editable
        /// resource combo, or plain text. Dates fall back to text when the row's operator is within
        /// or not within. Assigning the new cell to column 3 discards the old cell and its value.
        /// </summary>
        private void UpdateValuesSelectionControl(int rowIndex, FilterField filterField, Type type)
        {
            DataGridViewCell valuesCell = new DataGridViewTextBoxCell();
            BaseTestOperator opr = _conditions[rowIndex].TestOperator;
            switch (filterField)
            {
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                    if (opr == null || !(opr is IsWithinOperator) && !(opr is IsNotWithinOperator))
                        valuesCell = CreateCalendarCell();
                    break;

                case FilterField.DurationOnly:
                case FilterField.Milestone:
                case FilterField.Summary:
                    valuesCell = CreateBooleanComboBoxCell();
                    break;

                case FilterField.ConstraintType:
                    valuesCell = CreateConstraintTypeComboBoxCell();
                    break;

                case FilterField.DurationUnits:
                    valuesCell = CreateDurationUnitsComboBoxCell();
                    break;

                case FilterField.Mode:
                    valuesCell = CreateTaskModeComboBoxCell();
                    break;

                case FilterField.ResourceNames:
                    valuesCell = CreateResourcesComboBoxCell();
                    break;

                case FilterField.Custom:
                    if (type == typeof(DateTime))
                        valuesCell = CreateCalendarCell();
                    else if (type == typeof(bool))
                        valuesCell = CreateBooleanComboBoxCell();
                    else if (type != null && type.IsEnum)
                        valuesCell = CreateCustomEnumComboBoxCell(type);
                    break;
            }

            gridView[3, rowIndex] = valuesCell;
        }

        private DataGridViewCell CreateCalendarCell()
        {
            // Starts at today so a calendar cell never shows an empty date.
            DataGridViewCell cell = new CalendarCell();
            cell.Value = DateTime.Today;
            return cell;
        }

        private DataGridViewCell CreateBooleanComboBoxCell()
        {
           DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            Dictionary<bool, string> datasource = new Dictionary<bool, string>();
            datasource[true] = Strings.Common.Yes;
            datasource[false] = Strings.Common.No;
            cell.DataSource = new BindingSource(datasource, null);
            cell.DisplayMember = "Value";
            cell.ValueMember = "Key";
            return cell;
        }

        private DataGridViewCell CreateConstraintTypeComboBoxCell()
        {
            Dictionary<ConstraintType, string> datasource = new Dictionary<ConstraintType, string>();
            datasource[ConstraintType.Default] = Strings.Task.ConstraintType_Default;
            datasource[ConstraintType.StartNoEarlierThan] = Strings.Task.ConstraintType_StartNoEarlier;
            datasource[ConstraintType.StartNoLaterThan] = Strings.Task.ConstraintType_StartNoLater;
            datasource[ConstraintType.FinishNoEarlierThan] = Strings.Task.ConstraintType_FinishNoEarlier;
            datasource[ConstraintType.FinishNoLaterThan] = Strings.Task.ConstraintType_FinishNoLater;
            datasource[ConstraintType.MustStartOn] = Strings.Task.ConstraintType_MustStartOn;
            datasource[ConstraintType.MustFinishOn] = Strings.Task.ConstraintType_MustFinishOn;

            return new DataGridViewComboBoxCell
            {
                DataSource = new BindingSource(datasource, null),
                DisplayMember = "Value",
                ValueMember = "Key"
            };
        }

        private DataGridViewCell CreateTaskModeComboBoxCell()
        {
            Dictionary<TaskMode, string> datasource = new Dictionary<TaskMode, string>();
            datasource[TaskMode.Automatic] = Strings.Common.Auto;
            datasource[TaskMode.Manual] = Strings.Common.Manual;

            return new DataGridViewComboBoxCell
            {
                DataSource = new BindingSource(datasource, null),
                DisplayMember = "Value",
                ValueMember = "Key"
            };
        }

        /// <summary>
        /// Items are resource names copied when the cell is built. Names typed later are added per
        /// cell by AddToResouceDropDown.
        /// </summary>
        private DataGridViewCell CreateResourcesComboBoxCell()
        {
            DataGridViewComboBoxCellExtended cell = new DataGridViewComboBoxCellExtended();
            foreach (Resource resource in _ganttView.Resources)
            {
                cell.Items.Add(resource.Name);
            }
            return cell;
        }

        private DataGridViewCell CreateDurationUnitsComboBoxCell()
        {
            Dictionary<DurationUnits, string> datasource = new Dictionary<DurationUnits, string>();
            datasource[DurationUnits.Minutes] = Strings.Filter.DurationUnits_Minutes;
            datasource[DurationUnits.Hours] = Strings.Filter.DurationUnits_Hours;
            datasource[DurationUnits.Days] = Strings.Filter.DurationUnits_Days;
            datasource[DurationUnits.Weeks] = Strings.Filter.DurationUnits_Weeks;
            datasource[DurationUnits.Months] = Strings.Filter.DurationUnits_Months;

            return new DataGridViewComboBoxCell
            {
                DataSource = new BindingSource(datasource, null),
                DisplayMember = "Value",
                ValueMember = "Key"
            };
        }

        private DataGridViewCell CreateCustomEnumComboBoxCell(Type enumType)
        {
            // Values are shown and stored as the enum members themselves, with no display text
            // mapping.
            Array values = Enum.GetValues(enumType);

            return new DataGridViewComboBoxCell
            {
                DataSource = values,
                ValueType = enumType
            };
        }

        /// <summary>
        /// Only date fields, built-in or a DateTime custom column, are affected. Within operators
        /// need a text cell, and other operators need a calendar. An existing cell of the right
        /// kind is kept with its value; for example, going from Equal to IsGreaterThan on Start
        /// keeps the chosen date. A new cell has no DataGridView yet, which is how the final check
        /// tells it must be placed.
        /// </summary>
        private void UpdateValuesSelectionControlAfterTestOperatorChanged(int rowIndex, BaseTestOperator testOpr)
        {
            ConditionTaskFilter condition = _conditions[rowIndex];
            FilterField field = condition.FilterField;

            DataGridViewCell cell = gridView[3, rowIndex];
            switch (field)
            {
                case FilterField.ConstraintDate:
                case FilterField.Deadline:
                case FilterField.Finish:
                case FilterField.Start:
                case FilterField.Custom:
                    if (field != FilterField.Custom || condition.FilterFieldType == typeof(DateTime))
                    {
                        if (testOpr is IsWithinOperator || testOpr is IsNotWithinOperator)
                        {
                            if (cell is CalendarCell)
                                cell = new DataGridViewTextBoxCell();
                        }
                        else
                        {
                            if (!(cell is CalendarCell))
                                cell = CreateCalendarCell();
                        }
                    }
                    break;
            }

            if (cell.DataGridView == null)
                gridView[3, rowIndex] = cell;
        }

        /// <summary>
        /// The checks run in a fixed order: at least one condition, then every condition valid,
        /// then a non-empty name. The first failure shows its message and stops.
        /// </summary>
        private bool VerifyNameAndConditions()
        {
            if (_conditions.Count > 0)
            {
                if (!ValidateConditions())
                {
                    ShowMessageBox(Strings.Filter.Msg_InvalidCondition);
                    return false;
                }
            }
            else
            {
                ShowMessageBox(Strings.Filter.Msg_NoConditionExist);
                return false;
            }

            if (string.IsNullOrEmpty(txtFilterName.Text))
            {
                ShowMessageBox(Strings.Filter.Msg_EmptyFilterName);
                return false;
            }

            return true;
        }

        private bool ValidateConditions()
        {
            foreach (ConditionTaskFilter condition in _conditions)
            {
                if (!ValidateCondition(condition))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rejects a custom field whose column is gone, a row with no field or operator, a missing
        /// required value, and an operator not offered for the field's type. For example, Milestone
        /// with IsGreaterThan fails because bool fields only allow Equal and DoesNotEqual.
        /// </summary>
        private bool ValidateCondition(ConditionTaskFilter condition)
        {
            FilterField field = condition.FilterField;
            string fieldName = condition.FilterFieldName;
            BaseTestOperator testOperator = condition.TestOperator;

            if (field == FilterField.Custom && _ganttView.Columns.FindCustomFieldColumnByName(fieldName) == null)
                return false;

            if (field != FilterField.None
                && testOperator != null)
            {
                if (HasToSpecifyFilterValue(condition) && condition.FilterValue == null)
                    return false;

                string testOperatorName = testOperator.Name;
                foreach (BaseTestOperator validTestOperator in GetAvailableTestOperators(field, fieldName))
                {
                    if (validTestOperator.Name == testOperatorName)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Text fields, built-in or a string custom column, may be left without a value; every
        /// other field needs one.
        /// </summary>
        private bool HasToSpecifyFilterValue(ConditionTaskFilter condition)
        {
            FilterField field = condition.FilterField;

            switch (field)
            {
                case FilterField.Name:
                case FilterField.Notes:
                case FilterField.ResourceNames:
                    return false;

                case FilterField.Custom:
                    if (condition.FilterFieldType == typeof(string))
                        return false;
                    break;
            }

            return true;
        }

        private void ShowMessageBox(string message)
        {
            MessageBox.Show(this, message, "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Copies each grid value cell into its condition by row position, ahead of validation and
        /// saving.
        /// </summary>
        private void LoadFilterValues()
        {
            for (int rowIndex = 0; rowIndex < _conditions.Count; rowIndex++)
            {
                _conditions[rowIndex].FilterValue = gridView[3, rowIndex].Value;
            }
        }

        /// <summary>
        /// Returns true only when the cell is a resource combo and the value was missing and has
        /// now been added and selected. Callers set the value themselves when it returns false.
        /// </summary>
        private bool AddToResouceDropDown(DataGridViewCell cell, object value)
        {
            DataGridViewComboBoxCellExtended comboBoxCellExtended = cell as DataGridViewComboBoxCellExtended;

            if (comboBoxCellExtended != null && !comboBoxCellExtended.Items.Contains(value))
            {
                comboBoxCellExtended.Items.Add(value);
                comboBoxCellExtended.Value = value;
                return true;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the designer events. EditOnEnter opens a cell's editor as
        /// soon as the cell is entered, and KeyPreview routes key presses to the form first for the
        /// Escape handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridView = new DataGridView();
            this.btnApply = new Button();
            this.btnCancel = new Button();
            this.btnClear = new Button();
            this.btnSave = new Button();
            this.lblFilterName = new Label();
            this.txtFilterName = new TextBox();
            this.btnDelete = new Button();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView
            // 
            this.gridView.AllowUserToDeleteRows = false;
            this.gridView.AllowUserToResizeColumns = false;
            this.gridView.AllowUserToResizeRows = false;
            this.gridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.gridView.Location = new Point(12, 31);
            this.gridView.Name = "gridView";
            this.gridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.gridView.Size = new Size(529, 134);
            this.gridView.TabIndex = 0;
            this.gridView.CurrentCellDirtyStateChanged += new EventHandler(this.gridView_CurrentCellDirtyStateChanged);
            this.gridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.gridView_EditingControlShowing);
            this.gridView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.gridView_RowPostPaint);
            this.gridView.RowsAdded += new DataGridViewRowsAddedEventHandler(this.gridView_RowsAdded);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnApply.Location = new Point(337, 171);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(64, 22);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(476, 171);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(64, 22);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnClear
            // 
            this.btnClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClear.Location = new Point(33, 171);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(64, 22);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.Location = new Point(406, 171);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(64, 22);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // lblFilterName
            // 
            this.lblFilterName.AutoSize = true;
            this.lblFilterName.Location = new Point(9, 9);
            this.lblFilterName.Name = "lblFilterName";
            this.lblFilterName.Size = new Size(38, 13);
            this.lblFilterName.TabIndex = 3;
            this.lblFilterName.Text = "Name:";
            // 
            // txtFilterName
            // 
            this.txtFilterName.Location = new Point(85, 5);
            this.txtFilterName.Name = "txtFilterName";
            this.txtFilterName.Size = new Size(458, 20);
            this.txtFilterName.TabIndex = 6;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDelete.Location = new Point(103, 171);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(64, 22);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // AdvancedFilterEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(553, 203);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.txtFilterName);
            this.Controls.Add(this.lblFilterName);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.gridView);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedFilterEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Advanced Filter";
            this.Shown += new EventHandler(this.AdvancedFilterEditor_Shown);
            this.KeyPress += new KeyPressEventHandler(this.AdvancedFilterEditor_KeyPress);
            ((ISupportInitialize)(this.gridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
