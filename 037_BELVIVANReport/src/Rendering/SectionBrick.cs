/*
 * Lays out a report section as a vertical stack of sub-section bricks and splits it across pages.
 * HFindSplitPosition asks every sub-section for a horizontal cut and takes the smallest position.
 * HSplitInt splits each sub-section at its own position and assembles a new left-hand
 * SectionBrick, leaving this brick as the right-hand rest. VSplitInt relies on the base stack
 * split and then copies section settings onto the new part. VBuildBreaks adds a forced page break,
 * the breaks of each sub-section, and a column break after sub-sections printed at the page
 * bottom.
 */
using System.Collections.Generic;
using System.Windows;
using System;
using BELVIVAN.Document;

namespace BELVIVAN.Report.Rendering
{
    internal class SectionBrick : VertStackPanelBrickBase, IExVertStackPanelItem
    {
        private const int c_flgPrintAtPageBottom = 4; // 0=false, 4=true; всегда печатать ниже.
        private const int c_flgRepeat = 8; // 0=false, 8=true
        /// <summary>
        /// Hides the base value; 16 is the next bit after c_flgRepeat.
        /// </summary>
        internal new const int c_flgMax = 16;


        public Section Section;
        public SectionTypeEnum SectionType;
        public readonly BrickCollection<SubSectionBrick> SubSections = new BrickCollection<SubSectionBrick>();
        public ColumnLayout ColumnLayout;
        public int KeepTogetherFor;
        public int RepeatFor;

        public SectionBrick(Section section)
        {
            Section = section;
        }

        #region Clone \ AssignFrom
        public override BrickBase CreateSame()
        {
            return new SectionBrick(Section);
        }
        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            SectionBrick src = source as SectionBrick;
            if (src != null)
            {
                SectionType = src.SectionType;
                SubSections.AssignFrom(src.SubSections, this);
                this.ColumnLayout = src.ColumnLayout;
                KeepTogetherFor = src.KeepTogetherFor;
                RepeatFor = src.RepeatFor;
            }
        }
        #endregion

        #region Split

        /// <summary>
        /// The new brick becomes the left part, with the same settings and the left pieces of every
        /// sub-section; this brick keeps the right-hand rest.
        /// </summary>
        protected override BrickBase HSplitInt(SplitPositionBase sp)
        {
            HSplitPosition srcSp = (HSplitPosition)sp;
            SectionBrick dstBrick = new SectionBrick(Section);
            dstBrick.RenderObject = RenderObject;
            // A new area fragment is made for the copy, and the sub-section fragments added below
            // become its children, so the fragment tree matches the brick tree.
            dstBrick.RenderFragment = new RenderAreaFragment(dstBrick.RenderObject);
            dstBrick.SplitVertBehavior = SplitVertBehavior;
            dstBrick.SectionType = SectionType;
            dstBrick.Repeat = Repeat;
            dstBrick.PrintAtPageBottom = PrintAtPageBottom;
            dstBrick.ForcePageBreak = ForcePageBreak;
            dstBrick.ColumnLayout = ColumnLayout;
            dstBrick.KeepTogetherFor = KeepTogetherFor;
            dstBrick.RepeatFor = RepeatFor;
            dstBrick.IsLeftEdge = IsLeftEdge;
            dstBrick.IsRightEdge = IsRightEdge;

            // The positions line up by index with SubSections, since entry ii was found by
            // SubSections[ii] in HFindSplitPosition; the collection must not change between the
            // two calls.
            for (int ii = 0; ii < srcSp.SubSectionSplitPositions.Length; ii++)
            {
                SubSectionBrick.SplitPosition spSub = srcSp.SubSectionSplitPositions[ii];
                SubSectionBrick dstSubSectionBrick = (SubSectionBrick)SubSections[ii].HSplit(spSub);
                dstBrick.SubSections.Add(dstSubSectionBrick);
                dstSubSectionBrick.Parent = dstBrick;
                dstBrick.RenderFragment.ChildFragments.Add(dstSubSectionBrick.RenderFragment);
            }

            // Example: width 5000 cut at 3000 leaves 2000 here; with bordered split mode and
            // offsets of 100 on each side, the left part becomes 3100 wide and this brick 2100, so
            // each piece carries its own border space.
            double otherWidth = Width - srcSp.Position;
            Rect r = Bounds;
            r.Width = srcSp.Position;
            if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
            {
                otherWidth = otherWidth + LeftOffset;
                r.Width = r.Width + this.RightOffset;
            }
            dstBrick.Bounds = r;
            Width = otherWidth;
            // The cut lies between the two pieces, so the new part is no longer the right edge and
            // this brick is no longer the left edge.
            dstBrick.IsRightEdge = false;
            IsLeftEdge = false;

            return dstBrick;
        }

        /// <summary>
        /// Splits through the base stack panel, then gives the new part this section's type, flags
        /// and column layout.
        /// </summary>
        protected override BrickBase VSplitInt(SplitPositionBase sp)
        {
            SectionBrick dstBrick = (SectionBrick)base.VSplitInt(sp);
            dstBrick.SectionType = SectionType;
            dstBrick.Repeat = Repeat;
            dstBrick.PrintAtPageBottom = PrintAtPageBottom;
            dstBrick.ForcePageBreak = ForcePageBreak;
            dstBrick.ColumnLayout = ColumnLayout;
            return dstBrick;
        }

        /// <summary>
        /// Compares the full Bounds size, offsets included, with the space offered.
        /// </summary>
        public bool HIsFit(double availableWidth)
        {
            return FC.GEQ(availableWidth, Bounds.Width);
        }

        public bool VIsFit(double availableHeight)
        {
            return FC.GEQ(availableHeight, Bounds.Height);
        }
        #endregion

        /// <summary>
        /// Sub-sections get this brick's offsets added to their position and its top and bottom
        /// offsets taken from the bounds, so their breaks land in the caller's coordinates.
        /// </summary>
        public override void VBuildBreaks(FlexReport report, Breaks breaks,
            double topParentHeight, double offset,
            double parentTopBound, double parentBottomBound)
        {
            // The forced page break is requested before any child break, using the section's whole
            // Height.
            if (ForcePageBreak != ForcePageBreakEnum.None)
                breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset,
                    parentTopBound, parentBottomBound, Height);

            foreach (var subSectionBrick in SubSections)
            {
                subSectionBrick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + subSectionBrick.Y,
                    parentTopBound + TopOffset, parentBottomBound - BottomOffset);

                // Example: offset 1000, TopOffset 50 and a sub-section Bottom of 700 put the
                // column break at 1750.
                if (subSectionBrick.PrintAtPageBottom && FC.L(offset + TopOffset + subSectionBrick.Bottom, parentBottomBound))
                    breaks.Add(offset + TopOffset + subSectionBrick.Bottom, BreakType.Column, true);
            }
        }

        #region Horizontal splitting
        /// <summary>
        /// Gives every sub-section the same request and keeps the smallest position it returns, so
        /// the cut does not go past any sub-section's own limit.
        /// </summary>
        public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
        {
            double available, fit;
            // HPrepareSplit returns the fitting width in fit; false means the section cannot be
            // split here.
            if (!HPrepareSplit(rsp, splitContext, SplitBehavior.SplitIfNeeded, out available, out fit))
                return null;

            var rspSplit = new RequestedSplitPosition
            {
                Position = fit,
                Break = rsp.Break,
                AfterPosition = rsp.AfterPosition,
            };
            // In bordered mode the right offset is reserved, so the children get that much less
            // room after the cut.
            if (RenderObject.BordersSplitHorzMode != BordersSplitMode.None)
            {
                rspSplit.AfterPosition = rsp.AfterPosition - RightOffset;
            }

            SubSectionBrick.SplitPosition[] sps = new SubSectionBrick.SplitPosition[SubSections.Count];

            // Starts at double.MaxValue so the first sub-section's position becomes the minimum.
            double dstSplitPos = double.MaxValue;
            for (int ii = 0; ii < SubSections.Count; ii++)
            {
                sps[ii] = (SubSectionBrick.SplitPosition)SubSections[ii].HFindSplitPosition(rspSplit, splitContext);
                if (sps[ii] == null)
                    return null;// failed to split even the first column = panel
                dstSplitPos = Math.Min(dstSplitPos, sps[ii].Position);
            }

            // Example: sub-section positions 3000 and 2800 with LeftOffset 100 give a cut at 2900
            // in this brick's coordinates.
            return new HSplitPosition
            {
                Position = dstSplitPos + LeftOffset,
                SubSectionSplitPositions = sps,
            };
        }

        /// <summary>
        /// Carries the per-sub-section positions from HFindSplitPosition to HSplitInt.
        /// </summary>
        public class HSplitPosition : SplitPositionBase
        {
            public SubSectionBrick.SplitPosition[] SubSectionSplitPositions;
        }

        #endregion

        public override bool HasChildren { get { return SubSections.Count > 0; } }
        public override IList<BrickBase> Children { get { return SubSections; } }

        public bool PrintAtPageBottom
        {
            get { return GetFlag(c_flgPrintAtPageBottom); }
            set { SetFlag(c_flgPrintAtPageBottom, value); }
        }

        public bool Repeat
        {
            get { return GetFlag(c_flgRepeat); }
            set { SetFlag(c_flgRepeat, value); }
        }

        #region IExPanelBrick
        int IExVertStackPanelItem.KeepTogetherFor { get { return KeepTogetherFor; } }
        int IExVertStackPanelItem.RepeatFor { get { return RepeatFor; } set { RepeatFor = value; } }
        /// <summary>
        /// ClientWidth is read after Width changes, so every sub-section gets the new inner width.
        /// </summary>
        void IExVertStackPanelItem.SetWidth(double width)
        {
            Width = width;
            double newClientWidth = ClientWidth;
            foreach (var sub in SubSections)
            {
                sub.Width = newClientWidth;
            }
        }
        void IExVertStackPanelItem.VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
        }
        #endregion
    }
}
