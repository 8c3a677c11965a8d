/*
 * Represents one page as a tree of render fragments placed in page coordinates, with a page size
 * and margins. Draw converts each top-level fragment's bounds to pixels and shifts them by the
 * page's pixel origin. HitTest first sorts the point into a margin region or the body. It then
 * asks the topmost fragment under the point for a text position. If none results, it walks the
 * fragment tree, accumulating parent offsets, to find the nearest text fragment. Copies are made
 * with CreateSame followed by AssignFrom.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.ComponentModel;

using BELVIVAN.Core;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents one page in the document.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class C1Page : IPageObject, ICloneableObject, IC1KeyedItem<int>
    {
        /// <summary>
        /// Set only through the internal Owner setter; nothing in this class assigns it otherwise.
        /// </summary>
        private IC1PageOwner _owner;

        private C1Document _document;

        /// <summary>
        /// Serves as the key returned by IC1KeyedItem&lt;int&gt;.GetKey, so keyed lookups follow
        /// this index.
        /// </summary>
        private int _pageIndex;
        private int _pageNo;
        private int _pageCount;
        private int _x;
        private int _y;
        /// <summary>
        /// Page size is in the document's measurement units; Draw converts it to pixels with
        /// _document.MeasurementUnits.
        /// </summary>
        private double _fullWidth;
        private double _fullHeight;
        /// <summary>
        /// Margins split the page into eight border regions plus a body, as classified by
        /// CheckPageArea.
        /// </summary>
        private Thickness _margins;

        /// <summary>
        /// Created lazily by the Fragments getter and may stay null, which is why HasFragments
        /// checks for null before Count.
        /// </summary>
        private RenderFragmentCollection _fragments;

#region ** object model

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Page"/> class.
		/// </summary>
		/// <param name="document">The document.</param>
		public C1Page(C1Document document)
		{
            // Only the document is stored; size, margins and page numbers stay at zero until
            // assigned.
            _document = document;
        }

#endregion

#region ** hit testing

        /// <summary>
        /// Moves one rectangle clockwise around the border: top-left corner, top strip, top-right
        /// corner, right strip, bottom-right corner, bottom strip, bottom-left corner, left strip.
        /// Each step changes only the coordinates that differ from the previous region, so the
        /// order cannot be rearranged. Rect.Contains includes edges, so a point on a shared edge
        /// goes to the region checked first. For a 100x100 page with 10-unit margins, (5,5) is
        /// MarginLeftTop, (50,5) is MarginTop, (95,50) is MarginRight and (50,50) is PageBody.
        /// </summary>
        void CheckPageArea(HitTestInfo result, Point point)
        {
            Rect rect = new Rect(0, 0, _margins.Left, _margins.Top);
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginLeftTop;
                return;
            }

            // Y and Height still cover the top margin row from the corner test.
            rect.X = _margins.Left;
            rect.Width = _fullWidth - _margins.Left - _margins.Right;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginTop;
                return;
            }

            // Keeps the top row and moves to the right margin column.
            rect.X = _fullWidth - _margins.Right;
            rect.Width = _margins.Right;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginRightTop;
                return;
            }

            // X and Width still describe the right column; only the vertical span moves to the
            // middle band.
            rect.Y = _margins.Top;
            rect.Height = _fullHeight - _margins.Top - _margins.Bottom;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginRight;
                return;
            }

            // Keeps the right column and moves to the bottom margin row.
            rect.Y = _fullHeight - _margins.Bottom;
            rect.Height = _margins.Bottom;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginRightBottom;
                return;
            }

            // Keeps the bottom row and moves back to the content-width column.
            rect.X = _margins.Left;
            rect.Width = _fullWidth - _margins.Left - _margins.Right;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginBottom;
                return;
            }

            // Keeps the bottom row and moves to the left margin column.
            rect.X = 0;
            rect.Width = _margins.Left;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginLeftBottom;
                return;
            }

            // Keeps the left column and moves to the middle band.
            rect.Y = _margins.Top;
            rect.Height = _fullHeight - _margins.Top - _margins.Bottom;
            if (rect.Contains(point))
            {
                result.PageArea = PageArea.MarginLeft;
            }
            else if (point.X >= 0 && point.X <= _fullWidth && point.Y >= 0 && point.Y <= _fullHeight)
            {
                // Inside the page but in no margin rectangle; points off the page fall to None
                // below.
                result.PageArea = PageArea.PageBody;
            }
            else
            {
                result.PageArea = PageArea.None;
            }
        }        

        /// <summary>
        /// Gives the distance from pos to the interval [min, max], or zero inside it. For [5, 9],
        /// pos 3 gives 2, pos 12 gives 3 and pos 7 gives 0.
        /// </summary>
        double GetDistance(double pos, double min, double max)
        {
            if (FC.L(pos, min))
                return min - pos;

            if (FC.G(pos, max))
                return pos - max;

            return 0;
        }

        /// <summary>
        /// Holds the best candidates found during one nearest-text search. HFragment is a fragment
        /// whose vertical span contains the point, ranked by horizontal distance. TFragment ends
        /// above the point and LFragment starts below it; both are ranked by vertical gap, then
        /// horizontal distance.
        /// </summary>
        private class FindNearestParagraphData
        {
            /// <summary>
            /// OffsX and OffsY are the accumulated page offsets of the fragment's parent;
            /// GetNearestTextPosition needs them later to map the point.
            /// </summary>
            public struct FragmentInfo
            {
                public IC1TextFragment Fragment;
                public double OffsX;
                public double OffsY;
            }

            public FragmentInfo HFragment;
            public double HDistance = 0;

            public FragmentInfo LFragment;
            public double LVertDistance = 0;
            public double LHorzDistance = 0;

            public FragmentInfo TFragment;
            public double TVertDistance = 0;
            public double THorzDistance = 0;
        }

        /// <summary>
        /// Acts as the enumeration callback and returns true in every case, so every text fragment
        /// in range is visited. Fragments without text are skipped. Replacement needs a strictly
        /// smaller distance, so on a tie the first fragment found stays.
        /// </summary>
        bool FindNearestFragment(IC1TextMeasurementContext tmc, Point pt, IC1TextFragment tf, double offsX, double offsY, FindNearestParagraphData data)
        {
            if (!tf.HasText(tmc))
                return true;

            // Bounds are relative to the parent, so the accumulated offsets shift them into page
            // coordinates.
            Rect pfb = tf.Fragment.Bounds;
            pfb.X += offsX;
            pfb.Y += offsY;

            // The point's Y lies within the fragment's vertical span, edges included.
            if (FC.LEQ(pfb.Top, pt.Y) && FC.GEQ(pfb.Bottom, pt.Y))
            {
                double dist = GetDistance(pt.X, pfb.Left, pfb.Right);
                if (data.HFragment.Fragment == null || FC.G(data.HDistance, dist))
                {
                    data.HFragment.Fragment = tf;
                    data.HFragment.OffsX = offsX;
                    data.HFragment.OffsY = offsY;
                    data.HDistance = dist;
                }
            }
            else if (FC.L(pfb.Bottom, pt.Y))
            {
                // The fragment ends above the point; for a bottom of 40 and pt.Y of 50 the gap is
                // 10.
                double vertDist = pt.Y - pfb.Bottom;
                double horzDist = GetDistance(pt.X, pfb.Left, pfb.Right);
                // A smaller vertical gap wins; with an equal gap, the smaller horizontal distance
                // wins.
                if (data.TFragment.Fragment == null || FC.G(data.TVertDistance, vertDist) ||
                  (FC.EQ(data.TVertDistance, vertDist) && FC.G(data.THorzDistance, horzDist)))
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
                // Only remaining case: the fragment's top is below the point.
                double vertDist = pfb.Top - pt.Y;
                double horzDist = GetDistance(pt.X, pfb.Left, pfb.Right);
                if (data.LFragment.Fragment == null || FC.G(data.LVertDistance, vertDist) ||
                  (FC.EQ(data.LVertDistance, vertDist) && FC.G(data.LHorzDistance, horzDist)))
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
        /// Depth-first walk that visits a parent before its children. Children get offsets equal to
        /// the parent's offset plus the parent's bounds origin plus GetTopLeftChildrenOffset. With
        /// offset 0, parent X 20 and child offset 5, children get offsX 25. A false result from the
        /// callback stops the whole walk and propagates up.
        /// </summary>
        private bool EnumerateFragments<TFragment>(RenderFragmentCollection fragments, double offsX, double offsY, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {
            foreach (var fragment in fragments)
            {
                TFragment tf = fragment as TFragment;
                if (tf != null)
                {
                    if (!callback(tf, offsX, offsY))
                        return false;
                }

                if (fragment.HasChildFragments)
                {
                    Point childOffset = fragment.GetTopLeftChildrenOffset();
                    double childOffsX = offsX + fragment.Bounds.X + childOffset.X;
                    double childOffsY = offsY + fragment.Bounds.Y + childOffset.Y;
                    if (!EnumerateFragments(fragment.ChildFragments, childOffsX, childOffsY, callback))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same walk, but it descends only into fragments whose bounds intersect the query
        /// rectangle. The rectangle is moved into each child level's coordinates: query X 100,
        /// fragment X 20 and child offset 5 give 75 at the child level.
        /// </summary>
        private bool EnumerateFragments<TFragment>(RenderFragmentCollection fragments, Rect bounds, double offsX, double offsY, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {         
            // The working copy keeps the width and height, while bounds itself stays in this
            // level's coordinates for every sibling test.
            var fragBounds = bounds;

            foreach (var fragment in fragments)            
                if (FC.AreIntersecting(bounds, fragment.Bounds))
                {
                    TFragment tf = fragment as TFragment;
                    if (tf != null)
                    {
                        if (!callback(tf, offsX, offsY))
                            return false;                        
                    } 

                    if (fragment.HasChildFragments)
                    {
                        Point childOffset = fragment.GetTopLeftChildrenOffset();
                        double childOffsX = offsX + fragment.Bounds.X + childOffset.X;
                        double childOffsY = offsY + fragment.Bounds.Y + childOffset.Y;
                        fragBounds.X = bounds.X - (fragment.Bounds.X + childOffset.X);
                        fragBounds.Y = bounds.Y - (fragment.Bounds.Y + childOffset.Y);
                        if (!EnumerateFragments(fragment.ChildFragments, fragBounds, childOffsX, childOffsY, callback))
                            return false;
                    }
                }             

            return true;
        }

        /// <summary>
        /// Starts at the page origin with zero offsets and does nothing when the page has no
        /// fragments.
        /// </summary>
        internal void EnumerateFragments<TFragment>(EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {
            if (HasFragments)        
                EnumerateFragments(_fragments, 0, 0, callback);
        }

        /// <summary>
        /// The bounds are in page coordinates, matching the zero starting offsets.
        /// </summary>
        internal void EnumerateFragments<TFragment>(Rect bounds, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
        {
            if (HasFragments)
                EnumerateFragments(_fragments, bounds, 0, 0, callback);
        }

#endregion

        /// <summary>
        /// Draws paged fragments.
        /// </summary>
        public virtual void Draw(C1Graphics graphics, Point pointPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager, DrawAttrs drawAttrs)
        {
            // Page rectangle in pixels, anchored at pointPx and sized from the page's
            // document-unit size.
            Rect rectPx = new Rect(pointPx.X, pointPx.Y, graphics.ToPixelsX(FullWidth, _document.MeasurementUnits), graphics.ToPixelsY(FullHeight, _document.MeasurementUnits));

            // When a visibility rectangle is given and misses the page, nothing is drawn; a null
            // rectangle always draws.
            if (visibilityRectPx != null ? !visibilityRectPx.Value.IntersectsWith(rectPx) : false)
                return;

            // The background is filled before fragments so they paint over it, even for a page
            // without fragments.
            if (!drawAttrs.FillColor.IsTransparent())
            {
                graphics.FillRectangle(drawAttrs.FillColor, rectPx);
            }

            if (!HasFragments)
                return;
            
            // Draws only top-level fragments, in collection order, so later ones paint over
            // earlier ones.
            foreach (RenderFragment fragment in _fragments)
            {
                // Fragment bounds are page-relative document units; they are converted to pixels
                // and then offset by the page origin.
                Rect b = ((IC1TextMeasurementContext)graphics).ToPixels(fragment.Bounds, _document.MeasurementUnits);
                b.X += pointPx.X;
                b.Y += pointPx.Y;
                fragment.Draw(graphics, b, visibilityRectPx, highlightingManager);
            }
        }

        /// <summary>
        /// Performs hit testing.
        /// </summary>
        /// <param name="point">The hit position in page coordinates.</param>
        /// <returns>Hit testing result.</returns>
        public HitTestInfo HitTest(IC1TextMeasurementContext tmc, Point point)
        {
            // Margin classification runs first and is kept whatever the fragment search finds.
            HitTestInfo result = new HitTestInfo();
            CheckPageArea(result, point);

            if (HasFragments)
            {
                // The whole page rectangle, so the fallback search considers every fragment
                // intersecting the page.
                Rect fragBounds = Bounds;
                // Scans backward because Draw paints in forward order, so the last containing
                // fragment is the one visible on top; only that one is hit-tested.
                for (int i = _fragments.Count - 1; i >= 0; i--)
                {
                    RenderFragment fragment = _fragments[i];
                    if (fragment.Bounds.Contains(point))
                    {
                        fragment.CalcHitTest(tmc, result, point, fragBounds, 0, 0);
                        break;
                    }
                }

                // Fallback when the direct hit gave no text position, including when no fragment
                // contains the point.
                if (result.TextPosition == null)
                {
                    FindNearestParagraphData data = new FindNearestParagraphData();
                    EnumerateFragments<IC1TextFragment>(fragBounds, (p, offsX, offsY) => FindNearestFragment(tmc, point, p, offsX, offsY, data));

                    // Prefers a fragment on the point's row, then the nearest one below, then the
                    // nearest one above.
                    FindNearestParagraphData.FragmentInfo fi = data.HFragment;
                    if (fi.Fragment == null)
                        fi = data.LFragment;
                    if (fi.Fragment == null)
                        fi = data.TFragment;

                    if (fi.Fragment != null)
                    {
                        result.TextPosition = fi.Fragment.GetNearestTextPosition(tmc, point, fi.OffsX, fi.OffsY);
                        // The position was derived from a nearby fragment, not from text under the
                        // point.
                        result.IsInsideText = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        public C1Document Document
        {
            [DebuggerStepThrough()]
            get { return _document; }
        }

        /// <summary>
        /// Gets the owner of the <see cref="C1Page"/>.
        /// </summary>
        public IC1PageOwner Owner
        {
            [DebuggerStepThrough()]
            get { return _owner; }
            [DebuggerStepThrough()]
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscateAttribute]
            internal set { _owner = value; }
        }

		/// <summary>
		/// Gets the index of pages in the <see cref="C1Document"/>.
		/// </summary>
		public int PageIndex
        {
            [DebuggerStepThrough()]
            get { return _pageIndex; }
            [DebuggerStepThrough()]
            [System.Reflection.Obfuscation(Exclude = true)]
            [SmartAssembly.Attributes.DoNotObfuscateAttribute]
            internal set { _pageIndex = value; }
        }

        /// <summary>
        /// Gets or sets the full width of the page.
        /// </summary>
        public double FullWidth
        {
            [DebuggerStepThrough()]
            get
            {
                return _fullWidth;
            }
            [DebuggerStepThrough()]
            set
            {
                _fullWidth = value;
            }
        }

        public double FullHeight
        {
            [DebuggerStepThrough()]
            get
            {
                return _fullHeight;
            }
            [DebuggerStepThrough()]
            set
            {
                _fullHeight = value;
            }
        }

		/// <summary>
		/// Gets or sets the page margins.
		/// </summary>
		public Thickness Margins
        {
            [DebuggerStepThrough()]
            get { return _margins; }
            [DebuggerStepThrough()]
            set { _margins = value; }
        }

		/// <summary>
		/// Gets a value indicating whether the fragments is not empty.
		/// </summary>
		/// <value><c>true</c> if this instance has fragments; otherwise, <c>false</c>.</value>
		public bool HasFragments
        {
            [DebuggerStepThrough()]
            get { return _fragments != null && _fragments.Count > 0; }
        }

		/// <summary>
		/// Gets the fragments.
		/// </summary>
		public RenderFragmentCollection Fragments
        {
            [DebuggerStepThrough()]
            get
            {
                if (_fragments == null)
                    _fragments = new RenderFragmentCollection { Owner = this };

                return _fragments;
            }
        }

		/// <summary>
		/// Gets the bounds of page.
		/// </summary>
		public Rect Bounds
        {
            // Always starts at the origin, so fragment bounds and hit points share this page-unit
            // space.
            [DebuggerStepThrough()]
            get { return new Rect(0, 0, FullWidth, FullHeight); }
        }

		/// <summary>
		/// Gets or sets the X-pos of page in pixels.
		/// </summary>
		public int X
        {
            [DebuggerStepThrough()]
            get { return _x; }
            [DebuggerStepThrough()]
            set { _x = value; }
        }

		/// <summary>
		/// Gets or sets the Y-pos of page in pixels.
		/// </summary>
		public int Y
        {
            [DebuggerStepThrough()]
            get { return _y; }
            [DebuggerStepThrough()]
            set { _y = value; }
        }

		/// <summary>
		/// Gets or sets the page number associated with the page.
		/// </summary>
		/// <value>The page number.</value>
		/// <remarks>
        /// <para>The page number of a page is the page number
        /// printed on the page. It is not necessarily the same as the page's index in the document.
        ///</para>
        ///<para>
        /// For example, consider a 10 page document with page numbering that starts on the third page.
        /// The value of the <see cref="PageNo"/> property for the first page will be 1 even
        /// though the page's index in the <see cref="C1Document.Pages"/> collection is 0.
        ///</para>
		/// </remarks>
        public int PageNo
        {
            [DebuggerStepThrough()]
            get { return _pageNo; }
            [DebuggerStepThrough()]
            set { _pageNo = value; }
        }

		/// <summary>
		/// Gets or sets the total number of pages in the document.
		/// </summary>
		/// <value>The page count.</value>
		public int PageCount
        {
            [DebuggerStepThrough()]
            get { return _pageCount; }
            [DebuggerStepThrough()]
            set { _pageCount = value; }
        }

		// IPageObject

		IPageObject IPageObject.Parent
        {
            // A page is a root object with no parent.
            [DebuggerStepThrough()]
            get { return null; }
        }

		// ICloneableObject

		/// <summary>
		/// CreateSame realization.
		/// </summary>
		/// <returns>New instance.</returns>
		object ICloneableObject.CreateSame()
        {
            // Carries only the document; AssignFrom supplies the rest of the state.
            return new C1Page(_document);
        }

		/// <summary>
		/// AssignFrom realization.
		/// </summary>
		/// <param name="source"></param>
		void ICloneableObject.AssignFrom(object source)
        {
            // The cast throws if the source is not a C1Page.
            C1Page page = (C1Page)source;

            // _pageIndex and _owner are not copied, so the target keeps its own key and owner.
            _document = page._document;
            _pageNo = page._pageNo;
            _pageCount = page._pageCount;
            _x = page._x;
            _y = page._y;
            _fullWidth = page._fullWidth;
            _fullHeight = page._fullHeight;
            _margins = page._margins;

            // Fragments go through RenderFragmentCollection.Assign with a ref to the field, since
            // the field may still be null.
            RenderFragmentCollection.Assign(this, page._fragments, ref _fragments);
        }

        int IC1KeyedItem<int>.GetKey()
        {
            return _pageIndex;
        }
    }
}
