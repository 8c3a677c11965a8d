/*
 * Builds the rule-format toolbar and maps between its child buttons and a rule's style. The
 * constructor creates the buttons, hooks their Click or ValueChanged events to OnPropertyChanged
 * and adds them as children. UpdateVisibility stores view options, and CheckVisibility shows or
 * hides buttons from those options and the rule Type. UpdateWith copies a rule's style into the
 * buttons inside BeginUpdate/EndUpdate so no change is reported, and ApplyTo writes the button
 * values back into the style. The getters return empty values for hidden buttons, so hidden
 * settings are cleared when applied.
 */
using C1.Framework;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using Strings = C1.Win.RulesManager.Localization.Strings;

namespace C1.Win.RulesManager.View
{
    internal partial class FormatToolbarElement : BaseFlowPanel, IRuleHandler, IUpdatable
    {
        #region ** fields

        /// <summary>
        /// Null until UpdateVisibility is called; while null, CheckVisibility leaves every button
        /// at its constructed visibility.
        /// </summary>
        private IViewOptions _options;
        /// <summary>
        /// Selects which buttons are shown and which style fields UpdateWith and ApplyTo touch:
        /// Solid uses the back color, Gradient uses the histogram, gradient toggle and icon
        /// settings.
        /// </summary>
        private RuleTypes _type = RuleTypes.Solid;
        #endregion

        #region ** ctor

        public FormatToolbarElement()
        {
            IsHeightUnified = true;
            // A new Style instance is assigned so ApplyStyle can later set border and border color
            // on this toolbar's own style.
            base.Style = new C1.Framework.Style();
            //
            _boldBtn = new GlyphElement(Model.ImageHolder.Instance.Bold.ToC1Icon(24), ButtonType.Toggle)
            {
                Name = "Bold",
                ToolTipText = Strings.ToolTip.AlignmentButton
            };
            _italicBtn = new GlyphElement(Model.ImageHolder.Instance.Italic.ToC1Icon(24), ButtonType.Toggle)
            {
                Name = "Italic",
                ToolTipText = Strings.ToolTip.ItalicFontStyleButton
            };
            _underlineBtn = new GlyphElement(Model.ImageHolder.Instance.Underline.ToC1Icon(24), ButtonType.Toggle)
            {
                Name = "Underline",
                ToolTipText = Strings.ToolTip.UnderlineFontStyleButton
            };
            _strikeoutBtn = new GlyphElement(Model.ImageHolder.Instance.Strikeout.ToC1Icon(24), ButtonType.Toggle)
            {
                Name = "Strikeout",
                ToolTipText = Strings.ToolTip.StrikeoutFontStyleButton
            };
            _textAlignBtn = new AlignmentPickerElement()
            {
                Name = "Alignment",
                ToolTipText = Strings.ToolTip.AlignmentButton
            };
            _separator1 = new ToolbarSeparatorElement();
            _foreColorBtn = new ColorPickerElement(Model.ImageHolder.Instance.ForeColor.ToC1Icon(new Size(32,20)))
            {
                Name = "ForeColor",
                ToolTipText = Strings.ToolTip.ForeColorButton
            };
            _backColorBtn = new ColorPickerElement(Model.ImageHolder.Instance.BackColor.ToC1Icon(new Size(32, 20)))
            {
                Name = "BackColor",
                ToolTipText = Strings.ToolTip.BackColorButton
            };
            _borderColorBtn = new ColorPickerElement(Model.ImageHolder.Instance.BorderColor.ToC1Icon(new Size(32, 20)))
            {
                Name = "BorderColor",
                ToolTipText = Strings.ToolTip.BorderColorButton
            };
            _separator2 = new ToolbarSeparatorElement();
            _histogramBtn = new ColorPickerElement(Model.ImageHolder.Instance.Histogram.ToC1Icon(new Size(32, 20)))
            {
                Name = "Histogram",
                ToolTipText = Strings.ToolTip.HistogramButton
            };
            _gradientBtn = new GradientGlyphElement()
            {
                Name = "IsGradientHistogram",
                ToolTipText = Strings.ToolTip.GradientHistogramButton
            };
            _iconBtn = new IconPickerElement()
            {
                ToolTipText = Strings.ToolTip.IconsButton
            };
            // Toggle glyphs report through Click and pickers through ValueChanged; both routes end
            // in OnPropertyChanged, which stays silent while IsUpdating is true.
            _boldBtn.Click += this.OnPropertyChanged;
            _italicBtn.Click += this.OnPropertyChanged;
            _underlineBtn.Click += this.OnPropertyChanged;
            _strikeoutBtn.Click += this.OnPropertyChanged;
            _textAlignBtn.ValueChanged += this.OnPropertyChanged;
            _foreColorBtn.ValueChanged += this.OnPropertyChanged;
            _backColorBtn.ValueChanged += this.OnPropertyChanged;
            _borderColorBtn.ValueChanged += this.OnPropertyChanged;
            _histogramBtn.ValueChanged += this.OnPropertyChanged;
            _gradientBtn.Click += this.OnPropertyChanged;
            _iconBtn.ValueChanged += this.OnPropertyChanged;
            // Insertion order fixes the order of Children, which GetFocusableElements and the
            // accessible Children list both walk.
            Children.Add(_boldBtn);
            Children.Add(_italicBtn);
            Children.Add(_underlineBtn);
            Children.Add(_strikeoutBtn);
            Children.Add(_textAlignBtn);
            Children.Add(_separator1);
            Children.Add(_foreColorBtn);
            Children.Add(_backColorBtn);
            Children.Add(_borderColorBtn);
            Children.Add(_separator2);
            Children.Add(_histogramBtn);
            Children.Add(_gradientBtn);
            Children.Add(_iconBtn);
        }

        #endregion

        #region ** options;

        public RuleTypes Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Visibility is recomputed only when the type actually changes; assigning the
                // current value does nothing, and no button values are reloaded.
                if (_type != value)
                {
                    _type = value;
                    this.CheckVisibility();
                }
            }
        }

        #endregion

        #region ** visual properties

        public FontStyle FontStyle
        {
            get
            {
                // A style bit is added only when its toggle is both pressed and visible; with Bold
                // and Italic pressed but the font-style buttons hidden, the result is Regular.
                var f = FontStyle.Regular;
                if (_boldBtn.IsPressed && _boldBtn.IsVisible)
                {
                    f |= FontStyle.Bold;
                }
                if (_italicBtn.IsPressed && _italicBtn.IsVisible)
                {
                    f |= FontStyle.Italic;
                }
                if (_underlineBtn.IsPressed && _underlineBtn.IsVisible)
                {
                    f |= FontStyle.Underline;
                }
                if (_strikeoutBtn.IsPressed && _strikeoutBtn.IsVisible)
                {
                    f |= FontStyle.Strikeout;
                }
                return f;
            }
            set
            {
                // Each flag is tested separately, and a button is changed and marked dirty only
                // when its pressed state differs from the requested one.
                var isBold = (value & FontStyle.Bold) > 0;
                if (_boldBtn.IsPressed != isBold)
                {
                    _boldBtn.IsPressed = isBold;
                    _boldBtn.SetDirty(true);
                }
                var isItalic = (value & FontStyle.Italic) > 0;
                if (_italicBtn.IsPressed != isItalic)
                {
                    _italicBtn.IsPressed = isItalic;
                    _italicBtn.SetDirty(true);
                }
                var isUnderline = (value & FontStyle.Underline) > 0;
                if (_underlineBtn.IsPressed != isUnderline)
                {
                    _underlineBtn.IsPressed = isUnderline;
                    _underlineBtn.SetDirty(true);
                }
                var isStrike = (value & FontStyle.Strikeout) > 0;
                if (_strikeoutBtn.IsPressed != isStrike)
                {
                    _strikeoutBtn.IsPressed = isStrike;
                    _strikeoutBtn.SetDirty(true);
                }
            }
        }

        public ContentAlignment ContentAlignment
        {
            get
            {
                // A hidden picker reports default(ContentAlignment) instead of its stored value,
                // so ApplyTo writes that default when alignment is hidden.
                if (!this._textAlignBtn.IsVisible)
                {
                    return default(ContentAlignment);
                }
                return this._textAlignBtn.Value;
            }
            set
            {
                this._textAlignBtn.Value = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                // Same pattern as the other color getters: a hidden picker reads as Color.Empty,
                // and ApplyTo then stores Color.Empty in the rule.
                if (!this._foreColorBtn.IsVisible)
                {
                    return Color.Empty;
                }
                return this._foreColorBtn.Value;
            }
            set
            {
                this._foreColorBtn.Value = value;
            }
        }

        public Color BackColor
        {
            get
            {
                if (!this._backColorBtn.IsVisible)
                {
                    return Color.Empty;
                }
                return this._backColorBtn.Value;
            }
            set
            {
                this._backColorBtn.Value = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                if (!this._borderColorBtn.IsVisible)
                {
                    return Color.Empty;
                }
                return this._borderColorBtn.Value;
            }
            set
            {
                this._borderColorBtn.Value = value;
            }
        }
        
        public Color HistogramColor
        {
            get
            {
                if (!this._histogramBtn.IsVisible)
                {
                    return Color.Empty;
                }
                return this._histogramBtn.Value;
            }
            set
            {
                this._histogramBtn.Value = value;
            }
        }

        public bool IsGradientHistogram
        {
            get
            {
                // Reads false while hidden even if the toggle is still pressed from an earlier
                // rule.
                if (!this._gradientBtn.IsVisible)
                {
                    return false;
                }
                return this._gradientBtn.IsPressed;
            }
            set
            {
                if (this._gradientBtn.IsPressed != value)
                {
                    this._gradientBtn.IsPressed = value;
                    this._gradientBtn.SetDirty(true);
                }
            }
        }

        public IList<C1.Framework.C1Icon> Icons
        {
            get
            {
                if (!this._iconBtn.IsVisible)
                {
                    // Returns null while the icon picker is hidden; the setter assigns straight
                    // through regardless of visibility.
                    return null;
                }
                return _iconBtn.Value;
            }
            set
            {
                _iconBtn.Value = value;
            }
        }

        public IconListKey IconKey
        {
            get
            {
                if (!this._iconBtn.IsVisible)
                {
                    // Returns IconListKey.None while hidden, which makes ApplyTo clear IconPoints.
                    return IconListKey.None;
                }
                return this._iconBtn.IconKey;
            }
            set
            {
                this._iconBtn.IconKey = value;
            }
        }

        public List<Element> GetFocusableElements()
        {
            var result = new List<Element>();
            foreach (var child in this.Children)
            {
                // Only GlyphElement children that are visible and enabled are collected; pickers
                // and separators are included only if their types derive from GlyphElement.
                var glyphElement = child as GlyphElement;
                if (glyphElement != null && glyphElement.IsVisible && glyphElement.IsEnabled)
                {
                    result.Add(glyphElement);
                }
            }
            return result;
        } 
        #endregion

        #region ** implementation

        private void CheckVisibility()
        {
            // Without options nothing changes, so setting Type before UpdateVisibility keeps the
            // constructed visibility.
            if (_options != null)
            {
                _boldBtn.Visible = _options.IsFontStyleVisible;
                _italicBtn.Visible = _options.IsFontStyleVisible;
                _underlineBtn.Visible = _options.IsFontStyleVisible;
                _strikeoutBtn.Visible = _options.IsFontStyleVisible;
                _textAlignBtn.Visible = _options.IsTextAlignVisible;
                // The first separator shows when either the font-style group or the alignment
                // picker is visible.
                _separator1.Visible = _options.IsFontStyleVisible || _options.IsTextAlignVisible;
                _foreColorBtn.Visible = _options.IsTextColorVisible;
                // Back color is a Solid-only setting, and histogram, gradient toggle and icons are
                // Gradient-only; with Type Solid and IsHistogramVisible true, the histogram button
                // is still hidden.
                _backColorBtn.Visible = Type == RuleTypes.Solid && _options.IsBackColorVisible;
                _borderColorBtn.Visible = _options.IsBorderColorVisible;
                // Shown only for Gradient rules, and only when at least one of text color, border
                // color, histogram or icons is enabled in the options.
                _separator2.Visible = Type == RuleTypes.Gradient && (
                    _options.IsTextColorVisible || _options.IsBorderColorVisible ||
                    _options.IsHistogramVisible || _options.IsIconsButtonVisible);
                _histogramBtn.Visible = Type == RuleTypes.Gradient && _options.IsHistogramVisible;
                _gradientBtn.Visible = Type == RuleTypes.Gradient && _options.IsHistogramVisible;
                _iconBtn.Visible = Type == RuleTypes.Gradient && _options.IsIconsButtonVisible;
            }
        }
        #endregion

        #region ** IRuleHandler

        public void UpdateWith(IRule rule)
        {
            // Skipped while an update is already running, which blocks re-entry, or while the
            // toolbar is hidden.
            if (!IsUpdating && IsVisible)
            {
                // The update scope silences OnPropertyChanged while the setters push values into
                // the buttons, so any events the children raise during loading are not reported.
                this.BeginUpdate();
                // A missing rule or missing style resets the buttons to neutral values: Regular
                // font, default alignment, empty colors, no gradient and no icons.
                if (rule?.Style == null)
                {
                    this.FontStyle = FontStyle.Regular;
                    this.ContentAlignment = default(ContentAlignment);
                    this.ForeColor = Color.Empty;
                    this.BackColor = Color.Empty;
                    this.BorderColor = Color.Empty;
                    this.HistogramColor = Color.Empty;
                    this.IsGradientHistogram = false;
                    this.Icons = null;
                }
                else
                {
                    this.FontStyle = rule.Style.FontStyle;
                    this.ContentAlignment = rule.Style.TextAlignment;
                    this.ForeColor = rule.Style.ForeColor;
                    this.BorderColor = rule.Style.BorderColor;
                    // Only the fields for the current Type are loaded; for a Solid rule the
                    // gradient-only buttons keep whatever values they held before.
                    if (Type == RuleTypes.Solid)
                    {
                        this.BackColor = rule.Style.BackColor;
                    }
                    else if (Type == RuleTypes.Gradient)
                    {
                        if (rule.Style.Gradient != null)
                        {
                            this.HistogramColor = rule.Style.Gradient.HistogramColor;
                            this.IsGradientHistogram = rule.Style.Gradient.IsGradientHistogram;
                            // The icon selection is restored by key, whereas the branch without
                            // gradient settings clears it by setting Icons to null.
                            this.IconKey = rule.Style.Gradient.IconList;
                        }
                        else
                        {
                            this.HistogramColor = Color.Empty;
                            this.IsGradientHistogram = false;
                            this.Icons = null;
                        }
                    }
                }
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Writes toolbar values into rule.Style; does nothing while hidden or updating, or when
        /// the rule or its style is null.
        /// </summary>
        public void ApplyTo(IRule rule) 
        {
            if (IsVisible && !IsUpdating)
            {
                if (rule?.Style != null)
                {
                    // Both UpdateWith and ApplyTo check IsUpdating, so any callback triggered by
                    // these style writes cannot re-enter either method.
                    this.BeginUpdate();
                    rule.Style.FontStyle = this.FontStyle;
                    rule.Style.TextAlignment = this.ContentAlignment;
                    rule.Style.ForeColor = this.ForeColor;
                    rule.Style.BorderColor = this.BorderColor;
                    if (Type == RuleTypes.Solid)
                    {
                        rule.Style.BackColor = this.BackColor;
                        // Switching to Solid drops any gradient settings, so the rule keeps no
                        // leftover Gradient object.
                        rule.Style.Gradient = null;
                    }
                    else if (Type == RuleTypes.Gradient)
                    {
                        // Gradient rules carry no back color, and a GradientSettings object is
                        // created on demand.
                        rule.Style.BackColor = Color.Empty;
                        if (rule.Style.Gradient == null)
                        {
                            rule.Style.Gradient = new GradientSettings();
                        }
                        rule.Style.Gradient.HistogramColor = HistogramColor;
                        // Histogram points are taken from BackgroundPoints when a histogram color
                        // is set and cleared when it is empty; a hidden histogram button reads as
                        // Color.Empty, so HistogramPoints becomes null.
                        if (rule.Style.Gradient.HistogramColor.IsEmpty)
                        {
                            rule.Style.Gradient.HistogramPoints = null;
                        }
                        else
                        {
                            rule.Style.Gradient.HistogramPoints = rule.Style.Gradient.BackgroundPoints;
                        }
                        rule.Style.Gradient.IsGradientHistogram = IsGradientHistogram;
                        rule.Style.Gradient.IconList = IconKey;
                        // Icon points follow the same rule, keyed on IconListKey.None instead of
                        // an empty color.
                        if (rule.Style.Gradient.IconList == IconListKey.None)
                        {
                            rule.Style.Gradient.IconPoints = null;
                        }
                        else
                        {
                            rule.Style.Gradient.IconPoints = rule.Style.Gradient.BackgroundPoints;
                        }
                    }
                    this.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Stores the options and applies visibility at once; later Type changes reuse the stored
        /// options through CheckVisibility.
        /// </summary>
        public void UpdateVisibility(IViewOptions options) 
        {
            this._options = options;
            CheckVisibility();
        }

        #endregion
    }
}
