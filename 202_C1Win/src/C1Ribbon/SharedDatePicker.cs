/*
 * Keeps one date value and one set of display settings for a group of linked ribbon date picker
 * elements. The value is held as a date plus the _valueIsNull flag. The constructor and Append
 * push both together through UpdateValue, inside a raised TextUpdating flag on the element.
 * Setters store a value and forward it to every element in SyncElements. SetInnerText copies typed
 * text between elements, ResetValue asks every element to reset, and the events reach the elements
 * through getter methods.
 */
namespace C1.Win.C1Ribbon
{
    using System;
    using System.Windows.Forms;

    internal class SharedDatePicker : SharedDropDown
    {
        private string _label = string.Empty;
        private int _labelWidth = -1;
        private int _textAreaWidth = (80);
        private string _cueBanner = string.Empty;
        /// <summary>
        /// This starts at Util.GetMinDate, but the constructor replaces it with today's date. The
        /// group still begins null, through _valueIsNull.
        /// </summary>
        private DateTime _value = Util.GetMinDate();
        private bool _valueIsNull = true;
        private string _format = string.Empty;
        private int _gapBeforeTextArea = 0;
        private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
        private ContextMenuStrip _contextMenuStrip;
        private bool _readOnly = false;
        private bool _showToday = true;

        internal SharedDatePicker(XRibbonDatePicker firstElement)
            : base(firstElement)
        {
            // Today's date with the time cut off is stored, so a later switch out of the null
            // state has a date ready, even though _valueIsNull stays true here.
            _value = DateTime.Now.Date;

            // TextUpdating is raised only around UpdateValue and dropped straight after; Append
            // uses the same pairing.
            firstElement.TextUpdating = true;
            firstElement.UpdateValue(_value, _valueIsNull);
            firstElement.TextUpdating = false;
        }

        internal override void Append(XRibbonElement newElement)
        {
            XRibbonDatePicker item = (XRibbonDatePicker)newElement;
            item.Label = this._label;
            // Only positive widths go through Util.Scale; -1 is passed on as it is.
            item.LabelWidth = _labelWidth > 0 ? Util.Scale(_labelWidth) : _labelWidth;
            item.GapBeforeTextArea = _gapBeforeTextArea;
            item.TextAreaWidth = _textAreaWidth;
            item.CueBanner = _cueBanner;
            item.TextAlign = _textAlign;
            item.TextBox.ContextMenuStrip = _contextMenuStrip;
            item.ReadOnly = _readOnly;
            // The value is applied inside the TextUpdating pair and before Format and ShowToday
            // are set.
            item.TextUpdating = true;
            item.UpdateValue(_value, _valueIsNull);
            item.TextUpdating = false;
            item.Format = _format;
            item.ShowToday = _showToday;
            base.Append(item);
        }

        internal string Label
        {
            get { return _label; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (_label != value)
                {
                    _label = value;
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.Label = value;
                }
            }
        }

        internal int LabelWidth
        {
            get { return _labelWidth; }
            set
            {
                // Negative widths collapse to -1, the no-width marker. Positive widths reach the
                // elements through Util.Scale, while the field keeps the unscaled figure.
                if (value < 0)
                    value = -1;
                if (_labelWidth != value)
                {
                    _labelWidth = value;
                    if (value > 0)
                        value = Util.Scale(value);
                    foreach (var e in SyncElements)
                        ((XRibbonDatePicker)e).LabelWidth = value;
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
                    // The allowed range is 0 to 80. Values outside it are passed to the constraint
                    // helpers before being stored.
                    if (value < 0)
                        Util.ConstraintGE("RibbonDatePicker.GapBeforeTextArea", value, 0);
                    if (value > (80))
                        Util.ConstraintLE("RibbonDatePicker.GapBeforeTextArea", value, (80));

                    _gapBeforeTextArea = value;
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.GapBeforeTextArea = value;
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
                        Util.ConstraintGE("RibbonDatePicker.TextAreaWidth", value, 1);
                    if (value > 2000)
                        Util.ConstraintLE("RibbonDatePicker.TextAreaWidth", value, 2000);

                    _textAreaWidth = value;
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.TextAreaWidth = value;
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
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.CueBanner = value;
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
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.TextAlign = value;
                }
            }
        }

        internal ContextMenuStrip ContextMenuStrip
        {
            get { return _contextMenuStrip; }
            set
            {
                if (!ReferenceEquals(_contextMenuStrip, value))
                {
                    _contextMenuStrip = value;
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.TextBox.ContextMenuStrip = value;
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
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.ReadOnly = value;
                }
            }
        }

        /// <summary>
        /// Copies the text typed into xPicker onto the text box of every other element. Each
        /// target's InternalTextChange flag is raised during the write and then restored to its
        /// earlier value rather than cleared, so a flag that was already true stays true.
        /// </summary>
        internal void SetInnerText(XRibbonDatePicker xPicker)
        {
            string newText = xPicker.TextBox.Text;
            foreach (XRibbonDatePicker e in SyncElements)
            {
                if (!ReferenceEquals(e, xPicker))
                {
                    bool save = e.InternalTextChange;
                    e.InternalTextChange = true;
                    e.TextBox.Text = newText;
                    e.InternalTextChange = save;
                }
            }
        }

        internal DateTime Value
        {
            get { return _value; }
            // Any assignment, even of the same date, clears the null state and rewrites every
            // element.
            set
            {
                _valueIsNull = false;
                _value = value;
                foreach (XRibbonDatePicker e in SyncElements)
                    e.Value = value;
            }
        }

        /// <summary>
        /// Every element is asked to reset, with no early stop. The result is true if at least one
        /// of them returned true, and false when there are no elements. The shared _value and
        /// _valueIsNull are not changed here.
        /// </summary>
        internal bool ResetValue()
        {
            bool ret = false;

            foreach (XRibbonDatePicker e in SyncElements)
                ret |= e.ResetValue();
            return ret;
        }

        internal bool ValueIsNull
        {
            get { return _valueIsNull; }
            set
            {
                // Setting true only marks the group null; _value keeps the last date.
                if (value)
                {
                    _valueIsNull = true;
                    foreach (XRibbonDatePicker e in SyncElements)
                        e.ValueIsNull = true;
                }
                else
                {
                    // Leaving the null state loads today's date; otherwise the stored date is
                    // kept. For example, with _valueIsNull true, setting false gives
                    // DateTime.Now.Date. With _valueIsNull already false, setting false re-sends
                    // the current _value to every element.
                    if (_valueIsNull)
                    {
                        _valueIsNull = false;
                        _value = DateTime.Now.Date;
                    }

                    foreach (XRibbonDatePicker e in SyncElements)
                        e.Value = _value;
                }
            }
        }

        internal string Format
        {
            get { return _format; }
            set
            {
                // There is no equality check and no null replacement, so each assignment goes
                // straight to every element.
                _format = value;
                foreach (XRibbonDatePicker e in SyncElements)
                    e.Format = value;
            }
        }

        internal bool ShowToday
        {
            get { return _showToday; }
            set
            {
                _showToday = value;
                foreach (XRibbonDatePicker e in SyncElements)
                    e.ShowToday = value;
            }
        }

        /// <summary>
        /// Each event is handed to the elements through its getter, which returns null when nothing
        /// is subscribed.
        /// </summary>
        internal event EventHandler GotFocus;

        internal EventHandler GetGotFocusHandler()
        {
            return GotFocus;
        }

        internal event EventHandler LostFocus;

        internal EventHandler GetLostFocusHandler()
        {
            return LostFocus;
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

        internal event EventHandler ValueChanged;

        internal EventHandler GetValueChangedHandler()
        {
            return ValueChanged;
        }

        internal event PrepareDateTimeFormatEventHandler PrepareDateFormat;

        internal PrepareDateTimeFormatEventHandler GetPrepareDateFormatHandler()
        {
            return PrepareDateFormat;
        }

        internal event EventHandler FormatChanged;

        internal EventHandler GetFormatChangedHandler()
        {
            return FormatChanged;
        }

    }
}
