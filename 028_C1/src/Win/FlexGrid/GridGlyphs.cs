/*
 * Resolves the icon for each grid glyph and turns it into cached, style-aware renderers that
 * supply images and sizes. An icon comes first from the per-instance custom table, then from the
 * static theme table, then from the static shared table. The shared table is filled on demand from
 * the IconTemplate property whose name matches the glyph. Renderers are cached per glyph and per
 * style key: setting a glyph drops its renderers, a style change updates the matching ones, and a
 * DPI change is pushed into all of them. The constructor subscribes to the style context's
 * StyleChanged event and Dispose unsubscribes, so the handler is released only when Dispose runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.FlexGrid.Util;
using C1.Framework;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a collection of glyphs that are used in the <see cref="C1FlexGrid"/> control.
    /// Indexes are defined in GlyphID.
    /// </summary>
    public partial class GridGlyphs : IDisposable
    {
        /// <summary>
        /// Baseline DPI, used whenever no view is attached.
        /// </summary>
        private const int DefaultDpi = 96;
        private GridModel _gridModel;
        private static Hashtable _sharedThemeGlyphs;
        /// <summary>
        /// Per-instance overrides set through the indexer; this stays null until the first non-null
        /// icon is set.
        /// </summary>
        private Hashtable _customGlyphs;
        private bool _disposed = false;
        /// <summary>
        /// Lock taken while building or resetting the shared tables and their entries.
        /// </summary>
        private object _thisLock = new object();

        /// <summary>
        /// Last DPI pushed into the cached renderers; DeviceDpi compares it with the view's current
        /// DPI.
        /// </summary>
        private int _deviceDpi = DefaultDpi;
        /// <summary>
        /// Renderer cache keyed by glyph, then by the style key from GetStyleID; SetGlyph removes a
        /// glyph's entries so they are rebuilt from the new icon.
        /// </summary>
        private Dictionary<GlyphEnum, Dictionary<Point, IconRenderer>> _glyphCache = new Dictionary<GlyphEnum, Dictionary<Point, IconRenderer>>();

        internal GridGlyphs(GridModel gridModel)
        {
            _gridModel = gridModel;
            // The null-conditional chain skips the subscription when there is no model or no style
            // context; Dispose checks the same chain before unsubscribing.
            if (gridModel?._styles?._styleCtx != null)
            {
                gridModel._styles._styleCtx.StyleChanged += StyleContext_StyleChanged;
            }
        }

        /// <summary>
        /// Gets or sets an icon for a specified glyph.
        /// </summary>
        /// <param name="glyph">The glyph to apply the icon to.</param>
        /// <returns>An icon.</returns>
        public C1Icon this[GlyphEnum glyph]
        {
            get { return GetGlyph(glyph); }
            set { SetGlyph(glyph, value); }
        }

        /// <summary>
        /// Tries three sources in order, so a custom icon wins over theme and shared icons; null
        /// from all three means no icon is defined for the glyph.
        /// </summary>
        private C1Icon GetGlyph(GlyphEnum glyph)
        {
            var result = GetCustomGlyph(glyph);
            if (result != null)
            {
                return result;
            }
            result = GetSharedThemeGlyph(glyph);
            if (result != null)
            {
                return result;
            }
            return GetSharedGlyph(glyph);
        }

        internal C1Icon GetCustomGlyph(GlyphEnum glyph)
        {
            var tbl = _customGlyphs;
            if (tbl == null)
                return null;
            if (!tbl.Contains(glyph))
                return null;
            return tbl[glyph] as C1Icon;
        }

        private C1Icon GetSharedThemeGlyph(GlyphEnum glyph)
        {
            BuildSharedThemeGlyphsIfNeeded();
            var gt = _sharedThemeGlyphs;
            if (gt == null)
                return null;
            if (!gt.Contains(glyph))
                return null;
            return gt[glyph] as C1Icon;
        }

        /// <summary>
        /// Creates the static theme table at most once; the re-check inside the lock keeps two
        /// callers that both saw null from creating two tables. With no view attached, nothing is
        /// created and the table stays null.
        /// </summary>
        private void BuildSharedThemeGlyphsIfNeeded()
        {
            if (_gridModel?.View == null)
                return;
            if (_sharedThemeGlyphs != null)
                return;
            lock (_thisLock)
            {
                if (_sharedThemeGlyphs != null)
                    return;
                _sharedThemeGlyphs = new Hashtable();
                if (!Application.RenderWithVisualStyles)
                    return;
            }
        }

        /// <summary>
        /// Reads without the lock first, and on a miss re-checks under the lock, builds the icon
        /// from its template and stores it. A glyph with no template is stored as null; a null
        /// entry fails the fast path, so each later call repeats the template lookup.
        /// </summary>
        private C1Icon GetSharedGlyph(GlyphEnum glyph)
        {
            C1Icon result = null;
            var tbl = _sharedGlyphs;
            if (tbl != null && tbl.Contains(glyph))
            {
                result = tbl[glyph] as C1Icon;
                if (result != null)
                    return result;
            }
            lock (_thisLock)
            {
                if (tbl != null)
                {
                    if (tbl.Contains(glyph))
                    {
                        result = tbl[glyph] as C1Icon;
                        if (result != null)
                            return result;
                    }
                    C1IconTemplate it = GetIconTemplate(glyph);
                    if (it != null)
                    {
                        result = it.CreateIcon();
                    }
                    tbl[glyph] = result;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets an icon for a specified glyph.
        /// </summary>
        /// <param name="glyph">The glyph with the icon applied.</param>
        /// <param name="img">A newly specified icon.</param>
        internal void SetGlyph(GlyphEnum glyph, C1Icon img)
        {
            // Passing null removes the override, letting GetGlyph fall back to theme or shared
            // icons; the table is not created just to remove an entry from it.
            if ((_customGlyphs == null) && (img != null))
                _customGlyphs = new Hashtable();
            var of = _customGlyphs;
            if (img != null)
                of[glyph] = img;
            else
                if (of != null && of.Contains(glyph))
                    of.Remove(glyph);
            // Dropping the cached renderers makes GetIconRenderer build new ones from the new
            // icon, and NotifyViews then tells the grid's views that the grid changed.
            _glyphCache.Remove(glyph);
            _gridModel?.NotifyViews(GridChangedTypeEnum.GridChanged);
        }

        /// <summary>
        /// Resets the static theme table so the next lookup rebuilds it; because the table is
        /// static, this affects every GridGlyphs instance.
        /// </summary>
        internal void UpdateGlyphs()
        {
            lock (_thisLock)
            {
                _sharedThemeGlyphs = null;
            }
        }

        #region ** IDisposable

        /// <summary>
        /// Releases all resources used by this <see cref="GridGlyphs"/> class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by this <see cref="GridGlyphs"/> class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against a second call; only the disposing path unsubscribes from
            // StyleChanged.
            if (_disposed) return;
            if (disposing)
            {
                if (_gridModel?._styles?._styleCtx != null)
                {
                    _gridModel._styles._styleCtx.StyleChanged -= StyleContext_StyleChanged;
                }
            }

            _disposed = true;
        }

        #endregion

        /// <summary>
        /// Getter with side effects: with no view it resets the stored value to 96. When the view's
        /// DPI differs from the stored value, it stores the new value and writes it into every
        /// cached renderer of every glyph and style. It is read only when GetIconRenderer creates a
        /// renderer, so that is when existing renderers pick up a new DPI.
        /// </summary>
        private int DeviceDpi
        {
            get
            {
                var view = _gridModel?.View;
                if (view == null)
                {
                    _deviceDpi = DefaultDpi;
                    return _deviceDpi;
                }

                var dpi = view.DeviceDpi;

                if (_deviceDpi != dpi)
                {
                    _deviceDpi = dpi;
                    foreach (var kvp in _glyphCache)
                    {
                        foreach (var highers in kvp.Value)
                        {
                            highers.Value.DeviceDpi = _deviceDpi;
                        }
                    }
                }

                return _deviceDpi;
            }
        }

        /// <summary>
        /// Returns null when GetIconRenderer gives no renderer, as it does for a null style.
        /// </summary>
        public System.Drawing.Image GetIconImage(GlyphEnum glyph, CellStyle cs)
        {
            var renderer = GetIconRenderer(glyph, cs);
            if (renderer == null)
                return null;

            return renderer.GetImage();
        }

        /// <summary>
        /// Returns an empty size, so width and height 0, when there is no renderer; otherwise
        /// returns the renderer's DPI-scaled size.
        /// </summary>
        internal System.Drawing.Size GetIconSize(GlyphEnum glyph, CellStyle cs)
        {
            var renderer = GetIconRenderer(glyph, cs);
            if (renderer == null)
                return System.Drawing.Size.Empty;

            return renderer.ScaledSize;
        }

        internal int GetIconWidth(GlyphEnum glyph, CellStyle cs)
        {
            return GetIconSize(glyph, cs).Width;
        }

        internal int GetIconHeight(GlyphEnum glyph, CellStyle cs)
        {
            return GetIconSize(glyph, cs).Height;
        }

        /// <summary>
        /// Rebuilds the style key of the changed style, then updates the renderer cached under that
        /// key for each glyph with the new color and font; renderers under other keys are left
        /// unchanged.
        /// </summary>
        private void StyleContext_StyleChanged(object sender, StyleEventArgs e)
        {
            var cs = new CellStyle(e.style);
            var styleID = GetStyleID(cs);

            foreach (var ht in _glyphCache.Values)
            {
                IconRenderer ir = null;
                if (ht.TryGetValue(styleID, out ir))
                {
                    SetIconRendererProperties(ir, cs);
                }
            }
        }

        /// <summary>
        /// Two-level lookup: the glyph's dictionary, then the style key. On a miss at either level,
        /// a renderer is created from the icon resolved by the indexer at the current DPI, styled
        /// from cs and cached, so later calls with an equal key reuse it.
        /// </summary>
        private IconRenderer GetIconRenderer(GlyphEnum glyph, CellStyle cs)
        {
            Dictionary<GlyphEnum, Dictionary<Point, IconRenderer>> dict = _glyphCache;
            Dictionary<Point, IconRenderer> ht = null;
            var styleID = Point.Empty;
            IconRenderer ir = null;

            // Without a style, no style ID can be computed, so no renderer is found or created.
            if (cs == null)
            {
                return null;
            }

            if (dict.TryGetValue(glyph, out ht))
            {
                // search an Iconrenderer with given cellstyle from render cache
                styleID = GetStyleID(cs);
                if (ht.TryGetValue(styleID, out ir))
                {
                    return ir;
                }
                else
                {
                    // when match none then add new one and return

                    ir = IconRenderer.CreateRenderer(this[glyph], DeviceDpi);
                    SetIconRendererProperties(ir, cs);

                    // add to hash table
                    ht.Add(styleID, ir);
                    return ir;
                }
            }
            else
            {
                // when match none for glyph hashtable then
                // add to hash table
                styleID = GetStyleID(cs);
                ir = IconRenderer.CreateRenderer(this[glyph], DeviceDpi);
                SetIconRendererProperties(ir, cs);

                // create hashtable
                ht = new Dictionary<Point, IconRenderer>();
                ht.Add(styleID, ir);

                // add to GlyphToHashtable
                dict.Add(glyph, ht);

                return ir;
            }
        }

        /// <summary>
        /// The key is a pair of hash codes: X from the style itself and Y from its parent, or from
        /// the style again when it has no parent. For example, a parentless style whose hash is 42
        /// gives (42, 42).
        /// </summary>
        private static Point GetStyleID(CellStyle cs)
        {
            var style = cs.Style;
            var p = style.GetParent();
            var candidate = p != null ? p : style;
            return new Point(style.GetHashCode(), candidate.GetHashCode());
        }

        /// <summary>
        /// Every renderer takes the style's fore color. Font renderers also take its font and text
        /// format flags, composite renderers pass the style down to each child recursively, and
        /// other renderer types get the color only.
        /// </summary>
        private void SetIconRendererProperties(IconRenderer iconRenderer, CellStyle cs)
        {
            if (iconRenderer == null || cs == null)
            {
                return;
            }

            iconRenderer.Color = cs.ForeColor;

            var fontIconRenderer = iconRenderer as FontIconRenderer;
            if (fontIconRenderer != null)
            {
                fontIconRenderer.Font = cs.Font;
                fontIconRenderer.TextFormatFlags =
                    RenderUtils.GetTextFormatFlags(cs.Style, null, fontIconRenderer.Text, false);
                return;
            }

            var compRenderer = iconRenderer as CompositeIconRenderer;
            if (compRenderer == null)
                return;

            foreach (var ir in compRenderer.IconRenderers)
            {
                SetIconRendererProperties(ir, cs);
            }
        }

        /// <summary>
        /// Uses reflection to read the static IconTemplate property with the same name as the
        /// glyph, so glyph X reads IconTemplate.X. A name with no such property, or a value that is
        /// not a C1IconTemplate, yields null.
        /// </summary>
        private C1IconTemplate GetIconTemplate(GlyphEnum glyph)
        {
            // GlyphEnum and IconTemplate are same...
            PropertyInfo iconTemplateProperty = typeof(IconTemplate).GetProperty(glyph.ToString());

            if (iconTemplateProperty == null)
                return null;

            return iconTemplateProperty.GetValue(null, null) as C1IconTemplate;
        }
    }
}
