/*
 * Lays out and paints the rectangular pieces of a render object on a page, and maps positions in
 * those pieces to page coordinates. RenderFragment holds bounds relative to its parent, four edge
 * bits and two header/footer offsets. Draw turns these into pixel rectangles through
 * BuildDrawParams, then paints the background, content, bookmark/hyperlink areas and borders, in
 * that order. RenderFragmentCollection keeps each item's Parent pointing at the collection's
 * owner. RenderContainerFragment owns such a collection and recurses into it to draw and hit-test,
 * placing each child at its own content origin. Page coordinates come from walking ParentFragment
 * upward and adding each ancestor's bounds and children offset.
 */
using C1.Win.Document.Util;
using C1.Win.Interop;
using BorderStyleEnum = C1.Win.Document.DashStyle;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Document
{
    #region RenderFragment

    /// <summary>
    /// The base class for all the render fragments.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class RenderFragment : IPageObject, ICloneableObject
    {
        /// <summary>
        /// Edge bits. When one is cleared, that side gets no spacing. It gets border and padding
        /// only when the split mode for that direction (horizontal for left/right, vertical for
        /// top/bottom) is not NoSplit.
        /// </summary>
        private const int c_flgLeftEdge = 0x00000001;
        private const int c_flgTopEdge = 0x00000002;
        private const int c_flgRightEdge = 0x00000004;
        private const int c_flgBottomEdge = 0x00000008;
        /// <summary>
        /// All four edge bits together (0x0F). Every new fragment starts with these set, and
        /// EdgeFlags uses the value as its mask.
        /// </summary>
        private const int c_DefFlags = c_flgLeftEdge | c_flgTopEdge | c_flgRightEdge | c_flgBottomEdge;
        /// <summary>
        /// Equals the value of the highest edge bit, 0x08. It is protected, so it is visible to
        /// derived classes alongside GetFlag and SetFlag.
        /// </summary>
        protected const int c_flgMax = 8;

        private RenderObject _renderObject;
        /// <summary>
        /// Set by RenderFragmentCollection when this fragment is inserted into an owner's
        /// collection, and cleared when it is removed. It may be a fragment or some other
        /// IPageObject such as a page.
        /// </summary>
        private IPageObject _parent;
        /// <summary>
        /// The low four bits are the edge bits. GetFlag and SetFlag let derived classes use any
        /// other mask on the same field.
        /// </summary>
        private int _flags;

        /// <summary>
        /// Relative to the parent's children area and in the document's measurement units. Drawing
        /// converts it to pixels with ToPixels and the document's units.
        /// </summary>
        private Rect _bounds;

        /// <summary>
        /// When non-empty, BuildDrawParams shifts the background rect by this offset and clips
        /// painting to the unshifted rect. _contentOffset does the same for the content rect.
        /// </summary>
        private Thickness _backgroundOffset;
        private Thickness _contentOffset;

        /// <summary>
        /// Must return an empty instance of the same concrete type.
        /// RenderFragmentCollection.AssignFrom fills it with AssignFrom to clone a fragment.
        /// </summary>
        public abstract RenderFragment CreateSame();

        public RenderFragment(RenderObject renderObject)
        {
            _renderObject = renderObject;
            _flags = c_DefFlags;
        }

        /// <summary>
        /// Moves each edge outward by its own amount: X and Y by Left and Top, the far edges by
        /// Right and Bottom. Example: r=(10,10,100,50) with Left=-5, Top=-3, Right=5, Bottom=3
        /// gives (5,7,110,56), so the right edge moves from 110 to 115.
        /// </summary>
        private static Rect AddOffset(Rect r, Thickness o)
        {
            Rect newR = r;
            newR.X += o.Left;
            newR.Y += o.Top;
            newR.Width += -o.Left + o.Right;
            newR.Height += -o.Top + o.Bottom;
            return newR;
        }

        /// <summary>
        /// Grows the background by one pixel on each side whose border width is non-zero, so it
        /// reaches under the border line. Left and top move the origin back and widen the rect.
        /// Right and bottom only widen it.
        /// </summary>
        private static void InflateBounds(ref FragmentDrawParams fdp)
        {
            if (!FC.EQ(fdp.Borders.Left.WidthPx, 0))
            {
                fdp.BackgroundBoundsPx.X--;
                fdp.BackgroundBoundsPx.Width++;
            }
            if (!FC.EQ(fdp.Borders.Top.WidthPx, 0))
            {
                fdp.BackgroundBoundsPx.Y--;
                fdp.BackgroundBoundsPx.Height++;
            }
            if (!FC.EQ(fdp.Borders.Right.WidthPx, 0))
            {
                fdp.BackgroundBoundsPx.Width++;
            }
            if (!FC.EQ(fdp.Borders.Bottom.WidthPx, 0))
            {
                fdp.BackgroundBoundsPx.Height++;
            }
        }

        // calculates FragmentDrawParams data
        internal bool BuildDrawParams(C1.Win.Document.Util.C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // Expects fdp.BoundsPx and fdp.VisibilityRectPx to be set already, as Draw does. It
            // fills the border sides, the drawing, border, background and content rects, the clip
            // rects and the corner data. It returns false only when a visibility rect is given and
            // misses the drawing bounds.
            UnitTypeEnum meas = Document.MeasurementUnits;

            Thickness spacingPx = graphics.ToPixels(GetSpacing(), meas); // space around box in document's units
            Thickness paddingPx = graphics.ToPixels(GetPadding(), meas); // space around content in document's units
            Border borderList = RenderObject.Style.GetBorder();          // border descr in document's units

            // A side's border is built only when the fragment holds that edge or the split mode
            // for that direction is not NoSplit. Otherwise the side keeps its default value, which
            // DrawBorders treats as empty. Left and right widths use DpiX; top and bottom use
            // DpiY.
            if (IsLeftEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.NoSplit)
                fdp.Borders.Left = BorderSide.Create(borderList.Left, graphics.DpiX, meas);

            if (IsTopEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.NoSplit)
                fdp.Borders.Top = BorderSide.Create(borderList.Top, graphics.DpiY, meas);

            if (IsRightEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.NoSplit)
                fdp.Borders.Right = BorderSide.Create(borderList.Right, graphics.DpiX, meas);

            if (IsBottomEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.NoSplit)
                fdp.Borders.Bottom = BorderSide.Create(borderList.Bottom, graphics.DpiY, meas);

            // header and footer offsets
            Thickness backgroundOffsetPx = graphics.ToPixels(_backgroundOffset, meas);
            Thickness contentOffsetPx = graphics.ToPixels(_contentOffset, meas);

            // Picks one of three layouts. C1Report centres border lines on the spacing-deflated
            // rect. Rdl also centres them but keeps the background and content out to that rect.
            // Any other mode keeps the whole line inside the spacing-deflated rect.
            BordersModeEnum mode = RenderObject.Document.CompatibilityOptions.BordersMode;

            //------------------ bounds pixels

            if (mode == BordersModeEnum.C1Report)
            {
                //------------------ Fragment bounds = border rects + drawing bounds = BoundsPx + spacingPx
                fdp.Borders.BoundsPx = new Rect(fdp.BoundsPx.X + spacingPx.Left, fdp.BoundsPx.Y + spacingPx.Top, fdp.BoundsPx.Width - spacingPx.Left - spacingPx.Right, fdp.BoundsPx.Height - spacingPx.Top - spacingPx.Bottom);

                // The drawing bounds reach half a line outside the border rect and the background
                // stops half a line inside it. Borders are therefore centred on the rect and spill
                // into the spacing.
                fdp.DrawingBoundsPx = fdp.Borders.BoundsPx.InflateHalfLine(fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);

                //------------------ Background bounds = border rects
                fdp.BackgroundBoundsPx = fdp.Borders.BoundsPx.DeflateHalfLine(fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);

                //------------------ Content bounds = background bounds + padding
                fdp.ContentBoundsPx = new Rect(fdp.BackgroundBoundsPx.X + paddingPx.Left,
                                               fdp.BackgroundBoundsPx.Y + paddingPx.Top,
                                               fdp.BackgroundBoundsPx.Width - paddingPx.Left - paddingPx.Right,
                                               fdp.BackgroundBoundsPx.Height - paddingPx.Top - paddingPx.Bottom);
                // The unshifted background rect becomes the clip before the shift, so an offset
                // background is painted only inside the fragment's own area. Without an offset the
                // clip rect is left unset.
                if (!FC.IsEmpty(backgroundOffsetPx))
                {
                    fdp.BackgroundClipRectPx = fdp.BackgroundBoundsPx;
                    fdp.BackgroundBoundsPx = AddOffset(fdp.BackgroundBoundsPx, backgroundOffsetPx);
                }

                if (!FC.IsEmpty(contentOffsetPx))
                {
                    fdp.ContentClipRectPx = fdp.ContentBoundsPx;
                    fdp.ContentBoundsPx = AddOffset(fdp.ContentBoundsPx, contentOffsetPx);
                }

                // Runs after the offsets, so the one-pixel growth applies to the shifted
                // background. The Rdl branch does not call it.
                InflateBounds(ref fdp);
            }
            else if (mode == BordersModeEnum.Rdl)
            {
                //------------------ Fragment bounds = border rects + drawing bounds = BoundsPx + spacingPx
                fdp.Borders.BoundsPx = new Rect(fdp.BoundsPx.X + spacingPx.Left, fdp.BoundsPx.Y + spacingPx.Top, fdp.BoundsPx.Width - spacingPx.Left - spacingPx.Right, fdp.BoundsPx.Height - spacingPx.Top - spacingPx.Bottom);

                // In Rdl mode the background fills the whole border rect. Content is that rect
                // minus padding only, so border widths never shrink the content. GetContentBounds
                // and GetTopLeftChildrenOffset likewise ignore borders in this mode.
                fdp.DrawingBoundsPx = fdp.Borders.BoundsPx.InflateHalfLine(fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);

                //------------------ Background bounds = border rects
                fdp.BackgroundBoundsPx = fdp.Borders.BoundsPx;

                // The background offset is applied before the content rect is computed. Content is
                // derived from Borders.BoundsPx, so the background shift does not move the
                // content.
                if (!FC.IsEmpty(backgroundOffsetPx))
                {
                    fdp.BackgroundClipRectPx = fdp.BackgroundBoundsPx;
                    fdp.BackgroundBoundsPx = AddOffset(fdp.BackgroundBoundsPx, backgroundOffsetPx);
                }

                //------------------ Content bounds = border rects + padding = Fragment bounds + paddingPx
                fdp.ContentBoundsPx = new Rect(fdp.Borders.BoundsPx.X + paddingPx.Left, fdp.Borders.BoundsPx.Y + paddingPx.Top, fdp.Borders.BoundsPx.Width - paddingPx.Left - paddingPx.Right, fdp.Borders.BoundsPx.Height - paddingPx.Top - paddingPx.Bottom);

                if (!FC.IsEmpty(contentOffsetPx))
                {
                    fdp.ContentClipRectPx = fdp.ContentBoundsPx;
                    fdp.ContentBoundsPx = AddOffset(fdp.ContentBoundsPx, contentOffsetPx);
                }
            }
            else
            {
                //------------------ Drawing bounds = BoundsPx + spacingPx
                fdp.DrawingBoundsPx = new Rect(fdp.BoundsPx.X + spacingPx.Left, fdp.BoundsPx.Y + spacingPx.Top, fdp.BoundsPx.Width - spacingPx.Left - spacingPx.Right, fdp.BoundsPx.Height - spacingPx.Top - spacingPx.Bottom);

                //------------------ Border rects = drawing bounds deflated by half lines
                fdp.Borders.BoundsPx = fdp.DrawingBoundsPx.DeflateHalfLine(fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);

                //------------------ Background bounds = drawing bounds deflated by the border widths
                fdp.BackgroundBoundsPx = new Rect(fdp.DrawingBoundsPx.X + fdp.Borders.Left.WidthPx,
                                                  fdp.DrawingBoundsPx.Y + fdp.Borders.Top.WidthPx,
                                                  fdp.DrawingBoundsPx.Width - fdp.Borders.Left.WidthPx - fdp.Borders.Right.WidthPx,
                                                  fdp.DrawingBoundsPx.Height - fdp.Borders.Top.WidthPx - fdp.Borders.Bottom.WidthPx);

                //------------------ Content bounds = background bounds + padding
                fdp.ContentBoundsPx = new Rect(fdp.BackgroundBoundsPx.X + paddingPx.Left,
                                               fdp.BackgroundBoundsPx.Y + paddingPx.Top,
                                               fdp.BackgroundBoundsPx.Width - paddingPx.Left - paddingPx.Right,
                                               fdp.BackgroundBoundsPx.Height - paddingPx.Top - paddingPx.Bottom);
                // As in the C1Report branch, both rects are final before their offsets are
                // applied. Content is computed from the unshifted background.
                if (!FC.IsEmpty(backgroundOffsetPx))
                {
                    fdp.BackgroundClipRectPx = fdp.BackgroundBoundsPx;
                    fdp.BackgroundBoundsPx = AddOffset(fdp.BackgroundBoundsPx, backgroundOffsetPx);
                }

                if (!FC.IsEmpty(contentOffsetPx))
                {
                    fdp.ContentClipRectPx = fdp.ContentBoundsPx;
                    fdp.ContentBoundsPx = AddOffset(fdp.ContentBoundsPx, contentOffsetPx);
                }

                // Example: drawing X=10 with a 2px left border puts the background at X=12. After
                // this call it is at X=11.
                InflateBounds(ref fdp);
            }

            //------------------ visibility

            if (fdp.VisibilityRectPx != null     // not printing
                && !fdp.VisibilityRectPx.Value.IntersectsWith(fdp.DrawingBoundsPx))    // invisible
                return false;

            //------------------ borders

            double rectHalfW = Math.Max(0, fdp.Borders.BoundsPx.Width / 2);
            // Each corner radius is clamped to half the border rect's width or height, so opposite
            // corners cannot overlap. Example: a 30x20 px rect with a 25px radius gives X=15 and
            // Y=10. Math.Max keeps the halves at zero for negative sizes.
            double rectHalfH = Math.Max(0, fdp.Borders.BoundsPx.Height / 2);

            fdp.Borders.CornerRadiusPx.TopLeftX = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.TopLeftX, meas), rectHalfW);
            fdp.Borders.CornerRadiusPx.TopLeftY = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.TopLeftY, meas), rectHalfH);
            fdp.Borders.CornerRadiusPx.TopRightX = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.TopRightX, meas), rectHalfW);
            fdp.Borders.CornerRadiusPx.TopRightY = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.TopRightY, meas), rectHalfH);
            fdp.Borders.CornerRadiusPx.BottomLeftX = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.BottomLeftX, meas), rectHalfW);
            fdp.Borders.CornerRadiusPx.BottomLeftY = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.BottomLeftY, meas), rectHalfH);
            fdp.Borders.CornerRadiusPx.BottomRightX = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.BottomRightX, meas), rectHalfW);
            fdp.Borders.CornerRadiusPx.BottomRightY = Math.Min(graphics.ToPixelsX(borderList.CornerRadius.BottomRightY, meas), rectHalfH);

            // A side allows rounding when it is a real edge or its direction's split mode is
            // Round. For example, a fragment with IsBottomEdge false and a vertical mode that is
            // not Round gets square bottom corners.
            bool rndL = IsLeftEdge || RenderObject.BordersSplitHorzMode == BordersSplitMode.Round;
            bool rndT = IsTopEdge || RenderObject.BordersSplitVertMode == BordersSplitMode.Round;
            bool rndB = IsBottomEdge || RenderObject.BordersSplitVertMode == BordersSplitMode.Round;
            bool rndR = IsRightEdge || RenderObject.BordersSplitHorzMode == BordersSplitMode.Round;

            // A corner is rounded only when both radii are positive and both adjacent sides allow
            // rounding.
            fdp.Borders.RoundTopLeft = fdp.Borders.CornerRadiusPx.TopLeftX > 0 && fdp.Borders.CornerRadiusPx.TopLeftY > 0 && rndL && rndT;
            fdp.Borders.RoundTopRight = fdp.Borders.CornerRadiusPx.TopRightX > 0 && fdp.Borders.CornerRadiusPx.TopRightY > 0 && rndR && rndT;
            fdp.Borders.RoundBottomRight = fdp.Borders.CornerRadiusPx.BottomRightX > 0 && fdp.Borders.CornerRadiusPx.BottomRightY > 0 && rndR && rndB;
            fdp.Borders.RoundBottomLeft = fdp.Borders.CornerRadiusPx.BottomLeftX > 0 && fdp.Borders.CornerRadiusPx.BottomLeftY > 0 && rndL && rndB;
            // The path is created only when at least one corner is rounded. Draw clips to it and
            // disposes it in its finally block.
            if (fdp.Borders.RoundTopLeft || fdp.Borders.RoundTopRight || fdp.Borders.RoundBottomRight || fdp.Borders.RoundBottomLeft)
            {
                fdp.Borders.RoundBordersPath = graphics.CreateRoundBordersPath(fdp.Borders);
            }
            return true;
        }

        /// <summary>
        /// The setter is used by RenderFragmentCollection when it inserts or removes this fragment.
        /// </summary>
        internal IPageObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Reads any mask on _flags, not only the edge bits.
        /// </summary>
        protected bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }
        protected void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }

        // converts position in local fragment coodinates to page (PageRaster) coordinates
        protected Point ToPagePosition(Point pt)
        {
            // Adds each ancestor's bounds origin plus its children offset, stopping at the first
            // parent that is not a fragment. This fragment's own Bounds origin is not added.
            // Example: pt=(5,5) under a parent at (100,200) whose children offset is (3,4) gives
            // (108,209).
            for (RenderFragment rf = ParentFragment; rf != null; rf = rf.ParentFragment)
            {
                Point pos = rf.GetTopLeftChildrenOffset();
                pt.X += rf._bounds.X + pos.X;
                pt.Y += rf._bounds.Y + pos.Y;
            }
            return pt;
        }

        // ptPage point of interest
        // ptPageClip point of interest clipped by parent's content clip rect
        protected internal virtual void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            // cell's or atom's bounds hit or not hit.
            hti.Fragment = this;
            // Always records this fragment and its render object's hyperlink and tooltip. The
            // container override calls this when no child contains the point.
            hti.Hyperlink = RenderObject.Hyperlink;
            hti.ToolTip = RenderObject.ToolTip;
        }
        // draws background
        protected internal virtual bool DrawContentStart(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // Draw calls this only when CustomDraw did not handle the fragment. Returning false
            // from an override skips DrawContent but still leaves links and borders to be written.
            graphics.DrawBackground(fdp.BackgroundBoundsPx, fdp.BackgroundClipRectPx, RenderObject.Style);
            return true;
        }

        // draws borders
        protected void DrawBorders(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // Nothing is drawn unless at least one side is non-empty. Sides skipped by
            // BuildDrawParams keep their defaults and count as empty.
            if (!fdp.Borders.Left.IsEmpty()
                || !fdp.Borders.Top.IsEmpty()
                || !fdp.Borders.Right.IsEmpty()
                || !fdp.Borders.Bottom.IsEmpty())
            {
                graphics.DrawBorders(fdp.Borders);
            }
        }

        // draws contents (children)
        protected virtual void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
        }

        /// <summary>
        /// The base fragment has no children. Callers such as GetRenderObjectFragments and
        /// FindBookmark check this before reading ChildFragments, which is null here.
        /// </summary>
        public virtual bool HasChildFragments
        {
            get { return false; }
        }
        public virtual RenderFragmentCollection ChildFragments
        {
            get { return null; }
        }

        /// <summary>
        /// Copies bounds, all flag bits and both offsets. The render object and the parent are not
        /// copied, so the target keeps those from its own construction and insertion.
        /// </summary>
        public virtual void AssignFrom(RenderFragment source)
        {
            _bounds = source._bounds;
            _flags = source._flags;
            _backgroundOffset = source._backgroundOffset;
            _contentOffset = source._contentOffset;
        }

        /// <summary>
        /// boundsPx is the fragment's rect in pixels, already moved by the parent's content origin
        /// as RenderContainerFragment.DrawContent does. visibilityRectPx is passed on to
        /// BuildDrawParams.
        /// </summary>
        public virtual void Draw(C1Graphics graphics, Rect boundsPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager)
        {
            var fdp = new FragmentDrawParams()
            {
                // fragment rect
                BoundsPx = boundsPx,

                VisibilityRectPx = visibilityRectPx
            };

            // Returns early when BuildDrawParams finds the fragment outside the visible area. No
            // round path has been created at that point, so nothing needs disposing.
            if (!BuildDrawParams(graphics, ref fdp))
            {
                return;
            }
            fdp.HighlightingManager = highlightingManager;

            // The finally block disposes the round-corner path even if drawing throws.
            try
            {
                // clip to round borders
                using (graphics.SetClip(fdp.Borders.RoundBordersPath))
                {
                    // Custom draw fragment
                    if (!graphics.CustomDraw(this, ref fdp)
                        // draw background
                        && DrawContentStart(graphics, ref fdp))
                    {
                        // draw content
                        using (graphics.SetClip(fdp.ContentClipRectPx))
                        {
                            // Runs inside both the round-border clip and the content clip. The
                            // content clip is set only when a content offset exists.
                            DrawContent(graphics, ref fdp);
                        }
                    }
                }

                // bookmark, hyperlink
                if (RenderObject.Bookmark != null || RenderObject.Hyperlink != null)
                {
                    // The link area is the content rect, cut to the content clip when one exists.
                    // It is written even when CustomDraw handled the drawing. An empty area writes
                    // nothing.
                    Rect linkRect = fdp.ContentBoundsPx;
                    if (fdp.ContentClipRectPx != null) // clip link to container
                        linkRect.Intersect(fdp.ContentClipRectPx.Value);
                    if (!linkRect.IsEmpty)
                    {
                        if (RenderObject.Bookmark != null)
                        {
                            graphics.WriteBookmark(RenderObject.Bookmark, linkRect);
                        }
                        if (RenderObject.Hyperlink != null)
                        {
                            graphics.WriteHyperlink(RenderObject.Hyperlink, linkRect);
                        }
                    }
                }

                // Borders are drawn last and outside both clip scopes, so they paint over the
                // background and content and are not cut by the round path.
                DrawBorders(graphics, ref fdp);
            }
            finally
            {
                // Nulling the path after Dispose keeps fdp from holding a disposed object.
                if (fdp.Borders.RoundBordersPath != null)
                {
                    fdp.Borders.RoundBordersPath.Dispose();
                    fdp.Borders.RoundBordersPath = null;
                }
            }
        }

        /// <summary>
        /// Spacing is kept only on real edges, whatever the split mode. Example: a style spacing of
        /// 5 on every side with IsBottomEdge false gives Bottom=0.
        /// </summary>
        public Thickness GetSpacing()
        {
            Thickness margins = RenderObject.Style.Spacing;
            if (!IsLeftEdge)
                margins.Left = 0;
            if (!IsTopEdge)
                margins.Top = 0;
            if (!IsRightEdge)
                margins.Right = 0;
            if (!IsBottomEdge)
                margins.Bottom = 0;
            return margins;
        }
        /// <summary>
        /// Padding is removed from a non-edge side only when that direction is NoSplit. In any
        /// split mode every piece keeps its padding on all sides.
        /// </summary>
        public Thickness GetPadding()
        {
            Thickness pads = RenderObject.Style.Padding;
            if (!IsLeftEdge && RenderObject.BordersSplitHorzMode == BordersSplitMode.NoSplit)
                pads.Left = 0;
            if (!IsTopEdge && RenderObject.BordersSplitVertMode == BordersSplitMode.NoSplit)
                pads.Top = 0;
            if (!IsRightEdge && RenderObject.BordersSplitHorzMode == BordersSplitMode.NoSplit)
                pads.Right = 0;
            if (!IsBottomEdge && RenderObject.BordersSplitVertMode == BordersSplitMode.NoSplit)
                pads.Bottom = 0;
            return pads;
        }
        /// <summary>
        /// Gives border widths in document units for sides that are styled and owned. Top and
        /// Bottom are checked against BordersSplitVertMode, as in BuildDrawParams.
        /// </summary>
        public Thickness GetBorders()
        {
            // Widths stay in document units and are not converted to pixels. A side whose style is
            // None contributes 0 even if its width is set.
            var border = RenderObject.Style.GetBorder();

            Thickness thickness = new Thickness();
            if (border.Left.Style != BorderStyleEnum.None
                && (IsLeftEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.NoSplit))
            {
                thickness.Left = border.Left.Width;
            }
            if (border.Top.Style != BorderStyleEnum.None
                && (IsTopEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.NoSplit))
            {
                thickness.Top = border.Top.Width;
            }
            if (border.Right.Style != BorderStyleEnum.None
                && (IsRightEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.NoSplit))
            {
                thickness.Right = border.Right.Width;
            }
            if (border.Bottom.Style != BorderStyleEnum.None
                && (IsBottomEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.NoSplit))
            {
                thickness.Bottom = border.Bottom.Width;
            }
            return thickness;
        }
        /// <summary>
        /// Removes spacing, then padding, then borders according to the borders mode, in document
        /// units, mirroring BuildDrawParams. Example with width 100, padding 2, borders 4: Rdl
        /// gives 96, C1Report gives 92 (half widths), and other modes give 88. A null Document
        /// falls back to the default mode.
        /// </summary>
        public Rect GetContentBounds(Rect bounds)
        {
            Rect r = bounds;
            r.Deflate(GetSpacing());
            r.Deflate(GetPadding());
            BordersModeEnum mode = Document == null ? BordersModeEnum.Default : Document.CompatibilityOptions.BordersMode;
            if (mode == BordersModeEnum.Rdl)
                return r;
            Thickness borders = GetBorders();
            if (mode == BordersModeEnum.C1Report)
            {
                r.X += borders.Left / 2;
                r.Y += borders.Top / 2;
                r.Width -= borders.Left / 2 + borders.Right / 2;
                r.Height -= borders.Top / 2 + borders.Bottom / 2;
            }
            else
            {
                r.Deflate(borders);
            }
            return r;
        }
        public Rect GetContentBounds()
        {
            // Uses this fragment's own Bounds, so the result is relative to its parent's children
            // area.
            return GetContentBounds(_bounds);
        }

        /// <summary>
        /// Top left corner of the area where children are to be placed: fragment borders, padded.
        /// </summary>
        public Point GetTopLeftChildrenOffset()
        {
            // This uses the raw style values, not GetSpacing or GetPadding. Spacing is added only
            // on a real edge, and padding on a real edge or in any split mode.
            Thickness spacing = RenderObject.Style.Spacing;
            Thickness paddings = RenderObject.Style.Padding;
            Border borders = RenderObject.Style.GetBorder();

            // Stays (0,0) on any side that is neither a real edge nor split.
            Point ofs = new Point();
            if (IsLeftEdge)
            {
                ofs.X = spacing.Left;
                ofs.X += paddings.Left;
            }
            else if (RenderObject.BordersSplitHorzMode != BordersSplitMode.NoSplit)
            {
                ofs.X = paddings.Left;
            }
            if (IsTopEdge)
            {
                ofs.Y = spacing.Top;
                ofs.Y += paddings.Top;
            }
            else if (RenderObject.BordersSplitVertMode != BordersSplitMode.NoSplit)
            {
                ofs.Y = paddings.Top;
            }
            // Adds the left and top border widths according to the mode: nothing for Rdl, half for
            // C1Report, and the full width otherwise. Example: spacing 1, padding 2 and a left
            // border of 4 give X=7 by default, 5 for C1Report and 3 for Rdl.
            if (borders != null)
            {
                C1Document doc = RenderObject.Document;
                BordersModeEnum mode = doc == null ? BordersModeEnum.Default : doc.CompatibilityOptions.BordersMode;
                switch (mode)
                {
                    case BordersModeEnum.Rdl:
                        break;
                    case BordersModeEnum.C1Report:
                        if (borders.Left.Style != BorderStyleEnum.None
                            && (IsLeftEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.NoSplit))
                        {
                            ofs.X += borders.Left.Width / 2;
                        }
                        if (borders.Top.Style != BorderStyleEnum.None
                            && (IsTopEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.NoSplit))
                        {
                            ofs.Y += borders.Top.Width / 2;
                        }
                        break;
                    default:
                        if (borders.Left.Style != BorderStyleEnum.None
                            && (IsLeftEdge || RenderObject.BordersSplitHorzMode != BordersSplitMode.NoSplit))
                        {
                            ofs.X += borders.Left.Width;
                        }
                        if (borders.Top.Style != BorderStyleEnum.None
                            && (IsTopEdge || RenderObject.BordersSplitVertMode != BordersSplitMode.NoSplit))
                        {
                            ofs.Y += borders.Top.Width;
                        }
                        break;
                }
            }
            return ofs;
        }

        public Rect GetBoundsWithoutSpacing(Rect bounds)
        {
            // Removes only the spacing returned by GetSpacing, so non-edge sides are untouched.
            bounds.Deflate(GetSpacing());
            return bounds;
        }
        public Rect GetBoundsWithoutSpacing()
        {
            return GetBoundsWithoutSpacing(_bounds);
        }

        // rect in PageRaster coords
        public Rect GetPageBounds()
        {
            // Starts from this fragment's own bounds and adds each ancestor's origin and children
            // offset, until the parent is not a fragment. The result is in document units, not
            // pixels.
            Rect r = _bounds;
            for (RenderFragment rf = ParentFragment; rf != null; rf = rf.ParentFragment)
            {
                Point pos = rf.GetTopLeftChildrenOffset();
                r.X += pos.X + rf._bounds.X;
                r.Y += pos.Y + rf._bounds.Y;
            }
            return r;
        }

        /// <summary>
        /// Top left corner of the area where children are to be placed: fragment borders, padded, relative to PageRaster.
        /// </summary>
        public Point GetTopLeftChildrenOffsetRelativeToPage()
        {
            // Adds this fragment's children offset and bounds origin, then the parent's value
            // computed the same way, recursively. A root fragment returns its children offset plus
            // its own origin.
            Point pos = GetTopLeftChildrenOffset();
            pos.X += _bounds.X;
            pos.Y += _bounds.Y;
            var parentFragment = ParentFragment;
            if (parentFragment != null)
            {
                Point p = parentFragment.GetTopLeftChildrenOffsetRelativeToPage();
                pos.X += p.X;
                pos.Y += p.Y;
            }
            return pos;
        }

        /// <summary>
        /// Depth-first and pre-order: a fragment is added before its descendants. Matches are
        /// appended to the caller's list without clearing it, so every fragment of ro in the
        /// subtree is collected.
        /// </summary>
        public void GetRenderObjectFragments(RenderObject ro, List<RenderFragment> fragments)
        {
            if (RenderObject == ro)
            {
                fragments.Add(this);
            }
            if (HasChildFragments)
            {
                foreach (RenderFragment rf in ChildFragments)
                {
                    rf.GetRenderObjectFragments(ro, fragments);
                }
            }
        }

        /// <summary>
        /// Null when the parent is missing or is not a fragment, for example a page. This ends the
        /// upward walks in ToPagePosition and GetPageBounds.
        /// </summary>
        public RenderFragment ParentFragment
        {
            get { return _parent as RenderFragment; }
        }

        public RenderObject RenderObject
        {
            get { return _renderObject; }
        }

        public C1Document Document
        {
            get { return _renderObject.Document; }
        }
        /// <summary>
        /// Follows IPageObject.Parent upward and returns the first C1Page found, or null if the
        /// chain ends without one.
        /// </summary>
        public C1Page Page
        {
            get
            {
                for (IPageObject p = Parent; p != null; p = p.Parent)
                {
                    C1Page page = p as C1Page;
                    if (page != null)
                        return page;
                }
                return null;
            }
        }

        /// <summary>
        /// Fragment bounds relative to parent.
        /// </summary>
        public Rect Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        public Thickness BackgroundOffset
        {
            get { return _backgroundOffset; }
            set { _backgroundOffset = value; }
        }

        public Thickness ContentOffset
        {
            get { return _contentOffset; }
            set { _contentOffset = value; }
        }

        /// <summary>
        /// The getter returns only the four edge bits. The setter clears them and ORs in value,
        /// leaving other bits alone. value is not masked, so any other bits it carries end up in
        /// _flags too.
        /// </summary>
        public int EdgeFlags
        {
            get { return _flags & c_DefFlags; }
            set { _flags = (_flags & ~c_DefFlags) | value; }
        }

        public bool IsLeftEdge
        {
            get { return Utils.GetFlag(_flags, c_flgLeftEdge); }
            set { Utils.SetFlag(ref _flags, c_flgLeftEdge, value); }
        }

        public bool IsTopEdge
        {
            get { return Utils.GetFlag(_flags, c_flgTopEdge); }
            set { Utils.SetFlag(ref _flags, c_flgTopEdge, value); }
        }

        public bool IsRightEdge
        {
            get { return Utils.GetFlag(_flags, c_flgRightEdge); }
            set { Utils.SetFlag(ref _flags, c_flgRightEdge, value); }
        }

        public bool IsBottomEdge
        {
            get { return Utils.GetFlag(_flags, c_flgBottomEdge); }
            set { Utils.SetFlag(ref _flags, c_flgBottomEdge, value); }
        }

        /// <summary>
        /// Exposes the internal Parent read-only through the interface.
        /// </summary>
        IPageObject IPageObject.Parent
        {
            get { return Parent; }
        }

        object ICloneableObject.CreateSame()
        {
            return CreateSame();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            // The cast throws InvalidCastException when source is not a RenderFragment.
            AssignFrom((RenderFragment)source);
        }
    }

    #endregion RenderFragment

    #region RenderFragmentCollection

    /// <summary>
    /// Each fragment inserted or set here gets Parent set to the collection's owner. Each fragment
    /// removed or cleared gets Parent set to null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFragmentCollection : System.Collections.ObjectModel.Collection<RenderFragment>, ICloneableObject
    {
        /// <summary>
        /// Set by RenderContainerFragment.ChildFragments or by Assign. Items added while it is null
        /// get a null Parent.
        /// </summary>
        IPageObject _owner;

        internal virtual RenderFragmentCollection CreateSame()
        {
            return new RenderFragmentCollection();
        }

        /// <summary>
        /// A null src detaches and drops dst. A null dst is created with src.CreateSame and given
        /// owner. An existing dst keeps its own owner. In every non-null case the contents are
        /// replaced by deep copies of src.
        /// </summary>
        internal static void Assign(IPageObject owner, RenderFragmentCollection src, ref RenderFragmentCollection dst)
        {
            if (src == null)
            {
                if (dst != null)
                    dst._owner = null;
                dst = null;
                return;
            }
            if (dst == null)
            {
                dst = src.CreateSame();
                dst._owner = owner;
            }
            dst.AssignFrom(src);
        }

        internal IPageObject Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        protected override void ClearItems()
        {
            // Parents are cleared before base.ClearItems empties the list, while the items can
            // still be enumerated.
            foreach (RenderFragment f in this)
            {
                f.Parent = null;
            }
            base.ClearItems();
        }
        protected override void InsertItem(int index, RenderFragment item)
        {
            base.InsertItem(index, item);
            // Parent is set after base.InsertItem succeeds.
            item.Parent = _owner;
        }
        protected override void RemoveItem(int index)
        {
            // The item is read before removal, because the index no longer refers to it
            // afterwards.
            RenderFragment item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
        }
        protected override void SetItem(int index, RenderFragment item)
        {
            RenderFragment oldItem = this[index];
            base.SetItem(index, item);
            // The new item is attached first, then the replaced item is detached.
            item.Parent = _owner;
            oldItem.Parent = null;
        }

        public void AssignFrom(RenderFragmentCollection source)
        {
            // Clones each source fragment with CreateSame and AssignFrom. For containers this
            // recurses into their children, so the copy is deep. Add then parents each clone to
            // this collection's owner.
            Clear();
            foreach (RenderFragment frag in source)
            {
                RenderFragment newFrag = frag.CreateSame();
                newFrag.AssignFrom(frag);
                Add(newFrag);
            }
        }

        /// <summary>
        /// Searches every top-level item and its subtree in collection order, appending to the
        /// caller's list.
        /// </summary>
        public void GetRenderObjectFragments(RenderObject ro, List<RenderFragment> fragments)
        {
            foreach (RenderFragment frag in this)
            {
                frag.GetRenderObjectFragments(ro, fragments);
            }
        }

        /// <summary>
        /// Depth-first: an item's whole subtree is searched before its next sibling, and the first
        /// match is returned. Matching is string equality on the render object's Bookmark. Null
        /// means no match in this subtree.
        /// </summary>
        public RenderFragment FindBookmark(string bookmark)
        {
            foreach (RenderFragment child in this)
            {
                if (child.RenderObject.Bookmark == bookmark)
                    return child;

                if (child.HasChildFragments)
                {
                    RenderFragment frag = child.ChildFragments.FindBookmark(bookmark);
                    if (frag != null)
                        return frag;
                }
            }

            return null;
        }

        object ICloneableObject.CreateSame()
        {
            return CreateSame();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((RenderFragmentCollection)source);
        }
    }

    #endregion RenderFragmentCollection

    #region RenderContainerFragment

    /// <summary>
    /// A fragment that contains child fragments laid out inside its content area. Child Bounds are
    /// relative to that area's top-left corner.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderContainerFragment : RenderFragment
    {
        /// <summary>
        /// Null until ChildFragments is read or AssignFrom copies children into it.
        /// </summary>
        RenderFragmentCollection _children;

        public RenderContainerFragment(RenderObject renderObject)
            : base(renderObject)
        {
        }

        /// <summary>
        /// Turns the content bounds into page coordinates with xOffs/yOffs and cuts the result to
        /// clipRectPage. Children are tested last to first, so the one drawn last, on top, wins. A
        /// hit child gets its clipped rect and this content origin as its offsets.
        /// </summary>
        protected internal override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            if (HasChildFragments)
            {
                Rect contentBoundsPage = GetContentBounds();
                contentBoundsPage.X += xOffs;
                contentBoundsPage.Y += yOffs;
                Rect clipRectWithinbounds = clipRectPage;
                clipRectWithinbounds.Intersect(contentBoundsPage);
                if (clipRectWithinbounds.Contains(ptPage))
                {
                    for (int i = _children.Count - 1; i >= 0; i--)
                    {
                        RenderFragment frag = _children[i];
                        Rect bndsPageClip = frag.Bounds;
                        bndsPageClip.X += contentBoundsPage.X;
                        bndsPageClip.Y += contentBoundsPage.Y;
                        bndsPageClip.Intersect(clipRectWithinbounds);
                        if (bndsPageClip.Contains(ptPage))
                        {
                            frag.CalcHitTest(tmc, hti, ptPage, bndsPageClip, contentBoundsPage.X, contentBoundsPage.Y);
                            // A hit child that supplied no hyperlink or tooltip inherits this
                            // container's. When no child is hit, the base call records the
                            // container itself.
                            if (hti.Hyperlink == null)
                                hti.Hyperlink = RenderObject.Hyperlink;
                            if (string.IsNullOrEmpty(hti.ToolTip))
                                hti.ToolTip = RenderObject.ToolTip;
                            return;
                        }
                    }
                }
            }
            base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
        }

        protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // Nothing is drawn when padding and borders leave no content area.
            if (fdp.ContentBoundsPx.IsEmpty)
                return;

            if (!HasChildFragments)
                return;

            //----- draw the children
            UnitTypeEnum meas = Document.MeasurementUnits;
            // Children are drawn in collection order, each at the content origin plus its Bounds
            // converted to pixels. The visibility rect and highlighting manager are passed down.
            foreach (RenderFragment frag in ChildFragments)
            {
                Rect boundsPx = graphics.ToPixels(frag.Bounds, meas);
                boundsPx.X += fdp.ContentBoundsPx.X;
                boundsPx.Y += fdp.ContentBoundsPx.Y;

                frag.Draw(graphics, boundsPx, fdp.VisibilityRectPx, fdp.HighlightingManager);
            }
        }

        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            var val = source as RenderContainerFragment;
            if (val != null)
            {
                // Deep-copies the source's children with this fragment as owner. A source with no
                // collection sets _children to null.
                RenderFragmentCollection.Assign(this, val._children, ref _children);   //copies content
            }
        }

        public override bool HasChildFragments
        {
            // Does not create the collection, so reading it has no side effect, unlike
            // ChildFragments.
            get { return _children != null && _children.Count > 0; }
        }
        public override RenderFragmentCollection ChildFragments
        {
            // Creates an empty, owned collection on first read, so even a read-only access
            // allocates. Callers check HasChildFragments first.
            get
            {
                if (_children == null)
                {
                    _children = new RenderFragmentCollection();
                    _children.Owner = this;
                }
                return _children;
            }
        }
    }

    #endregion RenderContainerFragment
}
