using System;
using System.Collections.Generic;

namespace C1.FenleVel
{
    // What 217's own RenderArea (src/FenleVel/RenderArea.cs) and DebugUtils (src/FenleVel/Debug) call on the engine's
    // render objects and fragments and no part held: the qualities an object's default flags add, its
    // resolved info (made by CreateResolvedInfo, an area's kind for a RenderArea), the data-binding hook of its
    // children, an area's own fragment, and the page area a laid-out fragment is placed in. The engine built here
    // (204's LayoutEngine) builds one fragment per object and places it on the pages as page items.

    public abstract partial class RenderObject
    {
        /// <summary>The object's quality of flowing with its siblings (a flag of GetDefaultFlags).</summary>
        internal const int Quality_InFlow = 1;
        /// <summary>The object's quality of being split between pages (a flag of GetDefaultFlags).</summary>
        internal const int Quality_Splittable = 2;

        private FragmentResolvedInfo _resolvedInfo;

        /// <summary>Creates the resolved info of the object (a subclass makes its own kind).</summary>
        internal virtual FragmentResolvedInfo CreateResolvedInfo()
        {
            return new FragmentResolvedInfo(this);
        }

        /// <summary>The object's resolved info, created on first use by CreateResolvedInfo.</summary>
        internal FragmentResolvedInfo ResolvedInfo
        {
            get
            {
                if (_resolvedInfo == null)
                    _resolvedInfo = CreateResolvedInfo();
                return _resolvedInfo;
            }
        }

        /// <summary>
        /// Resolves the data binding of the children into <paramref name="copiesParent"/>, the object that receives the
        /// data-bound copies. This engine binds no data: children have no copies to resolve, so the base does nothing,
        /// and a subclass adjusts what refers to its children (as RenderArea does for its headers).
        /// </summary>
        protected virtual void ResolveChildrenDataBinding(RenderObject copiesParent, OutlineNode parentOutline)
        {
        }
    }

    /// <summary>What is resolved about a render object when its fragments are laid out.</summary>
    public partial class FragmentResolvedInfo
    {
        private readonly RenderObject _renderObject;

        internal FragmentResolvedInfo(RenderObject renderObject)
        {
            _renderObject = renderObject;
        }

        /// <summary>The object the info is of.</summary>
        public RenderObject RenderObject
        {
            get { return _renderObject; }
        }
    }

    /// <summary>The resolved info of a <see cref="RenderArea"/>.</summary>
    public class AreaResolvedInfo : FragmentResolvedInfo
    {
        internal AreaResolvedInfo(RenderArea renderArea)
            : base(renderArea)
        {
        }
    }

    /// <summary>
    /// The fragment of a <see cref="RenderArea"/>: its children laid out as the base lays out a container's, with the
    /// area's vertical header (<see cref="RenderArea.HeaderVert"/>, one of its children) drawn again on top of every
    /// continued piece when the area is split between pages, as a table repeats its header rows. The area is not cut
    /// before the end of its header.
    /// </summary>
    public partial class RenderAreaFragment : RenderFragment
    {
        public RenderAreaFragment(RenderArea renderArea)
            : base(renderArea)
        {
        }

        /// <summary>The fragment of the vertical header, when it flows with the other children (null for none).</summary>
        private RenderFragment HeaderFragment
        {
            get
            {
                RenderObject header = ((RenderArea)RenderObject).HeaderVert;
                if (header == null || header.IsPositioned)
                    return null;
                foreach (RenderFragment child in Children)
                    if (child.RenderObject == header)
                        return child;
                return null;
            }
        }

        protected override void CollectBreaks(List<float> breaks, float offset)
        {
            base.CollectBreaks(breaks, offset);
            RenderFragment header = HeaderFragment;
            if (header != null)
                breaks.RemoveAll(b => b <= offset + Padding + header.Y + header.Height + 0.01f);
        }

        internal override float GetContinuationHeaderHeight()
        {
            RenderFragment header = HeaderFragment;
            return header == null ? 0f : header.Height;
        }

        internal override void Draw(DrawContext dc, float x, float y, float from, float to)
        {
            RenderFragment header = from > 0 ? HeaderFragment : null;
            if (header == null)
            {
                base.Draw(dc, x, y, from, to);
                return;
            }
            header.Draw(dc, x + Padding + header.X, y, 0, header.Height);
            base.Draw(dc, x, y + header.Height, from, to);
        }
    }

    public partial class RenderFragment
    {
        /// <summary>The index of the fragment among its object's fragments: the engine builds one fragment per object.</summary>
        internal int IndexInRenderObject
        {
            get { return 0; }
        }

        /// <summary>Whether the fragment has child fragments.</summary>
        internal bool HasChildren
        {
            get { return Children.Count > 0; }
        }

        /// <summary>
        /// The fragment's bounds in its parent's content (or in the page's content area, for the body's), in the document's
        /// ResolvedUnit (the layout's are in points), as the exporters read them.
        /// </summary>
        internal RectangleD Bounds
        {
            get { return new RectangleD(ToResolvedUnit(X), ToResolvedUnit(Y), ToResolvedUnit(Width), ToResolvedUnit(Height)); }
        }

        /// <summary>
        /// The page area the fragment is placed in: the header, footer or body column of the first generated page that
        /// shows it (its first piece, when split); null while the document has no pages or does not show it.
        /// </summary>
        internal PageAreaBase PageArea
        {
            get
            {
                C1PrintDocument document = RenderObject.Document;
                return document == null ? null : document.FindPageArea(this);
            }
        }

        /// <summary>Whether this fragment is <paramref name="fragment"/> or one of its descendants.</summary>
        internal bool IsWithin(RenderFragment fragment)
        {
            if (fragment == this)
                return true;
            foreach (RenderFragment child in fragment.ContainedFragments)
                if (IsWithin(child))
                    return true;
            return false;
        }
    }

    public sealed partial class Page
    {
        /// <summary>The area of the page that shows <paramref name="fragment"/>, or null.</summary>
        internal PageAreaBase FindArea(RenderFragment fragment)
        {
            if (_header != null && fragment.IsWithin(_header.Fragment))
                return ResolvedPage.Header;
            if (_footer != null && fragment.IsWithin(_footer.Fragment))
                return ResolvedPage.Footer;
            foreach (PageItem item in _items)
                if (item.Fragment != null && fragment.IsWithin(item.Fragment))
                    return ResolvedPage.Body[0];
            return null;
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>The page area of the generated pages (not generating them) that shows <paramref name="fragment"/>, or null.</summary>
        internal PageAreaBase FindPageArea(RenderFragment fragment)
        {
            if (_layoutPages == null)
                return null;
            foreach (Page page in _layoutPages)
            {
                PageAreaBase area = page.FindArea(fragment);
                if (area != null)
                    return area;
            }
            return null;
        }
    }
}
