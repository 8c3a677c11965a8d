/*
 * Implements a numeric input element: a text box plus spin buttons whose text is always
 * regenerated from a number, never edited in place. Typing, pasting and Text assignment all feed
 * ProcessKeyPress, which edits the integer, decimal and exponent digit strings in
 * _formattedNumber, pushes them into _number, and calls NotifyTextChanged so UpdateText rebuilds
 * the text and RestorePosition puts the caret back. UpdateText also fills _innerFormat, tagging
 * each visible character by role, which CheckPosition reads to turn the caret into a section and a
 * digit count. Edits stay uncommitted until Enter or validation commits them, or until Escape
 * restores _prevValue.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.InputPanel
{
    internal class XInputNumericBox : XInputElement
    {
        #region constants
        /// <summary>
        /// Role codes written into _innerFormat, one per visible character: an integer, decimal or
        /// exponent digit, part of the decimal separator, part of the exponent prefix, or a
        /// literal. CheckPosition, RestorePosition, ClearSelection, LiteralsOnly and the arrow-key
        /// handlers locate the caret's place in the number by scanning for these codes, not by
        /// looking at the visible text.
        /// </summary>
        private const char IntDigitChar = '1', DecDigitChar = '2', ExpPrefixChar = '3',
                           ExpDigitChar = '4', DecimalDotChar = '5', LiteralChar = '0';
        /// <summary>
        /// Placeholder characters inside _formatField.Format. UpdateText puts the grouped integer
        /// digits in place of the first, the decimal separator plus decimal digits in place of the
        /// second, and the exponent prefix plus exponent digits in place of the third. Every other
        /// format character is copied through as a literal.
        /// </summary>
        private const char FormatIntDigitChar = '\u0001', FormatDecDigitChar = '\u0002', FormatExpPrefixChar = '\u0003';
        #endregion

        #region private fields
        private InputTextBoxElement _textBoxElement;
        private DockPanel _dockPanel;
        private DockPanel _spinPanel;
        private InputRepeatButtonElement _spinUpButton;
        private InputRepeatButtonElement _spinDownButton;
        private RowPanel _upArrowElement;
        private RowPanel _downArrowElement;

        private HorizontalAlignment _textAlign;
        private decimal _minValue;
        /// <summary>
        /// With _minValue defaulting to 0, a new box accepts 0 to 100 and steps by 1.
        /// </summary>
        private decimal _maxValue = 100;
        private decimal _increment = 1;
        private NumberFormatInfo _nfi;
        private string _format = String.Empty;
        /// <summary>
        /// A value of -1 means no decimal-places setting; the DecimalPlaces setter keeps the value
        /// within -1..29.
        /// </summary>
        private int _decimalPlaces = -1;
        private string _currencySymbol = String.Empty;
        /// <summary>
        /// A value of -1 leaves the culture's pattern alone, because UpdateFormat only applies
        /// patterns that are 0 or greater.
        /// </summary>
        private int _positivePattern = -1;
        private int _negativePattern = -1;

        private NumericFormatField _positiveField;
        private NumericFormatField _negativeField;
        private UniversalNumber _number;
        /// <summary>
        /// Holds the number being edited as separate integer, decimal and exponent digit strings
        /// plus sign flags. Each edit changes these strings first and then copies them into _number
        /// with AssignNumber; _number.Format goes the other way.
        /// </summary>
        private FormattedNumber _formattedNumber;
        /// <summary>
        /// Always refers to either _positiveField or _negativeField, chosen by the sign of the
        /// current number. ClearAll and ChangeToPositive switch it back to the positive field.
        /// </summary>
        private NumericFormatField _formatField;
        /// <summary>
        /// After each UpdateText this has the same length as the text box text, holding one role
        /// code per visible character.
        /// </summary>
        private string _innerFormat = String.Empty;
        /// <summary>
        /// A composite format string that CheckBounds formats with the value as {0}, Minimum as {1}
        /// and Maximum as {2}.
        /// </summary>
        private string _outOfRangeErrorText;

        private enum CurrentSection { Nothing, Integer, Decimal, Exponent }
        /// <summary>
        /// Together with _position, records where the caret sits in the number. In the integer and
        /// exponent sections _position counts the digits to the right of the caret; in the decimal
        /// section it counts the digits to the left of the caret.
        /// </summary>
        private CurrentSection _section;
        private int _position;
        /// <summary>
        /// The last committed value and whether it was empty. OnCancelChanges compares the current
        /// value with these and restores them on Escape.
        /// </summary>
        private decimal _prevValue;
        private bool _prevValueIsNull;
        /// <summary>
        /// Set when KeyDown has already handled the numeric keypad decimal key, so that the
        /// character the following KeyPress delivers is not taken as the decimal separator a second
        /// time. It is cleared on every other KeyDown and before Text or Paste replays characters.
        /// </summary>
        private bool _skipNextDecimalSeparator;
        #endregion

        #region constructor
        internal XInputNumericBox(InputNumericBox inputNumericBox)
            : base(inputNumericBox)
        {
            // Clone produces a writable copy, so UpdateFormat can change symbols and patterns
            // without touching the current culture's own NumberFormatInfo.
            _nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            _positiveField = new NumericFormatField(this, false);
            _negativeField = new NumericFormatField(this, true);
            _formatField = _positiveField;
            _formattedNumber = new FormattedNumber();
            _number = new UniversalNumber();
            _outOfRangeErrorText = InputConst.NumericBox_OutOfRangeText;
        }
        #endregion

        #region override
        /// <summary>
        /// Builds the element tree: a dock panel with the spin panel docked right and the text box
        /// filling the rest, the up and down buttons stacked in the spin panel, and each button
        /// holding an arrow element. It then configures the single-line text box and routes its
        /// events to the handlers at the end of the class.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _textBoxElement = new InputTextBoxElement(this);

            _spinPanel = new DockPanel();
            _spinPanel.AddChild(_spinUpButton = new InputRepeatButtonElement(), DockStyle.Top);
            _spinPanel.AddChild(_spinDownButton = new InputRepeatButtonElement(), DockStyle.Bottom);
            _upArrowElement = new RowPanel();
            _downArrowElement = new RowPanel();
            _spinUpButton.Children.Add(_upArrowElement);
            _spinDownButton.Children.Add(_downArrowElement);

            _dockPanel = new HitTestableDockPanel(this);
            _dockPanel.AddChild(_spinPanel, DockStyle.Right);
            _dockPanel.AddChild(_textBoxElement, DockStyle.Fill);
            Children.Add(_dockPanel);

            TextBox tb = _textBoxElement.TextBox;
            tb.MaxLength = 250;
            tb.AcceptsTab = false;
            tb.AcceptsReturn = false;
            tb.TabStop = false;
            tb.Multiline = false;
            tb.Click += new EventHandler(TextBox_Click);
            tb.DoubleClick += new EventHandler(TextBox_DoubleClick);
            tb.TextChanged += new EventHandler(TextBox_TextChanged);
            tb.GotFocus += new EventHandler(TextBox_GotFocus);
            tb.LostFocus += new EventHandler(TextBox_LostFocus);
            tb.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            tb.KeyUp += new KeyEventHandler(TextBox_KeyUp);
            tb.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            tb.MouseDown += new MouseEventHandler(TextBox_MouseDown);
            tb.MouseMove += new MouseEventHandler(TextBox_MouseMove);
            tb.MouseUp += new MouseEventHandler(TextBox_MouseUp);

            // Both buttons receive the same Delay and Interval here and in the setters, which lets
            // SpinButtonPressDelay and SpinButtonPressInterval read only the up button.
            _spinUpButton.Delay = 500;
            _spinUpButton.Interval = 150;
            _spinUpButton.Click += new EventHandler(SpinUpButton_Click);

            _spinDownButton.Delay = 500;
            _spinDownButton.Interval = 150;
            _spinDownButton.Click += new EventHandler(SpinDownButton_Click);
        }

        protected override System.Windows.Forms.Control HostedControl
        {
            get { return _textBoxElement.TextBox; }
        }
        #endregion

        #region public properties

        /// <summary>
        /// The setter makes the assigned value the committed baseline and clears ValueChanged, so a
        /// later Escape returns to this value rather than to the older one. SetValue runs only when
        /// the number differs or the box is empty, and the value is not clamped to Minimum and
        /// Maximum here; CheckBounds reports an out-of-range value when validation runs.
        /// </summary>
        internal decimal Value
        {
            get
            {
                return _number.GetValue();
            }
            set
            {
                _prevValue = value;
                _prevValueIsNull = false;
                ValueChanged = false;
                if (ValueIsNull || value != Value)
                {
                    SetValue(value, false, false);
                }
            }
        }

        /// <summary>
        /// Setting true empties the box and records an empty baseline with a stored value of 0.
        /// Setting false goes through the Value setter with _prevValue, so turning a box empty and
        /// then non-empty again shows 0.
        /// </summary>
        internal bool ValueIsNull
        {
            get
            {
                return _number.IsEmpty;
            }
            set
            {
                if (value != ValueIsNull)
                {
                    if (value)
                    {
                        _prevValue = 0;
                        _prevValueIsNull = true;
                        SetValue(0, true, false);
                    }
                    else
                    {
                        Value = _prevValue;
                    }
                }
            }
        }

        /// <summary>
        /// Raising Minimum above Maximum also raises Maximum, and the current value is clamped up
        /// and marked as changed. For example, with range 0..100 and value 50, Minimum = 150 sets
        /// Maximum to 150. Maximum's setter does not call back into Minimum because _minValue is
        /// already 150. SetValue(150, false, true) then runs.
        /// </summary>
        internal decimal Minimum
        {
            get
            {
                return _minValue;
            }
            set
            {
                if (_minValue != value)
                {
                    _minValue = value;
                    if (_maxValue < value)
                    {
                        Maximum = value;
                    }
                    if (!ValueIsNull && Value < value)
                    {
                        SetValue(value, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of Minimum: lowering Maximum below Minimum lowers Minimum as well, and a current
        /// value above the new maximum is clamped down and flagged as changed.
        /// </summary>
        internal decimal Maximum
        {
            get
            {
                return _maxValue;
            }
            set
            {
                if (_maxValue != value)
                {
                    _maxValue = value;
                    if (_minValue > value)
                    {
                        Minimum = value;
                    }
                    if (!ValueIsNull && Value > value)
                    {
                        SetValue(value, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// No validation is done. IncValue adds this amount and DecValue subtracts it, so a
        /// negative increment reverses the direction of the spin buttons, arrow keys and mouse
        /// wheel.
        /// </summary>
        internal decimal Increment
        {
            get
            {
                return _increment;
            }
            set
            {
                _increment = value;
            }
        }

        /// <summary>
        /// The setter clears the number and replays each character through ProcessKeyPress as if it
        /// were typed, so the string is parsed by the keyboard rules. Characters those rules
        /// ignore, such as a group separator, are dropped. For example, with '.' as the separator,
        /// "1,234.5" yields integer digits 1234 and decimal digit 5. TextUpdating suppresses a
        /// TextChanged event for each character.
        /// </summary>
        internal string Text
        {
            get
            {
                return TextBoxControl.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                string prevText = Text;
                if (value != prevText)
                {
                    bool prevValueIsNull = ValueIsNull;
                    decimal prevValue = Value;

                    // When the active format field reports IsEmpty, it is built first so that the
                    // replayed characters are checked against real digit limits and separators.
                    if (_formatField.IsEmpty)
                    {
                        UpdateFormat();
                    }
                    _skipNextDecimalSeparator = false;
                    ClearAll();
                    TextUpdating = true;
                    for (int i = 0; i < value.Length; i++)
                    {
                        ProcessKeyPress(value[i]);
                    }
                    TextUpdating = false;
                    // The text is regenerated inside the loop for each character, so the final
                    // NotifyTextChanged asks for a rebuild only for an empty string, which replays
                    // no characters after ClearAll.
                    bool valueChanged = prevValueIsNull != ValueIsNull ||
                        !prevValueIsNull && prevValue != Value;
                    NotifyTextChanged(prevText, value.Length == 0, true, valueChanged);
                }
            }
        }

        /// <summary>
        /// This setter and the DecimalPlaces, CurrencySymbol, PositivePattern and NegativePattern
        /// setters defer UpdateFormat while the component is initializing but still raise
        /// FormatChanged. Text assignment rebuilds the format later if the field is still empty.
        /// </summary>
        internal string Format
        {
            get
            {
                return _format;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (_format != value)
                {
                    _format = value;
                    if (!InputComponent.Initializing)
                    {
                        UpdateFormat();
                    }
                    InputNumericBox.RaiseFormatChanged();
                }
            }
        }

        /// <summary>
        /// Negative values are stored as -1 and values above 29 as 29.
        /// </summary>
        internal int DecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }
            set
            {
                if (value < 0)
                    value = -1;
                if (value > 29)
                    value = 29;
                if (_decimalPlaces != value)
                {
                    _decimalPlaces = value;
                    if (!InputComponent.Initializing)
                    {
                        UpdateFormat();
                    }
                    InputNumericBox.RaiseFormatChanged();
                }
            }
        }

        internal string CurrencySymbol
        {
            get
            {
                return _currencySymbol;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (_currencySymbol != value)
                {
                    _currencySymbol = value;
                    if (!InputComponent.Initializing)
                    {
                        UpdateFormat();
                    }
                    InputNumericBox.RaiseFormatChanged();
                }
            }
        }

        /// <summary>
        /// Negative values are stored as -1. UpdateFormat then copies the value into each
        /// NumberFormatInfo pattern property whose bound it fits.
        /// </summary>
        internal int PositivePattern
        {
            get
            {
                return _positivePattern;
            }
            set
            {
                if (value < 0)
                    value = -1;
                if (_positivePattern != value)
                {
                    _positivePattern = value;
                    if (!InputComponent.Initializing)
                    {
                        UpdateFormat();
                    }
                    InputNumericBox.RaiseFormatChanged();
                }
            }
        }

        internal int NegativePattern
        {
            get
            {
                return _negativePattern;
            }
            set
            {
                if (value < 0)
                    value = -1;
                if (_negativePattern != value)
                {
                    _negativePattern = value;
                    if (!InputComponent.Initializing)
                    {
                        UpdateFormat();
                    }
                    InputNumericBox.RaiseFormatChanged();
                }
            }
        }

        /// <summary>
        /// Writes the fields directly, so no format rebuild and no FormatChanged event happen here.
        /// </summary>
        internal void ResetNumericPatterns()
        {
            _positivePattern = -1;
            _negativePattern = -1;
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
                    ReapplyTheme();
                }
            }
        }

        /// <summary>
        /// The theme is reapplied because ApplyStyleSet and LayoutChildren style and size the spin
        /// parts only while the panel is visible.
        /// </summary>
        internal bool ShowSpinButtons
        {
            get
            {
                return _spinPanel.Visible;
            }
            set
            {
                if (_spinPanel.Visible != value)
                {
                    _spinPanel.Visible = value;
                    ReapplyTheme();
                }
            }
        }

        internal int SpinButtonPressDelay
        {
            get
            {
                return _spinUpButton.Delay;
            }
            set
            {
                _spinUpButton.Delay = value;
                _spinDownButton.Delay = value;
            }
        }

        internal int SpinButtonPressInterval
        {
            get
            {
                return _spinUpButton.Interval;
            }
            set
            {
                _spinUpButton.Interval = value;
                _spinDownButton.Interval = value;
            }
        }

        internal string OutOfRangeErrorText
        {
            get
            {
                return _outOfRangeErrorText;
            }
            set
            {
                _outOfRangeErrorText = value;
            }
        }

        /// <summary>
        /// UpdateFormat replaces _nfi with a fresh clone, so a reference obtained here stops
        /// reflecting the control after the next format rebuild.
        /// </summary>
        internal NumberFormatInfo NumberFormat
        {
            get
            {
                return _nfi;
            }
        }

        internal TextBox TextBoxControl
        {
            get
            {
                return _textBoxElement.TextBox;
            }
        }

        /// <summary>
        /// Besides the text box, the spin panel is disabled. The keyboard handlers check ReadOnly,
        /// and the arrow keys and mouse wheel are stopped by UpdateValue, which refuses changes
        /// while read-only.
        /// </summary>
        internal bool ReadOnly
        {
            get
            {
                return _textBoxElement.ReadOnly;
            }
            set
            {
                _spinPanel.Enabled = !value;
                _textBoxElement.ReadOnly = value;
            }
        }

        internal string CueBanner
        {
            get
            {
                return _textBoxElement.CueBanner;
            }
            set
            {
                _textBoxElement.CueBanner = value;
            }
        }
        #endregion

        #region internal Element overrides

        /// <summary>
        /// Returns -1 while the dock panel sizes itself automatically, otherwise its fixed height;
        /// ElementWidth follows the same rule.
        /// </summary>
        internal override int ElementHeight
        {
            get
            {
                return _dockPanel.AutoHeight ? -1 : _dockPanel.Height;
            }
            set
            {
                _dockPanel.Height = value;
            }
        }

        internal override int ElementWidth
        {
            get
            {
                return _dockPanel.AutoWidth ? -1 : _dockPanel.Width;
            }
            set
            {
                _dockPanel.Width = value;
            }
        }

        internal override Element ContentElement
        {
            get
            {
                return _dockPanel;
            }
        }

        #endregion

        #region internal event handlers (called by environment)
        /// <summary>
        /// Fills a dynamic style by name from the current color, brush and glyph sets. It returns
        /// true for the names it handles and false otherwise. The box border uses the hot color
        /// while the dock panel is hovered or the element has focus. The spin button backgrounds
        /// and arrow colors follow disabled, pressed and hot state in that order of priority.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputStyle is1 = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet scs = is1.ColorSet;

            switch (ds.Name)
            {
                case "BoxElement":
                    ds.Border = new Thickness(1, 1, 1, 1);

                    if (!IsEnabled)
                    {
                        ds.BorderBrush = scs.GetBrush(StyleColor.BoxDisabledBorder);
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else if (_dockPanel.IsHot || HasFocus)
                    {
                        ds.BorderBrush = scs.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    else
                    {
                        ds.BorderBrush = scs.GetBrush(StyleColor.BoxBorder);
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "UpDownTextBox":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = scs[StyleColor.BoxDisabledText];
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                    {
                        ds.ForeColor = InputComponent.Style.GetForeColor(scs[StyleColor.BoxText]);
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "SpinPanel":
                    if (_spinPanel.IsEnabled && _spinPanel.IsHot)
                    {
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxHotBorder);
                    }
                    return true;

                case "SpinUpButton":
                    if (!_spinUpButton.IsEnabled)
                    {
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else if (_spinUpButton.IsPressed)
                    {
                        ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else if (_spinUpButton.IsHot)
                    {
                        ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else
                    {
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "SpinDownButton":
                    if (!_spinDownButton.IsEnabled)
                    {
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else if (_spinDownButton.IsPressed)
                    {
                        ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonPressed);
                    }
                    else if (_spinDownButton.IsHot)
                    {
                        ds.BackBrushProvider = is1.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else
                    {
                        ds.BackBrushProvider = scs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "SpinUpArrow":
                    ds.BackImage = is1.GlyphSet.GetColored(StyleGlyph.SmallArrowUp,
                        scs[!_spinUpButton.IsEnabled ? StyleColor.BoxDisabledText :
                            _spinUpButton.IsPressed ? StyleColor.ButtonPressedText :
                            _spinUpButton.IsHot ? StyleColor.ButtonHotText : StyleColor.BoxText], false);
                    return true;

                case "SpinDownArrow":
                    ds.BackImage = is1.GlyphSet.GetColored(StyleGlyph.SmallArrowDown,
                        scs[!_spinDownButton.IsEnabled ? StyleColor.BoxDisabledText :
                            _spinDownButton.IsPressed ? StyleColor.ButtonPressedText :
                            _spinDownButton.IsHot ? StyleColor.ButtonHotText : StyleColor.BoxText], false);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Assigns style-set styles to each part. Spin parts are styled only while visible, and
        /// each arrow element is sized from its glyph size after zooming, enlarged by its style.
        /// TextAlign is mapped onto the text style: Left to Near, Center to Center and Right to
        /// Far.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            UpdateHW();
            InputStyle inputStyle = xss.InputStyle;
            CustomStyle cs = InputComponent.Style;

            Style = cs.GetElementStyle(this, xss[XCoreStyles.TopAlignedContents]);
            _dockPanel.Style = xss[XCoreStyles.BoxElement];
            if (_spinPanel.Visible)
            {
                _spinPanel.Style = xss[XElementStyles.SpinPanel];
                _spinUpButton.Width = -1;
                _spinUpButton.Style = xss[XElementStyles.SpinUpButton];
                _spinDownButton.Width = -1;
                _spinDownButton.Style = xss[XElementStyles.SpinDownButton];
                _upArrowElement.Style = xss[XElementStyles.SpinUpArrow];
                _upArrowElement.Size = _upArrowElement.Style.Inflate(xss.ZoomSize(
                    inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowUp)));
                _downArrowElement.Style = xss[XElementStyles.SpinDownArrow];
                _downArrowElement.Size = _downArrowElement.Style.Inflate(xss.ZoomSize(
                    inputStyle.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));
            }

            Style tbstyle = cs.GetTextStyle(xss[XElementStyles.UpDownTextBox], true);
            switch (TextAlign)
            {
                case HorizontalAlignment.Center:
                    tbstyle.HorizontalAlignment = Alignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    tbstyle.HorizontalAlignment = Alignment.Far;
                    break;
                case HorizontalAlignment.Left:
                    tbstyle.HorizontalAlignment = Alignment.Near;
                    break;
            }
            _textBoxElement.Style = tbstyle;
        }

        /// <summary>
        /// When the spin buttons are visible, layout runs twice. The first pass sizes the dock
        /// panel, then the spin panel height is taken from the dock panel's inner height, and the
        /// buttons split that height less one. The second pass places them. For example, 21 gives
        /// the up button 21 - 10 = 11 and the down button 10, so the up button gets the odd pixel.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            if (_spinPanel.Visible)
            {
                _spinUpButton.SetFlags(ElementFlags.Hot, true);
                _spinDownButton.SetFlags(ElementFlags.Hot, true);
                _spinPanel.SetFlags(ElementFlags.Hot, true);
            }

            base.LayoutChildren(g);

            if (_spinPanel.Visible)
            {
                int h = _dockPanel.Height;
                h = _dockPanel.Style.DeflateHeight(h);
                _spinPanel.Height = h;
                h = _spinPanel.Style.DeflateHeight(h) - 1;
                _spinUpButton.Height = h - (h >> 1);
                _spinDownButton.Height = h >> 1;
                base.LayoutChildren(g);
            }
        }

        internal override void OnHotChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// A negative wheel delta decrements and a positive one increments; both return
        /// UpdateValue's result. A zero delta returns false and leaves the wheel unhandled.
        /// </summary>
        internal override bool HandleMouseWheel(MouseEventArgs e)
        {
            return e.Delta < 0 ? DecValue() : e.Delta > 0 ? IncValue() : false;
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            // Repaints only when the enabled state really flips, i.e. when Enabled differs from
            // whether the old flags lacked Disabled.
            if (_textBoxElement != null && Enabled ^ ((oldFlags & ElementFlags.Disabled) != ElementFlags.Disabled))
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Checks only when there is an uncommitted change or a previous validation failed. Bounds
        /// failure pre-cancels, and the base handlers may still cancel or clear the cancel. A
        /// canceled result sets ValidationFailed so that the next validation rechecks even an
        /// unchanged value. A passing changed value is committed.
        /// </summary>
        public override void OnValidating(CancelEventArgs e)
        {
            Validated = true;

            if (ValueChanged || ValidationFailed)
            {
                if (!CheckBounds())
                {
                    e.Cancel = true;
                }
                ValidationFailed = false;
                base.OnValidating(e);
                if (e.Cancel)
                {
                    ValidationFailed = true;
                    Validated = false;
                }
                else if (ValueChanged)
                {
                    OnCommitChanges();
                }
            }
        }

        /// <summary>
        /// Enter and Escape are claimed as input keys only while a change is uncommitted, so that
        /// TextBox_KeyDown receives them to commit or cancel.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (ValueChanged && (keyData == Keys.Enter || keyData == Keys.Escape))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// GotFocus is raised unless the host panel reports a pending focus, and focus is then
        /// passed to the inner text box in every case.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            GaldaZoPanel panel = HostControl as GaldaZoPanel;
            if (panel == null || !panel.PendingFocus)
            {
                InputComponent.RaiseGotFocus();
            }
            _textBoxElement.TextBox.Focus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            InputComponent.RaiseLostFocus();
        }

        internal override void UpdateCultureInfo()
        {
            UpdateFormat();
        }
        #endregion

        #region internal methods
        private InputNumericBox InputNumericBox
        {
            get
            {
                return (InputNumericBox)InputComponent;
            }
        }

        /// <summary>
        /// Raises SpinButtonClick with +1 before stepping. A handler that sets Handled, or a failed
        /// FocusIfAvailable, stops the increment. DecValueEx does the same with -1.
        /// </summary>
        internal void IncValueEx()
        {
            SpinButtonClickEventArgs e = new SpinButtonClickEventArgs(1);
            InputNumericBox.RaiseSpinButtonClick(e);
            if (!e.Handled && FocusIfAvailable(false))
            {
                IncValue();
            }
        }

        internal void DecValueEx()
        {
            SpinButtonClickEventArgs e = new SpinButtonClickEventArgs(-1);
            InputNumericBox.RaiseSpinButtonClick(e);
            if (!e.Handled && FocusIfAvailable(false))
            {
                DecValue();
            }
        }

        /// <summary>
        /// Decimal addition throws OverflowException past the type's range. The result then
        /// saturates toward the increment's direction, and UpdateValue clamps it into
        /// Minimum..Maximum. For example, a value at decimal.MaxValue with increment 1 becomes
        /// decimal.MaxValue and then Maximum.
        /// </summary>
        private bool IncValue()
        {
            decimal value;
            try
            {
                value = Value + _increment;
            }
            catch (OverflowException)
            {
                value = _increment > 0 ? decimal.MaxValue : decimal.MinValue;
            }
            return UpdateValue(value);
        }

        /// <summary>
        /// Same as IncValue with subtraction; a positive increment saturates at decimal.MinValue on
        /// overflow.
        /// </summary>
        private bool DecValue()
        {
            decimal value;
            try
            {
                value = Value - _increment;
            }
            catch (OverflowException)
            {
                value = _increment > 0 ? decimal.MinValue : decimal.MaxValue;
            }
            return UpdateValue(value);
        }

        /// <summary>
        /// Replaces the number and the shown text. Any error text is cleared, and the caret state
        /// is reset so that RestorePosition would place the caret at the end. The format field
        /// follows the sign. If the assigned number reports IsZero while the value was negative, it
        /// is formatted again with the positive field so no minus sign shows. ValueChanged is
        /// raised on every call, including empty assignments.
        /// </summary>
        private void SetValue(decimal value, bool isEmpty, bool changed)
        {
            ClearOutOfBounds();

            if (isEmpty)
            {
                ClearAll();
            }
            else
            {
                _position = 0;
                _section = CurrentSection.Nothing;

                _formatField = value < 0 ? _negativeField : _positiveField;
                _number.AssignValue(value);
                _number.Format(_formatField, _formattedNumber);
                if (_number.IsZero && value < 0)
                {
                    _formatField = _positiveField;
                    _number.Format(_formatField, _formattedNumber);
                }
            }

            ValueChanged = changed;
            UpdateText();
            if (HasFocus)
            {
                TextBoxControl.SelectAll();
            }
            InputNumericBox.RaiseValueChanged();
        }

        /// <summary>
        /// Clamps into Minimum..Maximum before applying. For example, with range 0..100, value 98
        /// and increment 5, the step gives 103, which becomes 100. It returns true whenever the box
        /// is not read-only, even when the value is already at the limit, so wheel and key events
        /// count as handled.
        /// </summary>
        private bool UpdateValue(decimal newValue)
        {
            if (!ReadOnly)
            {
                if (newValue < _minValue)
                {
                    newValue = _minValue;
                }
                if (newValue > _maxValue)
                {
                    newValue = _maxValue;
                }
                if (ValueIsNull || Value != newValue)
                {
                    SetValue(newValue, false, true);
                }
                return true;
            }
            return false;
        }

        private void ClearOutOfBounds()
        {
            if (ErrorTextShowing)
            {
                ErrorText = String.Empty;
            }
        }

        /// <summary>
        /// An empty box always passes. An out-of-range value formats _outOfRangeErrorText with the
        /// current culture, shows it as the error text and returns false.
        /// </summary>
        private bool CheckBounds()
        {
            ClearOutOfBounds();
            bool ret = true;
            if (!ValueIsNull)
            {
                decimal value = Value;
                if (value < _minValue || value > _maxValue)
                {
                    ErrorText = String.Format(CultureInfo.CurrentCulture,
                        _outOfRangeErrorText, value, _minValue, _maxValue);
                    ErrorTextShowing = true;
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Makes the current value the new baseline. A non-empty number is re-assigned from its own
        /// value before formatting, so the edited digit strings are rebuilt from the numeric value.
        /// Then the text is redrawn with the caret state reset, and ChangeCommitted is raised.
        /// </summary>
        private void OnCommitChanges()
        {
            ValueChanged = false;
            _prevValueIsNull = ValueIsNull;
            _prevValue = Value;
            if (!_prevValueIsNull)
            {
                _number.AssignValue(_prevValue);
            }
            _number.Format(_formatField, _formattedNumber);

            _position = 0;
            _section = CurrentSection.Nothing;

            UpdateText();
            InputComponent.RaiseChangeCommitted();
        }

        /// <summary>
        /// If the value differs from the baseline, the baseline is restored through SetValue, which
        /// also raises ValueChanged. Otherwise the current number is only re-formatted and
        /// ValueChanged is cleared. ChangeCanceled is raised and the whole text selected in both
        /// cases.
        /// </summary>
        private void OnCancelChanges()
        {
            ClearOutOfBounds();
            if (_prevValueIsNull != ValueIsNull ||
                !_prevValueIsNull && _prevValue != Value)
            {
                if (_prevValueIsNull)
                {
                    SetValue(0, true, false);
                }
                else
                {
                    SetValue(_prevValue, false, false);
                }
            }
            else
            {
                ValueChanged = false;

                _number.Format(_formatField, _formattedNumber);

                _position = 0;
                _section = CurrentSection.Nothing;

                UpdateText();
            }
            InputComponent.RaiseChangeCanceled();
            _textBoxElement.SelectAll();
        }

        /// <summary>
        /// Rebuilds the format state from the current culture plus the overrides: currency symbol,
        /// positive and negative patterns, and the Format string. It then re-formats the current
        /// number into the new fields and redraws with the caret state reset.
        /// </summary>
        private void UpdateFormat()
        {
            _nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            if (_currencySymbol.Length > 0)
            {
                _nfi.CurrencySymbol = _currencySymbol;
            }
            // Each NumberFormatInfo pattern property receives the value only when it fits the
            // bound checked for it. For example, a negative pattern of 5 reaches
            // CurrencyNegativePattern and PercentNegativePattern but not NumberNegativePattern,
            // whose bound here is 4.
            int pattern = _positivePattern;
            if (pattern >= 0)
            {
                if (pattern <= 3)
                {
                    _nfi.CurrencyPositivePattern = pattern;
                }
                if (pattern <= 3)
                {
                    _nfi.PercentPositivePattern = pattern;
                }
            }
            pattern = _negativePattern;
            if (pattern >= 0)
            {
                if (pattern <= 15)
                {
                    _nfi.CurrencyNegativePattern = pattern;
                }
                if (pattern <= 4)
                {
                    _nfi.NumberNegativePattern = pattern;
                }
                if (pattern <= 11)
                {
                    _nfi.PercentNegativePattern = pattern;
                }
            }
            // Raised after the culture clone has its overrides and before the format fields read
            // it. Changes a handler makes through NumberFormat, which returns this same object,
            // therefore reach both fields.
            InputNumericBox.RaisePrepareNumberFormat();

            int strLen = _format.Length;
            bool isPredefinedFormat = false;
            if (strLen == 0)
            {
                isPredefinedFormat = true;
            }
            else
            {
                char c = _format[0];
                // A standard format is one of these letters alone or followed by one or two
                // digits; an empty Format counts as standard too. For example, "N", "N2" and "X12"
                // are standard, while "N123" and "N2a" are treated as custom.
                if (c == 'g' || c == 'G' || c == 'c' || c == 'C' || c == 'd' || c == 'D' ||
                    c == 'e' || c == 'E' || c == 'f' || c == 'F' || c == 'n' || c == 'N' ||
                    c == 'p' || c == 'P' || c == 'x' || c == 'X')
                {
                    isPredefinedFormat = strLen == 1 || ((_format[1] >= '0' && _format[1] <= '9') &&
                        (strLen == 2 || ((_format[2] >= '0' && _format[2] <= '9') && strLen == 3)));
                }
            }

            string positiveFmt;
            string negativeFmt = "";
            bool mergeFormats = false;
            // A standard format is given unchanged to both fields, which choose positive or
            // negative rendering themselves.
            if (isPredefinedFormat)
            {
                positiveFmt = _format;
                negativeFmt = _format;
            }
            else
            {
                // Finds the section separators of a custom format. A ';' counts only outside
                // double quotes, outside apostrophes, and when not escaped by a backslash. The
                // first one ends the positive section and the second ends the negative section;
                // anything after that is not used. For example, "0.00;(0.00);'none'" gives "0.00"
                // and "(0.00)".
                int positiveFmtEnd = -1, negativeFmtEnd = -1;
                bool quotes = false, apostrophes = false, escape = false;
                for (int i = 0; i < strLen; i++)
                {
                    char c = _format[i];
                    if (escape)
                    {
                        escape = false;
                        continue;
                    }
                    if (c == '\\')
                    {
                        escape = true;
                        continue;
                    }
                    if (quotes)
                    {
                        if (c == '\"')
                            quotes = false;
                        continue;
                    }
                    if (apostrophes)
                    {
                        if (c == '\'')
                            apostrophes = false;
                        continue;
                    }
                    if (c == '\'')
                    {
                        apostrophes = true;
                        continue;
                    }
                    if (c == '\"')
                    {
                        quotes = true;
                        continue;
                    }
                    if (c == ';')
                    {
                        if (positiveFmtEnd == -1)
                        {
                            positiveFmtEnd = i;
                        }
                        else
                        {
                            negativeFmtEnd = i;
                            break;
                        }
                    }
                }

                if (negativeFmtEnd == -1)
                {
                    if (positiveFmtEnd == -1)
                    {
                        positiveFmt = _format;
                    }
                    else
                    {
                        positiveFmt = _format.Substring(0, positiveFmtEnd);
                        negativeFmt = _format.Substring(positiveFmtEnd + 1);
                    }
                }
                else
                {
                    positiveFmt = _format.Substring(0, positiveFmtEnd);
                    negativeFmt = _format.Substring(positiveFmtEnd + 1, negativeFmtEnd - positiveFmtEnd - 1);
                }
                // An empty negative section, whether there is no ';' or the format is like "0.0;",
                // reuses the positive section, and mergeFormats tells the negative field so.
                if (negativeFmt.Length == 0)
                {
                    negativeFmt = positiveFmt;
                    mergeFormats = true;
                }
            }
            _positiveField.UpdateFormat(_nfi, positiveFmt, isPredefinedFormat, false);
            _negativeField.UpdateFormat(_nfi, negativeFmt, isPredefinedFormat, mergeFormats);

            _number.Format(_formatField, _formattedNumber);

            _position = 0;
            _section = CurrentSection.Nothing;

            UpdateText();
        }

        /// <summary>
        /// Regenerates the text box text and _innerFormat from _formattedNumber and the active
        /// format field. The text box is written only when the text actually differs.
        /// </summary>
        private void UpdateText()
        {
            string text;
            // An empty box shows nothing, or just the negative sign after '-' was typed before any
            // digit; the sign is tagged as literal.
            if (ValueIsNull)
            {
                if (_formattedNumber.IsNegative)
                {
                    text = _nfi.NegativeSign;
                    _innerFormat = new string('0', text.Length);
                }
                else
                {
                    _innerFormat = text = string.Empty;
                }
            }
            else
            {
                // Copies literal format characters and records where each digit part goes. The
                // decimal part is kept when it has digits or the caret is in it, so a just-typed
                // separator shows with no digits after it. The exponent part is kept on the same
                // terms. ee marks an exponent placeholder that came before both other parts, so
                // their later insertion must not shift it.
                int strLen = _formatField.Format.Length;
                StringBuilder visText = new StringBuilder(strLen);
                StringBuilder toDetermineTypesOfChars = new StringBuilder(strLen);
                int ip = -1, dp = -1, ep = -1;
                bool ee = false;
                for (int i = 0; i < strLen; i++)
                {
                    char c = _formatField.Format[i];
                    if (c == FormatIntDigitChar)
                    {
                        if (_formattedNumber.IntDigits.Length > 0)
                        {
                            ip = visText.Length;
                        }
                    }
                    else if (c == FormatDecDigitChar)
                    {
                        if (_formattedNumber.DecDigits.Length > 0 || _section == CurrentSection.Decimal)
                        {
                            dp = visText.Length;
                        }
                    }
                    else if (c == FormatExpPrefixChar)
                    {
                        if (_formattedNumber.ExpDigits.Length > 0 || _section == CurrentSection.Exponent)
                        {
                            ep = visText.Length;
                            if (ip < 0 && dp < 0)
                            {
                                ee = true;
                            }
                        }
                    }
                    else
                    {
                        visText.Append(c);
                        toDetermineTypesOfChars.Append(LiteralChar);
                    }
                }

                if (ip >= 0)
                {
                    StringBuilder si = new StringBuilder(_formattedNumber.IntDigits);
                    int strLenId = si.Length;
                    StringBuilder sti = new StringBuilder(strLenId);
                    sti.Append(IntDigitChar, strLenId);

                    // Group separators are inserted from the right using the culture-style group
                    // sizes. The last size repeats and a size of 0 stops grouping. For example,
                    // "1234567" with sizes {3} becomes "1,234,567". With {3,2} it becomes
                    // "12,34,567": cut at 4, then at 2, then stop at 0. sti receives literal codes
                    // for separators so they never count as digits.
                    int[] groups = _formatField.GroupSizes;
                    if (groups.Length > 0)
                    {
                        int k = 0;
                        while (groups[k] > 0)
                        {
                            strLenId -= groups[k];
                            if (strLenId <= 0)
                                break;
                            si.Insert(strLenId, _formatField.GroupSeparator);
                            sti.Insert(strLenId, new string(LiteralChar, _formatField.GroupSeparator.Length));

                            if (k != groups.Length - 1)
                                k++;
                        }
                    }
                    visText.Insert(ip, si.ToString());
                    toDetermineTypesOfChars.Insert(ip, sti.ToString());

                    // dp is shifted by the inserted integer text unconditionally, since the
                    // integer insertion point lies at or before the decimal one.
                    if (dp >= 0)
                    {
                        dp += si.Length;
                    }
                    if (ep >= 0 && !ee)
                    {
                        ep += si.Length;
                    }
                }
                if (dp >= 0)
                {
                    // The separator is tagged with DecimalDotChar codes and each decimal digit
                    // with DecDigitChar, which is what CheckPosition and RestorePosition look for.
                    string sd = _formatField.DecimalSeparator + _formattedNumber.DecDigits;
                    string std = new string(DecimalDotChar, _formatField.DecimalSeparator.Length) +
                        new string(DecDigitChar, _formattedNumber.DecDigits.Length);
                    visText.Insert(dp, sd);
                    toDetermineTypesOfChars.Insert(dp, std);
                    if (ep >= 0 && !ee)
                    {
                        ep += sd.Length;
                    }
                }
                if (ep >= 0)
                {
                    // The exponent prefix depends on the exponent's sign, and each prefix
                    // character gets an ExpPrefixChar code.
                    string se = _formattedNumber.IsExpNegative ?
                        _formatField.NegativeExponentPrefix : _formatField.PositiveExponentPrefix;
                    visText.Insert(ep, se + _formattedNumber.ExpDigits);
                    toDetermineTypesOfChars.Insert(ep, new string(ExpPrefixChar, se.Length) +
                        new string(ExpDigitChar, _formattedNumber.ExpDigits.Length));
                }
                _innerFormat = toDetermineTypesOfChars.ToString();

                text = visText.ToString();
            }

            // InternalTextChange makes TextBox_TextChanged ignore this assignment, and the
            // previous flag is restored so nested calls keep their state. TextChanged is raised
            // here only outside a TextUpdating batch; batches raise it once in NotifyTextChanged.
            if (Text != text)
            {
                bool prevTextChange = InternalTextChange;
                InternalTextChange = true;
                TextBoxControl.Text = text;
                InternalTextChange = prevTextChange;
                if (!TextUpdating)
                {
                    InputNumericBox.RaiseTextChanged();
                }
            }
        }

        /// <summary>
        /// Raises Validating with Cancel preset from the caller: the bounds result for Enter, false
        /// for Escape. A handler may change it either way. On success the change is committed when
        /// asked, the text selected, and Validated raised.
        /// </summary>
        private void RaiseValidation(bool commit, bool cancel)
        {
            Validated = true;

            CancelEventArgs e = new CancelEventArgs(cancel);
            InputComponent.RaiseValidating(e);
            if (e.Cancel)
            {
                Validated = false;
            }
            else
            {
                if (commit)
                {
                    OnCommitChanges();
                    _textBoxElement.SelectAll();
                }
                InputComponent.RaiseValidated(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Converts SelectionStart into _section and _position using _innerFormat. For "1,234.56",
        /// tagged "10111522", a caret at 3 is not past the separator at 5, so the section is
        /// Integer; scanning 4 down to 3 gives position 2 (the digits "34"). A caret at 7 is
        /// Decimal with position 1. A caret just after an exponent prefix or exponent digit counts
        /// the exponent digits to its right.
        /// </summary>
        private void CheckPosition()
        {
            _section = CurrentSection.Nothing;
            _position = 0;

            if (ValueIsNull)
                return;

            int pos = TextBoxControl.SelectionStart;

            if (pos > 0 && (_innerFormat[pos - 1] == ExpDigitChar || _innerFormat[pos - 1] == ExpPrefixChar))
            {
                _section = CurrentSection.Exponent;
                for (; pos < _innerFormat.Length; pos++)
                {
                    char c = _innerFormat[pos];
                    if (c == ExpDigitChar)
                    {
                        _position++;
                    }
                    else if (c != ExpPrefixChar)
                    {
                        break;
                    }
                }
            }
            else
            {
                int dotpos = _innerFormat.IndexOf(DecimalDotChar);
                if (dotpos >= 0 && dotpos < pos)
                {
                    _section = CurrentSection.Decimal;
                    dotpos++;
                    for (; dotpos < pos; dotpos++)
                    {
                        if (_innerFormat[dotpos] == DecDigitChar)
                        {
                            _position++;
                        }
                    }
                }
                else
                {
                    _section = CurrentSection.Integer;
                    if (dotpos < 0)
                        dotpos = _innerFormat.Length;
                    dotpos--;
                    for (; dotpos >= pos; dotpos--)
                    {
                        if (_innerFormat[dotpos] == IntDigitChar)
                        {
                            _position++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The inverse of CheckPosition: it places the caret from _section and _position. No
        /// section means the end of the rightmost part present, by falling from exponent to decimal
        /// to integer. Decimal position 29 exceeds any digit count here, so it lands after the last
        /// decimal digit. For "10111522", Integer position 2 selects index 3, Decimal position 1
        /// selects 7, and Integer position 0 selects 5, after "4".
        /// </summary>
        private void RestorePosition()
        {
            int newPos;

            if (ValueIsNull)
            {
                TextBoxControl.Select(_innerFormat.Length, 0);
                return;
            }
            else if (_section == CurrentSection.Nothing)
            {
                _section = CurrentSection.Exponent;
                _position = 0;
            }

            if (_section == CurrentSection.Exponent)
            {
                newPos = _innerFormat.LastIndexOf(ExpDigitChar);
                if (newPos < 0)
                {
                    newPos = _innerFormat.LastIndexOf(ExpPrefixChar);
                }
                if (newPos >= 0)
                {
                    while (_position > 0 && newPos >= 0 && _innerFormat[newPos] == ExpDigitChar)
                    {
                        _position--;
                        newPos--;
                    }
                    TextBoxControl.Select(newPos + 1, 0);
                    return;
                }
                else
                {
                    _section = CurrentSection.Decimal;
                    _position = 29;
                }
            }

            if (_section == CurrentSection.Decimal)
            {
                newPos = _innerFormat.IndexOf(DecDigitChar);
                if (newPos >= 0)
                {
                    int k = newPos;
                    while (_position > 0)
                    {
                        newPos++;
                        if (newPos == _innerFormat.Length)
                        {
                            newPos = k + 1;
                            break;
                        }
                        if (_innerFormat[newPos] == DecDigitChar)
                        {
                            _position--;
                            k = newPos;
                        }
                    }
                    TextBoxControl.Select(newPos, 0);
                    return;
                }
                else
                {
                    newPos = _innerFormat.LastIndexOf(DecimalDotChar);
                    if (newPos >= 0)
                    {
                        TextBoxControl.Select(newPos + 1, 0);
                        return;
                    }
                    else
                    {
                        _section = CurrentSection.Integer;
                        _position = 0;
                    }
                }
            }

            newPos = _innerFormat.LastIndexOf(IntDigitChar);
            if (newPos < 0)
            {
                newPos = 0;
                // With no integer digits, the caret skips leading literals such as a currency
                // prefix.
                while (newPos < _innerFormat.Length && _innerFormat[newPos] == LiteralChar)
                {
                    newPos++;
                }
                TextBoxControl.Select(newPos, 0);
                return;
            }
            else if (_position == 0)
            {
                TextBoxControl.Select(newPos + 1, 0);
                return;
            }
            else
            {
                int k = newPos;
                while (newPos >= 0)
                {
                    if (_innerFormat[newPos] == IntDigitChar)
                    {
                        k = newPos;
                        _position--;
                        if (_position == 0)
                            break;
                    }
                    newPos--;
                }
                TextBoxControl.Select(k, 0);
            }
        }

        /// <summary>
        /// Every edit ends here. Inside a TextUpdating batch it only redraws and places the caret.
        /// Otherwise it redraws with TextUpdating set so UpdateText raises no event, optionally
        /// selects all, and raises TextChanged once when the text differs from prevText (a null
        /// prevText always raises). ValueChanged is raised when requested. The ValueChanged flag is
        /// only ever set here, never cleared.
        /// </summary>
        private void NotifyTextChanged(string prevText, bool updateText, bool selectAll, bool valueChanged)
        {
            if (valueChanged)
            {
                ValueChanged = true;
            }

            if (TextUpdating)
            {
                if (updateText)
                {
                    UpdateText();
                    RestorePosition();
                }
            }
            else
            {
                if (updateText)
                {
                    TextUpdating = true;
                    UpdateText();
                    TextUpdating = false;
                    RestorePosition();
                }
                if (selectAll && HasFocus)
                {
                    TextBoxControl.SelectAll();
                }
                if (prevText == null || prevText != Text)
                {
                    InputNumericBox.RaiseTextChanged();
                }
                if (valueChanged)
                {
                    InputNumericBox.RaiseValueChanged();
                }
            }
        }

        /// <summary>
        /// Copies the selected visible characters, separators and literals included. Nothing is
        /// copied when the box is empty. Clipboard exceptions are caught and ignored.
        /// </summary>
        internal void CopySelection()
        {
            if (ValueIsNull)
                return;

            int len = TextBoxControl.SelectionLength;
            if (len > 0)
            {
                int start = TextBoxControl.SelectionStart;
                string s = Text.Substring(start, len);

                if (s.Length > 0)
                {
                    try
                    {
                        Clipboard.SetDataObject(s, true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Removes the current selection, then replays each pasted character at the caret through
        /// ProcessKeyPress. Unlike the Text setter, existing digits outside the selection are kept.
        /// The text is already redrawn per character, so the final notification asks for no
        /// rebuild.
        /// </summary>
        internal void Paste()
        {
            IDataObject iData = Clipboard.GetDataObject();
            if (iData != null)
            {
                string s = null;
                if (iData.GetDataPresent(DataFormats.UnicodeText))
                {
                    s = (string)iData.GetData(DataFormats.UnicodeText);
                }
                else if (iData.GetDataPresent(DataFormats.Text))
                {
                    s = (string)iData.GetData(DataFormats.Text);
                }
                if (s != null)
                {
                    ClearSelection();
                    string prevText = Text;

                    bool prevValueIsNull = ValueIsNull;
                    decimal prevValue = Value;

                    _skipNextDecimalSeparator = false;
                    TextUpdating = true;
                    for (int i = 0; i < s.Length; i++)
                    {
                        ProcessKeyPress(s[i]);
                    }
                    TextUpdating = false;
                    bool valueChanged = prevValueIsNull != ValueIsNull ||
                        !prevValueIsNull && prevValue != Value;
                    NotifyTextChanged(prevText, false, false, valueChanged);
                }
            }
        }

        /// <summary>
        /// A selection covering all of _innerFormat empties the box; any other selection removes
        /// only the digits inside it.
        /// </summary>
        internal void ClearSelection()
        {
            int selLen = TextBoxControl.SelectionLength;
            if (selLen > 0 && !ClearAll_IfSelected(selLen))
            {
                CheckPosition();
                ClearSelection(TextBoxControl.SelectionStart, selLen);
            }
        }

        /// <summary>
        /// Walks _innerFormat right to left, counting down per-part digit indexes so that each tag
        /// maps to its digit in sbi, sbd or sbe, and removes digits inside the selection. For
        /// "1,234.56" with "34.5" selected (start 3, end 7), the result is integer "12" and decimal
        /// "6". The integer removal is met last, so the caret ends in Integer at position 0, after
        /// "12". It returns true whenever something was selected.
        /// </summary>
        private bool ClearSelection(int selStart, int selLen)
        {
            if (selLen == 0)
                return false;

            int selEnd = selStart + selLen;
            string prevText = Text;

            StringBuilder sbi = new StringBuilder(_formattedNumber.IntDigits);
            StringBuilder sbd = new StringBuilder(_formattedNumber.DecDigits);
            StringBuilder sbe = new StringBuilder(_formattedNumber.ExpDigits);
            int ip = sbi.Length, dp = sbd.Length, ep = sbe.Length;
            bool position_i = false, position_d = false, position_e = false;
            bool valueChanged = false;

            for (int i = _innerFormat.Length - 1; i >= 0; i--)
            {
                if (_innerFormat[i] == IntDigitChar)
                {
                    ip--;
                    if (i >= selStart && i < selEnd)
                    {
                        sbi.Remove(ip, 1);
                        valueChanged = true;

                        // The first, rightmost, removed integer digit fixes the caret as the count
                        // of digits left to its right; the exponent uses the same rule. Decimal
                        // removals overwrite the caret each time and so end at the leftmost
                        // removed index.
                        if (!position_i)
                        {
                            _section = CurrentSection.Integer;
                            _position = sbi.Length - ip;
                            position_i = true;
                        }
                    }
                }
                else if (_innerFormat[i] == DecDigitChar)
                {
                    dp--;
                    if (i >= selStart && i < selEnd)
                    {
                        sbd.Remove(dp, 1);
                        valueChanged = true;

                        _section = CurrentSection.Decimal;
                        _position = dp;
                    }
                }
                else if (_innerFormat[i] == ExpDigitChar)
                {
                    ep--;
                    if (i >= selStart && i < selEnd)
                    {
                        sbe.Remove(ep, 1);
                        valueChanged = true;

                        if (!position_e)
                        {
                            _section = CurrentSection.Exponent;
                            _position = sbe.Length - ep;
                            position_e = true;
                        }
                    }
                }
            }

            _formattedNumber.IntDigits = sbi.ToString();
            _formattedNumber.DecDigits = sbd.ToString();
            _formattedNumber.ExpDigits = sbe.ToString();
            _number.AssignNumber(_formattedNumber, true);

            // When the selection covered the separator and no decimal digits remain, the caret
            // returns to the end of the integer part. A removed exponent prefix with no exponent
            // digits left sends it to the decimal end, or the integer end when there are no
            // decimal digits.
            if (sbd.Length == 0 && _section == CurrentSection.Decimal && _innerFormat.IndexOf(DecimalDotChar, selStart, selLen) >= 0)
            {
                _section = CurrentSection.Integer;
                _position = 0;
            }
            if (sbe.Length == 0 && _section == CurrentSection.Exponent && _innerFormat.IndexOf(ExpPrefixChar, selStart, selLen) >= 0)
            {
                if (sbd.Length > 0)
                {
                    _section = CurrentSection.Decimal;
                    _position = 29;
                }
                else
                {
                    _section = CurrentSection.Integer;
                    _position = 0;
                }
            }

            // A selection that also covers a leading or trailing minus makes the number positive,
            // and that path notifies on its own; otherwise the notification happens here.
            if (!ClearPrefixedMinus(selStart, selEnd, false, valueChanged) &&
                !ClearSuffixedMinus(selStart, selEnd, false, valueChanged))
            {
                NotifyTextChanged(prevText, true, false, valueChanged);
            }
            return true;
        }

        /// <summary>
        /// Resets the number to empty and positive with the caret state cleared, but does not touch
        /// the text. Callers follow with NotifyTextChanged or UpdateText.
        /// </summary>
        private void ClearAll()
        {
            _position = 0;
            _section = CurrentSection.Nothing;
            _formatField = _positiveField;

            _formattedNumber.Clear(_formatField, false);
            _number.Clear();
        }

        /// <summary>
        /// A selection as long as _innerFormat covers everything. The box is emptied and the value
        /// counts as changed only if it was not already empty.
        /// </summary>
        private bool ClearAll_IfSelected(int selLen)
        {
            if (selLen > 0 && selLen == _innerFormat.Length)
            {
                bool prevValueIsNull = ValueIsNull;
                ClearAll();
                NotifyTextChanged(null, true, false, !prevValueIsNull);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for an empty range.
        /// </summary>
        private bool LiteralsOnly(int selStart, int selEnd)
        {
            bool literalsOnly = true;
            for (int i = selStart; i < selEnd; i++)
            {
                if (_innerFormat[i] != LiteralChar)
                {
                    literalsOnly = false;
                    break;
                }
            }
            return literalsOnly;
        }

        /// <summary>
        /// Applies only when the active format puts the minus before the number, and only to a
        /// minus with nothing but literals up to and including it. A negative selEnd means a single
        /// key: Delete (forward) matches a minus at or after the caret with only literals between,
        /// and Backspace matches a minus before the caret with only literals between. Otherwise the
        /// minus must lie inside the selection. Example: "-12" with the caret at 1 and Backspace
        /// gives "12".
        /// </summary>
        private bool ClearPrefixedMinus(int selStart, int selEnd, bool forward, bool forceValueChanged)
        {
            if (_formatField.PrefixedByMinus)
            {
                int minus_pos = Text.IndexOf(_nfi.NegativeSign);
                if (minus_pos >= 0 && LiteralsOnly(0, minus_pos + 1))
                {
                    if (selEnd < 0 && (forward && minus_pos >= selStart && LiteralsOnly(selStart, minus_pos + 1) ||
                            !forward && minus_pos < selStart && LiteralsOnly(minus_pos, selStart)) ||
                        selEnd >= 0 && minus_pos >= selStart && minus_pos < selEnd)
                    {
                        return ChangeToPositive(forceValueChanged);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The trailing-minus counterpart of ClearPrefixedMinus. It uses the last minus in the text
        /// and requires only literals from it to the end.
        /// </summary>
        private bool ClearSuffixedMinus(int selStart, int selEnd, bool forward, bool forceValueChanged)
        {
            if (_formatField.SuffixedByMinus)
            {
                int minus_pos = Text.LastIndexOf(_nfi.NegativeSign);
                if (minus_pos >= 0 && LiteralsOnly(minus_pos, _innerFormat.Length))
                {
                    if (selEnd < 0 && (forward && minus_pos >= selStart && LiteralsOnly(selStart, minus_pos + 1) ||
                            !forward && minus_pos < selStart && LiteralsOnly(minus_pos, selStart)) ||
                        selEnd >= 0 && minus_pos >= selStart && minus_pos < selEnd)
                    {
                        return ChangeToPositive(forceValueChanged);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// With inverse set (F9) the sign toggles; otherwise it is set to negative for '-' and
        /// positive for '+'. An empty box only records the sign in _formattedNumber, so the next
        /// digit typed inherits it. In the exponent section the exponent's sign changes, and the
        /// number is recomputed only when exponent digits exist. The field switches only if Negate
        /// reports success.
        /// </summary>
        private void ChangeSign(bool inverse, bool negative)
        {
            string prevText = Text;
            CheckPosition();
            bool valueChanged = false;

            if (ValueIsNull)
            {
                if (inverse || _formattedNumber.IsNegative ^ negative)
                {
                    _formattedNumber.IsNegative = !_formattedNumber.IsNegative;
                    if (_formattedNumber.IsNegative)
                    {
                        _formatField = _negativeField;
                    }
                    else
                    {
                        _formatField = _positiveField;
                    }
                }
            }
            else
            {
                if (_section != CurrentSection.Exponent)
                {
                    if ((inverse || _number.IsNegative ^ negative) && _number.Negate())
                    {
                        if (_number.IsNegative)
                        {
                            _formatField = _negativeField;
                        }
                        else
                        {
                            _formatField = _positiveField;
                        }
                        _number.Format(_formatField, _formattedNumber);
                        valueChanged = true;
                    }
                }
                else
                {
                    if (inverse || _formattedNumber.IsExpNegative ^ negative)
                    {
                        _formattedNumber.IsExpNegative = !_formattedNumber.IsExpNegative;
                        if (_formattedNumber.ExpDigits.Length > 0)
                        {
                            _number.AssignNumber(_formattedNumber, false);
                            valueChanged = true;
                        }
                    }
                }
            }

            NotifyTextChanged(prevText, true, false, valueChanged);
        }

        /// <summary>
        /// An empty box has no value to change, so the caller decides via forceValueChanged. A
        /// negative number that Negate accepts always counts as a value change. It returns false
        /// when neither case applies.
        /// </summary>
        private bool ChangeToPositive(bool forceValueChanged)
        {
            if (ValueIsNull && _formattedNumber.IsNegative)
            {
                _formatField = _positiveField;
                _formattedNumber.IsNegative = false;
                NotifyTextChanged(null, true, false, forceValueChanged);
                return true;
            }
            if (_number.IsNegative && _number.Negate())
            {
                _formatField = _positiveField;
                _formattedNumber.IsNegative = false;
                NotifyTextChanged(null, true, false, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only with the caret in the integer part or nowhere, so typing the separator in the
        /// decimal or exponent part does nothing and returns false. Entering the decimal part
        /// discards existing decimal digits. For example, in "12.34" with the caret after "12",
        /// typing '.' leaves "12." with the caret after the separator. An empty box is also
        /// assigned and flagged as changed.
        /// </summary>
        private bool DisplayDecimalSeparator()
        {
            CheckPosition();
            if (_section == CurrentSection.Nothing || _section == CurrentSection.Integer)
            {
                ClearSelection();
                string prevText = Text;
                bool valueChanged = false;

                _section = CurrentSection.Decimal;
                _position = 0;

                if (ValueIsNull || _formattedNumber.DecDigits.Length > 0)
                {
                    _formattedNumber.DecDigits = string.Empty;
                    _number.AssignNumber(_formattedNumber, false);
                    valueChanged = true;
                }
                NotifyTextChanged(prevText, true, false, valueChanged);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works only on a non-empty box whose format allows an exponent. Existing exponent digits
        /// are discarded and the caret moves into the exponent part.
        /// </summary>
        private bool DisplayExponent()
        {
            if (!ValueIsNull && _formatField.ExponentPartAllowable)
            {
                ClearSelection();
                string prevText = Text;
                bool valueChanged = false;

                _section = CurrentSection.Exponent;
                _position = 0;

                if (_formattedNumber.ExpDigits.Length > 0)
                {
                    _formattedNumber.ExpDigits = string.Empty;
                    _number.AssignNumber(_formattedNumber, false);
                    valueChanged = true;
                }
                NotifyTextChanged(prevText, true, false, valueChanged);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the caret left to the nearest boundary next to a tagged character, passing over
        /// runs of literals. If it would stop just before a separator or exponent prefix whose left
        /// neighbour is a literal or another code of the same kind, it keeps going. For "$.5",
        /// tagged "052", the caret at 2 passes 1 and lands at 0, and a multi-character separator is
        /// crossed in one press.
        /// </summary>
        private void ProcessLeftArrowKey()
        {
            int pos = TextBoxControl.SelectionStart;
            int newPos;
            while (true)
            {
                newPos = 0;
                for (int i = pos - 1; i >= 0; i--)
                {
                    if (_innerFormat[i] != LiteralChar)
                    {
                        newPos = i + 1;
                        if (newPos == pos)
                        {
                            newPos--;
                            break;
                        }
                        break;
                    }
                }
                pos = newPos;
                if (newPos <= 0)
                    break;
                if (_innerFormat[newPos] == DecimalDotChar)
                {
                    if (_innerFormat[newPos - 1] == LiteralChar || _innerFormat[newPos - 1] == DecimalDotChar)
                    {
                        continue;
                    }
                }
                if (_innerFormat[newPos] == ExpPrefixChar)
                {
                    if (_innerFormat[newPos - 1] == LiteralChar || _innerFormat[newPos - 1] == ExpPrefixChar)
                    {
                        continue;
                    }
                }
                break;
            }
            TextBoxControl.Select(newPos, 0);
        }

        /// <summary>
        /// Mirror of ProcessLeftArrowKey. A tagged character at the caret is stepped over;
        /// otherwise the caret jumps across literals to just before the next tagged character. The
        /// same rule prevents stopping in front of a separator or prefix preceded by a literal or
        /// its own kind.
        /// </summary>
        private void ProcessRightArrowKey()
        {
            int pos = TextBoxControl.SelectionStart;
            int newPos;
            while (true)
            {
                newPos = _innerFormat.Length;
                for (int i = pos; i < newPos; i++)
                {
                    if (_innerFormat[i] != LiteralChar)
                    {
                        if (i == pos)
                        {
                            newPos = i + 1;
                            break;
                        }
                        newPos = i;
                        break;
                    }
                }
                pos = newPos;
                if (newPos >= _innerFormat.Length)
                    break;
                if (_innerFormat[newPos] == DecimalDotChar)
                {
                    if (_innerFormat[newPos - 1] == LiteralChar || _innerFormat[newPos - 1] == DecimalDotChar)
                    {
                        continue;
                    }
                }
                if (_innerFormat[newPos] == ExpPrefixChar)
                {
                    if (_innerFormat[newPos - 1] == LiteralChar || _innerFormat[newPos - 1] == ExpPrefixChar)
                    {
                        continue;
                    }
                }
                break;
            }
            TextBoxControl.Select(newPos, 0);
        }

        /// <summary>
        /// The order is whole-text selection, then partial selection, then a minus just ahead, then
        /// one digit to the right of the caret. In the integer part the removed index is Length -
        /// _position. For example, "1234" with the caret after "12" (position 2) loses the '3' and
        /// becomes "124", and the decremented position keeps the caret after "12". Decimal digits
        /// are removed at _position without moving the caret.
        /// </summary>
        private void ProcessDeleteKey()
        {
            int selLen = TextBoxControl.SelectionLength;
            if (ClearAll_IfSelected(selLen))
                return;

            int selStart = TextBoxControl.SelectionStart;
            CheckPosition();
            if (ClearSelection(selStart, selLen) ||
                ClearPrefixedMinus(selStart, -1, true, false) ||
                ClearSuffixedMinus(selStart, -1, true, false))
            {
                return;
            }

            string prevText = Text;
            bool valueChanged = true;

            string sd;
            if (_section == CurrentSection.Integer && _position > 0)
            {
                sd = _formattedNumber.IntDigits;
                _formattedNumber.IntDigits = sd.Remove(sd.Length - _position, 1);
                _position--;
            }
            else
            {
                sd = _formattedNumber.DecDigits;
                if (_section == CurrentSection.Decimal && _position < sd.Length)
                {
                    _formattedNumber.DecDigits = sd.Remove(_position, 1);
                }
                else if (_section == CurrentSection.Exponent && _position > 0)
                {
                    sd = _formattedNumber.ExpDigits;
                    _formattedNumber.ExpDigits = sd.Remove(sd.Length - _position, 1);
                    _position--;
                }
                else
                {
                    // At the end of a part nothing is removed, but the text is still redrawn and
                    // the caret restored.
                    valueChanged = false;
                }
            }
            if (valueChanged)
            {
                _number.AssignNumber(_formattedNumber, true);
            }

            NotifyTextChanged(prevText, true, false, valueChanged);
        }

        /// <summary>
        /// Routes one character. Digits are always accepted, and A-F only for hex formats; that
        /// check comes first, so 'e' is a digit in hex formats. A sign deletes the selection and
        /// then sets the sign. Only the first character of the decimal separator is compared. The
        /// backspace character deletes, and every other character is ignored.
        /// </summary>
        private void ProcessKeyPress(char c)
        {
            if ((c >= '0' && c <= '9') || _formatField.IsHex && ((c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f')))
            {
                ProcessDigitKeyPress(c);
            }
            else if (c == '+' || c == '-')
            {
                ClearSelection();
                ChangeSign(false, c == '-');
            }
            else
            {
                if (!_skipNextDecimalSeparator && _formatField.DecimalPartAllowable && _formatField.DecimalSeparator.Length > 0 &&
                    c == _formatField.DecimalSeparator[0])
                {
                    DisplayDecimalSeparator();
                }
                else if (c == 'e' || c == 'E')
                {
                    DisplayExponent();
                }
                else if (c == (char)(Keys)Keys.Back)
                {
                    ProcessBackspaceKey();
                }
            }
        }

        /// <summary>
        /// Inserts a digit at the caret. In the integer part it goes at index Length - _position
        /// with the position unchanged, which keeps the caret after the new digit: "12" with
        /// position 1 and '9' gives "192". When the integer part already holds MaxIntDigitCount
        /// digits, the key changes nothing. Decimal digits go at _position, which then advances.
        /// The exponent takes at most two digits.
        /// </summary>
        private void ProcessDigitKeyPress(char c)
        {
            ClearSelection();
            CheckPosition();
            bool valueChanged = true;
            string sd = _formattedNumber.IntDigits;

            if (_section == CurrentSection.Integer || _section == CurrentSection.Nothing)
            {
                if (sd.Length < _formatField.MaxIntDigitCount)
                {
                    _formattedNumber.IntDigits = sd.Insert(sd.Length - _position, new string(c, 1));
                }
                else
                {
                    sd = _formattedNumber.DecDigits;
                    if (_section == CurrentSection.Decimal && sd.Length < _formatField.MaxDecDigitCount)
                    {
                        _formattedNumber.DecDigits = sd.Insert(_position, new string(c, 1));
                        _position++;
                    }
                    else
                    {
                        sd = _formattedNumber.ExpDigits;
                        if (_section == CurrentSection.Exponent && sd.Length < 2)
                        {
                            _formattedNumber.ExpDigits = sd.Insert(sd.Length - _position, new string(c, 1));
                        }
                        else
                        {
                            valueChanged = false;
                        }
                    }
                }
            }
            else
            {
                sd = _formattedNumber.DecDigits;
                if (_section == CurrentSection.Decimal && sd.Length < _formatField.MaxDecDigitCount)
                {
                    _formattedNumber.DecDigits = sd.Insert(_position, new string(c, 1));
                    _position++;
                }
                else
                {
                    sd = _formattedNumber.ExpDigits;
                    if (_section == CurrentSection.Exponent && sd.Length < 2)
                    {
                        _formattedNumber.ExpDigits = sd.Insert(sd.Length - _position, new string(c, 1));
                    }
                    else
                    {
                        valueChanged = false;
                    }
                }
            }

            if (valueChanged)
            {
                _number.AssignNumber(_formattedNumber, false);
                // A null prevText makes NotifyTextChanged raise TextChanged without comparing
                // texts.
                NotifyTextChanged(null, true, false, valueChanged);
            }
        }

        /// <summary>
        /// Removes the digit left of the caret, after the same selection and minus checks as
        /// Delete. A caret right after an empty separator or exponent prefix only leaves that part,
        /// and the redraw drops the separator. In the integer part "1234" with position 2 loses
        /// index 1, giving "134" with the caret before "34". Decimal positions step back and then
        /// remove.
        /// </summary>
        private void ProcessBackspaceKey()
        {
            int selLen = TextBoxControl.SelectionLength;
            if (ClearAll_IfSelected(selLen))
                return;

            int selStart = TextBoxControl.SelectionStart;
            CheckPosition();
            if (ClearSelection(selStart, selLen) ||
                ClearPrefixedMinus(selStart, -1, false, false) ||
                ClearSuffixedMinus(selStart, -1, false, false))
            {
                return;
            }
            string prevText = Text;
            bool valueChanged = false;

            if (_section == CurrentSection.Decimal && _formattedNumber.DecDigits.Length == 0)
            {
                _section = CurrentSection.Integer;
                _position = 0;
            }
            else if (_section == CurrentSection.Exponent && _formattedNumber.ExpDigits.Length == 0)
            {
                if (_formattedNumber.DecDigits.Length > 0)
                {
                    _section = CurrentSection.Decimal;
                    _position = 29;
                }
                else
                {
                    _section = CurrentSection.Integer;
                    _position = 0;
                }
            }
            else
            {
                string sd = _formattedNumber.IntDigits;
                if (_section == CurrentSection.Integer && _position < sd.Length)
                {
                    _formattedNumber.IntDigits = sd.Remove(sd.Length - _position - 1, 1);
                    valueChanged = true;
                }
                else if (_section == CurrentSection.Decimal && _position > 0)
                {
                    _position--;
                    _formattedNumber.DecDigits = _formattedNumber.DecDigits.Remove(_position, 1);
                    valueChanged = true;
                }
                else
                {
                    sd = _formattedNumber.ExpDigits;
                    if (_section == CurrentSection.Exponent && _position < sd.Length)
                    {
                        _formattedNumber.ExpDigits = sd.Remove(sd.Length - _position - 1, 1);
                        valueChanged = true;
                    }
                }
            }
            if (valueChanged)
            {
                _number.AssignNumber(_formattedNumber, true);
            }

            NotifyTextChanged(prevText, true, false, valueChanged);
        }

        private void SpinUpButton_Click(object sender, EventArgs e)
        {
            IncValueEx();
        }

        private void SpinDownButton_Click(object sender, EventArgs e)
        {
            DecValueEx();
        }

        private void TextBox_Click(object sender, EventArgs e)
        {
            InputComponent.RaiseClick(true);
        }

        private void TextBox_DoubleClick(object sender, EventArgs e)
        {
            InputComponent.RaiseDoubleClick(true);
        }

        /// <summary>
        /// Reacts only to changes not made by UpdateText. An emptied text box makes the value
        /// empty, and any other outside edit is overwritten by regenerating the text from the
        /// number.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!InternalTextChange)
            {
                if (Text.Length == 0)
                {
                    ValueIsNull = true;
                    return;
                }
                UpdateText();
            }
        }

        /// <summary>
        /// Runs after the component's own KeyDown handlers and only if they left the key unhandled.
        /// Enter commits through RaiseValidation with Cancel preset when out of range. Escape
        /// restores the baseline and raises validation again without commit if the last one failed.
        /// Up and Down step directly, without a SpinButtonClick event.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            InputComponent.RaiseKeyDown(e);
            if (!e.Handled)
            {
                _skipNextDecimalSeparator = false;

                switch (e.KeyData)
                {
                    case Keys.Enter:
                        if (ValueChanged)
                        {
                            RaiseValidation(true, !CheckBounds());
                        }
                        e.Handled = true;
                        break;

                    case Keys.Escape:
                        if (ValueChanged)
                        {
                            OnCancelChanges();
                            if (ValidationFailed)
                            {
                                RaiseValidation(false, false);
                            }
                        }
                        e.Handled = true;
                        break;

                    case Keys.Control | Keys.A:
                        TextBoxControl.SelectAll();
                        e.Handled = true;
                        break;

                    case Keys.F9:
                        if (!ReadOnly)
                        {
                            ChangeSign(true, false);
                            e.Handled = true;
                        }
                        break;

                    case Keys.Left:
                        if (!ReadOnly)
                        {
                            ProcessLeftArrowKey();
                            e.Handled = true;
                        }
                        break;

                    case Keys.Right:
                        if (!ReadOnly)
                        {
                            ProcessRightArrowKey();
                            e.Handled = true;
                        }
                        break;

                    case Keys.Delete:
                        if (!ReadOnly)
                        {
                            ProcessDeleteKey();
                            e.Handled = true;
                        }
                        break;

                    // KeyData equals Keys.X only with no modifiers, so Ctrl+X is not caught here.
                    case Keys.X:
                        if (!ReadOnly)
                        {
                            if (DisplayExponent())
                            {
                                e.Handled = true;
                            }
                        }
                        break;

                    // The flag is set before the read-only check, so the KeyPress that follows
                    // this key is never taken as a separator.
                    case Keys.Decimal:
                        _skipNextDecimalSeparator = true;
                        if (!ReadOnly)
                        {
                            if (_formatField.DecimalPartAllowable && DisplayDecimalSeparator())
                            {
                                e.Handled = true;
                            }
                        }
                        break;

                    case Keys.Up:
                        IncValue();
                        e.Handled = true;
                        break;

                    case Keys.Down:
                        DecValue();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Every character except three control characters is marked handled, so the text box never
        /// inserts text itself and all editing goes through ProcessKeyPress. In read-only mode
        /// characters are still swallowed, only not processed.
        /// </summary>
        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            InputComponent.RaiseKeyPress(e);
            if (!e.Handled)
            {
                if (e.KeyChar != '\u0003' &&
                    e.KeyChar != '\u0016' &&
                    e.KeyChar != '\u0018')
                {
                    if (!ReadOnly)
                    {
                        ProcessKeyPress(e.KeyChar);
                    }
                    e.Handled = true;
                }
            }
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            InputComponent.RaiseKeyUp(e);
        }

        /// <summary>
        /// Returns at once during re-entry or when focus is redirected to an element awaiting
        /// validation. On first focus it records the baseline unless an uncommitted change is
        /// pending. Keyboard focus selects all at once. Focus from a mouse press sets JustFocused
        /// so that TextBox_MouseUp selects all after the click.
        /// </summary>
        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            if (InGotFocus || FocusNotValidatedElementIfNecessary())
            {
                return;
            }
            if (!HasFocus)
            {
                HasFocus = true;
                if (!ValueChanged)
                {
                    _prevValueIsNull = ValueIsNull;
                    _prevValue = Value;
                }
                OnHotChanged();
            }

            if (InFocusIfAvailable)
            {
                JustFocused = false;
            }
            else
            {
                if (!InputUtil.IsMouseDownInControl(_textBoxElement.TextBox))
                {
                    _textBoxElement.TextBox.SelectAll();
                }
                else
                {
                    JustFocused = true;
                }
            }
        }

        /// <summary>
        /// The selection collapses to the start of the text.
        /// </summary>
        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            _textBoxElement.TextBox.Select(0, 0);

            if (HasFocus)
            {
                HasFocus = false;
                OnHotChanged();
            }
        }

        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            RaisePanelMouseDown(e, TextBoxControl);
        }

        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            RaisePanelMouseMove(e, TextBoxControl);
        }

        /// <summary>
        /// Finishes the select-all deferred by TextBox_GotFocus on a left-button release.
        /// JustFocused is cleared after any button, so only the first click after focusing selects
        /// all.
        /// </summary>
        private void TextBox_MouseUp(object sender, MouseEventArgs e)
        {
            RaisePanelMouseUp(e, TextBoxControl);

            if (e.Button == MouseButtons.Left)
            {
                if (JustFocused)
                {
                    _textBoxElement.TextBox.SelectAll();
                }
            }
            JustFocused = false;
        }
        #endregion
    }
}
