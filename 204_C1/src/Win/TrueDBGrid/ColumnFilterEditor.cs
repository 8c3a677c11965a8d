/*
 * A user control that edits one grid column's filter through two child editors, a value editor and
 * a condition editor, with only one visible at a time and toolbar buttons to switch between them.
 * Initialize must run first: it stores the filter, sets up both editors from its ValueFilter and
 * ConditionFilter parts, and adapts the operator menu to the column's data type. ApplyChanges and
 * KeepFormOpen forward to whichever editor is visible. When placed on a form that has its own
 * ToolStrip, the control moves its buttons onto that strip.
 */
using System;
using C1.Win.TrueDBGrid.Util;

namespace C1.Win.TrueDBGrid
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class ColumnFilterEditor : global::System.Windows.Forms.UserControl, IC1ColumnFilterEditor
    {
        /// <summary>
        /// The filter passed to Initialize, cast to ColumnFilter; ApplyChanges resets one of its
        /// two parts.
        /// </summary>
        private ColumnFilter _filter;

        public ColumnFilterEditor()
        {
            InitializeComponent();
        }

        #region IC1ColumnFilterEditor implementation

        void IC1ColumnFilterEditor.Initialize(IGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            var type = typeof(Localization.Strings);
            C1.Win.Localization.StringsManager.LocalizeControl(type, this, typeof(ColumnFilterEditor));
            _filter = filter as ColumnFilter;
            System.Type colType = GridFilterHandler.GetColumnDataType(grid.ColByIndex(columnIndex));
            // Numeric is tested before DateTime, and any other type keeps the text caption and
            // image from the designer.
            if (Types.IsNumeric(colType))
            {
                this._btnTextFilter.Text = this._btnNumericFilter.Text;
                this._btnTextFilter.Image = this._btnNumericFilter.Image;
            }
            else if (colType == typeof(DateTime))
            {
                this._btnTextFilter.Text = this._btnDateTimeFilter.Text;
                this._btnTextFilter.Image = this._btnDateTimeFilter.Image;
            }
            // For a string column, Contains, Does Not Contain, Begins With and Ends With are
            // shown, and the comparison and Between items are hidden; for an int column it is the
            // reverse. Equals and Does Not Equal stay visible for every type.
            bool isText = colType == typeof(string);
            this._mnuContains.Visible = this._mnuDoesNotContain.Visible = isText;
            this._mnuBeginsWith.Visible = this._mnuEndsWith.Visible = isText;
            this._mnuLessThan.Visible = this._mnuLessThanOrEqualTo.Visible =
            this._mnuGreaterThan.Visible = this._mnuGreaterThanOrEqualTo.Visible =
            this._mnuBetween.Visible = !isText;
            this._mnuSep2.Visible = false;

            IC1ColumnFilterEditor valueEditor = _valueFilterEditor;
            IC1ColumnFilterEditor conditionEditor = _conditionFilterEditor;

            valueEditor.Initialize(grid, columnIndex, _filter.ValueFilter);
            conditionEditor.Initialize(grid, columnIndex, _filter.ConditionFilter);

            // The condition editor opens only when its filter is already active; otherwise the
            // value editor is shown.
            this.ActiveEditor = _filter.ConditionFilter.IsActive ? conditionEditor : valueEditor;
        }

        void IC1ColumnFilterEditor.ApplyChanges()
        {
            ActiveEditor.ApplyChanges();
            // Resetting the part that was not edited leaves only one kind of filter in effect for
            // the column.
            if (this.ActiveEditor == _valueFilterEditor)
            {
                _filter.ConditionFilter.Reset();
            }
            else
            {
                _filter.ValueFilter.Reset();
            }
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return ActiveEditor.KeepFormOpen; }
        }

        #endregion

        public IC1ColumnFilterEditor ActiveEditor
        {
            // Visibility is the only state recording which editor is active, so this getter and
            // the setter must stay consistent.
            get => _valueFilterEditor.Visible ? _valueFilterEditor : (IC1ColumnFilterEditor)_conditionFilterEditor;
            set
            {
                this.SuspendLayout();
                var isValueEditor = value == _valueFilterEditor;
                this._valueFilterEditor.Visible = isValueEditor;
                this._conditionFilterEditor.Visible = !isValueEditor;
                // Both editors fill the same area, and only the visible one shows.
                this._valueFilterEditor.Dock = global::System.Windows.Forms.DockStyle.Fill;
                this._conditionFilterEditor.Dock = global::System.Windows.Forms.DockStyle.Fill;
                // The toolbar offers only the button that switches to the hidden editor.
                this._btnTextFilter.Visible = isValueEditor;
                this._btnValueFilter.Visible = !isValueEditor;
                this.ResumeLayout();
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            // if the hosting form has a ToolStrip, move our items there and hide the _toolStrip
            var form = this.TopLevelControl as global::System.Windows.Forms.Form;
            if (form != null)
            {
                foreach (var control in form.Controls)
                {
                    var ts = control as global::System.Windows.Forms.ToolStrip;
                    if (ts != null)
                    {
                        this._toolStrip.Visible = false;
                        // Items are taken from index 0 so they arrive on the host strip in their
                        // original order; only the first ToolStrip found receives them.
                        while (this._toolStrip.Items.Count > 0)
                        {
                            global::System.Windows.Forms.ToolStripItem item = this._toolStrip.Items[0];
                            this._toolStrip.Items.RemoveAt(0);
                            item.Font = ts.Font;
                            ts.Items.Add(item);
                        }
                        break;
                    }
                }
                // Closes the operator drop-down when the form loses activation.
                form.Deactivate += this.parentForm_Deactivate;
            }
            base.OnParentChanged(e);
        }

        private void parentForm_Deactivate(object sender, EventArgs e)
        {
            this._btnTextFilter.DropDown.Close();
        }

        /// <summary>
        /// Also wired to the Date/Time and Numeric buttons' ButtonClick in the designer.
        /// </summary>
        private void _btnTextFilter_ButtonClick(object sender, EventArgs e)
        {
            ActiveEditor = _conditionFilterEditor;
        }

        private void _btnTextFilter_DropDownItemClicked(object sender, global::System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            int op;
            // Menu Tags hold operator numbers as strings, for example "7" on Contains becomes
            // (ConditionOperator)7; items whose Tag does not parse are ignored.
            if (int.TryParse(e.ClickedItem.Tag as string, out op))
            {
                _conditionFilterEditor.ApplyOperator((ConditionOperator)op);
                ActiveEditor = _conditionFilterEditor;
            }
        }

        private void _btnValueFilter_Click(object sender, EventArgs e)
        {
            ActiveEditor = _valueFilterEditor;
        }
    }
}
