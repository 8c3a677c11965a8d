/*
 * Holds the lookup tables a RibbonStyle draws from: brushes, colors, integer constants, boolean
 * flags, font adjustments and recolorable glyph images. Each table is an array indexed by the
 * integer value of its enum, and slot 0 acts as a stub for the Empty member. Most setters skip
 * unchanged values and slot 0, discard any cached GDI+ object built from the old value, then call
 * RibbonStyle.NotifyStyleChanged. Brush and color sets hand out IBrushProvider wrappers that
 * resolve a brush lazily at draw time. StyleFontDelta derives adjusted fonts from a base font and
 * memoizes them, and StyleGlyphSet turns a glyph into an alpha mask once and stamps requested
 * colors into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using C1.Framework;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Ribbon
{
    #region StyleBrushSet:
    /// <summary>
    /// Named collection of brushes; any item can hold a solid brush or a themed brush.
    /// </summary>
    public class StyleBrushSet
    {
        /// <summary>
        /// Shared by all instances; the array sizes and name lookups of every StyleBrushSet come
        /// from this enum snapshot.
        /// </summary>
        private  static string[] _brushNames;
        private  static int      _count;

        private RibbonStyle             _ribbonStyle;
        /// <summary>
        /// After any setter runs, a slot holds at most one meaningful source: a solid color or a
        /// theme brush, never both.
        /// </summary>
        private System.Drawing.Color[]  _colors;               //item #0 is stub, item for StyleBrush.Empty
        private ThemeBrushBase[]        _themeBrushes;         //item #0 is stub, item for StyleBrush.Empty
        private Brush[]                 _brushes;              //item #0 is stub, item for StyleBrush.Empty

        static StyleBrushSet()
        {
            // Arrays are sized from the enum's name count and indexed by casting enum values,
            // which requires StyleBrush values to run 0..count-1 in declaration order.
            _brushNames = Enum.GetNames(typeof(StyleBrush));
            _count      = _brushNames.Length;
        }

        /// <summary>
        /// Case-insensitive linear search that starts at 1, so the stub name in slot 0 can never
        /// match; null, empty or unknown names yield index 0 and false.
        /// </summary>
        private static bool TryParseBrushName(string brushName, out int styleBrushIndex)
        {
            if (!string.IsNullOrEmpty(brushName))
            {
                for (int i = 1; i < _count; ++i)
                {
                    if (brushName.Equals(_brushNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        styleBrushIndex = i;
                        return true;
                    }
                }
            }

            styleBrushIndex = 0;
            return false;
        }

        internal StyleBrushSet(RibbonStyle ribbonStyle)
        {
            _ribbonStyle  = ribbonStyle;
            // One entry per enum member, including the unused slot 0, so a cast enum value indexes
            // directly.
            _colors       = new Color[_count];
            _themeBrushes = new ThemeBrushBase[_count];
            _brushes      = new Brush[_count];
        }

        /// <summary>
        /// Returns an <see cref="IBrushProvider"/> defined by the given style brush.
        /// </summary>
        /// <remarks>
        /// This method is intended for internal use only.
        /// </remarks>
        /// <param name="styleBrush">The <see cref="StyleBrush"/> value corresponding to the brush.</param>
        /// <returns>An <see cref="IBrushProvider"/> object defined by the given style brush.</returns>
        internal IBrushProvider GetBrushProvider(StyleBrush styleBrush)
        {
            // The provider keeps a reference to this set rather than a copy, so later SetColor or
            // SetThemeBrush calls are seen by providers already handed out.
            return new BrushProvider(this, styleBrush);
        }

        /// <summary>
        /// Returns an <see cref="IBrushProvider"/> defined by the given style brush.
        /// </summary>
        /// <remarks>
        /// This method is intended for internal use only.
        /// </remarks>
        /// <param name="styleBrush">The <see cref="StyleBrush"/> value corresponding to the brush.</param>
        /// <param name="fixedBrushRect">Brush rectangle value which is used by theme brushes when no rectangle is passed to 
        /// <see cref="IBrushProvider.GetBrush"/> method.</param>
        /// <returns>An <see cref="IBrushProvider"/> object defined by the given style brush.</returns>
        internal IBrushProvider GetBrushProvider(StyleBrush styleBrush, Rectangle fixedBrushRect)
        {
            return new BrushProvider(this, styleBrush, fixedBrushRect);
        }

        /// <summary>
        /// Sets the solid <paramref name="color"/> of the brush given by <paramref name="styleBrush"/>.
        /// </summary>
        public void SetColor (StyleBrush styleBrush, System.Drawing.Color color)
        {
            // Setting the same color again does nothing, and slot 0 is never written, so no
            // redundant NotifyStyleChanged is raised.
            int styleBrushIndex = (int)styleBrush;
            if (_colors[styleBrushIndex] != color && styleBrushIndex > 0)
            {
                //we should clean up previous setups (the new one may look incorrect if it has the same type as the previous)
                _colors[styleBrushIndex] = color;
                _themeBrushes[styleBrushIndex] = null;
                // The cached brush was built from the old color or theme brush; disposing it
                // forces BrushProvider.GetBrush to rebuild from the new color.
                Brush brush = _brushes[styleBrushIndex];
                if (brush != null)
                {
                    _brushes[styleBrushIndex] = null;
                    brush.Dispose();
                }
                // Raised only after all three arrays agree, so listeners that redraw see the new
                // state.
                _ribbonStyle.NotifyStyleChanged();
            }
        }

        /// <summary>
        /// Returns a solid color of the brush given by <paramref name="styleBrush"/>.
        /// </summary>
        public System.Drawing.Color GetColor (StyleBrush styleBrush)
        {
            return _colors[(int)styleBrush];
        }

        /// <summary>
        /// Sets a <paramref name="brush"/> of the brush given by <paramref name="styleBrush"/>.
        /// </summary>
        public void SetBrush (StyleBrush styleBrush, Brush brush)
        {
            // The passed brush becomes the cached brush and is owned by this set from now on: a
            // later SetColor, SetBrush, SetThemeBrush or Clear disposes it.
            int styleBrushIndex = (int)styleBrush;
            Brush oldBrush = _brushes[styleBrushIndex];
            // Reference comparison, so passing the current brush instance again is ignored and it
            // is not disposed out from under itself.
            if ((object)oldBrush != (object)brush && styleBrushIndex > 0)
            {
                SolidBrush solidBrush = brush as SolidBrush;
                // A SolidBrush's color is mirrored so GetColor and GetBrushColor report it; any
                // other brush type leaves the color Empty.
                _colors[styleBrushIndex] = (solidBrush != null) ? solidBrush.Color : Color.Empty;
                _themeBrushes[styleBrushIndex] = null;
                _brushes[styleBrushIndex] = brush;
                if (oldBrush != null)
                {
                    oldBrush.Dispose();
                }
                _ribbonStyle.NotifyStyleChanged();
            }
        }

        /// <summary>
        /// Sets a <paramref name="themeBrush"/> of the brush given by <paramref name="styleBrush"/>.
        /// </summary>
        internal void SetThemeBrush(StyleBrush styleBrush, ThemeBrushBase themeBrush)
        {
            int styleBrushIndex = (int)styleBrush;
            // Equality is decided by ThemeBrushBase.IsBrushesEqual, so an equal but distinct theme
            // brush object does not trigger a rebuild or a notification.
            if (!ThemeBrushBase.IsBrushesEqual(_themeBrushes[styleBrushIndex], themeBrush))
            {
                // Clearing the color matters because BrushProvider.GetBrush checks the color
                // before the theme brush; a leftover color would hide the new theme brush.
                _colors[styleBrushIndex] = Color.Empty;
                Brush oldBrush = _brushes[styleBrushIndex];
                if (oldBrush != null)
                {
                    _brushes[styleBrushIndex] = null;
                    oldBrush.Dispose();
                }
                _themeBrushes[styleBrushIndex] = themeBrush;
                _ribbonStyle.NotifyStyleChanged();
            }
        }

        internal Color GetColor (int index)
        {
            return _colors[index];
        }

        internal ThemeBrushBase GetThemeBrush(int index)
        {
            return _themeBrushes[index];
        }

        /// <summary>
        /// Raw accessors used by BrushProvider; they bypass change notification.
        /// </summary>
        internal Brush GetCachedBrush(int index)
        {
            return _brushes[index];
        }

        /// <summary>
        /// Does not dispose a previous brush; the only caller stores here just after finding the
        /// slot empty.
        /// </summary>
        internal void SetCachedBrush(int index, Brush brush)
        {
            _brushes[index] = brush;
        }

        /// <summary>
        /// Resets slots 1..count-1 without calling NotifyStyleChanged; slot 0 is left as is.
        /// </summary>
        internal void Clear()
        {
            for (int i = 1 ; i < _count ; ++i)
            {
                _colors[i] = Color.Empty;
                _themeBrushes[i] = null;
                Brush brush = _brushes[i];
                if (brush != null)
                {
                    _brushes[i] = null;
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Defines the logic of RibbonStyle brushes through the simple IBrushProvider interface.
        /// </summary>
        private class BrushProvider : IBrushProvider
        {
            private StyleBrushSet _brushSet;
            private Rectangle     _fixedBrushRect;
            /// <summary>
            /// Integer index into the owner's arrays, cached from the enum at construction.
            /// </summary>
            private int           _brushIndex;

            internal BrushProvider(StyleBrushSet brushSet, StyleBrush styleBrush)
            {
                _brushSet = brushSet;
                _brushIndex = (int)styleBrush;
            }

            internal BrushProvider(StyleBrushSet brushSet, StyleBrush styleBrush, Rectangle fixedBrushRect)
            {
                _brushSet = brushSet;
                _brushIndex = (int)styleBrush;
                // The other constructor leaves this as Rectangle.Empty, whose zero width makes
                // GetBrush ignore it.
                _fixedBrushRect = fixedBrushRect;   // used by theme brushes only
            }

            #region IBrushProvider interface implementation:
            // single-use rectangle-dependent brushes are disposed after use
            public bool DisposeBrushAfterUse
            {
                // True only for rectangle-dependent theme brushes, which are exactly the brushes
                // GetBrush creates fresh each call and never caches; every other brush belongs to
                // the set and must not be disposed by the caller.
                get
                {
                    var themeBrush = _brushSet.GetThemeBrush(_brushIndex);
                    return themeBrush != null && themeBrush.DependOnRect();
                }
            }

            // create or provide a solid or themed brush
            public Brush GetBrush(Rectangle brushRect)
            {
                // Resolution order is cached brush, then solid color, then theme brush; a brush
                // set through SetBrush is found at this first step.
                Brush brush = _brushSet.GetCachedBrush(_brushIndex);
                if (brush != null)
                {
                    return brush;
                }

                System.Drawing.Color color = _brushSet.GetColor(_brushIndex);
                // A solid brush is created once and stored, so repeated calls return the same
                // instance until a setter disposes it.
                if (!color.IsEmpty)
                {
                    brush = new SolidBrush(color);
                    _brushSet.SetCachedBrush(_brushIndex, brush);
                    return brush;
                }

                ThemeBrushBase themeBrush = _brushSet.GetThemeBrush(_brushIndex);
                if (themeBrush != null)
                {
                    // A theme brush that ignores geometry is built once with an empty rectangle
                    // and cached like a solid brush.
                    if (!themeBrush.DependOnRect())
                    {
                        // when brush doesn't depend on rect
                        brush = themeBrush.GetBrush(Rectangle.Empty);
                        _brushSet.SetCachedBrush(_brushIndex, brush);
                        return brush;
                    }
                    else
                    {
                        // A positive fixed width means the provider was created with a fixed
                        // rectangle, which then overrides whatever the caller passed.
                        if (_fixedBrushRect.Width > 0)
                        {
                            brushRect = _fixedBrushRect;
                        }
                    }
                    // when brush does depend on rect
                    brushRect.Inflate(1, 1);    // solve the arcs smoothing effect problem
                    // Inflate changes only the local copy of the struct; for example
                    // (10,10,100,20) becomes (9,9,102,22), one pixel larger on every side.
                    return themeBrush.GetBrush(brushRect);
                }

                // A slot with no color, theme brush or cached brush yields null, so callers must
                // handle a missing brush.
                return null;
            }

            // return the solid or themed color
            public Color GetBrushColor()
            {
                // A non-solid brush stored through SetBrush leaves the color Empty and the theme
                // brush null, so this returns Color.Empty for it.
                Color color = _brushSet.GetColor(_brushIndex);
                if (!color.IsEmpty)
                {
                    return color;
                }

                // Only a ThemeSolidBrush has a single color to report; gradient or other theme
                // brushes fall through to Color.Empty.
                ThemeSolidBrush solidThemeBrush = _brushSet.GetThemeBrush(_brushIndex) as ThemeSolidBrush;
                if (solidThemeBrush != null)
                {
                    return solidThemeBrush.Color;
                }

                return Color.Empty;
            }
            #endregion
        }
    }
    #endregion

    #region StyleColorSet:
    /// <summary>
    /// Named collection of colors; any item can hold a solid brush.
    /// </summary>
    public class StyleColorSet
    {
        private  static string[] _colorNames;
        private  static int      _count;

        private RibbonStyle             _ribbonStyle;
        /// <summary>
        /// Parallel arrays: each brush is a lazily created SolidBrush of the color in the same
        /// slot.
        /// </summary>
        private System.Drawing.Color[]  _colors;          //items #0 is stub, item for StyleColor.Empty
        private Brush[]                 _brushes;         //items #0 is stub, item for StyleColor.Empty

        static StyleColorSet()
        {
            _colorNames = Enum.GetNames(typeof(StyleColor));
            _count      = _colorNames.Length;
        }

        private static bool TryParseColorName(string colorName, out int styleColorIndex)
        {
            if (!string.IsNullOrEmpty(colorName))
            {
                for (int i = 1; i < _count; ++i)
                {
                    if (colorName.Equals(_colorNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        styleColorIndex = i;
                        return true;
                    }
                }
            }

            styleColorIndex = 0;
            return false;
        }

        internal StyleColorSet(RibbonStyle ribbonStyle)
        {
            _ribbonStyle = ribbonStyle;
            // Sized from the StyleColor enum count, so cast enum values index directly.
            _colors      = new Color[_count];
            _brushes     = new Brush[_count];
        }

        /// <summary>
        /// Gets or sets the color of the given style color.
        /// </summary>
        public Color this[StyleColor styleColor]
        {
            get
            {
                return _colors[(int)styleColor];
            }
            set
            {
                int styleColorIndex = (int)styleColor;
                // Unchanged colors and slot 0 are ignored; a real change disposes the cached brush
                // so GetBrush rebuilds it with the new color.
                if (_colors[styleColorIndex] != value && styleColorIndex > 0)
                {
                    _colors[styleColorIndex] = value;
                    Brush oldBrush = _brushes[styleColorIndex];
                    if (oldBrush != null)
                    {
                        _brushes[styleColorIndex] = null;
                        oldBrush.Dispose();
                    }
                    _ribbonStyle.NotifyStyleChanged();
                }
            }
        }

        /// <summary>
        /// Returns the solid brush cache used with the given style color.
        /// </summary>
        /// <param name="styleColor">The style color to get brush from.</param>
        public Brush GetBrush(StyleColor styleColor)
        {
            // Lazy creation: the first call for a non-empty color creates and stores a SolidBrush,
            // and later calls return that instance.
            int styleColorIndex = (int)styleColor;
            Brush brush = _brushes[styleColorIndex];
            if (brush == null)
            {
                Color color = _colors[styleColorIndex];
                // An empty color yields null and nothing is cached, so the next call checks the
                // color again.
                if (!color.IsEmpty)
                {
                    brush = new SolidBrush(color);
                    _brushes[styleColorIndex] = brush;
                }
            }
            return brush;
        }

        /// <summary>
        /// Returns an <see cref="IBrushProvider"/> object defined by the given style color.
        /// </summary>
        /// <remarks>
        /// This method is intended for internal use only.
        /// </remarks>
        /// <param name="styleColor">The <see cref="StyleColor"/> value defining the solid brush.</param>
        /// <returns>An <see cref="IBrushProvider"/> object defined by the given style color.</returns>
        internal IBrushProvider GetBrushProvider(StyleColor styleColor)
        {
            // A new lightweight wrapper per call; it reads the set's current state each time it is
            // used.
            return new BrushProvider(this, styleColor);
        }

        /// <summary>
        /// Disposes cached brushes for slots 1..count-1 without raising NotifyStyleChanged.
        /// </summary>
        internal void Clear()
        {
            for (int i = 1 ; i < _count ; ++i)
            {
                _colors[i] = Color.Empty;
                Brush brush = _brushes[i];
                if (brush != null)
                {
                    _brushes[i] = null;
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Defines the logic of RibbonStyle colors through the simple IBrushProvider interface.
        /// </summary>
        private class BrushProvider : IBrushProvider
        {
            private StyleColorSet _colorSet;
            private StyleColor    _styleColor;

            internal BrushProvider(StyleColorSet colorSet, StyleColor styleColor)
            {
                _colorSet   = colorSet;
                _styleColor = styleColor;
            }

            #region IBrushProvider interface implementation:
            /// <summary>
            /// Always false because every brush this provider returns is cached and owned by the
            /// color set.
            /// </summary>
            public bool DisposeBrushAfterUse
            {
                get
                {
                    return false;
                }
            }
            
            // create or provide a solid brush
            public Brush GetBrush(Rectangle brushRect)
            {
                // The rectangle is ignored; solid brushes do not depend on geometry.
                return _colorSet.GetBrush(_styleColor);
            }

            // return the solid color
            public Color GetBrushColor()
            {
                return _colorSet[_styleColor];
            }
            #endregion
        }
    }
    #endregion

    #region StyleConstSet:
    /// <summary>
    /// Named collection of integer constants.
    /// </summary>
    public class StyleConstSet
    {
        private  static string[] _constNames;
        private  static int      _count;

        private RibbonStyle     _ribbonStyle;
        /// <summary>
        /// Slot 0 mirrors the Empty member and is never written by the indexer.
        /// </summary>
        private int[]           _constants;            //item #0 is stub, item for StyleConst.Empty

        static StyleConstSet()
        {
            _constNames = Enum.GetNames(typeof(StyleConst));
            _count      = _constNames.Length;
        }

        private static bool TryParseConstName(string constName, out int styleConstIndex)
        {
            if (!string.IsNullOrEmpty(constName))
            {
                for (int i = 1; i < _count; ++i)
                {
                    if (constName.Equals(_constNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        styleConstIndex = i;
                        return true;
                    }
                }
            }

            styleConstIndex = 0;
            return false;
        }

        internal StyleConstSet(RibbonStyle ribbonStyle)
        {
            _ribbonStyle = ribbonStyle;
            // All constants start at 0, the same value the setter clamps negative inputs to.
            _constants   = new int[_count];
        }

        /// <summary>
        /// Gets or sets the value of the given style constant.
        /// </summary>
        public int this[StyleConst styleConst]
        {
            get
            {
                return _constants[(int)styleConst];
            }
            set
            {
                int styleConstIndex = (int)styleConst;
                // Negative values are clamped before comparison, so setting -5 on a constant
                // already 0 stores nothing and raises no notification.
                if (value < 0) { value = 0; }
                if (_constants[styleConstIndex] != value && styleConstIndex > 0)
                {
                    _constants[styleConstIndex] = value;
                    _ribbonStyle.NotifyStyleChanged();
                }
            }
        }

        internal void Clear()
        {
            // Zeroes every slot, including slot 0, without raising NotifyStyleChanged.
            Array.Clear(_constants, 0, _count);
        }
    }
    #endregion

    #region StyleFlagSet:
    /// <summary>
    /// Named collection of boolean flags.
    /// </summary>
    public class StyleFlagSet
    {
        private  static string[] _flagNames;
        private  static int      _count;

        private RibbonStyle     _ribbonStyle;
        private BitArray        _flags;             //item #0 is stub, item for StyleFlag.Empty

        static StyleFlagSet()
        {
            _flagNames = Enum.GetNames(typeof(StyleFlag));
            _count     = _flagNames.Length;
        }

        private static bool TryParseFlagName(string flagName, out int styleFlagIndex)
        {
            if (!string.IsNullOrEmpty(flagName))
            {
                for (int i = 1; i < _count; ++i)
                {
                    if (flagName.Equals(_flagNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        styleFlagIndex = i;
                        return true;
                    }
                }
            }

            styleFlagIndex = 0;
            return false;
        }

        internal StyleFlagSet(RibbonStyle ribbonStyle)
        {
            _ribbonStyle = ribbonStyle;
            // One bit per StyleFlag value, all initially false.
            _flags       = new BitArray(_count, false);
        }

        /// <summary>
        /// Gets or sets the value of the given style flag.
        /// </summary>
        public bool this[StyleFlag styleFlag]
        {
            get
            {
                return _flags[(int)styleFlag];
            }
            set
            {
                int styleFlagIndex = (int)styleFlag;
                // Only a real change in a slot above 0 writes the bit and notifies.
                if (_flags[styleFlagIndex] != value && styleFlagIndex > 0)
                {
                    _flags[styleFlagIndex] = value;
                    _ribbonStyle.NotifyStyleChanged();
                }
            }
        }

        internal void Clear()
        {
            // Clears every bit without raising NotifyStyleChanged.
            _flags.SetAll(false);
        }
    }
    #endregion

    #region StyleFontSet:
    /// <summary>
    /// Named collection of font deltas (containers for font elements and size).
    /// </summary>
    public class StyleFontSet
    {
        private  static string[] _fontNames;
        private  static int      _count;

        /// <summary>
        /// Every slot, including slot 0, holds a delta object, so the indexer never returns null.
        /// </summary>
        private StyleFontDelta[] _deltas;           //item #0 is stub, item for StyleFont.Empty

        static StyleFontSet()
        {
            _fontNames = Enum.GetNames(typeof(StyleFont));
            _count     = _fontNames.Length;
        }

        private static bool TryParseFontName(string fontName, out int styleFontIndex)
        {
            if (!string.IsNullOrEmpty(fontName))
            {
                for (int i = 1; i < _count; ++i)
                {
                    if (fontName.Equals(_fontNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        styleFontIndex = i;
                        return true;
                    }
                }
            }

            styleFontIndex = 0;
            return false;
        }

        internal StyleFontSet(RibbonStyle ribbonStyle)
        {
            _deltas = new StyleFontDelta[_count];
            for (int i = 0 ; i < _count ; ++i)
            {
                // Each delta gets the owning style so its own setters can raise NotifyStyleChanged
                // directly.
                _deltas[i] = new StyleFontDelta(ribbonStyle);
            }
        }

        /// <summary>
        /// Returns the <see cref="StyleFontDelta"/> object of the specified font in the font set.
        /// </summary>
        public StyleFontDelta this[StyleFont styleFont]
        {
            get
            {
                // Read-only indexer: callers change fonts by setting properties on the returned
                // delta, not by replacing it.
                return _deltas[(int)styleFont];
            }
        }

        internal void Clear()
        {
            // Reset on a delta with no flags set does nothing, so only deltas that were changed
            // raise a notification.
            for (int i = 0 ; i < _count ; ++i)
            {
                _deltas[i].Reset();
            }
        }
    }
    #endregion

    #region StyleFontDelta class:
    /// <summary>
    /// Describes a font as changes applied to a base font: each property, once set, marks a
    /// UseFlags bit, and GetFont rebuilds the base font with only the marked changes. A
    /// SpecificFont, when present, replaces the result outright. Results are memoized in a single
    /// last-result pair plus a dictionary for further base fonts, and any property change clears
    /// both through NotifyChanged. Reset restores defaults and clears all flags.
    /// </summary>
    public class StyleFontDelta
    {
        #region static area (avaliable font families):
        static StyleFontDelta()
        {
            // The installed font families are read once per process; families installed later are
            // not found by SearchFontFamily.
            using (InstalledFontCollection fonts = new InstalledFontCollection())
            {
                _fontFamilies = fonts.Families;
            }
        }

        // deepsearch of font families
        private static FontFamily SearchFontFamily(string name)
        {
            // Case-insensitive linear search; an empty name returns null without scanning. The
            // name must not be null, which the FamilyName setter ensures.
            if (name.Length > 0)
            {
                for (int i = 0; i < _fontFamilies.Length; i++)
                {
                    // GetName(0) returns the family name in the neutral language, so that is the
                    // name being matched.
                    if (name.Equals(_fontFamilies[i].GetName(0), StringComparison.OrdinalIgnoreCase))
                    {
                        return _fontFamilies[i];
                    }
                }
            }
            return null;
        }

        private static FontFamily[] _fontFamilies;
        #endregion


        #region construction:
        internal StyleFontDelta(RibbonStyle ribbonStyle)
        {
            _ribbonStyle = ribbonStyle;
        }
        #endregion

        #region fields...
        // use styles flags
        [Flags]
        private enum UseFlags
        {
            /// <summary>
            /// Bit set of which properties were set explicitly; GetFont applies only the flagged
            /// ones, so a default value like _size = 9 has no effect until Size is set.
            /// </summary>
            None = 0,
            SpecificFont = 1,
            FamilyName   = 2,
            Size         = 4,
            SizeFactor   = 8,
            SizeDelta    = 16,
            MaxSize      = 32,
            MinSize      = 64,
            Bold         = 128,
            Italic       = 256,
            Strikeout    = 512,
            Underline    = 1024,
        }

        private RibbonStyle _ribbonStyle;
        /// <summary>
        /// Maps additional base fonts to derived fonts using Font's equality; created only once a
        /// second distinct base font arrives.
        /// </summary>
        private System.Collections.Generic.Dictionary<Font, Font> _fontCache;
        /// <summary>
        /// The first base font seen and its result, checked before the dictionary as a fast path.
        /// </summary>
        private Font       _lastBaseFont, _lastBaseResult;

        // our font parameters
        private UseFlags  _useFlags;
        private Font      _specificFont;
        private string _familyName = string.Empty;
        private FontStyle _style;
        /// <summary>
        /// Defaults restored by Reset; NaN for the min and max sizes marks them as unset.
        /// </summary>
        private float     _size = 9;
        private float     _minSize = float.NaN;
        private float     _maxSize = float.NaN;
        private float     _sizeFactor = 1;
        private float     _sizeDelta;

        // internal check method
        internal bool IsEmpty()
        {
            // True when no property has been set, meaning GetFont returns its base font unchanged.
            return (_useFlags == UseFlags.None);
        }
        #endregion

        #region items...
        public Font SpecificFont
        {
            get
            {
                return _specificFont;
            }

            set
            {
                // Null to null is ignored; any other difference, including clearing to null,
                // updates the font and the SpecificFont flag.
                Font oldFont = _specificFont;
                if ((oldFont == null && value != null) ||
                    (oldFont != null && !oldFont.Equals(value)))
                {
                    _specificFont = value;
                    // The flag is cleared when null is assigned, so GetFont falls back to the
                    // other adjustments.
                    SetFlag(UseFlags.SpecificFont, value != null);
                    NotifyChanged();
                }
            }
        }

        public string FamilyName
        {
            get
            {
                return _familyName;
            }

            set
            {
                // Null is normalized to empty so the case-insensitive comparison below never
                // dereferences null.
                if (value == null)
                {
                    value = string.Empty;
                }

                // A change in letter case alone is treated as no change.
                if (!_familyName.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    _familyName = value;
                    // The name is stored even if no installed family matches, but the flag stays
                    // off, so GetFont keeps the base font's family.
                    SetFlag(UseFlags.FamilyName, SearchFontFamily(value) != null);
                    NotifyChanged();
                }
            }
        }

        public bool Bold
        {
            get
            {
                return (_style & FontStyle.Bold) == FontStyle.Bold;
            }

            set
            {
                // The first assignment always runs even if the value matches, because it marks the
                // flag; setting Bold = false thus forces non-bold text over a bold base font.
                if (!GetFlag(UseFlags.Bold) || Bold != value)
                {
                    if (value)
                    {
                        _style |= FontStyle.Bold;
                    }
                    else
                    {
                        _style &= ~FontStyle.Bold;
                    }
                    SetFlag(UseFlags.Bold, true);
                    NotifyChanged();
                }
            }
        }

        public bool Italic
        {
            get
            {
                return (_style & FontStyle.Italic) == FontStyle.Italic;
            }

            set
            {
                if (!GetFlag(UseFlags.Italic) || Italic != value)
                {
                    if (value)
                    {
                        _style |= FontStyle.Italic;
                    }
                    else
                    {
                        _style &= ~FontStyle.Italic;
                    }
                    SetFlag(UseFlags.Italic, true);
                    NotifyChanged();
                }
            }
        }

        public bool Strikeout
        {
            get
            {
                return (_style & FontStyle.Strikeout) == FontStyle.Strikeout;
            }

            set
            {
                if (!GetFlag(UseFlags.Strikeout) || Strikeout != value)
                {
                    if (value)
                    {
                        _style |= FontStyle.Strikeout;
                    }
                    else
                    {
                        _style &= ~FontStyle.Strikeout;
                    }
                    SetFlag(UseFlags.Strikeout, true);
                    NotifyChanged();
                }
            }
        }

        public bool Underline
        {
            get
            {
                return (_style & FontStyle.Underline) == FontStyle.Underline;
            }

            set
            {
                if (!GetFlag(UseFlags.Underline) || Underline != value)
                {
                    if (value)
                    {
                        _style |= FontStyle.Underline;
                    }
                    else
                    {
                        _style &= ~FontStyle.Underline;
                    }
                    SetFlag(UseFlags.Underline, true);
                    NotifyChanged();
                }
            }
        }

        public float Size
        {
            get
            {
                return _size;
            }
            set
            {
                // Values outside 0.1..1000, infinities and NaN are silently ignored, leaving the
                // previous size and flag as they were.
                if (value < 0.1F || value > 1000 || Single.IsInfinity(value) || Single.IsNaN(value))
                {
                    return;
                }
                
                // Once set, Size overrides SizeFactor, SizeDelta, MinSize and MaxSize entirely in
                // GetFont.
                if (!GetFlag(UseFlags.Size) || _size != value)
                {
                    _size = value;
                    SetFlag(UseFlags.Size, true);
                    NotifyChanged();
                }
            }
        }

        public float MinSize
        {
            get
            {
                return _minSize;
            }
            set
            {
                // Same accepted range as Size; an invalid value keeps the bound unset or
                // unchanged.
                if (Single.IsNaN(value) || value < 0.1F || value > 1000 || Single.IsInfinity(value))
                {
                    return;
                }
                
                if (!GetFlag(UseFlags.MinSize) || _minSize != value)
                {
                    _minSize = value;
                    SetFlag(UseFlags.MinSize, true);
                    NotifyChanged();
                }
            }
        }

        public float MaxSize
        {
            get
            {
                return _maxSize;
            }
            set
            {
                if (Single.IsNaN(value) || value < 0.1F || value > 1000 || Single.IsInfinity(value))
                {
                    return;
                }   
                
                if (!GetFlag(UseFlags.MaxSize) || _maxSize != value)
                {
                    _maxSize = value;
                    SetFlag(UseFlags.MaxSize, true);
                    NotifyChanged();
                }
            }
        }
        
        public float SizeFactor
        {
            get
            {
                return _sizeFactor;
            }
            set
            {    
                // No range check here; GetFont clamps the final size afterwards to MinSize/MaxSize
                // or to 0.1..1000.
                if (!GetFlag(UseFlags.SizeFactor) || _sizeFactor != value)
                {
                    _sizeFactor = value;
                    SetFlag(UseFlags.SizeFactor, true);
                    NotifyChanged();
                }
            }
        }
        
        public float SizeDelta
        {
            get
            {
                return _sizeDelta;
            }
            set
            {
                if (!GetFlag(UseFlags.SizeDelta) || _sizeDelta != value)
                {
                    _sizeDelta = value;
                    SetFlag(UseFlags.SizeDelta, true);
                    NotifyChanged();
                }
            }
        }
        #endregion

        #region GetFont method:
        /// <summary>
        /// Returns the base font adjusted by the flagged properties, creating and caching a new
        /// Font on the first request for each distinct base font. A SpecificFont wins over
        /// everything; with no flags or a null base font, the base font itself is returned.
        /// </summary>
        public Font GetFont(Font baseFont)
        {
            //return specific font is any
            if (_specificFont != null)
            {
                return _specificFont;
            }

            //check flags
            if (_useFlags == UseFlags.None || baseFont == null)
            {
                // Null base font is returned as is, so callers may receive null.
                return baseFont;
            }

            //check the last one
            if (baseFont.Equals(_lastBaseFont))
            {
                // Fast path for the most common case of repeatedly deriving from the same base
                // font.
                return _lastBaseResult;
            }

            //check the sub cache
            Font chache;
            // The dictionary is needed only once a first base font is recorded; it is created
            // lazily, and a freshly created one cannot contain the key, so lookup is skipped.
            if (_lastBaseFont != null)
            {
                if (_fontCache == null)
                {
                    _fontCache = new System.Collections.Generic.Dictionary<Font, Font>();
                }
                else if (_fontCache.TryGetValue(baseFont, out chache))
                {
                    return chache;
                }
            }

            // create font family
            FontFamily newFamily;
            // The flag is set only when SearchFontFamily found the name, and the family list never
            // changes, so this lookup cannot return null here.
            if (GetFlag(UseFlags.FamilyName))
            {
                newFamily = SearchFontFamily(_familyName);
            }
            else
            {
                newFamily = baseFont.FontFamily;
            }

            // adjust font size
            float newSize;
            if (GetFlag(UseFlags.Size))
            {
                newSize = _size;
            }
            else
            {
                // Factor applies before delta, then clamps: a 9pt base with factor 1.2 and delta 1
                // gives 9*1.2+1 = 11.8, raised to 12 if MinSize is 12; with no MaxSize the cap is
                // 1000.
                newSize = baseFont.SizeInPoints;
                if (GetFlag(UseFlags.SizeFactor))
                {
                    newSize *= _sizeFactor;
                }
                if (GetFlag(UseFlags.SizeDelta))
                {
                    newSize += _sizeDelta;
                }
                
                // Without explicit bounds the size is held to 0.1..1000, the same range the size
                // setters accept.
                if (GetFlag(UseFlags.MinSize))
                {
                    if (newSize < _minSize) newSize = _minSize;
                }
                else
                {
                    if (newSize < 0.1F) newSize = 0.1F;
                }
                if (GetFlag(UseFlags.MaxSize))
                {
                    if (newSize > _maxSize) newSize = _maxSize;
                }
                else
                {
                    if (newSize > 1000) newSize = 1000;
                }
            }

            // adjust font style
            FontStyle newStyle = baseFont.Style;
            // For each flagged style bit, the base font's bit is cleared and replaced by ours;
            // unflagged bits keep the base font's style.
            if (GetFlag(UseFlags.Bold))
            {
                newStyle &= ~FontStyle.Bold;
                newStyle |= _style & FontStyle.Bold;
            }
            if (GetFlag(UseFlags.Italic))
            {
                newStyle &= ~FontStyle.Italic;
                newStyle |= _style & FontStyle.Italic;
            }
            if (GetFlag(UseFlags.Strikeout))
            {
                newStyle &= ~FontStyle.Strikeout;
                newStyle |= _style & FontStyle.Strikeout;
            }
            if (GetFlag(UseFlags.Underline))
            {
                newStyle &= ~FontStyle.Underline;
                newStyle |= _style & FontStyle.Underline;
            }
            // Falls back to a style the family supports, since requesting an unsupported style
            // from the Font constructor can fail.
            if (!newFamily.IsStyleAvailable(newStyle))
            {
                newStyle = GetAvailableStyle(newFamily, newStyle);
            }

            // create new font
            chache = new Font(newFamily, newSize, newStyle, GraphicsUnit.Point, (byte)1, false);

            // cache the result and return
            if (_lastBaseFont != null)
            {
                // Later base fonts go into the dictionary; the first one fills the fast-path pair
                // below.
                _fontCache.Add(baseFont, chache);
            }
            else
            {
                _lastBaseFont = baseFont;
                _lastBaseResult = chache;
            }
           
            return chache;
        }
        #endregion

        #region helpers:
        /// <summary>
        /// Restores defaults, drops both caches and notifies, but only when some property had been
        /// set; an untouched delta stays silent.
        /// </summary>
        public void Reset()
        {
            if (_useFlags != UseFlags.None)
            {
                ClearFontCache();
                _fontCache = null;
                _useFlags   = UseFlags.None;
                _specificFont = null;
                _familyName = string.Empty;
                _style      = FontStyle.Regular;
                _size       = 9.0f;
                _minSize    = Single.NaN;
                _maxSize    = Single.NaN;
                _sizeFactor = 1.0f;
                _sizeDelta  = 0.0f;
                _ribbonStyle.NotifyStyleChanged();
            }
        }

        private void SetFlag(UseFlags flag, bool value)
        {
            if (value)
            {
                _useFlags |= flag;
            }
            else
            {
                _useFlags &= ~flag;
            }
        }

        /// <summary>
        /// True only when all bits of the given flag are set.
        /// </summary>
        private bool GetFlag(UseFlags flag)
        {
            return ((_useFlags & flag) == flag);
        }

        private void ClearFontCache()
        {
            if (_fontCache != null)
            {
                _fontCache.Clear();
            }
            _lastBaseFont = null;
            _lastBaseResult = null;
        }

        private void NotifyChanged()
        {
            // Any property change invalidates every derived font, so both cache levels are emptied
            // before listeners are notified.
            ClearFontCache();
            _ribbonStyle.NotifyStyleChanged();
        }

        /// <summary>
        /// Keeps underline and strikeout and tries, in order, plain, italic, bold, bold italic; if
        /// none work, drops those decorations and tries regular, italic, bold and bold italic
        /// again. For example, a family offering only italic, asked for bold, ends at italic.
        /// </summary>
        private static FontStyle GetAvailableStyle(FontFamily ff, FontStyle fs)
        {
            fs &= ~(FontStyle.Bold | FontStyle.Italic);
            if (!ff.IsStyleAvailable(fs))
            {
                fs |= FontStyle.Italic;
                if (!ff.IsStyleAvailable(fs))
                {
                    fs &= ~FontStyle.Italic;
                    fs |= FontStyle.Bold;
                    if (!ff.IsStyleAvailable(fs))
                    {
                        fs |= FontStyle.Italic;
                        if (!ff.IsStyleAvailable(fs))
                        {
                            // From here on the decorations are dropped, so only the bare weight
                            // and slant variants are tried.
                            fs = FontStyle.Regular;
                            if (!ff.IsStyleAvailable(fs))
                            {
                                fs = FontStyle.Italic;
                                if (!ff.IsStyleAvailable(fs))
                                {
                                    fs = FontStyle.Bold;
                                    if (!ff.IsStyleAvailable(fs))
                                    {
                                        // Last resort: bold italic is returned without checking
                                        // whether the family offers it.
                                        fs |= FontStyle.Italic;    
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return fs;
        }
        #endregion
    }
    #endregion

    #region StyleGlyphSet:
    /// <summary>
    /// Named collection of image glyphs, with offset scan lines for colored bitmaps.
    /// </summary>
    public class StyleGlyphSet
    {
        private  static string[] _glyphNames;
        private  static int      _count;

        private RibbonStyle     _ribbonStyle;
        private Image[]         _glyphs;                 //item #0 is stub, item for StyleGlyph.Empty
        /// <summary>
        /// Marks glyph images this set owns and must dispose; a bit is true only when its image is
        /// non-null.
        /// </summary>
        private BitArray        _owns;                   //item #0 is stub, item for StyleGlyph.Empty
        /// <summary>
        /// Per glyph, cached pixels whose top byte is the alpha mask derived by PrepareScan; null
        /// means not yet prepared for the current image.
        /// </summary>
        private int[][]         _scans;                  //item #0 is stub, item for StyleGlyph.Empty
        /// <summary>
        /// Records whether the cached scan was built mirrored, so a request with the other
        /// orientation rebuilds it.
        /// </summary>
        private BitArray        _flips;                  //item #0 is stub, item for StyleGlyph.Empty
        private Size[]          _sizes;                  //item #0 is stub, item for StyleGlyph.Empty
        /// <summary>
        /// Colored glyph bitmaps keyed by a number combining glyph index, RGB color and flip; all
        /// entries are disposed when any glyph changes.
        /// </summary>
        private Dictionary<int, Image> _coloredCache = new Dictionary<int, Image>();

        static StyleGlyphSet()
        {
            _glyphNames = Enum.GetNames(typeof(StyleGlyph));
            _count      = _glyphNames.Length;
        }

        private static bool TryParseGlyphName(string glyphName, out int styleGlyphIndex)
        {
            if (!string.IsNullOrEmpty(glyphName))
            {
                for (int i = 1; i < _count; ++i)
                {
                    if (glyphName.Equals(_glyphNames[i], StringComparison.OrdinalIgnoreCase))
                    {
                        styleGlyphIndex = i;
                        return true;
                    }
                }
            }

            styleGlyphIndex = 0;
            return false;
        }

        internal StyleGlyphSet(RibbonStyle ribbonStyle)
        {
            _ribbonStyle = ribbonStyle;
            _glyphs      = new Image[_count];
            _owns        = new BitArray(_count, false);
            _scans       = new int[_count][];
            _flips       = new BitArray(_count, false);
            _sizes       = new Size[_count];
        }

        /// <summary>
        /// Gets the image of the given style glyph.
        /// </summary>
        public System.Drawing.Image this[StyleGlyph styleGlyph]
        {
            get
            {
                return _glyphs[(int)styleGlyph];
            }
        }

        /// <summary>
        /// Updates a <paramref name="styleGlyph"/> with a new <paramref name="img"/> and ownership flag <paramref name="owns"/>.
        /// </summary>
        public void Update(StyleGlyph styleGlyph, System.Drawing.Image img, bool owns)
        {
            // Slot 0 is ignored; ownership is updated even when the same image is passed again.
            int styleGlyphIndex = (int)styleGlyph;
            if (styleGlyphIndex > 0)
            {
                Image oldImg = _glyphs[styleGlyphIndex];
                bool oldOwns = _owns[styleGlyphIndex];
                // Ownership is never recorded for null, which lets Clear dispose owned images
                // without a null check.
                _owns[styleGlyphIndex] = (owns && img != null);
                if ((object)oldImg != (object)img)
                {
                    _glyphs[styleGlyphIndex] = img;
                    // The whole colored cache is dropped, not just this glyph's entries, since
                    // keys are not grouped by glyph.
                    if (_coloredCache.Count > 0) ClearColoredCache();
                    _scans[styleGlyphIndex] = null;
                    // The old image is disposed only if the set owned it; caller-owned images are
                    // left alone.
                    if (oldOwns)
                    {
                        oldImg.Dispose();
                    }
                    _ribbonStyle.NotifyStyleChanged();
                }
            }
        }

        /// <summary>
        /// Convenience overload without right-to-left mirroring.
        /// </summary>
        public Image GetColored(StyleGlyph styleGlyph, Color foreColor) => GetColored(styleGlyph, foreColor, false);

        public Image GetColored(StyleGlyph styleGlyph, Color foreColor, bool flipRtl)
        {
            int index = (int)styleGlyph;
            // Alpha is stripped; only RGB matters because PrepareScan supplies the alpha. Example:
            // glyph index 3 with pure red gives key 0x03FF0000.
            int colArgb = foreColor.ToArgb() & 0xFFFFFF;
            int serial = (index << 24) | colArgb;
            if (flipRtl)
            {
                // Negating the key separates mirrored from unmirrored variants of the same glyph
                // and color.
                serial = -serial;
            }
            Image result;

            if (!_coloredCache.TryGetValue(serial, out result))
            {
                result = _glyphs[index];
                if (result != null)
                {
                    int[] scan = _scans[index];
                    // The scan is rebuilt when missing or prepared with the other orientation, so
                    // alternating flip requests rebuild it each time they switch, while finished
                    // bitmaps stay cached.
                    if (scan == null || _flips[index] != flipRtl)
                    {
                        // Glyph dimensions pass through Util.Scale, and the scaled size is stored
                        // for GenerateColoredGlyph and GetSize.
                        int w = Util.Scale(result.Width);
                        int h = Util.Scale(result.Height);
                        _sizes[index] = new Size(w, h);
                        scan = PrepareScan(result, w, h, flipRtl);
                        _scans[index] = scan;
                        _flips[index] = flipRtl;
                    }
                    // A glyph with no image returns null and nothing is cached, so later calls
                    // check again.
                    result = GenerateColoredGlyph(scan, colArgb, _sizes[index]);
                    _coloredCache.Add(serial, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the stored scaled size once a scan exists, otherwise scales the raw image size
        /// through Util.SizeScale; Size.Empty when there is no image.
        /// </summary>
        public System.Drawing.Size GetSize(StyleGlyph styleGlyph)
        {
            int index = (int)styleGlyph;
            if (_scans[index] != null)
            {
                return _sizes[index];
            }
            else
            {
                Image glyph = _glyphs[index];
                if (glyph != null)
                {
                    return Util.SizeScale(glyph.Width, glyph.Height);
                }
            }
            return Size.Empty;
        }

        /// <summary>
        /// Disposes colored bitmaps and owned images and resets ownership, without raising
        /// NotifyStyleChanged; sizes and flip bits stay but are rewritten when scans rebuild.
        /// </summary>
        internal void Clear()
        {
            if (_coloredCache.Count > 0)
            {
                ClearColoredCache();
            }
            for (int i = 1 ; i < _count ; ++i)
            {
                _scans[i] = null;
                Image glyph = _glyphs[i];
                _glyphs[i] = null;
                // A set ownership bit implies a non-null image, so no null check is needed before
                // Dispose.
                if (_owns[i])
                {
                    glyph.Dispose();
                }
            }
            _owns.SetAll(false);
        }

        /// <summary>
        /// Every cached colored bitmap was created by GenerateColoredGlyph and belongs to this set,
        /// so all are disposed.
        /// </summary>
        private void ClearColoredCache()
        {
            foreach (System.Collections.Generic.KeyValuePair<int, Image> item in _coloredCache)
            {
                if (item.Value != null)
                {
                    item.Value.Dispose();
                }
            }
            _coloredCache.Clear();
        }

        /// <summary>
        /// Draws the image at the scaled size into a 32-bit ARGB bitmap, optionally mirrors it
        /// horizontally, copies the pixels out, and turns each pixel into a mask whose top byte
        /// becomes the alpha of the colored glyph.
        /// </summary>
        private static int[] PrepareScan(Image srcImage, int w, int h, bool flip)
        {
            int cnt = w*h;

            int[] scan = new int[cnt];
            Bitmap bag = new Bitmap(w, h, PixelFormat.Format32bppArgb);

            using (Graphics g = Graphics.FromImage(bag))
            {
                // Drawing at w by h performs the scaling, so the copied pixel count matches w*h.
                g.DrawImage(srcImage, 0, 0, w, h);
            }

            if (flip)
            {
                bag.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }

            BitmapData bagData = bag.LockBits(new Rectangle(0,0,w,h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // Copying w*h ints straight from Scan0 assumes rows carry no padding, which holds for
            // 32-bit pixels whose stride is exactly 4*w.
            System.Runtime.InteropServices.Marshal.Copy(bagData.Scan0, scan, 0, cnt);
            bag.UnlockBits(bagData);

            bag.Dispose();
            for (int i = 0 ; i < cnt ; ++i)
            {
                // Inverting and shifting left 8 moves the inverted red channel into the alpha
                // byte: 0xFF404040 becomes 0x00BFBFBF, then 0xBFBFBF00, so alpha 0xBF; darker red
                // means more opaque.
                scan[i] = ~scan[i] << 8;
            }
            return scan;
        }

        /// <summary>
        /// Builds a bitmap whose alpha comes from the scan mask and whose RGB is the requested
        /// color; the scan array is rewritten in place.
        /// </summary>
        private static Image GenerateColoredGlyph(int[] scan, int col, Size sz)
        {
            int cnt = sz.Width * sz.Height;
            for(int i = 0 ; i < cnt ; ++i)
            {
                // Rewriting the shared scan is harmless because the mask byte is kept and the low
                // 24 bits are always replaced: mask 0xBFBFBF00 with blue 0x0000FF gives
                // 0xBF0000FF.
                scan[i] = (scan[i] & unchecked((int)0xFF000000)) | col;
            }

            Bitmap bag = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
            BitmapData bagData = bag.LockBits(new Rectangle(0,0,sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            System.Runtime.InteropServices.Marshal.Copy(scan, 0, bagData.Scan0, cnt);
            bag.UnlockBits(bagData);

            // The caller caches this bitmap, and ClearColoredCache disposes it later.
            return bag;
        }
    }
    #endregion
}
