/*
 * Edits how a Gantt view is grouped, as grid rows that each pick a group type, an optional custom
 * field name and a sort order. The grid's cells are built in event handlers: RowsAdded turns each
 * new row's first cell into a group-type combo box and, once all three columns exist, its third
 * cell into an order combo box; ColumnAdded does the same for row 0, which exists before the
 * columns are added. Choosing a type unlocks the name cell only for custom fields and the order
 * cell for any type except None. OK turns the rows into group models and runs a GroupCommand on
 * the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    public partial class GroupForm : Form
    {
        public GroupForm(RenvaLin ganttView)
        {
            // _view is set before InitializeComponent and InitializeDataGridView, so the grid
            // event handlers that fire while the grid is built can already use it.
            _view = ganttView;
            InitializeComponent();

            this.Font = _view.GetDialogFont();
            InitializeDataGridView();
            chkMaintainHierarchy.Checked = _view.GroupDefinition.MaintainHierarchy;
            Localize();
        }

        private void Localize()
        {
            this.Text = Localization.Strings.Group.Title_Group;
            btnOk.Text = Localization.Strings.Common.OK;
            btnCancel.Text = Localization.Strings.Common.Cancel;
            chkMaintainHierarchy.Text = Localization.Strings.Group.MaintainHierarchy;
        }

        private void InitializeDataGridView()
        {
            // RowCount is set while there are no columns, so row 0 gets its cells from
            // _dataGridView_ColumnAdded as the three columns are added by the next line, not from
            // dataGridView_RowsAdded.
            _dataGridView.RowCount = 1;
            _dataGridView.ColumnCount = 3;

            _dataGridView.RowHeadersWidth = 70;
            _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _dataGridView.Columns[0].HeaderText = C1.Win.GanttView.Localization.Strings.Group.GroupType;
            _dataGridView.Columns[0].Width = 190;
            _dataGridView.Columns[1].HeaderText = C1.Win.GanttView.Localization.Strings.Group.FieldName;
            _dataGridView.Columns[1].Width = 100;
            _dataGridView.Columns[2].HeaderText = C1.Win.GanttView.Localization.Strings.Group.Order;
            // A padding of 70 on every side leaves no room inside the 70-pixel row header, so the
            // header label is drawn by dataGridView_RowPostPaint instead.
            _dataGridView.RowHeadersDefaultCellStyle.Padding = new Padding(_dataGridView.RowHeadersWidth);
        }

        private BaseGroup GetGroupModel(GroupType type, string fieldName)
        {
            // GroupType.None has no case and yields null, so callers must filter it out first, as
            // btnOk_Click does.
            switch (type)
            {
                case GroupType.TaskMode:
                    return new TaskModeGroup(true);
                case GroupType.TaskComplete:
                    return new TaskCompleteGroup(true);
                case GroupType.ConstraintType:
                    return new ConstraintTypeGroup(true);
                case GroupType.Duration:
                    return new DurationGroup(true);
                case GroupType.Milestones:
                    return new MilestonesGroup(true);
                case GroupType.Resource:
                    return new ResourceGroup(true);
                case GroupType.Status:
                    // With no status date on the progress line, status grouping uses today's date.
                    var statusDate = _view.ProgressLine.StatusDate ?? DateTime.Today;
                    return new StatusGroup(statusDate, true);
                case GroupType.CustomField:
                    return new CustomFieldGroup(fieldName, true);
                default:
                    return null;
            }
        }

        private DataGridViewComboBoxCell GetOrderComboBox()
        {
            DataGridViewComboBoxCell comboboxCell = new DataGridViewComboBoxCell();
            Dictionary<OrderType, string> dataSource = new Dictionary<OrderType, string>();
            dataSource[OrderType.Ascending] = C1.Win.GanttView.Localization.Strings.Common.Ascending;
            dataSource[OrderType.Descending] = C1.Win.GanttView.Localization.Strings.Common.Descending;

            // The cell shows each entry's localized text (Value), while its own value is the
            // OrderType key, which btnOk_Click compares against.
            comboboxCell.DataSource = new BindingSource(dataSource, null);
            comboboxCell.DisplayMember = "Value";
            comboboxCell.ValueMember = "Key";

            return comboboxCell;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            List<BaseGroup> models = new List<BaseGroup>();
            // Rows are read top to bottom, so the list keeps the order in which the user entered
            // the levels.
            for (int i = 0; i < _dataGridView.RowCount; i++)
            {
                DataGridViewCell cell = _dataGridView[0, i];
                // A row whose type cell has no value ends the scan; rows after it are ignored.
                if (cell.Value == null)
                    break;

                var type = (GroupType)cell.Value;
                // Rows set to None are skipped; their order cell is null, so reading it here would
                // fail.
                if (type != GroupType.None)
                {
                    var fieldName = _dataGridView[1, i].Value as string;
                    BaseGroup model = GetGroupModel(type, fieldName);
                    // Any order other than Ascending, including Descending, gives a descending
                    // group.
                    model.IsAscending = _dataGridView[2, i].Value.Equals(OrderType.Ascending);
                    models.Add(model);
                }
            }

            GroupCommand cmd = new GroupCommand(_view);
            cmd.SaveNewGroupModels(models, chkMaintainHierarchy.Checked);
            cmd.Execute();

            // Setting DialogResult closes the modal dialog; Cancel closes it through its designer
            // DialogResult without touching the view.
            this.DialogResult = DialogResult.OK;
        }

        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            object o = _dataGridView.Rows[e.RowIndex].HeaderCell.Value;
            string text = o != null ? o.ToString() : "";

            TextFormatFlags flags = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
            // Draws the header label 2 pixels from the row's left and 4 from its top, in the
            // header's text colour.
            Point p = new Point(e.RowBounds.Left + 2, e.RowBounds.Top + 4);
            TextRenderer.DrawText(e.Graphics, text, _dataGridView.Font, p, _dataGridView.RowHeadersDefaultCellStyle.ForeColor, flags);
        }

        private void dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            int rowIndex = e.RowIndex;
            // Only the row at e.RowIndex is set up; each row gets its own combo box cell with a
            // fresh data source.
            _dataGridView.Rows[rowIndex].HeaderCell.Value = C1.Win.GanttView.Localization.Strings.Group.GroupBy;
            Dictionary<GroupType, string> dataSource = new Dictionary<GroupType, string>();
            dataSource[GroupType.None] = C1.Win.GanttView.Localization.Strings.Common.None;
            dataSource[GroupType.TaskMode] = C1.Win.GanttView.Localization.Strings.GanttView.GroupBy_TaskMode;
            dataSource[GroupType.TaskComplete] = C1.Win.GanttView.Localization.Strings.GanttView.GroupBy_TaskCompleteVsTaskIncomplete;
            dataSource[GroupType.Duration] = C1.Win.GanttView.Localization.Strings.GanttView.GroupBy_Duration;
            dataSource[GroupType.Milestones] = C1.Win.GanttView.Localization.Strings.GanttView.GroupBy_Milestones;
            dataSource[GroupType.Resource] = C1.Win.GanttView.Localization.Strings.GanttView.GroupBy_Resource;
            dataSource[GroupType.Status] = C1.Win.GanttView.Localization.Strings.GanttView.GroupBy_Status;
            dataSource[GroupType.ConstraintType] = C1.Win.GanttView.Localization.Strings.GanttView.GroupBy_ConstraintType;
            dataSource[GroupType.CustomField] = C1.Win.GanttView.Localization.Strings.Group.CustomField;

            DataGridViewComboBoxCell comboBoxCell = new DataGridViewComboBoxCell();
            comboBoxCell.DataSource = new BindingSource(dataSource, null);
            comboBoxCell.DisplayMember = "Value";
            comboBoxCell.ValueMember = "Key";
            // New rows start as None, which keeps their order cell read-only and empty until a
            // type is chosen.
            comboBoxCell.Value = GroupType.None;
            _dataGridView[0, rowIndex] = comboBoxCell;
            // While the grid is still being built the row has fewer than three columns, so its
            // order cell is set up later by _dataGridView_ColumnAdded.
            if (_dataGridView.ColumnCount == 3)
            {
                _dataGridView[2, rowIndex] = GetOrderComboBox();
                _dataGridView[1, rowIndex].ReadOnly = true;
                _dataGridView[2, rowIndex].ReadOnly = true;
            }
        }

        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            if (combo != null)
            {
                // Remove an existing event-handler, if present, to avoid
                // adding multiple handlers when the editing control is reused.
                combo.SelectedIndexChanged -= new EventHandler(combo_SelectedIndexChanged);

                // Add the event handler.
                combo.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);
            }
        }

        private void combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // The order combo box uses the same handler, but its value is an OrderType, so only
            // type changes pass this test.
            if (cb != null && cb.SelectedValue is GroupType)
            {
                GroupType type = (GroupType)cb.SelectedValue;
                // With full-row selection and MultiSelect off, the single selected row is the row
                // being edited.
                int index = _dataGridView.SelectedRows[0].Index;
                _dataGridView[1, index].ReadOnly = type != GroupType.CustomField;
                _dataGridView[2, index].ReadOnly = type == GroupType.None;
                DataGridViewComboBoxCell orderCell = _dataGridView[2, index] as DataGridViewComboBoxCell;

                // For example, switching a row from None to CustomField unlocks the name cell and
                // sets its order to Ascending; switching back to None clears the order and locks
                // both cells.
                if (type == GroupType.None)
                    orderCell.Value = null;
                else if (orderCell.Value == null)
                    orderCell.Value = OrderType.Ascending;
            }
        }

        private void _dataGridView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            int i = e.Column.Index;
            // Columns added while row 0 already exists start editable, so row 0 gets the same
            // locked name cell and order combo box that dataGridView_RowsAdded gives later rows.
            if (i == 1)
                _dataGridView[i, 0].ReadOnly = true;
            if (i == 2 && !(_dataGridView[i, 0] is DataGridViewComboBoxCell))
            {
                _dataGridView[i, 0] = GetOrderComboBox();
                _dataGridView[i, 0].ReadOnly = true;
            }
        }
    }
}
