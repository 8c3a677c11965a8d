/*
 * Holds one copy of the text box settings and event subscribers for a group of XRibbonTextBox
 * elements, and mirrors every change to each element in SyncElements. Setters normalize the value
 * (null to empty, key tips to upper case, negative label widths to -1) or check its range, then
 * push it only when it differs from the stored one. Append copies all stored values onto a joining
 * element before calling base.Append. Text typed into one element reaches the others through
 * SetText, which skips the source element. The Get...Handler methods expose the shared event
 * delegates.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Every sync element is cast to XRibbonTextBox, so only text-box elements may share one
    /// instance.
    /// </summary>
    internal class SharedTextBox : SharedItem
    {
        #region Fields

        #region Events
        internal event EventHandler GotFocus;
        internal event EventHandler LostFocus;
        internal event KeyEventHandler KeyDown;
        internal event KeyPressEventHandler KeyPress;
        internal event KeyEventHandler KeyUp;
        internal event EventHandler TextChanged;
        internal event System.EventHandler ChangeCommitted;
        internal event System.EventHandler ChangeCanceled;
        #endregion

        #region Private Fields
        private string _label = string.Empty;
        private string _keyTip = string.Empty;
        private string _text = string.Empty;
        private HorizontalAlignment _textAlign;
        /// <summary>
        /// -1 is what any negative label width is turned into; it and 0 are passed to elements
        /// without scaling.
        /// </summary>
        private int _labelWidth = -1;
        /// <summary>
        /// These defaults, 80 for the text area and 250 for MaxLength, are what joining elements
        /// receive until changed.
        /// </summary>
        private int _textAreaWidth = 80;
        private string _cueBanner = string.Empty;
        private int _maxLength = 250;
        /// <summary>
        /// '\0' leaves typed characters visible until a mask character is set.
        /// </summary>
        private char _passwordChar = '\0';
        private bool _useSystemPasswordChar;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private bool _readOnly;
        private int _gapBeforeTextArea;
        #endregion

        #endregion Fields

        internal SharedTextBox(XRibbonTextBox firstElement)
            : base(firstElement)
        {
        }

        #region Appending of Elements

        #region Overridden Method
        internal override void Append(XRibbonElement newElement)
        {
            XRibbonTextBox xElement = (XRibbonTextBox)newElement;
            xElement.Label = _label;
            xElement.KeyTip = _keyTip;
            // Uses SetTextInternally, the same call the Text setter makes for existing elements,
            // rather than assigning a Text property.
            xElement.SetTextInternally(_text);
            xElement.TextAlign = _textAlign;
            // Only positive widths go through Util.Scale; -1 and 0 are passed as is, matching what
            // LabelWidth pushes to existing elements.
            xElement.LabelWidth = _labelWidth <= 0 ? _labelWidth : Util.Scale(_labelWidth);
            xElement.GapBeforeTextArea = _gapBeforeTextArea;
            xElement.TextAreaWidth = _textAreaWidth;
            xElement.CueBanner = _cueBanner;
            // MaxLength, the password settings and the context menu belong to the inner TextBox
            // control rather than to the ribbon element.
            xElement.TextBox.MaxLength = _maxLength;
            xElement.TextBox.PasswordChar = _passwordChar;
            xElement.TextBox.UseSystemPasswordChar = _useSystemPasswordChar;
            xElement.TextBox.ContextMenuStrip = _contextMenuStrip;
            xElement.ReadOnly = _readOnly;
            base.Append(newElement);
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
                // A null label is stored and pushed as an empty string, so the getter never
                // returns null.
                if (value == null)
                    value = string.Empty;
                if (_label != value)
                {
                    _label = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.Label = value;
                }
            }
        }

        internal string KeyTip
        {
            get { return _keyTip; }
            set
            {
                // Key tips are upper-cased with the current culture before comparing, e.g. "fs"
                // becomes "FS", so setting "fs" while "FS" is stored changes nothing; null becomes
                // empty.
                value = value != null ? value.ToUpper(System.Globalization.CultureInfo.CurrentCulture) : string.Empty;
                if (_keyTip != value)
                {
                    _keyTip = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.KeyTip = value;
                }
            }
        }

        internal string Text
        {
            get { return _text; }
            set
            {
                // Pushed to every element, including one the user may be typing in; SetText below
                // is the variant that skips a source element.
                if (_text != value)
                {
                    _text = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.SetTextInternally(value);
                }
            }
        }
        /// <summary>
        /// Stores text that came from textBox and copies it to every other element, leaving textBox
        /// alone since it already shows the text. No comparison is made, so each call rewrites all
        /// the other elements.
        /// </summary>
        internal void SetText(string text, XRibbonTextBox textBox)
        {
            _text = text;
            foreach (XRibbonTextBox xElement in SyncElements)
                if (xElement != textBox)
                    xElement.SetTextInternally(text);
        }
        internal HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.TextAlign = value;
                }
            }
        }

        internal int LabelWidth
        {
            get { return _labelWidth; }
            set
            {
                // Any negative width collapses to -1, e.g. -5 is stored as -1. The unscaled value
                // is stored so the getter returns what was set; only the copy sent to elements is
                // scaled.
                if (value < 0)
                    value = -1;
                if (_labelWidth != value)
                {
                    _labelWidth = value;
                    if (value > 0)
                        value = Util.Scale(value);
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.LabelWidth = value;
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
                    // The range 0 to 80 is checked only when the value changes. A value outside it
                    // is handed to Util.ConstraintGE or ConstraintLE with the property name, and
                    // it is stored and pushed only if that call returns.
                    const int minValue = 0;
                    const int maxValue = 80;
                    const string argumentName = "RibbonTextBox.GapBeforeTextArea";
                    if (value < minValue)
                        Util.ConstraintGE(argumentName, value, minValue);
                    if (value > maxValue)
                        Util.ConstraintLE(argumentName, value, maxValue);
                    _gapBeforeTextArea = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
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
                    // Same pattern with a range of 1 to 2000, so zero is out of range here
                    // although it is allowed for the gap.
                    const int minValue = 1;
                    const int maxValue = 2000;
                    const string argumentName = "RibbonTextBox.TextAreaWidth";
                    if (value < minValue)
                        Util.ConstraintGE(argumentName, value, minValue);
                    if (value > maxValue)
                        Util.ConstraintLE(argumentName, value, maxValue);
                    _textAreaWidth = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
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
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.CueBanner = value;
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
                    // No range check: the value goes straight to each inner TextBox's MaxLength.
                    _maxLength = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.TextBox.MaxLength = value;
                }
            }
        }

        internal char PasswordChar
        {
            get { return _passwordChar; }
            set
            {
                if (_passwordChar != value)
                {
                    _passwordChar = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.TextBox.PasswordChar = value;
                }
            }
        }

        internal bool UseSystemPasswordChar
        {
            get { return _useSystemPasswordChar; }
            set
            {
                if (_useSystemPasswordChar != value)
                {
                    _useSystemPasswordChar = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.TextBox.UseSystemPasswordChar = value;
                }
            }
        }

        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get { return _contextMenuStrip; }
            set
            {
                if (_contextMenuStrip != value)
                {
                    _contextMenuStrip = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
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
                    // Set on the ribbon element itself, unlike MaxLength and the password
                    // settings, which go to its inner TextBox.
                    _readOnly = value;
                    foreach (XRibbonTextBox xElement in SyncElements)
                        xElement.ReadOnly = value;
                }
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

        internal System.EventHandler GetChangeCommittedHandler()
        {
            return ChangeCommitted;
        }

        internal System.EventHandler GetChangeCanceledHandler()
        {
            return ChangeCanceled;
        }
        #endregion
    }
}
