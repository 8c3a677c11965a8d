using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Mnemonic and key-tip activation both end in FocusAndSelectAll on the inner text box, so the
    /// user can overwrite the whole value at once; ITextBoxHolder gives that text box element the
    /// focus state and the owning ribbon item.
    /// </summary>
    internal class XRibbonNumericBox : XRibbonElement, IMnemonicElement, IKeyTipOwner, ITextBoxHolder
    {
        // All digits in this text must be unique!
        // ... because they are generated instead of all other chars.
        private const char IntDigitChar = '1';
        private const char DecDigitChar = '2';
        private const char ExpPrefixChar = '3';
        private const char ExpDigitChar = '4';

        // These chars more important then digits.
        private const char DecimalDotChar = '5';
        private const char LiteralChar = '0';

        // Fields
        private ImageElement _imageElement;
        private AeroTextElement _labelElement;
        private SizableTextBoxElement _textBoxElement;
        private HitTestableOuterPanel _outerPanel;
        private HitTestableTextPanel _textPanel;
        private DockPanel _spinPanel;
        private RibbonRepeatButtonElement _spinUpButton;
        private RibbonRepeatButtonElement _spinDownButton;
        private RowPanel _upArrowElement;
        private RowPanel _downArrowElement;
        private XView _toolTipHolder;
        private string _keyTip = string.Empty;
        private HorizontalAlignment _textAlign;
        private decimal _minValue;
        private decimal _maxValue = 100;
        private decimal _increment = 1;
        private string _format = string.Empty;
        private int _decimalPlaces = -1;
        private string _currencySymbol = string.Empty;
        /// <summary>
        /// -1 keeps the culture's own pattern: UpdateFormat copies a pattern into the cloned
        /// NumberFormatInfo only when it is zero or greater.
        /// </summary>
        private int _positivePattern = -1;
        private int _negativePattern = -1;
        // NumberFormat Info
        private NumberFormatInfo _nfi;
        /// <summary>
        /// Parsed formats for non-negative and negative values; _formatField points at one of them
        /// and is switched whenever the sign of the number changes, so the display picks up the
        /// negative pattern.
        /// </summary>
        private NumericFormatField _positiveField;
        private NumericFormatField _negativeField;
        /// <summary>
        /// The value being edited; an empty number is what ValueIsNull reports.
        /// </summary>
        private UniversalNumber _number;
        /// <summary>
        /// Sign plus the integer, decimal and exponent digit strings shown in the box; key handlers
        /// edit these strings first and then reparse them into _number with AssignNumber.
        /// </summary>
        private FormattedNumber _formattedNumber;
        private NumericFormatField _formatField;
        /// <summary>
        /// Caret location kept apart from the formatting: _section names the part the caret is in
        /// and _position counts digits, those to the right of the caret for Integer and Exponent
        /// and those to its left for Decimal. Example: in "1,234.56" with the caret between 2 and 3
        /// the section is Integer and the position 2.
        /// </summary>
        private CurrentSection _section;
        private int _position;
        /// <summary>
        /// Role tags for the current Text, one per character; see the constants above.
        /// </summary>
        private string _innerFormat = string.Empty;
        // Value Processing
        private decimal _prevValue;
        /// <summary>
        /// Left gap, before scaling, given to the outer panel while the label is shown in a group;
        /// UpdateGroupSizing removes it when the label is hidden.
        /// </summary>
        private int _gapBeforeTextArea;
        /// <summary>
        /// Nothing means the caret has not been located; RestorePosition treats it as the end of
        /// the number, trying the exponent, then the decimal part, then the integer part.
        /// </summary>
        private enum CurrentSection
        {
            Nothing,
            Integer,
            Decimal,
            Exponent,
        }
        private bool _prevValueIsNull;
        /// <summary>
        /// Set by the numeric-keypad Decimal key after KeyDown has already handled it, so the
        /// KeyPress character that follows is not taken as a second separator; each KeyDown the
        /// owner leaves unhandled clears it, and so do the Text setter and Paste.
        /// </summary>
        private bool _skipNextDecimalSeparator;

        /// <summary>
        /// The positive field starts as the current one and stays so until a negative value is
        /// assigned or typed; formats themselves are built by UpdateFormat.
        /// </summary>
        internal XRibbonNumericBox(RibbonNumericBox ribbonNumericBox)
            : base(ribbonNumericBox)
        {
            _nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            _positiveField = new NumericFormatField(this, false);
            _negativeField = new NumericFormatField(this, true);
            _formatField = _positiveField;
            _formattedNumber = new FormattedNumber();
            _number = new UniversalNumber();
        }

        /// <summary>
        /// Builds the element tree: image, label and an outer panel that holds a text panel, which
        /// in turn holds the text box and a spin panel with the up button docked top and the down
        /// button bottom, each carrying an arrow row. All editing happens in the text box handlers
        /// wired here.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Fields init.
            _imageElement = new ImageElement();
            _labelElement = new AeroTextElement(null);
            _textBoxElement = new SizableTextBoxElement(this);

            _spinPanel = new SpinDockPanel(this);
            _spinUpButton = new RibbonRepeatButtonElement(this, "More");
            _spinDownButton = new RibbonRepeatButtonElement(this, "Less");
            _upArrowElement = new RowPanel();
            _downArrowElement = new RowPanel();
            _spinPanel.AddChild(_spinUpButton, DockStyle.Top);
            _spinPanel.AddChild(_spinDownButton, DockStyle.Bottom);
            _spinUpButton.Children.Add(_upArrowElement);
            _spinDownButton.Children.Add(_downArrowElement);

            _textPanel = new HitTestableTextPanel(this);
            _textPanel.Children.Add(_textBoxElement);
            _textPanel.Children.Add(_spinPanel);

            // Specific default values
            _textBoxElement.TextAreaWidth = Util.Scale(60);

            _outerPanel = new HitTestableOuterPanel(this);
            _outerPanel.Children.Add(_textPanel);

            Children.Add(_imageElement);
            Children.Add(_labelElement);
            Children.Add(_outerPanel);

            // Default Visibility
            _imageElement.Visible = false;
            _labelElement.Visible = false;

            // EventHandlers
            var tb = _textBoxElement.TextBox;
            tb.TextChanged += this.TextBox_TextChanged;
            tb.GotFocus += new EventHandler(this.TextBox_GotFocus);
            tb.LostFocus += new EventHandler(this.TextBox_LostFocus);
            tb.KeyDown += new KeyEventHandler(this.TextBox_KeyDown);
            tb.KeyUp += new KeyEventHandler(this.TextBox_KeyUp);
            tb.KeyPress += new KeyPressEventHandler(this.TextBox_KeyPress);
            tb.MouseDown += new MouseEventHandler(this.TextBox_MouseDown);
            tb.MouseUp += new MouseEventHandler(this.TextBox_MouseUp);
            tb.ParentChanged += this.TextBox_ParentChanged;

            // Both spin buttons auto-repeat while held, first after Delay and then every Interval;
            // SpinButtonPressDelay and SpinButtonPressInterval keep the two buttons set alike.
            _spinUpButton.Delay = 500;
            _spinUpButton.Interval = 150;
            _spinUpButton.Click += this.SpinUpButton_Click;
            _spinDownButton.Delay = 500;
            _spinDownButton.Interval = 150;
            _spinDownButton.Click += this.SpinDownButton_Click;
        }

        internal override void Dispose()
        {
            // The small image is disposed only when DisposeSmallImage marks it as owned here, and
            // the flag is cleared so a later call cannot dispose it again.
            if (DisposeSmallImage)
            {
                _imageElement.Image.Dispose();
                DisposeSmallImage = false;
            }
            base.Dispose();
        }

        internal override bool CanBeAddedToQat
        {
            get
            {
                return true;
            }
        }

        internal override bool SupportsImageProperty()
        {
            return true;
        }

        #region IMnemonicElement

        bool IMnemonicElement.HandleMnemonic()
        {
            _textBoxElement.FocusAndSelectAll();
            return true;
        }

        #endregion

        #region IKeyTipOwner

        string IKeyTipOwner.GetKeyTip()
        {
            return this.GetFinalKeyTip();
        }
        Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
        {
            // Common function
            return this.GetKeyTipLocation(size, rc);
        }
        IKeyTipGenerator IKeyTipOwner.PerformAction()
        {
            _textBoxElement.FocusAndSelectAll();
            return null;
        }

        #endregion
        #region XRibbonComboBoxBase

        /// <summary>
        /// Key tip stored for this item; GetItemKeyTip returns it unchanged.
        /// </summary>
        internal string KeyTip
        {
            get
            {
                return _keyTip;
            }
            set
            {
                _keyTip = value;
            }
        }
        internal override string GetItemKeyTip()
        {
            return _keyTip;
        }
        internal override string GetItemKeyLabel()
        {
            return this.Label;
        }

        #endregion

        #region ITextBoxHolder

        bool ITextBoxHolder.Focused
        {
            get
            {
                return base.Focused;
            }
        }
        RibbonItem ITextBoxHolder.RibbonItem
        {
            get
            {
                return (RibbonItem)base.RibbonItem;
            }
        }

        #endregion

        #region XRibbonElement

        protected override AccessibleRole AccRole
        {
            get
            {
                return AccessibleRole.Grouping;
            }
        }

        protected override string AccName
        {
            get
            {
                // An empty label falls back to the base accessible name; otherwise the label is
                // used without its hot-key prefix.
                if (this.Label.Length <= 0)
                {
                    return base.AccName;
                }
                return Util.RemoveHotKeyPrefix(this.Label);
            }
        }
        protected override string AccValue
        {
            get
            {
                return this.RibbonNumericBox.Text;
            }
            set
            {
                // Accessibility can set the value only while the element is enabled and either
                // visible or auto-hidden; the text goes through the owner's Text, not straight
                // into the text box.
                if (this.IsEnabled)
                {
                    if (this.IsVisible || this.AutoHidden)
                    {
                        this.RibbonNumericBox.Text = value;
                    }
                }
            }
        }
        protected override ArrayList AccChildren
        {
            get
            {
                // A new list is built on each read, exposing the text box and spin panel as
                // accessible children.
                return new ArrayList() { _textBoxElement, _spinPanel };
            }
        }

        internal TextBox TextBox
        {
            get
            {
                return _textBoxElement.TextBox;
            }
        }

        internal bool ReadOnly
        {
            get
            {
                return _textBoxElement.ReadOnly;
            }
            set
            {
                _textBoxElement.ReadOnly = value;
            }
        }

        internal override string ToolTip
        {
            get
            {
                return base.ToolTip;
            }
            // The tooltip is registered on the inner TextBox through the host XView. If the host
            // changed since the last registration, the old host's entry is cleared first;
            // _toolTipHolder remembers the host only while a non-empty tooltip is registered, so
            // TextBox_ParentChanged knows where to remove it.
            set
            {
                if (base.ToolTip != value)
                {
                    base.ToolTip = value;

                    var hc = this.HostControl as XView;

                    if (hc != _toolTipHolder && _toolTipHolder != null)
                    {
                        // ToolTip may be outdated.
                        if (_toolTipHolder.ShowToolTips)
                            _toolTipHolder.EffectiveTooltip.SetToolTipInt(this.TextBox, null);
                        _toolTipHolder = null;
                    }
                    if (hc != null && hc.ShowToolTips)
                    {
                        hc.EffectiveTooltip.SetToolTipInt(this.TextBox, value);
                        if (!string.IsNullOrEmpty(value))
                        {
                            _toolTipHolder = hc;
                        }
                        else
                        {
                            _toolTipHolder = null;
                        }
                    }
                }
            }

        }
        internal string Text
        {
            get
            {
                return TextBox.Text;
            }
            // Assigned text is replayed character by character through ProcessKeyPress, as if
            // typed, so only digits, signs, the decimal separator, 'e'/'E' and backspace count and
            // other characters are skipped; with '.' as separator, "1,234.5" yields 1234.5.
            // TextUpdating is set for the replay and then restored to its earlier value, so nested
            // callers keep their own state.
            set
            {
                bool prevTxtUpd = TextUpdating;
                TextUpdating = true;
                // Format, DecimalPlaces and NegativePattern skip UpdateFormat while the item is
                // initializing, so the format is built here when the current field is still empty.
                if (_formatField.IsEmpty)
                    UpdateFormat();
                _skipNextDecimalSeparator = false;
                ClearAll();
                for (int i = 0; i < value.Length; i++)
                {
                    ProcessKeyPress(value[i]);
                }
                TextUpdating = prevTxtUpd;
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
                // A change of alignment reapplies the theme, since the alignment is written into
                // the text box style in ApplyStyleSet and ApplyTheme.
                if (_textAlign != value)
                {
                    _textAlign = value;
                    this.ReapplyTheme();
                }
            }
        }

        internal string Label
        {
            get
            {
                return _labelElement.Text;
            }
            set
            {
                if (_labelElement.Text != value)
                {
                    _labelElement.Text = value;

                    // The label element is shown only for non-empty text.
                    _labelElement.Visible = (value.Length > 0);
                    this.ReapplyTheme();
                }
            }
        }

        internal int LabelWidth
        {
            get
            {
                // -1 reports an automatic label width.
                return _labelElement.AutoWidth ? -1 : _labelElement.Width;
            }
            set
            {
                if (LabelWidth != value)
                {
                    _labelElement.Width = value;
                    UpdateControlLayout();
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
                    _gapBeforeTextArea = value;
                    UpdateControlLayout();
                }
            }
        }

        internal int TextAreaWidth
        {
            get
            {
                return _textBoxElement.TextAreaWidth;
            }
            set
            {
                if (_textBoxElement.TextAreaWidth != value)
                {
                    _textBoxElement.TextAreaWidth = value;
                    UpdateControlLayout();
                }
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

        internal decimal Value
        {
            get
            {
                return _number.GetValue();
            }
            // Assigning Value also resets the commit baseline and clears ValueChanged, so a value
            // set from code counts as already committed; the text is rebuilt only when the box was
            // empty or the value differs.
            set
            {
                _prevValue = value;
                _prevValueIsNull = false;
                ValueChanged = false;

                if (this.ValueIsNull || value != this.Value)
                {
                    SetValue(value, false, false);
                }
            }
        }

        internal bool ValueIsNull
        {
            get
            {
                return _number.IsEmpty;
            }
            set
            {
                // The baseline is marked null only when value is true, so an assignment of false
                // leaves the baseline as it was.
                if (value)
                    _prevValueIsNull = true;

                // Clearing goes through SetValue with isEmpty so the text and caret are refreshed,
                // with ValueChanged cleared because changed is false.
                if (value && !this.ValueIsNull)
                {
                    SetValue(0, true, false);
                }
            }
        }

        internal decimal Minimum
        {
            get
            {
                return _minValue;
            }
            set
            {
                // Moving the minimum above the current value clamps it at once as a pending
                // change, which the next Enter or focus loss commits; an empty box stays empty.
                _minValue = value;
                if (!this.ValueIsNull && Value < value)
                    SetValue(value, false, true);
            }
        }

        internal decimal Maximum
        {
            get
            {
                return _maxValue;
            }
            set
            {
                // Lowering the maximum below the current value clamps it the same way as Minimum.
                _maxValue = value;
                if (!this.ValueIsNull && Value > value)
                    SetValue(value, false, true);
            }
        }

        internal decimal Increment
        {
            get
            {
                // Step used by the spin buttons and the Up and Down keys.
                return _increment;
            }
            set
            {
                _increment = value;
            }
        }

        internal string Format
        {
            get
            {
                return _format;
            }
            set
            {
                // Changing Format reparses it at once unless the owning item is initializing; then
                // UpdateFormat runs later from UpdateCultureInfo or from the Text setter.
                _format = value;
                if (!this.RibbonItem.Initializing)
                    UpdateFormat();
            }
        }

        internal int DecimalPlaces
        {
            get
            {
                return _decimalPlaces;
            }
            set
            {
                _decimalPlaces = value;
                if (!this.RibbonItem.Initializing)
                    UpdateFormat();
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
                _currencySymbol = value;
                if (!this.RibbonNumericBox.Initializing)
                    UpdateFormat();
            }
        }

        internal int PositivePattern
        {
            get
            {
                return _positivePattern;
            }
            set
            {
                _positivePattern = value;
                if (!this.RibbonNumericBox.Initializing)
                    UpdateFormat();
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
                _negativePattern = value;
                if (!this.RibbonItem.Initializing)
                    UpdateFormat();
            }
        }

        internal void ResetNumericPatterns()
        {
            // Resets both patterns to -1 without calling UpdateFormat, so the culture's patterns
            // come back only on the next format rebuild.
            _positivePattern = -1;
            _negativePattern = -1;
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

        internal NumberFormatInfo NumberFormat
        {
            // UpdateFormat replaces this instance each time it runs, so a reference taken earlier
            // goes stale; changes made to it while RaisePrepareNumberFormat runs are picked up by
            // the format fields.
            get
            {
                return _nfi;
            }
        }

        internal void IncValueEx()
        {
            // Spin-button path: the owner's SpinButtonClick event receives +1 and can cancel the
            // step by setting Handled; the step is also skipped when the text box cannot take
            // focus. DecValueEx does the same with -1.
            SpinButtonClickEventArgs e = new SpinButtonClickEventArgs(1);

            this.RibbonNumericBox.RaiseSpinButtonClick(e);
            if (!e.Handled && FocusIfAvailable(this.TextBox))
            {
                IncValue();
            }
        }
        internal void DecValueEx()
        {
            SpinButtonClickEventArgs e = new SpinButtonClickEventArgs(-1);

            this.RibbonNumericBox.RaiseSpinButtonClick(e);
            if (!e.Handled && FocusIfAvailable(this.TextBox))
            {
                DecValue();
            }
        }

        internal override Element ContentElement
        {
            get
            {
                return _outerPanel;
            }
        }
        internal override void UpdateBackground(bool invalidate)
        {
            if (_textBoxElement != null)
            {
                // With a custom style the theme back images are left alone and only a repaint is
                // requested.
                if (!this.CustomStyle)
                {
                    UpdateBackgroundInt(invalidate);
                }
                else
                {
                    if (invalidate)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// opt is true when the label may be shown, that is when the sizing lacks SmallToCG or the
        /// item restricts its supported sizing. When false, the label is hidden and its text,
        /// without hot-key prefix, becomes the tooltip unless one was set by the user;
        /// LabelInToolTip records this so the tooltip can be cleared when the label returns.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
        {
            // hide desc. label:
            bool opt = (sizing & GroupSizing.SmallToCG) == 0 || SupportedGroupSizing != SupportedGroupSizing.Any;

            _labelElement.Visible = (opt && Label.Length > 0);

            if (opt)
            {
                if (LabelInToolTip)
                {
                    this.ToolTip = string.Empty;
                    LabelInToolTip = false;
                }
            }
            else
            {
                if (LabelInToolTip || ToolTip.Length == 0)
                {
                    this.ToolTip = Util.RemoveHotKeyPrefix(Label);
                    LabelInToolTip = true;
                }
            }

            Style st = _outerPanel.Style;
            // The outer panel gets a scaled left margin only while the label is shown; comparing
            // Left first avoids marking the panel dirty when nothing changed.
            Thickness th = opt ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;

            if (st != null)
            {
                if (st.Margins.Left != th.Left)
                {
                    st.Margins = th;
                    _outerPanel.SetDirty();
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves dynamic styles by name for the XStyleSet path, returning true for the names
        /// handled below and false for any other.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet colors = rs.ColorSet;

            switch (ds.Name)
            {
                #region Text Colors

                case "OuterText":
                case "OuterTextWithHotKey":
                    if (!IsEnabled)
                        ds.ForeColor = colors[StyleColor.StatusBarDisabledText];
                    else
                        ds.ForeColor = colors[StyleColor.StatusBarText];
                    return true;

                case "NormalText":
                    if (!this.IsEnabled)
                        ds.ForeColor = colors[StyleColor.DisabledText];
                    else
                        ds.ForeColor = colors[StyleColor.Text];
                    return true;

                case "ConfigText":
                    if (!this.IsEnabled)
                        ds.ForeColor = colors[StyleColor.ToolBarDisabledText];
                    else
                        ds.ForeColor = colors[StyleColor.ToolBarText];
                    return true;

                case "QatText":
                    if (!this.IsEnabled)
                        ds.ForeColor = colors[StyleColor.FormItemDisabledText];
                    else
                        ds.ForeColor = colors[StyleColor.FormItemText];
                    return true;

                #endregion

                #region Border, Background, Foreground, etc Colors

                case "UpDownOuterPanel":
                    ds.Border = Util.ThickScale(1);
                    if (!IsEnabled)
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.BoxDisabledBorder);
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else if (_outerPanel.IsHot || HasFocus && (!IsMenuItem || IsHot))
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    else
                    {
                        ds.BorderBrush = colors.GetBrush(StyleColor.BoxBorder);
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "BoxText":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = colors[StyleColor.BoxDisabledText];
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                    {
                        ds.ForeColor = colors[StyleColor.BoxText];
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "SpinPanel":
                    if (_spinPanel.IsEnabled && _spinPanel.IsHot)
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxHotBorder);
                    return true;

                case "SpinUpButton":
                    if (!_spinUpButton.IsEnabled)
                    {
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else if (_spinUpButton.IsPressed)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                    }
                    else if (_spinUpButton.IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                    }
                    else
                    {
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "SpinDownButton":
                    if (!_spinDownButton.IsEnabled)
                    {
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else if (_spinDownButton.IsPressed)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                    }
                    else if (_spinDownButton.IsHot)
                    {
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                    }
                    else
                    {
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;

                case "SpinUpArrow":
                    // Arrow glyphs are recoloured from their button's state, checked in the order
                    // disabled, pressed, hot, normal.
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowUp,
                        colors[(!_spinUpButton.IsEnabled) ? StyleColor.BoxDisabledText :
                        _spinUpButton.IsPressed ? StyleColor.BoxPressedText :
                        _spinUpButton.IsHot ? StyleColor.BoxHotText :
                        StyleColor.BoxText], false);
                    return true;

                case "SpinDownArrow":
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown,
                        colors[(!_spinDownButton.IsEnabled) ? StyleColor.BoxDisabledText :
                        _spinDownButton.IsPressed ? StyleColor.BoxPressedText :
                        _spinDownButton.IsHot ? StyleColor.BoxHotText :
                        StyleColor.BoxText], false);
                    return true;

                #endregion

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true when the image appeared or disappeared (the XOR of before and after being
        /// null); swapping one image for another returns false. In custom mode nothing is reloaded
        /// and true is returned.
        /// </summary>
        internal override bool UpdateSmallImage()
        {
            if (CustomMode)
                return true;
            Image prevImage = _imageElement.Image;
            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                prevImage.Dispose();
            }
            _imageElement.Image = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
            if ((prevImage != null) ^ (_imageElement.Image != null))
                return true;
            return false;
        }

        private void UpdateImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                _imageElement.Image.Dispose();
            }
            Image img = GetSourceSmallImage(rs, pal);
            _imageElement.Image = img;
            // The image element is shown only when an image exists.
            _imageElement.Visible = (img != null);
        }

        /// <summary>
        /// Styles the element for the XStyleSet path. The height comes from a constant chosen by
        /// host (top bar, group or config bar, status bar, QAT), with 20 when none matches, and the
        /// inner panels subtract their insets from it in turn.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            _labelElement.AeroMode = false;

            // Set height to auto:
            _outerPanel.Height = -1;

            // Element styles
            Style st = xss[XComboEditStyles.BoxText];
            // Alignment is applied to a clone, so the shared BoxText style of the style set is
            // left unchanged.
            if (_textAlign == HorizontalAlignment.Center)
            {
                st = st.Clone();
                st.HorizontalAlignment = Alignment.Center;
            }
            else if (_textAlign == HorizontalAlignment.Right)
            {
                st = st.Clone();
                st.HorizontalAlignment = Alignment.Far;
            }
            _textBoxElement.Style = st;

            _upArrowElement.Style = xss[XComboEditStyles.SpinUpArrow];
            _upArrowElement.Size = _upArrowElement.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowUp));
            _downArrowElement.Style = xss[XComboEditStyles.SpinDownArrow];
            _downArrowElement.Size = _downArrowElement.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown));

            // Set Height:
            int height = 20; bool inGroup = IsHostedInGroup;
            if (IsHostedInTopBar)
            {
                UpdateImage(rs, StyleImagePalette.FormItem);
                height = xss.RibbonStyle.ConstSet[StyleConst.QatItemHeight];
                _labelElement.Style = xss[XQatStyles.QatText];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.RtlFlippedImage : XCommonStyles.NormalImage];
                int sz = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(sz, sz);
            }
            else if (inGroup || IsHostedInToolConfigBar)
            {
                if (IsHostedInConfigBar)
                {
                    UpdateImage(rs, StyleImagePalette.FormItem);
                    _labelElement.Style = xss[XCommonStyles.ConfigText];
                }
                else
                {
                    UpdateImage(rs, StyleImagePalette.RibbonItem);
                    _labelElement.Style = xss[XCommonStyles.NormalText];
                }
                height = xss.RibbonStyle.ConstSet[StyleConst.SmallItemHeight];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.RtlFlippedMenuImage : XCommonStyles.NormalMenuImage];
                int sz = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(sz, sz);
            }
            else if (IsHostedInStatusBar)
            {
                UpdateImage(rs, StyleImagePalette.StatusBar);
                height = xss.RibbonStyle.ConstSet[StyleConst.StatusBarHeight];
                C1StatusBar sb = this.RibbonItem.RibbonControl as C1StatusBar;
                if(sb != null && sb.AltMode)
                    _labelElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
                else
                    _labelElement.Style = xss[XCommonStyles.OuterText];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.RtlFlippedImage : XCommonStyles.NormalImage];
                int sz = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(sz, sz);
            }
            else if (IsHostedInQAT)
            {
                UpdateImage(rs, StyleImagePalette.FormItem);
                height = xss.RibbonStyle.ConstSet[StyleConst.QatItemHeight];
                _imageElement.Visible = false;
                _labelElement.Visible = false;
                if (LabelInToolTip || ToolTip.Length == 0)
                {
                    this.ToolTip = Util.RemoveHotKeyPrefix(Label);
                    LabelInToolTip = true;
                }
            }

            Height = height;

            // Set Style:
            Style = xss[XComboEditStyles.ComboEdit];

            st = xss[XComboEditStyles.UpDownOuterPanel];
            // Inside a group the panel style is cloned, because UpdateGroupSizing writes margins
            // into it.
            if (inGroup)
                st = st.Clone();
            _outerPanel.Style = st;
            height = _outerPanel.Style.DeflateHeight(height);

            _textPanel.Style = xss[XComboEditStyles.UpDownTextPanel];
            height = _textPanel.Style.DeflateHeight(height);

            _spinPanel.Height = height;
            _spinPanel.Style = xss[XComboEditStyles.SpinPanel];
            // What is left after the outer, text and spin panel insets, less one, is split between
            // the two buttons.
            height = _spinPanel.Style.DeflateHeight(height) - 1;

            _spinUpButton.Width = -1;
            // The up button takes the larger half of an odd height: for 17 it gets 17 - 8 = 9 and
            // the down button 8.
            _spinUpButton.Height = (height - (height >> 1));
            _spinUpButton.Style = xss[XComboEditStyles.SpinUpButton];
            _spinDownButton.Width = -1;
            _spinDownButton.Height = (height >> 1);
            _spinDownButton.Style = xss[XComboEditStyles.SpinDownButton];

            // Update Group sizing
            if (inGroup)
                UpdateGroupSizing(GroupSizing, xss);
        }

        /// <summary>
        /// Same label and tooltip decision as the XStyleSet overload; here the margin is also
        /// copied into the Hot and Disabled sub-styles so it does not change with state.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
        {
            // hide desc. label:
            bool opt = (sizing & GroupSizing.SmallToCG) == 0 || SupportedGroupSizing != SupportedGroupSizing.Any;

            _labelElement.Visible = (opt && Label.Length > 0);

            if (opt)
            {
                if (LabelInToolTip)
                {
                    this.ToolTip = string.Empty;
                    LabelInToolTip = false;
                }
            }
            else
            {
                if (LabelInToolTip || ToolTip.Length == 0)
                {
                    this.ToolTip = Util.RemoveHotKeyPrefix(Label);
                    LabelInToolTip = true;
                }
            }

            Style st = _outerPanel.Style;
            Thickness th = opt ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;

            if (st != null)
            {
                if (st.Margins.Left != th.Left)
                {
                    st.Margins = th;
                    st.Hot.Margins = th;
                    st.Disabled.Margins = th;

                    _outerPanel.SetDirty();
                }
            }
            return true;
        }

        /// <summary>
        /// Styles the element for the RibbonTheme path: image, label, panels, spin buttons and
        /// arrows, then the hot or normal background. Several theme styles are cloned before they
        /// are modified, so the shared theme instances stay unchanged.
        /// </summary>
        internal override void ApplyTheme(RibbonTheme theme)
        {
            // Set height to auto:
            Height = -1;

            _imageElement.Width = -1;
            _imageElement.Height = -1;
            UpdateImage(null, StyleImagePalette.RibbonItem);
            _imageElement.Style = theme[FlipImageRtl ? RibbonStyles.TextElementRtlFlippedImage : RibbonStyles.TextElementNormalImage];
            Style st = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
            if (HasFontPadding)
                st.FontPadding = true;
            _labelElement.Style = st;
            _labelElement.Height = Util.Scale(20);
            _labelElement.AeroMode = false;
            _labelElement.Glowing = false;

            // Set Styles:
            _textPanel.Style = theme[ComboTextStyles.NumericBoxTextPanel];
            _textBoxElement.Style = CustomizeTextBoxStyle(theme[ComboTextStyles.TextBoxInner]);
            // Status bar and QAT hosts use the compact inner panel with a scaled left padding of
            // 3, copied to the Hot and Disabled states, and a height of 20 scaled.
            if (IsHostedInStatusBar || IsHostedInQAT)
            {
                st = theme[ComboTextStyles.ComboBoxInnerPanelQS].Clone();
                st.Padding = Util.ThickScale(3, 0, 0, 0);
                st.Hot.Padding = st.Padding;
                st.Disabled.Padding = st.Padding;
                _outerPanel.Style = st;
                _outerPanel.Height = Util.Scale(20);
            }
            else
            {
                _outerPanel.Style = theme[ComboTextStyles.NumericBoxOuterPanel].Clone();
                if (IsHostedInOuterBar)
                    _outerPanel.Height = Util.Scale(22);
                else
                    _outerPanel.Height = Util.Scale(24);
            }

            // Paddings associated with image and label presence:
            if (IsHostedInGroup)
            {
                Style = CustomizeInnerStyle(theme[ComboTextStyles.ComboEditBox]);

                // Update Group sizing
                UpdateGroupSizing(GroupSizing, theme);
            }
            else
            {
                st = null;
                if (IsHostedInStatusBar)
                {
                    var bt = theme[ComboTextStyles.ComboEditBoxOuter];
                    st = CustomizeOuterStyle(bt);
                }
                else if (IsHostedInToolBar)
                {
                    if (IsOnNonBorderedToolBar)
                    {
                        st = theme[ComboTextStyles.ComboEditBox];
                    }
                    else
                    {
                        bool first, last;
                        // On a bordered toolbar the item style depends on whether this item is
                        // first and/or last: both gives ItemCenter, first only ItemRight, last
                        // only ItemLeft, neither Item.
                        CheckItemPlace(out first, out last);
                        if (first)
                        {
                            st = last ? theme[ToolBarStyles.ItemCenter] : theme[ToolBarStyles.ItemRight];
                        }
                        else
                        {
                            st = last ? theme[ToolBarStyles.ItemLeft] : theme[ToolBarStyles.Item];
                        }
                    }

                    st = CustomizeInnerStyle(st);
                }
                else if (IsHostedInOuterBar)
                {
                    _textBoxElement.AeroMode = true;
                    if (IsHostedInQAT)
                    {
                        _imageElement.Visible = false;
                        _labelElement.Visible = false;
                        if (LabelInToolTip || ToolTip.Length == 0)
                        {
                            this.ToolTip = Util.RemoveHotKeyPrefix(Label);
                            LabelInToolTip = true;
                        }
                    }
                    else if (IsOnAeroTopBar)
                    {
                        _labelElement.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
                        _labelElement.AeroMode = true;
                        _labelElement.Glowing = true;
                    }
                    else if (IsOnAeroConfig)
                    {
                        _labelElement.AeroMode = true;
                    }
                    var bt = theme[ComboTextStyles.ComboEditBoxOuter];
                    st = CustomizeOuterStyle(bt);
                }

                if (st != null)
                {
                    // A left padding separates the box from a visible image or label; with neither
                    // shown the padding is zero.
                    if (_imageElement.Visible || _labelElement.Visible)
                        st.Padding = Util.ThickScale(3, 0, 0, 0);
                    else
                        st.Padding = Util.ThickScale(0);
                    st.Disabled.Padding = st.Padding;
                    base.Style = st;
                }
            }

            // Set TextBoxElement style:
            st = _textBoxElement.Style;

            if (_textAlign == HorizontalAlignment.Center)
            {
                st.HorizontalAlignment = Alignment.Center;
                st.Hot.HorizontalAlignment = Alignment.Center;
                st.Disabled.HorizontalAlignment = Alignment.Center;
            }
            else if (_textAlign == HorizontalAlignment.Right)
            {
                st.HorizontalAlignment = Alignment.Far;
                st.Hot.HorizontalAlignment = Alignment.Far;
                st.Disabled.HorizontalAlignment = Alignment.Far;
            }
            else
            {
                st.HorizontalAlignment = Alignment.Near;
                st.Hot.HorizontalAlignment = Alignment.Near;
                st.Disabled.HorizontalAlignment = Alignment.Near;
            }

            _spinPanel.Height = -1;
            _spinPanel.Style = theme[RibbonStyles.OuterElement];

            // Spin buttons take their hot and pressed back images from the theme and are sized
            // from the hot image.
            st = theme[RibbonStyles.SpinUpButton].Clone();
            st.Hot.BackImage = theme.SpinUpHot;
            st.Pressed.BackImage = theme.SpinUpPressed;
            _spinUpButton.Style = st;
            _spinUpButton.Size = Util.SizeScale(theme.SpinUpHot.Size);
            st = theme[RibbonStyles.SpinDownButton].Clone();
            st.Hot.BackImage = theme.SpinDownHot;
            st.Pressed.BackImage = theme.SpinDownPressed;
            _spinDownButton.Style = st;
            _spinDownButton.Size = Util.SizeScale(theme.SpinDownHot.Size);

            _upArrowElement.Style = theme[RibbonStyles.SpinUpArrow];
            _upArrowElement.Size = Util.SizeScale(_upArrowElement.Style.BackImage.Size);
            _downArrowElement.Style = theme[RibbonStyles.SpinDownArrow];
            _downArrowElement.Size = Util.SizeScale(_downArrowElement.Style.BackImage.Size);

            // Applies the current hot or focused background without forcing a repaint.
            UpdateBackground(false);
        }

        /// <summary>
        /// Switches the outer panel's back image between the theme's hot and normal text-area
        /// images, using the status-bar variant for status bar and QAT hosts; focus counts as hot.
        /// The text brush and spin images are reset only when the back image actually changed, and
        /// a repaint is requested only then and only if invalidate is set.
        /// </summary>
        private void UpdateBackgroundInt(bool invalidate)
        {
            Style stTextBox = _textBoxElement.Style;
            Style stOuter = _outerPanel.Style;
            IRibbonControl owner = this.RibbonItem.RibbonControl;

            if (owner != null && stTextBox != null && stOuter != null)
            {
                RibbonTheme theme = owner.Theme;
                bool changed = false;

                if (_outerPanel.IsHot || HasFocus)
                {
                    if (IsHostedInStatusBar || IsHostedInQAT)
                    {
                        if (stOuter.BackImage != theme.ComboBoxTextAreaOnSBHot)
                        {
                            stOuter.BackImage = theme.ComboBoxTextAreaOnSBHot;
                            changed = true;
                        }
                    }
                    else
                    {
                        if (stOuter.BackImage != theme.TextBoxAreaHot)
                        {
                            stOuter.BackImage = theme.TextBoxAreaHot;
                            changed = true;
                        }
                    }
                    if (changed)
                    {
                        stTextBox.BackBrush = theme.GetBrush(ThemeTextBrush.TextAreaHot);
                        _spinUpButton.Style.BackImage = theme.SpinUpLightHot;
                        _spinDownButton.Style.BackImage = theme.SpinDownLightHot;
                    }
                }
                else
                {
                    if (IsHostedInStatusBar || IsHostedInQAT)
                    {
                        if (stOuter.BackImage != theme.ComboBoxTextAreaOnSB)
                        {
                            stOuter.BackImage = theme.ComboBoxTextAreaOnSB;
                            changed = true;
                        }
                    }
                    else
                    {
                        if (stOuter.BackImage != theme.TextBoxArea)
                        {
                            stOuter.BackImage = theme.TextBoxArea;
                            changed = true;
                        }
                    }
                    if (changed)
                    {
                        stTextBox.BackBrush = theme.GetBrush(ThemeTextBrush.TextArea);
                        _spinUpButton.Style.BackImage = null;
                        _spinDownButton.Style.BackImage = null;
                    }
                }

                if (changed && invalidate)
                    Invalidate();
            }
        }

        internal override Rectangle GetLabelRect(XView xView)
        {
            if (!_labelElement.Visible)
                return Rectangle.Empty;
            return xView.GetBounds(_labelElement);
        }
        internal override Rectangle GetTextRect(XView xView)
        {
            return xView.GetBounds(_textBoxElement);
        }

        /// <summary>
        /// A mouse press on the element outside the text box focuses it and selects all text;
        /// JustFocused is cleared so the text box's own mouse-up does not select again.
        /// </summary>
        internal override void HandleMouseDown()
        {
            if (this.IsEnabled)
            {
                if (!(TextBox.Focused))
                {
                    TextBox.Focus();
                }

                JustFocused = false;
                TextBox.SelectAll();
            }
        }

        // Work with state
        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // The XOR of the new and old hot flags calls OnHotChanged only when the hot state
            // flips.
            if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
                OnHotChanged();
        }

        /// <summary>
        /// Determines whether the specified key is a regular input key that the element should process
        /// or a special key that will process by the parent control.
        /// </summary>
        /// <param name="keyData">Key value.</param>
        public override bool IsInputKey(Keys keyData)
        {
            // While an edit is pending, Return and Escape are claimed as input keys so they reach
            // TextBox_KeyDown to commit or cancel; otherwise the base decides.
            if (ValueChanged)
            {
                if (keyData == Keys.Return || keyData == Keys.Escape)
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Rebuilds the formats from the current culture; TextUpdating keeps the resulting text
        /// refresh from being pushed back to the owner.
        /// </summary>
        internal override void UpdateCultureInfo()
        {
            bool prevTxtUpd = TextUpdating;
            TextUpdating = true;

            UpdateFormat();

            TextUpdating = prevTxtUpd;
        }
        #endregion

        #region Content extraction methods
        private RibbonNumericBox RibbonNumericBox
        {
            get
            {
                return (RibbonNumericBox)RibbonItem;
            }
        }

        #region TextBox and TextBoxElement handling

        /// <summary>
        /// Steps through UpdateValue, which clamps and skips read-only boxes, so Up/Down and the
        /// spin buttons obey the same rules.
        /// </summary>
        private void IncValue()
        {
            UpdateValue(Value + _increment);
        }

        private void DecValue()
        {
            UpdateValue(Value - _increment);
        }

        /// <summary>
        /// Shows value, or empties the box when isEmpty, and resets the caret state to Nothing.
        /// changed becomes ValueChanged, so callers choose between a pending edit (clamping) and an
        /// already committed value (Value setter, cancel); when focused, the whole text is
        /// selected.
        /// </summary>
        private void SetValue(decimal value, bool isEmpty, bool changed)
        {
            if (isEmpty)
            {
                this.ClearAll();
            }
            else
            {
                _position = 0;
                _section = CurrentSection.Nothing;
                _formatField = (value < 0) ? _negativeField : _positiveField;
                _number.AssignValue(value);
                _number.Format(_formatField, _formattedNumber);
                // A negative value the number reports as zero is shown with the positive format,
                // so a zero never carries a minus sign.
                if (_number.IsZero && value < 0)
                {
                    _formatField = _positiveField;
                    _number.Format(_formatField, _formattedNumber);
                }
            }
            ValueChanged = changed;
            UpdateText();
            if (HasFocus)
                this.TextBox.SelectAll();
        }

        /// <summary>
        /// Clamps to the range and hands the value to the owner only when the box is empty or the
        /// value differs. Example: Minimum 0, Maximum 100, Value 98, Increment 5 gives 103, which
        /// is clamped to 100.
        /// </summary>
        private void UpdateValue(decimal newValue)
        {
            if (!ReadOnly)
            {
                if (newValue < _minValue) newValue = _minValue;
                if (newValue > _maxValue) newValue = _maxValue;
                if (this.ValueIsNull || Value != newValue)
                {
                    this.RibbonNumericBox.SetValueInner(false, newValue);
                }
            }
        }

        /// <summary>
        /// Clamps a non-empty value into range as a pending change; Return and focus loss call this
        /// before CommitChanges so only in-range values are committed.
        /// </summary>
        internal void CheckBounds()
        {
            if (!this.ValueIsNull)
            {
                decimal val = Value;

                if (val < _minValue)
                {
                    SetValue(_minValue, false, true);
                }
                else if (val > _maxValue)
                {
                    SetValue(_maxValue, false, true);
                }
            }
        }

        /// <summary>
        /// Clears the pending flag and, if the value or its emptiness differs from the baseline,
        /// adopts it as the new baseline. The display is then rebuilt from the baseline with the
        /// caret state reset, which drops a separator or exponent prefix kept visible only because
        /// the caret was in that section. The owner is updated and ChangeCommitted raised only when
        /// something changed.
        /// </summary>
        internal void CommitChanges()
        {
            ValueChanged = false;

            bool newValueIsNull = ValueIsNull;
            decimal newValue = Value;
            bool valueChanging = false;
            if (_prevValueIsNull != newValueIsNull || !newValueIsNull && _prevValue != newValue)
            {
                _prevValueIsNull = newValueIsNull;
                _prevValue = newValue;
                valueChanging = true;
            }
            if (!_prevValueIsNull) _number.AssignValue(_prevValue);
            _number.Format(_formatField, _formattedNumber);
            _position = 0;
            _section = CurrentSection.Nothing;
            UpdateText();
            if (valueChanging)
            {
                this.RibbonNumericBox.SetValueInner(_prevValueIsNull, _prevValue);  // Source data update
                this.RibbonNumericBox.RaiseChangeCommitted();
            }
        }

        internal void CancelChanges()
        {
            // If the value differs from the baseline it is restored as a non-pending value;
            // otherwise only the text is rebuilt, which drops display-only state such as a typed
            // separator with no digits after it.
            if (_prevValueIsNull != ValueIsNull || !_prevValueIsNull && _prevValue != Value)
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
        }

        /// <summary>
        /// Rebuilds number formatting from the current culture, CurrencySymbol, the two patterns
        /// and Format, then re-renders the text with the caret state reset; the number itself is
        /// kept.
        /// </summary>
        private void UpdateFormat()
        {
            _nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            if (_currencySymbol.Length > 0) _nfi.CurrencySymbol = _currencySymbol;

            // Pattern
            int pattern;

            pattern = _positivePattern;
            // A pattern is copied only into the properties whose accepted range it fits; negative
            // pattern 7, for instance, sets CurrencyNegativePattern and PercentNegativePattern but
            // not NumberNegativePattern, which takes 0 to 4.
            if (pattern >= 0)
            {
                if (pattern <= 3) _nfi.CurrencyPositivePattern = pattern;
                if (pattern <= 3) _nfi.PercentPositivePattern = pattern;
            }
            pattern = _negativePattern;
            if (pattern >= 0)
            {
                if (pattern <= 15) _nfi.CurrencyNegativePattern = pattern;
                if (pattern <= 4) _nfi.NumberNegativePattern = pattern;
                if (pattern <= 11) _nfi.PercentNegativePattern = pattern;
            }
            // Raised after the culture, symbol and patterns are applied but before the format
            // fields read _nfi, so handlers can still adjust NumberFormat.
            RibbonNumericBox.RaisePrepareNumberFormat();

            // Format
            int len = _format.Length;
            // A format is standard when it is empty or one of g c d e f n p x, in either case,
            // followed by at most two digits: "N2" and "E10" are standard, while "N123" and "N2x"
            // are parsed as custom.
            bool standardFormat = false; string positiveFormat, negativeFormat; bool negativePatternBased;
            if (len == 0)
            {
                standardFormat = true;
            }
            else
            {
                char standardFormatChar = _format[0];
                if (standardFormatChar == 'g' || standardFormatChar == 'G' ||
                    standardFormatChar == 'c' || standardFormatChar == 'C' ||
                    standardFormatChar == 'd' || standardFormatChar == 'D' ||
                    standardFormatChar == 'e' || standardFormatChar == 'E' ||
                    standardFormatChar == 'f' || standardFormatChar == 'F' ||
                    standardFormatChar == 'n' || standardFormatChar == 'N' ||
                    standardFormatChar == 'p' || standardFormatChar == 'P' ||
                    standardFormatChar == 'x' || standardFormatChar == 'X')
                {
                    if (len == 1)
                    {
                        standardFormat = true;
                    }
                    else
                    {
                        if (_format[1] >= '0' && _format[1] <= '9')
                        {
                            if (len == 2)
                            {
                                standardFormat = true;
                            }
                            else
                            {
                                if (_format[2] >= '0' && _format[2] <= '9')
                                {
                                    if (len == 3)
                                        standardFormat = true;
                                }
                            }
                        }
                    }
                }
            }

            if (standardFormat == true)
            {
                positiveFormat = _format;
                negativeFormat = _format;
                negativePatternBased = false;
            }
            else
            {
                // Custom formats are split at semicolons that are not escaped by a backslash or
                // inside single or double quotes, as in .NET custom numeric formats; a third
                // section and anything after it is not used.
                int positiveEndIndex = -1;
                int negativeEndIndex = -1;
                bool quote1 = false;
                bool quote2 = false;
                bool escape = false;
                negativeFormat = "";
                for (int i = 0; i < len; i++)
                {
                    char curChar = _format[i];

                    if (escape)
                    {
                        escape = false;
                        continue;
                    }
                    else if (curChar == '\\')
                    {
                        escape = true;
                        continue;
                    }
                    else if (quote1)
                    {
                        if (curChar == '\'')
                            quote1 = false;
                        continue;
                    }
                    else if (quote2)
                    {
                        if (curChar == '\"')
                            quote2 = false;
                        continue;
                    }
                    else if (curChar == '\'')
                    {
                        quote1 = true;
                        continue;
                    }
                    else if (curChar == '\"')
                    {
                        quote2 = true;
                        continue;
                    }
                    else if (curChar == ';')
                    {
                        if (positiveEndIndex == -1)
                            positiveEndIndex = i;
                        else
                        {
                            negativeEndIndex = i;
                            break;
                        }
                    }
                }
                // Example: "#,##0.00;(#,##0.00);0" gives positive "#,##0.00" and negative
                // "(#,##0.00)"; a format with no semicolon serves both signs.
                if (negativeEndIndex == -1)
                {
                    if (positiveEndIndex == -1)
                    {
                        positiveFormat = _format;
                    }
                    else
                    {
                        positiveFormat = _format.Substring(0, positiveEndIndex);
                        negativeFormat = _format.Substring(positiveEndIndex + 1);
                    }
                }
                else
                {
                    positiveFormat = _format.Substring(0, positiveEndIndex);
                    negativeFormat = _format.Substring(positiveEndIndex + 1, negativeEndIndex - positiveEndIndex - 1);
                }
                // An empty or missing negative section reuses the positive one and is flagged as
                // pattern-based for the negative field.
                if (negativeFormat.Length == 0)
                {
                    negativeFormat = positiveFormat;
                    negativePatternBased = true;
                }
                else
                    negativePatternBased = false;
            }
            _positiveField.UpdateFormat(_nfi, positiveFormat, standardFormat, false);
            _negativeField.UpdateFormat(_nfi, negativeFormat, standardFormat, negativePatternBased);
            _number.Format(_formatField, _formattedNumber);
            _position = 0;
            _section = CurrentSection.Nothing;
            UpdateText();
        }

        /// <summary>
        /// Renders Text and _innerFormat from the current field's Format template and
        /// _formattedNumber. The template holds '\x1', '\x2' and '\x3' as insertion points for the
        /// integer, decimal and exponent parts, and every other character is copied as literal
        /// text; the parts are inserted afterwards, shifting each later insertion point by what
        /// came before it.
        /// </summary>
        private void UpdateText()
        {
            string formattedText;
            if (this.ValueIsNull)
            {
                // An empty box shows nothing, or just the negative sign when a minus was typed
                // before any digit.
                if (_formattedNumber.IsNegative)
                {
                    formattedText = _nfi.NegativeSign;
                    _innerFormat = new string(LiteralChar, formattedText.Length);
                }
                else
                {
                    _innerFormat = formattedText = string.Empty;
                }
            }
            else
            {
                #region Create text using current formatting (_innerFormat)

                int len = _formatField.Format.Length;
                StringBuilder sbText = new StringBuilder(len);
                StringBuilder sbFormat = new StringBuilder(len);
                int intPos = -1, decPos = -1, expPos = -1;
                bool zeroExp = false;

                for (int i = 0; i < len; i++)
                {
                    char ch = _formatField.Format[i];
                    switch (ch)
                    {
                        case '\x1':
                            if (_formattedNumber.IntDigits.Length > 0)
                            {
                                intPos = sbText.Length;
                            }
                            break;
                        case '\x2':
                            // The decimal part, separator included, is shown when it has digits or
                            // the caret is in it, so a separator just typed stays visible with
                            // nothing after it.
                            if (_formattedNumber.DecDigits.Length > 0 || _section == CurrentSection.Decimal)
                            {
                                decPos = sbText.Length;
                            }
                            break;
                        case '\x3':
                            // The exponent prefix likewise appears as soon as the caret enters the
                            // exponent, before any exponent digit is typed.
                            if (_formattedNumber.ExpDigits.Length > 0 || _section == CurrentSection.Exponent)
                            {
                                expPos = sbText.Length;
                                // zeroExp marks an exponent placed before any shown integer or
                                // decimal part; its position must not be shifted by their later
                                // insertion.
                                if (intPos < 0 && decPos < 0) zeroExp = true;
                            }
                            break;
                        default:
                            sbText.Append(ch);
                            sbFormat.Append(LiteralChar);
                            break;
                    }
                }

                // Integer Part
                if (intPos >= 0)
                {
                    StringBuilder intGroups = new StringBuilder(_formattedNumber.IntDigits);
                    int intLen = intGroups.Length;
                    StringBuilder intGroupsFormat = new StringBuilder(intLen);
                    intGroupsFormat.Append(IntDigitChar, intLen);
                    int[] grSize = _formatField.GroupSizes;
                    // Separators are inserted from the right using GroupSizes: the last size
                    // repeats and a size of 0 stops grouping. Example: digits 1234567 with sizes
                    // {3} become 1234,567 and then 1,234,567; with {3,2} they become 12,34,567.
                    if (grSize.Length != 0)
                    {
                        int curGrSize = 0;  // default group size index
                        while (grSize[curGrSize] > 0)
                        {
                            intLen -= grSize[curGrSize];
                            if (intLen <= 0)
                                break;  // reached the first digit
                            intGroups.Insert(intLen, _formatField.GroupSeparator);  // insert integer group separator
                            intGroupsFormat.Insert(intLen, new string(LiteralChar, _formatField.GroupSeparator.Length));
                            if (curGrSize != grSize.Length - 1)  // not reached the last element
                                curGrSize++;  // to the next group size
                        }
                    }
                    sbText.Insert(intPos, intGroups.ToString());
                    sbFormat.Insert(intPos, intGroupsFormat.ToString());
                    if (decPos >= 0) decPos += intGroups.Length;
                    if (expPos >= 0 && !zeroExp) expPos += intGroups.Length;
                }

                // Decimal Part
                if (decPos >= 0)
                {
                    string decPart = _formatField.DecimalSeparator + _formattedNumber.DecDigits;
                    // Each separator character is tagged DecimalDotChar and each digit
                    // DecDigitChar, which CheckPosition and the arrow keys rely on.
                    string decPartFormat = new string(DecimalDotChar, _formatField.DecimalSeparator.Length) + new string(DecDigitChar, _formattedNumber.DecDigits.Length);
                    sbText.Insert(decPos, decPart);
                    sbFormat.Insert(decPos, decPartFormat);
                    if (expPos >= 0 && !zeroExp) expPos += decPart.Length;
                }

                // Exponent Part
                if (expPos >= 0)
                {
                    // The prefix follows the exponent's sign, so typing a sign in the exponent
                    // changes the prefix text.
                    string expPrefix = _formattedNumber.IsExpNegative ? _formatField.NegativeExponentPrefix : _formatField.PositiveExponentPrefix;
                    sbText.Insert(expPos, expPrefix + _formattedNumber.ExpDigits);
                    sbFormat.Insert(expPos, new string(ExpPrefixChar, expPrefix.Length) + new string(ExpDigitChar, _formattedNumber.ExpDigits.Length));
                }

                _innerFormat = sbFormat.ToString();
                formattedText = sbText.ToString();

                #endregion
            }

            // The text box is written only when the text differs; InternalTextChange tells
            // TextBox_TextChanged the change came from here, and the owner is notified unless a
            // batch under TextUpdating is running.
            if (Text != formattedText)
            {
                bool prevIntTxtChg = InternalTextChange;
                InternalTextChange = true;
                TextBox.Text = formattedText;
                InternalTextChange = prevIntTxtChg;
                if (!TextUpdating) this.RibbonNumericBox.SetTextInner(this);  // Source data update
            }
        }

        /// <summary>
        /// Converts the text box caret into _section and _position from _innerFormat, the inverse
        /// of RestorePosition; only the selection start is used. Example: in "12.345" a caret after
        /// 3 gives Decimal with position 1, and a caret between 1 and 2 gives Integer with position
        /// 1.
        /// </summary>
        private void CheckPosition()
        {
            _section = CurrentSection.Nothing;
            _position = 0;
            if (this.ValueIsNull)
                return;
            int selStart = TextBox.SelectionStart;
            if (selStart > 0)
            {
                // A caret right after an exponent prefix or digit is in the exponent; the exponent
                // digits to its right are counted.
                if (_innerFormat[selStart - 1] == ExpPrefixChar ||
                    _innerFormat[selStart - 1] == ExpDigitChar)
                {
                    _section = CurrentSection.Exponent;
                    for (; selStart < _innerFormat.Length; selStart++)
                    {
                        char curChar = _innerFormat[selStart];
                        if (curChar == ExpDigitChar)
                        {
                            _position++;
                            continue;
                        }
                        if (curChar == ExpPrefixChar)
                            continue;
                        return;
                    }
                    return;
                }
            }
            // A caret after the first decimal separator character is in the decimal part; the
            // decimal digits between the separator and the caret are counted.
            int index = _innerFormat.IndexOf(DecimalDotChar);
            if (index >= 0 && index < selStart)
            {
                _section = CurrentSection.Decimal;
                for (index++; index < selStart; index++)
                {
                    if (_innerFormat[index] == DecDigitChar)
                        _position++;
                }
                return;
            }
            // Anything else is integer, counting the integer digits from the caret up to the
            // separator, or to the end when there is none.
            _section = CurrentSection.Integer;
            if (index < 0)
                index = _innerFormat.Length;
            for (index--; index >= selStart; index--)
            {
                if (_innerFormat[index] == IntDigitChar)
                    _position++;
            }
        }

        /// <summary>
        /// Places the caret from _section and _position after the text was rebuilt; a section
        /// absent from the text falls back to the next one to the left (exponent, decimal,
        /// integer).
        /// </summary>
        private void RestorePosition()
        {
            if (this.ValueIsNull)
            {
                // An empty box puts the caret after whatever is shown, such as a lone minus.
                TextBox.Select(_innerFormat.Length, 0);
                return;
            }
            if (_section == CurrentSection.Nothing)
            {
                _section = CurrentSection.Exponent;
                _position = 0;
            }
            if (_section == CurrentSection.Exponent)
            {
                int pos = _innerFormat.LastIndexOf(ExpDigitChar);
                if (pos < 0)
                    pos = _innerFormat.LastIndexOf(ExpPrefixChar);
                if (pos >= 0)
                {
                    // Walks left over _position exponent digits from the last one; the caret lands
                    // just after the digit where the count ran out.
                    while (_position > 0 && pos >= 0)
                    {
                        if (_innerFormat[pos] == ExpDigitChar)
                        {
                            _position--;
                            pos--;
                        }
                        else
                        {
                            break;
                        }
                    }
                    TextBox.Select(pos + 1, 0);
                    return;
                }
                else
                {
                    _section = CurrentSection.Decimal;
                    // A count this large makes the decimal branch below walk past every decimal
                    // digit, placing the caret after the last one.
                    _position = 29;
                }
            }
            if (_section == CurrentSection.Decimal)
            {
                int pos = _innerFormat.IndexOf(DecDigitChar);
                if (pos >= 0)
                {
                    int lastSelPos = pos;
                    // Walks right counting decimal digits; running into the end of the text puts
                    // the caret just after the last decimal digit seen, so trailing literals are
                    // never entered.
                    while (_position > 0)
                    {
                        pos++;
                        if (pos == _innerFormat.Length)
                        {
                            pos = lastSelPos + 1;
                            break;
                        }
                        if (_innerFormat[pos] == DecDigitChar)
                        {
                            _position--;
                            lastSelPos = pos;
                        }
                    }
                    TextBox.Select(pos, 0);
                    return;
                }
                else
                {
                    // No decimal digits but a visible separator: the caret goes right after the
                    // separator.
                    pos = _innerFormat.LastIndexOf(DecimalDotChar);
                    if (pos >= 0)
                    {
                        TextBox.Select(pos + 1, 0);
                        return;
                    }
                    else
                    {
                        _section = CurrentSection.Integer;
                        _position = 0;
                    }
                }
            }
            if (_section == CurrentSection.Integer)
            {
                int pos = _innerFormat.LastIndexOf(IntDigitChar);
                // With no integer digits the caret goes to the first non-literal character, such
                // as a decimal separator, or to the end of the text.
                if (pos < 0)
                {
                    pos = 0;
                    while (pos < _innerFormat.Length)
                    {
                        if (_innerFormat[pos] != LiteralChar)
                        {
                            TextBox.Select(pos, 0);
                            return;
                        }
                        pos++;
                    }
                    TextBox.Select(pos, 0);
                    return;
                }
                // Position 0 means after the last integer digit; otherwise the caret goes before
                // the digit that has _position digits to its right counted from it inclusive, so
                // position 1 puts it before the last digit.
                if (_position == 0)
                {
                    TextBox.Select(pos + 1, 0);
                    return;
                }
                else
                {
                    int lastSelPos = pos;
                    while (pos >= 0)
                    {
                        if (_innerFormat[pos] == IntDigitChar)
                        {
                            lastSelPos = pos;
                            _position--;
                            if (_position == 0)
                                break;
                        }
                        pos--;
                    }
                    TextBox.Select(lastSelPos, 0);
                }
            }
        }

        /// <summary>
        /// Common end of every edit. valueChanged only ever sets ValueChanged, never clears it.
        /// Under TextUpdating only the text and caret are refreshed; otherwise the refresh runs
        /// under TextUpdating so UpdateText does not notify, and the owner gets one text update,
        /// forced when prevText is null.
        /// </summary>
        private void NotifyTextChanged(string prevText, bool updateText, bool selectAll, bool valueChanged)
        {
            if (valueChanged)
                ValueChanged = true;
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
                    TextBox.SelectAll();
                if (prevText == null || prevText != Text)
                    this.RibbonNumericBox.SetTextInner(this);  // Source data update
            }
        }
        #endregion

        #region Clipboard Operations
        /// <summary>
        /// Copies the selected part of the displayed text, formatting included; clipboard
        /// exceptions are swallowed and the data is kept after the application exits.
        /// </summary>
        internal void CopySelection()
        {
            if (this.ValueIsNull)
                return;
            int selLen = TextBox.SelectionLength;
            if (selLen > 0)
            {
                int selStart = TextBox.SelectionStart;
                string str = Text.Substring(selStart, selLen);
                if (str.Length > 0)
                {
                    try
                    {
                        Clipboard.SetDataObject(str, true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Unicode text is preferred over ANSI text. The pasted string replaces the selection and
        /// is replayed like typing, so only characters ProcessKeyPress accepts take effect;
        /// ValueChanged is set only if the value or its emptiness changed, and the owner gets a
        /// single notification for the whole paste.
        /// </summary>
        internal void Paste()
        {
            IDataObject data = Clipboard.GetDataObject();
            if (data != null)
            {
                string str = null;
                if (data.GetDataPresent(DataFormats.UnicodeText))
                {
                    str = (string)data.GetData(DataFormats.UnicodeText);
                }
                else if (data.GetDataPresent(DataFormats.Text))
                {
                    str = (string)data.GetData(DataFormats.Text);
                }
                if (str != null)
                {
                    string prevTxt = Text;
                    bool prevValueIsNull = this.ValueIsNull;
                    decimal prevValue = Value;
                    _skipNextDecimalSeparator = false;
                    bool prevTxtUpd = TextUpdating;
                    TextUpdating = true;
                    ClearSelection();
                    for (int i = 0; i < str.Length; i++)
                    {
                        ProcessKeyPress(str[i]);
                    }
                    TextUpdating = prevTxtUpd;
                    bool valueChanged = (prevValueIsNull != ValueIsNull || !prevValueIsNull && prevValue != Value);
                    NotifyTextChanged(prevTxt, false, false, valueChanged);
                }
            }
        }
        /// <summary>
        /// Removes the selected digits; a selection covering the whole text empties the box
        /// instead.
        /// </summary>
        internal void ClearSelection()
        {
            int selLen = TextBox.SelectionLength;
            if (selLen > 0)
            {
                if (ClearAll_IfSelected(selLen))
                    return;
                CheckPosition();
                this.ClearSelection(TextBox.SelectionStart, selLen);
            }
        }
        /// <summary>
        /// Removes the digits inside the selection and reparses the number, returning true whenever
        /// the selection is non-empty. Tags are scanned from the right with per-part counters, so
        /// each counter is the index of that digit within its string and removals never shift
        /// digits still to be visited. Example: "12,345" with "2,3" selected removes '3' and then
        /// '2', giving "145" with integer position 2, so the caret sits after the 1.
        /// </summary>
        private bool ClearSelection(int selStart, int selLen)
        {
            if (selLen == 0)
                return false;
            int selEnd = selStart + selLen;
            string oldText = Text;
            StringBuilder sbInt = new StringBuilder(_formattedNumber.IntDigits);
            StringBuilder sbDec = new StringBuilder(_formattedNumber.DecDigits);
            StringBuilder sbExp = new StringBuilder(_formattedNumber.ExpDigits);
            int intLen, decLen, expLen;
            intLen = sbInt.Length;
            decLen = sbDec.Length;
            expLen = sbExp.Length;
            bool sectSetToInt = false, sectSetToExp = false;
            bool valueChanged = false;
            for (int i = _innerFormat.Length - 1; i >= 0; i--)
            {
                if (_innerFormat[i] == IntDigitChar)
                {
                    intLen--;
                    if (i >= selStart && i < selEnd)
                    {
                        sbInt.Remove(intLen, 1);
                        valueChanged = true;
                        if (!sectSetToInt)
                        {
                            _section = CurrentSection.Integer;
                            // The rightmost removed integer digit fixes the caret: the digits left
                            // to its right after removal.
                            _position = sbInt.Length - intLen;
                            sectSetToInt = true;
                        }
                    }
                }
                else if (_innerFormat[i] == DecDigitChar)
                {
                    decLen--;
                    if (i >= selStart && i < selEnd)
                    {
                        sbDec.Remove(decLen, 1);
                        valueChanged = true;
                        _section = CurrentSection.Decimal;
                        // For decimals each removal overwrites the position, so the leftmost
                        // removed digit wins: the decimal digits left of it.
                        _position = decLen;
                    }
                }
                else if (_innerFormat[i] == ExpDigitChar)
                {
                    expLen--;
                    if (i >= selStart && i < selEnd)
                    {
                        sbExp.Remove(expLen, 1);
                        valueChanged = true;
                        if (!sectSetToExp)
                        {
                            _section = CurrentSection.Exponent;
                            _position = sbExp.Length - expLen;
                            sectSetToExp = true;
                        }
                    }
                }
            }
            _formattedNumber.IntDigits = sbInt.ToString();
            _formattedNumber.DecDigits = sbDec.ToString();
            _formattedNumber.ExpDigits = sbExp.ToString();
            _number.AssignNumber(_formattedNumber, true);

            #region Process special case when position shows within empty section
            // If the decimal part was emptied and the selection covered its separator, the caret
            // moves to the end of the integer part so the separator is not redrawn.
            if (sbDec.Length == 0 && _section == CurrentSection.Decimal &&
                _innerFormat.IndexOf(DecimalDotChar, selStart, selLen) >= 0)
            {
                _section = CurrentSection.Integer;
                _position = 0;
            }
            // An emptied exponent whose prefix was selected moves the caret to the end of the
            // decimals, or to the end of the integer part when there are none.
            if (sbExp.Length == 0 && _section == CurrentSection.Exponent &&
                _innerFormat.IndexOf(ExpPrefixChar, selStart, selLen) >= 0)
            {
                if (sbDec.Length > 0)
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
            #endregion

            // A selection that also covered the minus sign makes the number positive; that path
            // has already notified, so nothing more is done here.
            if (ClearPrefixedMinus(selStart, selEnd, false, valueChanged) ||
                ClearSuffixedMinus(selStart, selEnd, false, valueChanged))
                return true;

            NotifyTextChanged(oldText, true, false, valueChanged);
            return true;
        }
        /// <summary>
        /// Resets to an empty, positive box with the caret state cleared; the text box is not
        /// touched, so callers render afterwards.
        /// </summary>
        private void ClearAll()
        {
            _position = 0;
            _section = CurrentSection.Nothing;
            _formatField = _positiveField;
            _formattedNumber.Clear(_formatField, false);
            _number.Clear();
        }
        private bool ClearAll_IfSelected(int selLen)
        {
            // Only a selection as long as the whole text clears everything; the change counts as a
            // value change only if there was a value before.
            if (selLen > 0 && selLen == _innerFormat.Length)
            {
                bool prevValIsNull = ValueIsNull;
                ClearAll();
                NotifyTextChanged(null, true, false, !prevValIsNull);
                return true;
            }
            return false;
        }

        #endregion

        #region Using Keys

        /// <summary>
        /// True when every tag in [selStart, selEnd) is literal, including for an empty range.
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
        /// Applies only when the current field places the minus in front and the sign found in Text
        /// lies in the leading literal run. With selEnd &gt;= 0 it fires when the selection covers
        /// the sign; with selEnd &lt; 0 (caret only) forward stands for Delete with only literals
        /// between caret and sign, and backward for Backspace with only literals between sign and
        /// caret. True means the box was made positive and the caller's edit is finished.
        /// </summary>
        private bool ClearPrefixedMinus(int selStart, int selEnd, bool forward, bool forceValueChanged)
        {
            if (_formatField.PrefixedByMinus)
            {
                int pos;
                string text;
                text = Text;
                pos = text.IndexOf(_nfi.NegativeSign);
                if (pos >= 0 && LiteralsOnly(0, pos + 1))
                {
                    if (selEnd < 0 && (forward && pos >= selStart && LiteralsOnly(selStart, pos + 1) || !forward && pos < selStart && LiteralsOnly(pos, selStart)) ||
                        selEnd >= 0 && pos >= selStart && pos < selEnd)
                    {
                        return ChangeToPositive(forceValueChanged);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Mirror of ClearPrefixedMinus for a sign in the trailing literal run, found with
        /// LastIndexOf.
        /// </summary>
        private bool ClearSuffixedMinus(int selStart, int selEnd, bool forward, bool forceValueChanged)
        {
            if (_formatField.SuffixedByMinus)
            {
                int pos;
                string text;
                text = Text;
                pos = text.LastIndexOf(_nfi.NegativeSign);
                if (pos >= 0 && LiteralsOnly(pos, _innerFormat.Length))
                {
                    if (selEnd < 0 && (forward && pos >= selStart && LiteralsOnly(selStart, pos + 1) || !forward && pos < selStart && LiteralsOnly(pos, selStart)) ||
                        selEnd >= 0 && pos >= selStart && pos < selEnd)
                    {
                        return ChangeToPositive(forceValueChanged);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// inverse toggles the sign (F9); otherwise the sign is set to negative or positive, so '-'
        /// on a negative number or '+' on a positive one does nothing. An empty box only toggles
        /// the displayed minus, the exponent section changes the exponent's sign, and anywhere else
        /// the whole number is negated and reformatted with the matching field.
        /// </summary>
        private void ChangeSign(bool inverse, bool negative, bool clearSelection)
        {
            string oldText = Text;
            bool prevTxtUpd = TextUpdating;
            TextUpdating = true;
            if (clearSelection)
                ClearSelection();
            CheckPosition();
            bool valueChanged = false;
            if (this.ValueIsNull)
            {
                if (inverse || _formattedNumber.IsNegative ^ negative)
                {
                    _formattedNumber.IsNegative = !_formattedNumber.IsNegative;
                    if (_formattedNumber.IsNegative)
                        _formatField = _negativeField;
                    else
                        _formatField = _positiveField;
                }
            }
            else
            {
                if (_section != CurrentSection.Exponent)
                {
                    if ((inverse || _number.IsNegative ^ negative) &&
                        _number.Negate())
                    {
                        if (_number.IsNegative)
                            _formatField = _negativeField;
                        else
                            _formatField = _positiveField;
                        _number.Format(_formatField, _formattedNumber);
                        valueChanged = true;
                    }
                }
                else  // _section == CurrentSection.Exponent
                {
                    if (inverse || _formattedNumber.IsExpNegative ^ negative)
                    {
                        _formattedNumber.IsExpNegative = !_formattedNumber.IsExpNegative;
                        // The exponent is reparsed only when it has digits; with none, only the
                        // prefix shown changes.
                        if (_formattedNumber.ExpDigits.Length > 0)  // Parse exponent only for non-empty value
                        {
                            _number.AssignNumber(_formattedNumber, false);
                            valueChanged = true;
                        }
                    }
                }
            }
            TextUpdating = prevTxtUpd;
            NotifyTextChanged(oldText, true, false, valueChanged);
        }
        /// <summary>
        /// An empty box with a displayed minus just loses the sign, counting as a value change only
        /// when the caller forces it; a negative number is negated and always counts as changed.
        /// False means there was no sign to remove.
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
        /// Works only when the caret is in the integer part or not yet located: it clears the
        /// selection, moves the caret to the start of the decimal part and drops any existing
        /// decimals. Example: "12.34" with the caret after 2 and '.' typed becomes "12." with the
        /// caret after the separator. It returns false when the caret is already in the decimal or
        /// exponent part, so the key is ignored there.
        /// </summary>
        private bool DisplayDecimalSeparator()
        {
            CheckPosition();
            if (_section == CurrentSection.Nothing || _section == CurrentSection.Integer)
            {
                string oldText = Text;
                bool valueChanged = false;
                bool prevTxtUpd = TextUpdating;
                TextUpdating = true;
                ClearSelection();
                _section = CurrentSection.Decimal;
                _position = 0;
                // For an empty box the number is also reparsed from the formatted parts, so the
                // change is reported.
                if (this.ValueIsNull || _formattedNumber.DecDigits.Length > 0)
                {
                    _formattedNumber.DecDigits = string.Empty;
                    _number.AssignNumber(_formattedNumber, false);
                    valueChanged = true;
                }
                TextUpdating = prevTxtUpd;
                NotifyTextChanged(oldText, true, false, valueChanged);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Starts or restarts the exponent, only when there is a value and the current format
        /// allows one; existing exponent digits are dropped and the caret moves into the exponent.
        /// </summary>
        private bool DisplayExponent()
        {
            if (!this.ValueIsNull && _formatField.ExponentPartAllowable)
            {
                string oldText = Text;
                bool valueChanged = false;
                bool prevTxtUpd = TextUpdating;
                TextUpdating = true;
                ClearSelection();
                _section = CurrentSection.Exponent;
                _position = 0;
                if (_formattedNumber.ExpDigits.Length > 0)
                {
                    _formattedNumber.ExpDigits = string.Empty;
                    _number.AssignNumber(_formattedNumber, false);
                    valueChanged = true;
                }
                TextUpdating = prevTxtUpd;
                NotifyTextChanged(oldText, true, false, valueChanged);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the caret left over literals: if the character just left of the caret is a tagged
        /// one, the caret steps before it; otherwise it jumps over the literals to just after the
        /// nearest tagged character. It keeps going while it would rest before a separator or
        /// exponent prefix whose left neighbour is a literal or part of the same separator, so
        /// multi-character separators are crossed in one step.
        /// </summary>
        private void ProcessLeftArrowKey()
        {
            int pos = TextBox.SelectionStart;
            for (; ; )
            {
                int nextPos = 0;
                for (int i = pos - 1; i >= 0; i--)
                {
                    if (_innerFormat[i] != LiteralChar)
                    {
                        nextPos = i + 1;
                        if (nextPos != pos)
                            break;
                        nextPos--;
                        break;
                    }
                }
                pos = nextPos;
                if (nextPos <= 0)
                    break;
                if (_innerFormat[nextPos] == DecimalDotChar)
                {
                    if (_innerFormat[nextPos - 1] == LiteralChar ||
                        _innerFormat[nextPos - 1] == DecimalDotChar)
                        continue;
                }
                if (_innerFormat[nextPos] == ExpPrefixChar)
                {
                    if (_innerFormat[nextPos - 1] == LiteralChar ||
                        _innerFormat[nextPos - 1] == ExpPrefixChar)
                        continue;
                }
                break;
            }
            TextBox.Select(pos, 0);
        }
        /// <summary>
        /// Right-hand counterpart: steps over a tagged character next to the caret, or jumps over
        /// literals to the next tagged one, applying the same separator skip; past the last tagged
        /// character it goes to the end of the text.
        /// </summary>
        private void ProcessRightArrowKey()
        {
            int pos = TextBox.SelectionStart;
            int nextPos;
            for (; ; )
            {
                nextPos = _innerFormat.Length;
                for (int i = pos; i < nextPos; i++)
                {
                    if (_innerFormat[i] != LiteralChar)
                    {
                        if (i == pos)
                        {
                            nextPos = i + 1;
                            break;
                        }
                        nextPos = i;
                        break;
                    }
                }
                pos = nextPos;
                if (nextPos >= _innerFormat.Length)
                    break;
                if (_innerFormat[nextPos] == DecimalDotChar)
                {
                    if (_innerFormat[nextPos - 1] == LiteralChar ||
                        _innerFormat[nextPos - 1] == DecimalDotChar)
                        continue;
                }
                if (_innerFormat[nextPos] == ExpPrefixChar)
                {
                    if (_innerFormat[nextPos - 1] == LiteralChar ||
                        _innerFormat[nextPos - 1] == ExpPrefixChar)
                        continue;
                }
                break;
            }
            TextBox.Select(nextPos, 0);
        }
        /// <summary>
        /// Delete with no selection removes the digit right of the caret within its part. For
        /// integer and exponent the index is Length - _position and the count then drops by one;
        /// for decimal the index is _position. Example: integer "1234" with the caret after 2
        /// (position 2) removes '3', giving "124" with position 1. At the end of a part nothing is
        /// removed but the text is still refreshed.
        /// </summary>
        private void ProcessDeleteKey()
        {
            int selLen = TextBox.SelectionLength;
            if (ClearAll_IfSelected(selLen))
                return;
            int selStart = TextBox.SelectionStart;
            CheckPosition();
            // ClearSelection returns true for any selection, so the minus checks and single-digit
            // removal below run only for a plain caret.
            if (ClearSelection(selStart, selLen) ||
                ClearPrefixedMinus(selStart, -1, true, false) ||
                ClearSuffixedMinus(selStart, -1, true, false))
                return;
            string oldText = Text;
            bool valueChanged = true;
            string str;
            if (_section == CurrentSection.Integer && _position > 0)
            {
                str = _formattedNumber.IntDigits;
                _formattedNumber.IntDigits = str.Remove(str.Length - _position, 1);
                _position--;
            }
            else
            {
                str = _formattedNumber.DecDigits;
                if (_section == CurrentSection.Decimal && _position < str.Length)
                {
                    _formattedNumber.DecDigits = str.Remove(_position, 1);
                }
                else
                {
                    if (_section == CurrentSection.Exponent && _position > 0)
                    {
                        str = _formattedNumber.ExpDigits;
                        _formattedNumber.ExpDigits = str.Remove(str.Length - _position, 1);
                        _position--;
                    }
                    else
                    {
                        valueChanged = false;
                    }
                }
            }
            if (valueChanged)
                _number.AssignNumber(_formattedNumber, true);
            NotifyTextChanged(oldText, true, false, valueChanged);
        }
        /// <summary>
        /// Handles one character: digits (plus A–F and a–f for a hex format), '+' and '-' to set
        /// the sign, the first character of the decimal separator, 'e' or 'E' for the exponent, and
        /// backspace; any other character is ignored.
        /// </summary>
        private void ProcessKeyPress(char c)
        {
            if ((c >= '0' && c <= '9') || (_formatField.IsHex && ((c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f'))))
            {
                ProcessDigitKeyPress(c);
            }
            else if (c == '+' || c == '-')
            {
                ChangeSign(false, (c == '-'), true);
            }
            else if (!_skipNextDecimalSeparator && _formatField.DecimalPartAllowable &&
                _formatField.DecimalSeparator.Length > 0 && c == _formatField.DecimalSeparator[0])
            {
                DisplayDecimalSeparator();
            }
            else if (c == 'e' || c == 'E')
            {
                DisplayExponent();
            }
            else if (c == '\b')
            {
                ProcessBackspaceKey();
            }
        }
        /// <summary>
        /// Inserts a digit at the caret after replacing any selection. Integer and exponent inserts
        /// keep the count of digits to the right, so the caret stays right of the new digit; a
        /// decimal insert advances the position. Example: integer "12" with the caret between the
        /// digits (position 1) and '3' typed gives "132" with the caret before the 2.
        /// </summary>
        private void ProcessDigitKeyPress(char c)
        {
            bool prevTxtUpd = TextUpdating;
            TextUpdating = true;
            ClearSelection();
            CheckPosition();
            bool valueChanged = true;
            string str = _formattedNumber.IntDigits;
            // An integer part already at MaxIntDigitCount refuses the digit, and so does every
            // other branch since none matches.
            if ((_section == CurrentSection.Integer || _section == CurrentSection.Nothing) && str.Length < _formatField.MaxIntDigitCount)
            {
                _formattedNumber.IntDigits = str.Insert(str.Length - _position, new string(c, 1));
            }
            else
            {
                str = _formattedNumber.DecDigits;
                if (_section == CurrentSection.Decimal && str.Length < _formatField.MaxDecDigitCount)
                {
                    _formattedNumber.DecDigits = str.Insert(_position, new string(c, 1));
                    _position++;
                }
                else
                {
                    str = _formattedNumber.ExpDigits;
                    // At most two exponent digits are accepted.
                    if (_section == CurrentSection.Exponent && str.Length < 2)
                    {
                        _formattedNumber.ExpDigits = str.Insert(str.Length - _position, new string(c, 1));
                    }
                    else
                    {
                        valueChanged = false;
                    }
                }
            }
            TextUpdating = prevTxtUpd;
            if (valueChanged)
            {
                _number.AssignNumber(_formattedNumber, false);
                NotifyTextChanged(null, true, false, true);
            }
        }
        /// <summary>
        /// Backspace with no selection removes the digit left of the caret, after the same
        /// whole-text, selection and minus-sign checks as Delete.
        /// </summary>
        private void ProcessBackspaceKey()
        {
            int selLen = TextBox.SelectionLength;
            if (ClearAll_IfSelected(selLen))
                return;
            int selStart = TextBox.SelectionStart;
            CheckPosition();
            if (ClearSelection(selStart, selLen) ||
                ClearPrefixedMinus(selStart, -1, false, false) ||
                ClearSuffixedMinus(selStart, -1, false, false))
                return;
            string oldText = Text;
            bool valueChanged = false;
            string number;
            // Backspace in an empty decimal or exponent part only moves the caret back; since that
            // part is shown only while the caret is in it, the separator or prefix disappears on
            // the refresh.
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
            else if (_section == CurrentSection.Integer && _position < (number = _formattedNumber.IntDigits).Length)
            {
                // Example: integer "1234" with the caret after 2 (position 2) removes index 4 - 2
                // - 1 = 1, the '2', giving "134"; the position stays 2, so the caret stays before
                // "34".
                _formattedNumber.IntDigits = number.Remove(number.Length - _position - 1, 1);
                valueChanged = true;
            }
            else if (_section == CurrentSection.Decimal && _position > 0)
            {
                // Decimal removal takes the digit just before the caret, so the position drops
                // first and is then used as the index.
                _position--;
                _formattedNumber.DecDigits = _formattedNumber.DecDigits.Remove(_position, 1);
                valueChanged = true;
            }
            else if (_section == CurrentSection.Exponent && _position < (number = _formattedNumber.ExpDigits).Length)
            {
                _formattedNumber.ExpDigits = number.Remove(number.Length - _position - 1, 1);
                valueChanged = true;
            }
            if (valueChanged)
                _number.AssignNumber(_formattedNumber, true);
            NotifyTextChanged(oldText, true, false, valueChanged);
        }
        #endregion

        #endregion

        #region Event Handlers

        private void SpinUpButton_Click(object sender, EventArgs e)
        {
            IncValueEx();
        }
        private void SpinDownButton_Click(object sender, EventArgs e)
        {
            DecValueEx();
        }

        /// <summary>
        /// Text changes not made by UpdateText are overridden: an emptied box becomes a null value,
        /// and any other text is replaced by the formatted current number.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!InternalTextChange)
            {
                #region Process TextBox text change outside of this control

                if (Text.Length == 0)
                {
                    ValueIsNull = true;
                    return;
                }
                UpdateText();

                #endregion
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The owner sees every key first and can suppress the built-in handling by setting
            // Handled.
            this.RibbonNumericBox.RaiseKeyDown(e);
            if (!e.Handled)
            {
                _skipNextDecimalSeparator = false;
                switch (e.KeyData)
                {
                    case Keys.Return:
                        // Enter clicks the element, commits a pending edit after clamping it and
                        // removes the selection.
                        ClickElement();  // Click()

                        if (ValueChanged)
                        {
                            CheckBounds();
                            CommitChanges();
                        }
                        Deselect(this.TextBox);
                        e.Handled = true;
                        break;

                    case Keys.Escape:
                        // Escape restores the baseline only when an edit is pending, and only then
                        // raises ChangeCanceled.
                        if (ValueChanged)
                        {
                            CancelChanges();
                            this.RibbonNumericBox.RaiseChangeCanceled();
                        }
                        Deselect(this.TextBox);
                        this.ClickElement();  // Click()
                        e.Handled = true;
                        break;

                    case Keys.A | Keys.Control:
                        TextBox.SelectAll();
                        e.Handled = true;
                        break;

                    // F9 toggles the sign without clearing the selection.
                    case Keys.F9:
                        if (ReadOnly)
                            break;
                        ChangeSign(true, false, false);
                        e.Handled = true;
                        break;

                    case Keys.Left:
                        if (ReadOnly)
                            break;
                        ProcessLeftArrowKey();
                        e.Handled = true;
                        break;

                    case Keys.Right:
                        if (ReadOnly)
                            break;
                        ProcessRightArrowKey();
                        e.Handled = true;
                        break;

                    case Keys.Delete:
                        if (ReadOnly)
                            break;
                        ProcessDeleteKey();
                        e.Handled = true;
                        break;

                    // KeyData is compared as a whole, so only plain X without modifiers starts the
                    // exponent; Ctrl+X is left to the text box.
                    case Keys.X:
                        if (ReadOnly || !DisplayExponent())
                            break;
                        e.Handled = true;
                        break;

                    case Keys.Decimal:
                        // The flag is set even when the key is refused, so the character of the
                        // following KeyPress is never treated as a separator.
                        _skipNextDecimalSeparator = true;
                        if (ReadOnly || !_formatField.DecimalPartAllowable || !DisplayDecimalSeparator())
                            break;
                        e.Handled = true;
                        break;

                    // Up and Down step without raising SpinButtonClick and without the read-only
                    // check here; UpdateValue ignores them on a read-only box.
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

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.RibbonNumericBox.RaiseKeyPress(e);
            if (!e.Handled)
            {
                // Every character except the Ctrl+C, Ctrl+V and Ctrl+X codes is marked handled so
                // the text box never inserts it; on a read-only box it is simply swallowed.
                switch ((int)e.KeyChar)
                {
                    // Exclusions:
                    case (int)'\x3':  // Copy
                    case (int)'\x16': // Paste
                    case (int)'\x18': // Cut
                        break;

                    default:
                        if (!ReadOnly)
                            ProcessKeyPress(e.KeyChar);
                        e.Handled = true;
                        break;
                }
            }
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.RibbonNumericBox.RaiseKeyUp(e);
        }

        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            // InGotFocus stops re-entry from focus events raised inside this handler, and a text
            // box without a parent is ignored.
            if (InGotFocus || TextBox.Parent == null)
                return;
            InGotFocus = true;
            HasFocus = true;
            // The baseline is taken only when no edit is pending, so refocusing during a pending
            // edit keeps the older baseline.
            if (!ValueChanged)
            {
                _prevValueIsNull = ValueIsNull;
                _prevValue = Value;
            }
            UpdateBackground(true);
            this.RibbonNumericBox.RaiseGotFocus();
            if (InFocusIfAvailable)
            {
                JustFocused = false;
            }
            else
            {
                // Focus by keyboard selects all at once; focus by a mouse press defers that to the
                // mouse handlers through JustFocused.
                if (!Util.IsMouseDownInControl(TextBox))
                    TextBox.SelectAll();
                else
                    JustFocused = true;
            }
            InGotFocus = false;
        }

        private void TextBox_LostFocus(object sender, EventArgs e)
        {
            // Leaving the box commits a pending edit after clamping, then collapses the selection.
            if (ValueChanged)
            {
                CheckBounds();
                CommitChanges();
            }
            TextBox.Select(0, 0);

            if (HasFocus)
            {
                HasFocus = false;
                UpdateBackground(true);
                this.RibbonNumericBox.RaiseLostFocus();
            }
        }

        private void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A click that focused the box selects all on both mouse down and up, so the caret
            // placement made by the click is replaced; mouse up clears the flag.
            if (e.Button == MouseButtons.Left && JustFocused)
            {
                TextBox.SelectAll();
            }
        }
        private void TextBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && JustFocused)
            {
                JustFocused = false;
                TextBox.SelectAll();
            }
        }

        /// <summary>
        /// When the text box moves to another host, a non-empty tooltip is unregistered from the
        /// previous XView and registered on the current one.
        /// </summary>
        private void TextBox_ParentChanged(object sender, EventArgs e)
        {
            if (ToolTip.Length != 0)
            {
                if (_toolTipHolder != null)
                {
                    // ToolTip may be outdated.
                    if (_toolTipHolder.ShowToolTips)
                        _toolTipHolder.EffectiveTooltip.SetToolTipInt(this.TextBox, null);
                    _toolTipHolder = null;
                }
                var hc = this.HostControl as XView;
                if (hc != null && hc.ShowToolTips)
                {
                    hc.EffectiveTooltip.SetToolTipInt(this.TextBox, ToolTip);
                    _toolTipHolder = hc;
                }
            }

        }

        #endregion
    }
}
