/*
 * Edits a value filter as a checklist of a column's distinct values, under a one-item select-all
 * list. Initialize loads the column type and unique values from the grid, fills the list with each
 * value's text and check state, then sets the select-all state. ApplyChanges writes the checked
 * values back to the filter. The _updating flag is raised around every programmatic check change
 * so the two lists' ItemCheck handlers don't trigger each other. Items are keyed by display text,
 * so values that format alike share one item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.TrueDBGrid
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ValueFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        ValueFilter _filter;
		private Type _type; // Type of the origin column
        private string _format;
        bool _updating = false;
        ValueSet _uniqueValues;
        string _nullString;

        private System.ComponentModel.IContainer components = null;
        private C1ListBox _lbValues;
        private C1ListBox _lbSelectAll;

        public ValueFilterEditor()
        {
            InitializeComponent();
        }
        #region IC1ColumnFilter

        void IC1ColumnFilterEditor.Initialize(IGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            grid.GetCulture();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.TrueDBGrid.Localization.Strings), this, typeof(ValueFilterEditor));
            C1.Win.TrueDBGrid.Localization.DesignStrings.SetItemsFromString(_lbSelectAll, C1.Win.TrueDBGrid.Localization.Strings.SelectAllItems);
            IColumn col = grid.ColByIndex(columnIndex);
            _type = GridFilterHandler.GetColumnDataType(col);
            _format = string.Empty;
            _filter = filter as ValueFilter;

            // The lambda reports whether a value is among the unique values, so _uniqueValues must
            // be loaded first; the returned text labels null and DBNull entries.
            _uniqueValues = GetUniqueValues(grid, columnIndex);
            _nullString = grid.SetNullString(x => { return _uniqueValues.Contains(x); });
            // Get listbox item dictionary
            Dictionary<string, bool> itemsChecked = GetListBoxValues();
            // Suppresses the value list's ItemCheck handler while items load, then sets the
            // select-all state once at the end.
            _updating = true;
            _lbValues.BeginUpdate();
            _lbValues.Items.Clear();
            _lbValues.AddItems(itemsChecked);
            _lbValues.EndUpdate();
            _updating = false;
            UpdateSelectAllCheckState();

            this._lbSelectAll.BackColorChanged += new EventHandler(_lbSelectAll_BackColorChanged);
        }

        /// <summary>
        /// Unsubscribes before assigning BackColor, because that assignment raises BackColorChanged
        /// again and would darken the color repeatedly. Each channel is scaled by 0.9 and
        /// truncated, so (200, 100, 51) becomes (180, 90, 45).
        /// </summary>
        void _lbSelectAll_BackColorChanged(object sender, EventArgs e)
        {
            this._lbSelectAll.BackColorChanged -= new EventHandler(_lbSelectAll_BackColorChanged);
            this._lbSelectAll.BackColor = Color.FromArgb(_lbSelectAll.BackColor.A, (int)(_lbSelectAll.BackColor.R * 0.9),
                                                                                   (int)(_lbSelectAll.BackColor.G * 0.9),
                                                                                   (int)(_lbSelectAll.BackColor.B * 0.9));
        }

        /// <summary>
        /// With every item checked, or no items at all, ShowValues becomes null instead of a full
        /// array. Otherwise the unique values are walked so the filter gets the original objects;
        /// each is kept when the item with its formatted text is checked.
        /// </summary>
        void IC1ColumnFilterEditor.ApplyChanges()
        {
            // If all items are checked, assume no filter
            if (AreAllItemsChecked(true))
            {
				_filter.ShowValues = null;
                return;
            }
            List<object> list = new List<object>();
            foreach (object value in _uniqueValues)
            {
                string formattedValue = GetFormattedValue(value);
				if (_lbValues.IsItemChecked(formattedValue))
					list.Add(value);
            }
            _filter.ShowValues = list.ToArray();
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return false; }
        }
        #endregion
        protected override void OnLayout(LayoutEventArgs e)
        {
            this._lbSelectAll.Height = this._lbSelectAll.ItemHeight;
            base.OnLayout(e);
        }

        private void _lbValues_ItemCheck(object sender, C1ItemCheckEventArgs e)
        {
            if (_updating)
                return;
            UpdateSelectAllCheckState();
        }

        /// <summary>
        /// An indeterminate new state counts as unchecked; _updating stops each per-item change
        /// from recomputing the select-all state through _lbValues_ItemCheck.
        /// </summary>
        private void _lbSelectAll_ItemCheck(object sender, C1ItemCheckEventArgs e)
        {
            if (_updating)
                return;
            CheckState checkState = e.NewValue == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked;
            _updating = true;
            _lbValues.BeginUpdate();
            for (int i = 0; i < _lbValues.Items.Count; i++)
            {
                _lbValues.SetItemCheckState(i, checkState);
            }
            _lbValues.EndUpdate();
            _updating = false;
        }


        private void _lbSelectAll_Leave(object sender, EventArgs e)
        {
            ((ListBox)sender).SelectedIndex = -1;
        }

        /// <summary>
        /// With _format empty, as Initialize sets it, values skip IFormattable and use ToString,
        /// except null and DBNull, which show the grid's null text.
        /// </summary>
        string GetFormattedValue(object value)
        {
            if (!string.IsNullOrEmpty(_format))
            {
                IFormattable formattableValue = value as IFormattable;
                if (formattableValue != null)
                    return formattableValue.ToString(_format, CultureInfo.CurrentCulture);
            }
            // Handle DBNull and null values specially:
            if (value == null || value == DBNull.Value)
                return this._nullString;
            // return default string representation of the value
            return value.ToString();
        }

        /// <summary>
        /// _updating keeps this programmatic check from reaching _lbSelectAll_ItemCheck, which
        /// would otherwise check or uncheck every value. An empty value list counts as all checked.
        /// </summary>
        void UpdateSelectAllCheckState()
        {
            _updating = true;
            CheckState checkState = AreAllItemsChecked(true) ? CheckState.Checked :
                                    AreAllItemsChecked(false) ? CheckState.Unchecked :
                                                                CheckState.Indeterminate;
            this._lbSelectAll.SetItemCheckState(0, checkState);
            _updating = false;
        }

        // Builds the dictionary of formatted unique values and their check state
        Dictionary<string, bool> GetListBoxValues()
        {
            Dictionary<string, bool> itemsChecked = new Dictionary<string, bool>();
            foreach (object value in _uniqueValues)
            {
                string formattedValue = GetFormattedValue(value);
                // When two values format to the same text, the later value's flag overwrites the
                // earlier one.
                itemsChecked[formattedValue] = _uniqueValues.IsChecked(value);
            }
            return itemsChecked;
        }

        private ValueSet GetUniqueValues(IGridBase grid, int columnIndex)
        {
            ValueSet uniqueValues;
            uniqueValues = grid.GetUniqueValues(columnIndex);
            return uniqueValues;
        }

        /// <summary>
        /// True only when every item's checked state equals check; with zero items it is true for
        /// both true and false.
        /// </summary>
        bool AreAllItemsChecked(bool check)
        {
            for (int i = 0; i < _lbValues.Items.Count; i++)
            {
                if (_lbValues.GetItemChecked(i) != check)
                {
                    return false;
                }
            }
            return true;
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
        /// _lbValues is added before _lbSelectAll because docking runs in reverse order of
        /// addition: the Top strip takes its row first and the Fill list takes the rest. Initialize
        /// replaces the select-all text with the localized one.
        /// </summary>
        private void InitializeComponent()
        {
            this._lbValues = new C1ListBox();
            this._lbSelectAll = new C1ListBox();
            this.SuspendLayout();
            // 
            // _lbValues
            // 
            this._lbValues.BorderStyle = BorderStyle.None;
            this._lbValues.Dock = DockStyle.Fill;
            this._lbValues.IntegralHeight = false;
            this._lbValues.ItemHeight = 22;
            this._lbValues.Location = new Point(0, 22);
            this._lbValues.Margin = new Padding(4);
            this._lbValues.Name = "_lbValues";
            this._lbValues.ShowCheckBoxes = true;
            this._lbValues.Size = new Size(392, 161);
            this._lbValues.TabIndex = 0;
            this._lbValues.ItemCheck += new C1ItemCheckEventHandler(this._lbValues_ItemCheck);
            this._lbValues.Leave += new EventHandler(this._lbSelectAll_Leave);
            // 
            // _lbSelectAll
            // 
            this._lbSelectAll.BackColor = SystemColors.Control;
            this._lbSelectAll.BoldCheckedItems = false;
            this._lbSelectAll.BorderStyle = BorderStyle.None;
            this._lbSelectAll.Dock = DockStyle.Top;
            this._lbSelectAll.IntegralHeight = false;
            this._lbSelectAll.ItemHeight = 22;
            this._lbSelectAll.Items.AddRange(new object[] { "(Select All)" });
            this._lbSelectAll.Location = new Point(0, 0);
            this._lbSelectAll.Margin = new Padding(4);
            this._lbSelectAll.Name = "_lbSelectAll";
            this._lbSelectAll.ShowCheckBoxes = true;
            this._lbSelectAll.Size = new Size(392, 22);
            this._lbSelectAll.TabIndex = 1;
            this._lbSelectAll.TabStop = false;
            this._lbSelectAll.ItemCheck += new C1ItemCheckEventHandler(this._lbSelectAll_ItemCheck);
            this._lbSelectAll.Leave += new EventHandler(this._lbSelectAll_Leave);
            // 
            // ValueFilterEditor
            // 
            this.AutoScaleDimensions = new SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this._lbValues);
            this.Controls.Add(this._lbSelectAll);
            this.Name = "ValueFilterEditor";
            this.Size = new Size(420, 183);
            this.ResumeLayout(false);
        }
    }
}
