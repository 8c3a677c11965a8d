/*
 * Models one laid-out page of a C1Document: size and margins in the document's measurement units,
 * numbering and position fields, and a tree of render fragments whose Bounds are relative to their
 * parent's child origin. Draw converts the page rectangle to pixels, optionally fills it, and lets
 * each top-level fragment draw itself. HitTest classifies the point into a margin or body area,
 * asks the topmost fragment under it for details, and when no text position results walks the
 * whole tree to pick the nearest text fragment. The recursive enumerators supply that walk,
 * accumulating offsets so callbacks get page-relative positions.
 */
using System;
using Serialization = C1.Win.Document.Serialization;
using System.ComponentModel;
using C1.Win.Document.Util;
using SmartAssembly.Attributes;
using System.Reflection;
using C1.Win.Interop;

namespace C1.Win.Document
{
    /// <summary>
    /// Represents a page in <see cref="C1Document"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Page : IPageObject, ICloneableObject, IC1KeyedItem<int>
    {
        private IC1PageOwner _owner;
        private C1Document _document;
        private int _pageIndex; //Gets the value representing the ordinal index of the object in the document.

        private int _pageNo;
        private int _pageCount;

        private int _x;
        private int _y;

        private double _fullWidth;
        private double _fullHeight;
        private Thickness _margins;
        private RenderFragmentCollection _fragments;

        /// <summary>
        /// Creates a new <see cref="C1Page"/> instance for the specified document.
        /// </summary>
        /// <param name="document">The <see cref="C1Document"/> object the page to be created for.</param>
        public C1Page(C1Document document)
        {
            _document = document;
        }

        /// <summary>
        /// Tests eight margin rectangles clockwise from the top-left corner, reusing one Rect and
        /// changing only the fields that differ from the previous rectangle; the first one
        /// containing the point decides the area. With an 8.5 by 11 page and 1-unit margins the
        /// rectangles are (0,0,1,1), (1,0,6.5,1), (7.5,0,1,1), (7.5,1,1,9), (7.5,10,1,1),
        /// (1,10,6.5,1), (0,10,1,1) and (0,1,1,9); the point (4,5) misses all of them and ends as
        /// PageBody.
        /// </summary>
        private void CheckPageArea(HitTestInfo result, Point point)
        {
            Rect rect = new Rect(0, 0, _margins.Left, _margins.Top);
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginLeftTop;
                return;
            }

            rect.X = _margins.Left;
            rect.Width = _fullWidth - _margins.Left - _margins.Right;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginTop;
                return;
            }

            rect.X = _fullWidth - _margins.Right;
            rect.Width = _margins.Right;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginRightTop;
                return;
            }

            // X and Width still hold the right column, so only the vertical span changes here;
            // every later step relies on the same carry-over from the step before it.
            rect.Y = _margins.Top;
            rect.Height = _fullHeight - _margins.Top - _margins.Bottom;

            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginRight;
                return;
            }

            rect.Y = _fullHeight - _margins.Bottom;
            rect.Height = _margins.Bottom;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginRightBottom;
                return;
            }

            rect.X = _margins.Left;
            rect.Width = _fullWidth - _margins.Left - _margins.Right;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginBottom;
                return;
            }

            rect.X = 0;
            rect.Width = _margins.Left;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginLeftBottom;
                return;
            }

            rect.Y = _margins.Top;
            rect.Height = _fullHeight - _margins.Top - _margins.Bottom;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginLeft;
                return;
            }

            // Reached only when no margin rectangle matched; the point is compared with the full
            // page, margins included, and anything outside it is None.
            var insidePage =
                point.X >= 0 &&
                point.X <= _fullWidth &&
                point.Y >= 0 &&
                point.Y <= _fullHeight;

            if (insidePage)
            {
                result.PageArea = PageArea.PageBody;
                return;
            }

            result.PageArea = PageArea.None;
        }

        /// <summary>
        /// Returns min - pos when the first FC test holds, pos - max when the second holds, and 0
        /// otherwise; callers use the result as the distance along one axis from a point to a
        /// fragment's span.
        /// </summary>
        private double GetDistance(double pos, double min, double max)
        {
            if (FC.L(pos, min))
                return min - pos;

            if (FC.G(pos, max))
                return pos - max;

            return 0.0;
        }

        /// <summary>
        /// Callback for the nearest-text search: files a text fragment into one of three candidate
        /// slots of data according to where its shifted bounds sit against pt.Y, and keeps the
        /// better candidate in that slot. It always returns true, so the enumeration visits every
        /// fragment.
        /// </summary>
        private bool FindNearestFragment(
            Util.IC1TextMeasurementContext tmc,
            Point pt,
            IC1TextFragment tf,
            double offsX,
            double offsY,
            FindNearestParagraphData data)
        {
            // A fragment without text is skipped, but true is still returned so the walk goes on.
            if (!tf.HasText(tmc))
                return true;

            // Bounds are relative to the parent's child origin; adding the accumulated offsets
            // puts them in the same page coordinates as pt.
            Rect r = tf.Fragment.Bounds;
            r.X += offsX;
            r.Y += offsY;

            // First branch, taken when both FC checks of Top and Bottom against pt.Y hold: the
            // candidate is scored only by horizontal distance and replaces the H slot when that
            // slot is empty or FC.G holds for the stored distance against the new one.
            if (FC.LEQ(r.Top, pt.Y) && FC.GEQ(r.Bottom, pt.Y))
            {
                // Horizontal.
                var d = GetDistance(pt.X, r.Left, r.Right);
                if (data.HFragment.Fragment == null || FC.G(data.HDistance, d))
                {
                    data.HFragment.Fragment = tf;
                    data.HFragment.OffsX = offsX;
                    data.HFragment.OffsY = offsY;
                    data.HDistance = d;
                }
            }
            else if (FC.L(r.Bottom, pt.Y))
            {
                // Top.
                var vertDist = pt.Y - r.Bottom;

                var horzDist = GetDistance(pt.X, r.Left, r.Right);
                // Because && binds tighter than ||, the slot is replaced when it is empty, when
                // FC.G holds for the stored vertical distance against the new one, or when FC.EQ
                // holds for the vertical distances and FC.G for the horizontal ones. Here the
                // vertical gap is measured from the fragment's Bottom, and the result goes to the
                // T slot.
                if (data.TFragment.Fragment == null ||
                    FC.G(data.TVertDistance, vertDist) ||
                    FC.EQ(data.TVertDistance, vertDist) && FC.G(data.THorzDistance, horzDist))
                {
                    data.TFragment.Fragment = tf;
                    data.TFragment.OffsX = offsX;
                    data.TFragment.OffsY = offsY;
                    data.TVertDistance = vertDist;
                    data.THorzDistance = horzDist;
                }
            }
            else
            {
                // Bottom.
                var vertDist = r.Top - pt.Y;

                var horzDist = GetDistance(pt.X, r.Left, r.Right);
                // Same replacement rule as the branch above, but the vertical gap is taken from
                // the fragment's Top and the result goes to the L slot, which HitTest prefers over
                // the T slot.
                if (data.LFragment.Fragment == null ||
                    FC.G(data.LVertDistance, vertDist) ||
                    FC.EQ(data.LVertDistance, vertDist) && FC.G(data.LHorzDistance, horzDist))
                {
                    data.LFragment.Fragment = tf;
                    data.LFragment.OffsX = offsX;
                    data.LFragment.OffsY = offsY;
                    data.LVertDistance = vertDist;
                    data.LHorzDistance = horzDist;
                }
            }

            return true;
        }

        /// <summary>
        /// Depth-first, parent before children: each fragment that is a TFragment goes to the
        /// callback with the offset of the coordinate space its Bounds are in. A false from the
        /// callback ends the walk at every level, passed up through the bool return.
        /// </summary>
        private bool EnumerateFragments<TFragment>(RenderFragmentCollection fragments, double offsX, double offsY, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {
            double ox, oy;
            foreach (RenderFragment fragment in fragments)
            {
                var tf = fragment as TFragment;
                if (tf != null && !callback.Invoke(tf, offsX, offsY))
                    return false;

                if (fragment.HasChildFragments)
                {
                    // A child's origin is its parent's origin plus the parent's Bounds position
                    // plus GetTopLeftChildrenOffset; for example offsX 0, Bounds.X 2 and off.X 0.5
                    // give the children ox 2.5, and a grandchild under a child at X 1 with no
                    // extra offset gets 3.5.
                    var off = fragment.GetTopLeftChildrenOffset();
                    ox = offsX + fragment.Bounds.X + off.X;
                    oy = offsY + fragment.Bounds.Y + off.Y;
                    if (!EnumerateFragments(fragment.ChildFragments, ox, oy, callback))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same walk, but a fragment that FC.AreIntersecting does not report as meeting bounds is
        /// skipped with its whole subtree, so a child is reached only through ancestors that
        /// passed. bounds is always expressed in the current level's local coordinates.
        /// </summary>
        private bool EnumerateFragments<TFragment>(RenderFragmentCollection fragments, Rect bounds, double offsX, double offsY, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {
            Rect parentBounds = bounds;

            double ox, oy;
            foreach (RenderFragment fragment in fragments)
            {
                if (FC.AreIntersecting(bounds, fragment.Bounds))
                {
                    var tf = fragment as TFragment;
                    if (tf != null && !callback.Invoke(tf, offsX, offsY))
                        return false;

                    if (fragment.HasChildFragments)
                    {
                        var off = fragment.GetTopLeftChildrenOffset();
                        ox = offsX + fragment.Bounds.X + off.X;
                        oy = offsY + fragment.Bounds.Y + off.Y;
                        // Moves bounds into the children's coordinate space by subtracting the
                        // same origin delta that was added to ox and oy; with bounds.X 0, Bounds.X
                        // 2 and off.X 0.5 the children see bounds.X -2.5. Width and Height stay as
                        // in bounds.
                        parentBounds.X = bounds.X - (fragment.Bounds.X + off.X);
                        parentBounds.Y = bounds.Y - (fragment.Bounds.Y + off.Y);
                        if (!EnumerateFragments(fragment.ChildFragments, parentBounds, ox, oy, callback))
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Page-level entry: starts at offset 0 so callbacks receive page coordinates, and does
        /// nothing for a page without fragments, which also keeps the Fragments getter from
        /// creating an empty collection.
        /// </summary>
        internal void EnumerateFragments<TFragment>(EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {
            if (this.HasFragments)
            {
                EnumerateFragments(Fragments, 0.0, 0.0, callback);
            }
        }

        /// <summary>
        /// bounds must be in page coordinates, the space of the top-level fragments' Bounds.
        /// </summary>
        internal void EnumerateFragments<TFragment>(Rect bounds, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {
            if (this.HasFragments)
            {
                EnumerateFragments(Fragments, bounds, 0.0, 0.0, callback);
            }
        }

        /// <summary>
        /// Draws the page on the specified graphics at the specified point.
        /// </summary>
        /// <param name="graphics">The graphics to draw on.</param>
        /// <param name="pointPx">The top left corner of the page, in pixels.</param>
        /// <param name="visibilityRectPx">The visible area, in pixels, or null to draw everything.</param>
        /// <param name="highlightingManager">The highlighting manager.</param>
        /// <param name="drawAttrs">Additional drawing attributes.</param>
        public virtual void Draw(C1Graphics graphics, Point pointPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager, DrawAttrs drawAttrs)
        {
            // The page size comes from FullWidth and FullHeight in the document's measurement
            // units, converted to pixels and anchored at pointPx.
            var pageBoundsPx = new Rect(
                pointPx.X,
                pointPx.Y,
                graphics.ToPixelsX(FullWidth, _document.MeasurementUnits),
                graphics.ToPixelsY(FullHeight, _document.MeasurementUnits));

            if (visibilityRectPx != null)
            {
                // A page lying wholly outside the visible area draws nothing, not even its
                // background; a null visibility rectangle turns this check off.
                if (!visibilityRectPx.Value.IntersectsWith(pageBoundsPx))
                    return;
            }

            // The background is filled before any fragment so fragments paint over it; the
            // transparent color of DrawAttrs.Default skips the fill.
            if (!C1Colors.IsTransparent(drawAttrs.FillColor))
            {
                graphics.FillRectangle(drawAttrs.FillColor, pageBoundsPx);
            }

            if (!HasFragments)
                return;

            // Only top-level fragments are drawn here, in collection order, so later ones cover
            // earlier ones; HitTest scans in reverse for the same reason.
            foreach (var fragment in _fragments)
            {
                // The cast requires graphics to also implement IC1TextMeasurementContext,
                // otherwise InvalidCastException is thrown; each fragment's page-relative Bounds
                // are converted to pixels and then offset by pointPx.
                var r = ((Util.IC1TextMeasurementContext)graphics).ToPixels(fragment.Bounds, _document.MeasurementUnits);
                r.X += pointPx.X;
                r.Y += pointPx.Y;
                fragment.Draw(graphics, r, visibilityRectPx, highlightingManager); 
            }
        }

        /// <summary>
        /// Returns a <see cref="HitTestInfo"/> containing information about the specified point on the page.
        /// </summary>
        /// <param name="tmc">The context for text measurement to be used.</param>
        /// <param name="point">The point to hit-test.</param>
        /// <returns>A <see cref="HitTestInfo"/> containing information about the specified point on the page.</returns>
        public HitTestInfo HitTest(
            Util.IC1TextMeasurementContext tmc,
            Point point)
        {
            // point is in the document's measurement units relative to the page's top-left corner,
            // the same space as Bounds, Margins and the fragments' Bounds.
            var result = new HitTestInfo();

            CheckPageArea(result, point);

            if (HasFragments)
            {
                var pageBounds = this.Bounds;

                // Look top-down to handle overlapping movable elements correctly.
                for (int i = _fragments.Count - 1; i >= 0; i--)
                {
                    var fragment = _fragments[i];

                    if (fragment.Bounds.Contains(point))
                    {
                        // Only the first top-level fragment containing the point, counting from
                        // the end of the collection, gets CalcHitTest, with pageBounds and zero
                        // offsets as its starting frame.
                        fragment.CalcHitTest(tmc, result, point, pageBounds, 0, 0);
                        break;
                    }
                }

                // When the direct hit left no text position, fall back to the text fragment
                // nearest the point anywhere on the page.
                if (result.TextPosition == null)
                {
                    var data = new FindNearestParagraphData();
                    EnumerateFragments<IC1TextFragment>(pageBounds,
                        (p, offsX, offsY) =>
                        {
                            return FindNearestFragment(tmc, point, p, offsX, offsY, data);
                        }
                        );

                    // Preference order is the H slot, then the L slot, then the T slot; when all
                    // are empty, for example on a page without text, TextPosition stays null.
                    FindNearestParagraphData.FragmentInfo hit = data.HFragment;
                    if (hit.Fragment == null)
                        hit = data.LFragment;
                    if (hit.Fragment == null)
                        hit = data.TFragment;

                    if (hit.Fragment != null)
                    {
                        result.TextPosition = hit.Fragment.GetNearestTextPosition(tmc, point, hit.OffsX, hit.OffsY);
                        // IsInsideText is set false whenever the position comes from this
                        // nearest-fragment search.
                        result.IsInsideText = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the document of which this page is a part.
        /// </summary>
        public C1Document Document
        {
            get { return _document; }
        }

        /// <summary>
        /// Gets the parent page section of this page.
        /// </summary>
        public IC1PageOwner Owner
        {
            get { return _owner; }
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            internal set 
            { 
                _owner = value; 
            }
        }

        /// <summary>
        /// Gets the index of the page in the document's page collection.
        /// </summary>
        /// <value>
        /// The index of the page in the document's page collection,
        /// or -1 if the page is not in the document's page collection.
        /// </value>
        public int PageIndex
        {
            get { return _pageIndex; }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            internal set
            {
                _pageIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the full width of the page in the C1Document's measurement units.
        /// </summary>
        public double FullWidth
        {
            get { return _fullWidth; }
            set { _fullWidth = value; }
        }

        /// <summary>
        /// Gets or sets the full height of the page in the measurement units used by C1Document.
        /// </summary>
        public double FullHeight
        {
            get { return _fullHeight; }
            set { _fullHeight = value; }
        }

        /// <summary>
        /// Gets or sets the margins of the page in the C1Document's measurement units.
        /// </summary>
        public Thickness Margins
        {
            get { return _margins; }
            set { _margins = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="C1Page"/> has the child <see cref="Fragments"/> or not.
        /// </summary>
        public bool HasFragments
        {
            get { return _fragments != null && _fragments.Count > 0; }
        }

        /// <summary>
        /// Gets the child <see cref="RenderFragmentCollection"/> of the <see cref="C1Page"/>.
        /// </summary>
        public RenderFragmentCollection Fragments
        {
            get
            {
                // Created on first access with this page as Owner, so merely reading Fragments on
                // an empty page allocates a collection.
                if (_fragments == null)
                    _fragments = new RenderFragmentCollection() { Owner = this };
                return _fragments;
            }
        }

        /// <summary>
        /// Gets the page bounds in full page size units (not a page margins area).
        /// </summary>
        public Rect Bounds
        {
            get { return new Rect(0, 0, FullWidth, FullHeight ); }
        }

        /// <summary>
        /// Gets or sets the page horizontal beginning coordinate in page area.
        /// </summary>
        public int X
        {
            get 
            { 
                return _x; 
            }
            set 
            { 
                _x = value; 
            }
        }

        /// <summary>
        /// Gets or sets the page vertical beginning coordinate in page area.
        /// </summary>
        public int Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        /// <summary>
        /// Gets the index number of the page.
        /// </summary>
        public int PageNo
        {
            get { return _pageNo; }
            set { _pageNo = value; }
        }

        /// <summary>
        /// Gets the number of pages in the document.
        /// </summary>
        public int PageCount
        {
            get { return _pageCount; }
            set { _pageCount = value; }
        }

        #region IPageObject

        IPageObject IPageObject.Parent
        {
            get
            {
                // Do not have parent page in C1Document.
                return null;
            }
        }

        #endregion

        #region ICloneableObject

        /// @exclude
        object ICloneableObject.CreateSame()
        {
            return new C1Page(_document);
        }

        /// @exclude
        void ICloneableObject.AssignFrom(object source)
        {
            var sourcePage = (C1Page)source;

            _document = sourcePage._document;
            _pageNo = sourcePage._pageNo;
            _pageCount = sourcePage._pageCount;
            _x = sourcePage._x;
            _y = sourcePage._y;
            _fullWidth = sourcePage._fullWidth;
            _fullHeight = sourcePage._fullHeight;
            _margins = sourcePage._margins;
            // PageIndex and Owner are not copied, so the target keeps its own; the fragments go to
            // RenderFragmentCollection.Assign together with this page and a reference to
            // _fragments so that method can set the field.
            RenderFragmentCollection.Assign(this, sourcePage._fragments, ref _fragments);
        }

        #endregion

        #region IC1KeyedItem<int>

        int IC1KeyedItem<int>.GetKey()
        {
            // The keyed-collection key is the page index, so a keyed lookup finds this page only
            // under its current PageIndex value.
            return _pageIndex;
        }

        #endregion


        /// <summary>
        /// A class, so the single instance captured by the HitTest lambda keeps every update
        /// between callbacks; the FragmentInfo slots are fields, which lets code assign into their
        /// members in place even though FragmentInfo is a struct.
        /// </summary>
        private class FindNearestParagraphData
        {
            public FragmentInfo HFragment;
            public double HDistance;

            public FragmentInfo LFragment;
            public double LVertDistance;
            public double LHorzDistance;

            public FragmentInfo TFragment;
            public double TVertDistance;
            public double THorzDistance;

            public struct FragmentInfo
            {
                public IC1TextFragment Fragment;
                public double OffsX;
                public double OffsY;
            }
        }
    }
}
