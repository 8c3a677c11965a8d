/*
 * Lays out report content during pagination: rich text, sections, shapes and subreports. Each
 * brick can find a vertical split position and then split itself, and sections can also split
 * horizontally. Finding and splitting are separate calls: a Find method returns a position object
 * that the matching split method casts back to its own nested type, so both calls must be made on
 * the same brick. The RTF, section and subreport splits return the first piece and shrink the
 * original to the remainder, adding or moving child render fragments so the fragment tree stays in
 * step with the brick tree. VBuildBreaks walks the same tree, adding each child's Y and the
 * parent's TopOffset to the offset, and registers column breaks.
 */
using C1.Win;

namespace C1.Win.FlexReport.Rendering
{
    /// <summary>
    /// Rich-text field brick. A vertical split either divides the text by character range or, in
    /// image mode, cuts the rendered content at a height.
    /// </summary>
    internal class RtfBrick : FieldBrickBase
    {
        public int MinOrphanLines;
        public C1.Win.Document.RenderRtf RenderObject
        {
            get => (C1.Win.Document.RenderRtf)base.RenderObject;
            set => base.RenderObject = value;
        }

        public C1.Win.Document.RenderRtfFragment RenderFragment
        {
            get => (C1.Win.Document.RenderRtfFragment)base.RenderFragment;
            set => base.RenderFragment = value;
        }

        /// <summary>
        /// Bit in the brick's flag set. This class claims bit 4, and c_flgMax (8) is the next bit
        /// above it.
        /// </summary>
        private const int c_flgVSplitAsImage = 4;
        public bool VSplitAsImage
        {
            get
            {
                return GetFlag(c_flgVSplitAsImage);
            }
            set
            {
                SetFlag(c_flgVSplitAsImage, value);
            }
        }

        public RtfBrick(FieldBase field) : base(field) { }
        protected const int c_flgMax = c_flgVSplitAsImage + 4;
        /// <summary>
        /// Called after VFindSplitPositionContent. The returned brick is the first piece and this
        /// brick becomes the remainder. Both pieces share RenderObject, and each carries its own
        /// fragment describing a character range.
        /// </summary>
        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            SplitPosition position = (SplitPosition)sp;
            RtfBrick result = new RtfBrick(Field);
            result.RenderObject = this.RenderObject;
            result.RenderFragment = (C1.Win.Document.RenderRtfFragment)RenderFragment.CreateSame();
            result.RenderFragment.FirstCharIndex = RenderFragment.FirstCharIndex;
            // Image mode does not divide the character range. Both pieces keep the same range and
            // set VUseContentOffset, so each piece shows a different vertical slice of the same
            // content.
            if (VSplitAsImage)
            {
                result.VSplitAsImage = true;
                result.VUseContentOffset = true;
                VUseContentOffset = true;
                result.RenderFragment.Length = RenderFragment.Length;
            }
            else
            {
                result.VSplitAsImage = false;
                result.VUseContentOffset = false;
                VUseContentOffset = false;
                // Text mode. Say the fragment starts at 100 and 40 characters fitted: the result
                // covers characters 100 to 139, and this brick resumes at 140 with length -1, the
                // same value the measuring loop below passes to cover the rest.
                if (position.HasMoreText)
                {
                    result.RenderFragment.Length = position.FittedCharCount;
                    RenderFragment.FirstCharIndex += position.FittedCharCount;                    
                    RenderFragment.Length = -1;
                }
                else
                {
                    result.RenderFragment.Length = -1;
                    RenderFragment.FirstCharIndex += position.FittedCharCount;
                    RenderFragment.Length = 0;
                }
            }
            return result;
        }

        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition,
            RequestedSplitPosition rsp, SplitContext splitContext)
        {
            if (VSplitAsImage)
            {
                return new SplitPosition(){ContentSplitPosition = splitPosition};
            }
            // An empty remainder, as left behind by the no-more-text branch of VSplitContent,
            // accepts the requested position as is without measuring.
            if (RenderFragment.Length == 0)
            {
                return new SplitPosition(){ContentSplitPosition = splitPosition};
            }
            // A fresh rich-text measurer is loaded with the field's RTF for every request and
            // disposed at the end of the using block.
            using (var rtf = new C1.Win.Document.Util.C1RichText())
            {
                rtf.SetRtf(RenderObject.Rtf);
                rtf.DetectUrls = RenderObject.DetectUrls;
                // The measuring rectangle is the client width wide and as tall as the requested
                // split position.
                var rect = new C1.Win.Interop.Rect(0, 0, C1.Win.Document.Unit.Convert(ClientWidth, C1.Win.Document.UnitTypeEnum.Twip, C1.Win.Document.UnitTypeEnum.Twip), C1.Win.Document.Unit.Convert(splitPosition, C1.Win.Document.UnitTypeEnum.Twip, C1.Win.Document.UnitTypeEnum.Twip));
                var info = rtf.DrawOrMeasure(splitContext.Report.MeasureGraphics.Graphics, splitContext.Report.MeasureGraphics.Graphics, rect, RenderFragment.FirstCharIndex, RenderFragment.Length, true);                
                // Not even one character fits above the split position, so no split is possible.
                if (info.FittedCharsCount <= 0)
                {
                    return null;
                }
                // Rejects a fit whose measured height overshoots the rectangle by more than 15.
                // For example, a rectangle 1000 high with measured bounds 1020 gives -20, so the
                // method returns null.
                if (rect.Height - info.BoundsRectTw.Height < -15)
                {
                    return null;
                }
                SplitPosition result = new SplitPosition();
                result.FittedCharCount = info.FittedCharsCount;
                result.HasMoreText = !info.AllCharsFitted;
                // When text remains, the cut is placed at the measured height of the fitted text
                // rather than at the requested position, so no partial line is split.
                if (result.HasMoreText)
                {
                    result.ContentSplitPosition = C1.Win.Document.Unit.Convert(info.BoundsRectTw.Height, C1.Win.Document.UnitTypeEnum.Twip, C1.Win.Document.UnitTypeEnum.Twip);
                }
                else
                {
                    result.ContentSplitPosition = splitPosition;
                }
                return result;
            }
        }

        /// <summary>
        /// Carries the measuring result from VFindSplitPositionContent to VSplitContent: the count
        /// of characters that fit and whether any are left.
        /// </summary>
        public class SplitPosition: FieldSplitPositionBase
        {
            public int FittedCharCount;
            public bool HasMoreText;
        }

        public override BrickBase CreateSame()
        {
            return new RtfBrick(this.Field);
        }

        /// <summary>
        /// Copies MinOrphanLines only when the source is also an RtfBrick. Everything else comes
        /// from the base copy.
        /// </summary>
        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            var brick = source as RtfBrick;
            if (brick != null)
            {
                MinOrphanLines = brick.MinOrphanLines;
            }
        }

        /// <summary>
        /// Measures the whole remaining text at the client width with unbounded height, pass after
        /// pass. Each pass that stops before the end adds a column break at the height accumulated
        /// so far.
        /// </summary>
        public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

            var mg = report.MeasureGraphics;
            using (var rtf = new C1.Win.Document.Util.C1RichText())
            {
                rtf.SetRtf(RenderObject.Rtf);
                rtf.DetectUrls = RenderObject.DetectUrls;

                int firstCharIndex = RenderFragment.FirstCharIndex;
                double heightTw = 0;
                while (true)
                {
                    var rect = new C1.Win.Interop.Rect(0, 0, C1.Win.Document.Unit.Convert(ClientWidth, C1.Win.Document.UnitTypeEnum.Twip, C1.Win.Document.UnitTypeEnum.Twip), double.PositiveInfinity);

                    var info = rtf.DrawOrMeasure(mg.Graphics, mg.Graphics, rect,
                                                 firstCharIndex, -1, true);
                    // The loop ends when a pass fits the rest, or when a pass fits nothing.
                    // Without the second check, firstCharIndex would never advance and the loop
                    // would not end.
                    if (info.AllCharsFitted)
                        return;
                    
                    if (info.FittedCharsCount <= 0)
                        return;

                    // Heights add up across passes. For example, a first pass 3000 high puts the
                    // break at offset + TopOffset + 3000.
                    heightTw += info.BoundsRectTw.Height;
                    firstCharIndex += info.FittedCharsCount;

                    double heightPt = C1.Win.Document.Unit.Convert(heightTw, C1.Win.Document.UnitTypeEnum.Twip, C1.Win.Document.UnitTypeEnum.Twip);
                    double pos = offset + TopOffset + heightPt;

                    // Breaks at or past the parent's bottom bound are not registered.
                    if (FC.L(pos, parentBottomBound))
                    {
                        breaks.Add(pos, BreakType.Column, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Report section brick. It stacks its sub-section bricks vertically and takes part in the
    /// parent stack through IExVertStackPanelItem.
    /// </summary>
    internal class SectionBrick : VertStackPanelBrickBase, IExVertStackPanelItem
    {
        /// <summary>
        /// Child sub-section bricks, kept in the same order as their fragments in
        /// RenderFragment.ChildFragments.
        /// </summary>
        public readonly BrickCollection<SubSectionBrick> SubSections = new BrickCollection<SubSectionBrick>();
        public Section Section;
        public SectionTypeEnum SectionType;
        public ColumnLayout ColumnLayout;
        public int KeepTogetherFor;
        public int RepeatFor;

        public SectionBrick(Section section)
        {
            this.Section = section;
        }

        public override BrickBase CreateSame()
        {
            return new SectionBrick(this.Section);
        }

        /// <summary>
        /// SubSections.AssignFrom is given this brick as the parent for the copied sub-sections.
        /// </summary>
        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            
            var section = source as SectionBrick;
            if (section != null)
            {
                SectionType = section.SectionType;
                SubSections.AssignFrom(section.SubSections, this);
                ColumnLayout = section.ColumnLayout;
                KeepTogetherFor = section.KeepTogetherFor;
                RepeatFor = section.RepeatFor;
            }
        }

        /// <summary>
        /// Flag bits 4 and 8 are used here, and c_flgMax (16) is the next bit above them.
        /// </summary>
        private const int c_flgPrintAtPageBottom = 4;
        public bool PrintAtPageBottom
        {
            get
            {
                return GetFlag(c_flgPrintAtPageBottom);
            }
            set
            {
                SetFlag(c_flgPrintAtPageBottom, value);
            }
        }

        private const int c_flgRepeat = 8;
        public bool Repeat
        {
            get
            {
                return GetFlag(c_flgRepeat);
            }
            set
            {
                SetFlag(c_flgRepeat, value);
            }
        }
        internal const int c_flgMax = 16;

        /// <summary>
        /// Holds one split position for each sub-section, by index, as filled in by
        /// HFindSplitPosition.
        /// </summary>
        public class HSplitPosition : SplitPositionBase
        {
            public SubSectionBrick.SplitPosition[] SubSectionSplitPositions;
        }

        /// <summary>
        /// The returned brick is the left part, position.Position wide, and this brick keeps the
        /// right part. The sub-section at index i is split with the position found for index i.
        /// </summary>
        protected override BrickBase HSplitInt(SplitPositionBase sp)
        {
            var position = (HSplitPosition)sp;
            SectionBrick result = new SectionBrick(this.Section);
            result.RenderObject = RenderObject;
            result.RenderFragment = new C1.Win.Document.RenderAreaFragment(result.RenderObject);
            result.SplitVertBehavior = SplitVertBehavior;
            result.SectionType = this.SectionType;
            result.Repeat = Repeat;
            result.PrintAtPageBottom = PrintAtPageBottom;
            result.ForcePageBreak = ForcePageBreak;
            result.ColumnLayout = this.ColumnLayout;
            result.KeepTogetherFor = this.KeepTogetherFor;
            result.RepeatFor = this.RepeatFor;
            result.IsLeftEdge = this.IsLeftEdge;
            result.IsRightEdge = this.IsRightEdge;
            for (int i = 0; i < position.SubSectionSplitPositions.Length; i++)
            {
                var subSectionSplitPosition = position.SubSectionSplitPositions[i];
                var newSubSection = (SubSectionBrick)this.SubSections[i].HSplit(subSectionSplitPosition);
                result.SubSections.Add(newSubSection);
                newSubSection.Parent = result;
                result.RenderFragment.ChildFragments.Add(newSubSection.RenderFragment);
            }
            // With borders split on, each piece also gets room for the border on its cut side. For
            // example, Width 500 split at 300 with both offsets 10 gives a result 310 wide, and
            // this brick becomes 210 wide.
            double curWidth = Width - position.Position;
            var cloneBounds = Bounds;
            cloneBounds.Width = position.Position;
            if (RenderObject.BordersSplitHorzMode != C1.Win.Document.BordersSplitMode.Off)
            {
                curWidth += LeftOffset;
                cloneBounds.Width += RightOffset;
            }
            result.Bounds = cloneBounds;
            Width = curWidth;
            // The cut edge is interior to both pieces, so the left piece loses its right edge and
            // the remainder loses its left edge.
            result.IsRightEdge = false;
            IsLeftEdge = false;
            return result;
        }

        /// <summary>
        /// The base split creates the result, and the section-specific fields and flags are then
        /// copied onto it.
        /// </summary>
        protected override BrickBase VSplitInt(SplitPositionBase sp)
        {
            var result = (SectionBrick)base.VSplitInt(sp);
            result.SectionType = SectionType;            
            result.Repeat = Repeat;            
            result.PrintAtPageBottom = PrintAtPageBottom;
            result.ForcePageBreak = ForcePageBreak;
            result.ColumnLayout = this.ColumnLayout;
            return result;
        }

        public bool HIsFit(double availableWidth)
        {
            return FC.GEQ(availableWidth, Bounds.Width);
        }

        public bool VIsFit(double availableHeight)
        {
            return FC.GEQ(availableHeight, Bounds.Height);
        }

        /// <summary>
        /// Child breaks are computed in this section's coordinates. Each sub-section is offset by
        /// TopOffset plus its Y, and the bounds are narrowed by the top and bottom offsets.
        /// </summary>
        public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            // A section's forced break is registered unless it has none (the break is the render object's
            // LayoutBreak, which has no Column kind: the line compared it with BreakType.Column, as 126 and 037 do not).
            if (ForcePageBreak != ForcePageBreakEnum.None)
            {
                breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);
            }
            foreach (var subSection in this.SubSections)
            {
                subSection.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + subSection.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
                if (subSection.PrintAtPageBottom)
                {
                    // A sub-section printed at the page bottom gets a column break just after its
                    // bottom, if that point is above the parent bottom bound.
                    if (FC.L(offset + TopOffset + subSection.Bottom, parentBottomBound))
                    {
                        breaks.Add(offset + TopOffset + subSection.Bottom, BreakType.Column, true);
                    }
                }
            }
        }

        /// <summary>
        /// The cut is the leftmost position that every sub-section can accept. If any sub-section
        /// cannot split, the whole section cannot split.
        /// </summary>
        public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
        {
            double position, availableWidth;
            if (!HPrepareSplit(rsp, splitContext, SplitBehavior.SplitIfNeeded, out position, out availableWidth))
            {
                return null;
            }
            RequestedSplitPosition childRsp = default(RequestedSplitPosition);
            childRsp.Position = availableWidth;
            childRsp.Break = rsp.Break;
            childRsp.AfterPosition = rsp.AfterPosition;
            // With horizontal border splitting, the right border must also fit before the cut, so
            // the limit for the children moves left by RightOffset.
            if (RenderObject.BordersSplitHorzMode != C1.Win.Document.BordersSplitMode.Off)
            {
                childRsp.AfterPosition -= RightOffset;
            }

            var sspos = new SubSectionBrick.SplitPosition[this.SubSections.Count];
            double minPos = double.MaxValue;
            for (int i = 0; i < this.SubSections.Count; i++)
            {
                sspos[i] = (SubSectionBrick.SplitPosition)this.SubSections[i].HFindSplitPosition(childRsp, splitContext);
                if (sspos[i] == null)
                {
                    return null;
                }
                minPos = System.Math.Min(minPos, sspos[i].Position);
            }

            // Sub-section positions are client-relative, so LeftOffset is added back. For example,
            // children at 280 and 300 with LeftOffset 10 give 290.
            return new HSplitPosition() { Position = minPos + LeftOffset, SubSectionSplitPositions = sspos };
        }

        public override bool HasChildren
        {
            get
            {
                return this.SubSections.Count > 0;
            }
        }
        public override System.Collections.Generic.IList<BrickBase> Children
        {
            get
            {
                return this.SubSections;
            }
        }

        int IExVertStackPanelItem.KeepTogetherFor
        {
            get
            {
                return  KeepTogetherFor;
            }
        }

        int IExVertStackPanelItem.RepeatFor
        {
            get
            {
                return RepeatFor;
            }
            set
            {
                RepeatFor = value;
            }
        }

        /// <summary>
        /// ClientWidth is read after Width is set, so the sub-sections get the client width of the
        /// new width.
        /// </summary>
        void IExVertStackPanelItem.SetWidth(double width)
        {
            this.Width = width;
            double clientWidth = ClientWidth;
            foreach (var sub in this.SubSections)
            {
                sub.Width = clientWidth;
            }
        }

        void IExVertStackPanelItem.VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            this.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
        }
    }

    /// <summary>
    /// Shape brick. Any vertical position is accepted, and both pieces share the same shape.
    /// </summary>
    internal class ShapeBrick : FieldBrickBase
    {
        public ShapeBrick(FieldBase field) : base(field) { }
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase(){ContentSplitPosition = splitPosition};
        }
        /// <summary>
        /// Like RtfBrick's image mode, both pieces set VUseContentOffset. Each keeps the shared
        /// RenderObject and gets its own new fragment.
        /// </summary>
        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            var result = new ShapeBrick(this.Field) { RenderObject = RenderObject };
            result.RenderFragment = new C1.Win.Document.RenderShapeFragment(result.RenderObject);
            result.VUseContentOffset = true;
            VUseContentOffset = true;
            return result;
        }
        public override BrickBase CreateSame()
        {
            return new ShapeBrick(this.Field);
        }
        public C1.Win.Document.RenderShape RenderObject
        {
            get => (C1.Win.Document.RenderShape)base.RenderObject;
            set => base.RenderObject = value;
        }

        public C1.Win.Document.RenderShapeFragment RenderFragment
        {
            get => (C1.Win.Document.RenderShapeFragment)base.RenderFragment;
            set => base.RenderFragment = value;
        }
    }

    /// <summary>
    /// Subreport field brick. It wraps a single SubreportContentBrick and splits vertically by
    /// splitting that content.
    /// </summary>
    internal class SubreportBrick : FieldBrickBase
    {
        private class VSplitPosition : FieldSplitPositionBase
        {
            public SplitPositionBase ContentBrickSplitPosition;
        }

        protected SubreportBrick(FieldBase field) : base(field) { }

        public SubreportContentBrick ContentBrick;
        public SubreportOutlinesBuilder OutlinesBuilder;

        /// <summary>
        /// Overrides the whole vertical split, so VSplitContent is never reached here. The returned
        /// brick is the top piece and this brick becomes the remainder.
        /// </summary>
        protected override BrickBase VSplitInt(SplitPositionBase sp)
        {
            var position = (VSplitPosition)sp;
            SubreportBrick result = new SubreportBrick(this.Field);
            result.RenderObject = this.RenderObject;
            result.RenderFragment = RenderFragment.CreateSame();
            result.IsTopEdge = this.IsTopEdge;
            result.IsBottomEdge = this.IsBottomEdge;

            // The gap below the content is measured before the content is split or moved, because
            // both would change ContentBrick.Bottom.
            double bottomHeight;
            if (ContentBrick != null)
            {
                bottomHeight = ClientHeight - ContentBrick.Bottom;
            }
            else
            {
                bottomHeight = ClientHeight - sp.Position;
            }

            double cloneSplitPos;
            // Without a content split, all of the content moves to the top piece. Its fragment is
            // moved between parent fragments so it is rendered only once, and this brick keeps no
            // content.
            if (position.ContentBrickSplitPosition == null)
            {
                if (ContentBrick != null)
                {
                    ContentBrick.RenderFragment.ParentFragment.ChildFragments.Remove(ContentBrick.RenderFragment);
                    result.RenderFragment.ChildFragments.Add(ContentBrick.RenderFragment);
                    result.ContentBrick = ContentBrick;
                    result.ContentBrick.Parent = result;
                    this.ContentBrick = null;
                }
                cloneSplitPos = 0;
            }
            else
            {
                // With a content split, the top part goes to the result, and the remainder is
                // moved back to Y 0 in this brick.
                result.ContentBrick = (SubreportContentBrick)ContentBrick.VSplit(position.ContentBrickSplitPosition);
                result.ContentBrick.Parent = result;
                result.RenderFragment.ChildFragments.Add(result.ContentBrick.RenderFragment);
                ContentBrick.Y = 0;
                cloneSplitPos = ContentBrick.Bottom;
            }

            // For example, with ClientHeight 1000, content ending at 800 (so bottomHeight 200) and
            // a remainder 300 high, this brick becomes 300 + 200 + BottomOffset high. With border
            // splitting on, TopOffset is also added, and the top piece gains BottomOffset.
            if (RenderObject.BordersSplitVertMode != C1.Win.Document.BordersSplitMode.Off)
            {
                result.Bounds = new C1.Win.Interop.Rect(X, Y, Width, sp.Position + BottomOffset);
                Bounds = new C1.Win.Interop.Rect(X, Y, Width, cloneSplitPos + bottomHeight + TopOffset + BottomOffset);
            }
            else
            {
                result.Bounds = new C1.Win.Interop.Rect(X, Y, Width, sp.Position);
                Bounds = new C1.Win.Interop.Rect(X, Y, Width, cloneSplitPos + bottomHeight + BottomOffset);
            }
            result.IsBottomEdge = false;
            IsTopEdge = false;
            return result;
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// The content is left whole when there is none, or when the cut falls at or below its
        /// bottom.
        /// </summary>
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            if (ContentBrick == null || FC.GEQ(splitPosition, ContentBrick.Bottom))
            {
                return new VSplitPosition()
                {
                    ContentSplitPosition = splitPosition,
                    ContentBrickSplitPosition = null
                };
            }

            // The request is converted to content coordinates. For example, with content Y 20 a
            // cut at 500 is asked as 480, and a child answer of 450 maps back to 470.
            RequestedSplitPosition childRsp = default(RequestedSplitPosition);
            childRsp.Position = splitPosition - ContentBrick.Y;
            childRsp.Break = rsp.Break;
            childRsp.AfterPosition = rsp.AfterPosition;
            if (RenderObject.BordersSplitVertMode != C1.Win.Document.BordersSplitMode.Off)
            {
                childRsp.AfterPosition -= BottomOffset;
            }
            var contentBrickResult = ContentBrick.VFindSplitPosition(childRsp, splitContext);

            // If the content cannot split here, neither can the subreport.
            if (contentBrickResult == null)
            {
                return null;
            }
            return new VSplitPosition()
            {
                ContentSplitPosition = contentBrickResult.Position + ContentBrick.Y,
                ContentBrickSplitPosition = contentBrickResult
            };
        }

        public override bool HasChildren
        {
            get
            {
                return ContentBrick != null;
            }
        }
        /// <summary>
        /// Builds a new one-item array on each call, and returns null rather than an empty list
        /// when there is no content.
        /// </summary>
        public override System.Collections.Generic.IList<BrickBase> Children
        {
            get
            {
                if (ContentBrick != null)
                {
                    return new BrickBase[] { ContentBrick };
                }
                return null;
            }
        }

        public override BrickBase CreateSame()
        {
            return new SubreportBrick(this.Field);
        }

        /// <summary>
        /// The content is cloned rather than shared, and the clone is re-parented to this brick.
        /// </summary>
        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            SubreportBrick brick = source as SubreportBrick;
            if (brick != null)
            {
                ContentBrick = brick.ContentBrick == null ? null : (SubreportContentBrick)brick.ContentBrick.Clone();
                if (ContentBrick != null)
                    ContentBrick.Parent = this;
            }
        }

        /// <summary>
        /// The content width is the given width less the field's left and right offsets. For
        /// example, 600 with offsets 10 and 10 gives 580. Without content, nothing happens.
        /// </summary>
        public void UpdateContentWidth(double width)
        {
            if (ContentBrick == null)
                return;
            var offsets = Field.GetOffsets();
            double clientWidth = width - offsets.Left - offsets.Right;
            ContentBrick.SetWidth(clientWidth);
        }

        public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
            if (ContentBrick != null)
            {
                ContentBrick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + ContentBrick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
            }
        }

        /// <summary>
        /// Creates the wrapper and its content together, adding the content's render object and
        /// fragment as children of the wrapper's own.
        /// </summary>
        public static SubreportBrick Create(FieldBase field)
        {
            var result = new SubreportBrick(field);
            result.OutlinesBuilder = new SubreportOutlinesBuilder(field.ParentReport.MasterReport);
            result.RenderObject = new C1.Win.Document.RenderArea();
            result.RenderFragment = new C1.Win.Document.RenderAreaFragment((C1.Win.Document.RenderArea)result.RenderObject);
            result.ContentBrick = SubreportContentBrick.Create();
            result.ContentBrick.Parent = result;
            result.RenderObject.ChildObjects.Add(result.ContentBrick.RenderObject);
            result.RenderFragment.ChildFragments.Add(result.ContentBrick.RenderFragment);
            return result;
        }
    }

    /// <summary>
    /// Vertical stack holding the bricks rendered inside a subreport.
    /// </summary>
    internal class SubreportContentBrick : ExVertStackPanelBrickBase
    {
        public readonly BrickCollection<BrickBase> Bricks = new BrickCollection<BrickBase>();
        /// <summary>
        /// Instances come from Create or CreateSame.
        /// </summary>
        protected SubreportContentBrick() { }

        /// <summary>
        /// Reads the split behavior from the parent subreport. Parent must be a SubreportBrick, or
        /// the cast throws.
        /// </summary>
        public override SplitBehavior SplitVertBehavior
        {
            get
            {
                return ((SubreportBrick)Parent).SplitVertBehavior;
            }
        }
        public override bool HasChildren
        {
            get
            {
                return this.Bricks.Count > 0;
            }
        }
        public override System.Collections.Generic.IList<BrickBase> Children
        {
            get
            {
                return this.Bricks;
            }
        }
        public override BrickBase CreateSame()
        {
            return new SubreportContentBrick();
        }
        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            SubreportContentBrick brick = source as SubreportContentBrick;
            if (brick != null)
            {
                Bricks.AssignFrom(brick.Bricks, this);
            }
        }
        /// <summary>
        /// The new brick has no parent. SubreportBrick.Create attaches it.
        /// </summary>
        public static SubreportContentBrick Create()
        {
            SubreportContentBrick result = new SubreportContentBrick() { RenderObject = new C1.Win.Document.RenderArea() };
            result.RenderFragment = new C1.Win.Document.RenderAreaFragment(result.RenderObject);
            return result;
        }
    }
}
