/*
 * Lays out and draws the parts of a render object that land on a page, and maps positions between
 * nested parts and the page. Each RenderFragment keeps bounds in document units relative to its
 * parent's content area, plus four edge bits that say which sides of the whole object it carries.
 * Spacing, padding and borders apply only on those sides, unless the object's split mode repeats
 * them at seams. Draw turns pixel bounds into a FragmentDrawParams through BuildDrawParams, whose
 * rectangles depend on the document's borders compatibility mode, then paints background, content
 * and borders in that order. RenderContainerFragment holds children in a RenderFragmentCollection
 * that sets each item's Parent to the collection owner, and it recurses into them for drawing, hit
 * testing and searches. Cloning goes through CreateSame followed by AssignFrom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BELVIVAN.Core;
using BELVIVAN.Document.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents a part of a render object placed on a page.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderFragment : IPageObject, ICloneableObject
    {
        #region ** constructor
        /// <summary>
        /// Creates new render fragment.
        /// </summary>
        public RenderFragment(RenderObject renderObject)
        {
            // The render object is stored once here and never replaced, since AssignFrom does not
            // copy it.
            _renderObject = renderObject;
            // Starts with all four edge bits set, so a new fragment stands for the whole object:
            // spacing, padding and borders apply on every side until the bits for cut sides are
            // cleared.
            _flags = c_DefFlags;
        }
        #endregion
        #region ** object model
        /// <summary>
        /// Settable only inside the assembly; RenderFragmentCollection sets it to the collection
        /// owner when an item is inserted or replaced, and to null when the item is removed or the
        /// collection is cleared.
        /// </summary>
        internal IPageObject Parent { get { return _parent; } set { _parent = value; } }
        IPageObject IPageObject.Parent { get { return Parent; } }
        /// <summary>
        /// Gets <see cref="RenderObject"/> for this fragment.
        /// </summary>
        public RenderObject RenderObject { get { return _renderObject; } }
        /// <summary>
        /// Gets <see cref="C1Document"/> for this fragment.
        /// </summary>
        public C1Document Document { get { return _renderObject.Document; } }
        /// <summary>
        /// Gets parent fragment.
        /// </summary>
        public RenderFragment ParentFragment
        {
            get
            {
                // Null when the parent is a page or any other non-fragment page object, which is
                // what ends the upward walks in ToPagePosition, GetPageBounds and
                // GetTopLeftChildrenOffsetRelativeToPage.
                return Parent as RenderFragment;
            }
        }
        /// <summary>
        /// Gets parent page.
        /// </summary>
        public C1Page Page
        {
            get
            {
                // Walks up through Parent links, passing over enclosing fragments, until a C1Page
                // is found; a fragment that is not attached to a page yields null.
                var pageObject = Parent;
                while (pageObject != null)
                {
                    var page = pageObject as C1Page;
                    if (page != null)
                        return page;
                    pageObject = pageObject.Parent;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets and sets bounds of the fragment.
        /// </summary>
        public Rect Bounds { get { return _bounds; } set { _bounds = value; } }
        /// <summary>
        /// Gets and sets background offset (used for 2.0 compatibility).
        /// </summary>
        public Thickness BackgroundOffset { get { return _backgroundOffset; } set { _backgroundOffset = value; } }
        /// <summary>
        /// Gets and sets content offset (used for 2.0 compatibility).
        /// </summary>
        public Thickness ContentOffset { get { return _contentOffset; } set { _contentOffset = value; } }
        /// <summary>
        /// Gets and sets the edge flags of the fragment.
        /// </summary>
        public int EdgeFlags
        {
            // Only the four low bits (0x0F) are edge bits, and the setter keeps any bits above
            // them; for example, _flags 0x1F set to 0x05 gives (0x1F & ~0x0F) | 0x05 = 0x15.
            get { return _flags & c_DefFlags; }
            set { _flags = (_flags & ~c_DefFlags) | value; }
        }
        /// <summary>
        /// Gets and sets whether this fragment is the left edge of the render object.
        /// </summary>
        public bool IsLeftEdge { get { return this.GetFlag(c_flgLeftEdge); } set { this.SetFlag(c_flgLeftEdge, value); } }
        /// <summary>
        /// Gets and sets whether this fragment is the top edge of the render object.
        /// </summary>
        public bool IsTopEdge { get { return this.GetFlag(c_flgTopEdge); } set { this.SetFlag(c_flgTopEdge, value); } }
        /// <summary>
        /// Gets and sets whether this fragment is the right edge of the render object.
        /// </summary>
        public bool IsRightEdge { get { return this.GetFlag(c_flgRightEdge); } set { this.SetFlag(c_flgRightEdge, value); } }
        /// <summary>
        /// Gets and sets whether this fragment is the bottom edge of the render object.
        /// </summary>
        public bool IsBottomEdge { get { return this.GetFlag(c_flgBottomEdge); } set { this.SetFlag(c_flgBottomEdge, value); } }
        #endregion
        #region ** implementation
        /// <summary>
        /// Shifts each edge on its own: left and top move by o.Left and o.Top, right and bottom by
        /// o.Right and o.Bottom. Example: r (10,20,100,50) with o (2,3,4,5) gives (12,23,102,52),
        /// so the right edge moves from 110 to 114.
        /// </summary>
        private static Rect AddOffset(Rect r, Thickness o)
        {
            Rect result = r;
            result.X += o.Left;
            result.Y += o.Top;
            result.Width += -o.Left + o.Right;
            result.Height += -o.Top + o.Bottom;
            return result;
        }
        /// <summary>
        /// Grows the background rectangle by one pixel towards each side whose border WidthPx fails
        /// the zero comparison; a left or top border also moves the origin back by one. Example:
        /// background (2,2,96,36) with all four borders set becomes (1,1,98,38). Used only in the
        /// C1Report and default modes, after the clip rectangles have been taken, so the clips do
        /// not include this growth.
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
        /// <summary>
        /// Fills fdp from the BoundsPx and VisibilityRectPx the caller set. Returns false when
        /// DrawingBoundsPx misses VisibilityRectPx, and Draw then skips the fragment entirely.
        /// Spacing and padding come from GetSpacing and GetPadding, so they are already zero on cut
        /// sides. A border side is created only where this fragment has that edge or the split mode
        /// is not Continue; sides not created keep whatever fdp already held.
        /// </summary>
        internal bool BuildDrawParams(BELVIVAN.Document.Util.C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            var mu = this.Document.MeasurementUnits;
            var o = graphics.ToPixels(GetSpacing(), mu);
            var o2 = graphics.ToPixels(GetPadding(), mu);
            var border = this.RenderObject.Style.GetBorder();
            // create border sides.
            if (this.IsLeftEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.Continue)
                fdp.Borders.Left = BorderSide.Create(border.Left, graphics.DpiX, mu);
            if (this.IsTopEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.Continue)
                fdp.Borders.Top = BorderSide.Create(border.Top, graphics.DpiY, mu);
            if (this.IsRightEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.Continue)
                fdp.Borders.Right = BorderSide.Create(border.Right, graphics.DpiX, mu);
            if (this.IsBottomEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.Continue)
                fdp.Borders.Bottom = BorderSide.Create(border.Bottom, graphics.DpiY, mu);
            // calc drawing rectangles.
            var backgroundOffsetPx = graphics.ToPixels(_backgroundOffset, mu);
            // In every mode, a nonzero offset first records the unshifted rectangle as its clip
            // and then shifts it with AddOffset, so shifted background or content is cut at the
            // original edges.
            var contentOffsetPx = graphics.ToPixels(_contentOffset, mu);

            // The mode decides whether borders take room. Rdl leaves the background and content
            // area unshrunk, C1Report lets half of each line width eat into it, and the default
            // mode insets background and content by the full line widths.
            var bordersMode = this.RenderObject.Document.CompatibilityOptions.BordersMode;
            switch (bordersMode)
            {
                // Example with BoundsPx (0,0,100,40), spacing 2 and padding 3 on every side:
                // Borders.BoundsPx is (2,2,96,36), the background matches it, and ContentBoundsPx
                // is (5,5,90,30) whatever the border widths are. Only DrawingBoundsPx reaches past
                // the border rectangle, by half of each line width.
                case BordersModeEnum.Rdl:
                    {
                        fdp.Borders.BoundsPx = new Rect(
                            fdp.BoundsPx.X + o.Left,
                            fdp.BoundsPx.Y + o.Top,
                            fdp.BoundsPx.Width - o.Left - o.Right,
                            fdp.BoundsPx.Height - o.Top - o.Bottom);
                        fdp.DrawingBoundsPx = fdp.Borders.BoundsPx.InflateHalfLine(
                            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
                        fdp.BackgroundBoundsPx = fdp.Borders.BoundsPx;
                        if (!FC.IsEmpty(backgroundOffsetPx))
                        {
                            fdp.BackgroundClipRectPx = fdp.BackgroundBoundsPx;
                            fdp.BackgroundBoundsPx = AddOffset(fdp.BackgroundBoundsPx, backgroundOffsetPx);
                        }
                        fdp.ContentBoundsPx = new Rect(
                            fdp.Borders.BoundsPx.X + o2.Left,
                            fdp.Borders.BoundsPx.Y + o2.Top,
                            fdp.Borders.BoundsPx.Width - o2.Left - o2.Right,
                            fdp.Borders.BoundsPx.Height - o2.Top - o2.Bottom);
                        if (!FC.IsEmpty(contentOffsetPx))
                        {
                            fdp.ContentClipRectPx = fdp.ContentBoundsPx;
                            fdp.ContentBoundsPx = AddOffset(fdp.ContentBoundsPx, contentOffsetPx);
                        }
                    }
                    break;
                // The background and content both start from Borders.BoundsPx deflated by half of
                // each line width. InflateBounds then widens only the background, by one pixel per
                // bordered side.
                case BordersModeEnum.C1Report:
                    {
                        // calculate vars. for background, border pen and content borders
                        fdp.Borders.BoundsPx = new Rect(
                            fdp.BoundsPx.X + o.Left,
                            fdp.BoundsPx.Y + o.Top,
                            fdp.BoundsPx.Width - o.Left - o.Right,
                            fdp.BoundsPx.Height - o.Top - o.Bottom);
                        fdp.DrawingBoundsPx = fdp.Borders.BoundsPx.InflateHalfLine(
                            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
                        fdp.BackgroundBoundsPx = fdp.Borders.BoundsPx.DeflateHalfLine(
                            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
                        fdp.ContentBoundsPx = new Rect(
                            fdp.BackgroundBoundsPx.X + o2.Left,
                            fdp.BackgroundBoundsPx.Y + o2.Top,
                            fdp.BackgroundBoundsPx.Width - o2.Left - o2.Right,
                            fdp.BackgroundBoundsPx.Height - o2.Top - o2.Bottom);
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
                        InflateBounds(ref fdp);
                    }
                    break;
                // Here DrawingBoundsPx is the spaced box itself, and the borders rectangle is
                // derived from it with DeflateHalfLine. Example: BoundsPx (0,0,100,40), no
                // spacing, 2 px borders and padding 3 give background (2,2,96,36) and content
                // (5,5,90,30); after InflateBounds the background is (1,1,98,38).
                default:
                    {
                        // calculate vars. for background, border pen and content borders
                        fdp.DrawingBoundsPx = new Rect(
                            fdp.BoundsPx.X + o.Left,
                            fdp.BoundsPx.Y + o.Top,
                            fdp.BoundsPx.Width - o.Left - o.Right,
                            fdp.BoundsPx.Height - o.Top - o.Bottom);
                        fdp.Borders.BoundsPx = fdp.DrawingBoundsPx.DeflateHalfLine(
                            fdp.Borders.Left.WidthPx, fdp.Borders.Top.WidthPx, fdp.Borders.Right.WidthPx, fdp.Borders.Bottom.WidthPx);
                        // The background is inset from DrawingBoundsPx by the full width of
                        // each border side.
                        fdp.BackgroundBoundsPx = new Rect(
                            fdp.DrawingBoundsPx.X + fdp.Borders.Left.WidthPx,
                            fdp.DrawingBoundsPx.Y + fdp.Borders.Top.WidthPx,
                            fdp.DrawingBoundsPx.Width - fdp.Borders.Left.WidthPx - fdp.Borders.Right.WidthPx,
                            fdp.DrawingBoundsPx.Height - fdp.Borders.Top.WidthPx - fdp.Borders.Bottom.WidthPx);
                        fdp.ContentBoundsPx = new Rect(
                            fdp.BackgroundBoundsPx.X + o2.Left,
                            fdp.BackgroundBoundsPx.Y + o2.Top,
                            fdp.BackgroundBoundsPx.Width - o2.Left - o2.Right,
                            fdp.BackgroundBoundsPx.Height - o2.Top - o2.Bottom);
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
                        InflateBounds(ref fdp);
                    }
                    break;
            }

            // Visibility
            if (fdp.VisibilityRectPx.HasValue && !fdp.VisibilityRectPx.Value.IntersectsWith(fdp.DrawingBoundsPx))
                return false;
            // Corner radius
            var maxRadiusX = Math.Max(0, fdp.Borders.BoundsPx.Width / 2d);
            // Each radius is capped at half the border rectangle's width or height, so opposite
            // corners together never exceed the full side, and Math.Max keeps the cap from going
            // below zero. Example: a 60 by 20 rectangle with radius 15 gives an X radius of 15 and
            // a Y radius of 10.
            var maxRadiusY = Math.Max(0, fdp.Borders.BoundsPx.Height / 2d);
            fdp.Borders.CornerRadiusPx.TopLeftX = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopLeftX, mu), maxRadiusX);
            fdp.Borders.CornerRadiusPx.TopLeftY = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopLeftY, mu), maxRadiusY);
            fdp.Borders.CornerRadiusPx.TopRightX = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopRightX, mu), maxRadiusX);
            fdp.Borders.CornerRadiusPx.TopRightY = Math.Min(graphics.ToPixelsX(border.CornerRadius.TopRightY, mu), maxRadiusY);
            fdp.Borders.CornerRadiusPx.BottomLeftX = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomLeftX, mu), maxRadiusX);
            fdp.Borders.CornerRadiusPx.BottomLeftY = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomLeftY, mu), maxRadiusY);
            fdp.Borders.CornerRadiusPx.BottomRightX = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomRightX, mu), maxRadiusX);
            fdp.Borders.CornerRadiusPx.BottomRightY = Math.Min(graphics.ToPixelsX(border.CornerRadius.BottomRightY, mu), maxRadiusY);

            // A corner may round on a side where this fragment is the object's edge or where the
            // split mode is Round; any other mode leaves the corners at a seam square.
            var hasToRoundLeft = this.IsLeftEdge || this.RenderObject.BordersSplitHorzMode == BordersSplitMode.Round;
            var hasToRoundTop = this.IsTopEdge || this.RenderObject.BordersSplitVertMode == BordersSplitMode.Round;
            var hasToRoundBottom = this.IsBottomEdge || this.RenderObject.BordersSplitVertMode == BordersSplitMode.Round;
            var hasToRoundRight = this.IsRightEdge || this.RenderObject.BordersSplitHorzMode == BordersSplitMode.Round;

            // A corner rounds only when both of its radii are positive and both adjacent sides
            // qualify. Example: in Continue mode, the upper fragment of a vertically split object
            // rounds its top corners but not its bottom ones.
            fdp.Borders.RoundTopLeft =
                (fdp.Borders.CornerRadiusPx.TopLeftX > 0 && fdp.Borders.CornerRadiusPx.TopLeftY > 0)
                & hasToRoundLeft & hasToRoundTop;
            fdp.Borders.RoundTopRight =
                (fdp.Borders.CornerRadiusPx.TopRightX > 0 && fdp.Borders.CornerRadiusPx.TopRightY > 0)
                & hasToRoundRight & hasToRoundTop;
            fdp.Borders.RoundBottomRight =
                (fdp.Borders.CornerRadiusPx.BottomRightX > 0 && fdp.Borders.CornerRadiusPx.BottomRightY > 0)
                & hasToRoundRight & hasToRoundBottom;
            fdp.Borders.RoundBottomLeft =
                (fdp.Borders.CornerRadiusPx.BottomLeftX > 0 && fdp.Borders.CornerRadiusPx.BottomLeftY > 0)
                & hasToRoundLeft & hasToRoundBottom;
            // The path is built only when some corner rounds. Draw disposes it in its finally
            // block, and any other caller of BuildDrawParams carries the same duty.
            if (fdp.Borders.RoundTopLeft || fdp.Borders.RoundTopRight || fdp.Borders.RoundBottomRight || fdp.Borders.RoundBottomLeft)
                fdp.Borders.RoundBordersPath = graphics.CreateRoundBordersPath(fdp.Borders);
            return true;
        }
        /// <summary>
        /// Both GetFlag and SetFlag act on the shared _flags field through Utils; that field also
        /// holds the edge bits exposed by EdgeFlags.
        /// </summary>
        protected bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }
        protected void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }
        /// <summary>
        /// Converts point on the fragment to point on the page.
        /// </summary>
        protected Point ToPagePosition(Point pt)
        {
            // pt is in the same coordinate space as this fragment's Bounds, which is the parent's
            // content area, so the fragment's own bounds are not added. Each ancestor fragment
            // then adds its bounds position plus its GetTopLeftChildrenOffset, until a
            // non-fragment parent ends the walk.
            RenderFragment fragment = this.ParentFragment;
            while (fragment != null)
            {
                var offs = fragment.GetTopLeftChildrenOffset();
                pt.X += fragment._bounds.X + offs.X;
                pt.Y += fragment._bounds.Y + offs.Y;
                fragment = fragment.ParentFragment;
            }
            return pt;
        }
        /// <summary>
        /// Detects fragment under specified position.
        /// </summary>
        /// <param name="tmc">Text measureing context.</param>
        /// <param name="hti">Hit test result, containing collection of found fragments.</param>
        /// <param name="ptPage">Position to test on the page coordinates (before <paramref name="xOffs"/> and <paramref name="yOffs"/> are applied).</param>
        /// <param name="clipRectPage">Clipping rectangle on page coordinates(before <paramref name="xOffs"/> and <paramref name="yOffs"/> are applied).</param>
        /// <param name="xOffs">An offset added to the X coordinates of the child fragment.</param>
        /// <param name="yOffs">An offset added to the Y coordinates of the child fragment.</param>
        protected internal virtual void CalcHitTest(BELVIVAN.Document.Util.IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            // Overwrites all three results with this fragment's values, including a null hyperlink
            // or tooltip. RenderContainerFragment calls this only when none of its children took
            // the point.
            hti.Fragment = this;
            hti.Hyperlink = this.RenderObject.Hyperlink;
            hti.ToolTip = this.RenderObject.ToolTip;
        }
        /// <summary>
        /// Draws background.
        /// </summary>
        protected internal virtual bool DrawContentStart(BELVIVAN.Document.Util.C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // BackgroundClipRectPx is set only when a background offset moved the rectangle. An
            // override that returns false makes Draw skip DrawContent, but bookmarks, hyperlinks
            // and borders are still written.
            graphics.DrawBackground(fdp.BackgroundBoundsPx, fdp.BackgroundClipRectPx, _renderObject.Style);
            return true;
        }
        /// <summary>
        /// Draws borders.
        /// </summary>
        protected void DrawBorders(BELVIVAN.Document.Util.C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // Skips the graphics call when all four sides report empty.
            if (fdp.Borders.Left.IsEmpty() && fdp.Borders.Top.IsEmpty() && fdp.Borders.Right.IsEmpty() && fdp.Borders.Bottom.IsEmpty())
                return;
            graphics.DrawBorders(fdp.Borders);
        }
        /// <summary>
        /// Draws content.
        /// </summary>
        protected virtual void DrawContent(BELVIVAN.Document.Util.C1Graphics graphics, ref FragmentDrawParams fdp)
        {
        }
        #region ** ICloneableObject
        object ICloneableObject.CreateSame()
        {
            return this.CreateSame();
        }
        /// <summary>
        /// Returns true if this render fragment has child fragments.
        /// </summary>
        public virtual bool HasChildFragments { get { return false; } }
        /// <summary>
        /// Gets child fragments.
        /// </summary>
        public virtual RenderFragmentCollection ChildFragments { get { return null; } }
        /// <summary>
        /// Creates new fragment of the same type.
        /// </summary>
        public abstract RenderFragment CreateSame();
        /// <summary>
        /// Copies values from source fragment into this fragment.
        /// </summary>
        /// <param name="source">Source fragment.</param>
        public virtual void AssignFrom(RenderFragment source)
        {
            // Copies geometry, edge bits and offsets only. The render object comes from the
            // CreateSame constructor, and the parent is set when the copy joins a collection, so
            // CreateSame followed by AssignFrom gives a clone with no parent.
            _bounds = source._bounds;
            _flags = source._flags;
            _backgroundOffset = source._backgroundOffset;
            _contentOffset = source._contentOffset;
        }
        void ICloneableObject.AssignFrom(object source)
        {
            // A source that is not a RenderFragment makes the cast throw InvalidCastException.
            this.AssignFrom((RenderFragment)source);
        }
        #endregion

        /// <summary>
        /// Draws fragment.
        /// </summary>
        /// <param name="graphics">Graphics context.</param>
        /// <param name="boundsPx">Fragment bounds in device units.</param>
        /// <param name="visibilityRectPx">Visibility region in device units.</param>
        /// <param name="highlightingManager">Text highlighting manager.</param>
        public virtual void Draw(BELVIVAN.Document.Util.C1Graphics graphics, Rect boundsPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager)
        {
            // The order matters. BuildDrawParams runs first and may reject the fragment as
            // invisible; then background and content are drawn inside the rounded clip, then the
            // bookmark and hyperlink areas are written, then borders last, so they go over
            // background and content. The finally block disposes the rounded path even if drawing
            // throws.
            var fdp = new FragmentDrawParams();
            fdp.BoundsPx = boundsPx;
            fdp.VisibilityRectPx = visibilityRectPx;
            if (!BuildDrawParams(graphics, ref fdp))
                return;
            fdp.HighlightingManager = highlightingManager;
            try
            {
                using (graphics.SetClip(fdp.Borders.RoundBordersPath))
                {
                    // CustomDraw can take over: when it returns true, the default background and
                    // content drawing is skipped, while the bookmark, hyperlink and border steps
                    // below still run.
                    if (!graphics.CustomDraw(this, ref fdp))
                    {
                        if (DrawContentStart(graphics, ref fdp))
                        {
                            // Content is clipped to ContentClipRectPx, which is set only when a
                            // content offset moved ContentBoundsPx.
                            using (graphics.SetClip(fdp.ContentClipRectPx))
                                DrawContent(graphics, ref fdp);
                        }
                    }
                }
                // bookmark
                if (this.RenderObject.Bookmark != null || this.RenderObject.Hyperlink != null)
                {
                    // The link area is the content rectangle cut to its clip, so a content offset
                    // does not spread it; if the result is empty, neither the bookmark nor the
                    // hyperlink is written.
                    var r = fdp.ContentBoundsPx;
                    if (fdp.ContentClipRectPx.HasValue)
                        r.Intersect(fdp.ContentClipRectPx.Value);
                    if (!r.IsEmpty)
                    {
                        if (this.RenderObject.Bookmark != null)
                            graphics.WriteBookmark(this.RenderObject.Bookmark, r);
                        if (this.RenderObject.Hyperlink != null)
                            graphics.WriteHyperlink(this.RenderObject.Hyperlink, r);
                    }
                }
                // borders
                DrawBorders(graphics, ref fdp);
            }
            finally
            {
                // The path exists only when BuildDrawParams found a rounded corner, hence the null
                // check before disposing.
                if(fdp.Borders.RoundBordersPath != null)
                {
                    fdp.Borders.RoundBordersPath.Dispose();
                    fdp.Borders.RoundBordersPath = null;
                }
            }
        }
        /// <summary>
        /// Keeps spacing only on sides where this fragment is the object's edge, whatever the split
        /// mode. Example: with spacing 5 on every side, the upper fragment of a vertically split
        /// object gets (5,5,5,0).
        /// </summary>
        public Thickness GetSpacing()
        {
            var r = this.RenderObject.Style.Spacing;
            if(!this.IsLeftEdge)
                r.Left = 0;
            if (!this.IsTopEdge)
                r.Top = 0;
            if (!this.IsRightEdge)
                r.Right = 0;
            if (!this.IsBottomEdge)
                r.Bottom = 0;
            return r;
        }
        /// <summary>
        /// Unlike spacing, padding is dropped at a cut side only in Continue mode; any other split
        /// mode repeats the padding at the seam. Left and right read BordersSplitHorzMode, while
        /// top and bottom read BordersSplitVertMode.
        /// </summary>
        public Thickness GetPadding()
        {
            var r = this.RenderObject.Style.Padding;
            if (!this.IsLeftEdge && this.RenderObject.BordersSplitHorzMode == BordersSplitMode.Continue)
                r.Left = 0;
            if (!this.IsTopEdge && this.RenderObject.BordersSplitVertMode == BordersSplitMode.Continue)
                r.Top = 0;
            if (!this.IsRightEdge && this.RenderObject.BordersSplitHorzMode == BordersSplitMode.Continue)
                r.Right = 0;
            if (!this.IsBottomEdge && this.RenderObject.BordersSplitVertMode == BordersSplitMode.Continue)
                r.Bottom = 0;
            return r;
        }
        /// <summary>
        /// Returns border widths in document units for the sides this fragment draws. The Top and
        /// Bottom checks read the vertical split mode, as BuildDrawParams does for those sides.
        /// </summary>
        public Thickness GetBorders()
        {
            // A side with DashStyle.None adds no width even when its Width is set, and a side is
            // counted under the same edge and split rules BuildDrawParams uses to create it.
            var border = this.RenderObject.Style.GetBorder();
            Thickness thk;
            thk = new Thickness();
            if (border.Left.Style != DashStyle.None)
                if (this.IsLeftEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.Continue)
                    thk.Left = border.Left.Width;
            if (border.Top.Style != DashStyle.None)
                if (this.IsTopEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.Continue)
                    thk.Top = border.Top.Width;
            if (border.Right.Style != DashStyle.None)
                if (this.IsRightEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.Continue)
                    thk.Right = border.Right.Width;
            if (border.Bottom.Style != DashStyle.None)
                if (this.IsBottomEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.Continue)
                    thk.Bottom = border.Bottom.Width;
            return thk;
        }
        public Rect GetContentBounds(Rect bounds)
        {
            // Does in document units what BuildDrawParams does in pixels for content: spacing
            // first, then padding, then borders by mode. Rdl subtracts no border, C1Report
            // subtracts half of each width, and other modes subtract the full width; a render
            // object with no document counts as default mode. Example: bounds (0,0,100,50) with
            // spacing 1, padding 2 and 2-unit borders on every edge give (5,5,90,40) by default
            // and (4,4,92,42) in C1Report.
            Rect r = bounds;
            // subtract spacing
            r.Deflate(GetSpacing());
            // subtract padding
            r.Deflate(GetPadding());
            var bordersMode = this.RenderObject.Document == null
                ? BordersModeEnum.Default
                : this.RenderObject.Document.CompatibilityOptions.BordersMode;
            // RDL mode - border do not act as bounds, just being drawn; so no reason to deflate.
            if (bordersMode == BordersModeEnum.Rdl)
                return r;
            // subtract borders
            var border = GetBorders();
            if (bordersMode == BordersModeEnum.C1Report)
            {
                r.X += border.Left / 2;
                r.Y += border.Top / 2;
                r.Width -= border.Left / 2 + border.Right / 2;
                r.Height -= border.Top / 2 + border.Bottom / 2;
            }
            else
            {
                r.Deflate(border);
            }
            return r;
        }
        /// <summary>
        /// Uses the stored Bounds, so the result is in the parent's content coordinates.
        /// </summary>
        public Rect GetContentBounds()
        {
            return GetContentBounds(_bounds);
        }
        /// <summary>
        /// Gives the point, relative to this fragment's Bounds origin and in document units, from
        /// which child Bounds are measured. It applies side by side the same left and top shifts as
        /// GetContentBounds: spacing only on an actual edge, padding also at a non-Continue seam,
        /// and a border term of nothing in Rdl, half the width in C1Report and the full width
        /// otherwise. Example: a left edge with spacing 1, padding 2 and a 2-unit left border gives
        /// X = 5 by default and 4 in C1Report.
        /// </summary>
        public Point GetTopLeftChildrenOffset()
        {
            var thkSpacing = this.RenderObject.Style.Spacing;
            var thkPadding = this.RenderObject.Style.Padding;
            var border = this.RenderObject.Style.GetBorder();
            Point offs;
            offs = new Point();
            if (IsLeftEdge)
            {
                offs.X = thkSpacing.Left;
                offs.X += thkPadding.Left;
            }
            else if (this.RenderObject.BordersSplitHorzMode != BordersSplitMode.Continue)
            {
                offs.X = thkPadding.Left;
            }
            if (IsTopEdge)
            {
                offs.Y = thkSpacing.Top;
                offs.Y += thkPadding.Top;
            }
            else if (this.RenderObject.BordersSplitVertMode != BordersSplitMode.Continue)
            {
                offs.Y = thkPadding.Top;
            }
            // A null border skips only the border term; spacing and padding still count.
            if (border != null)
            {
                var bordersMode = this.RenderObject.Document == null
                   ? BordersModeEnum.Default
                   : this.RenderObject.Document.CompatibilityOptions.BordersMode;
                switch (bordersMode)
                {
                    case BordersModeEnum.Rdl:
                        break;
                    case BordersModeEnum.C1Report:
                        if (border.Left.Style != DashStyle.None)
                            if (this.IsLeftEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.Continue)
                                offs.X += border.Left.Width / 2;
                        if (border.Top.Style != DashStyle.None)
                            if (this.IsTopEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.Continue)
                                offs.Y += border.Top.Width / 2;
                        break;
                    default:
                        if (border.Left.Style != DashStyle.None)
                            if (this.IsLeftEdge || this.RenderObject.BordersSplitHorzMode != BordersSplitMode.Continue)
                                offs.X += border.Left.Width;
                        if (border.Top.Style != DashStyle.None)
                            if (this.IsTopEdge || this.RenderObject.BordersSplitVertMode != BordersSplitMode.Continue)
                                offs.Y += border.Top.Width;
                        break;
                }
            }
            return offs;
        }
        /// <summary>
        /// Removes only the spacing that GetSpacing keeps on edge sides; padding and borders stay
        /// inside the result.
        /// </summary>
        public Rect GetBoundsWithoutSpacing(Rect bounds)
        {
            var r = bounds;
            r.Deflate(GetSpacing());
            return r;
        }
        public Rect GetBoundsWithoutSpacing()
        {
            return GetBoundsWithoutSpacing(_bounds);
        }
        /// <summary>
        /// Gets fragment bounds on the page.
        /// </summary>
        public Rect GetPageBounds()
        {
            // Starts from Bounds in the parent's content coordinates and adds, for each ancestor
            // fragment, its bounds position plus its children offset. Example: a child at (10,10)
            // inside a parent at (50,100) whose children offset is (5,5) lands at (65,115). A
            // fragment directly under a page returns its Bounds unchanged.
            var r = _bounds;
            var parent = this.ParentFragment;
            while (parent != null)
            {
                var offs = parent.GetTopLeftChildrenOffset();
                r.X += offs.X + parent._bounds.X;
                r.Y += offs.Y + parent._bounds.Y;
                parent = parent.ParentFragment;
            }
            return r;
        }
        public Point GetTopLeftChildrenOffsetRelativeToPage()
        {
            // The recursion adds up the same terms as the loop in GetPageBounds, plus this
            // fragment's own children offset, giving the page position where its children's Bounds
            // start.
            Point offs = GetTopLeftChildrenOffset();
            offs.X += _bounds.X;
            offs.Y += _bounds.Y;
            var parent = this.ParentFragment;
            if (parent != null)
            {
                var p = parent.GetTopLeftChildrenOffsetRelativeToPage();
                offs.X += p.X;
                offs.Y += p.Y;
            }
            return offs;
        }
        /// <summary>
        /// Depth-first, with this fragment added before its descendants. The caller's list is
        /// appended to, not cleared, and every fragment of ro in the subtree is collected.
        /// </summary>
        public void GetRenderObjectFragments(RenderObject ro, List<RenderFragment> fragments)
        {
            if (this.RenderObject == ro)
            {
                fragments.Add(this);
            }
            // HasChildFragments is tested first because the base ChildFragments returns null and
            // the container getter would allocate an empty collection.
            if (this.HasChildFragments)
            {
                foreach (var rf in this.ChildFragments)
                {
                    rf.GetRenderObjectFragments(ro, fragments);
                }
            }
        }
        #endregion
        #region ** fields
        /// <summary>
        /// RenderImageFragment.CreateSame passes this same object to its clone, so clones made that
        /// way share it.
        /// </summary>
        private RenderObject _renderObject;
        /// <summary>
        /// Holds either a page object or the owner of the collection this fragment sits in; Page
        /// and the upward coordinate walks follow it.
        /// </summary>
        private IPageObject _parent;
        /// <summary>
        /// The low four bits hold the edge flags defined below; EdgeFlags reads and writes just
        /// those bits.
        /// </summary>
        private int _flags;
        /// <summary>
        /// In document units, relative to the parent's content area; DrawContent of a container
        /// converts it to pixels before drawing.
        /// </summary>
        private Rect _bounds;
        private Thickness _backgroundOffset;
        private Thickness _contentOffset;
        // flags
        private const int c_flgLeftEdge = 0x01;
        private const int c_flgTopEdge = 0x02;
        private const int c_flgRightEdge = 0x04;
        private const int c_flgBottomEdge = 0x08;
        /// <summary>
        /// Highest edge bit, visible to derived types.
        /// </summary>
        protected const int c_flgMax = 0x08;
        // default flags
        private const int c_DefFlags = c_flgLeftEdge | c_flgTopEdge | c_flgRightEdge | c_flgBottomEdge;  // default flags.
        #endregion
    }
    /// <summary>
    /// Collection of render fragments.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderFragmentCollection : System.Collections.ObjectModel.Collection<RenderFragment>, ICloneableObject
    {
        /// <summary>
        /// Virtual so that Assign can build a destination of the same collection type as its
        /// source.
        /// </summary>
        internal virtual RenderFragmentCollection CreateSame()
        {
            return new RenderFragmentCollection();
        }
        /// <summary>
        /// Makes dst a deep copy of src owned by owner. A null src detaches dst and sets the
        /// caller's reference to null; a null dst is created from src and given owner; an existing
        /// dst keeps its own owner and is refilled. dst is passed by ref so that both the null case
        /// and a new collection replace the caller's field.
        /// </summary>
        internal static void Assign(IPageObject owner, RenderFragmentCollection src, ref RenderFragmentCollection dst)
        {
            if(src == null)
            {
                if (dst != null)
                {
                    dst._owner = null;
                }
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
        /// <summary>
        /// Gets and sets collection owner.
        /// </summary>
        internal IPageObject Owner { get { return _owner; } set { _owner = value; } }
 
        /// <summary>
        /// Parents are reset before the base empties the list, while the items can still be
        /// enumerated.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
                item.Parent = null;
            base.ClearItems();
        }
        /// <summary>
        /// This is what links a child to its container: the new item's Parent becomes the owner,
        /// and an item added while the collection has no owner gets a null parent.
        /// </summary>
        protected override void InsertItem(int index, RenderFragment item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
        }
        protected override void RemoveItem(int index)
        {
            // The item is read first because the index no longer refers to it once the base
            // removes it.
            var oldItem = this[index];
            base.RemoveItem(index);
            oldItem.Parent = null;
        }
        protected override void SetItem(int index, RenderFragment item)
        {
            // The replaced item is captured before the base overwrites the slot; the new item is
            // parented to the owner and the old one loses its parent.
            var oldItem = this[index];
            base.SetItem(index, item);
            item.Parent = _owner;
            oldItem.Parent = null;
        }
       
        /// <summary>
        /// Copies values from <paramref name="source"/> collection into this collection.
        /// Collections must be of the same type, otherwise exception is thrown.
        /// </summary>
        /// <param name="source">Source collection.</param>
        public void AssignFrom(RenderFragmentCollection source)
        {
            // Each source fragment is cloned with CreateSame and AssignFrom, so the result holds
            // new fragment objects; Add goes through InsertItem and parents every copy to this
            // collection's owner.
            this.Clear();
            foreach (var rf in source)
            {
                var rfCopy = rf.CreateSame();
                rfCopy.AssignFrom(rf);
                this.Add(rfCopy);
            }
        }
        public void GetRenderObjectFragments(RenderObject ro, List<RenderFragment> fragments)
        {
            // Each top-level fragment's subtree is searched in collection order, and matches are
            // appended to the caller's list.
            foreach (var rf in this)
            {
                rf.GetRenderObjectFragments(ro, fragments);
            }
        }
        /// <summary>
        /// Find render fragment in the collection structure by bookmark info.
        /// </summary>
        public RenderFragment FindBookmark(string bookmark)
        {
            // Depth-first in collection order: a fragment is tested before its children, and the
            // first match wins. The test is string equality, so a null bookmark argument matches
            // the first fragment whose object has a null Bookmark.
            foreach (var rf in this)
            {
                if (rf.RenderObject.Bookmark == bookmark)
                    return rf;
                if (rf.HasChildFragments)
                {
                    var rfResult = rf.ChildFragments.FindBookmark(bookmark);
                    if (rfResult != null)
                        return rfResult;
                }
            }
            return null;
        }
        #region ** ICloneableObject
        object ICloneableObject.CreateSame()
        {
            return this.CreateSame();
        }
        void ICloneableObject.AssignFrom(object source)
        {
            this.AssignFrom((RenderFragmentCollection)source);
        }
        #endregion
        #region ** fields
        private IPageObject _owner;
        #endregion
    }
    /// <summary>
    /// Fragment that can contain child fragments.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderContainerFragment : RenderFragment
    {
        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderContainerFragment"/> class.
        /// </summary>
        public RenderContainerFragment(RenderObject renderObject)
            : base(renderObject)
        {
        }
        #endregion
        #region ** implementation
        /// <summary>
        /// Coordinates are in document units. xOffs and yOffs move this fragment's content bounds
        /// from its parent's content space onto the page, and that rectangle cut to clipRectPage
        /// limits where children can be hit. If no child contains the point, or the point lies
        /// outside that area, the container reports itself through the base method.
        /// </summary>
        protected internal override void CalcHitTest(BELVIVAN.Document.Util.IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            if (this.HasChildFragments)
            {
                Rect r = this.GetContentBounds();
                r.X += xOffs;
                r.Y += yOffs;
                Rect rClip = clipRectPage;
                rClip.Intersect(r);
                if (rClip.Contains(ptPage))
                {
                    // Children are tried from last to first, the reverse of DrawContent's order,
                    // so the one drawn on top wins; the first child that contains the point
                    // handles it and the loop stops.
                    for (int i = _children.Count - 1; i >= 0; i--)
                    {
                        var rfChild = _children[i];
                        Rect rChild = rfChild.Bounds;
                        // Child Bounds are relative to the content origin r. Each child is tested
                        // against its rectangle cut to rClip and is handed that rectangle, so a
                        // child overflowing the content area cannot be hit outside it; r.X and r.Y
                        // become the child's offsets.
                        rChild.X += r.X;
                        rChild.Y += r.Y;
                        rChild.Intersect(rClip);
                        if (rChild.Contains(ptPage))
                        {
                            rfChild.CalcHitTest(tmc, hti, ptPage, rChild, r.X, r.Y);
                            // The child's values win, and the container only fills what the child
                            // left empty, so the innermost hyperlink or tooltip is reported.
                            if (hti.Hyperlink == null)
                                hti.Hyperlink = this.RenderObject.Hyperlink;
                            if (string.IsNullOrEmpty(hti.ToolTip))
                                hti.ToolTip = this.RenderObject.ToolTip;
                            return;
                        }
                    }
                }
            }
            base.CalcHitTest(tmc, hti, new Point(ptPage.X, ptPage.Y), clipRectPage, xOffs, yOffs);
        }
        /// <summary>
        /// Draws content.
        /// </summary>
        protected override void DrawContent(BELVIVAN.Document.Util.C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // An empty content rectangle skips every child. Otherwise children are drawn in
            // collection order at their Bounds converted to pixels and shifted to the
            // ContentBoundsPx origin, the pixel counterpart of GetTopLeftChildrenOffset; each
            // child builds its own draw params through Draw.
            if (fdp.ContentBoundsPx.IsEmpty)
                return;
            if (!this.HasChildFragments)
                return;
            var mu = this.Document.MeasurementUnits;
            foreach (var rf in this.ChildFragments)
            {
                Rect rcBounds = graphics.ToPixels(rf.Bounds, mu);
                rcBounds.X += fdp.ContentBoundsPx.X;
                rcBounds.Y += fdp.ContentBoundsPx.Y;
                rf.Draw(graphics, rcBounds, fdp.VisibilityRectPx, fdp.HighlightingManager);
            }
        }
        #endregion
        #region ** object model
        /// <summary>
        /// Copies values from source fragment into this fragment.
        /// </summary>
        /// <param name="source">Source fragment.</param>
        public override void AssignFrom(RenderFragment source)
        {
            // The base copies geometry and flags. Children are then deep-copied with this fragment
            // as owner, and a source with a null child collection sets _children to null.
            base.AssignFrom(source);
            var src = source as RenderContainerFragment;
            if (src != null)
            {
                RenderFragmentCollection.Assign(this, src._children, ref _children);
            }
        }
        /// <summary>
        /// Returns true if this render fragment has child fragments.
        /// </summary>
        public override bool HasChildFragments { get { return _children != null && _children.Count > 0; } }
        /// <summary>
        /// Gets child fragments.
        /// </summary>
        public override RenderFragmentCollection ChildFragments
        {
            get
            {
                // Created lazily with this fragment as owner, so children added later get this
                // fragment as Parent. Reading this property allocates, which is why callers test
                // HasChildFragments first.
                if (_children == null)
                    _children = new RenderFragmentCollection() { Owner = this };
                return _children;
            }
        }
        #endregion
        #region ** fields
        private RenderFragmentCollection _children;
        #endregion
    }
    /// <summary>
    /// Fragment for a RenderImage: its content step draws the object's image into the content
    /// rectangle, and its background, border, link and hit-test behaviour comes from
    /// RenderFragment.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderImageFragment : RenderFragment
    {
        public RenderImageFragment(RenderImage renderObject)
            : base(renderObject)
        {
        }
        protected override void DrawContent(BELVIVAN.Document.Util.C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            // With an empty content area or no image, only the background, borders and links are
            // drawn. ContentBoundsPx is passed as both rectangle arguments, together with the
            // style's ImageAlign.
            if (fdp.ContentBoundsPx.IsEmpty)
                return;
            var image = this.RenderObject.Image;
            if (image != null)
            {
                var imageAlign = this.RenderObject.Style.ImageAlign;
                graphics.DrawImage(image, fdp.ContentBoundsPx, fdp.ContentBoundsPx, imageAlign);
            }
        }
        #region ** object model
        public override RenderFragment CreateSame()
        {
            // The clone shares the same RenderImage; Bounds, flags and offsets are filled in
            // afterwards by AssignFrom.
            return new RenderImageFragment(this.RenderObject);
        }
        /// <summary>
        /// Hides the base property with a typed view. The cast cannot fail, because the only
        /// constructor takes a RenderImage and the base stores it unchanged.
        /// </summary>
        public new RenderImage RenderObject
        {
            get
            {
                return (RenderImage)base.RenderObject;
            }
        }
        #endregion
    }
}
