/*
 * Holds the shared state of a group of linked ribbon combo box elements so they show the same
 * label, text, layout and editing options. Append copies every stored setting onto a new element
 * before it joins through the base class. Each setter stores its value and pushes it to
 * SyncElements, mostly only when the value differs. Highlight and selection changes flow the other
 * way: one element reports its new index, and UpdateHighlightedIndex or UpdateSelectedIndex
 * forwards it to every other element. The events reach the elements through getter methods that
 * return the current delegate.
 */
namespace C1.Win.C1Ribbon
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal class SharedComboBox : SharedDropDown
    {
        private string _label = string.Empty;
        private string _text = string.Empty;
        /// <summary>
        /// The value -1 means no explicit label width. Positive widths are kept unscaled here and
        /// passed through Util.Scale when applied to elements.
        /// </summary>
        private int _labelWidth = -1;
        private int _textAreaWidth = 80;
        private string _cueBanner = string.Empty;
        private int _maxLength = 250;
        private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
        RibbonComboBoxStyle _dropDownStyle;
        ContextMenuStrip _contextMenuStrip;
        private bool _readOnly = false;
        int _maxDropDownItems = 8;
        ComboBoxAutoCompleteMode _autoCompleteMode = ComboBoxAutoCompleteMode.Append;
        int _selectedIndex = -1;
        private bool _gripHandleVisible = false;
        private int _gapBeforeTextArea = 0;

        internal SharedComboBox(XRibbonComboBox firstElement)
            : base(firstElement)
        {
        }

        internal override void Append(XRibbonElement newElement)
        {
            XRibbonComboBox item = (XRibbonComboBox)newElement;

            item.Label = _label;
            item.SetTextInternally(_text);
            item.TextAlign = _textAlign;
            item.DropDownStyle = _dropDownStyle;
            item.AutoCompleteMode = _autoCompleteMode;
            // Only positive widths are scaled, and -1 is passed on unchanged. For example, a
            // stored 60 reaches the element as Util.Scale(60), while the field keeps 60 so the
            // getter returns the unscaled figure.
            item.LabelWidth = _labelWidth > 0 ? Util.Scale(_labelWidth) : _labelWidth;
            item.GapBeforeTextArea = _gapBeforeTextArea;
            item.TextAreaWidth = _textAreaWidth;
            item.CueBanner = _cueBanner;
            item.TextBox.MaxLength = _maxLength;
            item.TextBox.ContextMenuStrip = _contextMenuStrip;
            item.ReadOnly = _readOnly;
            item.MaxDropDownItems = _maxDropDownItems;
            item.GripHandleVisible = _gripHandleVisible;
            base.Append(newElement);
        }

        internal string Label
        {
            get { return _label; }
            set
            {
                // Null is turned into an empty string, so the field never holds null and the
                // comparison below compares real text.
                if (value == null)
                    value = string.Empty;
                if (_label != value)
                {
                    _label = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).Label = value;
                }
            }
        }

        internal string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                // Unlike Label, null is not replaced here, so a null text is stored and passed to
                // SetTextInternally as it is.
                if (_text != value)
                {
                    _text = value;
                    foreach (var e in this.SyncElements)
                    {
                        ((XRibbonComboBox)e).SetTextInternally(value);
                    }
                }
            }
        }

        internal HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).TextAlign = value;
                }
            }
        }

        internal RibbonComboBoxStyle DropDownStyle
        {
            get { return _dropDownStyle; }
            set
            {
                if (_dropDownStyle != value)
                {
                    _dropDownStyle = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).DropDownStyle = value;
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
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).AutoCompleteMode = value;
                }
            }
        }

        internal int LabelWidth
        {
            get { return _labelWidth; }
            set
            {
                // Every negative width collapses to -1. So -5 and -1 count as the same value, and
                // setting one after the other changes nothing.
                if (value < 0)
                    value = -1;
                if (_labelWidth != value)
                {
                    _labelWidth = value;
                    // The field keeps the unscaled width, while the elements receive the scaled
                    // one.
                    if (value > 0)
                        value = Util.Scale(value);
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).LabelWidth = value;
                }
            }
        }

        internal int GapBeforeTextArea
        {
            get { return _gapBeforeTextArea; }
            set
            {
                if (_gapBeforeTextArea != value)
                {
                    // The allowed range is 0 to 80. Values outside it are passed to
                    // Util.ConstraintGE or Util.ConstraintLE before the assignment below.
                    if (value < 0)
                        Util.ConstraintGE("RibbonComboBox.GapBeforeTextArea", value, 0);
                    if (value > 80)
                        Util.ConstraintLE("RibbonComboBox.GapBeforeTextArea", value, 80);

                    _gapBeforeTextArea = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).GapBeforeTextArea = value;
                }
            }
        }

        internal int TextAreaWidth
        {
            get { return _textAreaWidth; }
            set
            {
                if (_textAreaWidth != value)
                {
                    // The allowed range is 1 to 2000, checked the same way as GapBeforeTextArea.
                    if (value < 1)
                        Util.ConstraintGE("RibbonComboBox.TextAreaWidth", value, 1);
                    if (value > 2000)
                        Util.ConstraintLE("RibbonComboBox.TextAreaWidth", value, 2000);

                    _textAreaWidth = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).TextAreaWidth = value;
                }
            }
        }

        internal string CueBanner
        {
            get { return _cueBanner; }

            set
            {
                if (value == null)
                    value = string.Empty;
                if (_cueBanner != value)
                {
                    _cueBanner = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).CueBanner = value;
                }
            }
        }

        internal int MaxLength
        {
            get { return _maxLength; }
            set
            {
                if (_maxLength != value)
                {
                    _maxLength = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).TextBox.MaxLength = value;
                }
            }
        }

        internal ContextMenuStrip ContextMenuStrip
        {
            get { return _contextMenuStrip; }
            set
            {
                // Menus are compared by reference, so any different instance replaces the old one
                // on every element's text box.
                if (!ReferenceEquals(_contextMenuStrip, value))
                {
                    _contextMenuStrip = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).TextBox.ContextMenuStrip = value;
                }
            }
        }

        internal bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).ReadOnly = value;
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
                // Negative counts are clamped to 0, so -3 is stored and sent to the elements as 0.
                if (value < 0)
                    value = 0;
                if (_maxDropDownItems != value)
                {
                    _maxDropDownItems = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).MaxDropDownItems = value;
                }
            }
        }

        /// <summary>
        /// Forwards the index to every element except source, the element that reported the change,
        /// so the reporting element is not written back to.
        /// </summary>
        internal void UpdateHighlightedIndex(int index, XRibbonComboBox source)
        {
            foreach (XRibbonComboBox e in SyncElements)
            {
                if (!ReferenceEquals(e, source))
                {
                    e.SetHighlightedIndex(index);
                }
            }
        }

        /// <summary>
        /// The setter only stores the value and reaches no element. Pushing a selection to the
        /// elements goes through UpdateSelectedIndex instead.
        /// </summary>
        internal int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        internal void UpdateSelectedIndex(int index, XRibbonComboBox source)
        {
            foreach (XRibbonComboBox e in SyncElements)
            {
                if (!ReferenceEquals(e, source))
                {
                    e.SetSelectedIndex(index);
                }
            }
        }

        internal bool GripHandleVisible
        {
            get { return _gripHandleVisible; }
            set
            {
                if (_gripHandleVisible != value)
                {
                    _gripHandleVisible = value;
                    foreach (var e in SyncElements)
                        ((XRibbonComboBox)e).GripHandleVisible = value;
                }
            }
        }

        /// <summary>
        /// Each event here is raised by way of its getter, which returns the delegate. As with any
        /// field-like event, that delegate is null when nothing is subscribed.
        /// </summary>
        internal event EventHandler SelectedIndexChanged;

        internal EventHandler GetSelectedIndexChangedHandler()
        {
            return SelectedIndexChanged;
        }

        internal event EventHandler HighlightedIndexChanged;

        internal EventHandler GetHighlightedIndexChangedHandler()
        {
            return HighlightedIndexChanged;
        }

        internal event EventHandler GotFocus;

        internal EventHandler GetGotFocusHandler()
        {
            return this.GotFocus;
        }

        internal event EventHandler LostFocus;

        internal EventHandler GetLostFocusHandler()
        {
            return this.LostFocus;
        }

        internal event KeyEventHandler KeyDown;

        internal KeyEventHandler GetKeyDownHandler()
        {
            return KeyDown;
        }

        internal event KeyPressEventHandler KeyPress;

        internal KeyPressEventHandler GetKeyPressHandler()
        {
            return KeyPress;
        }

        internal event KeyEventHandler KeyUp;

        internal KeyEventHandler GetKeyUpHandler()
        {
            return KeyUp;
        }

        internal event EventHandler TextChanged;

        internal EventHandler GetTextChangedHandler()
        {
            return TextChanged;
        }

        internal event EventHandler ChangeCommitted;

        internal EventHandler GetChangeCommittedHandler()
        {
            return ChangeCommitted;
        }


        internal event EventHandler ChangeCanceled;

        internal EventHandler GetChangeCanceledHandler()
        {
            return ChangeCanceled;
        }
    }
}
