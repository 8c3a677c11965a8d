/*
 * Builds the input-panel editors for report parameters and keeps them in step with each Parameter.
 * BaseParamSection adds a caption, an optional Null check box, a body supplied by the subclass, a
 * collapsed error label and a separator to the panel's component collection. CreateElements must
 * run before the width, value, focus and error methods, because they use those components. Values
 * move into the controls through CopyValueToSection and back through CheckValue, which validates,
 * shows or hides the message and then calls CopyValueToParameter. ComboParamSection picks one
 * value from AllowedValues in a drop-down list, while CheckListParamSection toggles several values
 * in a menu and stores them as an object array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Win.Document;
using C1.Win.DxToolkit;
using C1.Win.InputPanel;
using System.Collections;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Subclasses supply the body editor and the transfer of values between it and the parameter;
    /// the base owns the header, the footer, the null state and the error state.
    /// </summary>
    internal abstract class BaseParamSection
    {
        #region fields
        /// <summary>
        /// Both must be set through Parameter and FlexViewerPane before CreateElements, since
        /// CreateHeader reads Prompt, Name and Nullable and the pane's strings.
        /// </summary>
        protected Parameter _p;
        protected SelbeVexPane _fvp;
        
        // UI fields
        private InputLabel _labCaption;
        /// <summary>
        /// Stays null unless the parameter is Nullable and NeedNullCheck is true; the null-handling
        /// branches below test for this.
        /// </summary>
        private InputCheckBox _chkNull;
        private InputLabel _labMessage;
        private InputSeparator _separator;
        
        private int _width;
        /// <summary>
        /// Width of the Null box plus the panel's child spacing, measured once in UpdateWidth and
        /// taken from the caption width.
        /// </summary>
        private int _nullWidth;
        protected bool IsNull;
        private int _index;
        private bool _separatorAlwaysVisible;
        /// <summary>
        /// Set while InternalCopyValueToSection refills the editor, so any CheckValue call during
        /// the refill returns false without validating or writing back.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// True while the error label is shown; HideErrMessage changes visibility only when it is
        /// set.
        /// </summary>
        private bool _isErr;
        #endregion

        #region ctor
        protected BaseParamSection() { }
        #endregion

        #region internall methods (override for custom behavior)
        /// <summary>
        /// Adds the editor to coll; CreateElements calls it between the header and the footer,
        /// which fixes the layout order.
        /// </summary>
        internal abstract void CreateBody(InputComponentCollection coll);

        internal abstract void InternalUpdateWidth(int width);

        /// <summary>
        /// Fills the editor from the parameter's value; the base wraps the call with the _updating
        /// flag.
        /// </summary>
        internal abstract void InternalCopyValueToSection();
        /// <summary>
        /// Writes the editor's value to the parameter; called only when there is no Null box or it
        /// is unchecked.
        /// </summary>
        internal abstract void InternalCopyValueToParameter();

        /// <summary>
        /// OnNullChanged uses this to decide whether toggling the Null box pushes a change to the
        /// pane.
        /// </summary>
        internal abstract bool HasValue();
        /// <summary>
        /// Set errMsg to show a message under the editor; a false return stops CheckValue from
        /// copying the value.
        /// </summary>
        internal abstract bool InternalCheckValue(ref string errMsg);

        internal abstract void InternalFocus();
        #endregion

        #region internal interface
        internal Parameter Parameter
        {
            get { return _p; }
            set { _p = value; }
        }

        internal SelbeVexPane FlexViewerPane
        {
            get { return _fvp; }
            set { _fvp = value; }
        }

        /// <summary>
        /// Needs FlexViewerPane to be set, as it reads the pane's ParamPanel.
        /// </summary>
        internal GaldaZoPanel InputPanel
        {
            get { return _fvp.ParamPanel; }
        }

        internal bool IsError
        {
            get { return _isErr; }
        }

        internal int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// Setting true shows an existing separator at once; setting false leaves its current
        /// visibility as it is.
        /// </summary>
        internal bool SeparatorAlwaysVisible
        {
            get { return _separatorAlwaysVisible; }
            set
            {
                if (_separatorAlwaysVisible != value)
                {
                    _separatorAlwaysVisible = value;
                    if (value && _separator != null)
                    {
                        _separator.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// False here, so no Null box is created; an override returning true adds one when the
        /// parameter is Nullable.
        /// </summary>
        internal virtual bool NeedNullCheck
        {
            get { return false; }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Called with !IsNull after the null state is set or changed; the base does nothing.
        /// </summary>
        internal virtual void UpdateEnabled(bool enabled) { }

        internal virtual void UpdateFont() { }

        internal void CreateElements(InputComponentCollection coll)
        {
            this.CreateHeader(coll);
            this.CreateBody(coll);
            this.CreateFooter(coll);
        }

        internal void CreateHeader(InputComponentCollection coll)
        {
            _labCaption = new InputLabel();
            // Prompt falls back to Name when it is null.
            _labCaption.Text = _p.Prompt ?? _p.Name;
            coll.Add(_labCaption);

            if (_p.Nullable && NeedNullCheck)
            {
                _chkNull = new InputCheckBox();
                _chkNull.Text = _fvp.ParameterStrings.NullLabel;
                _chkNull.Click += delegate { OnNullChanged(); };
                coll.Add(_chkNull);
            }

            // Only when there is no Null box does the caption carry the row break; otherwise the
            // box is added after it.
            if (_chkNull == null)
            {
                _labCaption.Break = BreakType.Row;
            }
        }

        internal void CreateFooter(InputComponentCollection coll)
        {
            // error message
            _labMessage = new InputLabel();
            // Starts collapsed and stays so until ShowErrMessage.
            _labMessage.Visibility = Visibility.Collapsed;
            _labMessage.Break = BreakType.Row;
            coll.Add(_labMessage);

            // separator
            _separator = new InputSeparator();
            coll.Add(_separator);
            // The separator stays hidden unless SeparatorAlwaysVisible is set; ShowErrMessage
            // reveals it together with the message.
            if (!this.SeparatorAlwaysVisible)
            {
                _separator.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// A null value with a Null box present checks the box and sets IsNull; without a box
        /// IsNull stays false even when the value is null.
        /// </summary>
        internal void CopyValueToSection()
        {
            IsNull = false;
            if (_chkNull != null)
            {
                if (_p.Value == null)
                {
                    _chkNull.Checked = true;
                    IsNull = true;
                }
                else
                {
                    _chkNull.Checked = false;
                }
            }
            _updating = true;
            this.InternalCopyValueToSection();
            _updating = false;
            if (_chkNull != null)
            {
                // With a Null box, the editor is disabled while the value is null.
                this.UpdateEnabled(!this.IsNull);
            }
        }

        /// <summary>
        /// A checked Null box writes null no matter what the editor holds.
        /// </summary>
        internal void CopyValueToParameter()
        {
            IsNull = false;
            if (_chkNull == null || !_chkNull.Checked)
            {
                this.InternalCopyValueToParameter();
            }
            else
            {
                IsNull = true;
                _p.Value = null;
            }
        }

        internal void Focus()
        {
            // The checked box takes focus, since the editor was disabled by UpdateEnabled;
            // otherwise the caption is scrolled into view before the editor is focused.
            if (_chkNull != null && _chkNull.Checked)
            {
                _chkNull.Focus();
            }
            else
            {
                this.InputPanel.ScrollIntoView(_labCaption);
                this.InternalFocus();
            }
        }

        /// <summary>
        /// Copies the pane's current ParamErrorForeColor to the message label; ShowErrMessage also
        /// sets it each time it runs.
        /// </summary>
        internal void UpdateErrForeColor()
        {
            _labMessage.ForeColor = _fvp.ParamErrorForeColor;
        }

        internal void ShowErrMessage(string s)
        {
            _labMessage.Text = s;
            _labMessage.ForeColor = _fvp.ParamErrorForeColor;
            _labMessage.HorizontalAlign = InputContentAlignment.Spread;
            _labMessage.Visibility = Visibility.Visible;
            if (!this.SeparatorAlwaysVisible)
            {
                _separator.Visibility = Visibility.Visible;
            }
            _isErr = true;
        }

        internal void HideErrMessage()
        {
            // Only acts while a message is shown, so repeated calls leave visibility alone.
            if (_isErr)
            {
                _labMessage.Visibility = Visibility.Collapsed;
                if (!this.SeparatorAlwaysVisible)
                {
                    _separator.Visibility = Visibility.Hidden;
                }
                _isErr = false;
            }
        }

        /// <summary>
        /// For example, checking the box while a real item is selected makes HasValue true, so
        /// OnValueChanged runs and CheckValue copies null; unchecking with nothing selected pushes
        /// no change.
        /// </summary>
        internal void OnNullChanged()
        {
            this.IsNull = _chkNull.Checked;
            this.UpdateEnabled(!this.IsNull);
            if (this.HasValue())
            {
                this.OnValueChanged();
            }
        }

        internal void OnValueChanged()
        {
            // While the pane's ApplyButton is the captured component, checking and updating are
            // skipped; otherwise a value that passes CheckValue is already in the Parameter when
            // UpdateParameters(this) is called.
            InputComponent comp = _fvp.ParamPanel.GetCapturedComponent();
            if (comp == null || comp != _fvp.ApplyButton)
            {
                if (this.CheckValue())
                {
                    _fvp.UpdateParameters(this);
                }
            }
        }

        /// <summary>
        /// A checked Null box skips the subclass check, so the message is hidden and null is
        /// copied. errMsg and the return value are separate: a subclass can set a message yet
        /// return true, and then the message shows and the value is still copied.
        /// </summary>
        internal bool CheckValue()
        {
            if (!_updating)
            {
                string errMsg = null;
                bool ret = true;
                if (_chkNull == null || !_chkNull.Checked)
                {
                    ret = this.InternalCheckValue(ref errMsg);
                }

                if (errMsg != null)
                {
                    this.ShowErrMessage(errMsg);
                }
                else
                {
                    this.HideErrMessage(); 
                }
                if (ret)
                {
                    this.CopyValueToParameter();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes editor values comparable by Equals: DBNull becomes null, an object[] passes
        /// through, other arrays and ICollections are copied into a new object[], for example int[]
        /// {1, 2} into object[] {1, 2}, and scalars are converted by DataType.
        /// </summary>
        internal object CoerceValue(object value)
        {
            if (value != null)
            {
                if (value is DBNull)
                {
                    return null;
                }
                if (value is object[])
                {
                    return value;
                }
                if (value is Array)
                {
                    Array arr = (Array)value;
                    int n = arr.Length;
                    object[] ret = new object[n];
                    Array.Copy(arr, ret, n);
                    return ret;
                }
                if (value is ICollection)
                {
                    ICollection coll = (ICollection)value;
                    object[] ret = new object[coll.Count];
                    coll.CopyTo(ret, 0);
                    return ret;
                }
                if (_p.DataType == ParameterType.Float)
                {
                    return Convert.ToDouble(value);
                }
                if (_p.DataType == ParameterType.Integer)
                {
                    return Convert.ToInt32(value);
                }
            }
            return value;
        }

        /// <summary>
        /// Does nothing when the width is unchanged. For example, bounds of 60 with DxConst.DpiK at
        /// 1.5 give 40.0, plus 0.5 truncates to 40; with spacing 4 the Null width is 44, and a
        /// width of 300 leaves 256 for the caption.
        /// </summary>
        internal void UpdateWidth(int width)
        {
            if (_width != width)
            {
                _width = width;
                if (_chkNull != null && _nullWidth == 0)
                {
                    GaldaZoPanel pnl = this.InputPanel;
                    _nullWidth = (int)((pnl.GetItemBounds(_chkNull).Width / DxConst.DpiK) + 0.5F);
                    _nullWidth += pnl.ChildSpacing.Width;
                }
                _labCaption.Width = width - _nullWidth;
                _labMessage.Width = width;
                _separator.Width = width;

                this.InternalUpdateWidth(width);
            }
        }
        #endregion
    }

    /// <summary>
    /// Each option's Tag holds the coerced allowed value; options with no Tag stand for null, such
    /// as a null allowed value, the None option or the Select Value prompt.
    /// </summary>
    internal class ComboParamSection : BaseParamSection
    {
        private InputComboBox _cb;

        internal override void CreateBody(InputComponentCollection coll)
        {
            _cb = new InputComboBox();
            _cb.DropDownStyle = InputComboBoxStyle.DropDownList;
            _cb.MaxDropDownItems = 12;
            // Only a committed choice triggers validation and the update.
            _cb.ChangeCommitted += delegate { OnValueChanged(); };
            coll.Add(_cb);
        }

        internal override void InternalUpdateWidth(int width)
        {
            _cb.Width = width;
        }

        /// <summary>
        /// The list is rebuilt each time. An allowed value is skipped only when an existing option
        /// has the same label and an equal value, or both are null: ("A", 1) twice gives one
        /// option, while ("A", 1) and ("B", 1) give two.
        /// </summary>
        internal override void InternalCopyValueToSection()
        {
            LabeledValues allowedValues = _p.AllowedValues;
            InputComboBoxItemCollection items = _cb.Items;
            items.Clear(true);

            // add items
            int noneIndex = -1;
            object val = null;
            for (int i = 0; i < allowedValues.Count; i++)
            {
                LabeledValue lv = allowedValues[i];
                val = this.CoerceValue(lv.Value);
                bool wasAdded = false;
                for (int j = 0; j < items.Count; j++)
                {
                    InputComponent item = items[j];
                    if (item.Text == lv.Label)
                    {
                        if (val != null)
                        {
                            wasAdded = val.Equals(item.Tag);
                        }
                        else
                        {
                            wasAdded = item.Tag == null;
                        }
                        if (wasAdded)
                        {
                            break;
                        }
                    }
                }
                if (!wasAdded)
                {
                    InputOption opt = new InputOption(lv.Label);
                    if (val == null)
                    {
                        // Records where an untagged option for a null allowed value goes; a later
                        // one overwrites it.
                        noneIndex = items.Count;
                    }
                    else
                    {
                        opt.Tag = val;
                    }
                    items.Add(opt);
                }
            }

            // insert NONE if necessary
            if (noneIndex < 0 && _p.Nullable)
            {
                items.Insert(0, new InputOption(_fvp.ParameterStrings.NoneLabel));
                noneIndex = 0;
            }

            // search for value
            bool hasVal = false;
            // A null value matches the first untagged option; any other value matches the first
            // option whose Tag equals it.
            val = this.CoerceValue(_p.Value);
            for (int i = 0; i < items.Count; i++)
            {
                if (val == null)
                {
                    if (items[i].Tag == null)
                    {
                        hasVal = true;
                    }
                }
                else
                {
                    if (val.Equals(items[i].Tag))
                    {
                        hasVal = true;
                    }
                }
                if (hasVal)
                {
                    _cb.SelectedIndex = i;
                    break;
                }
            }

            // update param value if no items or no items are selected
            if (!hasVal)
            {
                this.CopyValueToParameter();

                // A Nullable parameter shows its untagged option; otherwise an untagged
                // SelectValue prompt is added, which InternalCheckValue then reports as not
                // specified.
                if (_p.Nullable)
                {
                    _cb.SelectedIndex = noneIndex; // none option
                }
                else
                {
                    // add select value option
                    InputOption opt = new InputOption(_fvp.ParameterStrings.SelectValue);
                    items.Insert(0, opt);
                    _cb.SelectedIndex = 0;
                }
            }
            // With one option the box is disabled; a Nullable parameter with one allowed value
            // gets two options (None plus the value) and stays enabled.
            _cb.Enabled = items.Count > 1;
        }

        internal override void InternalCopyValueToParameter()
        {
            int index = _cb.SelectedIndex;
            _p.Value = index >= 0 ? _cb.Items[index].Tag : null;
        }

        /// <summary>
        /// Untagged options count as no value.
        /// </summary>
        internal override bool HasValue()
        {
            int index = _cb.SelectedIndex;
            return index >= 0 && _cb.Items[index].Tag != null;
        }

        /// <summary>
        /// Never blocks the copy: a non-nullable parameter with an untagged option gets the
        /// ValueNotSpecified message, yet null is still written.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            object o = null;
            int n = _cb.SelectedIndex;
            if (n >= 0)
            {
                o = _cb.Items[n].Tag;
            }
            if (!_p.Nullable && o == null)
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            }
            return true;
        }

        internal override void InternalFocus()
        {
            _cb.Focus();
        }
    }

    /// <summary>
    /// _selectedItems lists the pressed option buttons, never Select All, and its Tags become the
    /// object[] value.
    /// </summary>
    internal class CheckListParamSection : BaseParamSection
    {
        private InputMenu _menu;
        private InputButton _selectAllItem;
        private List<InputButton> _selectedItems;
        /// <summary>
        /// Separate from the base class's private flag; it keeps the PressedChanged handlers from
        /// reacting while buttons are pressed in code.
        /// </summary>
        private bool _updating;

        internal override void CreateBody(InputComponentCollection coll)
        {
            _menu = new InputMenu();
            _menu.Text = _fvp.ParameterStrings.NoneLabel;
            _menu.NoHideOnItemClick = true;
            _menu.GripHandleVisible = true;
            _menu.MaxDropDownItems = 12;
            // The value is checked and pushed when the drop-down closes, not on each toggle.
            _menu.DropDownClosed += delegate { OnValueChanged(); };
            coll.Add(_menu);

            _selectedItems = new List<InputButton>();
        }

        internal override void InternalUpdateWidth(int width)
        {
            _menu.Width = width;
        }

        /// <summary>
        /// Text is NoneLabel for no selection and AllLabel when more than one option is selected
        /// and all are; Select All exists in that case, hence the minus one.
        /// </summary>
        private void UpdateText()
        {
            int n = _selectedItems.Count;
            if (n == 0)
            {
                _menu.Text = _fvp.ParameterStrings.NoneLabel;
            }
            else if (n > 1 && _menu.Items.Count - 1 == n)
            {
                _menu.Text = _fvp.ParameterStrings.AllLabel;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < n; i++)
                {
                    // The length test runs before each label is added, so text can pass 180 by one
                    // label: if three labels already total 185 characters, "..." replaces the
                    // fourth.
                    if (sb.Length > 180)
                    {
                        sb.Append("...");
                        break;
                    }
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(_selectedItems[i].Text);
                }
                _menu.Text = sb.ToString();
            }
        }

        /// <summary>
        /// Unlike the combo, duplicates are found by value alone: ("A", 1) and ("B", 1) give one
        /// button labeled "A", and only the first null value gets a button.
        /// </summary>
        internal override void InternalCopyValueToSection()
        {
            LabeledValues allowedValues = _p.AllowedValues;
            InputComponentCollection items = _menu.Items;
            items.Clear(true);
            _selectAllItem = null;

            // add items
            int noneIndex = -1;
            object val = null;
            for (int i = 0; i < allowedValues.Count; i++)
            {
                LabeledValue lv = allowedValues[i];
                val = this.CoerceValue(lv.Value);
                bool wasAdded = false;
                if (val == null)
                {
                    wasAdded = noneIndex >= 0;
                }
                else
                {
                    for (int j = 0; j < items.Count; j++)
                    {
                        if (val.Equals(items[j].Tag))
                        {
                            wasAdded = true;
                            break;
                        }
                    }
                }
                if (!wasAdded)
                {
                    InputButton b = new InputButton();
                    b.Text = lv.Label;
                    if (val == null)
                    {
                        noneIndex = items.Count;
                    }
                    else
                    {
                        b.Tag = val;
                    }
                    b.CheckOnClick = true;
                    b.PressedChanged += Item_PressedChanged;
                    items.Add(b);
                }
            }
            // Disabled when AllowedValues yields no buttons.
            _menu.Enabled = items.Count > 0;

            // restore checked items
            _updating = true;

            _selectedItems.Clear();
            val = this.CoerceValue(_p.Value);
            if (val != null)
            {
                // A scalar value is wrapped into a one-element array so single and multiple values
                // share one path.
                object[] vals = val as object[];
                if (vals == null)
                {
                    vals = new object[] { val };
                }
                for (int k = 0; k < vals.Length; k++)
                {
                    val = this.CoerceValue(vals[k]);
                    if (val == null)
                    {
                        if (noneIndex >= 0)
                        {
                            InputButton b = (InputButton)items[noneIndex];
                            if (!b.Pressed)
                            {
                                _selectedItems.Add(b);
                                b.Pressed = true;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < items.Count; i++)
                        {
                            InputButton b = (InputButton)items[i];
                            // Each element presses the first unpressed button with an equal Tag,
                            // so a value repeated in the array is kept only once.
                            if (val.Equals(b.Tag) && !b.Pressed)
                            {
                                _selectedItems.Add(b);
                                b.Pressed = true;
                                break;
                            }
                        }
                    }
                }
                // When an element found no button, or a duplicate was dropped, the parameter is
                // rewritten from the selection: {1, 1} becomes {1}.
                if (vals.Length != _selectedItems.Count)
                {
                    this.CopyValueToParameter();
                }
            }
            // add Select All option
            if (items.Count > 1)
            {
                _selectAllItem = new InputButton();
                _selectAllItem.Text = _fvp.ParameterStrings.SelectAllLabel;
                _selectAllItem.Tag = null;
                _selectAllItem.CheckOnClick = true;
                _selectAllItem.Pressed = _selectedItems.Count == items.Count;
                _selectAllItem.PressedChanged += SelectAll_PressedChanged;
                items.Insert(0, _selectAllItem);
            }

            this.UpdateText();
            _updating = false;
        }

        /// <summary>
        /// Rebuilds the selection in menu order, not click order, then presses Select All only when
        /// every other button is pressed. The _updating guard keeps the Select All handler from
        /// reacting to that change.
        /// </summary>
        private void Item_PressedChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                _updating = true;
                _selectedItems.Clear();
                InputComponentCollection items = _menu.Items;
                for (int i = 0; i < items.Count; i++)
                {
                    InputButton ib = (InputButton)items[i];
                    if (ib != _selectAllItem && ib.Pressed)
                    {
                        _selectedItems.Add(ib);
                    }
                }
                if (_selectAllItem != null)
                {
                    _selectAllItem.Pressed = _selectedItems.Count == items.Count - 1;
                }
                this.UpdateText();
                _updating = false;
            }
        }

        /// <summary>
        /// Presses or releases every option button and sets the text directly; the _updating guard
        /// keeps Item_PressedChanged from rebuilding the list once per button.
        /// </summary>
        private void SelectAll_PressedChanged(object sender, EventArgs e)
        {
            if (!_updating && _selectAllItem != null)
            {
                _updating = true;
                InputComponentCollection items = _menu.Items;
                _selectedItems.Clear();
                if (_selectAllItem.Pressed)
                {
                    for (int i = 1; i < items.Count; i++)
                    {
                        InputButton ib = (InputButton)items[i];
                        _selectedItems.Add(ib);
                        ib.Pressed = true;
                    }
                }
                else
                {
                    for (int i = 1; i < items.Count; i++)
                    {
                        ((InputButton)items[i]).Pressed = false;
                    }
                }
                if (_selectedItems.Count > 0)
                {
                    _menu.Text = _fvp.ParameterStrings.AllLabel;
                }
                else
                {
                    _menu.Text = _fvp.ParameterStrings.NoneLabel;
                }
                _updating = false;
            }
        }

        /// <summary>
        /// No selection gives null rather than an empty array; a selected null button adds a null
        /// element.
        /// </summary>
        internal override void InternalCopyValueToParameter()
        {
            int n = _selectedItems.Count;
            if (n == 0)
            {
                _p.Value = null;
            }
            else
            {
                object[] vals = new object[n];
                for (int i = 0; i < n; i++)
                {
                    vals[i] = _selectedItems[i].Tag;
                }
                _p.Value = vals;
            }
        }

        internal override bool HasValue()
        {
            return _selectedItems.Count > 0;
        }

        /// <summary>
        /// Never blocks the copy: a non-nullable parameter with nothing selected gets the message,
        /// yet null is still written.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && _selectedItems.Count == 0)
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
            }
            return true;
        }

        internal override void InternalFocus()
        {
            _menu.Focus();
        }
    }
}
