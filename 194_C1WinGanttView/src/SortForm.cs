/*
 * Shows a modal dialog where the user picks up to three task properties, each ascending or
 * descending, to sort the tasks of a RenvaLin. The constructor fills three combo boxes with
 * built-in Task properties plus the view's named custom field columns, then preselects them from
 * the view's current TaskComparer. On OK, the rows are read in order into a new TaskComparer, and
 * a SortCommand runs it against the same view. Reset returns every row to None and ascending. The
 * view is the only shared state: it supplies the font, the columns and the current comparer, and
 * it receives the sort.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Three fixed rows give at most three sort levels. When an existing comparer has more entries,
    /// only its first three are shown.
    /// </summary>
    internal class SortForm : Form
    {
        /// <summary>
        /// Set in the constructor before the combo boxes are filled, because the list builder reads
        /// its Columns. It is later the target of the SortCommand.
        /// </summary>
        private RenvaLin _ganttView;

        /// <summary>
        /// One entry in a sort combo box. The combo boxes bind to it through the literal strings
        /// "Name" (display text) and "PropertyDescriptor" (selected value), so renaming either
        /// property silently breaks that binding. A null descriptor marks the None entry.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private class ComboBoxItem
        {
            private string _name;
            private SortField _property;
            private PropertyDescriptor _propertyDescriptor;

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public SortField Property
            {
                get { return _property; }
                set { _property = value; }
            }

            public PropertyDescriptor PropertyDescriptor
            {
                get { return _propertyDescriptor; }
                set { _propertyDescriptor = value; }
            }

            public ComboBoxItem(SortField property, string name, PropertyDescriptor propertyDescriptor)
            {
                _property = property;
                _name = name;
                _propertyDescriptor = propertyDescriptor;
            }
        }

        /// <summary>
        /// The order matters. Localize needs the controls that InitializeComponent creates, and it
        /// overwrites their designer texts. _ganttView must be stored before the combo boxes are
        /// filled from its columns. LoadExistingComparer must run after filling, since selecting by
        /// value searches the bound list.
        /// </summary>
        public SortForm(RenvaLin ganttView)
        {
            InitializeComponent();

            this.Font = ganttView.GetDialogFont();

            Localize();

            _ganttView = ganttView;

            InitializeComboBoxes();

            LoadExistingComparer();

            cbFirstComparer.Select();
        }

        /// <summary>
        /// Index 0 is always the None entry, because CreatePropertySortingList adds it first.
        /// Checking Ascending clears Descending, because both buttons share one group box.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            cbFirstComparer.SelectedIndex = 0;
            cbSecondComparer.SelectedIndex = 0;
            cbThirdComparer.SelectedIndex = 0;
            rbFirstAscending.Checked = true;
            rbSecondAscending.Checked = true;
            rbThirdAscending.Checked = true;
        }

        /// <summary>
        /// Builds the comparer from the rows in order and stops at the first row set to None. For
        /// example, first = Start (descending), second = None, third = Finish yields a comparer
        /// with only Start descending: the third row is ignored.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            TaskComparer taskComparer = new TaskComparer();
            ListSortDirection direction;
            PropertyDescriptor propertyDescriptor = cbFirstComparer.SelectedValue as PropertyDescriptor;
            if (propertyDescriptor != null)
            {
                direction = rbFirstAscending.Checked ? ListSortDirection.Ascending : ListSortDirection.Descending;

                taskComparer.AddPropertyComparerInfo(propertyDescriptor, direction);

                propertyDescriptor = cbSecondComparer.SelectedValue as PropertyDescriptor;
                if (propertyDescriptor != null)
                {
                    direction = rbSecondAscending.Checked ? ListSortDirection.Ascending : ListSortDirection.Descending;
                    taskComparer.AddPropertyComparerInfo(propertyDescriptor, direction);

                    propertyDescriptor = cbThirdComparer.SelectedValue as PropertyDescriptor;
                    if (propertyDescriptor != null)
                    {
                        direction = rbThirdAscending.Checked ? ListSortDirection.Ascending : ListSortDirection.Descending;
                        taskComparer.AddPropertyComparerInfo(propertyDescriptor, direction);
                    }
                }

                // The sort is applied before the dialog closes. It runs only when at least the
                // first level is set.
                new SortCommand(_ganttView, taskComparer).Execute();
            }
            else
            {
                // The first row is None, or its entry has no descriptor. The method returns
                // without setting DialogResult, so the dialog stays open for another choice.
                MessageBox.Show(C1.Win.GanttView.Localization.Strings.Sort.ErrorMsg_FirstPropertyDescriptorIsNull,
                    "RenvaLin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK to the
            // caller.
            this.DialogResult = DialogResult.OK;
        }

        #region Private Methods

        /// <summary>
        /// Replaces the fixed English texts from InitializeComponent with localized strings. The
        /// second and third group boxes share the "then by" caption.
        /// </summary>
        private void Localize()
        {
            this.Text = C1.Win.GanttView.Localization.Strings.Sort.Title_Sort;
            this.gbFirst.Text = C1.Win.GanttView.Localization.Strings.Sort.GroupBox_SortBy;
            this.gbSecond.Text = C1.Win.GanttView.Localization.Strings.Sort.ThenBy;
            this.gbThird.Text = C1.Win.GanttView.Localization.Strings.Sort.ThenBy;
            this.rbFirstAscending.Text = C1.Win.GanttView.Localization.Strings.Common.Ascending;
            this.rbFirstDescending.Text = C1.Win.GanttView.Localization.Strings.Common.Descending;
            this.rbSecondAscending.Text = C1.Win.GanttView.Localization.Strings.Common.Ascending;
            this.rbSecondDescending.Text = C1.Win.GanttView.Localization.Strings.Common.Descending;
            this.rbThirdAscending.Text = C1.Win.GanttView.Localization.Strings.Common.Ascending;
            this.rbThirdDescending.Text = C1.Win.GanttView.Localization.Strings.Common.Descending;
            this.btnReset.Text = C1.Win.GanttView.Localization.Strings.Common.Reset;
            this.btnOk.Text = C1.Win.GanttView.Localization.Strings.Common.OK;
            this.btnCancel.Text = C1.Win.GanttView.Localization.Strings.Common.Cancel;
        }

        /// <summary>
        /// Each combo box gets its own list from a separate call. Combo boxes bound to one shared
        /// list would share one binding position, so choosing a property in one row would change
        /// the others.
        /// </summary>
        private void InitializeComboBoxes()
        {
            this.cbFirstComparer.DataSource = CreatePropertySortingList();
            this.cbFirstComparer.DisplayMember = "Name";
            this.cbFirstComparer.ValueMember = "PropertyDescriptor";
            this.cbSecondComparer.DataSource = CreatePropertySortingList();
            this.cbSecondComparer.DisplayMember = "Name";
            this.cbSecondComparer.ValueMember = "PropertyDescriptor";
            this.cbThirdComparer.DataSource = CreatePropertySortingList();
            this.cbThirdComparer.DisplayMember = "Name";
            this.cbThirdComparer.ValueMember = "PropertyDescriptor";
        }

        /// <summary>
        /// Maps a saved comparer entry to a descriptor that can be used as SelectedValue. Built-in
        /// descriptors are returned unchanged. For a custom field, the matching entry in the first
        /// combo box's list is returned, or the saved descriptor itself if no entry matches.
        /// </summary>
        private PropertyDescriptor FindItem(PropertyComparerInfo item)
        {
            CustomTaskPropertyDescriptor propertyDescriptor = item.PropertyDescriptor as CustomTaskPropertyDescriptor;
            if (propertyDescriptor != null)
            {
                string itemName = propertyDescriptor.Name;
                // Only a custom field item whose text equals the given name exactly is matched.
                for (int index = 0; index < cbFirstComparer.Items.Count; index++)
                {
                    ComboBoxItem comboItem = cbFirstComparer.Items[index] as ComboBoxItem;
                    CustomTaskPropertyDescriptor found = comboItem.PropertyDescriptor as CustomTaskPropertyDescriptor;
                    if (found != null && string.Equals(comboItem.Name, itemName, StringComparison.Ordinal))
                        return found;
                }
                // Nothing matched, so the saved descriptor is returned as is. Selecting by it may
                // then leave that row without a matching entry.
                return propertyDescriptor;
            }

            return item.PropertyDescriptor;
        }

        /// <summary>
        /// Leaves the default None/ascending state when the view's comparer is missing or is not a
        /// TaskComparer. Rows past the entry count stay at their defaults. For example, with two
        /// entries the third row keeps None.
        /// </summary>
        private void LoadExistingComparer()
        {
            TaskComparer taskComparer = _ganttView.CurrentComparer as TaskComparer;
            if (taskComparer != null)
            {
                List<PropertyComparerInfo> properties = taskComparer.Properties;
                int realComparerCount = properties.Count;
                if (realComparerCount > 0)
                {
                    cbFirstComparer.SelectedValue = FindItem(properties[0]);
                    bool Ascending = properties[0].Direction == ListSortDirection.Ascending;
                    rbFirstAscending.Checked = Ascending;
                    // Both buttons are set explicitly, so the state does not depend on automatic
                    // radio button clearing.
                    rbFirstDescending.Checked = !Ascending;
                }
                if (realComparerCount > 1)
                {
                    cbSecondComparer.SelectedValue = FindItem(properties[1]);
                    bool Ascending = properties[1].Direction == ListSortDirection.Ascending;
                    rbSecondAscending.Checked = Ascending;
                    rbSecondDescending.Checked = !Ascending;
                }
                if (realComparerCount > 2)
                {
                    cbThirdComparer.SelectedValue = FindItem(properties[2]);
                    bool Ascending = properties[2].Direction == ListSortDirection.Ascending;
                    rbThirdAscending.Checked = Ascending;
                    rbThirdDescending.Checked = !Ascending;
                }
            }
        }

        /// <summary>
        /// Returns a fresh List of ComboBoxItem as object, ready to assign to DataSource. Built-in
        /// properties are looked up on Task with a case-insensitive Find. If a name is not found,
        /// the descriptor is null, and that entry then behaves like None in btnOK_Click.
        /// </summary>
        private object CreatePropertySortingList()
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(Task));
            List<ComboBoxItem> list = new List<ComboBoxItem>();
            list.Add(new ComboBoxItem(SortField.None, C1.Win.GanttView.Localization.Strings.Common.None, null));
            list.Add(new ComboBoxItem(SortField.Name,
                C1.Win.GanttView.Localization.Strings.TaskProperty.TaskName, pdc.Find("Name", true)));
            list.Add(new ComboBoxItem(SortField.Mode,
                C1.Win.GanttView.Localization.Strings.TaskProperty.TaskMode, pdc.Find("Mode", true)));
            list.Add(new ComboBoxItem(SortField.Duration,
                C1.Win.GanttView.Localization.Strings.TaskProperty.Duration, pdc.Find("Duration", true)));
            list.Add(new ComboBoxItem(SortField.DurationUnits,
                C1.Win.GanttView.Localization.Strings.TaskProperty.DurationUnits, pdc.Find("DurationUnits", true)));
            list.Add(new ComboBoxItem(SortField.Start,
                C1.Win.GanttView.Localization.Strings.TaskProperty.Start, pdc.Find("Start", true)));
            list.Add(new ComboBoxItem(SortField.Finish,
                C1.Win.GanttView.Localization.Strings.TaskProperty.Finish, pdc.Find("Finish", true)));
            list.Add(new ComboBoxItem(SortField.PercentComplete,
                C1.Win.GanttView.Localization.Strings.TaskProperty.PercentComplete, pdc.Find("PercentComplete", true)));
            list.Add(new ComboBoxItem(SortField.ConstraintType,
                C1.Win.GanttView.Localization.Strings.TaskProperty.ConstraintType, pdc.Find("ConstraintType", true)));
            list.Add(new ComboBoxItem(SortField.ConstraintDate,
                C1.Win.GanttView.Localization.Strings.TaskProperty.ConstraintDate, pdc.Find("ConstraintDate", true)));
            list.Add(new ComboBoxItem(SortField.ResourceNames,
                C1.Win.GanttView.Localization.Strings.TaskProperty.ResourceNames, pdc.Find("ResourceNames", true)));
            list.Add(new ComboBoxItem(SortField.OutlineLevel,
                C1.Win.GanttView.Localization.Strings.TaskProperty.OutlineLevel, pdc.Find("OutlineLevel", true)));
            list.Add(new ComboBoxItem(SortField.Deadline,
                C1.Win.GanttView.Localization.Strings.TaskProperty.Deadline, pdc.Find("Deadline", true)));
            // Only custom field columns with both a non-empty Name and a non-empty Caption are
            // offered. Their display text is the column Name, which is what FindItem compares
            // against.
            foreach (BaseColumn column in _ganttView.Columns)
            {
                if (column is CustomFieldColumn)
                {
                    CustomFieldColumn fieldColumn = column as CustomFieldColumn;
                    if (!string.IsNullOrEmpty(fieldColumn.Name) && !string.IsNullOrEmpty(fieldColumn.Caption))
                    {
                        list.Add(new ComboBoxItem(SortField.CustomeField, fieldColumn.Name, fieldColumn.PropertyDescriptor));
                    }
                }
            }
            return list;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// components is never assigned in InitializeComponent, so the null check skips disposal,
        /// and only the base form's cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three identical rows, each a group box holding a combo box with Ascending
        /// preselected. AcceptButton routes Enter to btnOK_Click. btnCancel carries
        /// DialogResult.Cancel and is the CancelButton, so Esc or Cancel closes the form without
        /// sorting. The design-time texts are overwritten by Localize.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbFirst = new System.Windows.Forms.GroupBox();
            this.rbFirstDescending = new System.Windows.Forms.RadioButton();
            this.rbFirstAscending = new System.Windows.Forms.RadioButton();
            this.cbFirstComparer = new System.Windows.Forms.ComboBox();
            this.gbSecond = new System.Windows.Forms.GroupBox();
            this.rbSecondDescending = new System.Windows.Forms.RadioButton();
            this.rbSecondAscending = new System.Windows.Forms.RadioButton();
            this.cbSecondComparer = new System.Windows.Forms.ComboBox();
            this.gbThird = new System.Windows.Forms.GroupBox();
            this.rbThirdDescending = new System.Windows.Forms.RadioButton();
            this.rbThirdAscending = new System.Windows.Forms.RadioButton();
            this.cbThirdComparer = new System.Windows.Forms.ComboBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbFirst.SuspendLayout();
            this.gbSecond.SuspendLayout();
            this.gbThird.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFirst
            // 
            this.gbFirst.Controls.Add(this.rbFirstDescending);
            this.gbFirst.Controls.Add(this.rbFirstAscending);
            this.gbFirst.Controls.Add(this.cbFirstComparer);
            this.gbFirst.Location = new System.Drawing.Point(13, 13);
            this.gbFirst.Name = "gbFirst";
            this.gbFirst.Size = new System.Drawing.Size(410, 73);
            this.gbFirst.TabIndex = 0;
            this.gbFirst.TabStop = false;
            this.gbFirst.Text = "Sort by";
            // 
            // rbFirstDescending
            // 
            this.rbFirstDescending.AutoSize = true;
            this.rbFirstDescending.Location = new System.Drawing.Point(296, 48);
            this.rbFirstDescending.Name = "rbFirstDescending";
            this.rbFirstDescending.Size = new System.Drawing.Size(87, 19);
            this.rbFirstDescending.TabIndex = 1;
            this.rbFirstDescending.Text = "Descending";
            this.rbFirstDescending.UseVisualStyleBackColor = true;
            // 
            // rbFirstAscending
            // 
            this.rbFirstAscending.AutoSize = true;
            this.rbFirstAscending.Checked = true;
            this.rbFirstAscending.Location = new System.Drawing.Point(296, 22);
            this.rbFirstAscending.Name = "rbFirstAscending";
            this.rbFirstAscending.Size = new System.Drawing.Size(81, 19);
            this.rbFirstAscending.TabIndex = 1;
            this.rbFirstAscending.TabStop = true;
            this.rbFirstAscending.Text = "Ascending";
            this.rbFirstAscending.UseVisualStyleBackColor = true;
            // 
            // cbFirstComparer
            // 
            this.cbFirstComparer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFirstComparer.FormattingEnabled = true;
            this.cbFirstComparer.Location = new System.Drawing.Point(6, 22);
            this.cbFirstComparer.Name = "cbFirstComparer";
            this.cbFirstComparer.Size = new System.Drawing.Size(284, 23);
            this.cbFirstComparer.TabIndex = 0;
            // 
            // gbSecond
            // 
            this.gbSecond.Controls.Add(this.rbSecondDescending);
            this.gbSecond.Controls.Add(this.rbSecondAscending);
            this.gbSecond.Controls.Add(this.cbSecondComparer);
            this.gbSecond.Location = new System.Drawing.Point(13, 92);
            this.gbSecond.Name = "gbSecond";
            this.gbSecond.Size = new System.Drawing.Size(410, 73);
            this.gbSecond.TabIndex = 0;
            this.gbSecond.TabStop = false;
            this.gbSecond.Text = "Then by";
            // 
            // rbSecondDescending
            // 
            this.rbSecondDescending.AutoSize = true;
            this.rbSecondDescending.Location = new System.Drawing.Point(296, 48);
            this.rbSecondDescending.Name = "rbSecondDescending";
            this.rbSecondDescending.Size = new System.Drawing.Size(87, 19);
            this.rbSecondDescending.TabIndex = 1;
            this.rbSecondDescending.Text = "Descending";
            this.rbSecondDescending.UseVisualStyleBackColor = true;
            // 
            // rbSecondAscending
            // 
            this.rbSecondAscending.AutoSize = true;
            this.rbSecondAscending.Checked = true;
            this.rbSecondAscending.Location = new System.Drawing.Point(296, 22);
            this.rbSecondAscending.Name = "rbSecondAscending";
            this.rbSecondAscending.Size = new System.Drawing.Size(81, 19);
            this.rbSecondAscending.TabIndex = 1;
            this.rbSecondAscending.TabStop = true;
            this.rbSecondAscending.Text = "Ascending";
            this.rbSecondAscending.UseVisualStyleBackColor = true;
            // 
            // cbSecondComparer
            // 
            this.cbSecondComparer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSecondComparer.FormattingEnabled = true;
            this.cbSecondComparer.Location = new System.Drawing.Point(6, 22);
            this.cbSecondComparer.Name = "cbSecondComparer";
            this.cbSecondComparer.Size = new System.Drawing.Size(284, 23);
            this.cbSecondComparer.TabIndex = 0;
            // 
            // gbThird
            // 
            this.gbThird.Controls.Add(this.rbThirdDescending);
            this.gbThird.Controls.Add(this.rbThirdAscending);
            this.gbThird.Controls.Add(this.cbThirdComparer);
            this.gbThird.Location = new System.Drawing.Point(13, 171);
            this.gbThird.Name = "gbThird";
            this.gbThird.Size = new System.Drawing.Size(410, 73);
            this.gbThird.TabIndex = 0;
            this.gbThird.TabStop = false;
            this.gbThird.Text = "Then by";
            // 
            // rbThirdDescending
            // 
            this.rbThirdDescending.AutoSize = true;
            this.rbThirdDescending.Location = new System.Drawing.Point(296, 48);
            this.rbThirdDescending.Name = "rbThirdDescending";
            this.rbThirdDescending.Size = new System.Drawing.Size(87, 19);
            this.rbThirdDescending.TabIndex = 1;
            this.rbThirdDescending.Text = "Descending";
            this.rbThirdDescending.UseVisualStyleBackColor = true;
            // 
            // rbThirdAscending
            // 
            this.rbThirdAscending.AutoSize = true;
            this.rbThirdAscending.Checked = true;
            this.rbThirdAscending.Location = new System.Drawing.Point(296, 22);
            this.rbThirdAscending.Name = "rbThirdAscending";
            this.rbThirdAscending.Size = new System.Drawing.Size(81, 19);
            this.rbThirdAscending.TabIndex = 1;
            this.rbThirdAscending.TabStop = true;
            this.rbThirdAscending.Text = "Ascending";
            this.rbThirdAscending.UseVisualStyleBackColor = true;
            // 
            // cbThirdComparer
            // 
            this.cbThirdComparer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbThirdComparer.FormattingEnabled = true;
            this.cbThirdComparer.Location = new System.Drawing.Point(6, 22);
            this.cbThirdComparer.Name = "cbThirdComparer";
            this.cbThirdComparer.Size = new System.Drawing.Size(284, 23);
            this.cbThirdComparer.TabIndex = 0;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(12, 250);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 25);
            this.btnReset.TabIndex = 1;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(267, 250);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(348, 250);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SortForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(435, 284);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.gbThird);
            this.Controls.Add(this.gbSecond);
            this.Controls.Add(this.gbFirst);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SortForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sort";
            this.gbFirst.ResumeLayout(false);
            this.gbFirst.PerformLayout();
            this.gbSecond.ResumeLayout(false);
            this.gbSecond.PerformLayout();
            this.gbThird.ResumeLayout(false);
            this.gbThird.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stays null because the form creates no container-owned components. Dispose checks for
        /// that.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox gbFirst;
        private RadioButton rbFirstDescending;
        private RadioButton rbFirstAscending;
        /// <summary>
        /// Each row's combo box is a drop-down list, so only items from the bound list can be
        /// chosen, never typed text.
        /// </summary>
        private ComboBox cbFirstComparer;
        private GroupBox gbSecond;
        private RadioButton rbSecondDescending;
        private RadioButton rbSecondAscending;
        private ComboBox cbSecondComparer;
        private GroupBox gbThird;
        private RadioButton rbThirdDescending;
        private RadioButton rbThirdAscending;
        private ComboBox cbThirdComparer;
        /// <summary>
        /// Its only click handler is btnReset_Click. Unlike Cancel, it does not close the dialog.
        /// </summary>
        private Button btnReset;
        private Button btnOk;
        private Button btnCancel;
        #endregion
    }
}
