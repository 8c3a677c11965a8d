/*
 * Builds and holds the ribbon's look as six keyed sets (brushes, colors, constants, flags, fonts
 * and glyphs), filled from a theme color and a lightness. A shared instance is created lazily
 * under RibbonUtil.RibbonLock from the static default theme, and UpdateInstance rebuilds its
 * colors when the theme changes. Every refill runs between BeginUpdate and EndUpdate, so
 * StyleChanged fires once, at the end of the outermost batch. FillColors must run before
 * FillBrushes, because the brushes copy two background colors from the color set. Monochrome uses
 * the filled colors to recolor bitmaps per palette.
 */
namespace C1.Win.C1Ribbon
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a source for ribbon glyphs, colors, and other style attributes.
    /// </summary>
    public partial class RibbonStyle : IDisposable
    {
        public readonly int Version = 2;

        #region ** construction

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonStyle"/> class.
        /// </summary>
        public RibbonStyle()
        {
            // The constructor only creates the sets and hands each this style as its owner; no
            // value is assigned here, so a style made with new gets its colors, fonts, constants
            // and glyphs from InitializeSets or Refresh.
            _brushSet = new StyleBrushSet(this);
            _colorSet = new StyleColorSet(this);
            _constSet = new StyleConstSet(this);
            _flagSet = new StyleFlagSet(this);
            _fontSet = new StyleFontSet(this);
            _glyphSet = new StyleGlyphSet(this);
        }

        #endregion

        #region ** implementation of IDisposable

        public void Dispose()
        {
            // Raising the counter far above zero keeps NotifyStyleChanged silent after disposal.
            // EndUpdate only decrements while the count is above one, so about a million unmatched
            // EndUpdate calls would be needed before StyleChanged could fire again.
            _updating = 1000000;
            // Only the brush, color, font and glyph sets are cleared; the const and flag sets keep
            // their values.
            _brushSet.Clear();
            _colorSet.Clear();
            _fontSet.Clear();
            _glyphSet.Clear();
        }

        // sets
        private StyleBrushSet _brushSet;
        /// <summary>
        /// Assigned in the constructor; Refresh and Dispose clear these sets in place rather than
        /// replacing the objects.
        /// </summary>
        private StyleColorSet _colorSet;
        private StyleConstSet _constSet;
        private StyleFlagSet _flagSet;
        private StyleFontSet _fontSet;
        private StyleGlyphSet _glyphSet;

        /// <summary>
        /// Each property returns the field itself, the same set that Refresh clears and refills.
        /// </summary>
        public StyleBrushSet BrushSet { get { return _brushSet; } }
        public StyleColorSet ColorSet { get { return _colorSet; } }
        public StyleConstSet ConstSet { get { return _constSet; } }
        public StyleFlagSet FlagSet { get { return _flagSet; } }
        public StyleFontSet FontSet { get { return _fontSet; } }
        public StyleGlyphSet GlyphSet { get { return _glyphSet; } }

        #endregion

        #region ** updating

        /// <summary>
        /// It occurs immediately after the changes are made to the control style set.
        /// </summary>
        public event EventHandler StyleChanged;

        /// <summary>
        /// Nesting depth of BeginUpdate calls. StyleChanged is raised only while it is zero, and
        /// Dispose parks it at a very large value.
        /// </summary>
        private int _updating;

        /// <summary>
        /// Temporarily suspends notifications of changes.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest: each must be matched by one EndUpdate, and only the last of them raises
            // StyleChanged.
            _updating++;
        }

        /// <summary>
        /// Resumes notifications of changes.
        /// </summary>
        public void EndUpdate()
        {
            // Inner level, so the count just steps down. For example, after two BeginUpdate calls
            // the count is 2; the first EndUpdate leaves 1 and raises nothing.
            if (_updating > 1)
            {
                _updating--;
                return;
            }

            // At the outermost level the count is set to zero before notifying, so handlers run
            // with the style no longer batched. An EndUpdate with no matching BeginUpdate finds
            // zero and does nothing.
            if (_updating != 0)
            {
                _updating = 0;
                NotifyStyleChanged();
            }
        }

        internal void NotifyStyleChanged()
        {
            // Changes made during a batch are not queued here; the single notification for the
            // batch comes from EndUpdate once the count reaches zero. With no handler attached
            // nothing happens.
            if (_updating == 0 && StyleChanged != null)
            {
                // The style itself is the sender, with empty event arguments.
                StyleChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region ** static interface (singleton pattern)

        /// <summary>
        /// Hold 'Office2013' style instance.
        /// </summary>
        private static RibbonStyle _instance;

        /// <summary>
        /// Theme used when the shared instance is first created. UpdateInstance rewrites both
        /// fields under the same lock, so a first access that comes later picks up the new theme.
        /// </summary>
        internal static ThemeColor DefaultThemeColor = ThemeColor.Blue;
        internal static ThemeLightness DefaultThemeLightness = ThemeLightness.LightGray;

        /// <summary>
        /// Gets default ribbon style instance.
        /// </summary>
        public static RibbonStyle Instance
        {
            get
            {
                RibbonUtil.B(23);
                // Creation and filling happen inside RibbonUtil.RibbonLock, so two threads asking
                // at once still get a single instance, and the default theme read here is the one
                // UpdateInstance last stored under that lock.
                lock (RibbonUtil.RibbonLock)
                {
                    RibbonUtil.E(23);
                    if (_instance == null)
                    {
                        _instance = new RibbonStyle();
                        // Filling runs inside an update batch. The new object has no StyleChanged
                        // handlers yet, so the final notification reaches nobody.
                        _instance.BeginUpdate();
                        _instance.InitializeSets(DefaultThemeColor, DefaultThemeLightness);
                        _instance.EndUpdate();
                    }
                }
                RibbonUtil.A(23);
                return _instance;
            }
        }

        /// <summary>
        /// Changes the default theme for the shared style. If the instance already exists, only its
        /// colors and brushes are rebuilt (updateColorsOnly is true), and its constants, fonts,
        /// flags and glyphs stay as they were. If it does not exist yet, Instance uses the new
        /// defaults when it first creates it.
        /// </summary>
        public static void UpdateInstance(ThemeColor themeColor, ThemeLightness themeLightness)
        {
            RibbonUtil.B(24);
            lock (RibbonUtil.RibbonLock)
            {
                RibbonUtil.E(24);
                DefaultThemeColor = themeColor;
                DefaultThemeLightness = themeLightness;
                if (_instance != null)
                {
                    // Refresh runs while the lock is held. When no outer batch is open,
                    // StyleChanged handlers raised by its EndUpdate also run inside
                    // RibbonUtil.RibbonLock.
                    _instance.Refresh(themeColor, themeLightness, true);
                }
            }
            RibbonUtil.A(24);
        }

        /// <summary>
        /// Rebuilds the style for a theme inside one update batch, so StyleChanged fires once at
        /// EndUpdate, or not at all here if the caller already holds an outer BeginUpdate. Brushes
        /// and colors are cleared and refilled in both modes. With updateColorsOnly false, the
        /// const, font and glyph sets are cleared too, and InitializeSets refills everything, flags
        /// included.
        /// </summary>
        public void Refresh(ThemeColor themeColor, ThemeLightness themeLightness, bool updateColorsOnly)
        {
            BeginUpdate();

            // Colors and brushes are rebuilt from the new theme in both paths, so both are emptied
            // first.
            BrushSet.Clear();
            ColorSet.Clear();

            if (updateColorsOnly)
            {
                // FillColors must come before FillBrushes, because FillBrushes copies
                // FormBackground and TabBackground out of the color set that was just refilled.
                FillColors(themeColor, themeLightness);
                FillBrushes(themeColor, themeLightness);
            }
            else
            {
                // FlagSet is not cleared. InitializeSets overwrites the flags it names, and any
                // other flag keeps its value.
                ConstSet.Clear();
                FontSet.Clear();
                GlyphSet.Clear();
                InitializeSets(themeColor, themeLightness);
            }

            EndUpdate();
        }

        /// <summary>
        /// Replaces image with a single-color copy for the palette and returns true. It returns
        /// false and leaves image untouched when the palette's recolor color is fully transparent,
        /// when the image is not a Bitmap, or when no usable size or 32-bit format can be had. The
        /// incoming image is never disposed here: after a true result the caller still owns it and
        /// also owns the new Bitmap. A w or h of 0 means the bitmap's own size.
        /// </summary>
        internal bool Monochrome(ref Image image, StyleImagePalette palette, int w = 0, int h = 0)
        {
            Color monochromeColor;

            // Any palette not listed, including StatusBar, takes the status bar recolor color.
            switch (palette)
            {
                case StyleImagePalette.FormItem:
                    monochromeColor = _colorSet[StyleColor.FormItemImageRecolor];
                    break;
                case StyleImagePalette.RibbonItem:
                    monochromeColor = _colorSet[StyleColor.RibbonItemImageRecolor];
                    break;
                case StyleImagePalette.GalleryItem:
                    monochromeColor = _colorSet[StyleColor.GalleryItemImageRecolor];
                    break;
                case StyleImagePalette.DropDown:
                    monochromeColor = _colorSet[StyleColor.DropDownImageRecolor];
                    break;
                default: // StyleImagePalette.StatusBar:
                    monochromeColor = _colorSet[StyleColor.StatusBarImageRecolor];
                    break;
            }

            // A fully transparent recolor color turns recoloring off for that palette: the method
            // reports false and keeps the image as it is.
            if (monochromeColor.A == 0)
            {
                return false;
            }

            // Only Bitmap instances are recolored; other Image types, such as metafiles, return
            // false.
            var b = image as Bitmap;
            if (b == null)
            {
                return false;
            }

            // is image size not specified, use recommended

            if (w <= 0 || h <= 0)
            {
                // Both sizes are taken from the bitmap if either one is missing. For example, w =
                // 16 and h = 0 on a 32x32 bitmap gives 32x32, not 16x32.
                h = b.Height;
                w = b.Width;

                // A bitmap with zero width or height still yields false.
                if (w <= 0 || h <= 0)
                {
                    return false;
                }
            }

            // is 32 bpp ARGB expected?

            var clone = false;
            // A source in another pixel format is converted by cloning its top-left w by h area to
            // 32bpp ARGB. A clone that still has another format is released and the call fails.
            // The clone flag records that b is now a temporary copy, so only that copy gets
            // disposed later.
            if (b.PixelFormat != PixelFormat.Format32bppArgb)
            {
                b = b.Clone(new Rectangle(0, 0, w, h), PixelFormat.Format32bppArgb);

                if (b.PixelFormat != PixelFormat.Format32bppArgb)
                {
                    b.Dispose();
                    return false;
                }

                clone = true;
            }

            // prepare output image

            var monoImage = new Bitmap(w, h, PixelFormat.Format32bppPArgb);
            // The output uses premultiplied ARGB and takes the source's resolution, so it draws at
            // the same physical size as the original.
            monoImage.SetResolution(b.HorizontalResolution, b.VerticalResolution);

            // recolor to monochrome

            var map = new ImageToMonochrome(monochromeColor.ToArgb());
            // The recolor color is passed as a packed ARGB integer. MapPixels receives the 32bpp
            // ARGB source, the output bitmap and the size to cover.
            map.MapPixels(b, monoImage, w, h);

            // Only the temporary converted copy is disposed. A bitmap that was already 32bpp ARGB
            // is the caller's own image and stays alive.
            if (clone)
            {
                b.Dispose();
            }

            // The ref parameter now points at the new bitmap.
            image = monoImage;
            return true;
        }

        #endregion

        #region ** default values. preset values for colors, fonts, glyphs

        /// <summary>
        /// Fills every set for a theme: colors then brushes (in that required order), then flags,
        /// layout constants, font settings and glyphs. Both callers wrap it in BeginUpdate and
        /// EndUpdate, so the many writes end in a single StyleChanged.
        /// </summary>
        private void InitializeSets(ThemeColor themeColor, ThemeLightness themeLightness)
        {
            FillColors(themeColor, themeLightness);
            FillBrushes(themeColor, themeLightness);

            // Tooltips get a border but no shadow, rounded corners or fading; every FontPadding
            // flag listed here is switched off.
            FlagSet[StyleFlag.TooltipBorder] = true;
            FlagSet[StyleFlag.TooltipShadow] = false;
            FlagSet[StyleFlag.TooltipRoundedCorners] = false;
            FlagSet[StyleFlag.TooltipUseFading] = false;

            FlagSet[StyleFlag.TextFontPadding] = false;
            FlagSet[StyleFlag.AppButtonTextFontPadding] = false;
            FlagSet[StyleFlag.TabGroupFontPadding] = false;
            FlagSet[StyleFlag.TabTextFontPadding] = false;
            FlagSet[StyleFlag.GroupTextFontPadding] = false;
            FlagSet[StyleFlag.MenuBoldFontPadding] = false;
            FlagSet[StyleFlag.MenuHeaderFontPadding] = false;

            // Pixel sizes go through Util.Scale. The two menu separator paddings, WatermarkOpacity
            // and TooltipGradient are stored as raw numbers.
            ConstSet[StyleConst.FormIconOffsetX] = Util.Scale(6);
            ConstSet[StyleConst.FormIconOffsetY] = Util.Scale(4);
            ConstSet[StyleConst.FormTextOffsetX] = Util.Scale(4);
            ConstSet[StyleConst.FormTextOffsetY] = Util.Scale(4);
            ConstSet[StyleConst.FormButtonOffsetY] = Util.Scale(1);
            ConstSet[StyleConst.FormButtonWidth] = Util.Scale(29);
            ConstSet[StyleConst.FormButtonHeight] = Util.Scale(22);
            ConstSet[StyleConst.MdiChildButtonWidth] = Util.Scale(22);

            ConstSet[StyleConst.FormTitleHeight] = Util.Scale(25);
            // Only the three lightness values handled here set WatermarkOpacity. Another value
            // leaves it unwritten after a full Refresh, because ConstSet was cleared first.
            switch (themeLightness)
            {
                case ThemeLightness.DarkGray:
                    ConstSet[StyleConst.WatermarkOpacity] = 15;
                    break;
                case ThemeLightness.LightGray:
                    ConstSet[StyleConst.WatermarkOpacity] = 16;
                    break;
                case ThemeLightness.White:
                    ConstSet[StyleConst.WatermarkOpacity] = 8;
                    break;
            }

            ConstSet[StyleConst.StatusBarHeight] = Util.Scale(22);
            ConstSet[StyleConst.StatusBarAreaSeparatorWidth] = Util.Scale(2);
            ConstSet[StyleConst.StatusBarSeparatorWidth] = Util.Scale(5);
            ConstSet[StyleConst.StatusBarSeparatorHorizontalPadding] = Util.Scale(0);
            ConstSet[StyleConst.StatusBarSeparatorVerticalPadding] = Util.Scale(2);

            ConstSet[StyleConst.SizingGripAreaWidth] = Util.Scale(12);

            ConstSet[StyleConst.TabGroupTopLineHeight] = Util.Scale(4);
            ConstSet[StyleConst.TabGroupBottomPadding] = Util.Scale(2);
            ConstSet[StyleConst.TabAreaHeight] = Util.Scale(25);
            ConstSet[StyleConst.ContentAreaHeight] = Util.Scale(93);
            ConstSet[StyleConst.GroupButtonBoxSize] = Util.Scale(30);

            ConstSet[StyleConst.SmallItemHeight] = Util.Scale(23);
            ConstSet[StyleConst.LargeItemHeight] = Util.Scale(69);
            ConstSet[StyleConst.CheckBoxSize] = Util.Scale(13);
            ConstSet[StyleConst.ItemSeparatorWidth] = Util.Scale(1);
            ConstSet[StyleConst.QatItemHeight] = Util.Scale(22);

            ConstSet[StyleConst.ProgressBarPadding] = Util.Scale(2);
            ConstSet[StyleConst.TrackBarThumbWidth] = Util.Scale(5);
            ConstSet[StyleConst.TrackBarThumbHeight] = Util.Scale(13);
            ConstSet[StyleConst.TrackBarTickWidth] = Util.Scale(1);
            ConstSet[StyleConst.TrackBarTickHeight] = Util.Scale(5);

            ConstSet[StyleConst.GripPanelHeight] = Util.Scale(7);
            ConstSet[StyleConst.StackScrollButtonHeight] = Util.Scale(12);
            ConstSet[StyleConst.ExpandedGalleryHeight] = Util.Scale(64);
            ConstSet[StyleConst.ExpandedGalleryPadding] = Util.Scale(1);
            ConstSet[StyleConst.GalleryButtonWidth] = Util.Scale(15);

            ConstSet[StyleConst.MenuSeparatorLeftPadding] = 28;
            ConstSet[StyleConst.LargeMenuSeparatorLeftPadding] = 41;
            ConstSet[StyleConst.QatIndent] = Util.Scale(5);
            ConstSet[StyleConst.TooltipGradient] = 0;

            // Fonts are adjusted property by property: some get a size cap through MaxSize, others
            // a fixed Size or a bold or italic setting; every other setting of each font is left
            // as the font set holds it.
            FontSet[StyleFont.FormTitle].MaxSize = 9;
            FontSet[StyleFont.Text].MaxSize = 12;
            FontSet[StyleFont.AppButtonText].MaxSize = 12;
            FontSet[StyleFont.TabGroup].Size = 8.25f;
            FontSet[StyleFont.TabText].MaxSize = 12;
            FontSet[StyleFont.GroupText].Size = 8.25f;
            FontSet[StyleFont.MenuBold].Bold = true;
            FontSet[StyleFont.MenuHeader].Bold = true;
            FontSet[StyleFont.Tooltip].Italic = false;
            FontSet[StyleFont.FontSample].Size = 12;

            // Each StyleGlyph value except None is loaded from the embedded resource named after
            // it, so adding a member to the enum needs a matching image resource (or a drawing: the
            // simplified view's Tab* glyphs, added/RibbonStyle.TabGlyphs.cs). For example, a
            // member named Close is read from "Office2013.Close.png".
            foreach (StyleGlyph glyphName in Enum.GetValues(typeof(StyleGlyph)))
            {
                if (glyphName == StyleGlyph.None)
                {
                    continue;
                }

                GlyphSet.Update(glyphName, ImageUtil.ReadImageFromResource(string.Format("Office2013.{0}.png", glyphName)) ?? DrawTabGlyph(glyphName), true);
            }
        }

        /// <summary>
        /// Writes the color set for a theme. Accent shades come from GetCommonColors, theme-color
        /// shades from the switch, lightness shades from the if chain, and the rest are fixed.
        /// Several locals (borderDefault, borderActive, disabledText, arrowGlyph, whiteThem) are
        /// reassigned partway through, so each ColorSet write takes whatever the local holds at
        /// that point; moving a line can change its color.
        /// </summary>
        private void FillColors(ThemeColor themeColor, ThemeLightness lightness)
        {
            Color appMenu, appMenuHot, appMenuPressed, itemPressed, sbDisabledText, glyphDisabled;
            GetCommonColors(themeColor, lightness, out appMenu, out appMenuHot, out appMenuPressed, out itemPressed, out sbDisabledText, out glyphDisabled);

            // The accent shades fan out to many keys. For example, Blue with LightGray gives
            // FormActiveBorder (25,71,138) and GlyphHot (62,109,181).
            ColorSet[StyleColor.FormActiveBorder] = appMenu;
            ColorSet[StyleColor.RibbonTrackBarHotGlyph] = appMenu;
            ColorSet[StyleColor.GlyphHot] = appMenuHot;
            ColorSet[StyleColor.CalendarArrowGlyphHot] = appMenuHot;
            ColorSet[StyleColor.StatusDropDownArrowDisabled] = appMenuHot;
            ColorSet[StyleColor.ButtonBoxPressedBorder] = appMenuHot;
            ColorSet[StyleColor.HotSubmenuArrow] = appMenuHot;
            ColorSet[StyleColor.AppMenuHotSubmenuArrow] = appMenuHot;
            ColorSet[StyleColor.StackScrollHotArrow] = appMenuHot;
            ColorSet[StyleColor.RibbonTrackBarGlyph] = appMenuHot;
            ColorSet[StyleColor.FormHotGlyph] = appMenuHot;
            ColorSet[StyleColor.FormAppMenuHotGlyph] = appMenuHot;
            ColorSet[StyleColor.HotToggledBorder] = itemPressed;
            ColorSet[StyleColor.CalendarHotToggledBorder] = itemPressed;
            ColorSet[StyleColor.MenuCheckBoxBorder] = itemPressed;
            ColorSet[StyleColor.ButtonBoxHotBorder] = itemPressed;
            ColorSet[StyleColor.CheckBoxHotBorder] = itemPressed;
            ColorSet[StyleColor.BoxHotBorder] = itemPressed;
            ColorSet[StyleColor.StatusBarDisabledText] = sbDisabledText;
            ColorSet[StyleColor.StatusProgressDisabledBorder] = sbDisabledText;
            ColorSet[StyleColor.StatusTrackBarDisabled] = sbDisabledText;
            ColorSet[StyleColor.StatusTrackBarDisabledGlyph] = sbDisabledText;
            ColorSet[StyleColor.GlyphDisabled] = glyphDisabled;
            ColorSet[StyleColor.DisabledSubmenuArrow] = glyphDisabled;
            ColorSet[StyleColor.AppMenuDisabledSubmenuArrow] = glyphDisabled;
            ColorSet[StyleColor.FormDisabledGlyph] = glyphDisabled;
            ColorSet[StyleColor.FormInactiveGlyph] = glyphDisabled;
            ColorSet[StyleColor.FormAppMenuDisabledGlyph] = glyphDisabled;
            ColorSet[StyleColor.FormAppMenuInactiveGlyph] = glyphDisabled;
            ColorSet[StyleColor.RibbonTrackBarDisabled] = glyphDisabled;
            ColorSet[StyleColor.RibbonTrackBarDisabledGlyph] = glyphDisabled;

            // pressedGlyph stays Color.Empty for a theme color outside the eight cases, and
            // SelectedTabText and StatusTrackBarHotGlyph are then not written. The eight pressed
            // shades equal the DarkGray appMenuPressed and LightGray appMenu values in
            // GetCommonColors, and each SelectedTabText equals the White appMenu value, so keeping
            // them aligned means editing both tables.
            var pressedGlyph = Color.Empty;
            switch (themeColor)
            {
                case ThemeColor.Azure:
                    pressedGlyph = Color.FromArgb(255, 0, 103, 176);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 0, 114, 198);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 146, 183, 209);
                    break;
                case ThemeColor.Blue:
                    pressedGlyph = Color.FromArgb(255, 25, 71, 138);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 43, 87, 154);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 152, 178, 217);
                    break;
                case ThemeColor.Green:
                    pressedGlyph = Color.FromArgb(255, 10, 99, 50);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 33, 115, 70);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 153, 204, 176);
                    break;
                case ThemeColor.Orange:
                    pressedGlyph = Color.FromArgb(255, 184, 59, 29);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 210, 71, 38);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 235, 176, 162);
                    break;
                case ThemeColor.Orchid:
                    pressedGlyph = Color.FromArgb(255, 108, 47, 104);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 128, 57, 123);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 212, 174, 209);
                    break;
                case ThemeColor.Red:
                    pressedGlyph = Color.FromArgb(255, 145, 44, 47);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 164, 55, 58);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 237, 178, 180);
                    break;
                case ThemeColor.Teal:
                    pressedGlyph = Color.FromArgb(255, 35, 100, 92);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 7, 117, 104);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 153, 204, 198);
                    break;
                case ThemeColor.Violet:
                    pressedGlyph = Color.FromArgb(255, 88, 46, 115);
                    ColorSet[StyleColor.SelectedTabText] = Color.FromArgb(255, 106, 56, 137);
                    ColorSet[StyleColor.StatusTrackBarHotGlyph] = Color.FromArgb(255, 202, 175, 219);
                    break;
            }

            // The pressed shade is shared by glyphs, calendar arrows, form buttons and submenu
            // arrows in their pressed state.
            ColorSet[StyleColor.GlyphPressed] = pressedGlyph;
            ColorSet[StyleColor.CalendarArrowGlyphPressed] = pressedGlyph;
            ColorSet[StyleColor.FormPressedGlyph] = pressedGlyph;
            ColorSet[StyleColor.FormAppMenuPressedGlyph] = pressedGlyph;
            ColorSet[StyleColor.PressedSubmenuArrow] = pressedGlyph;
            ColorSet[StyleColor.AppMenuPressedSubmenuArrow] = pressedGlyph;

            // These four stay Color.Empty if the lightness is none of the three handled values,
            // and the keys written inside the chain are then skipped.
            var normalGlyph = Color.Empty;
            var normalText = Color.Empty;
            var borderActive = Color.Empty;
            var borderDefault = Color.Empty;

            if (lightness == ThemeLightness.DarkGray)
            {
                normalGlyph = Color.FromArgb(255, 119, 119, 119);
                normalText = Color.FromArgb(255, 38, 38, 38);
                borderActive = Color.FromArgb(255, 119, 119, 119);
                borderDefault = Color.FromArgb(255, 171, 171, 171);
                ColorSet[StyleColor.FormBackground] = Color.FromArgb(255, 229, 229, 229);
                ColorSet[StyleColor.FormInactiveTitleText] = Color.FromArgb(255, 128, 128, 128);
                ColorSet[StyleColor.FormInactiveAppMenuTitleText] = Color.FromArgb(255, 128, 128, 128);
                ColorSet[StyleColor.TabBackground] = Color.FromArgb(255, 243, 243, 243);
                ColorSet[StyleColor.DropDownItemSeparator] = Color.FromArgb(255, 183, 183, 183);
                ColorSet[StyleColor.GroupSeparator] = Color.FromArgb(255, 171, 171, 171);
                ColorSet[StyleColor.GroupCaptionText] = Color.FromArgb(255, 38, 38, 38);
            }
            else if (lightness == ThemeLightness.LightGray)
            {
                normalGlyph = Color.FromArgb(255, 94, 94, 94);
                normalText = Color.FromArgb(255, 68, 68, 68);
                borderActive = Color.FromArgb(255, 119, 119, 119);
                borderDefault = Color.FromArgb(255, 198, 198, 198);
                ColorSet[StyleColor.FormBackground] = Color.FromArgb(255, 246, 246, 246);
                ColorSet[StyleColor.FormInactiveTitleText] = Color.FromArgb(255, 177, 177, 177);
                ColorSet[StyleColor.FormInactiveAppMenuTitleText] = Color.FromArgb(255, 177, 177, 177);
                ColorSet[StyleColor.TabBackground] = Color.FromArgb(255, 250, 250, 250);
                ColorSet[StyleColor.DropDownItemSeparator] = Color.FromArgb(255, 210, 210, 210);
                ColorSet[StyleColor.GroupSeparator] = Color.FromArgb(255, 198, 198, 198);
                ColorSet[StyleColor.GroupCaptionText] = Color.FromArgb(255, 38, 38, 38);
            }
            else if (lightness == ThemeLightness.White)
            {
                normalGlyph = Color.FromArgb(255, 119, 119, 119);
                normalText = Color.FromArgb(255, 68, 68, 68);
                borderActive = Color.FromArgb(255, 171, 171, 171);
                borderDefault = Color.FromArgb(255, 212, 212, 212);
                ColorSet[StyleColor.FormBackground] = Color.White;
                ColorSet[StyleColor.FormInactiveTitleText] = Color.FromArgb(255, 177, 177, 177);
                ColorSet[StyleColor.FormInactiveAppMenuTitleText] = Color.FromArgb(255, 177, 177, 177);
                ColorSet[StyleColor.TabBackground] = Color.White;
                ColorSet[StyleColor.DropDownItemSeparator] = Color.FromArgb(255, 224, 224, 224);
                ColorSet[StyleColor.GroupSeparator] = Color.FromArgb(255, 225, 225, 225);
                ColorSet[StyleColor.GroupCaptionText] = Color.FromArgb(255, 102, 102, 102);
            }

            ColorSet[StyleColor.Glyph] = normalGlyph;
            ColorSet[StyleColor.FormActiveGlyph] = normalGlyph;
            ColorSet[StyleColor.FormAppMenuActiveGlyph] = normalGlyph;
            ColorSet[StyleColor.RibbonTrackBar] = normalGlyph;
            ColorSet[StyleColor.SubmenuArrow] = normalGlyph;
            ColorSet[StyleColor.AppMenuSubmenuArrow] = normalGlyph;
            ColorSet[StyleColor.StackScrollArrow] = normalGlyph;
            ColorSet[StyleColor.CalendarArrowGlyph] = normalGlyph;
            ColorSet[StyleColor.ScrollBarArrow] = normalGlyph;
            ColorSet[StyleColor.Text] = normalText;
            ColorSet[StyleColor.HotText] = normalText;
            ColorSet[StyleColor.PressedText] = normalText;
            ColorSet[StyleColor.ToggledText] = normalText;
            ColorSet[StyleColor.FormItemText] = normalText;
            ColorSet[StyleColor.TabGroupTabText] = normalText;
            ColorSet[StyleColor.TabText] = normalText;
            ColorSet[StyleColor.CalendarHeaderText] = normalText;
            ColorSet[StyleColor.ToolBarPressedText] = normalText;
            ColorSet[StyleColor.ToolBarHotText] = normalText;
            ColorSet[StyleColor.ToolBarText] = normalText;
            ColorSet[StyleColor.ToolBarToggledText] = normalText;

            // Here borderActive and borderDefault still hold the lightness values. TabBorder,
            // GroupPopupBorder and DropDownBorder are the only keys that get the
            // lightness-dependent borderDefault before it is overwritten.
            ColorSet[StyleColor.ScrollBarButtonHotBorder] = borderActive;  // as in O'13
            ColorSet[StyleColor.ScrollBarThumbHotBorder] = borderActive;
            ColorSet[StyleColor.TabBorder] = borderDefault;
            ColorSet[StyleColor.GroupPopupBorder] = borderDefault;

            ColorSet[StyleColor.DropDownBorder] = borderDefault;
            // A 152 gray for disabled text on ribbon items, tabs, group captions, form items and
            // toolbars, whatever the lightness.
            var disabledText = Color.FromArgb(255, 152, 152, 152);
            ColorSet[StyleColor.DisabledText] = disabledText;
            ColorSet[StyleColor.AppButtonDisabledText] = disabledText;
            ColorSet[StyleColor.DisabledTabText] = disabledText;
            ColorSet[StyleColor.GroupCaptionDisabledText] = disabledText;
            ColorSet[StyleColor.FormItemDisabledText] = disabledText;
            ColorSet[StyleColor.ToolBarDisabledText] = disabledText;
            ColorSet[StyleColor.BoxBackground] = Color.White;
            ColorSet[StyleColor.BoxDisabledBackground] = Color.FromArgb(255, 253, 253, 253);
            // From here borderDefault is a fixed gray regardless of lightness: 171 for enabled
            // box, button box, progress and check box borders, then 225 for their disabled forms.
            borderDefault = Color.FromArgb(255, 171, 171, 171);
            ColorSet[StyleColor.BoxBorder] = borderDefault;
            ColorSet[StyleColor.ButtonBoxBorder] = borderDefault;
            ColorSet[StyleColor.RibbonProgressBorder] = borderDefault;
            ColorSet[StyleColor.CheckBoxBorder] = borderDefault;
            ColorSet[StyleColor.ToolBarHotToggledBorder] = borderDefault;
            borderDefault = Color.FromArgb(255, 225, 225, 225);
            ColorSet[StyleColor.BoxDisabledBorder] = borderDefault;
            ColorSet[StyleColor.ButtonBoxDisabledBorder] = borderDefault;
            ColorSet[StyleColor.RibbonProgressDisabledBorder] = borderDefault;
            ColorSet[StyleColor.CheckBoxDisabledBorder] = borderDefault;
            ColorSet[StyleColor.BoxText] = Color.Black;
            ColorSet[StyleColor.BoxSuggestedText] = Color.FromArgb(255, 109, 109, 109);
            // disabledText is reused with a lighter 177 gray for box, drop-down and inactive
            // calendar text; the keys already written keep the earlier 152 gray.
            disabledText = Color.FromArgb(255, 177, 177, 177);
            ColorSet[StyleColor.BoxDisabledText] = disabledText;
            ColorSet[StyleColor.DropDownDisabledText] = disabledText;
            ColorSet[StyleColor.CalendarTextInactive] = disabledText;
            // arrowGlyph steps through three grays: 119 for normal arrows, 198 for disabled ones,
            // and 68 for hot and pressed ones.
            Color arrowGlyph = Color.FromArgb(255, 119, 119, 119);
            ColorSet[StyleColor.DropDownArrow] = arrowGlyph;
            ColorSet[StyleColor.BoxDropDownArrow] = arrowGlyph;
            ColorSet[StyleColor.FormDropDownArrow] = arrowGlyph;
            ColorSet[StyleColor.MenuDropDownArrow] = arrowGlyph;
            ColorSet[StyleColor.ToolBarArrow] = arrowGlyph;
            arrowGlyph = Color.FromArgb(255, 198, 198, 198);
            ColorSet[StyleColor.DropDownArrowDisabled] = arrowGlyph;
            ColorSet[StyleColor.BoxDropDownArrowDisabled] = arrowGlyph;
            ColorSet[StyleColor.FormDropDownArrowDisabled] = arrowGlyph;
            ColorSet[StyleColor.MenuDropDownArrowDisabled] = arrowGlyph;
            ColorSet[StyleColor.ToolBarArrowDisabled] = arrowGlyph;
            arrowGlyph = Color.FromArgb(255, 68, 68, 68);
            ColorSet[StyleColor.DropDownArrowHot] = arrowGlyph;
            ColorSet[StyleColor.DropDownArrowPressed] = arrowGlyph;
            ColorSet[StyleColor.ToolBarArrowHot] = arrowGlyph;
            ColorSet[StyleColor.ToolBarArrowPressed] = arrowGlyph;
            ColorSet[StyleColor.DropDownBackground] = Color.White;
            ColorSet[StyleColor.MenuHeaderText] = Color.FromArgb(255, 119, 119, 119);
            // One 94 gray serves drop-down, bold menu, gallery item, check mark and calendar text.
            var mostDarkerText = Color.FromArgb(255, 94, 94, 94);
            ColorSet[StyleColor.DropDownText] = mostDarkerText;
            ColorSet[StyleColor.MenuBoldText] = mostDarkerText;
            ColorSet[StyleColor.DropDownHotText] = mostDarkerText;
            ColorSet[StyleColor.DropDownPressedText] = mostDarkerText;
            ColorSet[StyleColor.GalleryItemText] = mostDarkerText;
            ColorSet[StyleColor.GalleryItemHotText] = mostDarkerText;
            ColorSet[StyleColor.GalleryItemPressedText] = mostDarkerText;
            ColorSet[StyleColor.MenuCheckMark] = mostDarkerText;
            ColorSet[StyleColor.CalendarText] = mostDarkerText;
            // whiteThem is reused three times: White for status bar and app button text and
            // arrows, WhiteSmoke for the status progress border and trackbar glyph, and LightCoral
            // for pressed trackbar glyphs.
            var whiteThem = Color.White;
            ColorSet[StyleColor.StatusBarText] = whiteThem;
            ColorSet[StyleColor.StatusBarHotText] = whiteThem;
            ColorSet[StyleColor.StatusBarPressedText] = whiteThem;
            ColorSet[StyleColor.AppButtonText] = whiteThem;
            ColorSet[StyleColor.AppButtonHotText] = whiteThem;
            ColorSet[StyleColor.AppButtonPressedText] = whiteThem;
            ColorSet[StyleColor.StatusTrackBar] = whiteThem;
            ColorSet[StyleColor.StatusDropDownArrow] = whiteThem;
            ColorSet[StyleColor.StatusDropDownArrowHot] = whiteThem;
            ColorSet[StyleColor.StatusDropDownArrowPressed] = whiteThem;
            whiteThem = Color.WhiteSmoke;
            ColorSet[StyleColor.StatusProgressBorder] = whiteThem;
            ColorSet[StyleColor.StatusTrackBarGlyph] = whiteThem;
            whiteThem = Color.LightCoral; // as in Excel 2013
            ColorSet[StyleColor.RibbonTrackBarPressedGlyph] = whiteThem;
            ColorSet[StyleColor.StatusTrackBarPressedGlyph] = whiteThem;
            // Both border locals are reset to fixed grays for the scroll bar keys, so these no
            // longer follow lightness. Only the two hot scroll bar borders written earlier use the
            // lightness-dependent borderActive, which is 171 rather than 119 under White.
            borderDefault = Color.FromArgb(255, 171, 171, 171);
            borderActive = Color.FromArgb(255, 119, 119, 119);
            ColorSet[StyleColor.ScrollBarThumbBorder] = borderDefault;  // as in O'13
            ColorSet[StyleColor.ScrollBarButtonBorder] = borderDefault;
            ColorSet[StyleColor.ScrollBarThumbPressedBorder] = borderActive;
            ColorSet[StyleColor.ScrollBarButtonPressedBorder] = borderActive;
            // One orange is shared by the hot and pressed color borders and by DayTodayBorder
            // further down.
            var borderOrange = Color.FromArgb(255, 239, 72, 16); // O'13 Colors!
            ColorSet[StyleColor.ColorHotBorder] = borderOrange;
            ColorSet[StyleColor.ColorPressedBorder] = borderOrange;

            ColorSet[StyleColor.FormActiveTitleText] = Color.FromArgb(255, 68, 68, 68);
            ColorSet[StyleColor.FormActiveAppMenuTitleText] = Color.FromArgb(255, 68, 68, 68);
            ColorSet[StyleColor.FormInactiveBorder] = Color.FromArgb(255, 131, 131, 131);
            ColorSet[StyleColor.FormTitleLine] = Color.FromArgb(255, 135, 140, 146);

            ColorSet[StyleColor.KeyTipBackground] = Color.FromArgb(255, 82, 82, 82);
            ColorSet[StyleColor.KeyTipText] = Color.White;

            ColorSet[StyleColor.TooltipBackground] = Color.White;
            ColorSet[StyleColor.TooltipBorder] = Color.FromArgb(255, 190, 190, 190);
            ColorSet[StyleColor.TooltipText] = Color.FromArgb(255, 93, 93, 93);

            ColorSet[StyleColor.DayTodayBorder] = borderOrange;

            ColorSet[StyleColor.ColorBorder] = Color.FromArgb(255, 226, 228, 231);
            ColorSet[StyleColor.ColorInnerHotBorder] = Color.FromArgb(255, 255, 226, 148);

            ColorSet[StyleColor.GroupButtonBoxBorder] = Color.FromArgb(255, 198, 198, 198);

            ColorSet[StyleColor.ItemSeparator] = Color.FromArgb(255, 225, 225, 225);
            ColorSet[StyleColor.StatusBarSeparator] = Color.FromArgb(255, 225, 225, 225);

            ColorSet[StyleColor.GalleryResizeGripper] = Color.FromArgb(255, 167, 167, 167);
            ColorSet[StyleColor.MenuResizeGripper] = Color.FromArgb(255, 181, 190, 199);

            ColorSet[StyleColor.CheckMark] = Color.FromArgb(255, 125, 125, 125);
            ColorSet[StyleColor.CheckMarkDisabled] = Color.FromArgb(255, 188, 188, 188);
            ColorSet[StyleColor.CheckMarkHot] = Color.FromArgb(255, 57, 60, 65);
            ColorSet[StyleColor.CheckMarkPressed] = Color.Black;

            // The keys ending in a color name are fixed and independent of the theme: tab text,
            // tab group text and tab group line each get seven entries.
            ColorSet[StyleColor.SelectedTabText_Blue] = Color.FromArgb(255, 52, 96, 157);
            ColorSet[StyleColor.SelectedTabText_Cyan] = Color.FromArgb(255, 0, 108, 125);
            ColorSet[StyleColor.SelectedTabText_Green] = Color.FromArgb(255, 6, 112, 6);
            ColorSet[StyleColor.SelectedTabText_Orange] = Color.FromArgb(255, 196, 83, 0);
            ColorSet[StyleColor.SelectedTabText_Red] = Color.FromArgb(255, 156, 39, 109);
            ColorSet[StyleColor.SelectedTabText_Violet] = Color.FromArgb(255, 107, 37, 186);
            ColorSet[StyleColor.SelectedTabText_Yellow] = Color.FromArgb(255, 133, 99, 0);

            ColorSet[StyleColor.TabGroupText_Blue] = Color.FromArgb(255, 52, 96, 157);
            ColorSet[StyleColor.TabGroupText_Cyan] = Color.FromArgb(255, 0, 132, 152);
            ColorSet[StyleColor.TabGroupText_Green] = Color.FromArgb(255, 17, 138, 17);
            ColorSet[StyleColor.TabGroupText_Orange] = Color.FromArgb(255, 207, 92, 10);
            ColorSet[StyleColor.TabGroupText_Red] = Color.FromArgb(255, 161, 64, 122);
            ColorSet[StyleColor.TabGroupText_Violet] = Color.FromArgb(255, 136, 78, 207);
            ColorSet[StyleColor.TabGroupText_Yellow] = Color.FromArgb(255, 152, 119, 21);

            ColorSet[StyleColor.TabGroupLine_Blue] = Color.FromArgb(255, 80, 142, 230);
            ColorSet[StyleColor.TabGroupLine_Cyan] = Color.FromArgb(255, 34, 153, 171);
            ColorSet[StyleColor.TabGroupLine_Green] = Color.FromArgb(255, 73, 163, 73);
            ColorSet[StyleColor.TabGroupLine_Orange] = Color.FromArgb(255, 255, 157, 0);
            ColorSet[StyleColor.TabGroupLine_Red] = Color.FromArgb(255, 201, 89, 156);
            ColorSet[StyleColor.TabGroupLine_Violet] = Color.FromArgb(255, 147, 94, 211);
            ColorSet[StyleColor.TabGroupLine_Yellow] = Color.FromArgb(255, 242, 203, 29);
        }

        /// <summary>
        /// Sets a solid color for each brush key through BrushSet.SetColor. It recomputes the
        /// common shades with the same arguments, so they equal those FillColors used. It also
        /// copies FormBackground and TabBackground from the color set, so it has to run after
        /// FillColors in the same refill, as Refresh and InitializeSets both do.
        /// </summary>
        private void FillBrushes(ThemeColor themeColor, ThemeLightness lightness)
        {
            Color appMenu, appMenuHot, appMenuPressed, itemPressed, sbDisabledText, glyphDisabled;
            GetCommonColors(themeColor, lightness, out appMenu, out appMenuHot, out appMenuPressed, out itemPressed, out sbDisabledText, out glyphDisabled);

            // TabBackground feeds two brushes, so the tab area and the group popup share one
            // color.
            BrushSet.SetColor(StyleBrush.FormBackground2, ColorSet[StyleColor.FormBackground]);
            BrushSet.SetColor(StyleBrush.TabBackground2, ColorSet[StyleColor.TabBackground]);
            BrushSet.SetColor(StyleBrush.GroupPopupBackground, ColorSet[StyleColor.TabBackground]);

            // The app button and status bar share appMenu; under DarkGray that is (51,51,51)
            // whatever the theme color.
            BrushSet.SetColor(StyleBrush.AppButton, appMenu);
            BrushSet.SetColor(StyleBrush.StatusBar, appMenu);
            BrushSet.SetColor(StyleBrush.AppButtonHot, appMenuHot);
            BrushSet.SetColor(StyleBrush.StatusBarHotItem, appMenuHot);
            BrushSet.SetColor(StyleBrush.RibbonProgress, appMenuHot);
            BrushSet.SetColor(StyleBrush.AppButtonPressed, appMenuPressed);

            BrushSet.SetColor(StyleBrush.Pressed, itemPressed);
            BrushSet.SetColor(StyleBrush.FormPressedButton, itemPressed);
            BrushSet.SetColor(StyleBrush.FormAppMenuPressedButton, itemPressed);
            BrushSet.SetColor(StyleBrush.AppMenuPressedItem, itemPressed);
            BrushSet.SetColor(StyleBrush.DropDownPressedItem, itemPressed);
            BrushSet.SetColor(StyleBrush.CalendarPressedDay, itemPressed);
            BrushSet.SetColor(StyleBrush.ToolBarPressed, itemPressed);

            // The status bar disabled progress uses sbDisabledText, which equals appMenuHot except
            // under DarkGray; the ribbon one uses glyphDisabled.
            BrushSet.SetColor(StyleBrush.StatusDisabledProgress, sbDisabledText);
            BrushSet.SetColor(StyleBrush.RibbonDisabledProgress, glyphDisabled);

            // Both stay Color.Empty for a theme color outside the eight cases. The hot and toggled
            // brushes below then get Color.Empty, and GalleryItemPressed and MenuCheckBox are not
            // written.
            Color itemHot = Color.Empty, itemToggled = Color.Empty;
            switch (themeColor)
            {
                case ThemeColor.Azure:
                    itemHot = Color.FromArgb(255, 205, 230, 247);
                    itemToggled = Color.FromArgb(255, 177, 214, 240);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 184, 214, 235));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 230, 242, 250));
                    break;
                case ThemeColor.Blue:
                    itemHot = Color.FromArgb(255, 213, 225, 242);
                    itemToggled = Color.FromArgb(255, 194, 213, 242);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 195, 212, 237));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 230, 238, 250));
                    break;
                case ThemeColor.Green:
                    itemHot = Color.FromArgb(255, 211, 240, 224);
                    itemToggled = Color.FromArgb(255, 159, 213, 183);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 177, 214, 194));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 233, 245, 238));
                    break;
                case ThemeColor.Orange:
                    itemHot = Color.FromArgb(255, 252, 228, 220);
                    itemToggled = Color.FromArgb(255, 252, 205, 182);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 249, 210, 192));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 252, 240, 237));
                    break;
                case ThemeColor.Orchid:
                    itemHot = Color.FromArgb(255, 240, 218, 238);
                    itemToggled = Color.FromArgb(255, 224, 191, 222);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 227, 199, 225));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 247, 237, 247));
                    break;
                case ThemeColor.Red:
                    itemHot = Color.FromArgb(255, 250, 220, 221);
                    itemToggled = Color.FromArgb(255, 252, 194, 196);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 250, 199, 201));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 252, 240, 240));
                    break;
                case ThemeColor.Teal:
                    itemHot = Color.FromArgb(255, 211, 240, 236);
                    itemToggled = Color.FromArgb(255, 151, 204, 198);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 170, 210, 205));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 233, 245, 243));
                    break;
                case ThemeColor.Violet:
                    itemHot = Color.FromArgb(255, 234, 220, 242);
                    itemToggled = Color.FromArgb(255, 211, 191, 224);
                    BrushSet.SetColor(StyleBrush.GalleryItemPressed, Color.FromArgb(255, 216, 199, 227));
                    BrushSet.SetColor(StyleBrush.MenuCheckBox, Color.FromArgb(255, 244, 237, 247));
                    break;
            }

            BrushSet.SetColor(StyleBrush.Hot, itemHot);
            BrushSet.SetColor(StyleBrush.FormHotButton, itemHot);
            BrushSet.SetColor(StyleBrush.FormAppMenuHotButton, itemHot);
            BrushSet.SetColor(StyleBrush.DropDownHotItem, itemHot);
            BrushSet.SetColor(StyleBrush.AppMenuHotItem, itemHot);
            BrushSet.SetColor(StyleBrush.CalendarHotDay, itemHot);
            BrushSet.SetColor(StyleBrush.ToolBarHot, itemHot);

            BrushSet.SetColor(StyleBrush.Toggled, itemToggled);
            BrushSet.SetColor(StyleBrush.ToolBarToggled, itemToggled);
            BrushSet.SetColor(StyleBrush.CalendarToggledDay, itemToggled);

            // Lightness picks the group button and scroll bar shades. StatusBarPressedItem is
            // black under DarkGray and appMenuPressed otherwise. A lightness outside these three
            // leaves all of these brushes unwritten.
            if (lightness == ThemeLightness.DarkGray)
            {
                BrushSet.SetColor(StyleBrush.GroupButtonHot, Color.FromArgb(255, 238, 238, 238));
                BrushSet.SetColor(StyleBrush.GroupButtonPressed, Color.FromArgb(255, 230, 230, 230));
                BrushSet.SetColor(StyleBrush.GroupButtonBox, Color.FromArgb(255, 252, 252, 252));
                BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 225, 225, 225));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 243, 243, 243));
                BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 214, 214, 214));
                BrushSet.SetColor(StyleBrush.StatusBarPressedItem, Color.Black);
            }
            else if (lightness == ThemeLightness.LightGray)
            {
                BrushSet.SetColor(StyleBrush.GroupButtonHot, Color.FromArgb(255, 247, 247, 247));
                BrushSet.SetColor(StyleBrush.GroupButtonPressed, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.GroupButtonBox, Color.FromArgb(255, 254, 254, 254));
                BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 225, 225, 225));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 225, 225, 225));
                BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 230, 230, 230));
                BrushSet.SetColor(StyleBrush.StatusBarPressedItem, appMenuPressed);
            }
            else if (lightness == ThemeLightness.White)
            {
                BrushSet.SetColor(StyleBrush.GroupButtonHot, Color.FromArgb(255, 247, 247, 247));
                BrushSet.SetColor(StyleBrush.GroupButtonPressed, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.GroupButtonBox, Color.White);
                BrushSet.SetColor(StyleBrush.ScrollBarThumbHot, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarThumbPressed, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonHot, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarButtonPressed, Color.FromArgb(255, 240, 240, 240));
                BrushSet.SetColor(StyleBrush.ScrollBarTrack, Color.FromArgb(255, 243, 243, 243));
                BrushSet.SetColor(StyleBrush.StatusBarPressedItem, appMenuPressed);
            }

            // The remaining brushes are fixed, independent of theme color and lightness.
            BrushSet.SetColor(StyleBrush.FormTitle, Color.White);
            BrushSet.SetColor(StyleBrush.MenuHeader, Color.FromArgb(255, 238, 238, 238));
            BrushSet.SetColor(StyleBrush.CalendarHeader, Color.FromArgb(255, 235, 235, 235));
            BrushSet.SetColor(StyleBrush.GalleryItem, Color.White);
            BrushSet.SetColor(StyleBrush.GalleryItemHot, Color.White);
            BrushSet.SetColor(StyleBrush.CheckBox, Color.FromArgb(255, 253, 253, 253)); // as in O'13
            BrushSet.SetColor(StyleBrush.CheckBoxDisabled, Color.FromArgb(255, 225, 225, 225)); // as in O'13
            BrushSet.SetColor(StyleBrush.StatusProgress, Color.WhiteSmoke);
            BrushSet.SetColor(StyleBrush.ScrollBarThumb, Color.White);
            BrushSet.SetColor(StyleBrush.ScrollBarButton, Color.White);

            BrushSet.SetColor(StyleBrush.TabGroup_Blue, Color.FromArgb(255, 240, 245, 252));
            BrushSet.SetColor(StyleBrush.TabGroup_Cyan, Color.FromArgb(255, 239, 248, 249));
            BrushSet.SetColor(StyleBrush.TabGroup_Green, Color.FromArgb(255, 230, 243, 230));
            BrushSet.SetColor(StyleBrush.TabGroup_Orange, Color.FromArgb(255, 255, 248, 237));
            BrushSet.SetColor(StyleBrush.TabGroup_Red, Color.FromArgb(255, 252, 240, 247));
            BrushSet.SetColor(StyleBrush.TabGroup_Violet, Color.FromArgb(255, 246, 241, 252));
            BrushSet.SetColor(StyleBrush.TabGroup_Yellow, Color.FromArgb(255, 255, 251, 230));

            // These two are written with Color.Empty explicitly instead of being left out of the
            // set.
            BrushSet.SetColor(StyleBrush.AppButtonDisabled, Color.Empty);
            BrushSet.SetColor(StyleBrush.GroupButton, Color.Empty);
        }

        /// <summary>
        /// Derives six shared shades from the theme color and lightness. Every output starts as
        /// Color.Empty, and sbDisabledText starts as appMenuHot, so an unhandled enum value yields
        /// Empty instead of failing. For example, Blue with LightGray gives appMenu (25,71,138),
        /// appMenuHot (62,109,181), appMenuPressed (17,50,96), itemPressed (163,189,227),
        /// sbDisabledText equal to appMenuHot, and glyphDisabled (171,171,171).
        /// </summary>
        private void GetCommonColors(
            ThemeColor themeColor, ThemeLightness lightness,
            out Color appMenu, out Color appMenuHot, out Color appMenuPressed, out Color itemPressed, out Color sbDisabledText, out Color glyphDisabled)
        {
            appMenu = Color.Empty;
            appMenuHot = Color.Empty;
            appMenuPressed = Color.Empty;
            itemPressed = Color.Empty;
            glyphDisabled = Color.Empty;

            // itemPressed and appMenuHot depend on the theme color only and are the same under
            // every lightness.
            switch (themeColor)
            {
                case ThemeColor.Azure:
                    itemPressed = Color.FromArgb(255, 146, 192, 224);
                    appMenuHot = Color.FromArgb(255, 42, 141, 212);
                    break;
                case ThemeColor.Blue:
                    itemPressed = Color.FromArgb(255, 163, 189, 227);
                    appMenuHot = Color.FromArgb(255, 62, 109, 181);
                    break;
                case ThemeColor.Green:
                    itemPressed = Color.FromArgb(255, 134, 191, 160);
                    appMenuHot = Color.FromArgb(255, 67, 148, 103);
                    break;
                case ThemeColor.Orange:
                    itemPressed = Color.FromArgb(255, 245, 186, 157);
                    appMenuHot = Color.FromArgb(255, 240, 98, 62);
                    break;
                case ThemeColor.Orchid:
                    itemPressed = Color.FromArgb(255, 212, 169, 209);
                    appMenuHot = Color.FromArgb(255, 163, 86, 158);
                    break;
                case ThemeColor.Red:
                    itemPressed = Color.FromArgb(255, 247, 168, 171);
                    appMenuHot = Color.FromArgb(255, 199, 86, 89);
                    break;
                case ThemeColor.Teal:
                    itemPressed = Color.FromArgb(255, 124, 186, 178);
                    appMenuHot = Color.FromArgb(255, 62, 148, 138);
                    break;
                case ThemeColor.Violet:
                    itemPressed = Color.FromArgb(255, 195, 169, 212);
                    appMenuHot = Color.FromArgb(255, 134, 83, 165);
                    break;
            }

            // This is the value for LightGray and White; DarkGray replaces it with a gray below.
            sbDisabledText = appMenuHot;

            if (lightness == ThemeLightness.DarkGray)
            {
                // Under DarkGray the app menu is one gray for every theme color, and only the
                // pressed shade carries the accent.
                appMenu = Color.FromArgb(255, 51, 51, 51);
                sbDisabledText = Color.FromArgb(255, 102, 102, 102);
                glyphDisabled = Color.FromArgb(255, 198, 198, 198);

                switch (themeColor)
                {
                    case ThemeColor.Azure:
                        appMenuPressed = Color.FromArgb(255, 0, 103, 176);
                        break;
                    case ThemeColor.Blue:
                        appMenuPressed = Color.FromArgb(255, 25, 71, 138);
                        break;
                    case ThemeColor.Green:
                        appMenuPressed = Color.FromArgb(255, 10, 99, 50);
                        break;
                    case ThemeColor.Orange:
                        appMenuPressed = Color.FromArgb(255, 184, 59, 29);
                        break;
                    case ThemeColor.Orchid:
                        appMenuPressed = Color.FromArgb(255, 108, 47, 104);
                        break;
                    case ThemeColor.Red:
                        appMenuPressed = Color.FromArgb(255, 145, 44, 47);
                        break;
                    case ThemeColor.Teal:
                        appMenuPressed = Color.FromArgb(255, 35, 100, 92);
                        break;
                    case ThemeColor.Violet:
                        appMenuPressed = Color.FromArgb(255, 88, 46, 115);
                        break;
                }
            }
            else if (lightness == ThemeLightness.LightGray)
            {
                // Under LightGray the pressed shade is a darker form of appMenu, with every
                // channel lower; for example, Blue (25,71,138) is pressed as (17,50,96).
                glyphDisabled = Color.FromArgb(255, 171, 171, 171);

                switch (themeColor)
                {
                    case ThemeColor.Azure:
                        appMenu = Color.FromArgb(255, 0, 103, 176);
                        appMenuPressed = Color.FromArgb(255, 0, 72, 123);
                        break;
                    case ThemeColor.Blue:
                        appMenu = Color.FromArgb(255, 25, 71, 138);
                        appMenuPressed = Color.FromArgb(255, 17, 50, 96);
                        break;
                    case ThemeColor.Green:
                        appMenu = Color.FromArgb(255, 10, 99, 50);
                        appMenuPressed = Color.FromArgb(255, 7, 69, 35);
                        break;
                    case ThemeColor.Orange:
                        appMenu = Color.FromArgb(255, 184, 59, 29);
                        appMenuPressed = Color.FromArgb(255, 128, 41, 20);
                        break;
                    case ThemeColor.Orchid:
                        appMenu = Color.FromArgb(255, 108, 47, 104);
                        appMenuPressed = Color.FromArgb(255, 75, 33, 73);
                        break;
                    case ThemeColor.Red:
                        appMenu = Color.FromArgb(255, 145, 44, 47);
                        appMenuPressed = Color.FromArgb(255, 101, 31, 33);
                        break;
                    case ThemeColor.Teal:
                        appMenu = Color.FromArgb(255, 35, 100, 92);
                        appMenuPressed = Color.FromArgb(255, 24, 70, 64);
                        break;
                    case ThemeColor.Violet:
                        appMenu = Color.FromArgb(255, 88, 46, 115);
                        appMenuPressed = Color.FromArgb(255, 61, 32, 80);
                        break;
                }
            }
            else if (lightness == ThemeLightness.White)
            {
                // Under White appMenu is the lighter shade, and its pressed shade equals the
                // LightGray appMenu for the same theme color; for example, Blue (43,87,154) is
                // pressed as (25,71,138).
                glyphDisabled = Color.FromArgb(255, 198, 198, 198);

                switch (themeColor)
                {
                    case ThemeColor.Azure:
                        appMenu = Color.FromArgb(255, 0, 114, 198);
                        appMenuPressed = Color.FromArgb(255, 0, 103, 176);
                        break;
                    case ThemeColor.Blue:
                        appMenu = Color.FromArgb(255, 43, 87, 154);
                        appMenuPressed = Color.FromArgb(255, 25, 71, 138);
                        break;
                    case ThemeColor.Green:
                        appMenu = Color.FromArgb(255, 33, 115, 70);
                        appMenuPressed = Color.FromArgb(255, 10, 99, 50);
                        break;
                    case ThemeColor.Orange:
                        appMenu = Color.FromArgb(255, 210, 71, 38);
                        appMenuPressed = Color.FromArgb(255, 184, 59, 29);
                        break;
                    case ThemeColor.Orchid:
                        appMenu = Color.FromArgb(255, 128, 57, 123);
                        appMenuPressed = Color.FromArgb(255, 108, 47, 104);
                        break;
                    case ThemeColor.Red:
                        appMenu = Color.FromArgb(255, 164, 55, 58);
                        appMenuPressed = Color.FromArgb(255, 145, 44, 47);
                        break;
                    case ThemeColor.Teal:
                        appMenu = Color.FromArgb(255, 7, 117, 104);
                        appMenuPressed = Color.FromArgb(255, 35, 100, 92);
                        break;
                    case ThemeColor.Violet:
                        appMenu = Color.FromArgb(255, 106, 56, 137);
                        appMenuPressed = Color.FromArgb(255, 88, 46, 115);
                        break;
                }
            }
        }

        #endregion
    }
}
