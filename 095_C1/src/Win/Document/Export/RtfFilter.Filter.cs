/*
 * Exports a document's element tree to RTF or, with OpenXml on, to a Word document. ElemExport
 * walks RtfConverter.Elem nodes depth first and brackets each bookmarked object with StartBookmark
 * and EndBookmark. It hands each object to an abstract per-kind method that a derived filter
 * implements, while elements without an object are handled by their type. AddParentWrappers
 * reshapes the tree toward a flow layout: styled areas become tables, objects that need absolute
 * placement go into canvases, and empty paragraphs stand in for vertical gaps. Static helpers
 * measure offsets and centering from element bounds.
 */
namespace C1.Win.Document.Export
{
    using System;
    using System.Collections.Generic;
	using System.Text;
	using System.Security;
	using System.Security.Permissions;
	using RC = System.Resources.ResourceManager;
    using RA = System.Reflection.Assembly;
	using DXG = C1.Win.Document;
	using C1.Win.Document.Util;
	using C1.Win.Interop;
    

    public abstract class RtfStructureFilter : StructureFilter
    {
        internal const bool c_DefPaged = false;

        private bool _paged;

        /// <summary>
        /// Paged drives both IsPaginated and CanExportRange, so output ranges can be exported only
        /// in paged mode.
        /// </summary>
        public bool Paged
        {
            get { return _paged; }
            set { _paged = value; }
        }

        internal abstract void StartBookmark(string mark);
        internal abstract void EndBookmark(string mark);
        internal abstract void PageBreak();
        
        internal abstract void AreaExport(RtfConverter.Elem elem);
        
        internal abstract void SectionExport(RtfConverter.Elem elem);
        
        internal abstract void TextExport(RtfConverter.Elem elem);
        
        internal abstract void ParagraphExport(RtfConverter.Elem elem);
        
        internal abstract void EmptyParagraphExport(RtfConverter.Elem elem);
        
        internal abstract void RichTextExport(RtfConverter.Elem elem);
        
        internal abstract void ImageExport(RtfConverter.Elem elem);
        
        internal abstract void ExportAsImage(RtfConverter.Elem elem);
        
        internal abstract void ShapeExport(RenderShape rs, Rect originalBounds, RenderFragment rf = null);
        
        internal abstract void CanvasExport(RtfConverter.Elem elem);
        
        internal abstract void TableExport(RtfConverter.Elem elem);

        /// <summary>
        /// Twips are twentieths of a point; 1440 twips make an inch (72 points x 20).
        /// </summary>
        internal const int PointToTwips = 20;
        internal const int TwipsToInch = 1440;

        private bool _openXml;

        public bool OpenXml
        {
            get { return _openXml; }
            set { _openXml = value; }
        }

        private bool _shapesWord2007Compatible;

        public bool ShapesWord2007Compatible
        {
            // Reads false whenever OpenXml is off but keeps the stored value. For example, if it
            // is set true while OpenXml is false it reads false, and it reads true again once
            // OpenXml is turned on.
            get { return OpenXml ? _shapesWord2007Compatible : false; }
            set { _shapesWord2007Compatible = value; }
        }

        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            // The cast throws InvalidCastException if the form is not an RtfOptionsForm.
            RtfOptionsForm rf = (RtfOptionsForm) f;
            Paged = rf.Paged;
            OpenXml = rf.OpenXmlDocument;
            ShapesWord2007Compatible = rf.FastOpenXml2007;
        }
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            RtfOptionsForm rf = (RtfOptionsForm) f;
            rf.Paged = Paged;
            rf.OpenXmlDocument = OpenXml;
            // Copies through the getter, so the form sees false while OpenXml is off.
            rf.FastOpenXml2007 = ShapesWord2007Compatible;
        }

        internal override bool IsPaginated()
        {
            return _paged;
        }

        public override bool CanExportRange(OutputRangeType rangeType)
        {
            return Paged;
        }

        public override ExportProvider ExportProvider
        {
            get
            {
                // The reported provider follows OpenXml, so an RtfFilter switched to OpenXml
                // reports the docx provider.
                return !OpenXml ? C1.Win.Document.Export.ExportProvider.RtfExportProvider :
                    C1.Win.Document.Export.ExportProvider.DocxExportProvider;
            }
        }
        
        /// <summary>
        /// Exports one element and then its children. Object types are tested in order and the
        /// first match wins, so RenderParagraph is checked before RenderTextBase and RenderRtf
        /// after it. Objects of no listed type are exported as an image.
        /// </summary>
        internal virtual void ElemExport(RtfConverter.Elem elem)
        {
            RenderObject ro = elem.Object;
            if (ro != null)
            {
                // set temporary bookmark if object has one
                if (!string.IsNullOrEmpty(ro.Bookmark))
                    StartBookmark(ro.Bookmark);
                // export using native structures
                if (ro is RenderArea)
                {
                    AreaExport(elem);
                }
                else if (ro is RenderSection)
                {
                    SectionExport(elem);
                }
                else if (ro is RenderParagraph)
                {
                    ParagraphExport(elem);
                }
                else if (ro is RenderTextBase)
                {
                    TextExport(elem);
                }
                else if (ro is RenderImage)
                {
                    ImageExport(elem);
                }
                else if (ro is RenderRtf)
                {
                    RichTextExport(elem);
                }
                else if (ro is RenderShape)
                {
                    // A shape receives the element's bounds and fragment rather than the element
                    // itself.
                    ShapeExport((RenderShape)elem.Object, elem.Bounds, elem.Fragment);
                }
                // export as image
                else
                {
                    ExportAsImage(elem);
                }
                // end bookmark zone
                if (!string.IsNullOrEmpty(ro.Bookmark))
                    EndBookmark(ro.Bookmark);
            }
            else
            {
                // empty object presentation
                switch (elem.Type)
                {
                    // Paragraph, Cell and PageBreak fall through to ChildrenExport. Canvas and
                    // Table return first, so this generic walk does not visit their children.
                    case RtfConverter.ElemType.Paragraph:
                        EmptyParagraphExport(elem);
                        break;
                    case RtfConverter.ElemType.Canvas:
                        CanvasExport(elem);
                        return;
                    case RtfConverter.ElemType.Table:
                        TableExport(elem);
                        return;
                    case RtfConverter.ElemType.Cell:
                        break;
                    case RtfConverter.ElemType.PageBreak:
                        PageBreak();
                        break;
                    default:
                        break;
                }
            }
            ChildrenExport(elem);
        }
        
        internal virtual void ChildrenExport(RtfConverter.Elem elem)
        {
            // Count is re-read on every pass, so children inserted while exporting are also
            // visited.
            for (int i = 0; i < elem.Children.Count; i++)
                ElemExport(elem.Children[i]);
        }

        internal float GetRtfValue(double value, double minValue)
        {
            return RtfStructureFilter.GetRtfValue(this.Document.MeasurementUnits, value, minValue);
        }
        /// <summary>
        /// Converts a length to points. NaN input or a conversion that throws yields minValue
        /// instead. minValue is only a fallback, not a lower bound: 0.5 inch gives 36 even when
        /// minValue is 72.
        /// </summary>
        internal static float GetRtfValue(UnitTypeEnum unitType, double value, double minValue)
        {
            try
            {
                if (!double.IsNaN(value))
                {
                    return (float)C1.Win.Document.Unit.Convert(value, unitType, UnitTypeEnum.Point);
                }
            }
            catch { }
            return (float)minValue;
        }

        internal static bool IsLastChild(RtfConverter.Elem elem)
        {
            // Needs a non-null Parent and compares the element's index with the last index; for
            // example, index 2 among 3 children is the last child.
            return elem.Parent.Children.IndexOf(elem) == (elem.Parent.Children.Count-1);
        }

        /// <summary>
        /// Sums, walking upward until it reaches a Cell or the root, the gap between each element's
        /// right edge and its parent's width. For example, with right 80 in a parent 100 wide, and
        /// that parent's right at 90 in a grandparent 100 wide, the result is 20 + 10 = 30.
        /// </summary>
        internal static double GetRightOffset(RtfConverter.Elem elem)
        {
            RtfConverter.Elem e1 = elem;
            double right = 0;
            while (e1.Parent != null && e1.Type != RtfConverter.ElemType.Cell)
            {
                right += e1.Parent.Bounds.Width - e1.Bounds.Right;
                e1 = e1.Parent;
            }
            return right;
        }

        /// <summary>
        /// Gives the gap between the element's top and the lowest bottom of the siblings before it.
        /// For example, with earlier bottoms 10 and 25 and a top of 40, the result is 15. It
        /// returns 0 for a top of zero or less, for a root element or for a Cell, and the result is
        /// negative when the element overlaps an earlier sibling.
        /// </summary>
        internal static double GetTopOffset(RtfConverter.Elem elem)
        {
            RtfConverter.Elem e1 = elem;
            double top = 0;
            if (elem.Bounds.Top > 0 && elem.Parent != null && elem.Type != RtfConverter.ElemType.Cell)
            {
                double top2 = 0;
                foreach (RtfConverter.Elem e2 in elem.Parent.Children)
                {
                    if (e2 == elem) break;
                    top2 = Math.Max(top2, e2.Bounds.Bottom);
                }
                top = e1.Bounds.Top - top2;
            }
            return top;
        }

        /// <summary>
        /// Descends through single-child chains until it reaches a Table. It returns null when the
        /// chain ends at another type, branches, or starts at null.
        /// </summary>
        internal static RtfConverter.Elem GetTable(RtfConverter.Elem elem)
        {
            while (elem != null && elem.Type != RtfConverter.ElemType.Table && elem.Children.Count == 1)
                elem = elem.Children[0];
            return elem == null || elem.Type != RtfConverter.ElemType.Table ? null : elem;
        }

        /// <summary>
        /// The new paragraph has no object, so ElemExport later sends it to EmptyParagraphExport.
        /// </summary>
        internal static void AddEmptyParagraph(RtfConverter.Elem parent, int pos, Rect bounds)
        {
            RtfConverter.Elem pe = new RtfConverter.Elem(RtfConverter.ElemType.Paragraph, bounds, parent, null);
            parent.Children.Insert(pos, pe);
        }

        /// <summary>
        /// The check includes the element itself, not only its ancestors.
        /// </summary>
        internal static bool IsInsideCanvas(RtfConverter.Elem elem)
        {
            while (elem != null)
            {
                if (elem.Type == RtfConverter.ElemType.Canvas)
                    return true;
                elem = elem.Parent;
            }
            return false;
        }

        /// <summary>
        /// Replaces child i with a canvas that takes over the child's bounds, and makes the child's
        /// bounds relative to that canvas. For example, a child at (10, 20, 50x30) becomes a canvas
        /// at (10, 20, 50x30) holding the child at (0, 0, 50x30). Nothing changes when the parent
        /// already lies inside a canvas.
        /// </summary>
        internal static void AddCanvasWrapper(RtfConverter.Elem parent, int i)
        {
            if (IsInsideCanvas(parent))
                return; // already in canvas
            RtfConverter.Elem origElem = parent.Children[i];
            Rect r = origElem.Bounds;
            RtfConverter.Elem canElem = new RtfConverter.Elem(
                RtfConverter.ElemType.Canvas, r, origElem.Parent, null);
            Offset(origElem, -r.Left,-r.Top);
            origElem.Parent = canElem;
            canElem.Children.Add(origElem);
            parent.Children[i] = canElem;
        }

        /// <summary>
        /// Rewrites the tree in place, depth first. Each child's subtree is processed before the
        /// child itself is wrapped or replaced at the same index in the parent. In flow containers,
        /// canvases and images are then moved to the top of their own space, and a trailing empty
        /// paragraph is appended when the children end above the parent's bottom.
        /// </summary>
        internal static void AddParentWrappers(RtfConverter.Elem parent)
        {
    		if (parent.Object != null && HasBorders(parent.Object.Style))
    		{
				// move paragraph inward
				double width = parent.Object.Style.Borders.Left.Width + parent.Object.Style.Borders.Right.Width;
				if (width != 0)
				{
					// With a left border of 1 and a right border of 1 (width 2), the element
					// shifts right by 4 and is passed to Inflate with -8 horizontally.
					RtfConverter.Offset(parent, 2*width, 0);
					parent.Bounds = RtfConverter.Inflate(parent.Bounds, -4*width, 0);
				}
    		}

	    	for (int i = 0; i < parent.Children.Count; i++)
            {
                RtfConverter.Elem elem = parent.Children[i];

                // Children are rewritten before this element decides its own wrapping, so the
                // checks below see the already rewritten subtree.
                AddParentWrappers(elem);
                
                RenderObject ro1 = elem.Object;
                if (ro1 is RenderArea || ro1 is RenderSection)
                {
                    if (ro1 is RenderSection)
                    {
                        RenderObject wm = ((RenderSection)ro1).PageLayouts.Default.Watermark;
                        // A text or image watermark on the section's default page layout becomes a
                        // page header 30 units tall, spanning the section's width. The header is
                        // appended after recursion, so it is not itself rewritten here.
                        if ((wm is RenderValue) || (wm is RenderImage))
                        {
                            RtfConverter.Elem re = new RtfConverter.Elem(
                                    RtfConverter.ElemType.PageHeader,
                                    new Rect(0, 0, elem.Bounds.Width, 30), elem, null);
                            RtfConverter.Elem rve = new RtfConverter.Elem(
                                    RtfConverter.ElemType.Value,
                                    new Rect(0, 0, elem.Bounds.Width, 30), re, wm);
                            re.Children.Add(rve);
                            elem.Children.Add(re);
                        }
                    }

                    // A background color, a brush or any visible border needs a table to be
                    // represented.
                    if (IsTableRequiredForStyle(ro1.Style))
                    {
                        // always convert section/area into table
                        if (elem.Children.Count == 1 && elem.Children[0].Type == RtfConverter.ElemType.Table)
                        {
                            // An area that already holds a single table hands its style to that
                            // table and drops its own object and fragment, leaving a plain
                            // container.
                            elem.Children[0].Style = elem.Object.Style;
                            elem.Object = null;
                            elem.Fragment = null;
                        }
                        else
                        {
                            // Otherwise the area is replaced by a 1x1 table of the same size. Its
                            // children are reparented to the single cell, whose bounds start at
                            // the origin.
                            RtfConverter.Table table = new RtfConverter.Table(1, 1, false);
                            table.RowHeights[0] = elem.Bounds.Height;
                            table.ColumnWidths[0] = elem.Bounds.Width;
                            table.Bounds = elem.Bounds;
                            table.Parent = elem.Parent;
                            table.Style = elem.Object.Style;
                            for (int j = 0; j < elem.Children.Count; j++)
                                elem.Children[j].Parent = table.Children[0];
                            table.Children[0].Children.AddRange(elem.Children);
                            table.Children[0].Bounds = new Rect(0,0, elem.Bounds.Width, elem.Bounds.Height);
	                        parent.Children[i] = table;
	                    }
                    }
                    else if (elem.Children.Count == 0) // NOTE: AddParentWrappers modifies Children collection so this elem can already have no children
                    {
        	            // we do not need more extensive tests because we will
                        //  add empty paragraphs to compensate data mismatch
                        if (elem.Bounds.Height > 0)
                        {
                            // For an empty area with height, looks for a table before it by
                            // descending through the last children of the previous sibling.
                            int pos = elem.Parent.Children.IndexOf(elem);
                            RtfConverter.Elem prev = pos > 0 ? elem.Parent.Children[pos-1] : null;
                            // plain bottom-to-top scan fails for nested tables
                            while (prev != null && prev.Children.Count > 0 && GetTable(prev) == null)
                                prev = prev.Children[prev.Children.Count-1];
                            prev = GetTable(prev);

                            // bottom-v-top failed, this can be a situation like this:
                            // Area {
                            //   Paragraph {
                            //     Table { ... }
                            //     Area {}
                            //   }
                            // }
                            // so we try to look to the right too
                            if (prev == null || prev.Type != RtfConverter.ElemType.Table)
                            {
                                // If that fails and this is the first child, the parent's previous
                                // sibling is used when it is identical to the parent and is a
                                // table.
                                if (i == 0 && parent.Parent != null)
                                {
                                    int ppos = parent.Parent.Children.IndexOf(parent);
                                    if (ppos > 0)
                                    {
                                        RtfConverter.Elem pprev = parent.Parent.Children[ppos - 1];
                                        if (parent.IsIdentical(pprev) && pprev.Type == RtfConverter.ElemType.Table)
                                            prev = pprev;
                                    }
                                }
                            }

                            if (prev != null && prev.Type == RtfConverter.ElemType.Table)
                            {
                                // wrap empty area into table cell if can
                                RtfConverter.Table t1 = (RtfConverter.Table)prev;
                                // The blank space becomes a one-row table with the neighbouring
                                // table's column count and widths, so it lines up with that
                                // table's columns.
                                RtfConverter.Table table = new RtfConverter.Table(1, t1.Columns, false);
                                table.Bounds = elem.Bounds;
                                table.ColumnWidths = t1.ColumnWidths;
                                table.RowHeights[0] = elem.Bounds.Height;
                                table.Parent = elem.Parent;
                                table.Style = elem.Style;
                                elem.Parent.Children[pos] = table;
                            }
                            else
                            {
                                // With no table nearby, the area becomes an empty paragraph that
                                // keeps the object's style.
                                elem.Style = elem.Object.Style;
                                elem.Object = null;
                                elem.Fragment = null;
                                elem.Type = RtfConverter.ElemType.Paragraph;
                            }

                        } // if (elem.Bounds.Height > 0)

                    } // if
                } // if ro1

                // skip wrapper creation in case when image is "cell footnote" like this:
                //   Report -> Area(from _annot0) -> Image(footnote AFTER cell region)
                else if (ro1 is RenderImage)
                {
                }
	    		else if (ro1 is RenderParagraph)
	    		{
	    		    RenderParagraph rp = (RenderParagraph)ro1;
	    		    // A paragraph whose first content is a value with zero text length is wrapped
	    		    // in a canvas.
	    		    if (rp.HasContent && rp.Content[0] is RenderParagraphValue && ((RenderParagraphValue)rp.Content[0]).TextContentLength == 0)
                        AddCanvasWrapper(parent, i);
                }
                else if (ro1 is RenderRtf)
                {
                    if (String.IsNullOrEmpty(((RenderRtf)ro1).Rtf))
                        AddCanvasWrapper(parent, i);
                }
                else if (ro1 is RenderTextBase) // other types may be safely presented as paragraph and text
                {
                    RenderValue valueObject = ro1 as RenderValue;
                	// Rotated text, or a value object with a null Value, needs a canvas; other
                	// text stays a paragraph.
                	if (ro1.Style.TextAngle > 0 || valueObject != null && valueObject.Value == null)
						AddCanvasWrapper(parent, i);
                }
	    		else if (ro1 is RenderShape)
	    		{
	    		    AddCanvasWrapper(parent, i);
	    		}
                else if (ro1 != null) // wrap other types as well (bookmarks)
                    AddCanvasWrapper(parent, i);
            } // for

            // move all canvases to top for flow
            if (parent.Flow)
            {
                // Walks backward because inserting a spacer at index i pushes the current element
                // to i+1, so elements not yet visited keep their indices.
                for (int i = parent.Children.Count-1; i >= 0; i--)
                {
                    RtfConverter.Elem elem = parent.Children[i];
                    // keep RenderImage as is when can be exported as native inline image
                    if (elem.Type == RtfConverter.ElemType.Canvas || elem.Object is RenderImage)
                    {
                        // An element with a positive top gets that space as a spacer before it.
                        // For example, a canvas at top 40 gains a zero-height empty paragraph at
                        // top 40, and the canvas top then becomes 0.
                        if (elem.Bounds.Top > 0)
                        {
                            RtfConverter.Elem prevElem = i > 0 ? parent.Children[i - 1] : null;
                            // An existing empty paragraph just before the element is shifted down
                            // by that amount instead of adding a new spacer.
                            if (prevElem != null && prevElem.Type == RtfConverter.ElemType.Paragraph
            			        && prevElem.Object == null)
							{
								Offset(prevElem, 0, elem.Bounds.Top);
							}
							else
							{
								AddEmptyParagraph(parent, i, new Rect(0, elem.Bounds.Top, elem.Bounds.Width, 0));
							}
                            // An image goes inline, its top unread: it keeps its place, so that the
                            // space before the next element is measured from the image's bottom.
                            if (elem.Type == RtfConverter.ElemType.Canvas)
                                Offset(elem, 0, -elem.Bounds.Top);
                        }
                    }
                }
            }

            // add missing empty paragraph at end
        	int ccount = parent.Children.Count;
            if (ccount > 0)
            {
                // Adds the bottoms of all children, not their heights. For example, bottoms 20 and
                // 50 under a parent bottom of 100 give 70, so an empty paragraph with top 30 is
                // appended; no paragraph is added when the sum reaches the parent's bottom.
                if (parent.Bounds.Bottom > parent.Children[ccount-1].Bounds.Bottom && parent.Flow)
                {
                    double bottom = 0;
                    for (int j = 0; j < ccount; j++)
                        bottom += parent.Children[j].Bounds.Bottom;
                    if (bottom < parent.Bounds.Bottom)
                        AddEmptyParagraph(parent, parent.Children.Count,
                            new Rect(0, parent.Bounds.Bottom - bottom, parent.Bounds.Width, 0));
                }
            }
        }

    	internal static void Offset(RtfConverter.Elem elem, Point point)
        {
            // The bounds are read into a local, offset, and written back, so the change reaches
            // the element even when Rect is a value type.
            Rect r = elem.Bounds;
            r.Offset(point.X, point.Y);
            elem.Bounds = r;
        }

        internal static void Offset(RtfConverter.Elem elem, double x, double y)
        {
            Rect r = elem.Bounds;
            r.Offset(x, y);
            elem.Bounds = r;
        }

        private static bool HasLine(ILine line)
        {
			// A side counts as a border only when it has positive width, a dash style other than
			// None, and a color that is not fully transparent.
			return line.Width > 0 && line.Style != DashStyle.None && line.Color.A != 0;
        }

        private static bool HasBorders(Style style)
        {
        	return HasLine(style.Borders.Left) || HasLine(style.Borders.Top) || HasLine(style.Borders.Right) || HasLine(style.Borders.Bottom);
        }

        internal static bool IsTableRequiredForStyle(Style style)
        {
            if (style == null)
                return false;
            // A null style never requires a table.
            return style.BackColor.A != 0 || style.Brush != null || HasBorders(style);
        }

        internal static bool IsVerticalyCentered(RtfConverter.Elem parent)
        {
            // Only a parent with exactly one child can be centered; any other count returns false.
            if (parent.Children.Count != 1)
                return false;
            RtfConverter.Elem child = parent.Children[0];
            return IsVerticalyCentered(parent.Bounds, child.Bounds);
        }

        internal static bool IsHorizontallyCentered(RtfConverter.Elem parent)
        {
            if (parent.Children.Count != 1)
                return false;
            RtfConverter.Elem child = parent.Children[0];
            return IsHorizontallyCentered(parent.Bounds, child.Bounds);
        }

        internal static bool IsVerticalyCentered(Rect parent, Rect child)
        {
            // Compares the space below the child with the space above it, within a tolerance of 3
            // units. For example, parent height 100, child height 40 and top 29 give 100 - 40 - 58
            // = 2, so the child counts as centered.
            return Math.Abs(parent.Height - child.Height - child.Top * 2) < 3;
        }

        internal static bool IsHorizontallyCentered(Rect parent, Rect child)
        {
            // Works the same way horizontally, using the child's left offset and the widths.
            return Math.Abs(parent.Width - child.Width - child.Left * 2) < 3;
        }
    }
}
