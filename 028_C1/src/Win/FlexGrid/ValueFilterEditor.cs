/*
 * Builds the checklist used to filter a grid column by value. Initialize collects the column's
 * distinct values from rows that are not nodes and that pass every other active column filter. It
 * formats them into list entries, checks each entry the current ValueFilter accepts, and puts a
 * Select All row above them. ApplyChanges turns the checked entries back into the filter's
 * ShowValues. The two lists keep each other in step through their ItemCheck handlers, while
 * _updating blocks the echo that programmatic check changes would cause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.FlexGrid
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [ToolboxItem(false)]
    public class ValueFilterEditor : UserControl, IC1ColumnFilterEditor
    {
        #region Fields

        /// <summary>
        /// The filter being edited; Initialize stores it and ApplyChanges writes to it.
        /// </summary>
        private ValueFilter _filter;
        private Type _type;
        private string _format;
        /// <summary>
        /// True during programmatic check changes, so the ItemCheck handlers ignore them.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Raw distinct values. ApplyChanges maps checked strings back to these, so raw values that
        /// format alike are shown or hidden together.
        /// </summary>
        private ValueSet _uniqueValues;

        #endregion

        #region Initialization

        public ValueFilterEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
        }

        #endregion

        #region IC1ColumnFilterEditor implementation

        /// <summary>
        /// Must run before ApplyChanges, because it fills _filter, _type, _format and
        /// _uniqueValues, which the other members use.
        /// </summary>
        void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(RuntimeStrings), this, typeof(ValueFilterEditor), RuntimeStrings.GetCultureByLanguage(grid));
            // Adds a single localized entry; UpdateSelectAllCheckState always addresses it as
            // index 0.
            _lbSelectAll.Items.AddRange(new object[] {
                C1.Win.Localization.StringsManager.GetString(typeof(RuntimeStrings), "Forms.ValueFilterEditor._lbSelectAll.Text", "(Select All)", RuntimeStrings.GetCultureByLanguage(grid))});

            Column col = grid.Cols[columnIndex];
            _type = GridFilterHandler.GetColumnDataType(col);
            _format = col.Format;

            _filter = filter as ValueFilter;
            // NOTE: _moreThanUniqueValuesLimit will be updated in GetUniqueValues()
            _filter._moreThanUniqueValuesLimit = false;


            // The flag was cleared just above because GetUniqueValues only ever sets it. The
            // result is null when the limit was exceeded, and GetListBoxValues then yields an
            // empty list.
            _uniqueValues = GetUniqueValues(grid, columnIndex);
            Dictionary<string, bool> lbvalues = GetListBoxValues();

            // NOTE: this need to be set after values were calculated
            _updating = true;
            // _updating is raised only once the values exist, so the check states set by AddItem
            // below do not run UpdateSelectAllCheckState for each item.
            _lbValues.NullEmptyString = grid.NullEmptyString;

            _lbValues.BeginUpdate();
            _lbValues.Items.Clear();
            var graphics = _lbValues.CreateGraphics();
            foreach (string formattedValue in lbvalues.Keys)
            {
                bool isChecked = lbvalues[formattedValue];
                _lbValues.AddItem(formattedValue, isChecked);

                // update horizontal extent
                _lbValues.HorizontalExtent = Math.Max(
                    (int)graphics.MeasureString(_lbValues.Items[_lbValues.Items.Count - 1].ToString().Replace("\r", string.Empty).Replace("\n", string.Empty), _lbValues.Font).Width + 1,
                    _lbValues.HorizontalExtent);
            }
            // Each item is measured with line breaks removed, plus one pixel, and the widest
            // becomes the extent. This adds the margins and the border, taken as Bounds width
            // minus ClientSize width. For example, a widest item of 120, margins of 4 and 4, and a
            // border of 2 give 130, before any check box width is added.
            _lbValues.HorizontalExtent += Margin.Left + Margin.Right + (_lbValues.Bounds.Width - _lbValues.ClientSize.Width);
            if (_lbValues.ShowCheckBoxes)
            {
                // add the width of checkbox (if displayed) with the horizontal length
                _lbValues.HorizontalExtent += _lbValues.GetCheckBoxRectangle(_lbValues.Bounds, true, false).Width;
            }

            _lbValues.EndUpdate();
            _updating = false;
            // Sets Select All to Checked, Unchecked or Indeterminate once, now that all items are
            // in place.
            UpdateSelectAllCheckState();

            // Subscribed last, so only a BackColor change after this point triggers the one-time
            // darkening.
            _lbSelectAll.BackColorChanged += _lbSelectAll_BackColorChanged;
        }

        /// <summary>
        /// When every entry is checked, including when the list is empty, ShowValues becomes null
        /// instead of an array of all values. Otherwise, each raw value whose formatted string is
        /// checked is kept. For example, if 1.2 and 1.4 both format as "1" under format "0",
        /// checking "1" shows both.
        /// </summary>
        void IC1ColumnFilterEditor.ApplyChanges()
        {
            // NOTE: this will optimize filtering performance
            if (AreAllItemsChecked(true))
            {
                _filter.ShowValues = null;
                return;
            }

            List<object> showValues = new List<object>();
            foreach (object value in _uniqueValues)
            {
                string str = GetFormattedValue(value);
                if (_lbValues.IsItemChecked(str))
                {
                    showValues.Add(value);
                }
            }

            _filter.ShowValues = showValues.ToArray();
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _lbSelectAll.BackColor = BackColor;
            _lbSelectAll.Font = Font;
            _lbSelectAll.ForeColor = ForeColor;

            _lbValues.BackColor = BackColor;
            _lbValues.Font = Font;
            _lbValues.ForeColor = ForeColor;
        }

        /// <summary>
        /// The width fills the parent's client area less this control's margin and padding. A
        /// parent 250 wide, with margins of 4 on each side and no padding, gives 242.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {

            // NOTE: layout cannot be applied when ItemHeight is not height of item
            _lbSelectAll.Height = _lbSelectAll.ItemHeight;

            // NOTE: this is needed when control is in ToolStrip
            if (Parent != null)
            {
                Padding margin = Margin;
                Padding padding = Padding;
                int w = Parent.ClientRectangle.Width - margin.Left - margin.Right - padding.Left - padding.Right;
                Width = w;
            }

            base.OnLayout(e);
        }

        #endregion

        #region Event handlers

        // check state has been updated
        private void _lbValues_ItemCheck(object sender, C1ItemCheckEventArgs e)
        {
            // A user's check change in the values list recomputes the tri-state Select All box.
            if (!_updating)
            {
                UpdateSelectAllCheckState();
            }
        }

        // toggling the select all result in checking / unchecking all items in _lbValues
        private void _lbSelectAll_ItemCheck(object sender, C1ItemCheckEventArgs e)
        {
            if (!_updating)
            {
                // An indeterminate new state counts as unchecked, so toggling Select All always
                // leaves every item uniformly checked or unchecked.
                CheckState newState = e.NewValue == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked;
                _updating = true;
                _lbValues.BeginUpdate();
                for (int i = 0; i < _lbValues.Items.Count; i++)
                {
                    _lbValues.SetItemCheckState(i, newState);
                }
                _lbValues.EndUpdate();
                _updating = false;
            }
        }

        // this will remove the selection in listbox so focus is no longer visible
        private void _lbSelectAll_Leave(object sender, EventArgs e)
        {
            ((ListBox)sender).SelectedIndex = -1;
        }

        /// <summary>
        /// Unsubscribes before changing the color, so its own assignment does not re-enter. The
        /// result is a single 10 percent darkening with alpha kept: (200, 200, 200) becomes (180,
        /// 180, 180).
        /// </summary>
        private void _lbSelectAll_BackColorChanged(object sender, EventArgs e)
        {
            _lbSelectAll.BackColorChanged -= _lbSelectAll_BackColorChanged;
            _lbSelectAll.BackColor = Color.FromArgb(_lbSelectAll.BackColor.A,
                (int)(_lbSelectAll.BackColor.R * 0.9),
                (int)(_lbSelectAll.BackColor.G * 0.9),
                (int)(_lbSelectAll.BackColor.B * 0.9));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Must give the same string for the same value on every call, because GetListBoxValues and
        /// ApplyChanges match entries by this text. A format is tried only on IFormattable values;
        /// if it throws, the value falls through to the null text or plain ToString.
        /// </summary>
        private string GetFormattedValue(object value)
        {
            if (!string.IsNullOrEmpty(_format))
            {
                IFormattable formattable = value as IFormattable;
                if (formattable != null)
                {
                    try
                    {
                        return formattable.ToString(_format, CultureInfo.CurrentCulture);
                    }
                    catch
                    {
                    }
                }
            }
            if (value == null || value == System.DBNull.Value)
            {
                // The hidden label's text, "(null)" unless localized, stands for both null and
                // DBNull.
                return _lblNull.Text;
            }
            return value.ToString();
        }

        /// <summary>
        /// Raises _updating so that setting index 0 does not run _lbSelectAll_ItemCheck and
        /// overwrite every item. It lowers the flag afterwards, whatever the flag was before.
        /// </summary>
        private void UpdateSelectAllCheckState()
        {
            _updating = true;

            // All checked gives Checked, all unchecked gives Unchecked, and a mix gives
            // Indeterminate; an empty list counts as all checked.
            CheckState newState = AreAllItemsChecked(true) ? CheckState.Checked : AreAllItemsChecked(false) ? CheckState.Unchecked : CheckState.Indeterminate;
            _lbSelectAll.SetItemCheckState(0, newState);

            _updating = false;
        }

        /// <summary>
        /// Returns the formatted unique values together with their checked state.
        /// </summary>
        private Dictionary<string, bool> GetListBoxValues()
        {            
            Dictionary<string, bool> dict = new Dictionary<string,bool>();

            if (_uniqueValues != null)
            {
                foreach (object value in _uniqueValues)
                {
                    string str = GetFormattedValue(value);

                    bool isChecked;
                    dict.TryGetValue(str, out isChecked);
                    // Values that format to the same string share one entry, which is checked if
                    // the filter accepts any of them.
                    isChecked |= _filter.Apply(value);
                    dict[str] = isChecked;
                }
            }
            
            return dict;
        }

        /// <summary>
        /// Returns unique data from specified column, that are visible and satisfy currently applied filters.
        /// </summary>
        private ValueSet GetUniqueValues(C1FlexGridBase grid, int columnIndex)
        {
            bool sortValues = true;
            ValueSet values = new ValueSet();

            // special handling for booleans
            Column col = grid.Cols[columnIndex];
            // Booleans and enums are seeded with every possible value and left unsorted, so
            // choices with no matching rows still appear.
            if (_type == typeof(bool))
            {
                sortValues = false;
                values.Add(true);
                values.Add(false);
            }
            else if (_type != null && _type.IsEnum)
            {
                sortValues = false;
                foreach (object item in Enum.GetValues(_type))
                {
                    values.Add(item);
                }
            }

            // walk all rows and get unique & mapped values
            int rows = grid.Rows.GetCount();
            for (int r = grid.Rows.Fixed; r < rows; r++){
                if (grid.Rows[r].IsNode)
                    continue;

                // do not include row if it does not satisfy active filters
                bool rowHidden = false;
                // This column's own filter is skipped, so values it currently hides still appear
                // and can be checked again.
                for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
                {
                    IC1ColumnFilter filter = grid.Cols[c].Filter;
                    if (filter != null && filter.IsActive && c != columnIndex)
                    {
                        object cellFilterValue = GetMappedCellValue(grid, r, c);
                        if (!filter.Apply(cellFilterValue))
                        {
                            rowHidden = true;
                            break;
                        }
                    }
                }
                if (rowHidden)
                    continue;

                // get values 
                object value = GetMappedCellValue(grid, r, columnIndex);

                // Seeded values count toward ValuesLimit. Once the set holds ValuesLimit entries,
                // the next qualifying row, new value or not, sets the flag and ends the scan by
                // returning null. A limit of zero or less means no limit.
                if (_filter.ValuesLimit > 0)
                {
                    if (values.Count < _filter.ValuesLimit)
                    {
                        values.Add(value);
                    }
                    else
                    {
                        _filter._moreThanUniqueValuesLimit = true;
                        return null;
                    }
                }
                else
                {
                    values.Add(value);
                }
            }

            if (sortValues)
            {
                try
                {
                    // The direction follows the column's sort, descending only when the column is
                    // sorted descending.
                    bool ascending = col.Sort != SortFlags.Descending;
                    values.Sort(ascending);
                }
                catch
                {
                    // avoid sorting errors on unsupported data types
                }
            }

            return values;
        }

        /// <summary>
        /// Passes values through the column's DataMap when there is one, so filtering compares
        /// displayed values. A null cell, or a column without a map, returns the raw value.
        /// </summary>
        private object GetMappedCellValue(C1FlexGridBase grid, int row, int col)
        {
            object value = grid.GetData(row, col, true);
            IDictionary dataMap = grid.Cols[col].DataMap;
            if (value == null || dataMap == null)
            {
                return value;
            }
            return dataMap[value];
        }

        /// <summary>
        /// True when every item's checked state equals check, so passing false tests for all
        /// unchecked. With no items it returns true.
        /// </summary>
        private bool AreAllItemsChecked(bool check)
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

        #endregion

        #region Dispose and Initialize Component

        private System.ComponentModel.IContainer components;
        private C1ListBox _lbValues;
        private C1ListBox _lbSelectAll;
        /// <summary>
        /// Hidden label whose Text only supplies the localizable caption for null values.
        /// </summary>
        private System.Windows.Forms.Label _lblNull;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _lbValues = new C1ListBox();
            _lbSelectAll = new C1ListBox();
            _lblNull = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lbValues
            // 
            _lbValues.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _lbValues.Dock = System.Windows.Forms.DockStyle.Bottom;
            _lbValues.HorizontalScrollbar = true;
            _lbValues.IntegralHeight = false;
            _lbValues.ItemHeight = 22;
            _lbValues.Location = new System.Drawing.Point(0, 22);
            _lbValues.Margin = new System.Windows.Forms.Padding(4);
            _lbValues.Name = "_lbValues";
            _lbValues.ShowCheckBoxes = true;
            _lbValues.Size = new System.Drawing.Size(234, 161);
            _lbValues.TabIndex = 0;
            _lbValues.ItemCheck += new C1ItemCheckEventHandler(_lbValues_ItemCheck);
            _lbValues.Leave += _lbSelectAll_Leave;
            // 
            // _lbSelectAll
            // 
            _lbSelectAll.BackColor = SystemColors.Control;
            _lbSelectAll.BoldCheckedItems = false;
            _lbSelectAll.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _lbSelectAll.Dock = System.Windows.Forms.DockStyle.Top;
            _lbSelectAll.IntegralHeight = false;
            _lbSelectAll.ItemHeight = 22;
            _lbSelectAll.Location = new System.Drawing.Point(0, 0);
            _lbSelectAll.Margin = new System.Windows.Forms.Padding(4);
            _lbSelectAll.Name = "_lbSelectAll";
            _lbSelectAll.ShowCheckBoxes = true;
            _lbSelectAll.Size = new System.Drawing.Size(234, 22);
            _lbSelectAll.TabIndex = 1;
            _lbSelectAll.TabStop = false;
            _lbSelectAll.ItemCheck += new C1ItemCheckEventHandler(_lbSelectAll_ItemCheck);
            _lbSelectAll.Leave += _lbSelectAll_Leave;
            // 
            // _lblNull
            // 
            this._lblNull.Name = "_lblNull";
            this._lblNull.Text = "(null)";
            this._lblNull.Visible = false;
            // 
            // ValueFilterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(_lbValues);
            this.Controls.Add(_lbSelectAll);
            this.Controls.Add(this._lblNull);
            this.Name = "ValueFilterEditor";
            this.Size = new System.Drawing.Size(234, 183);
            this.ResumeLayout(false);

        }

        #endregion

    }

    /// <summary>
    /// Represents a set of unique values.
    /// </summary>
    internal class ValueSet: IEnumerable<object>, IComparer<object>
    {
        /// <summary>
        /// Keys are the distinct values; the bool is always true and unused.
        /// </summary>
        private Dictionary<object, bool> _d;
        /// <summary>
        /// Set by Sort when neighboring values differ in type; it makes Compare use the values'
        /// ToString results.
        /// </summary>
        private bool _cmpAsString = false;

        public ValueSet()
        {
            _d = new Dictionary<object, bool>();
        }
        public ValueSet(IEqualityComparer<object> comparer)
        {
            _d = new Dictionary<object, bool>(comparer);
        }

        /// <summary>
        /// Null is stored as DBNull.Value, so null and DBNull count as one value; adding an
        /// existing value changes nothing.
        /// </summary>
        public void Add(object value)
        {
            if (value == null)
            {
                value = DBNull.Value;
            }
            _d[value] = true;
        }

        public bool Contains(object value)
        {
            if (value == null)
            {
                value = DBNull.Value;
            }
            return _d.ContainsKey(value);
        }

        public void Clear()
        {
            _d.Clear();
        }

        public int Count
        {
            get
            {
                return _d.Count;
            }
        }

        /// <summary>
        /// Copies the keys to a list and sorts it with this object as the comparer. It then clears
        /// the dictionary and re-adds the keys forward or backward, relying on the dictionary to
        /// enumerate them in that order afterwards.
        /// </summary>
        public void Sort(bool ascending)
        {
            List<object> list = ToList();

            // try to determine if it is okay to sort w/o type mismatch
            _cmpAsString = false;
            // Only adjacent pairs are checked, ignoring null and DBNull; one pair of differing
            // types, such as an int beside a string, switches to string comparison.
            for (int i = 0; i < list.Count - 1; i++)
            {
                object x = list[i], y = list[i + 1];
                if (x != null && y != null && x != DBNull.Value && y != DBNull.Value && x.GetType() != y.GetType())
                {
                    _cmpAsString = true;
                    break;
                }
            }

            try
            {
                // NOTE: the list is sorted by using this IComparer<object> comparer
                list.Sort(this);
            }
            catch (Exception)
            {
                // NOTE: eat the exception on missing implementation of IComparable
            }
            // The set is rebuilt from the list whether or not the sort above threw.
            Clear();

            if (ascending)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Add(list[i]);
                }
            }
            else
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    Add(list[i]);
                }
            }
        }

        public List<object> ToList()
        {
            List<object> list = new List<object>();
            foreach (object obj in this)
            {
                list.Add(obj);
            }
            return list;
        }

        #region IEnumerable<object>, IEnumerable implementation

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _d.Keys.GetEnumerator();
        }

        #endregion

        #region IComparer<object> implementation

        /// <summary>
        /// Values that are not IComparable sort before all others and count as equal to each other.
        /// In string mode, 10 and "9" compare as "10" and "9", so 10 comes first.
        /// </summary>
        int IComparer<object>.Compare(object x, object y)
        {
            IComparable c1 = x as IComparable, c2 = y as IComparable;
            if ((object)c1 == (object)c2)
                return 0;
            if (c1 == null)
                return -1;
            if (c2 == null)
                return 1;
            if (_cmpAsString)
            {
                c1 = c1.ToString();
                c2 = c2.ToString();
            }
            return c1.CompareTo(c2);
        }

        #endregion
    }
}
