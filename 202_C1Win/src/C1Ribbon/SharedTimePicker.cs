/*
 * Keeps one set of time picker settings, one current value with a separate null flag, and the
 * event subscribers for a group of XRibbonTimePicker elements, and pushes changes to each element
 * in SyncElements. The constructor and Append load the value into an element through UpdateValue
 * while TextUpdating is raised, then lower the flag. Layout and text setters push only on change,
 * while Value, Format and the spin settings push on every assignment. SetInnerText mirrors raw
 * typed text from one picker to the rest under InternalTextChange. ResetValue and ValueIsNull
 * coordinate the null state across elements.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Every sync element is cast to XRibbonTimePicker, so only time-picker elements may share one
    /// instance.
    /// </summary>
    internal class SharedTimePicker : SharedItem
    {
        #region Fields

        #region Events
        internal event EventHandler GotFocus;
        internal event EventHandler LostFocus;
        internal event KeyEventHandler KeyDown;
        internal event KeyPressEventHandler KeyPress;
        internal event KeyEventHandler KeyUp;
        internal event EventHandler TextChanged;
        internal event EventHandler ChangeCommitted;
        internal event EventHandler ChangeCanceled;
        internal event EventHandler ValueChanged;
        internal event PrepareDateTimeFormatEventHandler PrepareTimeFormat;
        internal event EventHandler FormatChanged;
        internal event SpinButtonClickEventHandler SpinButtonClick;
        #endregion

        #region Private Fields
        private string _label = string.Empty;
        private string _keyTip = string.Empty;
        private int _labelWidth = -1;
        /// <summary>
        /// Defaults are 70 for the text area (80 in the text box), and 500 and 150 for the spin
        /// delay and interval; all are copied to joining elements in Append.
        /// </summary>
        private int _textAreaWidth = 70;
        private string _cueBanner = string.Empty;
        private int _gapBeforeTextArea;
        private HorizontalAlignment _textAlign;
        private ContextMenuStrip _contextMenuStrip;
        private bool _readOnly;
        /// <summary>
        /// Starts true, so a new picker has no value even though _value holds a time. The
        /// constructor and Append hand _value and this flag to UpdateValue together.
        /// </summary>
        private bool _valueIsNull = true;
        private DateTime _value;
        private string _format = string.Empty;
        private int _spinButtonPressDelay = 500;
        private int _spinButtonPressInterval = 150;
        #endregion

        #endregion Fields


        #region Constructors
        internal SharedTimePicker(XRibbonTimePicker firstElement)
            : base(firstElement)
        {
            // The first element gets the same starting time as later ones, marked null because
            // _valueIsNull is still true.
            _value = Util.TimeAsDateTime;
            firstElement.TextUpdating = true; //It prevents setting value into the textbox
            firstElement.UpdateValue(_value, _valueIsNull);
            // TextUpdating must be lowered again after the call; Append uses the same bracket for
            // every joining element.
            firstElement.TextUpdating = false;
        }
        #endregion

        #region Appending of Elements

        #region Overridden Method
        internal override void Append(XRibbonElement newElement)
        {
            XRibbonTimePicker xElement = (XRibbonTimePicker)newElement;
            xElement.Label = _label;
            // Only positive widths are scaled, matching what LabelWidth pushes.
            xElement.LabelWidth = _labelWidth <= 0 ? _labelWidth : Util.Scale(_labelWidth);
            xElement.KeyTip = _keyTip;
            xElement.GapBeforeTextArea = _gapBeforeTextArea;
            xElement.TextAreaWidth = _textAreaWidth;
            xElement.CueBanner = _cueBanner;
            xElement.TextAlign = _textAlign;
            xElement.TextBox.ContextMenuStrip = _contextMenuStrip;
            xElement.ReadOnly = _readOnly;
            // The value is loaded while TextUpdating is raised, and Format is assigned only after
            // the flag is lowered again.
            xElement.TextUpdating = true;
            xElement.UpdateValue(_value, _valueIsNull);
            xElement.TextUpdating = false;
            xElement.Format = _format;
            xElement.SpinButtonPressDelay = _spinButtonPressDelay;
            xElement.SpinButtonPressInterval = _spinButtonPressInterval;
            base.Append(xElement);
        }
        #endregion
        #endregion

        #region Properties

        #region General Properties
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
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.Label = value;
                }
            }
        }

        internal int LabelWidth
        {
            get { return _labelWidth; }
            set
            {
                // Any negative width collapses to -1; the stored value stays unscaled and only the
                // pushed copy is scaled.
                if (value < 0)
                    value = -1;
                if (_labelWidth != value)
                {
                    _labelWidth = value;
                    if (value > 0)
                        value = Util.Scale(value);
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.LabelWidth = value;
                }
            }
        }

        internal string KeyTip
        {
            get { return _keyTip; }
            set
            {
                // Upper-cased with the current culture before comparing; null becomes empty.
                value = value != null ? value.ToUpper(System.Globalization.CultureInfo.CurrentCulture) : string.Empty;
                if (_keyTip != value)
                {
                    _keyTip = value;
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.KeyTip = value;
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
                    // Same 0 to 80 check as the text box, reported under the time picker's own
                    // property name.
                    const int minValue = 0;
                    const int maxValue = 80;
                    const string argumentName = "RibbonTimePicker.GapBeforeTextArea";
                    if (value < minValue)
                        Util.ConstraintGE(argumentName, value, minValue);
                    if (value > maxValue)
                        Util.ConstraintLE(argumentName, value, maxValue);
                    _gapBeforeTextArea = value;
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.GapBeforeTextArea = value;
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
                    // Range 1 to 2000, again checked only when the value changes.
                    const int minValue = 1;
                    const int maxValue = 2000;
                    const string argumentName = "RibbonTimePicker.TextAreaWidth";
                    if (value < minValue)
                        Util.ConstraintGE(argumentName, value, minValue);
                    if (value > maxValue)
                        Util.ConstraintLE(argumentName, value, maxValue);
                    _textAreaWidth = value;
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.TextAreaWidth = value;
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
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.CueBanner = value;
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
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.TextAlign = value;
                }
            }
        }

        internal ContextMenuStrip ContextMenuStrip
        {
            get { return _contextMenuStrip; }
            set
            {
                if (_contextMenuStrip != value)
                {
                    _contextMenuStrip = value;
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.TextBox.ContextMenuStrip = value;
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
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.ReadOnly = value;
                }
            }
        }               

        /// <summary>
        /// Copies the text now in xPicker's TextBox into every other element's TextBox. Each write
        /// runs with InternalTextChange set to true, and the earlier flag is restored rather than
        /// cleared, so a flag that was already true stays true. The shared _value is not changed
        /// here.
        /// </summary>
        internal void SetInnerText(XRibbonTimePicker xPicker)
        {
            string text = xPicker.TextBox.Text;
            foreach (XRibbonTimePicker xElement in SyncElements)
                if (xElement != xPicker)
                {
                    bool oldVal = xElement.InternalTextChange;
                    xElement.InternalTextChange = true;
                    xElement.TextBox.Text = text;
                    xElement.InternalTextChange = oldVal;
                }
        }
        #endregion

        #region Value Properties
        internal DateTime Value
        {
            get { return _value; }
            set
            {
                // Every assignment marks the value as present and pushes it, even when it equals
                // the stored one.
                _valueIsNull = false;
                _value = value;
                foreach (XRibbonTimePicker xElement in SyncElements)
                    xElement.Value = value;
            }
        }

        /// <summary>
        /// Asks each element to reset and returns true if any reported true. |= evaluates every
        /// element, so none is skipped after a true result, and with no elements the result is
        /// false. The shared _value and _valueIsNull are left unchanged.
        /// </summary>
        internal bool ResetValue()
        {
            bool result = false;
            foreach (XRibbonTimePicker xElement in SyncElements)
                result |= xElement.ResetValue();
            return result;
        }

        internal bool ValueIsNull
        {
            get { return _valueIsNull; }
            set
            {
                if (value)
                {
                    // Marking the value null keeps _value stored, but it does not come back:
                    // leaving the null state below replaces it.
                    _valueIsNull = true;
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.ValueIsNull = true;
                }
                else
                {
                    // A fresh time from Util.TimeAsDateTime is taken only when leaving the null
                    // state. If the value was already present, _value is kept and still pushed to
                    // every element.
                    if (_valueIsNull)
                    {
                        _valueIsNull = false;
                        _value = Util.TimeAsDateTime;
                    }
                    foreach (XRibbonTimePicker xElement in SyncElements)
                        xElement.Value = _value;
                }
            }
        }
        #endregion

        #region Format Properties
        internal string Format
        {
            get { return _format; }
            set
            {
                // No comparison or null check: each assignment is pushed even when unchanged.
                _format = value;
                foreach (XRibbonTimePicker xElement in SyncElements)
                    xElement.Format = value;
            }
        }
        #endregion

        #region SpinButton Properties
        internal int SpinButtonPressDelay
        {
            get { return _spinButtonPressDelay; }
            set
            {
                // Stored and pushed without a range check or comparison, as is
                // SpinButtonPressInterval.
                _spinButtonPressDelay = value;
                foreach (XRibbonTimePicker xElement in SyncElements)
                    xElement.SpinButtonPressDelay = value;
            }
        }

        internal int SpinButtonPressInterval
        {
            get { return _spinButtonPressInterval; }
            set
            {
                _spinButtonPressInterval = value;
                foreach (XRibbonTimePicker xElement in SyncElements)
                    xElement.SpinButtonPressInterval = value;
            }
        }
        #endregion
        #endregion

        #region Event Handlers
        /// <summary>
        /// Each getter returns the shared delegate for its event, or null when it has no
        /// subscribers, so the caller must check before invoking.
        /// </summary>
        internal EventHandler GetGotFocusHandler()
        {
            return GotFocus;
        }

        internal EventHandler GetLostFocusHandler()
        {
            return LostFocus;
        }

        internal KeyEventHandler GetKeyDownHandler()
        {
            return KeyDown;
        }

        internal KeyPressEventHandler GetKeyPressHandler()
        {
            return KeyPress;
        }

        internal KeyEventHandler GetKeyUpHandler()
        {
            return KeyUp;
        }

        internal EventHandler GetTextChangedHandler()
        {
            return TextChanged;
        }

        internal EventHandler GetChangeCommittedHandler()
        {
            return ChangeCommitted;
        }

        internal EventHandler GetChangeCanceledHandler()
        {
            return ChangeCanceled;
        }

        internal EventHandler GetValueChangedHandler()
        {
            return ValueChanged;
        }

        internal PrepareDateTimeFormatEventHandler GetPrepareTimeFormatHandler()
        {
            return PrepareTimeFormat;
        }

        internal EventHandler GetFormatChangedHandler()
        {
            return FormatChanged;
        }

        internal SpinButtonClickEventHandler GetSpinButtonClickHandler()
        {
            return SpinButtonClick;
        }
        #endregion
    }
}
