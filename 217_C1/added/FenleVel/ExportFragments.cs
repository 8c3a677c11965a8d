// The fragment model 217's own ComplexExporter (src/FenleVel/Export/ComplexExporter.cs) reads, in no part:
// an object's fragments with the page each is on, the topmost fragment and the document of a fragment, a table
// fragment's rows and columns, a cell's last row and column, a page's page count. The engine built here (204's
// LayoutEngine) builds one fragment per object and places it on the pages as pieces: an object's fragments are those the
// generated pages show (one, or none while it is on no page), and a fragment's page is the first page showing it. The
// layout measures in points; sizes are given in the document's ResolvedUnit, the unit of its resolved sizes.
using System;
using System.Collections.Generic;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The pages generated so far (null before the first generation; reading it generates nothing).</summary>
        internal PageCollection GeneratedPages
        {
            get { return _layoutPages; }
        }
    }

    public abstract partial class RenderObject
    {
        /// <summary>The object's fragments on the generated pages, in page order (empty when no page shows it).</summary>
        internal IList<RenderFragment> Fragments
        {
            get
            {
                List<RenderFragment> fragments = new List<RenderFragment>();
                C1PrintDocument document = Document;
                if (document != null && document.GeneratedPages != null)
                    foreach (Page page in document.GeneratedPages)
                        page.CollectFragments(this, fragments);
                return fragments;
            }
        }

        /// <summary>The object's first fragment on the generated pages (null when none).</summary>
        internal RenderFragment FirstFragment
        {
            get
            {
                IList<RenderFragment> fragments = Fragments;
                return fragments.Count > 0 ? fragments[0] : null;
            }
        }

        /// <summary>The object's last fragment on the generated pages (null when none).</summary>
        internal RenderFragment LastFragment
        {
            get
            {
                IList<RenderFragment> fragments = Fragments;
                return fragments.Count > 0 ? fragments[fragments.Count - 1] : null;
            }
        }

        /// <summary>The object this one is a data-bound copy of: this engine binds no data and makes no copies (null).</summary>
        internal RenderObject Original
        {
            get { return null; }
        }
    }

    public partial class RenderFragment
    {
        /// <summary>The document of the fragment's object.</summary>
        internal C1PrintDocument Document
        {
            get { return RenderObject == null ? null : RenderObject.Document; }
        }

        /// <summary>The index (from 0) of the first generated page showing the fragment, -1 when none shows it.</summary>
        internal int PageIndex
        {
            get
            {
                C1PrintDocument document = Document;
                if (document == null || document.GeneratedPages == null)
                    return -1;
                for (int i = 0; i < document.GeneratedPages.Count; i++)
                    if (document.GeneratedPages[i].FindRootFragment(this) != null)
                        return i;
                return -1;
            }
        }

        /// <summary>The topmost fragment holding this one on the generated pages (the page's header, footer or body piece), else this.</summary>
        internal RenderFragment TopParent
        {
            get
            {
                C1PrintDocument document = Document;
                if (document != null && document.GeneratedPages != null)
                    foreach (Page page in document.GeneratedPages)
                    {
                        RenderFragment root = page.FindRootFragment(this);
                        if (root != null)
                            return root;
                    }
                return this;
            }
        }

        /// <summary>The width the fragment's content is laid out in (its width less its padding), in points.</summary>
        internal float ContentWidth
        {
            get { return Math.Max(Width - 2 * Padding, 0f); }
        }

        /// <summary><paramref name="points"/> (a size of the layout) in the document's ResolvedUnit.</summary>
        internal double ToResolvedUnit(double points)
        {
            C1PrintDocument document = Document;
            if (document == null)
                return points;
            float dpi = GraphicsUtils.ScreenDpiY;
            return Utils.ConvertUnits(points, UnitTypeEnum.Point, document.ResolvedUnit, dpi, dpi);
        }

        /// <summary>Adds the fragments of <paramref name="renderObject"/> within this one that are not in the list yet.</summary>
        internal void CollectFragments(RenderObject renderObject, List<RenderFragment> fragments)
        {
            if (RenderObject == renderObject && !fragments.Contains(this))
                fragments.Add(this);
            foreach (RenderFragment child in ContainedFragments)
                child.CollectFragments(renderObject, fragments);
        }
    }

    public sealed partial class Page
    {
        /// <summary>Adds the fragments of <paramref name="renderObject"/> the page shows (header, body pieces, footer).</summary>
        internal void CollectFragments(RenderObject renderObject, List<RenderFragment> fragments)
        {
            if (_header != null)
                _header.Fragment.CollectFragments(renderObject, fragments);
            foreach (PageItem item in _items)
                if (item.Fragment != null)
                    item.Fragment.CollectFragments(renderObject, fragments);
            if (_footer != null)
                _footer.Fragment.CollectFragments(renderObject, fragments);
        }

        /// <summary>The page's header, body piece or footer fragment that is or holds <paramref name="fragment"/> (null when none).</summary>
        internal RenderFragment FindRootFragment(RenderFragment fragment)
        {
            if (_header != null && fragment.IsWithin(_header.Fragment))
                return _header.Fragment;
            foreach (PageItem item in _items)
                if (item.Fragment != null && fragment.IsWithin(item.Fragment))
                    return item.Fragment;
            if (_footer != null && fragment.IsWithin(_footer.Fragment))
                return _footer.Fragment;
            return null;
        }
    }

    public partial class RenderTableFragment
    {
        /// <summary>The heights of the fragment's rows (all the table's rows: one fragment holds them), in the document's ResolvedUnit.</summary>
        internal double[] RowsSizes
        {
            get { return ToResolvedUnit(_rowHeights); }
        }

        /// <summary>The indexes of the table's rows <see cref="RowsSizes"/> are of.</summary>
        internal int[] RowsOrdinals
        {
            get { return Ordinals(_rowHeights); }
        }

        /// <summary>The widths of the fragment's columns, in the document's ResolvedUnit.</summary>
        internal double[] ColsSizes
        {
            get { return ToResolvedUnit(_colWidths); }
        }

        /// <summary>The indexes of the table's columns <see cref="ColsSizes"/> are of.</summary>
        internal int[] ColsOrdinals
        {
            get { return Ordinals(_colWidths); }
        }

        private double[] ToResolvedUnit(float[] sizes)
        {
            if (sizes == null)
                return new double[0];
            double[] result = new double[sizes.Length];
            for (int i = 0; i < sizes.Length; i++)
                result[i] = ToResolvedUnit(sizes[i]);
            return result;
        }

        private static int[] Ordinals(float[] sizes)
        {
            int[] result = new int[sizes == null ? 0 : sizes.Length];
            for (int i = 0; i < result.Length; i++)
                result[i] = i;
            return result;
        }
    }

    public partial class TableCell
    {
        /// <summary>The last row the cell spans.</summary>
        internal int LastRow
        {
            get { return Row + SpanRows - 1; }
        }

        /// <summary>The last column the cell spans.</summary>
        internal int LastCol
        {
            get { return Col + SpanCols - 1; }
        }
    }

    public partial struct RectangleD
    {
        /// <summary>The rectangle at the origin with no size.</summary>
        public static readonly RectangleD Empty = new RectangleD(0, 0, 0, 0);
    }

    public partial class FragmentResolvedInfo
    {
        /// <summary>
        /// The width the object's children (or its text) are laid out in: its fragment's width less its padding, in the
        /// document's ResolvedUnit (0 while no generated page shows it).
        /// </summary>
        internal double ChildWidth
        {
            get
            {
                RenderFragment fragment = RenderObject.FirstFragment;
                return fragment == null ? 0 : fragment.ToResolvedUnit(fragment.ContentWidth);
            }
        }
    }
}
