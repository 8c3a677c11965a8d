/*
 * Dialog that edits the font, fore color and back color of task fields for the selected tasks. The
 * constructor clones the field styles of the task in the chosen grid row, then builds the field
 * list (fixed fields plus one entry per custom column) and maps the selected grid columns to list
 * indices. Picking a field saves the style being edited and loads the new one, and editor events
 * write into _currentStyle and set Modified. OK saves once more and, if any style was stored, runs
 * ChangeFieldStylesCommand over all selected tasks with the edited list. The sample label shows
 * the effective style, taking the field's own value first, then the "All" style, then the row's
 * style.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using C1.Win.GanttView.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
    internal class FieldStyleForm : Form
    {
        private RenvaLin _view;
        private BaseTask[] _tasks;
        private List<FieldStyle> _fieldStyles;
        private FieldStyle _currentStyle;
        private FieldStyle _allFieldStyle;
        private CellStyle _rowStyle;
        /// <summary>
        /// Combo indices of the fields covered by a multi-column selection; left empty when only
        /// one field is edited.
        /// </summary>
        private List<int> _fieldIndexes = new List<int>();
        private bool _modified = false;
        /// <summary>
        /// Set while LoadFieldStyle pushes values into the pickers, so their change events do not
        /// write back or set Modified.
        /// </summary>
        private bool _initializing = false;
        /// <summary>
        /// Becomes true once SaveCurrentStyle stores anything; it decides between running the
        /// command and returning Ignore.
        /// </summary>
        private bool _listChanged = false;

        private IContainer components = null;
        private ComboBox cbField;
        private GroupBox grpSample;
        private Label lblSample;
        private Button btnOk;
        private Button btnCancel;
        private C1.Win.GanttView.Printing.FontPicker fontPicker;
        private Label lblBackColor;
        private Label lblFont;
        private Label lblField;
        private ColorPicker cpBackColor;
        private CheckBox _chkAllTasks;

        public FieldStyleForm(RenvaLin view, int selectedRow)
        {
            InitializeComponent();
            this.Font = view.GetDialogFont();
            Localize();

            // These events are wired before the style list exists, so they must stay guarded by
            // _initializing and _currentStyle.
            fontPicker.ValueChanged += new System.EventHandler(this.fontPicker_ValueChanged);
            fontPicker.ColorChanged += new System.EventHandler(this.fontPicker_ColorChanged);

            _view = view;
            GridView grid = _view.Grid;
            Row row = grid.Rows[selectedRow];
            _rowStyle = row.StyleDisplay;
            _fieldStyles = new List<FieldStyle>();
            _tasks = _view.GetSelectedTasks(false);
            _chkAllTasks.Visible = _tasks.Length > 1;
            // The styles are cloned so edits stay local to the dialog until
            // ChangeFieldStylesCommand applies them.
            foreach (FieldStyle fs in (row.DataSource as BaseTask).FieldStyles)
            {
                _fieldStyles.Add(fs.Clone() as FieldStyle);
            }
            // _fieldStyles, _allFieldStyle and _rowStyle must be set before LoadTaskFields,
            // because selecting an index there fires cbField_SelectedIndexChanged, which loads and
            // previews a style.
            _allFieldStyle = LookUpStyle(StyleField.All, null);
            LoadTaskFields();

            // initialize with selected cells
            CellRange sel = grid.Selection;
            List<string> names = new List<string>();
            // Each selected grid column is mapped to a field index, and duplicates are skipped, so
            // the label lists every field only once.
            for (int col = sel.LeftCol; col <= sel.RightCol; col++)
            {
                int index = GetFieldIndex(col);
                if (!_fieldIndexes.Contains(index))
                {
                    _fieldIndexes.Add(index);
                    StyleFieldItem field = cbField.Items[index] as StyleFieldItem;
                    names.Add(field.FieldName);
                }
            }

            // single cell - combobox visible only
            bool combobox = _fieldIndexes.Count == 1 || grid.Col == 0;
            // Selecting column 0 (the ID column) also counts as single-field editing. Clearing the
            // indices makes SaveCurrentStyle store only _currentStyle.
            cbField.Visible = combobox;
            if (combobox)
            {
                _fieldIndexes.Clear();
                return;
            }

            // multiselection - add label
            Label label = new Label();
            Controls.Add(label);
            label.Top = cbField.Top;
            label.Left = cbField.Left;
            label.Width = cbField.Width;
            // The label fills the space from the combo's top down to the font label, leaving a
            // 2-pixel gap.
            label.Height = lblFont.Top - cbField.Top - 2;
            label.Text = string.Join(", ", names.ToArray());
            lblField.Text = Strings.FieldStyle.Fields;
        } // end of ctor.

        #region Event handling

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // The style currently on screen is saved before deciding, so the last field's edits
            // are kept.
            SaveCurrentStyle();
            if (_listChanged)
            {
                new ChangeFieldStylesCommand(_view, _tasks, _fieldStyles).Execute();
                this.DialogResult = DialogResult.OK;
            }
            else
                this.DialogResult = DialogResult.Ignore;
        }

        private void cbField_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            StyleFieldItem field = cbField.SelectedItem as StyleFieldItem;
            if (field != null)
            {
                // The previous field is saved before switching, otherwise its edits would be lost
                // when _currentStyle is replaced.
                SaveCurrentStyle();
                LoadFieldStyle(field.Field, field.FieldName);
            }
        }

        private void fontPicker_ColorChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _currentStyle.ForeColor = fontPicker.Color;
                UpdateSampleForeColor();
                Modified = true;
            }
        }

        private void fontPicker_ValueChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _currentStyle.Font = fontPicker.Value;
                UpdateSampleFont();
                Modified = true;
            }
        }

        private void cpBackColor_ColorChangeCommitted(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                _currentStyle.BackColor = cpBackColor.Color;
                UpdateSampleBackColor();
                Modified = true;
            }
        }

        #endregion

        public bool Modified
        {
            get { return _modified; }
            // Marking the style as edited checks the all-tasks box and locks it. LoadFieldStyle
            // resets this to false, which unlocks it. A checked box makes SaveCurrentStyle store
            // the style even when it was not edited.
            set
            {
                _modified = value;
                _chkAllTasks.Enabled = !value;
                if (value && !_chkAllTasks.Checked)
                    _chkAllTasks.Checked = true;
            }
        }

        private void Localize()
        {
            this.Text = Strings.FieldStyle.FieldStyles;
            lblField.Text = Strings.FieldStyle.Field;
            lblFont.Text = Strings.FieldStyle.Font + ":";
            fontPicker.Text = Strings.FieldStyle.Font + "...";
            lblBackColor.Text = Strings.FieldStyle.BackColor;
            grpSample.Text = Strings.FieldStyle.Sample;
            btnOk.Text = Strings.Common.OK;
            btnCancel.Text = Strings.Common.Cancel;
        }

        private void LoadFieldStyle(StyleField field, string fieldName)
        {
            _initializing = true;
            _currentStyle = LookUpStyle(field, fieldName);
            // A field with no stored style gets a new one, which joins _fieldStyles only when
            // SaveCurrentStyle runs.
            if (_currentStyle == null)
                _currentStyle = FieldStyleCollection.CreateFieldStyle(field, fieldName);
            UpdateFieldStyle();
            // The pickers are filled from the sample label, which by now holds the effective
            // values, so inherited values appear as the starting point.
            fontPicker.Value = lblSample.Font;
            fontPicker.Color = lblSample.ForeColor;
            cpBackColor.Color = lblSample.BackColor;
            Modified = false;
            _initializing = false;
        }

        private void SaveCurrentStyle()
        {

            // && binds tighter than ||, so this reads as Checked || (Modified && _currentStyle !=
            // null).
            if (_chkAllTasks.Checked || Modified && _currentStyle != null)
            {
                if (!_fieldStyles.Contains(_currentStyle))
                {
                    // A newly created "All" style becomes the fallback used by the sample
                    // previews.
                    if (_allFieldStyle == null && _currentStyle.Field == StyleField.All)
                        _allFieldStyle = _currentStyle;
                    _fieldStyles.Add(_currentStyle);
                }

                // If more than one cell selected 
                // Apply styles for each of them
                if (_fieldIndexes.Count > 0)
                {
                    // For each selected field, a copy of the current style is retargeted to that
                    // field and replaces any style already stored for it.
                    foreach (int col in _fieldIndexes)
                    {
                        FieldStyle fs = _currentStyle.Clone() as FieldStyle;
                        StyleFieldItem field = cbField.Items[col] as StyleFieldItem;
                        fs.Field = field.Field;
                        fs.FieldName = field.FieldName;

                        // Find and remove field style from collection if exists
                        FieldStyle toRemove = LookUpStyle(field.Field, field.FieldName);
                        if (toRemove != null)
                            _fieldStyles.Remove(toRemove);
                        _fieldStyles.Add(fs);
                    }
                }
                _listChanged = true;
            }
        }

        /// <summary>
        /// The field name is compared only for CustomField, so for the other fields the first entry
        /// with a matching Field wins. Returns null when no style matches.
        /// </summary>
        private FieldStyle LookUpStyle(StyleField field, string fieldName)
        {
            foreach (FieldStyle fs in _fieldStyles)
            {
                if (fs.Field == field && (field != StyleField.CustomField || fs.FieldName.Equals(fieldName)))
                    return fs;
            }
            return null;
        }

        private void UpdateFieldStyle()
        {
            UpdateSampleBackColor();
            UpdateSampleForeColor();
            UpdateSampleFont();
        }

        /// <summary>
        /// The fallback chain works like this: a style with a back color wins; otherwise the "All"
        /// style's color is used if it has one; otherwise the row's display style is used. The fore
        /// color and font methods below follow the same order.
        /// </summary>
        private void UpdateSampleBackColor()
        {
            Color color = Color.Empty;
            if (_currentStyle.HasBackColor())
                color = _currentStyle.BackColor;
            else if (_allFieldStyle != null && _allFieldStyle.HasBackColor())
                color = _allFieldStyle.BackColor;
            else
                color = _rowStyle.BackColor;
            lblSample.BackColor = color;
            lblSample.Invalidate();
        }

        private void UpdateSampleForeColor()
        {
            Color color = Color.Empty;
            if (_currentStyle.HasForeColor())
                color = _currentStyle.ForeColor;
            else if (_allFieldStyle != null && _allFieldStyle.HasForeColor())
                color = _allFieldStyle.ForeColor;
            else
                color = _rowStyle.ForeColor;
            lblSample.ForeColor = color;
            lblSample.Invalidate();
        }

        private void UpdateSampleFont()
        {
            Font font = null;
            if (_currentStyle.HasFont())
                font = _currentStyle.Font;
            else if (_allFieldStyle != null && _allFieldStyle.HasFont())
                font = _allFieldStyle.Font;
            else
                font = _rowStyle.Font;
            lblSample.Font = font;
            lblSample.Invalidate();
        }

        /// <summary>
        /// Converts a grid column to a combo index. Grid column 0 is the ID column and maps to 0
        /// ("All"), and later grid columns count only visible view columns. For example, grid
        /// column 3 with view column 0 hidden starts at col 2. The hidden column bumps col to 3,
        /// the loop bound grows with it, and view column 3 is chosen if it is visible.
        /// </summary>
        private int GetFieldIndex(int col)
        {
            // Always ID column
            if (col <= 0)
                return 0;
            // Skip hidden columns from count
            ColumnCollection columns = _view.Columns;
            col--;
            for (int i = 0; i <= col; i++)
            {
                if (!columns[i].Visible)
                    col++;
            }
            // Property columns match items by the int value of their property and enum. Custom
            // columns match by name. If nothing matches, 0 is returned.
            object column = _view.Columns[col];
            col = 0;
            foreach (StyleFieldItem field in cbField.Items)
            {
                if (column is TaskPropertyColumn && (int)field.Field == (int)(column as TaskPropertyColumn).Property)
                    return col;
                if (field.Field == StyleField.CustomField && column is CustomFieldColumn && field.FieldName == (column as CustomFieldColumn).Name)
                    return col;
                col++;
            }
            return 0;
        }

        private void LoadTaskFields()
        {
            // The order of these items sets the combo indices that GetFieldIndex returns and that
            // _fieldIndexes stores. Custom fields follow in column order.
            List<StyleFieldItem> items = new List<StyleFieldItem>();
            items.Add(new StyleFieldItem(StyleField.All, Strings.TaskProperty.All));
            items.Add(new StyleFieldItem(StyleField.Name, Strings.TaskProperty.TaskName));
            items.Add(new StyleFieldItem(StyleField.Mode, Strings.TaskProperty.TaskMode));
            items.Add(new StyleFieldItem(StyleField.Duration, Strings.TaskProperty.Duration));
            items.Add(new StyleFieldItem(StyleField.DurationUnits, Strings.TaskProperty.DurationUnits));
            items.Add(new StyleFieldItem(StyleField.Start, Strings.TaskProperty.Start));
            items.Add(new StyleFieldItem(StyleField.Finish, Strings.TaskProperty.Finish));
            items.Add(new StyleFieldItem(StyleField.PercentComplete, Strings.TaskProperty.PercentComplete));
            items.Add(new StyleFieldItem(StyleField.ConstraintType, Strings.TaskProperty.ConstraintType));
            items.Add(new StyleFieldItem(StyleField.ConstraintDate, Strings.TaskProperty.ConstraintDate));
            items.Add(new StyleFieldItem(StyleField.ResourceNames, Strings.TaskProperty.ResourceNames));
            items.Add(new StyleFieldItem(StyleField.Notes, Strings.TaskProperty.Notes));
            foreach (BaseColumn column in _view.Columns)
            {
                if (column is CustomFieldColumn)
                {
                    CustomFieldColumn cfCol = column as CustomFieldColumn;
                    items.Add(new StyleFieldItem(StyleField.CustomField, cfCol.Name));
                }
            }
            cbField.DataSource = new BindingSource(items, null);
            cbField.DisplayMember = "FieldName";
            cbField.ValueMember = "Field";
            // Setting SelectedIndex fires cbField_SelectedIndexChanged, which loads the initial
            // field's style.
            int index = GetFieldIndex(_view.Grid.Col);
            cbField.SelectedIndex = index < 0 ? 0 : index;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Localize replaces the texts set here, and the fontPicker events are
        /// attached in the constructor instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbField = new System.Windows.Forms.ComboBox();
            this.grpSample = new System.Windows.Forms.GroupBox();
            this.lblSample = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblBackColor = new System.Windows.Forms.Label();
            this.lblFont = new System.Windows.Forms.Label();
            this.lblField = new System.Windows.Forms.Label();
            this._chkAllTasks = new System.Windows.Forms.CheckBox();
            this.cpBackColor = new ColorPicker();
            this.fontPicker = new C1.Win.GanttView.Printing.FontPicker();
            this.grpSample.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbField
            // 
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(11, 30);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(214, 23);
            this.cbField.TabIndex = 0;
            this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_SelectedIndexChanged);
            // 
            // grpSample
            // 
            this.grpSample.Controls.Add(this.lblSample);
            this.grpSample.Location = new System.Drawing.Point(12, 187);
            this.grpSample.Name = "grpSample";
            this.grpSample.Size = new System.Drawing.Size(213, 108);
            this.grpSample.TabIndex = 1;
            this.grpSample.TabStop = false;
            this.grpSample.Text = "Sample";
            // 
            // lblSample
            // 
            this.lblSample.BackColor = System.Drawing.Color.White;
            this.lblSample.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSample.Location = new System.Drawing.Point(13, 19);
            this.lblSample.Name = "lblSample";
            this.lblSample.Size = new System.Drawing.Size(188, 77);
            this.lblSample.TabIndex = 0;
            this.lblSample.Text = "AaBbYyZz";
            this.lblSample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(69, 324);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(150, 324);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblBackColor
            // 
            this.lblBackColor.AutoSize = true;
            this.lblBackColor.Location = new System.Drawing.Point(9, 125);
            this.lblBackColor.Name = "lblBackColor";
            this.lblBackColor.Size = new System.Drawing.Size(106, 15);
            this.lblBackColor.TabIndex = 4;
            this.lblBackColor.Text = "Background Color:";
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(9, 65);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(34, 15);
            this.lblFont.TabIndex = 4;
            this.lblFont.Text = "Font:";
            // 
            // lblField
            // 
            this.lblField.AutoSize = true;
            this.lblField.Location = new System.Drawing.Point(9, 9);
            this.lblField.Name = "lblField";
            this.lblField.Size = new System.Drawing.Size(35, 15);
            this.lblField.TabIndex = 4;
            this.lblField.Text = "Field:";
            // 
            // _chkAllTasks
            // 
            this._chkAllTasks.AutoSize = true;
            this._chkAllTasks.Location = new System.Drawing.Point(11, 301);
            this._chkAllTasks.Name = "_chkAllTasks";
            this._chkAllTasks.Size = new System.Drawing.Size(154, 19);
            this._chkAllTasks.TabIndex = 3;
            this._chkAllTasks.Text = "Apply for all selected tasks";
            this._chkAllTasks.UseVisualStyleBackColor = true;
            // 
            // cpBackColor
            // 
            this.cpBackColor.FormattingEnabled = true;
            this.cpBackColor.Location = new System.Drawing.Point(12, 143);
            this.cpBackColor.Name = "cpBackColor";
            this.cpBackColor.Size = new System.Drawing.Size(144, 24);
            this.cpBackColor.TabIndex = 2;
            this.cpBackColor.ColorChangeCommitted += new System.EventHandler(this.cpBackColor_ColorChangeCommitted);
            // 
            // fontPicker
            // 
            this.fontPicker.AutoSize = true;
            this.fontPicker.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.fontPicker.Location = new System.Drawing.Point(12, 83);
            this.fontPicker.Name = "fontPicker";
            this.fontPicker.ShowColor = true;
            this.fontPicker.ShowEffects = true;
            this.fontPicker.Size = new System.Drawing.Size(222, 30);
            this.fontPicker.TabIndex = 1;
            // 
            // FieldStyleForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(235, 359);
            this.Controls.Add(this._chkAllTasks);
            this.Controls.Add(this.cpBackColor);
            this.Controls.Add(this.lblField);
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.lblBackColor);
            this.Controls.Add(this.fontPicker);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpSample);
            this.Controls.Add(this.cbField);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FieldStyleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Field Styles";
            this.grpSample.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Combo item that pairs a StyleField with its display name. LoadTaskFields binds to the
        /// properties "FieldName" and "Field" by string, so these property names must stay
        /// unchanged.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private class StyleFieldItem
        {
            public StyleField Field { get; set; }
            public string FieldName { get; set; }
            public StyleFieldItem(StyleField field, string fieldName)
            {
                this.Field = field;
                this.FieldName = fieldName;
            }
        }
    }
}
