/*
 * Holds the theme styles for docking tabs, captions, caption border colors, the tab area and their
 * buttons, and draws rounded or square boxes with those colors. Each style's Name is a backslash
 * path formed from its parent's Name and its own name, and every theme key is that Name plus a
 * property suffix. Constructors seed system-color defaults, with a separate set when
 * SystemInformation.HighContrast is on. A parent's LoadTheme reads its own keys and then calls
 * LoadTheme on each child it created, so a theme is applied by calling LoadTheme on the root of
 * the tree. BoxRenderer fills a rectangle or rounded path, strokes its border with a solid or
 * gradient brush, and can draw a separate line on the edge opposite the tab's alignment.
 */
using C1.Win.Command;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Style;
using C1.Win.Themes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command.Docking.Style
{
    /// <summary>
    /// Keeps one TabStyle per State (Normal, Hot, Selected, SelectedHot, Pressed, Disabled), built
    /// once in the constructor; the dictionary is never changed afterwards, so the cast in
    /// LoadTheme always holds.
    /// </summary>
    internal sealed class TabsStyle : ITabsStyle
    {
        /// <summary>
        /// Filled only by the constructor with six entries; asking the indexer for any other State
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<State, ITabStyle> _tab;
        /// <summary>
        /// Stays -1 until LoadTheme, which also passes -1 as the default value for the Spacing key.
        /// </summary>
        private int _spacing = -1;

        public TabsStyle(string rootPath, string name, IFontOwner fontOwner)
        {
            // With rootPath "A" and name "Tabs", Name is "A\Tabs", the Hot child becomes
            // "A\Tabs\Hot", and its buttons become "A\Tabs\Hot\Buttons\Normal" and so on.
            Name = string.Format("{0}\\{1}", rootPath, name);

            // In high contrast, every state gets a Window fill, a ControlLight border and a Window
            // BorderColor3. Only Selected, SelectedHot and Pressed use a TabMargin of (0,0); the
            // other states use (0,2).
            if (SystemInformation.HighContrast)
            {
                _tab = new Dictionary<State, ITabStyle>
                {
                    { State.Normal, new TabStyle(Name, "Default", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } },
                    { State.Hot, new TabStyle(Name, "Hot", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } },
                    { State.Selected, new TabStyle(Name, "Selected", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 0), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } },
                    { State.SelectedHot, new TabStyle(Name, "SelectedHot", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 0), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } },
                    { State.Pressed, new TabStyle(Name, "Pressed", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 0), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } },
                    { State.Disabled, new TabStyle(Name, "Disabled", fontOwner) { DefaultBackColor = SystemColors.Window, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.Window } },
                };
            }
            else
            {
                // Here the Selected, SelectedHot and Pressed tabs set no BorderColor, so it stays
                // Color.Empty (the default of the auto-property), which DrawThemedBox treats as
                // having no border.
                _tab = new Dictionary<State, ITabStyle>
                {
                    { State.Normal, new TabStyle(Name, "Default", fontOwner) { DefaultBackColor = SystemColors.ButtonFace, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.ButtonFace } },
                    { State.Hot, new TabStyle(Name, "Hot", fontOwner) { DefaultBackColor = SystemColors.GradientInactiveCaption, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.GradientInactiveCaption } },
                    { State.Selected, new TabStyle(Name, "Selected", fontOwner) { DefaultBackColor = SystemColors.ButtonHighlight, TabMargin = new Point(0, 0), BorderColor3 = SystemColors.ButtonHighlight } },
                    { State.SelectedHot, new TabStyle(Name, "SelectedHot", fontOwner) { DefaultBackColor = SystemColors.ButtonHighlight, TabMargin = new Point(0, 0), BorderColor3 = SystemColors.ButtonHighlight } },
                    { State.Pressed, new TabStyle(Name, "Pressed", fontOwner) { DefaultBackColor = SystemColors.ButtonHighlight, TabMargin = new Point(0, 0), BorderColor3 = SystemColors.ButtonHighlight } },
                    { State.Disabled, new TabStyle(Name, "Disabled", fontOwner) { DefaultBackColor = SystemColors.InactiveCaption, TabMargin = new Point(0, 2), BorderColor = SystemColors.ControlLight, BorderColor3 = SystemColors.InactiveCaption } },
                };
            }
        }

        public string Name { get; private set; }

        public ITabStyle this[State state]
        {
            get
            {
                return _tab[state];
            }
        }

        /// <summary>
        /// A value set here is replaced by the next LoadTheme call.
        /// </summary>
        public int Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        /// <summary>
        /// Until a theme is loaded this is default(StringAlignment), which is Near.
        /// </summary>
        public StringAlignment TextAlignment { get; set; }

        /// <summary>
        /// Reads this object's own keys first and then forwards the same proxy to all six tab
        /// styles.
        /// </summary>
        internal void LoadTheme(ICommandThemeProxy themeProxy)
        {
            _spacing = themeProxy.GetInt(Name + "\\Spacing", -1);
            // Uses string.Format for the key where the line above concatenates; both produce Name
            // followed by "\TextAlignment".
            TextAlignment = themeProxy.GetEnum<StringAlignment>(string.Format("{0}\\TextAlignment", Name), StringAlignment.Near);

            foreach (ITabStyle s in _tab.Values)
            {
                ((TabStyle)s).LoadTheme(themeProxy);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Maps each CaptionState to one border color. Unlike the other styles here, the indexer is
    /// writable, and LoadTheme uses the stored colors as its fallbacks.
    /// </summary>
    internal sealed class BorderColors : IBorderColors
    {
        private readonly IDictionary<CaptionState, Color> _borderColors;

        public BorderColors(string rootPath, string name)
        {
            Name = string.Format("{0}\\{1}", rootPath, name);

            // High contrast uses ControlLight for all three states; otherwise all three use
            // ActiveBorder.
            if (SystemInformation.HighContrast)
            {
                _borderColors = new Dictionary<CaptionState, Color>()
                {
                    { CaptionState.Active, SystemColors.ControlLight },
                    { CaptionState.Inactive,  SystemColors.ControlLight },
                    { CaptionState.Disabled,  SystemColors.ControlLight }
                };
            }
            else
            {
                _borderColors = new Dictionary<CaptionState, Color>()
                {
                    { CaptionState.Active, SystemColors.ActiveBorder },
                    { CaptionState.Inactive, SystemColors.ActiveBorder },
                    { CaptionState.Disabled, SystemColors.ActiveBorder }
                };
            }
        }

        public string Name { get; private set; }

        public Color this[CaptionState state]
        {
            get
            {
                return _borderColors[state];
            }
            // Adds an entry if the state is missing. A later LoadTheme passes this value as the
            // default for that state's key.
            set
            {
                _borderColors[state] = value;
            }
        }

        internal void LoadTheme(ICommandThemeProxy themeProxy)
        {
            // Walks every value of the CaptionState enum. Each one must already be a key, because
            // the current color is read to serve as the default; the constructor adds Active,
            // Inactive and Disabled.
            foreach (CaptionState captionState in Enum.GetValues(typeof(CaptionState)))
            {
                // The key uses the enum name. For a BorderColors named "A\Borders", the Active key
                // is "A\Borders\Active".
                _borderColors[captionState] = themeProxy.GetColor(string.Format("{0}\\{1}", Name, captionState.ToString()), _borderColors[captionState]);
            }
        }
    }

    /// <summary>
    /// Holds a CaptionStyle for Active, Inactive and Disabled, together with the shared Padding,
    /// Margin and Alignment values for captions.
    /// </summary>
    internal sealed class CaptionsStyle : ICaptionsStyle
    {
        private readonly IDictionary<CaptionState, ICaptionStyle> _caption;

        public CaptionsStyle(string rootPath, string name, IFontOwner fontOwner)
        {
            Name = string.Format("{0}\\{1}", rootPath, name);

            _caption = new Dictionary<CaptionState, ICaptionStyle>()
            {
                { CaptionState.Active, new CaptionStyle(Name, "Active", fontOwner)},
                { CaptionState.Inactive, new CaptionStyle(Name, "Inactive", fontOwner)},
                { CaptionState.Disabled, new CaptionStyle(Name, "Disabled", fontOwner)}
            };

            // Padding(1) sets all four sides to 1, and Margin(2) sets them to 2. LoadTheme passes
            // these values as defaults, so values assigned before loading act as the fallbacks.
            Padding = new Padding(1);
            Margin = new Padding(2);
        }

        public string Name { get; private set; }

        public ICaptionStyle this[CaptionState state]
        {
            get
            {
                return _caption[state];
            }
        }

        public Padding Padding { get; set; }

        public Padding Margin { get; set; }

        /// <summary>
        /// LoadTheme does not read Alignment; it keeps Near or whatever a caller assigns.
        /// </summary>
        public StringAlignment Alignment { get; set; }

        internal void LoadTheme(ICommandThemeProxy themeProxy)
        {
            Padding = themeProxy.GetThickness(Name + "\\Padding", Padding);
            Margin = themeProxy.GetThickness(Name + "\\Margin", Margin);

            // Each value is a CaptionStyle built in the constructor, so the cast holds.
            foreach (ICaptionStyle s in _caption.Values)
            {
                ((CaptionStyle)s).LoadTheme(themeProxy);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Serves as its own IButtonStyles: Button returns this, so caption.Button[state] resolves
    /// against _button.
    /// </summary>
    internal sealed class CaptionStyle : ICaptionStyle, IBoxStyle, IButtonStyles
    {
        private readonly IFontOwner _fontOwner;
        private C1.Win.Themes.Shared.ThemeBrushBase _background;
        private Font _font;
        /// <summary>
        /// Holds Normal, Hot and Pressed button styles, or only Disabled when the style's name ends
        /// with "Disabled". Asking for a state the caption lacks throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<State, IBoxStyle> _button;

        public CaptionStyle(string rootPath, string name, IFontOwner fontOwner)
        {
            Name = string.Format("{0}\\{1}", rootPath, name);
            _fontOwner = fontOwner;

            _button = new Dictionary<State, IBoxStyle>();
            // Tests the short name argument, not the full Name path, so "Disabled" gets the single
            // Disabled button while "Active" and "Inactive" get the other three.
            if (!name.EndsWith("Disabled"))
            {
                _button.Add(State.Normal, new BoxStyle(Name, "Buttons\\Normal"));
                _button.Add(State.Hot, new BoxStyle(Name, "Buttons\\Hot"));
                _button.Add(State.Pressed, new BoxStyle(Name, "Buttons\\Pressed"));
            }
            else
            {
                _button.Add(State.Disabled, new BoxStyle(Name, "Buttons\\Disabled"));
            }

            // These are the colors in use before any theme is loaded.
            ForeColor = SystemColors.ControlText;
            BorderColor = SystemColors.ActiveBorder;
        }

        public string Name { get; private set; }

        public Font Font
        {
            get
            {
                // When no font has been set, the getter returns the owner's current font.
                // Assigning null restores this fallback.
                return _font ?? _fontOwner.Font;
            }
            set
            {
                _font = value;
            }
        }

        public Color ForeColor { get; set; }

        public Color BorderColor { get; set; }

        internal C1.Win.Themes.Shared.ThemeBrushBase Background
        {
            get
            {
                return _background;
            }
            set
            {
                _background = value;
            }
        }

        public Image TrailImage { get; set; }

        /// <summary>
        /// Returns null when the theme defined no background, so callers must handle a null brush.
        /// </summary>
        public Brush GetBackgroundBrush(Rectangle rect)
        {
            if (_background != null)
            {
                return _background.GetBrush(rect);
            }

            return null;
        }

        public IButtonStyles Button
        {
            get
            {
                return this;
            }
        }

        public IBoxStyle this[State state]
        {
            get
            {
                return _button[state];
            }
        }

        internal void LoadTheme(ICommandThemeProxy themeProxy)
        {
            // Passes the owner's current font as the default. If the proxy returns that default,
            // _font becomes non-null and later changes to the owner's font no longer show here.
            _font = themeProxy.GetFont(string.Format("{0}\\Font", Name), _fontOwner.Font);
            ForeColor = themeProxy.GetColor(string.Format("{0}\\ForeColor", Name), SystemColors.ControlText);
            // The fallback passed here is ControlText, whereas the constructor seeded
            // ActiveBorder.
            BorderColor = themeProxy.GetColor(string.Format("{0}\\BorderColor", Name), SystemColors.ControlText);
            // Replaced on every load and may become null, which makes GetBackgroundBrush return
            // null.
            _background = themeProxy.CreateThemeBrush(string.Format("{0}\\Background", Name));

            // Button styles are loaded after the caption's own keys, using the same proxy.
            foreach (IBoxStyle s in _button.Values)
            {
                ((BoxStyle)s).LoadTheme(themeProxy);
            }

            TrailImage = themeProxy.GetImage(string.Format("{0}\\TrailImage", Name));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Base style for buttons and tabs: a foreground color, a border color and an optional themed
    /// background brush. GetBackgroundBrush and LoadTheme are virtual so TabStyle can extend them.
    /// </summary>
    internal class BoxStyle : IBoxStyle
    {
        private C1.Win.Themes.Shared.ThemeBrushBase _background;

        public BoxStyle(string rootPath, string name)
        {
            Name = string.Format("{0}\\{1}", rootPath, name);
            // BorderColor is not set here, so it stays Color.Empty until LoadTheme.
            ForeColor = SystemColors.ControlText;
        }

        public Color ForeColor { get; set; }

        public Color BorderColor { get; set; }

        /// <summary>
        /// Returns null when no theme brush was created; TabStyle overrides this to supply a solid
        /// fill.
        /// </summary>
        public virtual Brush GetBackgroundBrush(Rectangle rect)
        {
            if (_background != null)
            {
                return _background.GetBrush(rect);
            }

            return null;
        }

        public string Name { get; private set; }

        internal virtual void LoadTheme(ICommandThemeProxy themeProxy)
        {
            ForeColor = themeProxy.GetColor(string.Format("{0}\\ForeColor", Name), SystemColors.ControlText);
            // Color.Empty is the fallback passed here, the same value DrawThemedBox treats as
            // having no border.
            BorderColor = themeProxy.GetColor(string.Format("{0}\\BorderColor", Name), Color.Empty);
            _background = themeProxy.CreateThemeBrush(string.Format("{0}\\Background", Name));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Holds the tab strip's background color, the spacing between tabs and a button style for each
    /// of Normal, Hot, Pressed and Disabled. It returns itself as Button, like CaptionStyle.
    /// </summary>
    internal sealed class TabAreaStyle : ITabAreaStyle, IButtonStyles
    {
        private readonly IDictionary<State, IBoxStyle> _button;

        public TabAreaStyle(string rootPath, string name)
        {
            Name = string.Format("{0}\\{1}", rootPath, name);

            _button = new Dictionary<State, IBoxStyle>()
            {
                { State.Normal, new BoxStyle(Name, "Buttons\\Normal") },
                { State.Hot, new BoxStyle(Name, "Buttons\\Hot") },
                { State.Pressed, new BoxStyle(Name, "Buttons\\Pressed") },
                { State.Disabled, new BoxStyle(Name, "Buttons\\Disabled") },
            };

            // Transparent is also the default passed to the proxy in LoadTheme.
            BackColor = Color.Transparent;
        }

        public string Name { get; private set; }

        public Color BackColor { get; set; }

        public int TabsSpacing { get; set; }

        public IButtonStyles Button
        {
            get
            {
                return this;
            }
        }

        public IBoxStyle this[State state]
        {
            get
            {
                return _button[state];
            }
        }

        internal void LoadTheme(ICommandThemeProxy themeProxy)
        {
            BackColor = themeProxy.GetColor(string.Format("{0}\\BackColor", Name), Color.Transparent);
            // Passes 0 as the default; the constructor leaves TabsSpacing at 0 as well.
            TabsSpacing = themeProxy.GetInt(string.Format("{0}\\TabsSpacing", Name), 0);

            foreach (IBoxStyle s in _button.Values)
            {
                ((BoxStyle)s).LoadTheme(themeProxy);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Extends BoxStyle with a font, two extra border colors, a fallback fill color, a tab margin
    /// and four button styles. Its LoadTheme runs the base load first and then its own keys.
    /// </summary>
    internal sealed class TabStyle : BoxStyle, ITabStyle, IBoxStyle, IButtonStyles
    {
        private readonly IFontOwner _fontOwner;
        private Font _font;
        private readonly IDictionary<State, IBoxStyle> _button;

        /// <summary>
        /// The base constructor sets Name before this body runs, so the button names below already
        /// include the tab's full path.
        /// </summary>
        public TabStyle(string rootPath, string name, IFontOwner fontOwner)
            : base(rootPath, name)
        {
            _fontOwner = fontOwner;

            _button = new Dictionary<State, IBoxStyle>()
            {
                { State.Normal, new BoxStyle(Name, "Buttons\\Normal") },
                { State.Hot, new BoxStyle(Name, "Buttons\\Hot") },
                { State.Pressed, new BoxStyle(Name, "Buttons\\Pressed") },
                { State.Disabled, new BoxStyle(Name, "Buttons\\Disabled") },
            };
        }

        public Font Font
        {
            get
            {
                // Falls back to the owner's font whenever no font has been set or loaded.
                return _font ?? _fontOwner.Font;
            }
            set
            {
                _font = value;
            }
        }

        public Color BorderColor2 { get; set; }

        public Color BorderColor3 { get; set; }

        /// <summary>
        /// Used only by GetBackgroundBrush when the theme supplies no background brush.
        /// </summary>
        public Color DefaultBackColor { get; set; }

        public Point TabMargin { get; set; }

        /// <summary>
        /// Example: a high-contrast Normal tab whose theme has no Background key gets a new
        /// SolidBrush of SystemColors.Window. A new brush is created on each such call.
        /// </summary>
        public override Brush GetBackgroundBrush(Rectangle rect)
        {
            Brush b = base.GetBackgroundBrush(rect);
            if (b == null)
            {
                b = new SolidBrush(DefaultBackColor);
            }

            return b;
        }
        public IButtonStyles Button
        {
            get
            {
                return this;
            }
        }

        public IBoxStyle this[State state]
        {
            get
            {
                return _button[state];
            }
        }

        internal override void LoadTheme(ICommandThemeProxy themeProxy)
        {
            // The base call must come first because it sets ForeColor, BorderColor and the
            // background brush that GetBackgroundBrush reads.
            base.LoadTheme(themeProxy);

            // Passes null as the default, unlike CaptionStyle. If the proxy returns that null,
            // Font keeps following the owner's font.
            _font = themeProxy.GetFont(string.Format("{0}\\Font", Name), null);
            BorderColor2 = themeProxy.GetColor(string.Format("{0}\\BorderColor2", Name), Color.Empty);
            // The BorderColor3 that TabsStyle set in its initializers is passed nowhere here; the
            // default given to the proxy is Color.Empty.
            BorderColor3 = themeProxy.GetColor(string.Format("{0}\\BorderColor3", Name), Color.Empty);

            // After a theme load, TabMargin no longer holds the value set by TabsStyle, whatever
            // the theme contains; DefaultBackColor stays the fill where the theme gives none.
            TabMargin = new Point();

            // Button styles load after the tab's own keys and share its Name as their path prefix.
            foreach (IBoxStyle b in _button.Values)
            {
                ((BoxStyle)b).LoadTheme(themeProxy);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace C1.Win.Command.Docking.Drawing
{
    /// <summary>
    /// Renders Tab area style.
    /// </summary>
    public class BoxRenderer
    {
        /// <summary>
        /// Angle for LinearGradientBrush per alignment, measured clockwise from the x-axis, with
        /// color1 at the start. Top (270) puts the main border color at the bottom, Bottom (90) at
        /// the top, Right (0) at the left and Left (180) at the right. In each case that is the
        /// edge DrawBottomLine draws on.
        /// </summary>
        private readonly Dictionary<TabAlignment, float> _brushAngles;

        /// <summary>
        /// Creates a new instance of the <see cref="BoxRenderer"/> class.
        /// </summary>
        public BoxRenderer()
        {
            _brushAngles = new Dictionary<TabAlignment, float>
            {
                { TabAlignment.Top, 270f },
                { TabAlignment.Right, 0f },
                { TabAlignment.Bottom, 90f },
                { TabAlignment.Left, 180f },
            };
        }

        /// <summary>
        /// Builds a single figure from arcs and lines. A segment whose radius is 0 adds only its
        /// line, and the figure is never closed, so one edge can be left open.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath GetGraphicPath(Rectangle rect, int radius, bool skipBottomCorners, bool skipBottomLine, TabAlignment orientation)
        {
            // Shrinking by 1 keeps the stroke's right and bottom edges inside r. For r =
            // (0,0,40,20) the path spans x 0..39 and y 0..19.
            rect.Width = rect.Width - 1;
            rect.Height = rect.Height - 1;
            int diameter = radius * 2;
            var gpFill = new System.Drawing.Drawing2D.GraphicsPath();
            // When skipBottomCorners is set, only the two corners on the alignment's side keep the
            // radius. For Top with radius 3, the left-top and right-top radii are 3 and both
            // bottom radii are 0.
            int rLeftTop = (!skipBottomCorners || orientation == TabAlignment.Top || orientation == TabAlignment.Left) ? radius : 0;
            int rRightTop = (!skipBottomCorners || orientation == TabAlignment.Top || orientation == TabAlignment.Right) ? radius : 0;
            int rRightBottom = (!skipBottomCorners || orientation == TabAlignment.Bottom || orientation == TabAlignment.Right) ? radius : 0;
            int rLeftBottom = (!skipBottomCorners || orientation == TabAlignment.Bottom || orientation == TabAlignment.Left) ? radius : 0;

            delAddLeftTopArc LEFT_TOP_ARC = () => { if (rLeftTop != 0) { gpFill.AddArc(rect.Left, rect.Top, diameter, diameter, 180, 90); } };
            // When skipBottomLine is set, the edge opposite the alignment is omitted: bottom for
            // Top, top for Bottom, right for Left and left for Right.
            delAddTopLine TOP_LINE = () => { if (!skipBottomLine || orientation != TabAlignment.Bottom) { gpFill.AddLine(rect.Left + rLeftTop, rect.Top, rect.Right - rRightTop, rect.Top); } };
            delAddRightTopArc RIGHT_TOP_ARC = () => { if (rRightTop != 0) { gpFill.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270, 90); } };
            delAddRightLine RIGHT_LINE = () => { if (!skipBottomLine || orientation != TabAlignment.Left) { gpFill.AddLine(rect.Right, rect.Top + rRightTop, rect.Right, rect.Bottom - rRightBottom); } };
            delAddRightBottomArc RIGHT_BOTTOM_ARC = () => { if (rRightBottom != 0) { gpFill.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0, 90); } };
            delAddBottomLine BOTTOM_LINE = () => { if (!skipBottomLine || orientation != TabAlignment.Top) { gpFill.AddLine(rect.Right - rRightBottom, rect.Bottom, rect.Left + rLeftBottom, rect.Bottom); } };
            delAddLeftBottomArc LEFT_BOTTOM_ARC = () => { if (rLeftBottom != 0) { gpFill.AddArc(rect.Left, rect.Bottom - diameter, diameter, diameter, 90, 90); } };
            delAddLeftLine LEFT_LINE = () => { if (!skipBottomLine || orientation != TabAlignment.Right) { gpFill.AddLine(rect.Left, rect.Bottom - rLeftBottom, rect.Left, rect.Top + rLeftTop); } };

            // Each order starts right after the edge that may be omitted and ends with it. Since
            // GraphicsPath joins consecutive segments in a figure with a connecting line, an edge
            // skipped in the middle would still be drawn; skipped at the end, it just leaves the
            // figure open.
            switch (orientation)
            {
                case TabAlignment.Right:
                    LEFT_TOP_ARC();
                    TOP_LINE();
                    RIGHT_TOP_ARC();
                    RIGHT_LINE();
                    RIGHT_BOTTOM_ARC();
                    BOTTOM_LINE();
                    LEFT_BOTTOM_ARC();
                    LEFT_LINE();
                    break;
                case TabAlignment.Bottom:
                    RIGHT_TOP_ARC();
                    RIGHT_LINE();
                    RIGHT_BOTTOM_ARC();
                    BOTTOM_LINE();
                    LEFT_BOTTOM_ARC();
                    LEFT_LINE();
                    LEFT_TOP_ARC();
                    TOP_LINE();
                    break;
                case TabAlignment.Left:
                    RIGHT_BOTTOM_ARC();
                    BOTTOM_LINE();
                    LEFT_BOTTOM_ARC();
                    LEFT_LINE();
                    LEFT_TOP_ARC();
                    TOP_LINE();
                    RIGHT_TOP_ARC();
                    RIGHT_LINE();
                    break;
                default:
                    LEFT_BOTTOM_ARC();
                    LEFT_LINE();
                    LEFT_TOP_ARC();
                    TOP_LINE();
                    RIGHT_TOP_ARC();
                    RIGHT_LINE();
                    RIGHT_BOTTOM_ARC();
                    BOTTOM_LINE();
                    break;
            }

            return gpFill;
        }

        /// <summary>
        /// Returns a solid brush when color2 adds nothing (it is equal, Empty or Transparent).
        /// Otherwise it returns a gradient over r, oriented by _brushAngles. The caller owns the
        /// brush and disposes it.
        /// </summary>
        private Brush GetPenBrush(Rectangle r, Color color1, Color color2, TabAlignment orientation)
        {
            if (color2 == color1 || color2 == Color.Empty || color2 == Color.Transparent)
            {
                return new SolidBrush(color1);
            }
            else
            {
                return new System.Drawing.Drawing2D.LinearGradientBrush(r, color1, color2, _brushAngles[orientation]);
            }
        }

        /// <summary>
        /// Draws themed box on specified graphics.
        /// </summary>
        /// <param name="g">Graphics surface.</param>
        /// <param name="r">Bounary of the box.</param>
        /// <param name="b">Brush that fills box's background.</param>
        /// <param name="borderColor">Border color.</param>
        /// <param name="corners">Corner size.</param>
        public void DrawThemedBox(Graphics g, Rectangle r, Brush b, Color borderColor, int corners)
        {
            // Passing borderColor as borderColor2 gives a solid pen. An Empty borderColor3 turns
            // off the secondary edge, and DrawBottomLine returns at once for Empty.
            DrawThemedBox(g, r, b, borderColor, borderColor, Color.Empty, corners, TabAlignment.Top, false);
        }

        /// <summary>
        /// Draws themed box on specified graphics.
        /// </summary>
        /// <param name="g">An object of <see cref="System.Drawing.Graphics"/>.</param>
        /// <param name="r">An object of <see cref="System.Drawing.Rectangle"/>.</param>
        /// <param name="b">An object of <see cref="System.Drawing.Brush"/>.</param>
        public void DrawThemedBox(Graphics g, Rectangle r, Brush b, Color borderColor, Color borderColor2, Color borderColor3, int corners, TabAlignment orientation, bool skipBottomCorners)
        {
            // The smoothing mode is switched to antialiasing for the drawing and put back at the
            // end.
            var oldMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle adjRect = r;

            // Border drawing is skipped entirely when borderColor is Transparent or Empty.
            var hasPen = borderColor != Color.Transparent && borderColor != Color.Empty;
            if (hasPen)
            {
                adjRect.Width = adjRect.Width - 1;
                adjRect.Height = adjRect.Height - 1;
            }

            // True only when borderColor3 is a visible color different from the main border. In
            // that case the edge opposite the alignment is left to DrawBottomLine in borderColor3.
            var secondaryPen = (borderColor3 != Color.Empty && borderColor3 != Color.Transparent && borderColor3 != borderColor);
            if (corners == 0)
            {
                // Fills the full, unshrunk r.
                if (b != null && !r.IsEmpty)
                {
                    g.FillRectangle(b, r);
                }
                if (hasPen)
                {
                    // Draws three edges with a 0.5-wide pen and omits the edge opposite the
                    // alignment: left for Right, top for Bottom, right for Left and bottom
                    // otherwise. The lines run to X + Width and Y + Height, the coordinates just
                    // past the rectangle.
                    if (secondaryPen)
                    {
                        using (var brush = GetPenBrush(r, borderColor, borderColor2, orientation))
                        using (var pen = new Pen(brush, 0.5f))
                        {
                            Rectangle adjRect2 = new Rectangle(r.Left, r.Top, r.Width, r.Height);
                            switch (orientation)
                            {
                                case TabAlignment.Right:
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y + adjRect2.Height), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X + adjRect2.Width, adjRect2.Y), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y));
                                    break;
                                case TabAlignment.Bottom:
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y + adjRect2.Height), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y), new Point(adjRect2.X, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X + adjRect2.Width, adjRect2.Y), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y + adjRect2.Height));
                                    break;
                                case TabAlignment.Left:
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y + adjRect2.Height), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y), new Point(adjRect2.X, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y));
                                    break;
                                default:
                                    g.DrawLine(pen, new Point(adjRect2.X + adjRect2.Width, adjRect2.Y), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y), new Point(adjRect2.X, adjRect2.Y + adjRect2.Height));
                                    g.DrawLine(pen, new Point(adjRect2.X, adjRect2.Y), new Point(adjRect2.X + adjRect2.Width, adjRect2.Y));
                                    break;
                            }
                        }
                    }
                    else
                    {
                        using (var brush = GetPenBrush(r, borderColor, borderColor2, orientation))
                        using (var pen = new Pen(brush, 1f))
                        {
                            // DrawRectangle covers Width + 1 by Height + 1 pixels, so r =
                            // (0,0,10,5) is stroked as (0,0,9,4), touching pixels 0..9 by 0..4.
                            Rectangle adjRect2 = new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1);
                            g.DrawRectangle(pen, adjRect2);
                        }
                    }
                }
            }
            else
            {
                // secondaryPen is passed as skipBottomLine, so the rounded path leaves open the
                // same edge that DrawBottomLine will draw.
                using (System.Drawing.Drawing2D.GraphicsPath gp = GetGraphicPath(r, corners, skipBottomCorners, secondaryPen, orientation))
                {
                    if (b != null)
                    {
                        // FillPath closes an open figure implicitly, so the fill still covers the
                        // whole shape.
                        g.FillPath(b, gp);
                    }
                    if (hasPen)
                    {
                        using (var brush = GetPenBrush(r, borderColor, borderColor2, orientation))
                        using (var pen = new Pen(brush, 1f))
                        {
                            // Round caps soften the two open ends of the path when an edge was
                            // omitted.
                            pen.StartCap = pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                            g.DrawPath(pen, gp);
                        }
                    }
                }
            }

            // This test is wider than secondaryPen, but DrawBottomLine itself returns for Empty or
            // Transparent colors.
            if (borderColor3 != borderColor)
            {
                DrawBottomLine(g, borderColor3, r, corners, skipBottomCorners, orientation);
            }
            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Draws a 1-pixel line on the edge opposite the alignment, inset from both ends by the
        /// radius, or by 1 when the bottom corners are square. Example: Top, rect (0,0,40,20),
        /// radius 3, skip false draws from (3,20) to (37,20). rect is not shrunk here, so that line
        /// lies one pixel past the path's bottom edge at y 19.
        /// </summary>
        private void DrawBottomLine(Graphics g, Color color, Rectangle rect, int radius, bool skip, TabAlignment orientation)
        {
            if (color == Color.Empty || color == Color.Transparent)
            {
                return;
            }

            int x1, y1, x2, y2;
            int offset = skip ? 1 : radius;
            switch (orientation)
            {
                case TabAlignment.Top:
                    x1 = rect.Left + offset;
                    x2 = rect.Right - offset;
                    y1 = y2 = rect.Bottom;
                    break;
                case TabAlignment.Bottom:
                    x1 = rect.Left + offset;
                    x2 = rect.Right - offset;
                    y1 = y2 = rect.Top;
                    break;
                case TabAlignment.Right:
                    x1 = x2 = rect.Left;
                    y1 = rect.Top + offset;
                    y2 = rect.Bottom - offset;
                    break;
                default:
                    x1 = x2 = rect.Right;
                    y1 = rect.Top + offset;
                    y2 = rect.Bottom - offset;
                    break;
            }

            using (var pen = new Pen(color))
            {
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }

        /// <summary>
        /// Parameterless delegate types, one for each of the eight segment lambdas built in
        /// GetGraphicPath.
        /// </summary>
        private delegate void delAddLeftTopArc();
        private delegate void delAddTopLine();
        private delegate void delAddRightTopArc();
        private delegate void delAddRightLine();
        private delegate void delAddRightBottomArc();
        private delegate void delAddBottomLine();
        private delegate void delAddLeftBottomArc();
        private delegate void delAddLeftLine();
    }
}
