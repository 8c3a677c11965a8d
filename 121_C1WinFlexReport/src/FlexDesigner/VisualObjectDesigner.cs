/*
 * Base class for the designers that paint report objects and expose their border, background and
 * context commands. Drawing starts at the public Draw, which wraps a Direct2D device context in a
 * C1DXGraphics and calls the protected Draw. That method fills a VisualDrawParams through
 * BuildDrawParams, which skips objects outside the parent area and derives the border, background
 * and content rectangles and the corner radii. It then draws background and content under clips
 * and the borders on top. Subclasses supply padding and may override the drawing flags,
 * DrawContent, Description and GetContextActions. The style getters and setters read and write the
 * wrapped report object directly.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.Command;
using C1.Win.Interop;
using System;
using C1.Win.Document;
using C1.Win.Document.Util;

namespace C1.Win.FlexReport.FlexDesigner
{
    abstract class VisualObjectDesigner
    {
        #region ** fields

        /// <summary>
        /// The designer that owns this one; subclasses call it for commands and state queries.
        /// </summary>
        protected C1FlexReportDesigner _owner;
        /// <summary>
        /// Report object being designed; subclasses cast it to their own model type.
        /// </summary>
        protected VisualReportObject _visual;

        #endregion

        /// <summary>
        /// Padding in twips; BuildDrawParams converts it to DIPs and subtracts it from the
        /// background rectangle to get the content bounds.
        /// </summary>
        public abstract C1.Win.Interop.Thickness GetPadding();

        #region ** ctor

        public VisualObjectDesigner(C1FlexReportDesigner owner, VisualReportObject visual)
        {
            _owner = owner;
            _visual = visual;
        }
        #endregion

        /// <summary>
        /// Returns false, telling Draw to skip the object, when its bounds grown by half of each
        /// border line miss the parent bounds. Without parent bounds nothing is culled.
        /// </summary>
        private bool BuildDrawParams(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // is bounds rect in report/parent container client area?
            Rect hb = Document.Utils.InflateHalfLine(vdp.BoundsPx, vdp.Borders.Left.WidthPx, vdp.Borders.Top.WidthPx, vdp.Borders.Right.WidthPx, vdp.Borders.Bottom.WidthPx);
            if (vdp.ParentBoundsPx.HasValue)
            {
                if (!vdp.ParentBoundsPx.Value.IntersectsWith(hb))
                {
                    return false;
                }
            }

            C1.Win.Interop.Thickness paddingTw = this.GetPadding();
            // Each side is converted from twips to DIPs; for example, 150 twips, a tenth of an
            // inch, becomes 10 DIPs.
            C1.Win.Interop.Thickness paddingDips = new C1.Win.Interop.Thickness(DesignerUtil.TwipsToDips(paddingTw.Left), DesignerUtil.TwipsToDips(paddingTw.Top), DesignerUtil.TwipsToDips(paddingTw.Right), DesignerUtil.TwipsToDips(paddingTw.Bottom));

            Border b = this.GetBorder();
            // Borders are created in document units at 96 DPI, matching the DIP coordinates used
            // for the bounds.
            vdp.Borders.Left = BorderSide.Create(b.Left, 96d, UnitTypeEnum.Document);
            vdp.Borders.Top = BorderSide.Create(b.Top, 96d, UnitTypeEnum.Document);
            vdp.Borders.Right = BorderSide.Create(b.Right, 96d, UnitTypeEnum.Document);
            vdp.Borders.Bottom = BorderSide.Create(b.Bottom, 96d, UnitTypeEnum.Document);

            vdp.Borders.BoundsPx = vdp.BoundsPx;
            // The background starts at the middle of the border line: the border bounds are
            // deflated by half of each side's width. The content bounds then shrink further by the
            // padding on each side.
            vdp.BackgroundBoundsPx = Document.Utils.DeflateHalfLine(vdp.Borders.BoundsPx, vdp.Borders.Left.WidthPx, vdp.Borders.Top.WidthPx, vdp.Borders.Right.WidthPx, vdp.Borders.Bottom.WidthPx);
            vdp.ContentBoundsPx = new Rect(
                vdp.BackgroundBoundsPx.X + paddingDips.Left, vdp.BackgroundBoundsPx.Y + paddingDips.Top,
                vdp.BackgroundBoundsPx.Width - paddingDips.Left - paddingDips.Right,
                vdp.BackgroundBoundsPx.Height - paddingDips.Top - paddingDips.Bottom);

            // Each radius is capped at half the box width or height. For example, a 100 x 40 box
            // with a 30 px radius keeps 30 horizontally but gets 20 vertically. With
            // IgnoreCornerRadius set, the radii keep the values of the freshly created
            // VisualDrawParams.
            double mw2 = vdp.Borders.BoundsPx.Width / 2, mh2 = vdp.Borders.BoundsPx.Height / 2;
            if ((this.GetDrawingFlags() & DrawFlags.IgnoreCornerRadius) == 0)
            {
                vdp.Borders.CornerRadiusPx.TopLeftX = Math.Min(graphics.ToPixelsX(b.CornerRadius.TopLeftX, UnitTypeEnum.Document), mw2);
                vdp.Borders.CornerRadiusPx.TopLeftY = Math.Min(graphics.ToPixelsX(b.CornerRadius.TopLeftY, UnitTypeEnum.Document), mh2);
                vdp.Borders.CornerRadiusPx.TopRightX = Math.Min(graphics.ToPixelsX(b.CornerRadius.TopRightX, UnitTypeEnum.Document), mw2);
                vdp.Borders.CornerRadiusPx.TopRightY = Math.Min(graphics.ToPixelsX(b.CornerRadius.TopRightY, UnitTypeEnum.Document), mh2);
                vdp.Borders.CornerRadiusPx.BottomLeftX = Math.Min(graphics.ToPixelsX(b.CornerRadius.BottomLeftX, UnitTypeEnum.Document), mw2);
                vdp.Borders.CornerRadiusPx.BottomLeftY = Math.Min(graphics.ToPixelsX(b.CornerRadius.BottomLeftY, UnitTypeEnum.Document), mh2);
                vdp.Borders.CornerRadiusPx.BottomRightX = Math.Min(graphics.ToPixelsX(b.CornerRadius.BottomRightX, UnitTypeEnum.Document), mw2);
                vdp.Borders.CornerRadiusPx.BottomRightY = Math.Min(graphics.ToPixelsX(b.CornerRadius.BottomRightY, UnitTypeEnum.Document), mh2);
            }
            // A corner counts as round only when both of its radii are positive.
            vdp.Borders.RoundTopLeft = vdp.Borders.CornerRadiusPx.TopLeftX > 0 && vdp.Borders.CornerRadiusPx.TopLeftY > 0;
            vdp.Borders.RoundTopRight = vdp.Borders.CornerRadiusPx.TopRightX > 0 && vdp.Borders.CornerRadiusPx.TopRightY > 0;
            vdp.Borders.RoundBottomRight = vdp.Borders.CornerRadiusPx.BottomRightX > 0 && vdp.Borders.CornerRadiusPx.BottomRightY > 0;
            vdp.Borders.RoundBottomLeft = vdp.Borders.CornerRadiusPx.BottomLeftX > 0 && vdp.Borders.CornerRadiusPx.BottomLeftY > 0;

            // The rounded path is created only when at least one corner is round; Draw disposes it
            // in its finally block.
            if ((vdp.Borders.RoundTopLeft || vdp.Borders.RoundTopRight || vdp.Borders.RoundBottomRight || vdp.Borders.RoundBottomLeft))
            {
                vdp.Borders.RoundBordersPath = graphics.CreateRoundBordersPath(vdp.Borders);
            }
            return true;
        }

        protected void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double maxWidthPx, double maxHeightPx,
            AlignHorzEnum textAlign, AlignVertEnum linesAlign,
            WritingMode writingMode, bool rightToLeft, bool wordWrap, double lineSpacing,
            float textAngle)
        {
            // Clear resets the shared layout before the new settings are applied, so text from an
            // earlier draw is dropped.
            tl.Clear();
            tl.GdiCompatible = false;
            tl.TextAlign = textAlign;
            tl.LinesAlign = linesAlign;
            tl.WritingMode = writingMode;
            tl.WordWrap = wordWrap;
            tl.RightToLeft = rightToLeft;
            tl.MaxWidth = maxWidthPx;
            tl.MaxHeight = maxHeightPx;
            // Line spacing arrives as a percentage, so 150 becomes a factor of 1.5.
            tl.LineSpacing = lineSpacing / 100f;
            tl.TextAngle = textAngle;
        }

        protected void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double maxWidthPx, double maxHeightPx,
            FieldAlignEnum align, object value,
            WritingMode writingMode, bool rightToLeft, bool wordWrap,
            double lineSpacing,
            float textAngle)
        {
            AlignHorzEnum textAlign;
            AlignVertEnum linesAlign;
            // Splits the field alignment into horizontal text alignment and vertical line
            // alignment, and passes the value to the conversion as well.
            Utils.FieldAlignEnumToDocAlign(align, value, out textAlign, out linesAlign);

            this.BuildTextLayout(tmc, tl, maxWidthPx, maxHeightPx, textAlign, linesAlign, writingMode, rightToLeft, 
                wordWrap, lineSpacing, textAngle);
        }

        protected C1TextFormat GetTextFormat(FontHolder fh, System.Drawing.Color foreColor)
        {
            // Reads the GDI+ Font: italic and bold map to style and weight, and strikeout and
            // underline are OR-ed into a decoration that starts at none.
            System.Drawing.Font font = fh.Font;
            var textFormat = new C1TextFormat
            {
                FontName = font.Name,
                FontSize = font.Size,
                FontStyle = font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal,
                FontWeight = font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal,
                TextDecoration = 0,
                FontStretch = C1FontStretch.Normal,
            };
            if (font.Strikeout)
                textFormat.TextDecoration |= C1TextDecoration.Strikethrough;
            if (font.Underline)
                textFormat.TextDecoration |= C1TextDecoration.Underline;
            // The culture comes from the parent report, so _visual.ParentReport must be set when
            // text is drawn.
            textFormat.Culture = _visual.ParentReport.ActualCulture;
            textFormat.ForeColor = foreColor;
            textFormat.BackColor = C1Colors.Transparent;
            return textFormat;
        }
        #region ** object model

        /// <summary>
        /// Bit flags: Default is DrawBorder | DrawBackground, which equals 3. IgnoreCornerRadius
        /// makes BuildDrawParams skip the corner radii.
        /// </summary>
        [Flags]
        public enum DrawFlags
        {
            None = 0,
            Default = DrawBorder | DrawBackground,
            DrawBorder = 1,
            DrawBackground = 2,
            IgnoreCornerRadius = 4,
        }
        /// <summary>
        /// Subclasses override this to drop the border or background or to ignore corner radii.
        /// </summary>
        protected virtual DrawFlags GetDrawingFlags()
        {
            return DrawFlags.Default;
        }

        #endregion

        #region ** commands

        #endregion

        #region ** overrides

        protected virtual void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // nop
            // descendents should override this method to draw content
        }
        protected void Draw(C1DXGraphics graphics, RectF bounds, RectF? parentBounds)
        {
            VisualDrawParams vdp = new VisualDrawParams();
            vdp.BoundsPx = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            if (parentBounds.HasValue)
            {
                vdp.ParentBoundsPx = new Rect(parentBounds.Value.X, parentBounds.Value.Y, parentBounds.Value.Width, parentBounds.Value.Height);
            }
            else
            {
                vdp.ParentBoundsPx = null;
            }

            // Culling and all rectangle calculations finish before anything is drawn.
            if (!BuildDrawParams(graphics, ref vdp))
            {
                return;
            }

            try
            {
                Rect? clip = null;
                if (vdp.ParentBoundsPx != null)
                {
                    Rect t = vdp.ParentBoundsPx.Value;
                    // Gives a 1-pixel tolerance: the object is clipped to its parent only when it
                    // extends more than 1 pixel past it. For example, bounds reaching 0.5 px past
                    // the parent edge are drawn unclipped.
                    t.Inflate(1, 1);

                    if (!t.Contains(vdp.BoundsPx))
                    {
                        clip = Rect.Intersect(vdp.BoundsPx, vdp.ParentBoundsPx.Value);
                    }
                }

                DrawFlags dfs = this.GetDrawingFlags();

                // The outer clip limits everything to the parent. The inner rounded-corner clip
                // covers only the background and content, so the borders drawn after it are not
                // cut by their own path.
                using (graphics.SetClip(clip))
                {
                    using (graphics.SetClip(vdp.Borders.RoundBordersPath))
                    {
                        if ((dfs & DrawFlags.DrawBackground) != 0)
                        {
                            graphics.DrawBackground(vdp.BackgroundBoundsPx, vdp.ParentBoundsPx, this.GetBackground());
                        }

                        DrawContent(graphics, ref vdp);
                    }
                    if ((dfs & DrawFlags.DrawBorder) != 0)
                    {
                        graphics.DrawBorders(vdp.Borders);
                    }
                }
            }
            finally
            {
                // Disposing in finally releases the path even when drawing throws, and setting it
                // to null keeps the disposed path from being used again.
                if (vdp.Borders.RoundBordersPath != null)
                {
                    vdp.Borders.RoundBordersPath.Dispose();
                    vdp.Borders.RoundBordersPath = null;
                }
            }
        }

        public virtual string Description
        {
            get
            {
                return Strings.VisualObjectDesigner.Description;
            }
        }

        /// <summary>
        /// The base returns null rather than an empty collection; the sub-section and text-field
        /// designers return their own actions.
        /// </summary>
        public virtual ContextActionCollection GetContextActions()
        {
            return null;
        }

        public virtual void DoDoubleClick()
        {
        }

        #endregion

        #region ** standard visual properties

        /// <summary>
        /// These getters and setters act directly on the report object's Background and Border; the
        /// border-specific ones read or write single properties of that Border.
        /// </summary>
        public C1.Win.Document.C1Brush GetBackground()
        {
            return _visual.Background;
        }

        public C1.Win.Document.Border GetBorder()
        {
            return _visual.Border;
        }

        public C1.Win.Document.DashStyle? GetBorderStyle()
        {
            return _visual.Border.Style;
        }

        public double? GetBorderWidth()
        {
            return _visual.Border.Width;
        }

        public System.Drawing.Color? GetBorderColor()
        {
            return _visual.Border.Color;
        }

        public void SetBackground(C1.Win.Document.C1Brush background)
        {
            _visual.Background = background;
        }

        public void SetBorder(C1.Win.Document.Border border)
        {
            _visual.Border = border;
        }

        public void SetBorderStyle(C1.Win.Document.DashStyle dashStyle, bool ensureVisible)
        {
            _visual.Border.Style = dashStyle;

            if (ensureVisible)
            {
                // A null Width is left untouched; only an explicit 0 is raised to 10.
                if (_visual.Border.Width != null)
                {
                    if (_visual.Border.Width.Value == 0)
                    {
                        // some styles (e.g. Double) are not visible when Width is 0
                        _visual.Border.Width = 10;
                    }
                }
            }
        }

        public void SetBorderWidth(double width)
        {
            _visual.Border.Width = width;
        }

        public void SetBorderColor(System.Drawing.Color color)
        {
            _visual.Border.Color = color;
        }
        #endregion

        #region ** standalone draw

        /// <summary>
        /// Standalone drawing with no parent bounds, so nothing is culled or clipped to a parent.
        /// </summary>
        public virtual void Draw(DeviceContext dc, RectF bounds, IRenderResourcesProvider irrp)
        {
            using (var gr = new C1.Win.Document.Util.C1DXGraphics(dc, irrp.D2DDevice, (Factory1)irrp.D2DFactory, irrp.ImagingFactory, irrp.DWFactory))
            {
                // The GDI-compatible context is switched on when TouchProcessor.IsWindows8 is
                // false.
                if (!C1.Win.Touch.TouchProcessor.IsWindows8)
                    gr.GdiCompatibleContext = true;
                Draw(gr, bounds, null);
            }
        }
        #endregion
    }
}
