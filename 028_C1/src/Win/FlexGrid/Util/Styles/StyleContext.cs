using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Util.Styles
{
    /// <summary>
    /// Provides rendering of custom styles.
    /// </summary>
    /// <remarks>
    /// This class maintains a collection of custom styles. It means that you can
    /// select any node (style) from collection and ask this object to draw it with
    /// a specified content.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StyleContext: IDisposable
    {
        #region Constants

        internal static SolidBrush _shadowBrush = new SolidBrush(Color.FromArgb(90, Color.Black));
        internal static SolidBrush _lightBrush  = new SolidBrush(Color.FromArgb(90, Color.White));

        #endregion

        #region Private data

        bool _disposed;
        internal Style _baseStyle;
        internal Hashtable _styles;
        internal StringFormat _format;
        bool _rtl;
        internal bool _useTextRenderer;
        internal Brush _skipBrush;
        private Font _defaultFont = Control.DefaultFont;
        private static Random _rnd = new Random();
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StyleContext"/> class.
        /// </summary>
        public StyleContext()
        {
            Init(StringFormat.GenericDefault);
        }

        /// <summary>
        /// Releases the unmanaged resources used and performs other cleanup operations before the
        /// <see cref="StyleContext"/> is reclaimed by garbage collection.
        /// </summary>
        ~StyleContext()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose of resources held by this instance.
            Dispose(true);

            // Suppress finalization of this disposed instance.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of resources held by this instance.
        /// </summary>
        /// <param name="disposing">
        /// Flag indicating whether the Dispose method was explicitly
        /// called or is being called by the finalizer(true if).
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Guard against repeated calls.
            if (_disposed)
                return;

            if (disposing)
            {

                // Cleanup managed resources.
                if (_format != null)
                    _format.Dispose();
            }

            // Mark this instance as disposed.
            _disposed = true;
        }
        #endregion

        #region Object model
        internal StyleContext(StringFormat fmt)
        {
            Init(fmt);
        }

        internal void Init(StringFormat fmt)
        {
            _format = new StringFormat(fmt);
            _format.SetTabStops(0, new float[] { 40, 40, 40, 40, 40, 40, 40, 40 });
            _styles = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            _baseStyle = new Style(this, "Base", null);
            SetBaseAttributes();
        }
        #endregion

        #region Public interface

        #region Useful properties

        internal bool UseTextRenderer
        {
            get { return _useTextRenderer; }
            set
            {
                if (value != _useTextRenderer)
                {
                    _useTextRenderer = value;
                    NotifyChange(null);
                }
            }
        }

        internal void SetSkipBrush(Brush brush)
        {
            _skipBrush = brush;
        }

        internal Brush GetSkipBrush()
        {
            return _skipBrush;
        }

        // Sets default values for style attributes.
        internal void SetBaseAttributes()
        {
            Hashtable atts = _baseStyle._atts;

            atts["BackColor"] = SystemBrushes.Window;
            atts["ForeColor"] = SystemBrushes.WindowText;
            atts["SearchBackColor"] = Brushes.Yellow;
            atts["Opaque"] = true;
            atts["Trimming"] = StringTrimming.None;
            atts["Wrap"] = true;
            atts["Margins"] = new Margins(0, 0, 0, 0);
            atts["Padding"] = new Margins(0, 0, 0, 0);
            atts["Border"] = new Border();
            atts["AlignHorz"] = AlignHorzEnum.General;
            atts["AlignVert"] = AlignVertEnum.Top;
            atts["TextEffect"] = TextEffectEnum.Flat;
            atts["AlignImage"] = AlignImageEnum.LeftCenter;
            atts["Spacing"] = 2;
            atts["Display"] = DisplayEnum.Stack;
            atts["Direction"] = TextDirEnum.Normal;
            atts["BackImage"] = null;
            atts["BackImageLayout"] = AlignImageEnum.Hide;
        }
        #endregion

        internal Font DefaultFont
        {
            get { return _defaultFont; }
            set { _defaultFont = value; }
        }

        /// <summary>
        /// Occurs when style collection is changed.
        /// </summary>
        internal event StyleEventHandler StyleChanged;

        internal void OnStyleChanged(StyleEventArgs e)
        {
            if (StyleChanged != null)
                StyleChanged(this, e);
        }

        internal void NotifyChange(Style s)
        {
            StyleEventArgs e = new StyleEventArgs(s);
            OnStyleChanged(e);
        }

        #region Styles collection

        internal Style AddStyle(string name, Style parent)
        {
            if (name == null) name = CreateUniqueStyleName();
            Style s = new Style(this, name, parent);
            _styles.Add(name, s);
            return s;
        }

        internal Style AddStyle(string name, string parent)
        {
            return AddStyle(name, GetStyle(parent));
        }

        internal Style AddStyle(string name)
        {
            return AddStyle(name, (Style)null);
        }

        /// <summary>
        /// Adds a new <see cref="C1.Win.FlexGrid.CellStyle"/> as child of base style to cell styles collection.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// <para>A style name will be auto-generated by system. You can modify name of a generated style.</para>
        /// </remarks>
        public Style AddStyle()
        {
            return AddStyle(null, (Style)null);
        }

        // remove style and change style's children to point to its parent
        /// <summary>
        /// Removes the style with given name from the style contexts.
        /// </summary>
        /// <param name="name">Name of style to remove.</param>
        public void RemoveStyle(string name)
        {
            RemoveStyle(GetStyle(name));
        }

        /// <summary>
        /// Removes the given style from the style contexts. 
        /// </summary>
        /// <param name="s">Style to remove.</param>
        public void RemoveStyle(Style s)
        {
            Style ps = s.GetParent();

            // Scan to find all style's children and update them to use current parent
            IEnumerator e = GetStyles().GetEnumerator();
            while (e.MoveNext())
            {
                Style cs = (Style)e.Current;
                if (cs.GetParent() == s)
                {
                    cs.SetParent(ps);
                }
            }
            _styles.Remove(s.GetName());
            NotifyChange(null);
        }

        // change name of a style. Return true if successful
        internal bool RenameStyle(Style s, string newName)
        {
            // check whether newName is used already
            Style exist_s = (Style)_styles[newName];
            if (exist_s != null && exist_s != s) return false;

            _styles.Remove(s.GetName());
            s._name = newName;
            _styles.Add(newName, s); // associate it with new name
            return true;
        }

        // clear all styles
        internal void Clear()
        {
            _styles.Clear();
            NotifyChange(null);
        }

        // get number of styles
        internal int Count()
        {
            return _styles.Count;
        }

        // get base style
        internal Style GetBaseStyle()
        {
            return _baseStyle;
        }

        internal Style GetStyle(string name)
        {
            if ((Style)_styles[name] == null)
                throw new ArgumentException(RuntimeStrings.Errors.StyleNotDefined, name);

            return (Style)_styles[name];
        }

        internal bool HasStyle(string name)
        {
            return _styles.Contains(name);
        }

        internal ICollection GetStyles()
        {
            return _styles.Values;
        }

        #endregion
        #endregion

        #region Rendering

        internal bool Rtl
        {
            get { return _rtl; }
            set { _rtl = value; }
        }

        internal void Render(
                        Style s,            // Style to draw
                        Graphics g,         // Surface to draw in
                        Rectangle r,        // Rect to draw in.
                        string str,         // String to draw
                        string search,      // Search string
                        int startSearchIndex, //Index of first occurrence of the search string
                        Image  img,          // Image,
                        RenderFlags flags,   // Render flags
                        Sparkline sparkline,
                        bool drawTopEdge = false   // Whether to definitely draw top edge (if the borders are not set as visible)
                        )
        {
            // Fill background
            if ((flags & RenderFlags.Background) != 0 && (bool)s.GetAttribute("Opaque"))
            {
                Brush brush = (Brush)s.GetAttribute("BackColor");
                if (brush != _skipBrush)
                {
                    g.FillRectangle(brush, r);
                }
            }

            // Adjust rectangle and draw border
            Margins m = (Margins)s.GetAttribute("Margins");
            r = StyleContext.InnerRect(r, m, Rtl);

            // Render border
            Border border = (Border)s.GetAttribute("Border");
            if ((flags & RenderFlags.Border) != 0)
            {
                border.Render(g, r, Rtl, drawTopEdge);
            }

            // Adjust to inside border
            r = border.InnerRect(r, Rtl);

            if ((flags & RenderFlags.Background) != 0 || s.DrawBackImage)
            {
                // Draw background image if required
                var layout = (AlignImageEnum)s.GetAttribute("BackImageLayout");
                if (layout != AlignImageEnum.Hide)
                {
                    Image bmp = (Image)s.GetAttribute("BackImage");
                    if (bmp != null && (bmp.Width > 1 || bmp.Height > 1))
                    {
                        RenderUtils.RenderImage(s, g, r, bmp, layout, Rtl);
                    }
                }

                s.DrawBackImage = false;
            }

            // Draw content
            if ((flags & RenderFlags.Content) != 0)
            {
                m = (Margins)s.GetAttribute("Padding");
                r = StyleContext.InnerRect(r, m, Rtl);

                if (sparkline == null)
                {
                    RenderContent(s, g, r, str, search, startSearchIndex, img);
                }
                else
                {
                    sparkline.Render(g, r);
                }
            }
        }

        #endregion

        #region Measuring
#if DOCS
        /// <summary>
        /// Returns a width of style rectangle of this style. 
        /// </summary>
        /// <param name="s">Style to draw</param>
        /// <param name="g">Surface to draw in</param>
        /// <param name="forceGDIP">Force use GDI plus for rendering</param>
        /// <param name="str">String to draw</param>
        /// <param name="img">Image to draw</param>
        /// <returns>Width of the style rectangle</returns>
#endif
        internal int GetWidth(Style s, Graphics g, bool forceGDIP, string str, Image img)
        {
            Rectangle r = Rectangle.Empty;

            // Adjust rectangle and consider margins and border.
            r = GetContentRectangle(s, r);

            Margins m = (Margins)s.GetAttribute("Padding");
            r = StyleContext.InnerRect(r, m, Rtl);

            int wid = -r.Width;

            DisplayEnum display = (DisplayEnum)s.GetAttribute("Display");
            switch (display)
            {
                case DisplayEnum.None:
                    str = null;
                    img = null;
                    break;

                case DisplayEnum.ImageOnly:
                    str = null;
                    break;

                case DisplayEnum.TextOnly:
                    img = null;
                    break;

            }

            int sw = (TextDirEnum)s.GetAttribute("Direction") == TextDirEnum.Normal ?
                GetStringWidth(s, g, forceGDIP, str) :
                GetStringHeight(s, g, str);

            wid += sw;

            if (img != null)
            {
                AlignImageEnum align = (AlignImageEnum)s.GetAttribute("AlignImage");

                if (display == DisplayEnum.Stack &&
                    (RenderUtils.ImageOnLeft(align, Rtl) || RenderUtils.ImageOnRight(align, Rtl)))
                {
                    wid += img.Width + (int)s.GetAttribute("Spacing");
                }
                else
                if (img.Width > sw)
                {
                    wid += img.Width - sw;
                }
            }

            return wid;
        }

#if DOCS
        /// <summary>
        /// Returns a height of style rectangle of this style.
        /// </summary>
        /// <param name="s">Style to draw</param>
        /// <param name="g">Surface to draw in</param>
        /// <param name="wid">Width of the style rectangle</param>
        /// <param name="str">String to draw</param>
        /// <param name="img">Image to draw</param>
        /// <returns>Height of the style rectangle</returns>
#endif
        internal int GetHeight(Style s, Graphics g, int wid, string str, Image img)
        {
            int symRight;
            return GetHeight(s, g, wid, str, img, false, out symRight);
        }

        internal int GetHeight(Style s, Graphics g, int wid, string str, Image img, bool measureSymbol, out int symbolRight)
        {
            symbolRight = 0;
            Rectangle r = new Rectangle(0, 0, wid, 0);

            // Adjust rectangle and consider margins and border.
            r = GetContentRectangle(s, r);

            Margins m = (Margins)s.GetAttribute("Padding");
            r = StyleContext.InnerRect(r, m, Rtl);

            int ht = -r.Height;

            wid = r.Width;

            DisplayEnum display = (DisplayEnum)s.GetAttribute("Display");
            switch (display)
            {
                case DisplayEnum.ImageOnly:
                    str = null;
                    break;

                case DisplayEnum.TextOnly:
                    img = null;
                    break;

                case DisplayEnum.None:
                    img = null;
                    str = null;
                    break;
            }

            int iht = 0;
            int space = (int)s.GetAttribute("Spacing");
            AlignImageEnum ai = (AlignImageEnum)s.GetAttribute("AlignImage");

            if (img != null)
            {
                iht = img.Height;

                if (display == DisplayEnum.Stack &&
                    (RenderUtils.ImageOnLeft(ai, Rtl) || RenderUtils.ImageOnRight(ai, Rtl)))
                {
                    wid -= img.Width + space;
                }
            }

            int textht = (TextDirEnum)s.GetAttribute("Direction") == TextDirEnum.Normal ?
                GetStringHeight(s, g, wid, str, measureSymbol, out symbolRight) :
                GetStringWidth(s, g, false, str, measureSymbol, out symbolRight);

            if (display == DisplayEnum.Stack &&
                (RenderUtils.ImageOnTop(ai) || RenderUtils.ImageOnBottom(ai)) && iht > 0 && textht > 0)
            {
                ht += iht + space + textht;
            }
            else
            {
                ht += Math.Max(iht, textht);
            }

            return ht;
        }

        internal Rectangle GetContentRectangle(Style s, Rectangle r)
        {
            Margins m = (Margins)s.GetAttribute("Margins");
            r = StyleContext.InnerRect(r, m, Rtl);

            Border border = (Border)s.GetAttribute("Border");
            r = StyleContext.InnerRect(r, border.GetInsets(), Rtl);

            return r;
        }

        internal int GetStringWidth(Style s, Graphics g, bool forceGDIP, string str)
        {
            int symRight;
            return GetStringWidth(s, g, forceGDIP, str, false, out symRight);
        }

        internal int GetStringWidth(Style s, Graphics g, bool forceGDIP, string str, bool measureSymbol, out int symbolRight)
        {
            symbolRight = 0;
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            if (str.Length > 32000)
            {
                str = str.Substring(0, 32000);
            }

            Font f = (Font)s.GetAttribute("Font");
            TextDirEnum td = (TextDirEnum)s.GetAttribute("Direction");

            if (!forceGDIP && !measureSymbol && RenderUtils.GetUseTextRenderer(str, td, _useTextRenderer))
            {
                Size sz = TextRenderer.MeasureText(g, str, f);
                return sz.Width;
            }

            try
            {
                if (measureSymbol)
                {
                    CharacterRange[] old_ranges = new CharacterRange[] { new CharacterRange(str.Length - 1, 1) };
                    RectangleF rc = new RectangleF(0, 0, float.MaxValue, float.MaxValue);

                    UpdateStringFormat(s, str, false);
                    using (StringFormat nstrfmt = (StringFormat)_format.Clone())
                    {
                        nstrfmt.LineAlignment = StringAlignment.Near;
                        if (td != TextDirEnum.Normal)
                        {
                            nstrfmt.FormatFlags |= StringFormatFlags.DirectionVertical;
                            nstrfmt.FormatFlags &= ~StringFormatFlags.NoWrap;
                        }

                        nstrfmt.SetMeasurableCharacterRanges(old_ranges);
                        Region[] regs = g.MeasureCharacterRanges(str, f, rc, nstrfmt);
                        RectangleF bounds = regs[0].GetBounds(g);
                        symbolRight = (int)bounds.Right;
                        return (int)(bounds.Bottom) + 1;
                    }
                }
                else
                {
                    return (int)g.MeasureString(str, f).Width + 1;
                }
            }

            catch
            {
                return 2000;
            }
        }

        internal int GetStringHeight(Style s, Graphics g, string str)
        {
            return GetStringHeight(s, g, -1, str);
        }

        internal int GetStringHeight(Style s, Graphics g, int width, string str)
        {
            int symRight;
            return GetStringHeight(s, g, width, str, false, out symRight);
        }

        internal int GetStringHeight(Style s, Graphics g, int width, string str, bool measureSymbol, out int symbolRight)
        {
            symbolRight = 0;
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            if (str.Length > 32000)
            {
                str = str.Substring(0, 32000);
            }

            Font f = (Font)s.GetAttribute("Font");
            TextDirEnum td = (TextDirEnum)s.GetAttribute("Direction");
            bool widthSpecified = width > -1;

            if (!measureSymbol && RenderUtils.GetUseTextRenderer(str, td, _useTextRenderer))
            {
                if (!widthSpecified)
                {
                    Size sz = TextRenderer.MeasureText(g, str, f);
                    return sz.Height;
                }

                Size ts = new Size(width, 0);
                var fmt = GetTextFormatFlags(s, str);
                Size sz2 = TextRenderer.MeasureText(g, str, f, ts, fmt);
                return sz2.Height;
            }

            try
            {
                if (!widthSpecified)
                {
                    SizeF strSz = g.MeasureString(str, f);
                    return (int)strSz.Height + 1;
                }

                UpdateStringFormat(s, str, false);
                if (measureSymbol)
                {
                    using (StringFormat strfmt = (StringFormat)_format.Clone())
                    {
                        strfmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                        strfmt.LineAlignment = StringAlignment.Near;
                        CharacterRange[] old_ranges;
                        if ((strfmt.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
                        {
                            int lastCR = str.LastIndexOf(Environment.NewLine);
                            if (lastCR >= 0)
                            {
                                int newbegin = lastCR + Environment.NewLine.Length;
                                if (newbegin < str.Length)
                                {
                                    old_ranges = new CharacterRange[] { new CharacterRange(newbegin, 1) };
                                }
                                else
                                {
                                    old_ranges = new CharacterRange[] { new CharacterRange(str.Length - 1, 1) };
                                }
                            }
                            else
                            {
                                old_ranges = new CharacterRange[] { new CharacterRange(0, 1) };
                                // Check whether there is a line break at the begin of the string
                                str = str.TrimStart('\r');
                            }
                        }
                        else
                        {
                            if (str.Contains("\t") && strfmt.GetTabStops(out _).Length == 0)
                            {
                                throw new Exception("StringFormat did not set TabStops");
                            }
                            old_ranges = new CharacterRange[] {
                                    new CharacterRange(
                                           str.TrimEnd(new char[] { '\r', ' ' }).Length - 1, 1) };
                        }
                        RectangleF rc = new RectangleF(0, 0, width, float.MaxValue);
                        strfmt.SetMeasurableCharacterRanges(old_ranges);
                        Region[] regs = g.MeasureCharacterRanges(str, f, rc, strfmt);
                        var bounds = regs[0].GetBounds(g);
                        symbolRight = (int)bounds.Right;
                        int symH = (int)(bounds.Bottom) + 1;
                        return symH;
                    }
                }
                else
                {
                    return (int)g.MeasureString(str, f, width, _format).Height + 1;
                }
            }
            catch
            {
                return 500;
            }
        }

        internal void RenderContent(
                        Style s,            // Style to draw
                        Graphics g,         // Surface to draw in
                        Rectangle r,        // Rect to draw in.
                        string str,         // String to draw
                        string search,      // Search string
                        int startSearchIndex, // Index of first occurrence of the search string
                        Image img)          // Image,
        {
            if (r.Width <= 0 || r.Height <= 0)
            {
                return;
            }

            DisplayEnum d = (DisplayEnum)s.GetAttribute("Display");

            switch (d)
            {
                case DisplayEnum.ImageOnly:
                    str = null;
                    break;
                case DisplayEnum.TextOnly:
                    img = null;
                    break;
                case DisplayEnum.None:
                    return;
            }

            bool hasImage = img != null;
            bool hasText = (str != null) && (str.Length > 0);

            if (hasImage || hasText)
            {
                if (hasImage)
                {
                    RenderImage(s, g, r, img);
                }

                if (hasImage && hasText && d == DisplayEnum.Stack)
                {
                    // Get rect without the image - shrink rect
                    r = RenderUtils.GetTextRectangle(s, r, img, Rtl);
                }

                if (hasText)
                {
                    // Render string
                    RenderString(s, g, r, str, search, startSearchIndex);
                }
            }
        }

        internal void RenderImage(Style s, Graphics g, Rectangle r, Image img)
        {
            var align = (AlignImageEnum)s.GetAttribute("AlignImage");
            RenderUtils.RenderImage(s, g, r, img, align, Rtl);
        }

        internal void RenderString(
                        Style s,            // Style to draw
                        Graphics g,         // Surface to draw in
                        Rectangle r,        // Rect to draw in.
                        string str,         // String to draw
                        string search,      // Search string
                        int startSearchIndex) // Index of first occurrence of search string
        {
            if (str == null || str.Length == 0 || r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            if (str.Length > 32000)
            {
                str = str.Substring(0, 32000);
            }

            Font f = (Font)s.GetAttribute("Font");
            Brush foreBrush = (Brush)s.GetAttribute("ForeColor");
            Brush searchBrush = (Brush)s.GetAttribute("SearchBackColor");
            TextEffectEnum effect = (TextEffectEnum)s.GetAttribute("TextEffect");

            TextDirEnum td = (TextDirEnum)s.GetAttribute("Direction");

            if (RenderUtils.GetUseTextRenderer(str, td, _useTextRenderer))
            {
                var foreColor = ((SolidBrush)foreBrush).Color;
                var searchColor = ((SolidBrush)searchBrush).Color;

                var fmt = GetTextFormatFlags(s, str);
                int inc;
                SolidBrush clr_brush;

                if (effect != TextEffectEnum.Flat)
                {
                    // Shadow/Raised
                    inc = (effect == TextEffectEnum.Raised) ? +1 : -1;
                    clr_brush = (effect == TextEffectEnum.Raised) ? _shadowBrush : _lightBrush;

                    // offset rect and render string in brush color (i.e. shadow)
                    r.Offset(inc, inc);
                    TextRenderer.DrawText(g, str, f, r, clr_brush.Color, fmt);

                    // restore the original rectangle
                    r.Offset(-inc, -inc);
                }

                // Do actuall rendering
                using (NativeStringHandler nsh = new NativeStringHandler(g))
                {
                    nsh.DrawSearchedStringGDI(r, str, search, f, fmt, foreColor, searchColor, startSearchIndex);
                }

                return;
            }

            // Check whether we have enough space to draw this string.
            float availHeight = r.Height;
            SizeF sz1height = g.MeasureString("A", f);
            bool shortBox = availHeight <= sz1height.Height;
            UpdateStringFormat(s, str, shortBox);

            // Adjust rotation angle
            Matrix m = null;
            GraphicsState gs = null;
            ApplyRotation(g, r, td, str, out m, out gs);

            int inc2;
            SolidBrush clr_brush2;

            if (effect != TextEffectEnum.Flat)
            {
                // Shadow/Raised
                inc2 = (effect == TextEffectEnum.Raised) ? +1 : -1;
                clr_brush2 = (effect == TextEffectEnum.Raised) ? _shadowBrush : _lightBrush;

                // offset rect and render string in brush color (i.e. shadow)
                r.Offset(inc2, inc2);
                g.DrawString(str, f, clr_brush2, r, _format);

                // restore the original rectangle
                r.Offset(-inc2, -inc2);
            }

            // Do actuall rendering
            using (NativeStringHandler nsh = new NativeStringHandler(g))
            {
                nsh.DrawSearchedStringGDIPlus(r, str, search, f, _format, foreBrush, searchBrush, startSearchIndex);
            }

            if (m != null)
            {
                // Restore original state
                g.Restore(gs);
                m.Dispose();
            }

            // Restore format flags
            SetFormatFlag(StringFormatFlags.DirectionVertical, false);
            SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
        }

        private void ApplyRotation(Graphics g, Rectangle r, TextDirEnum td,
                string str, out Matrix m, out GraphicsState gs)
        {
            m = null;
            gs = null;
            if (td != TextDirEnum.Normal)
            {
                bool hasCJK = false;
                foreach (char c in str)
                {
                    if ((c >= 0x3000 && c <= 0x303F) ||
                        (c >= 0x3040 && c <= 0x309F) ||
                        (c >= 0x30A0 && c <= 0x30FF) ||
                        (c >= 0xFF00 && c <= 0xFFEF) ||
                        (c >= 0x4E00 && c <= 0x9FFF))
                    {
                        hasCJK = true;
                        break;
                    }
                }

                if (hasCJK && td == TextDirEnum.Up)
                    td = TextDirEnum.Down;

                switch (td)
                {
                    case TextDirEnum.Up:

                        SetFormatFlag(StringFormatFlags.DirectionVertical, true);
                        SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
                        gs = g.Save();

                        m = new Matrix();
                        m.RotateAt(180, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                        g.Transform = m;
                        break;

                    case TextDirEnum.Down:

                        SetFormatFlag(StringFormatFlags.DirectionVertical, true);
                        SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
                        break;
                }
            }
        }

        internal Rectangle GetImageRectangle(Style s, Rectangle r, Image img)
        {
            AlignImageEnum ai = (AlignImageEnum)s.GetAttribute("AlignImage");

            return RenderUtils.GetImageRectangle(s, r, img, ai, Rtl);
        }

        #endregion

        internal static Color ValidColor(Color clr)
        {
            if (clr.ToArgb() == 0)
            {
                return Color.Black;
            }
            else
            {
                return clr;
            }
        }

        #region Utilities

        string CreateUniqueStyleName()
        {
            string name;
            do
            {
                name = "{" + _rnd.Next().ToString("x") + "}";
            }
            while (HasStyle(name));

            return name;
        }

        TextFormatFlags GetTextFormatFlags(Style s, string str)
        {
            bool rtl = _rtl;
            return RenderUtils.GetTextFormatFlags(s, null, str, rtl);
        }

        // intialize format object for string rendering
        internal void UpdateStringFormat(Style s, string str, bool shortBox)
        {
            if (_disposed) return;
            // apply attributes
            _format.Trimming = (StringTrimming)s.GetAttribute("Trimming");

            // Horz align
            bool wrap = (bool)s.GetAttribute("Wrap");
            SetFormatFlag(StringFormatFlags.NoWrap, !wrap);

            AlignHorzEnum ah = (AlignHorzEnum)s.GetAttribute("AlignHorz");
            switch (ah)
            {
                case AlignHorzEnum.Near:
                case AlignHorzEnum.Justify:
                    _format.Alignment = StringAlignment.Near;
                    break;

                case AlignHorzEnum.Far:
                    _format.Alignment = StringAlignment.Far;
                    break;

                case AlignHorzEnum.General:

                    _format.Alignment = (Rtl) ?
                        StringAlignment.Near :
                        Types.IsNumeric(str) ? StringAlignment.Far : StringAlignment.Near;
                    break;

                case AlignHorzEnum.Center:
                    _format.Alignment = StringAlignment.Center;
                    break;
            }

            //Calculate the string measure in giving direction
            // AlignHorz.Far is used as an indicator of number
            // If there contains any space in the end, this flag will be set;
            // in order to keep the trailing space, use below statement to handle.
            if (str.EndsWith(" ") && ah == AlignHorzEnum.Far)
            {
                SetFormatFlag(StringFormatFlags.MeasureTrailingSpaces, true);
            }
            else if ((_format.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0)
            {
                SetFormatFlag(StringFormatFlags.MeasureTrailingSpaces, false);
            }

            if (shortBox)
            {
                SetFormatFlag(StringFormatFlags.LineLimit, false);
                SetFormatFlag(StringFormatFlags.NoClip, false);
                _format.LineAlignment = StringAlignment.Near;
            }
            else
            {
                SetFormatFlag(StringFormatFlags.LineLimit, true);
                SetFormatFlag(StringFormatFlags.NoClip, _format.Trimming != StringTrimming.None);

                // Vertical align
                AlignVertEnum av = (AlignVertEnum)s.GetAttribute("AlignVert");
                switch (av)
                {
                    case AlignVertEnum.Top:
                        _format.LineAlignment = StringAlignment.Near;
                        break;

                    case AlignVertEnum.Center:
                        _format.LineAlignment = StringAlignment.Center;
                        break;

                    case AlignVertEnum.Bottom:
                        _format.LineAlignment = StringAlignment.Far;
                        break;
                }
            }

            // Rtl
            if (Rtl && Types.IsNumeric(str))
            {
                // easier to do it after this
                SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
                switch (_format.Alignment)
                {
                    case StringAlignment.Near:
                        // assume opposite align
                        _format.Alignment = StringAlignment.Far;
                        break;

                    case StringAlignment.Far:
                        _format.Alignment = StringAlignment.Near;
                        break;
                }
            }
            else
            {
                SetFormatFlag(StringFormatFlags.DirectionRightToLeft, Rtl);
            }

            // Direction
            SetFormatFlag(StringFormatFlags.DirectionVertical, false);
        }

        private void SetFormatFlag(StringFormatFlags f, bool value)
        {
            if (_disposed) return;
            _format.FormatFlags = value ? (_format.FormatFlags | f) : 
                _format.FormatFlags & (~f);
        }

        public static Rectangle InnerRect(Rectangle r, Margins m, bool rtl)
        {
            r.X += rtl ? m.Right : m.Left;
            r.Y += m.Top;
            r.Width -= m.Left + m.Right;
            r.Height -= m.Top + m.Bottom;

            return r;
        }

        #endregion
    }

}
