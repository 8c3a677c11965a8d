namespace C1.Win.Themes
{
    using System.Drawing;
    using C1.Framework;
    using SmartAssembly.Attributes;
    using System.Reflection;

    /// <summary>
    /// Class that defines control theme version
    /// </summary>
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ControlThemeVersion
    {
        /// <summary>
        /// Static value of min theme version for control
        /// </summary>
        public static readonly string Min = "1.0 5.0.20133.12";

        /// <summary>
        /// Static value of current theme version for theme
        /// </summary>
        public static readonly string Current = "1.1 5.0.20141.20";
    }

    /// <summary>
    /// Serves as base (flattened) initialization of C1 elements theming 
    /// </summary>
    internal class BaseThemeProperties
    {
        private StyleTemplate _control;
        private StyleTemplate _header;
        private StyleTemplate _content;
        private StyleTemplate _highlight;
        private StyleTemplate _clickable;
        private StyleTemplate _text;

        /// <summary>
        /// Created on first access to Instance. Each template below is likewise built once and
        /// cached, so every caller shares the same StyleTemplate objects.
        /// </summary>
        private static BaseThemeProperties _instance;

        protected BaseThemeProperties()
        {

        }

        /// <summary>
        /// Gets singleton instance of BaseThemeProperties
        /// </summary>
        public static BaseThemeProperties Instance
        {
            get
            {
                return _instance ?? (_instance = new BaseThemeProperties());
            }
        }

        /// <summary>
        /// Gets StyleTemplate for Control element type
        /// </summary>
        public StyleTemplate Control
        {
            get
            {
                if (_control == null)
                {
                    // Light grey fill, grey border, black text, and no padding or margins.
                    _control = new StyleTemplate(GetSolidBackground(Color.FromArgb(240, 240, 240)), Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0);
                }

                return _control;
            }
        }

        /// <summary>
        /// Gets StyleTemplate for Header element type
        /// </summary>
        public StyleTemplate Header
        {
            get
            {
                if (_header == null)
                {
                    // The header has no background, so applying it sets BackColor to Transparent.
                    // Padding is 3 and margins are 0.
                    _header = new StyleTemplate(null, Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 3, 0);
                }

                return _header;
            }
        }

        /// <summary>
        /// Gets StyleTemplate for Content element type
        /// </summary>
        public StyleTemplate Content
        {
            get
            {
                if (_content == null)
                {
                    var normal = new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(23, 23, 23), Color.FromArgb(0, 0, 0), 0, 0);
                    var hot = new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    var pressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    // Disabled content has a light grey fill and a pale fore color.
                    var disabled = new StyleTemplate(GetSolidBackground(Color.FromArgb(240, 240, 240)), Color.FromArgb(0, 0, 0), Color.FromArgb(244, 247, 252), 0, 0);

                    _content = new StyleTemplate(
                        GetSolidBackground(Color.FromArgb(255, 255, 255)),
                        Color.FromArgb(122, 122, 122),
                        Color.FromArgb(0, 0, 0), 0, 0,
                        normal, hot,
                        pressed, disabled);
                }

                return _content;
            }
        }

        /// <summary>
        /// Gets StyleTemplate for Highlight element type
        /// </summary>
        public StyleTemplate Highlight
        {
            get
            {
                if (_highlight == null)
                {
                    // Built from system colors on first access and then cached.
                    _highlight = new StyleTemplate(GetSolidBackground(SystemColors.Highlight), SystemColors.WindowFrame, SystemColors.HighlightText, 0, 0);
                }

                return _highlight;
            }
        }

        /// <summary>
        /// Gets StyleTemplate for Clickable element type
        /// </summary>
        public StyleTemplate Clickable
        {
            get
            {
                if (_clickable == null)
                {
                    // Hover has a light blue fill with a blue border, pressed has a grey fill, and
                    // hot-pressed has a pale blue fill with a darker blue border.
                    var hot = new StyleTemplate(GetSolidBackground(Color.FromArgb(229, 241, 251)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    var pressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(225, 225, 225)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    var hotpressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(204, 228, 247)), Color.FromArgb(0, 84, 153), Color.FromArgb(0, 0, 0), 0, 0);
                    // Clickable defines no disabled state, so applyDisabled adds nothing for it.
                    _clickable = new StyleTemplate(GetSolidBackground(Color.FromArgb(225, 225, 225)), Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0, hot, pressed, hotpressed);
                }

                return _clickable;
            }
        }

        /// <summary>
        /// Gets StyleTemplate for Label element type
        /// </summary>
        public StyleTemplate Label
        {
            get
            {
                if (_text == null)
                {
                    // Like the header, labels have no background and so get Transparent when
                    // applied.
                    _text = new StyleTemplate(null, Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0);
                }
                return _text;
            }
        }

        /// <summary>
        /// Gets the corresponding BackgroundBrushProvider
        /// </summary>
        /// <param name="c">color data</param>
        /// <returns>BackgroundBrushProvider instance</returns>
        private static BackgroundBrushProvider GetSolidBackground(Color c)
        {
            // Only BackColor is set; the other gradient settings keep the provider's defaults.
            return new BackgroundBrushProvider { BackColor = c };
        }
    }

    /// <summary>
    /// Defines style settings
    /// </summary>
    internal class StyleTemplate
    {
        private BackgroundBrushProvider _background;
        /// <summary>
        /// Initializes a new instance of StyleTemplate class
        /// </summary>
        /// <param name="bbp">background settings</param>
        /// <param name="borderColor">Border color</param>
        /// <param name="foreColor">Brush color</param>
        /// <param name="padding">padding</param>
        /// <param name="margins">margins</param>
        /// <param name="hot">Hot state</param>
        /// <param name="pressed">Pressed state</param>
        /// <param name="hotPressed">Hot and pressed states</param>
        /// <param name="disabled">Disabled state</param>
        public StyleTemplate(BackgroundBrushProvider bbp, Color borderColor, Color foreColor, int padding, int margins, StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null, StyleTemplate disabled = null)
        {
            // The values are stored as given. The background provider is kept by reference and
            // cloned only when read.
            this.Background = bbp;
            this.BorderColor = borderColor;
            this.ForeColor = foreColor;
            this.Padding = padding;
            this.Margins = margins;
            this.Hot = hot;
            this.Pressed = pressed;
            this.HotPressed = hotPressed;
            this.Disabled = disabled;
        }

        /// <summary>
        /// Gets or sets background settings
        /// </summary>
        public BackgroundBrushProvider Background
        {
            get
            {
                // Each read returns a Clone() of the stored provider rather than the instance held
                // by a shared, cached template.
                return this._background == null ? null : this._background.Clone();
            }

            set
            {
                this._background = value;
            }
        }

        /// <summary>
        /// Gets background color
        /// </summary>
        public Color BackColor
        {
            get
            {
                // Reads through Background, so it clones the provider on each call. A missing
                // background gives Transparent.
                return Background == null ? Color.Transparent : this.Background.BackColor;
            }
        }

        /// <summary>
        /// Gets the border color
        /// </summary>
        public Color BorderColor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the for brush color
        /// </summary>
        public Color ForeColor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets padding
        /// </summary>
        public int Padding
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets margins
        /// </summary>
        public int Margins
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Hot state
        /// </summary>
        public StyleTemplate Hot
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Pressed state
        /// </summary>
        public StyleTemplate Pressed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets HotPressed state
        /// </summary>
        public StyleTemplate HotPressed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Disabled state
        /// </summary>
        public StyleTemplate Disabled
        {
            get;
            private set;
        }

        /// <summary>
        /// Applies to style
        /// </summary>
        /// <param name="style">target style</param>
        /// <param name="applyHot">Apply hot state</param>
        /// <param name="applyPressed">Apply pressed state</param>
        /// <param name="applyHotPressed">Apply hot and pressed states</param>
        /// <param name="applyDisabled">apply disabled state</param>
        public void ApplyToStyle(Style style, bool applyHot = false, bool applyPressed = false, bool applyHotPressed = false, bool applyDisabled = false)
        {
            // Base values are always overwritten. State templates apply only when their flag is
            // set and the template exists. Missing state styles are created, and nested calls pass
            // false, so states go one level deep.
            ApplyBackground(style, this.Background);
            style.BorderColor = this.BorderColor;
            style.ForeColor = this.ForeColor;
            style.Padding = this.Padding;
            style.Margins = this.Margins;

            if (applyHot && this.Hot != null)
            {
                if (style.Hot == null)
                {
                    style.Hot = new Style();
                }

                this.Hot.ApplyToStyle(style.Hot, false, false, false, false);
            }

            if (applyPressed && this.Pressed != null)
            {
                if (style.Pressed == null)
                {
                    style.Pressed = new Style();
                }

                this.Pressed.ApplyToStyle(style.Pressed, false, false, false, false);
            }

            if (applyHotPressed && this.HotPressed != null)
            {
                if (style.HotPressed == null)
                {
                    style.HotPressed = new Style();
                }

                this.HotPressed.ApplyToStyle(style.HotPressed, false, false, false, false);
            }

            if (applyDisabled && this.Disabled != null)
            {
                if (style.Disabled == null)
                {
                    style.Disabled = new Style();
                }

                this.Disabled.ApplyToStyle(style.Disabled, false, false, false, false);
            }
        }

        /// <summary>
        /// Applies background strategies to target style
        /// </summary>
        /// <param name="style">target style</param>
        /// <param name="bbp">BackgroundBrushProvider instance</param>
        public static void ApplyBackground(Style style, BackgroundBrushProvider bbp)
        {
            // A null style is ignored.
            if (style == null)
            {
                return;
            }

            // A provider replaces every gradient setting. Without one, only BackColor is reset to
            // Transparent and the other gradient settings stay as they were.
            if (bbp != null)
            {
                style.BackColor = bbp.BackColor;
                style.GradientBlend = bbp.Blend;
                style.BackBrush = bbp.Brush;
                style.GradientCenter = bbp.Center;
                style.GammaCorrection = bbp.GammaCorrection;
                style.BackColor2 = bbp.GradientColor;
                style.GradientMode = bbp.GradientMode;
                style.GradientInterpolationColors = bbp.InterpolationColors;
            }
            else
            {
                style.BackColor = Color.Transparent;
            }
        }
    }
}
