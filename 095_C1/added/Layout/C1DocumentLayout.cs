// The page layout of a document made in code, which no part holds: in this edition the pages come from
// the document sources (a report engine lays its fields out itself, see 090's bricks), and the WPF edition (075) has no
// layout of its own either. The fragments that draw the pages stand in 095 (paragraph, image, area, section); this
// builds them from the document's render objects the way the report engine builds its text bricks: a paragraph is
// measured with the document's text layout (RenderTextFragment.BuildTextLayout on the measurement graphics) and split
// between pages at a line (C1TextLayout.GetSplitPosition, keeping the style's orphan lines), the part on the next
// page going on from the split character (FirstCharIndex/Length). The objects of each section flow top to bottom in
// the content area of its pages (the default page layout's page settings: size less margins); an image takes its own
// size (in inches from its resolution), shrunk to the width it has; an area stacks its objects; a table shares its
// width among its columns, each row as high as its highest cell, and breaks between rows. Objects that do not fit
// go to the next page, and one that does not fit on an empty page is cut at the page's end. Page breaks
// (LayoutBreak.PageBefore/PageAfter) and each section start a new page. Lengths are in the document's units.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.Document.Util;
using C1.Win.Interop;

namespace C1.Win.Document
{
    /// <summary>
    /// Lays a <see cref="C1Document"/> made in code out into <see cref="C1Page"/>s.
    /// </summary>
    public partial class C1DocumentLayout
    {
        private readonly C1Document _document;
        private readonly List<C1Page> _pages = new List<C1Page>();

        // The state of a layout run.
        private C1Graphics _graphics;
        private UnitTypeEnum _units;
        private RenderSection _section;
        private C1PageSettings _pageSettings;
        private RenderSectionFragment _sectionFragment;
        private double _contentWidth;
        private double _contentHeight;
        private double _y;

        /// <summary>
        /// Creates the layout of the given document.
        /// </summary>
        public C1DocumentLayout(C1Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            _document = document;
        }

        /// <summary>Gets the document laid out.</summary>
        public C1Document Document
        {
            get { return _document; }
        }

        /// <summary>Gets the pages of the last <see cref="Paginate"/>.</summary>
        public IList<C1Page> Pages
        {
            get { return _pages.AsReadOnly(); }
        }

        /// <summary>
        /// Lays the document's sections out into pages (anew, dropping the pages of an earlier run) and returns them.
        /// </summary>
        public IList<C1Page> Paginate()
        {
            _pages.Clear();
            _units = _document.MeasurementUnits;
            using (GraphicsHolder holder = _document.CreateMeasurementGraphics())
            using (_graphics = new C1GdiGraphics(holder.Graphics))
            {
                try
                {
                    foreach (RenderObject ro in _document.Body.Sections)
                    {
                        _section = (RenderSection)ro;
                        PageLayout pageLayout = _section.PageLayouts.Default;
                        _pageSettings = pageLayout != null && pageLayout.PageSettings != null ? pageLayout.PageSettings : new C1PageSettings();
                        NewPage();
                        bool breakPending = false;
                        foreach (RenderObject child in _section.ChildObjects)
                        {
                            if ((breakPending || IsPageBreakBefore(child.LayoutBreak)) && _y > 0)
                                NewPage();
                            Flow(child);
                            breakPending = IsPageBreakAfter(child.LayoutBreak);
                        }
                    }
                }
                finally
                {
                    _graphics = null;
                    _section = null;
                    _sectionFragment = null;
                }
            }
            for (int i = 0; i < _pages.Count; i++)
                _pages[i].PageCount = _pages.Count;
            return Pages;
        }

        private static bool IsPageBreakBefore(LayoutBreak layoutBreak)
        {
            return layoutBreak == LayoutBreak.PageBefore || layoutBreak == LayoutBreak.PageBeforeAndAfter;
        }

        private static bool IsPageBreakAfter(LayoutBreak layoutBreak)
        {
            return layoutBreak == LayoutBreak.PageAfter || layoutBreak == LayoutBreak.PageBeforeAndAfter;
        }

        private double ToDocument(Unit value)
        {
            return Unit.Convert(value.Value, value.Units, _units);
        }

        // Starts a page of the current section: the section's fragment covers the page less its margins.
        private void NewPage()
        {
            double width = ToDocument(_pageSettings.Width);
            double height = ToDocument(_pageSettings.Height);
            var margins = new Thickness(ToDocument(_pageSettings.LeftMargin), ToDocument(_pageSettings.TopMargin),
                ToDocument(_pageSettings.RightMargin), ToDocument(_pageSettings.BottomMargin));
            var page = new C1Page(_document) { FullWidth = width, FullHeight = height, Margins = margins };
            page.PageIndex = _pages.Count;
            page.PageNo = _pages.Count + 1;
            _pages.Add(page);

            _sectionFragment = new RenderSectionFragment(_section);
            _sectionFragment.Bounds = new Rect(margins.Left, margins.Top,
                Math.Max(0, width - margins.Left - margins.Right), Math.Max(0, height - margins.Top - margins.Bottom));
            page.Fragments.Add(_sectionFragment);
            Rect content = _sectionFragment.GetContentBounds(new Rect(0, 0, _sectionFragment.Bounds.Width, _sectionFragment.Bounds.Height));
            _contentWidth = Math.Max(0, content.Width);
            _contentHeight = Math.Max(0, content.Height);
            _y = 0;
        }

        // Places an object of the section on the current page and, where it is broken, its rest on the next ones.
        private void Flow(RenderObject ro)
        {
            RenderFragment pending = CreateFragment(ro);
            while (pending != null)
            {
                bool atTop = _y <= 0;
                RenderFragment rest;
                double x, width;
                GetHorizontalPlace(ro, _contentWidth, out x, out width);
                double height = Fit(pending, x, _y, width, _contentHeight - _y, atTop, out rest);
                if (height < 0)
                {
                    // Nothing of it fits here: the next page (an empty page takes it whatever its height).
                    NewPage();
                    continue;
                }
                _sectionFragment.ChildFragments.Add(pending);
                _y += height;
                pending = rest;
                if (pending != null)
                    NewPage();
            }
        }

        // The left and width of an object in a column of the given width: its position's, or the whole column.
        private void GetHorizontalPlace(RenderObject ro, double columnWidth, out double x, out double width)
        {
            x = 0;
            width = columnWidth;
            C1Position position = ro.Position;
            if (position != null)
            {
                x = ToDocument(position.X);
                width = ToDocument(position.Width);
                if (width <= 0)
                    width = Math.Max(0, columnWidth - x);
            }
        }

        private static RenderFragment CreateFragment(RenderObject ro)
        {
            if (ro is RenderParagraph)
                return new RenderParagraphFragment((RenderParagraph)ro) { Length = -1 };
            if (ro is RenderImage)
                return new RenderImageFragment((RenderImage)ro);
            if (ro is RenderTable)
                return new RenderTableFragment((RenderTable)ro);
            if (ro is RenderArea)
                return new RenderAreaFragment((RenderArea)ro);
            if (ro is RenderSection)
                return new RenderSectionFragment((RenderSection)ro);
            throw new NotSupportedException(string.Format("{0} is not laid out into pages.", ro.GetType().Name));
        }

        // The space that spacing, borders and padding take around a fragment's content (with its edges as they are).
        private static Thickness GetInsets(RenderFragment fragment)
        {
            var outer = new Rect(0, 0, 100000, 100000);
            Rect inner = fragment.GetContentBounds(outer);
            return new Thickness(inner.X, inner.Y, outer.Right - inner.Right, outer.Bottom - inner.Bottom);
        }

        // The height of the object's fixed size, or null when its height comes from its content.
        private double? GetFixedHeight(RenderObject ro)
        {
            C1Position position = ro.Position;
            if (position == null)
                return null;
            double height = ToDocument(position.Height);
            return height > 0 ? height : null;
        }

        /// <summary>
        /// Gives the fragment its bounds at (x, y) in a column of the given width where the given height is left, and
        /// returns the height it takes; rest is the fragment that goes on with what did not fit (or null). Returns -1
        /// when nothing of it fits (never where atTop: an empty page takes it, cut at the page's end).
        /// </summary>
        private double Fit(RenderFragment fragment, double x, double y, double width, double available, bool atTop, out RenderFragment rest)
        {
            rest = null;
            if (fragment is RenderTextFragment)
                return FitText((RenderTextFragment)fragment, x, y, width, available, atTop, out rest);
            if (fragment is RenderTableFragment)
                return FitTable((RenderTableFragment)fragment, x, y, width, available, atTop, out rest);

            double height;
            if (fragment is RenderImageFragment)
                height = MeasureImage((RenderImageFragment)fragment, ref width);
            else if (fragment is RenderContainerFragment)
                height = StackChildren((RenderContainerFragment)fragment, width);
            else
                throw new NotSupportedException(string.Format("{0} is not laid out into pages.", fragment.GetType().Name));

            double? fixedHeight = GetFixedHeight(fragment.RenderObject);
            if (fixedHeight.HasValue)
                height = fixedHeight.Value;
            if (FC.G(height, available))
            {
                if (!atTop)
                    return -1;
                height = available;
            }
            fragment.Bounds = new Rect(x, y, width, height);
            return height;
        }

        private double FitText(RenderTextFragment fragment, double x, double y, double width, double available, bool atTop, out RenderFragment rest)
        {
            rest = null;
            Thickness insets = GetInsets(fragment);
            double contentWidth = Math.Max(0, width - insets.Left - insets.Right);
            C1TextLayout tl = _graphics.TextLayout;
            fragment.BuildTextLayout(_graphics, tl, _graphics.ToPixelsX(contentWidth, _units), null, null,
                _document.CompatibilityOptions.UseGdiCompatibleTextLayout, _units);
            tl.MeasureAutoSize();
            double height = _graphics.FromPixelsY(tl.Height, _units) + insets.Top + insets.Bottom;
            double? fixedHeight = GetFixedHeight(fragment.RenderObject);
            if (fixedHeight.HasValue)
                height = fixedHeight.Value;
            if (FC.LEQ(height, available))
            {
                fragment.Bounds = new Rect(x, y, width, height);
                return height;
            }

            // Split at a line: the part here has no bottom edge (no spacing, padding or border there).
            if (!fixedHeight.HasValue)
            {
                fragment.IsBottomEdge = false;
                Thickness splitInsets = GetInsets(fragment);
                double splitPx = _graphics.ToPixelsY(available - splitInsets.Top - splitInsets.Bottom, _units);
                int orphans = Math.Max(1, fragment.RenderObject.Style.MinOrphanLines);
                C1TextLayout.SplitPositionInfo spi;
                if (splitPx > 0 && tl.GetSplitPosition(splitPx, orphans, out spi) && spi.Before.Length > 0)
                {
                    var next = (RenderTextFragment)fragment.CreateSame();
                    next.IsTopEdge = false;
                    next.NewParagraph = false;
                    next.FirstCharIndex = fragment.FirstCharIndex + spi.After.FirstCharIndex;
                    next.Length = fragment.Length < 0 ? -1 : fragment.Length - spi.After.FirstCharIndex;
                    fragment.Length = spi.Before.Length;
                    height = _graphics.FromPixelsY(spi.Before.Size, _units) + splitInsets.Top + splitInsets.Bottom;
                    fragment.Bounds = new Rect(x, y, width, height);
                    rest = next;
                    return height;
                }
                fragment.IsBottomEdge = true;
            }
            if (!atTop)
                return -1;
            fragment.Bounds = new Rect(x, y, width, available);
            return available;
        }

        // The image at its own size (or its position's), no wider than the column; width becomes the fragment's.
        private double MeasureImage(RenderImageFragment fragment, ref double width)
        {
            Thickness insets = GetInsets(fragment);
            double maxWidth = Math.Max(0, width - insets.Left - insets.Right);
            double imageWidth = 0, imageHeight = 0;
            C1Image image = fragment.RenderObject.Image;
            if (image != null)
            {
                System.Drawing.SizeF inches = image.SizeInInches;
                imageWidth = Unit.Convert(inches.Width, UnitTypeEnum.Inch, _units);
                imageHeight = Unit.Convert(inches.Height, UnitTypeEnum.Inch, _units);
            }
            C1Position position = fragment.RenderObject.Position;
            if (position != null && ToDocument(position.Width) > 0)
            {
                double w = ToDocument(position.Width) - insets.Left - insets.Right;
                imageHeight = imageWidth > 0 ? imageHeight * w / imageWidth : imageHeight;
                imageWidth = w;
            }
            if (imageWidth > maxWidth && imageWidth > 0)
            {
                imageHeight = imageHeight * maxWidth / imageWidth;
                imageWidth = maxWidth;
            }
            width = imageWidth + insets.Left + insets.Right;
            return imageHeight + insets.Top + insets.Bottom;
        }

        // Lays the container's objects out one under another in its content width; returns its height.
        private double StackChildren(RenderContainerFragment fragment, double width)
        {
            Thickness insets = GetInsets(fragment);
            double contentWidth = Math.Max(0, width - insets.Left - insets.Right);
            double y = 0;
            // Anew: a container that did not fit is stacked again on the next page.
            fragment.ChildFragments.Clear();
            if (fragment.RenderObject.HasChildObjects)
            {
                foreach (RenderObject child in fragment.RenderObject.ChildObjects)
                {
                    RenderFragment childFragment = CreateFragment(child);
                    double childX, childWidth;
                    GetHorizontalPlace(child, contentWidth, out childX, out childWidth);
                    RenderFragment rest;
                    y += Fit(childFragment, childX, y, childWidth, double.PositiveInfinity, true, out rest);
                    fragment.ChildFragments.Add(childFragment);
                }
            }
            return y + insets.Top + insets.Bottom;
        }

        // Places the table's rows from its first row here while they fit; the rest goes on in a new fragment.
        private double FitTable(RenderTableFragment fragment, double x, double y, double width, double available, bool atTop, out RenderFragment rest)
        {
            rest = null;
            RenderTable table = fragment.RenderObject;
            Thickness insets = GetInsets(fragment);
            double contentWidth = Math.Max(0, width - insets.Left - insets.Right);
            double columnWidth = table.ColumnCount == 0 ? 0 : contentWidth / table.ColumnCount;
            double rowsHeight = 0;
            int row = fragment.FirstRow;
            for (; row < table.RowCount; row++)
            {
                var cells = new List<RenderFragment>();
                double rowHeight = 0;
                for (int column = 0; column < table.ColumnCount; column++)
                {
                    RenderTableCell cell = table.Cells[row, column];
                    var cellFragment = new RenderAreaFragment(cell);
                    double cellHeight = StackChildren(cellFragment, columnWidth);
                    double? fixedHeight = GetFixedHeight(cell);
                    if (fixedHeight.HasValue)
                        cellHeight = fixedHeight.Value;
                    rowHeight = Math.Max(rowHeight, cellHeight);
                    cellFragment.Bounds = new Rect(column * columnWidth, rowsHeight, columnWidth, 0);
                    cells.Add(cellFragment);
                }
                bool first = row == fragment.FirstRow;
                if (FC.G(rowsHeight + rowHeight + insets.Top + insets.Bottom, available) && !(first && atTop))
                    break;
                foreach (RenderFragment cellFragment in cells)
                {
                    Rect bounds = cellFragment.Bounds;
                    bounds.Height = rowHeight;
                    cellFragment.Bounds = bounds;
                    fragment.ChildFragments.Add(cellFragment);
                }
                rowsHeight += rowHeight;
            }
            if (row == fragment.FirstRow && row < table.RowCount)
                return -1;
            if (row < table.RowCount)
            {
                var next = new RenderTableFragment(table) { FirstRow = row, IsTopEdge = false };
                fragment.IsBottomEdge = false;
                insets = GetInsets(fragment);
                rest = next;
            }
            double height = Math.Min(rowsHeight + insets.Top + insets.Bottom, Math.Max(available, 0));
            if (double.IsInfinity(available))
                height = rowsHeight + insets.Top + insets.Bottom;
            fragment.Bounds = new Rect(x, y, width, height);
            return height;
        }
    }
}
