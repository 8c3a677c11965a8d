/*
 * Paints the report designer's rulers: a corner box where the rulers meet, a horizontal ruler
 * across the top, and a vertical ruler strip beside each listed section. All sizes come from the
 * owner's CxRuler and CyRuler. Tick spacing and the number of ticks per label come from the
 * owner's grid, and every position is zoomed and shifted by the owner's scroll position.
 * DrawRulerTopLeft and DrawRulerHorz remove their area from the clip when done, so later painting
 * in the same pass cannot overdraw them. The public color properties replace the theme brushes
 * with solid brushes and ask the owner to repaint. The internal brush properties let a theme set
 * any brush without a repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.C1Report;
using C1.Win.C1Themes.Shared;
using C1.Win.Localization;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>
    /// ExpandableObjectConverter makes a property grid show the ruler's public properties as an
    /// expandable sub-object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
	public class Ruler : IDisposable
    {
		/// <summary>
		/// Inset in pixels between a ruler band's outer edge and its drawn area. The top ruler
		/// shrinks by this amount at top and bottom, and section strips shrink by it at left and
		/// right. A section strip must be taller than twice this value to be drawn at all.
		/// </summary>
		internal const int SZ_RULER = 3;
        /// <summary>
        /// Shared by every Ruler and built only by the first constructor call. It centers each
        /// label on its tick both ways, and NoClip and NoWrap keep a label whole although it is
        /// laid out in a rectangle of zero width or zero height.
        /// </summary>
        internal static StringFormat _sf;


        private C1ReportDesigner _owner;
        private ShowRulerFlags _show;
        private bool _canSelect;
        private Font _font;
        private Color _foreColor;
        private Color _topLeftBorderColor;
        private Image _topLeftImage;
        private ImageAlignment _topLeftImageAlignment;
        private ImageScaling _topLeftImageScaling;
        private ThemeBrushHelper _topLeftBackground = new ThemeBrushHelper();
        private ThemeBrushHelper _hAreaBackground = new ThemeBrushHelper();
        private ThemeBrushHelper _hBackground = new ThemeBrushHelper();
        /// <summary>
        /// The highlight brushes and the vertical strip brush are held directly rather than in a
        /// ThemeBrushHelper. Each fill takes a fresh brush from GetBrush and disposes it
        /// afterwards, and Dispose does not touch these three fields.
        /// </summary>
        private ThemeBrushBase _hHighlightBackground;
        private ThemeBrushHelper _hBackgroundEmpty = new ThemeBrushHelper();
        private readonly ThemeBrushHelper _vAreaBackground = new ThemeBrushHelper();
        /// <summary>
        /// The brush each section strip is filled with; BackColor reads its color back from here.
        /// </summary>
        private ThemeBrushBase _vBackground;
        private ThemeBrushBase _vHighlightBackground;
        private Border3DStyle _borderStyle;
        private Color _borderColor;

	    /// <summary>
	    /// The area backgrounds start from the owner's default section header background, so
	    /// _sectionHeaderDefault must already be set. The remaining defaults go through the public
	    /// setters, which build the solid brushes and each ask the owner to invalidate or refresh.
	    /// </summary>
	    internal Ruler(C1ReportDesigner owner)
        {
            // Later instances reuse the format built by the first one.
            if (_sf == null)
            {
                _sf = new StringFormat();
                _sf.Alignment = StringAlignment.Center;
                _sf.LineAlignment = StringAlignment.Center;
                _sf.FormatFlags |= StringFormatFlags.NoClip;
                _sf.FormatFlags |= StringFormatFlags.NoWrap;
            }

            this._owner = owner;
            this._hAreaBackground.ThemeBrush = _owner._sectionHeaderDefault.Background;
            this._vAreaBackground.ThemeBrush = _owner._sectionHeaderDefault.Background;
            _topLeftBackground.ThemeBrush = _owner._sectionHeaderDefault.Background;
            _topLeftBorderColor = Color.Transparent;
            _topLeftImageScaling = ImageScaling.Scale;
            _topLeftImageAlignment = ImageAlignment.CenterCenter;
            _font = _owner._defaultFont;
            // BackColor creates both background brushes and Highlight creates both highlight
            // brushes. These calls are what make _vBackground, _hHighlightBackground and
            // _vHighlightBackground non-null before any painting.
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            Highlight = SystemColors.Info;
            BackColorEmpty = SystemColors.ControlDark;
            BorderStyle = Border3DStyle.SunkenInner;
            BorderColor = Color.Empty;
            Visible = ShowRulerFlags.Both;
            AllowSelection = true;
        }

        /// <summary>
        /// Releases the corner, horizontal area, horizontal paper and horizontal empty brush
        /// helpers.
        /// </summary>
        public void Dispose()
        {
            DesignerUtils.Dispose(ref _topLeftBackground);
            DesignerUtils.Dispose(ref _hAreaBackground);
            DesignerUtils.Dispose(ref _hBackground);
            DesignerUtils.Dispose(ref _hBackgroundEmpty);
        }

        #region painting
        /// <summary>
        /// Paints the corner where the rulers meet. If either ruler size is zero there is no
        /// corner, and nothing is drawn.
        /// </summary>
        internal void DrawRulerTopLeft(Graphics g)
        {
            if (_owner.CyRuler == 0 || _owner.CxRuler == 0)
                return;

            Rectangle rc = new Rectangle(0, 0, _owner.CyRuler, _owner.CxRuler);
            // DrawArea fills the background and border and returns the inner rectangle; the
            // optional image is placed in that rectangle with the chosen scaling and alignment.
            Rectangle rcBackground = DesignerUtils.DrawArea(g, _topLeftBackground, rc, Border3DStyle.Flat, _topLeftBorderColor, BackColor);

            if (_topLeftImage != null)
            {
                DrawHelper.RenderImage(g, _topLeftImage, rcBackground, _topLeftImageScaling, _topLeftImageAlignment);
            }

            // Taking the corner out of the clip keeps the rest of this paint pass out of it.
            g.ExcludeClip(rc);
        }

        /// <summary>
        /// Draws the top ruler in order: a full background band, a paper area as wide as the page's
        /// printable width, an optional column-selection highlight, then tick marks and numeric
        /// labels. Everything is clipped to the strip right of the vertical ruler.
        /// </summary>
        internal void DrawRulerHorz(Graphics g)
        {
	        if (_owner.CyRuler == 0)
                return;

            Point p1 = _owner.Grid._pixPerTick;
            int minorTicks = _owner.Grid._minorTicks;

            // The caller's clip is saved here and restored in finally, so the narrowed clip never
            // leaks out, even if drawing throws.
            Region rgnOld = g.Clip;
            Rectangle rcClip = new Rectangle(_owner.CxRuler, 0, _owner.ClientRectangle.Width - _owner.CxRuler, _owner.CyRuler);
            g.IntersectClip(rcClip);
            try
            {
                // draw entire ruler background in default color
                {
                    Point scroll = _owner.ScrollPosition;
                    // The band starts at CxRuler plus the horizontal scroll offset, so it moves
                    // with the report, and it runs to the client's right edge.
                    Rectangle rc = new Rectangle(_owner.CxRuler + scroll.X, 0, _owner.ClientRectangle.Width - (_owner.CxRuler + scroll.X), _owner.CyRuler);
                    // A theme brush is used when the helper yields one; otherwise BackColor is
                    // used as a plain fill.
                    var brush = _hAreaBackground.GetBrush(rc);
                    if (brush != null)
                    {
                        g.FillRectangle(brush, rc);
                    }
                    else
                    {
                        using (Brush b = new SolidBrush(this.BackColor))
                            g.FillRectangle(b, rc);
                    }

                    // Shrinks the band by SZ_RULER at top and bottom; for example, a 24-pixel
                    // ruler leaves an 18-pixel inner band.
                    rc.Inflate(0, -SZ_RULER);

                    // draw a "paper" area within the ruler
                    Rectangle rcBackground = rc;
                    if (_owner._report != null)
                    {
                        Layout lay = _owner._report.Layout;
                        // The paper width is the page width minus the left and right margins,
                        // converted to pixels and zoomed. A result that is zero, negative or wider
                        // than the band falls back to the full band width, and then the empty
                        // color never shows.
                        rcBackground.Width = _owner.ZoomValue(_owner.ToPixelsX(lay.PageSize.Width - lay.MarginLeft - lay.MarginRight));
                        if (rcBackground.Width <= 0 || rcBackground.Width > rc.Width)
                            rcBackground.Width = rc.Width;
                    }
                    // Only when the paper is narrower than the band is the whole band first filled
                    // with the empty color. The paper drawn next covers its left part, so the
                    // empty color stays visible past the page edge.
                    if (rcBackground != rc)
                    {
                        var brush2 = _hBackgroundEmpty.GetBrush(rc);
                        if (brush2 != null)
                        {
                            g.FillRectangle(brush2, rc);
                        }
                        else
                        {
                            using (Brush b = new SolidBrush(BackColorEmpty))
                            {
                                g.FillRectangle(b, rc);
                            }
                        }
                    }
                    Rectangle rcHorzRuler = DesignerUtils.DrawArea(g, _hBackground, rcBackground, _borderStyle, _borderColor, this.BackColor);

                    // A selection started on the top ruler shows up as a marquee exactly as tall
                    // as the whole designer. Only that case is highlighted, and only where it
                    // overlaps the paper's inner rectangle.
                    if (_owner._mouseHandler.State == MouseStateEnum.SelectRuler)
                    {
                        Rectangle rcMarq = _owner._mouseHandler.Marquee;
                        if (rcMarq.Height == _owner.Height && rcMarq.Width > 0)
                        {
                            rcMarq.Intersect(rcHorzRuler);
                            if (rcMarq.Width > 0)
                            {
                                using (Brush brush3 = _hHighlightBackground.GetBrush(rcMarq))
                                {
                                    g.FillRectangle(brush3, rcMarq);
                                }
                            }
                        }
                    }

                    // draw ticks
                    using (SolidBrush sbrLight = new SolidBrush(Color.FromArgb(100, ForeColor)))
                    using (SolidBrush sbrDark = new SolidBrush(ForeColor))
                    {
                        Rectangle rcLine;

                        rcLine = rcHorzRuler;
                        rcLine.Width = 0;

                        // The loop has no end test. It skips ticks left of the clip and stops at
                        // the first tick at or beyond the clip's right edge. Tick i lies i zoomed
                        // pixel-per-tick steps from the paper's left edge.
                        for (int i = 1;; i++)
                        {
                            rcLine.X = rcBackground.X + _owner.ZoomValue(p1.X*i);

                            if (rcLine.Right < g.ClipBounds.Left)
                                continue;
                            if (rcLine.Left >= g.ClipBounds.Right)
                                break;

                            // With minorTicks = 8, ticks 1-3 and 5-7 are 1 pixel tall and tick 4,
                            // the half step, is 4 pixels tall. Tick 8 is replaced by the label 1,
                            // tick 16 by 2, and so on. The marks hang up from the bottom of the
                            // inner band.
                            if ((i % minorTicks) != 0)
                            {
                                int sz = ((i % (minorTicks / 2)) != 0) ? 1 : 4;
                                g.FillRectangle(sbrLight, rcLine.Left, rcLine.Bottom - sz - 1, 1, sz);
                            }
                            else
                            {
                                int n = i/minorTicks;
                                // The label is centered on the tick position over the inner band's
                                // height.
                                g.DrawString(n.ToString(), _font, sbrDark, rcLine, _sf);
                            }
                        }
                    }
                }

                // draw bottom edge of the ruler
                using (Brush b = new SolidBrush(_owner._colorReportEdge))
                {
                    g.FillRectangle(b, _owner.CxRuler, rcClip.Bottom - 1, rcClip.Width - _owner.ScrollPosition.X, 1);
                }
            }
            finally
            {
                g.Clip = rgnOld;
            }

            // After the clip is restored, the ruler strip is excluded so later painting in the
            // pass leaves it alone.
            g.ExcludeClip(rcClip);
        }

        /// <summary>
        /// Draws one section's side ruler inside rc: background and border, an optional
        /// row-selection highlight, then ticks. Ticks are counted from the strip's own top, so
        /// numbering starts again at 1 in every section. A strip of 5 pixels or less (2 * SZ_RULER
        /// - 1) is skipped.
        /// </summary>
        private void DrawSectionRulerVert(Graphics g, Rectangle rc)
        {
            if (rc.Height <= SZ_RULER*2 - 1)
                return;

            Point p1 = _owner.Grid._pixPerTick;
            int minorTicks = _owner.Grid._minorTicks;

            Rectangle rcVertRuler = DesignerUtils.DrawArea(g, _vBackground, rc, _borderStyle, _borderColor, _owner.BackColorSection);

            // draw selection
            if (_owner._mouseHandler.State == MouseStateEnum.SelectRuler)
            {
                Rectangle rcMarq = _owner._mouseHandler.Marquee;
                // A selection started on the side ruler shows up as a marquee as wide as the whole
                // designer. It is highlighted only where it overlaps this strip.
                if (rcMarq.Width == _owner.Width && rcMarq.Height > 0)
                {
                    rcMarq.Intersect(rcVertRuler);
                    if (rcMarq.Height > 0)
                    {
                        using (Brush brush = _vHighlightBackground.GetBrush(rcMarq))
                        {
                            g.FillRectangle(brush, rcMarq);
                        }
                    }
                }
            }

            // draw ticks
            using (SolidBrush sbrLight = new SolidBrush(Color.FromArgb(100, ForeColor)))
            using (SolidBrush sbrDark = new SolidBrush(ForeColor))
            {
                Rectangle rcLine;

                rcLine = rcVertRuler;
                rcLine.Height = 0;

                for (int i = 1;; i++)
                {
                    // Ticks are measured down from rc.Y, so the first tick past the strip's bottom
                    // ends the loop.
                    rcLine.Y = rc.Y + _owner.ZoomValue(p1.Y*i);

                    if (rcLine.Bottom < rc.Top)
                        continue;
                    if (rcLine.Top >= rc.Bottom)
                        break;

                    // Same scheme as the top ruler, but marks grow leftwards from the strip's
                    // inner right edge: ordinary ticks are 1 pixel long, half steps 4 pixels long,
                    // and every minorTicks-th tick is a number.
                    if ((i % minorTicks) != 0)
                    {
                        int sz = ((i % (minorTicks / 2)) != 0) ? 1 : 4;
                        // Minor marks and labels use ForeColor, the minor marks at alpha 100 of
                        // 255.
                        g.FillRectangle(sbrLight, rcLine.Right - sz - 1, rcLine.Y, sz, 1);
                    }
                    else
                    {
                        int n = i/minorTicks;
                        g.DrawString(n.ToString(CultureInfo.CurrentCulture), _font, sbrDark, rcLine, _sf);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the left ruler down to the bottom of the last section body. It paints one
        /// background band, then for each section a tick strip and a one-pixel report-edge line
        /// along the band's right side. The last cached section sets how far the band reaches.
        /// </summary>
        internal void DrawRulerVert(Graphics g)
        {
            if (_owner.CxRuler == 0)
                return;

            Point p = _owner.ScrollPosition;

            // get trailing section info
            SectionInfo siLast = _owner.SI(_owner._sectionCache.Count - 1);

            Region rgnOld = g.Clip;
            Rectangle rcClip = new Rectangle(0, _owner.CyRuler, _owner.CxRuler, (siLast.RcBody.Bottom + p.Y) - _owner.CxRuler);
            g.IntersectClip(rcClip);
            try
            {
                // draw entire ruler background in default color
                {
                    // Section rectangles are stored without scrolling, so p.Y is added to place
                    // the band and every strip where it appears on screen.
                    Rectangle rc = new Rectangle(0, _owner.CyRuler + p.Y, _owner.CxRuler, siLast.RcBody.Bottom - (_owner.CyRuler + p.Y));

                    var brush = _vAreaBackground.GetBrush(rc);
                    if (brush != null)
                    {
                        g.FillRectangle(brush, rc);
                    }
                    else
                    {
                        using (Brush b = new SolidBrush(this.BackColor))
                        {
                            g.FillRectangle(b, rc);
                        }
                    }

                    // Only the X and width of this inset rectangle are used; each strip's top and
                    // height come from its section body.
                    Rectangle rcSection = Rectangle.Inflate(rc, -SZ_RULER, -1);

                    // draw ruler for each section
                    {
                        // Taking the smaller of the cache count and the report's section count
                        // keeps both indexes in range if the two lists differ in length.
                        int cSections = Math.Min(_owner._sectionCache.Count, _owner._report.Sections.Count);
                        for (int i = 0; i < cSections; i++)
                        {
                            SectionInfo si = _owner.SI(i);

                            Rectangle rcVertRuler = new Rectangle(rcSection.X, si.RcBody.Y, rcSection.Width, si.RcBody.Height);
                            rcVertRuler.Offset(0, p.Y);

                            // The tick strip is one pixel shorter than the body at each end and is
                            // drawn only if it meets the clip. The edge line is drawn for every
                            // section either way.
                            Rectangle rcVertRulerTickRect = rcVertRuler;
                            rcVertRulerTickRect.Y += 1;
                            rcVertRulerTickRect.Height -= 2;
                            if (rcVertRulerTickRect.IntersectsWith(rcClip))
                            {
                                DrawSectionRulerVert(g, rcVertRulerTickRect);
                            }

                            using (SolidBrush brsh = new SolidBrush(_owner._colorReportEdge))
                            {
                                g.FillRectangle(brsh, rc.Right - 1, rcVertRuler.Y, 1, rcVertRuler.Height);
                            }
                        }
                    }
                }
            }
            finally
            {
                g.Clip = rgnOld;
            }
        }
        #endregion

        #region internal properties
        /// <summary>
        /// Theme hooks for the ruler brushes. Unlike the public color properties, these setters do
        /// not ask the owner to repaint. Assigning a non-solid brush to VBackground,
        /// HBackgroundEmpty or VHighlightBackground makes BackColor, BackColorEmpty or Highlight
        /// report its system default.
        /// </summary>
        internal ThemeBrushBase VAreaBackground
        {
            get
            {
                return _vAreaBackground.ThemeBrush;
            }
            set
            {
                _vAreaBackground.ThemeBrush = value;
            }
        }

        internal ThemeBrushBase VBackground
        {
            get
            {
                return _vBackground;
            }
            set
            {
                _vBackground = value;
            }
        }

        internal ThemeBrushBase VHighlightBackground
        {
            get
            {
                return _vHighlightBackground;
            }
            set
            {
                _vHighlightBackground = value;
            }
        }

        internal ThemeBrushBase HAreaBackground
        {
            get
            {
                return _hAreaBackground.ThemeBrush;
            }
            set
            {
                _hAreaBackground.ThemeBrush = value;
            }
        }

        internal ThemeBrushBase HBackground
        {
            get
            {
                return _hBackground.ThemeBrush;
            }
            set
            {
                _hBackground.ThemeBrush = value;
            }
        }

        internal ThemeBrushBase HBackgroundEmpty
        {
            get
            {
                return _hBackgroundEmpty.ThemeBrush;
            }
            set
            {
                _hBackgroundEmpty.ThemeBrush = value;
            }
        }

        /// <summary>
        /// Its brush is filled without a null check during a top-ruler selection; the constructor
        /// sets it through Highlight.
        /// </summary>
        internal ThemeBrushBase HHighlightBackground
        {
            get
            {
                return _hHighlightBackground;
            }
            set
            {
                _hHighlightBackground = value;
            }
        }

        internal ThemeBrushBase TopLeftBackground
        {
            get
            {
                return _topLeftBackground.ThemeBrush;
            }
            set
            {
                _topLeftBackground.ThemeBrush = value;
            }
        }

        internal Color TopLeftBorderColor
        {
            get
            {
                return _topLeftBorderColor;
            }
            set
            {
                _topLeftBorderColor = value;
            }
        }

        internal Image TopLeftImage
        {
            get
            {
                return _topLeftImage;
            }
            set
            {
                _topLeftImage = value;
            }
        }

        internal ImageAlignment TopLeftImageAlignment
        {
            get
            {
                return _topLeftImageAlignment;
            }
            set
            {
                _topLeftImageAlignment = value;
            }
        }

        internal ImageScaling TopLeftImageScaling
        {
            get
            {
                return _topLeftImageScaling;
            }
            set
            {
                _topLeftImageScaling = value;
            }
        }
        #endregion

		#region public properties

        /// <summary>
        /// Gets or sets the style of the border drawn around the ruler.
        /// </summary>
        [DefaultValue(Border3DStyle.SunkenInner)]
        [C1Description(typeof(Strings), "Ruler.BorderStyle", "Gets or sets the style of the border drawn around the ruler.")]
        public Border3DStyle BorderStyle
        {
            // Used for the top ruler's paper area and for every section strip; the corner is
            // always drawn flat with TopLeftBorderColor instead.
            get
            {
                return _borderStyle;
            }

            set
            {
                _borderStyle = value;
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color of the border drawn around the ruler.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Description(typeof(Strings), "Ruler.BorderColor", "Gets or sets the color of the border drawn around the ruler.")]
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }

            // Used with BorderStyle in the same two places; the corner border takes
            // TopLeftBorderColor.
            set
            {
                _borderColor = value;
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the font used to paint values on the ruler.
        /// </summary>
        [DefaultValue(typeof(Font), "Tahoma, 7pt")]
        [C1Description(typeof(Strings), "Ruler.Font", "Gets or sets the font used to paint values on the ruler.")]
        public Font Font
        {
            get { return _font; }
            set
            {
                _font = value;
                _owner.Invalidate();
            }
        }
        /// <summary>
        /// Restores the owner's default font but, unlike the Font setter, asks for no repaint.
        /// </summary>
        internal void ResetFont()
        {
            _font = _owner._defaultFont;
        }

        /// <summary>
        /// Gets or sets the background color of the ruler over the page.
        /// </summary>
        [DefaultValue(typeof(Color), "Window")]
        [C1Description(typeof(Strings), "Ruler.BackColor", "Gets or sets the background color of the ruler over the page.")]
        public Color BackColor
        {
            // Reads the color back from the vertical strip brush only. If a theme has put a
            // non-solid brush there, Window is reported instead.
            get
            {
                var tsb = _vBackground as ThemeSolidBrush;
                if (tsb != null)
                    return tsb.Color;
                return SystemColors.Window;
            }

            // Replaces both the vertical strip brush and the top paper brush with solid brushes,
            // dropping any theme brush they held. BackColor is also the fill used when an area
            // helper yields no brush.
            set
            {
                _vBackground = new ThemeSolidBrush() { Color = value };
                _hBackground.ThemeBrush = new ThemeSolidBrush() { Color = value };
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the background color of the ruler beyond the edge of the page.
        /// </summary>
        [DefaultValue(typeof(Color), "ControlDark")]
        [C1Description(typeof(Strings), "Ruler.BackColorEmpty", "Gets or sets the background color of the ruler beyond the edge of the page.")]
        public Color BackColorEmpty
        {
            get
            {
                // Reports ControlDark unless the stored brush is a solid one.
                var tsb = _hBackgroundEmpty == null ? null : _hBackgroundEmpty.ThemeBrush as ThemeSolidBrush;
                if (tsb != null)
                    return tsb.Color;
                return SystemColors.ControlDark;
            }
            set
            {
                _hBackgroundEmpty.ThemeBrush = new ThemeSolidBrush() { Color = value };
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color used to highlight the ruler during selection.
        /// </summary>
        [DefaultValue(typeof(Color), "Info")]
        [C1Description(typeof(Strings), "Ruler.Highlight", "Gets or sets the color used to highlight the ruler during selection.")]
        public Color Highlight
        {
            get
            {
                // Like BackColor, only the vertical brush is read back.
                var tsb = _vHighlightBackground as ThemeSolidBrush;
                if (tsb != null)
                    return tsb.Color;
                return SystemColors.Info;
            }

            // Sets the vertical and horizontal highlight brushes to the same color.
            set
            {
                _vHighlightBackground = new ThemeSolidBrush() {Color = value};
                _hHighlightBackground = new ThemeSolidBrush() { Color = value };
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color used to paint values on the ruler.
        /// </summary>
        [DefaultValue(typeof(Color), "WindowText")]
        [C1Description(typeof(Strings), "Ruler.ForeColor", "Gets or sets the color used to paint values on the ruler.")]
        public Color ForeColor 
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Specifies whether the ruler should be displayed.
        /// </summary>
        [DefaultValue(ShowRulerFlags.Both)]
        [C1Description(typeof(Strings), "Ruler.Visible", "Specifies whether the ruler should be displayed.")]
        public ShowRulerFlags Visible
        {
            get { return _show; }
            // Refresh rather than Invalidate makes the owner repaint at once.
            set
            {
                _show = value;
                _owner.Refresh();
            }
        }

        /// <summary>
        /// Specifies whether the ruler can be used for field selection.
        /// </summary>
        [DefaultValue(true)]
        [C1Description(typeof(Strings), "Ruler.AllowSelection", "Specifies whether the ruler can be used for field selection.")]
        public bool AllowSelection
        {
            get { return _canSelect; }
            // Stored without asking the owner to repaint.
            set
            {
                _canSelect = value;
            }
        }
		#endregion
    }
}
