/*
 * Keeps one copy of the settings for ribbon combo boxes, font combo boxes, date pickers and
 * galleries that may appear as several synchronized on-screen elements, and pushes each change to
 * all of them. Each class stores a value once, and its setter forwards a changed value to every
 * member of SyncElements. Append copies the stored values into a newly joined element before
 * handing it to the base class, so a late element starts in the same state as the others. The
 * classes chain through SharedDropDown to SharedItem, so Append runs from the most derived class
 * down to the base. Events are declared on the shared object, and the Get...Handler methods return
 * their current delegates so the elements can reach the subscribers.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.Ribbon
{
    /// <summary>
    /// Shared state for synchronized combo box elements; every element in SyncElements is cast to
    /// XRibbonComboBox, so only that type can be appended.
    /// </summary>
    internal class SharedComboBox : SharedDropDown
    {
        /// <summary>
        /// Subscribers attach once here rather than to each element; the matching Get...Handler
        /// method returns the delegate, which is null while nobody is subscribed.
        /// </summary>
        internal event EventHandler SelectedIndexChanged;
        internal event EventHandler HighlightedIndexChanged;
        internal event EventHandler GotFocus;
        internal event EventHandler LostFocus;
        internal event KeyEventHandler KeyDown;
        internal event KeyPressEventHandler KeyPress;
        internal event KeyEventHandler KeyUp;
        internal event EventHandler TextChanged;
        internal event EventHandler ChangeCommitted;
        internal event EventHandler ChangeCanceled;

        /// <summary>
        /// Label and cue banner are never null: their setters turn null into an empty string before
        /// comparing.
        /// </summary>
        private string _label = string.Empty;
        private string _text = string.Empty;
        /// <summary>
        /// Every negative width passed to LabelWidth is stored as -1, which is also the starting
        /// value.
        /// </summary>
        private int _labelWidth = -1;
        /// <summary>
        /// Text area width starts at 80 and is checked against the range 1 to 2000 when set.
        /// </summary>
        private int _textAreaWidth = 80;
        private string _cueBanner = string.Empty;
        private int _maxLength = 250;
        private HorizontalAlignment _textAlign;
        private RibbonComboBoxStyle _dropDownStyle;
        private ComboBoxAutoCompleteMode _autoCompleteMode = ComboBoxAutoCompleteMode.Append;
        private ContextMenuStrip _contextMenuStrip;
        private bool _readOnly;
        private int _maxDropDownItems = 8;
        /// <summary>
        /// Starts at -1; the SelectedIndex setter only stores a value, and selection reaches the
        /// elements through UpdateSelectedIndex.
        /// </summary>
        private int _selectedIndex = -1;
        private bool _gripHandleVisible;
        private int _gapBeforeTextArea;

        internal SharedComboBox(XRibbonComboBox firstElement)
            : base(firstElement)
        {
        }

        /// <summary>
        /// Pushes every stored setting into the new element before base.Append registers it, so it
        /// matches the elements already synchronized. MaxLength and the context menu go to the
        /// inner TextBox, not to the combo box itself.
        /// </summary>
        override internal void Append(XRibbonElement newElement)
        {
            XRibbonComboBox cbo = (XRibbonComboBox)newElement;
            cbo.Label = _label;
            // Text goes through SetTextInternally, the same path the Text setter uses, rather than
            // through a public Text property.
            cbo.SetTextInternally(_text);
            cbo.TextAlign = _textAlign;
            cbo.DropDownStyle = _dropDownStyle;
            cbo.AutoCompleteMode = _autoCompleteMode;
            cbo.LabelWidth = _labelWidth;
            cbo.GapBeforeTextArea = _gapBeforeTextArea;
            cbo.TextAreaWidth = _textAreaWidth;
            cbo.CueBanner = _cueBanner;
            cbo.TextBox.MaxLength = _maxLength;
            cbo.TextBox.ContextMenuStrip = _contextMenuStrip;
            cbo.ReadOnly = _readOnly;
            cbo.MaxDropDownItems = _maxDropDownItems;
            cbo.GripHandleVisible = _gripHandleVisible;
            base.Append(newElement);
        }

        internal string Label
        {
            get
            {
                return _label;
            }
            set
            {
                // Normalizing null first means setting null when the label is already empty counts
                // as no change and touches no element.
                if (value == null)
                {
                    value = string.Empty;
                }
                // Each setter in these classes compares before storing, so assigning the current
                // value does not loop over the elements.
                if (_label != value)
                {
                    _label = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).Label = value;
                    }
                }
            }
        }
        internal string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Unlike Label, null is not normalized here, so a null text is stored and
                // forwarded as it is.
                if (_text != value)
                {
                    _text = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).SetTextInternally(value);
                    }
                }
            }
        }
		internal HorizontalAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).TextAlign = value;
                    }
                }
            }
        }
        internal RibbonComboBoxStyle DropDownStyle
        {
            get
            {
                return _dropDownStyle;
            }
            set
            {
                if (_dropDownStyle != value)
                {
                    _dropDownStyle = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).DropDownStyle = value;
                    }
                }
            }
        }
        internal ComboBoxAutoCompleteMode AutoCompleteMode
        {
            get
            {
                return _autoCompleteMode;
            }
            set
            {
                if (_autoCompleteMode != value)
                {
                    _autoCompleteMode = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).AutoCompleteMode = value;
                    }
                }
            }
        }
        internal int LabelWidth
        {
            get
            {
                return _labelWidth;
            }
            set
            {
                // Example: setting -7 stores -1; setting -1 afterwards is then equal to the stored
                // value and changes nothing.
                if (value < 0)
                {
                    value = -1;
                }
                if (_labelWidth != value)
                {
                    _labelWidth = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).LabelWidth = value;
                    }
                }
            }
        }
        internal int GapBeforeTextArea
        {
            get
            {
                return _gapBeforeTextArea;
            }
            set
            {
                // The range checks run only when the value differs from the stored one. Values
                // below 0 are passed to Util.ConstraintGE and values above 80 to
                // Util.ConstraintLE, along with the property name shown to the user.
                if (_gapBeforeTextArea != value)
                {
                    if (value < 0)
                    {
                        Util.ConstraintGE("RibbonComboBox.GapBeforeTextArea", value, 0);
                    }
                    if (value > 80)
                    {
                        Util.ConstraintLE("RibbonComboBox.GapBeforeTextArea", value, 80);
                    }
                    _gapBeforeTextArea = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).GapBeforeTextArea = value;
                    }
                }
            }
        }
        internal int TextAreaWidth
        {
            get
            {
                return _textAreaWidth;
            }
            set
            {
                // Allowed range is 1 to 2000; values outside are passed to the Util constraint
                // helpers before the value is stored and pushed.
                if (_textAreaWidth != value)
                {
                    if (value < 1)
                    {
                        Util.ConstraintGE("RibbonComboBox.TextAreaWidth", value, 1);
                    }
                    if (value > 2000)
                    {
                        Util.ConstraintLE("RibbonComboBox.TextAreaWidth", value, 2000);
                    }
                    _textAreaWidth = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).TextAreaWidth = value;
                    }
                }
            }
        }
        internal string CueBanner
        {
            get
            {
                return _cueBanner;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_cueBanner != value)
                {
                    _cueBanner = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).CueBanner = value;
                    }
                }
            }
        }
        internal int MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                // Stored here but applied to each element's TextBox.MaxLength, matching how Append
                // initializes new elements.
                if (_maxLength != value)
                {
                    _maxLength = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).TextBox.MaxLength = value;
                    }
                }
            }
        }
        internal ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return _contextMenuStrip;
            }
            set
            {
                // Comparison is by reference; the same menu instance is shared by the TextBox of
                // every element.
                if (_contextMenuStrip != value)
                {
                    _contextMenuStrip = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).TextBox.ContextMenuStrip = value;
                    }
                }
            }

        }
        internal bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).ReadOnly = value;
                    }
                }
            }
        }
        internal int MaxDropDownItems
        {
            get
            {
                return _maxDropDownItems;
            }
            set
            {
                // Negative counts clamp to 0, so -3 is stored and forwarded as 0.
                if (value < 0)
                {
                    value = 0;
                }
                if (_maxDropDownItems != value)
                {
                    _maxDropDownItems = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).MaxDropDownItems = value;
                    }
                }
            }
        }
        /// <summary>
        /// Called by an element whose highlight moved; every other element gets the same index
        /// through SetHighlightedIndex, and the source is skipped since it already shows it.
        /// </summary>
        internal void UpdateHighlightedIndex(int index, XRibbonComboBox source)
        {
            foreach (XRibbonComboBox xe in SyncElements)
            {
                if (xe != source)
                {
                    xe.SetHighlightedIndex(index);
                }
            }
        }
        internal int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // No change check and no forwarding; this only records the index kept by the
                // shared object.
                _selectedIndex = value;
            }
        }
        /// <summary>
        /// Same pattern as UpdateHighlightedIndex: the element that changed its selection passes
        /// itself as source and only the other elements are updated through SetSelectedIndex.
        /// </summary>
        internal void UpdateSelectedIndex(int index, XRibbonComboBox source)
        {
            foreach (XRibbonComboBox xe in SyncElements)
            {
                if (xe != source)
                {
                    xe.SetSelectedIndex(index);
                }
            }
        }
        internal bool GripHandleVisible
        {
            get
            {
                return _gripHandleVisible;
            }
            set
            {
                if (_gripHandleVisible != value)
                {
                    _gripHandleVisible = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonComboBox)xe).GripHandleVisible = value;
                    }
                }
            }
        }

        /// <summary>
        /// These accessors expose the event delegates, which outside code can only invoke from
        /// inside this class; each returns null when the event has no subscribers.
        /// </summary>
        internal EventHandler GetSelectedIndexChangedHandler()
        {
            return this.SelectedIndexChanged;
        }
        internal EventHandler GetHighlightedIndexChangedHandler()
        {
            return this.HighlightedIndexChanged;
        }
        internal EventHandler GetGotFocusHandler()
        {
            return this.GotFocus;
        }
        internal EventHandler GetLostFocusHandler()
        {
            return this.LostFocus;
        }
        internal KeyEventHandler GetKeyDownHandler()
        {
            return this.KeyDown;
        }
        internal KeyPressEventHandler GetKeyPressHandler()
        {
            return this.KeyPress;
        }
        internal KeyEventHandler GetKeyUpHandler()
        {
            return this.KeyUp;
        }
        internal EventHandler GetTextChangedHandler()
        {
            return this.TextChanged;
        }
        internal EventHandler GetChangeCommittedHandler()
        {
            return this.ChangeCommitted;
        }
        internal EventHandler GetChangeCanceledHandler()
        {
            return this.ChangeCanceled;
        }
    }

    /// <summary>
    /// Shared state for synchronized date picker elements; besides layout settings it keeps the
    /// date value and a separate flag that says whether the value is null.
    /// </summary>
    internal class SharedDatePicker : SharedDropDown
    {
        internal event EventHandler GotFocus;
        internal event EventHandler LostFocus;
        internal event KeyEventHandler KeyDown;
        internal event KeyPressEventHandler KeyPress;
        internal event KeyEventHandler KeyUp;
        internal event EventHandler TextChanged;
        internal event EventHandler ChangeCommitted;
        internal event EventHandler ChangeCanceled;
        internal event EventHandler ValueChanged;
        internal event EventHandler<PrepareDateTimeFormatEventArgs> PrepareDateFormat;
        internal event EventHandler FormatChanged;

        private string _label = string.Empty;
        private int _labelWidth = -1;
        private int _textAreaWidth = 80;
        private int _gapBeforeTextArea;
        private string _cueBanner = string.Empty;
        private HorizontalAlignment _textAlign;
        /// <summary>
        /// Starts at Util.GetMinDate(), but the constructor replaces it with today's date before
        /// any element reads it.
        /// </summary>
        private System.DateTime _value = Util.GetMinDate();
        /// <summary>
        /// True while the picker holds no date; _value still keeps a date so switching back to
        /// non-null has something to show.
        /// </summary>
        private bool _valueIsNull = true;
        private string _format = string.Empty;
        private bool _showToday = true;
        private ContextMenuStrip _contextMenuStrip;
        private bool _readOnly;

        /// <summary>
        /// Sets the stored value to today's date while keeping the null flag true, then gives the
        /// first element both. TextUpdating is set only around UpdateValue and cleared afterwards.
        /// </summary>
        internal SharedDatePicker(XRibbonDatePicker firstElement)
            : base(firstElement)
        {
            _value = DateTime.Now.Date;
            firstElement.TextUpdating = true;
            firstElement.UpdateValue(_value, _valueIsNull);
            firstElement.TextUpdating = false;
        }

        override internal void Append(XRibbonElement newElement)
        {
            XRibbonDatePicker datePicker = (XRibbonDatePicker)newElement;
            datePicker.Label = _label;
            datePicker.LabelWidth = _labelWidth;
            datePicker.GapBeforeTextArea = _gapBeforeTextArea;
            datePicker.TextAreaWidth = _textAreaWidth;
            datePicker.CueBanner = _cueBanner;
            datePicker.TextAlign = _textAlign;
            datePicker.TextBox.ContextMenuStrip = _contextMenuStrip;
            datePicker.ReadOnly = _readOnly;

            // The value is written with TextUpdating true around UpdateValue, the same sequence
            // the constructor uses, and the flag is cleared before Format and ShowToday are
            // applied.
            datePicker.TextUpdating = true;
            datePicker.UpdateValue(_value, _valueIsNull);
            datePicker.TextUpdating = false;

            datePicker.Format = _format;
            datePicker.ShowToday = _showToday;
            base.Append(datePicker);
        }

        internal string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_label != value)
                {
                    _label = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).Label = value;
                    }
                }
            }
        }
        internal int LabelWidth
        {
            get
            {
                return _labelWidth;
            }
            set
            {
                if (value < 0)
                {
                    value = -1;
                }
                if (_labelWidth != value)
                {
                    _labelWidth = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).LabelWidth = value;
                    }
                }
            }
        }
        internal int GapBeforeTextArea
        {
            get
            {
                return _gapBeforeTextArea;
            }
            set
            {
                if (_gapBeforeTextArea != value)
                {
                    // Same range rule as the combo box: 0 to 80, with out-of-range values passed
                    // to Util.ConstraintGE or Util.ConstraintLE under the RibbonDatePicker name.
                    if (value < 0)
                    {
                        Util.ConstraintGE("RibbonDatePicker.GapBeforeTextArea", value, 0);
                    }
                    if (value > 80)
                    {
                        Util.ConstraintLE("RibbonDatePicker.GapBeforeTextArea", value, 80);
                    }
                    _gapBeforeTextArea = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).GapBeforeTextArea = value;
                    }
                }
            }
        }
        internal int TextAreaWidth
        {
            get
            {
                return _textAreaWidth;
            }
            set
            {
                if (_textAreaWidth != value)
                {
                    // Allowed range is 1 to 2000, checked only when the new value differs from the
                    // stored one.
                    if (value < 1)
                    {
                        Util.ConstraintGE("RibbonDatePicker.TextAreaWidth", value, 1);
                    }
                    if (value > 2000)
                    {
                        Util.ConstraintLE("RibbonDatePicker.TextAreaWidth", value, 2000);
                    }
                    _textAreaWidth = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).TextAreaWidth = value;
                    }
                }
            }
        }
        internal string CueBanner
        {
            get
            {
                return _cueBanner;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (_cueBanner != value)
                {
                    _cueBanner = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).CueBanner = value;
                    }
                }
            }
        }
        internal HorizontalAlignment TextAlign
        {
            get
            {
                return _textAlign;
            }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).TextAlign = value;
                    }
                }
            }
        }
        internal ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return _contextMenuStrip;
            }
            set
            {
                if (_contextMenuStrip != value)
                {
                    _contextMenuStrip = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).TextBox.ContextMenuStrip = value;
                    }
                }
            }

        }
        internal bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).ReadOnly = value;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the raw text of the edited picker into every other picker's TextBox. Each
        /// target's InternalTextChange is saved, set true for the assignment and then restored, so
        /// a target that was already inside an internal change keeps that state.
        /// </summary>
        internal void SetInnerText(XRibbonDatePicker xPicker)
        {
            string text = xPicker.TextBox.Text;
            foreach (XRibbonDatePicker xe in SyncElements)
            {
                if (xe != xPicker)
                {
                    bool internalTextChange = xe.InternalTextChange;
                    xe.InternalTextChange = true;
                    xe.TextBox.Text = text;
                    xe.InternalTextChange = internalTextChange;
                }
            }
        }
        /// <summary>
        /// The setter always clears the null flag and pushes to every element, with no equality
        /// check, so assigning the current date still updates each picker.
        /// </summary>
        internal DateTime Value
        {
            get
            {
                return _value;
            }
            set
            {
                _valueIsNull = false;
                _value = value;
                foreach (XRibbonElement xe in SyncElements)
                {
                    ((XRibbonDatePicker)xe).Value = value;
                }
            }
        }
        /// <summary>
        /// The non-short-circuit |= makes sure every element is reset, even after one has already
        /// reported true. Example: three pickers returning false, true, false give true overall.
        /// </summary>
        internal bool ResetValue()
        {
            bool result = false;
            foreach (XRibbonDatePicker xe in SyncElements)
            {
                result |= xe.ResetValue();
            }
            return result;
        }
        internal bool ValueIsNull
        {
            get { return _valueIsNull; }
            // Setting true marks null on the shared state and on each element but leaves _value
            // alone. Setting false sets _value to today's date only when it was null before, then
            // always pushes _value to every element.
            set
            {
                if (value)
                {
                    // null
                    _valueIsNull = true;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).ValueIsNull = true;
                    }
                }
                else
                {
                    // init to Now
                    if (_valueIsNull)
                    {
                        _valueIsNull = false;
                        // Example: a picker that was null becomes today's date; one already
                        // holding a date keeps that date and is just re-sent to the elements.
                        _value = DateTime.Now.Date;
                    }
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDatePicker)xe).Value = _value;
                    }
                }
            }
        }
        internal string Format
        {
            get { return _format; }
            // No comparison here: null and repeated values are stored and forwarded to each
            // element every time.
            set
            {
                _format = value;
                foreach (XRibbonElement xe in SyncElements)
                {
                    ((XRibbonDatePicker)xe).Format = value;
                }
            }
        }
        internal bool ShowToday
        {
            get { return _showToday; }
            // Also forwarded on every assignment, even when unchanged.
            set
            {
                _showToday = value;
                foreach (XRibbonElement xe in SyncElements)
                {
                    ((XRibbonDatePicker)xe).ShowToday = value;
                }
            }
        }
        /// <summary>
        /// Each returns the delegate of the event of the same name, null when no handler is
        /// attached.
        /// </summary>
        internal EventHandler GetGotFocusHandler()
        {
            return this.GotFocus;
        }
        internal EventHandler GetLostFocusHandler()
        {
            return this.LostFocus;
        }
        internal KeyEventHandler GetKeyDownHandler()
        {
            return this.KeyDown;
        }
        internal KeyPressEventHandler GetKeyPressHandler()
        {
            return this.KeyPress;
        }
        internal KeyEventHandler GetKeyUpHandler()
        {
            return this.KeyUp;
        }
        internal EventHandler GetTextChangedHandler()
        {
            return this.TextChanged;
        }
        internal EventHandler GetChangeCommittedHandler()
        {
            return this.ChangeCommitted;
        }
        internal EventHandler GetChangeCanceledHandler()
        {
            return this.ChangeCanceled;
        }
        internal EventHandler GetValueChangedHandler()
        {
            return this.ValueChanged;
        }
        internal EventHandler<PrepareDateTimeFormatEventArgs> GetPrepareDateFormatHandler()
        {
            return this.PrepareDateFormat;
        }
        internal EventHandler GetFormatChangedHandler()
        {
            return this.FormatChanged;
        }
    }

    /// <summary>
    /// Base for the drop-down shared items; holds the alignment and key tip that every drop-down
    /// element shares and the DropDown and DropDownClosed events.
    /// </summary>
    internal class SharedDropDown : SharedItem
    {
        public event EventHandler DropDown;
        public event EventHandler DropDownClosed;

        private DropDownAlignment _dropDownAlign;
        private string _keyTip = string.Empty;

        internal SharedDropDown(XRibbonDropDownBase firstElement)
            : base(firstElement)
        {
        }

        /// <summary>
        /// Runs after the derived Append methods have set their own properties, then passes the
        /// element on to SharedItem.
        /// </summary>
        override internal void Append(XRibbonElement newElement)
        {
            XRibbonDropDownBase xd = (XRibbonDropDownBase)newElement;
            xd.DropDownAlign = _dropDownAlign;
            xd.KeyTip = _keyTip;
            base.Append(newElement);
        }

        internal DropDownAlignment DropDownAlign
        {
            get
            {
                return _dropDownAlign;
            }
            set
            {
                if (_dropDownAlign != value)
                {
                    _dropDownAlign = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDropDownBase)xe).DropDownAlign = value;
                    }
                }
            }
        }

        internal string KeyTip
        {
            get
            {
                return _keyTip;
            }
            // Null becomes an empty string and any other text is upper-cased with the current
            // culture before comparing, so "h" and "H" are the same key tip and setting "h" after
            // "H" changes nothing.
            set
            {
                if (value != null)
                {
                    value = value.ToUpper(CultureInfo.CurrentCulture);
                }
                else
                {
                    value = string.Empty;
                }
                if (_keyTip != value)
                {
                    _keyTip = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonDropDownBase)xe).KeyTip = value;
                    }
                }

            }
        }

        /// <summary>
        /// Return the event delegates, null when nothing is subscribed.
        /// </summary>
        internal EventHandler GetDropDownHandler()
        {
            return this.DropDown;
        }
        internal EventHandler GetDropDownClosedHandler()
        {
            return this.DropDownClosed;
        }
    }

    /// <summary>
    /// Combo box shared item for font lists; adds a switch that turns owner drawing on or off for
    /// every item of every element's list.
    /// </summary>
    internal class SharedFontComboBox : SharedComboBox
    {
        internal event EventHandler<ShouldDrawFontEventArgs> ShouldDrawFont;

        private bool _previewFonts = true;

        internal SharedFontComboBox(XRibbonComboBox firstElement) : base(firstElement)
        {
        }

        /// <summary>
        /// Owner drawing is applied first, then the combo box, drop-down and base Append steps run
        /// in that order.
        /// </summary>
        internal override void Append(XRibbonElement newElement)
        {
            UpdateOwnerdraw(newElement);
            base.Append(newElement);
        }

        internal bool PreviewFonts
        {
            get { return _previewFonts; }
            // When the flag changes, each element's items are walked again so all lists agree with
            // the new value.
            set 
            {
                if (_previewFonts != value)
                {
                    _previewFonts = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        UpdateOwnerdraw(xe);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the items of the RibbonComboBox behind the element and sets OwnerDraw on each one
        /// to the current flag. Each item is cast to RibbonButton, and an empty list leaves nothing
        /// to set.
        /// </summary>
        private void UpdateOwnerdraw(XRibbonElement e)
        {
            RibbonItemCollection itemsCollection = ((RibbonComboBox)e.RibbonItem).Items;

            for (int i = 0; i < itemsCollection.Count; i++)
            {
                ((RibbonButton)itemsCollection[i]).OwnerDraw = _previewFonts;
            }
        }

        internal EventHandler<ShouldDrawFontEventArgs> GetShouldDrawFontHandler()
        {
            return ShouldDrawFont;
        }
    }

    /// <summary>
    /// Shared state for synchronized gallery elements. It also owns one optional items panel hosted
    /// in a RibbonControlHost, whose size, view and close events are handled here and forwarded to
    /// every gallery element.
    /// </summary>
    internal class SharedGallery : SharedDropDown
    {
        internal event EventHandler SelectedIndexChanged;
        internal event EventHandler<GalleryEventArgs> HighlightedItemChanged;
        internal event EventHandler<DrawItemEventArgs> DrawItem;
        internal event EventHandler<ElementToolTipEventArgs> ElementToolTipShowing;

        private string _text = string.Empty;
        private string _selectedGroupName = string.Empty;
        private Size _itemSize = RibbonConst.Gallery_DefaultItemSize;
        private Size _itemSpacing = RibbonConst.Gallery_DefaultItemSpacing;
        /// <summary>
        /// Default is 3 visible items; VisibleItems rejects zero or negative values through
        /// Util.ConstraintPositive.
        /// </summary>
        private int _visibleItems = 3;
        private int _minVisibleItems = 0;
        private int _selectedIndex = -1;
        private bool _gripHandleVisible = true;
        private bool _expanded = true;
        private bool _allowGroupFiltering = false;
        private bool _allowZooming = false;
        private bool _showInMore = true;
        private RibbonControlHost _itemsPanel = null;

        internal SharedGallery(XRibbonGallery firstElement)
            : base(firstElement)
        {
        }

        /// <summary>
        /// New galleries get the stored layout, text and flags, and the shared items panel host,
        /// before base registration.
        /// </summary>
        internal override void Append(XRibbonElement newElement)
        {
            XRibbonGallery gallery = (XRibbonGallery)newElement;
            // The stored Expanded flag is written to CanAppearExpanded; the Expanded setter uses
            // the same mapping.
            gallery.CanAppearExpanded = _expanded;
            gallery.Text = _text;
            gallery.ItemSize = _itemSize;
            gallery.ItemSpacing = _itemSpacing;
            gallery.VisibleItems = _visibleItems;
            gallery.GripHandleVisible = _gripHandleVisible;
            gallery.AllowGroupFiltering = _allowGroupFiltering;
            gallery.AllowZooming = _allowZooming;
            gallery.ShowInMore = _showInMore;
            gallery.ItemsPanelHost = _itemsPanel;
            base.Append(newElement);
        }

        /// <summary>
        /// Detaches the shared items panel from the element before the base class removes it, so
        /// the removed gallery keeps no reference to the panel.
        /// </summary>
        internal override void Remove(XRibbonElement element)
        {
            (element as XRibbonGallery).ItemsPanelHost = null;
            base.Remove(element);
        }

        internal bool ShowInMore
        {
            get
            { return _showInMore; }
            set
            {
                if (_showInMore != value)
                {
                    _showInMore = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        // ShowInMore is set through the base element type, so no cast to
                        // XRibbonGallery is needed here.
                        xe.ShowInMore = value;
                    }
                }
            }
        }

        internal string SelectedGroupName
        {
            get
            {
                return _selectedGroupName;
            }
            set
            {
                if (_selectedGroupName != value)
                {
                    _selectedGroupName = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).SelectedGroupName = value;
                    }
                }
            }
        }

        internal bool AllowZooming
        {
            get { return _allowZooming; }
            set
            {
                if (_allowZooming != value)
                {
                    _allowZooming = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).AllowZooming = value;
                    }
                }
            }
        }
        internal bool AllowGroupFiltering
        {
            get { return _allowGroupFiltering; }
            set
            {
                if (_allowGroupFiltering != value)
                {
                    _allowGroupFiltering = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).AllowGroupFiltering = value;
                    }
                }
            }
        }

        internal bool Expanded
        {
            get { return _expanded; }
            set 
            {
                if (_expanded != value)
                {
                    _expanded = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).CanAppearExpanded = value;
                    }
                }
            }
        }
        internal string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).Text = value;
                    }
                }
            }
        }
        internal Size ItemSize
        {
            get
            {
                return _itemSize;
            }
            set
            {
                // All four bounds are checked before the change test: width and height must lie
                // between 1 and 1000.
                if (value.Width < 1)
                {
                    Util.ConstraintGE("RibbonGallery.ItemSize.Width", value.Width, 1);
                }
                if (value.Height < 1)
                {
                    Util.ConstraintGE("RibbonGallery.ItemSize.Height", value.Height, 1);
                }
                if (value.Width > 1000)
                {
                    Util.ConstraintLE("RibbonGallery.ItemSize.Width", value.Width, 1000);
                }
                if (value.Height > 1000)
                {
                    Util.ConstraintLE("RibbonGallery.ItemSize.Height", value.Height, 1000);
                }
                if (_itemSize != value)
                {
                    _itemSize = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).ItemSize = value;
                    }
                }
            }
        }
        internal Size ItemSpacing
        {
            get
            {
                return _itemSpacing;
            }
            set
            {
                // Spacing may be 0, so the lower bound is 0 instead of 1; the upper bound is 1000
                // for both sides.
                if (value.Width < 0)
                {
                    Util.ConstraintGE("RibbonGallery.ItemSpacing.Width", value.Width, 0);
                }
                if (value.Height < 0)
                {
                    Util.ConstraintGE("RibbonGallery.ItemSpacing.Height", value.Height, 0);
                }
                if (value.Width > 1000)
                {
                    Util.ConstraintLE("RibbonGallery.ItemSpacing.Width", value.Width, 1000);
                }
                if (value.Height > 1000)
                {
                    Util.ConstraintLE("RibbonGallery.ItemSpacing.Height", value.Height, 1000);
                }

                if (_itemSpacing != value)
                {
                    _itemSpacing = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).ItemSpacing = value;
                    }
                }
            }
        }
        internal int VisibleItems
        {
            get
            {
                return _visibleItems;
            }
            set
            {
                // Zero and negative counts go to Util.ConstraintPositive; other values are stored
                // and forwarded only when they differ.
                if (value <= 0)
                {
                    Util.ConstraintPositive("RibbonGallery.VisibleItems");
                }
                if (_visibleItems != value)
                {
                    _visibleItems = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).VisibleItems = value;
                    }
                }
            }
        }
        internal int MinVisibleItems
        {
            get { return _minVisibleItems; }
            set
            {
                // The value is compared with 0 and with the current VisibleItems, so VisibleItems
                // should be set first when both change.
                if (value < 0)
                    Util.ConstraintGE("RibbonGallery.MinVisibleItems", value, 0);
                if (value >= this.VisibleItems)
                    Util.ConstraintLE("RibbonGallery.MinVisibleItems", this.VisibleItems - 1, 0);
                if (_minVisibleItems != value)
                {
                    _minVisibleItems = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).MinVisibleItems = value;
                    }
                }
            }
        }
        internal bool GripHandleVisible
        {
            get
            {
                return _gripHandleVisible;
            }
            set
            {
                if (_gripHandleVisible != value)
                {
                    _gripHandleVisible = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
                        ((XRibbonGallery)xe).GripHandleVisible = value;
                    }
                }
            }
        }
        internal int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                // A new index is stored and passed to each element through SetSelectedIndex.
                // Re-assigning the same index instead scrolls the expanded elements back to the
                // selected item.
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    foreach (XRibbonElement xe in SyncElements)
                    {
						((XRibbonGallery)xe).SetSelectedIndex(value);
                    }

                }
                else
                    ScrollToSelectedItem();
            }
        }

        /// <summary>
        /// Only expanded galleries are handled. A gallery whose host control exists and is visible
        /// scrolls at once; otherwise FirstLayout is set to true on it.
        /// </summary>
        internal void ScrollToSelectedItem()
        {
            foreach (XRibbonGallery xe in SyncElements)
            {
                if(xe.IsExpanded)
                {
                    Control hostControl = xe.HostControl;
                    if (hostControl != null && hostControl.Visible)
                    {
                        xe.ScrollToSelectedItem();
                    }
                    else
                    {
                        xe.FirstLayout = true;
                    }
                }
            }
        }

        internal RibbonControlHost ItemsPanel
        {
            get { return _itemsPanel; }
            set
            {
                // Both sides are cast to RibbonItem before comparing. The old panel is unhooked
                // before the field changes because UnhookItemsPanel reads _itemsPanel, and the new
                // one is hooked only after every element has its host.
                if ((RibbonItem)_itemsPanel != (RibbonItem)value)
                {
                    UnhookItemsPanel();
                    _itemsPanel = value;
                    foreach (XRibbonElement e in SyncElements)
                    {
                        ((XRibbonGallery)e).ItemsPanelHost = value;
                    }
                    HookItemsPanel();
                }
            }
        }

        private void UnhookItemsPanel()
        {
            // Nothing is unhooked when there is no panel or its control does not implement
            // IGalleryItemsPanel; HookItemsPanel uses the same test.
            IGalleryItemsPanel itemsPanel = _itemsPanel?.Control as IGalleryItemsPanel;
            if (itemsPanel != null)
            {
                itemsPanel.DropDownClosed -= GalleryItemsPanel_DropDownClosed;
                itemsPanel.SelectedViewChanged -= GalleryItemsPanel_SelectedViewChanged;
                itemsPanel.SizeChanged -= GalleryItemsPanel_SizeChanged;
            }
        }

        private void HookItemsPanel()
        {
            IGalleryItemsPanel itemsPanel = _itemsPanel?.Control as IGalleryItemsPanel;
            if (itemsPanel != null)
            {
                itemsPanel.DropDownClosed += GalleryItemsPanel_DropDownClosed;
                itemsPanel.SelectedViewChanged += GalleryItemsPanel_SelectedViewChanged;
                itemsPanel.SizeChanged += GalleryItemsPanel_SizeChanged;
            }
        }
        
        /// <summary>
        /// Copies the shared panel control's size onto each element's items panel host control,
        /// then has that gallery recompute its item size.
        /// </summary>
        private void GalleryItemsPanel_SizeChanged(object sender, EventArgs e)
        {
            if (sender is IGalleryItemsPanel)
            {
                // Guards against the panel having been removed or having no control when the event
                // arrives.
                if (_itemsPanel?.Control != null)
                {
                    foreach (XRibbonGallery xi in SyncElements)
                    {
                        xi.ItemsPanelHost.Control.Size = _itemsPanel.Control.Size;
                        xi.AdjustItemSize();
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls every gallery to the view rectangle in the event and gives each the panel's
        /// focused item, read once per element.
        /// </summary>
        private void GalleryItemsPanel_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            IGalleryItemsPanel itemsPanel = sender as IGalleryItemsPanel;
            if (itemsPanel != null)
            {
                foreach (XRibbonGallery xi in SyncElements)
                {
                    xi.ScrollToRect(e.SelectedView);
                    xi.FocusedItem = itemsPanel.GetFocusedItem();
                }
            }
        }

        /// <summary>
        /// Closing the panel's drop-down clears IsDroppedDown on every gallery, not just the one
        /// that opened it.
        /// </summary>
        private void GalleryItemsPanel_DropDownClosed(object sender, EventArgs e)
        {
            foreach (XRibbonElement xi in SyncElements)
            {
                ((XRibbonGallery)xi).IsDroppedDown = false;
            }
        }

        /// <summary>
        /// These return the gallery event delegates, each null when no handler is attached.
        /// </summary>
        internal EventHandler GetSelectedIndexChangedHandler()
        {
            return this.SelectedIndexChanged;
        }

        internal EventHandler<GalleryEventArgs> GetHighlightedItemChangedHandler()
        {
            return this.HighlightedItemChanged;
        }

        internal EventHandler<DrawItemEventArgs> GetDrawItemHandler()
        {
            return this.DrawItem;
        }

        internal EventHandler<ElementToolTipEventArgs> GetElementToolTipShowingHandler()
        {
            return this.ElementToolTipShowing;
        }
    }
}
