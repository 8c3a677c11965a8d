using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using System.Reflection;

namespace C1.Win.Themes
{
    /// <summary>
    /// Defines version of the theme at current and minimum required state.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class ControlThemeVersion
    {
        /// <summary>Minimum required theme version.</summary>
        public static readonly string Min = "1.0 5.0.20133.12";
        /// <summary>Current theme version.</summary>
        public static readonly string Current = "1.1 5.0.20141.20";
    }

    /// <summary>
    /// Shared set of style templates used by every theme provider. Each template is built on first
    /// access and then kept for the life of the process.
    /// </summary>
    class BaseThemeProperties
    {
        #region Backing fields

        StyleTemplate _control;
        StyleTemplate _header;
        StyleTemplate _content;
        StyleTemplate _highlight;
        StyleTemplate _clickable;
        StyleTemplate _text;

        static BaseThemeProperties _instance;

        #endregion

        #region Instance

        /// <summary>Creates BaseThemeProperties instance</summary>
        protected BaseThemeProperties()
        {
        }

        /// <summary>
        /// Defines default BaseThemeProperties instance.
        /// </summary>
        public static BaseThemeProperties Instance
        {
            get
            {
                // The first call creates the instance and later calls return the same one.
                return _instance ?? (_instance = new BaseThemeProperties());
            }
        }


        #endregion

        #region Parameters access

        /// <summary>
        /// Access to the control theme properties.
        /// </summary>
        public StyleTemplate Control
        {
            get
            {
                if (_control == null)
                {
                    // Solid (240,240,240) background, (100,100,100) border, black text, no padding
                    // or margins, and no hot or pressed states.
                    _control = new StyleTemplate(GetSolidBackground(Color.FromArgb(240, 240, 240)), Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0);
                }
                return _control;
            }
        }

        /// <summary>
        /// Access to the header theme properties.
        /// </summary>
        public StyleTemplate Header
        {
            get
            {
                if (_header == null)
                {
                    // No brush, so BackColor reads as Color.Transparent. This is the only template
                    // with non-zero padding (3).
                    _header = new StyleTemplate(null, Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 3, 0);
                }
                return _header;
            }
        }

        /// <summary>
        /// Access to the content theme properties.
        /// </summary>
        public StyleTemplate Content
        {
            get
            {
                if (_content == null)
                {
                    // Pressed and HotPressed are identical. Hot differs from them only by its
                    // darker (23,23,23) border.
                    StyleTemplate hotPressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    StyleTemplate pressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    StyleTemplate hot = new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(23, 23, 23), Color.FromArgb(0, 0, 0), 0, 0);
                    // Content is the only template given a Disabled state.
                    StyleTemplate disabled = new StyleTemplate(GetSolidBackground(Color.FromArgb(240, 240, 240)), Color.FromArgb(0, 0, 0), Color.FromArgb(244, 247, 252), 0, 0);
                    _content = new StyleTemplate(GetSolidBackground(Color.FromArgb(255, 255, 255)), Color.FromArgb(122, 122, 122), Color.FromArgb(0, 0, 0), 0, 0, hot, pressed, hotPressed, disabled);
                }
                return _content;
            }
        }

        /// <summary>
        /// Access to the highlight theme properties.
        /// </summary>
        public StyleTemplate Highlight
        {
            get
            {
                if (_highlight == null)
                {
                    // The only template built from SystemColors, so it takes the system scheme in
                    // effect when it is first read.
                    _highlight = new StyleTemplate(GetSolidBackground(SystemColors.Highlight), SystemColors.WindowFrame, SystemColors.HighlightText, 0, 0);
                }
                return _highlight;
            }
        }

        /// <summary>
        /// Access to the clickable theme properties.
        /// </summary>
        public StyleTemplate Clickable
        {
            get
            {
                if (_clickable == null)
                {
                    StyleTemplate hot = new StyleTemplate(GetSolidBackground(Color.FromArgb(229, 241, 251)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    StyleTemplate pressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(225, 225, 225)), Color.FromArgb(0, 120, 215), Color.FromArgb(0, 0, 0), 0, 0);
                    StyleTemplate hotPressed = new StyleTemplate(GetSolidBackground(Color.FromArgb(204, 228, 247)), Color.FromArgb(0, 84, 153), Color.FromArgb(0, 0, 0), 0, 0);
                    // No Disabled state is given, so ApplyToStyle ignores applyDisabled for this
                    // template.
                    _clickable = new StyleTemplate(GetSolidBackground(Color.FromArgb(225, 225, 225)), Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0, hot, pressed, hotPressed);
                }
                return _clickable;
            }
        }

        /// <summary>
        /// Access to the label theme properties.
        /// </summary>
        public StyleTemplate Label
        {
            get
            {
                if (_text == null)
                {
                    // Stored in _text although it is exposed as Label.
                    _text = new StyleTemplate(null, Color.FromArgb(100, 100, 100), Color.FromArgb(0, 0, 0), 0, 0);
                }
                return _text;
            }
        }

        #endregion

        /// <summary>
        /// Returns a new provider on each call, so templates never share a brush object.
        /// </summary>
        static C1.Framework.BackgroundBrushProvider GetSolidBackground(Color c)
        {
            return new BackgroundBrushProvider() { BackColor = c };
        }
    }

    /// <summary>
    /// Fixed set of look values for one kind of element. Background hands out copies, and Hot,
    /// Pressed, HotPressed and Disabled are optional and may be null.
    /// </summary>
    class StyleTemplate
    {
        #region Backing fields

        C1.Framework.BackgroundBrushProvider _background;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public StyleTemplate(C1.Framework.BackgroundBrushProvider bbp, System.Drawing.Color borderColor, System.Drawing.Color foreColor, int padding, int margins,
            StyleTemplate hot = null, StyleTemplate pressed = null, StyleTemplate hotPressed = null, StyleTemplate disabled = null)
            : base()
        {
            Background = bbp;
            BorderColor = borderColor;
            ForeColor = foreColor;
            // Argument order matters: padding comes before margins.
            Padding = padding;
            Margins = margins;
            Hot = hot;
            Pressed = pressed;
            HotPressed = hotPressed;
            Disabled = disabled;
        }

        #endregion
        #region Parameters access

        /// <summary>Backgound brush.</summary>
        /// <value>Respective member of underlying <see cref="C1.Framework.Style"/> instance.</value>
        public C1.Framework.BackgroundBrushProvider Background
        {
            get
            {
                // Clones on every read, so callers can change the returned brush without altering
                // the template. A null background stays null.
                return (_background != null) ? _background.Clone() : null;
            }
            set
            {
                _background = value;
            }
        }

        /// <summary>The first color of gradient brush.</summary>
        /// <value>Respective member of underlying <see cref="C1.Framework.Style"/> instance.</value>
        public System.Drawing.Color BackColor
        {
            get
            {
                // Each read clones Background. A template without a brush reports
                // Color.Transparent.
                return (Background == null) ? Color.Transparent : Background.BackColor;
            }
        }

        /// <summary>Defines border color for item.</summary>
        /// <value>
        /// Respective member of underlying <see cref="C1.Framework.Style"/> instance.
        /// </value>
        public System.Drawing.Color BorderColor { get; private set; }

        /// <summary>Defines default foreground color for item.</summary>
        /// <value>
        /// Respective member of underlying <see cref="C1.Framework.Style"/> instance.
        /// </value>
        public System.Drawing.Color ForeColor { get; private set; }

        /// <summary>Defines padding for item</summary>
        /// <value>
        /// Respective member of underlying <see cref="C1.Framework.Style"/> instance.
        /// </value>
        public int Padding { get; private set; }

        /// <summary>Defines margins for item</summary>
        /// <value>
        /// Respective member of underlying <see cref="C1.Framework.Style"/> instance.
        /// </value>
        public int Margins { get; private set; }

        /// <summary>Hot item style.</summary>
        public StyleTemplate Hot { get; private set; }

        /// <summary>Pressed item style.</summary>
        public StyleTemplate Pressed { get; private set; }

        /// <summary>HotPressed item style.</summary>
        public StyleTemplate HotPressed { get; private set; }

        /// <summary>Disabled item style.</summary>
        public StyleTemplate Disabled { get; private set; }

        #endregion

        /// <summary>
        /// Apply current style to <see cref="C1.Framework.Style"/> object.
        /// </summary>
        /// <param name="style">Target style instance.</param>
        /// <param name="applyHot">If true, then <see cref="Hot" /> style is applied along with base style.</param>
        /// <param name="applyPressed">If true, then <see cref="Pressed" /> style is applied along with base style.</param>
        /// <param name="applyHotPressed">If true, then <see cref="HotPressed" /> style is applied along with base style.</param>
        /// <param name="applyDisabled">If true, then <see cref="Disabled" /> style is applied along with base style.</param>
        public void ApplyToStyle(C1.Framework.Style style, bool applyHot = false, bool applyPressed = false, bool applyHotPressed = false, bool applyDisabled = false)
        {
            // Base values are always written. A sub-state follows only when its flag is set and
            // the template has that state.
            ApplyBackground(style, Background);

            style.BorderColor = BorderColor;
            style.ForeColor = ForeColor;
            style.Padding = Padding;
            style.Margins = Margins;

            if (applyHot && Hot != null)
            {
                // A missing sub-style is created first so the state values have a target.
                if (style.Hot == null)
                    style.Hot = new C1.Framework.Style();
                // Sub-states are applied with every flag false, so nesting stops one level down.
                Hot.ApplyToStyle(style.Hot, false, false, false, false);
            }
            if (applyPressed && Pressed != null)
            {
                if (style.Pressed == null)
                    style.Pressed = new C1.Framework.Style();
                Pressed.ApplyToStyle(style.Pressed, false, false, false, false);
            }
            if (applyHotPressed && HotPressed != null)
            {
                if (style.HotPressed == null)
                    style.HotPressed = new C1.Framework.Style();
                HotPressed.ApplyToStyle(style.HotPressed, false, false, false, false);
            }
            if (applyDisabled && Disabled != null)
            {
                if (style.Disabled == null)
                    style.Disabled = new C1.Framework.Style();
                Disabled.ApplyToStyle(style.Disabled, false, false, false, false);
            }
        }


        /// <summary>
        /// Apply Background Brush to <see cref="C1.Framework.Style"/> object.
        /// </summary>
        /// <param name="style">Target style instance.</param>
        /// <param name="bbp">Brush that need to apply.</param>
        public static void ApplyBackground(C1.Framework.Style style, C1.Framework.BackgroundBrushProvider bbp)
        {
            // A null style is ignored.
            if (style != null)
            {
                // With no brush, only BackColor is reset, to Transparent. Gradient, blend and the
                // other brush fields already on the style stay as they were.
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
                    style.BackColor = Color.Transparent;
            }
        }
    }
}
