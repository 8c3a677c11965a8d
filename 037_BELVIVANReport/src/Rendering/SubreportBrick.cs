/*
 * Holds an embedded subreport as a field brick with one SubreportContentBrick child, and splits it
 * vertically by delegating to that child. Create builds the brick, its RenderArea and fragment,
 * and a content brick whose render object and fragment are linked under them.
 * VFindSplitPositionContent shifts the cut into the content brick's coordinates and asks it for a
 * split. VSplitInt then either moves the whole content brick to the new top part or splits it, and
 * resizes both parts. VSplitContent throws because VSplitInt is overridden directly.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Report.Outlines;

namespace BELVIVAN.Report.Rendering
{
    internal class SubreportBrick : FieldBrickBase
    {
        #region Ctor
        /// <summary>
        /// Protected, so code outside derived types builds instances through Create, which also
        /// sets up the content brick and the outlines builder.
        /// </summary>
        protected SubreportBrick(FieldBase field) : base(field)
        {
        }
        #endregion

        #region Vertical splitting
        /// <summary>
        /// Returns the top part; this brick stays as the lower remainder.
        /// </summary>
        protected override BrickBase VSplitInt(SplitPositionBase sp)
        {
            VSplitPosition srcSp = (VSplitPosition)sp;
            SubreportBrick thisPart = new SubreportBrick(Field);
            thisPart.RenderObject = RenderObject;
            thisPart.RenderFragment = RenderFragment.CreateSame();
            thisPart.IsTopEdge = IsTopEdge;
            thisPart.IsBottomEdge = IsBottomEdge;

            // Example: ClientHeight 5000 with content ending at 4000 leaves 1000 below the
            // content.
            double otherHeight;
            if (ContentBrick != null)
                otherHeight = ClientHeight - ContentBrick.Bottom;
            else
                otherHeight = ClientHeight - sp.Position;

            double thisHeight;
            // A null content position means all content lies above the cut, so the content brick
            // moves to the top part and this brick keeps none, with a content height of 0.
            if (srcSp.ContentBrickSplitPosition == null)
            {
                if (ContentBrick != null)
                {
                    // The fragment is removed from its old parent before being added to the new
                    // one, so it is not listed under both.
                    ContentBrick.RenderFragment.ParentFragment.ChildFragments.Remove(ContentBrick.RenderFragment);
                    thisPart.RenderFragment.ChildFragments.Add(ContentBrick.RenderFragment);

                    thisPart.ContentBrick = ContentBrick;
                    thisPart.ContentBrick.Parent = thisPart;
                    ContentBrick = null;
                }
                thisHeight = 0;
            }
            else
            {
                // The content is cut: the upper piece goes to the top part, and the remainder
                // stays here at Y 0, so its Bottom is the height it still needs.
                thisPart.ContentBrick = (SubreportContentBrick)ContentBrick.VSplit(srcSp.ContentBrickSplitPosition);
                thisPart.ContentBrick.Parent = thisPart;
                thisPart.RenderFragment.ChildFragments.Add(thisPart.ContentBrick.RenderFragment);
                ContentBrick.Y = 0;
                thisHeight = ContentBrick.Bottom;
            }

            // Example: cut at 3000, BottomOffset 50, TopOffset 40, thisHeight 1200 and otherHeight
            // 300 give a top part 3050 high and this brick 1590 high.
            if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
            {
                thisPart.Bounds = new Rect(X, Y, Width, sp.Position + BottomOffset);
                this.Bounds = new Rect(X, Y, Width, thisHeight + otherHeight + TopOffset + BottomOffset);
            }
            else
            {
                thisPart.Bounds = new Rect(X, Y, Width, sp.Position);
                this.Bounds = new Rect(X, Y, Width, thisHeight + otherHeight + BottomOffset);
            }
            thisPart.IsBottomEdge = false;
            IsTopEdge = false;

            return thisPart;
        }

        internal protected override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// With no content, or when FC.GEQ holds for the cut against the content bottom,
        /// ContentBrickSplitPosition stays null and VSplitInt hands all the content to the top
        /// part.
        /// </summary>
        internal protected override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            if (ContentBrick == null)
                return new VSplitPosition
                {
                    ContentSplitPosition = splitPosition,
                    ContentBrickSplitPosition = null
                };

            if (FC.GEQ(splitPosition, ContentBrick.Bottom))
            {
                return new VSplitPosition
                {
                    ContentSplitPosition = splitPosition,
                    ContentBrickSplitPosition = null
                };
            }

            RequestedSplitPosition rspSplit = new RequestedSplitPosition();
            rspSplit.Position = splitPosition - ContentBrick.Y;
            rspSplit.Break = rsp.Break;
            rspSplit.AfterPosition = rsp.AfterPosition;
            // In bordered mode the bottom offset is reserved, so the child gets less room after
            // the cut.
            if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
            {
                rspSplit.AfterPosition = rsp.AfterPosition - BottomOffset;
            }

            var sp2 = ContentBrick.VFindSplitPosition(rspSplit, splitContext);
            // The child cannot be split, so neither can this brick.
            if (sp2 == null)
                return null;

            // Example: ContentBrick.Y 200 and a cut at 3000 ask the child for 2800; if it answers
            // 2700, this brick splits at 2900.
            return new VSplitPosition
            {
                ContentSplitPosition = sp2.Position + ContentBrick.Y,
                ContentBrickSplitPosition = sp2,
            };

        }

        private class VSplitPosition : FieldSplitPositionBase
        {
            public SplitPositionBase ContentBrickSplitPosition;
        }
        #endregion

        public override bool HasChildren { get { return ContentBrick != null; } }
        /// <summary>
        /// Builds a new one-element array on each read.
        /// </summary>
        public override IList<BrickBase> Children { get { return ContentBrick != null ? new BrickBase[] { ContentBrick } : null; } }

        public SubreportContentBrick ContentBrick;

        public SubreportOutlinesBuilder OutlinesBuilder;

        public override BrickBase CreateSame()
        {
            return new SubreportBrick(Field);
        }

        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            SubreportBrick src = source as SubreportBrick;
            if (src != null)
            {
                // The content is cloned rather than shared, then re-parented to this brick.
                ContentBrick = src.ContentBrick == null ? null : (SubreportContentBrick)src.ContentBrick.Clone();
                if (ContentBrick != null)
                    ContentBrick.Parent = this;
            }
        }

        /// <summary>
        /// Example: width 6000 with field offsets of 100 and 150 gives a content width of 5750.
        /// </summary>
        public void UpdateContentWidth(double width)
        {
            if (ContentBrick == null)
                return;
            var os = Field.GetOffsets();
            double newContentWidth = width - os.Left - os.Right;
            ContentBrick.SetWidth(newContentWidth);
        }

        /// <summary>
        /// Content breaks are found in this brick's space: the offset grows by TopOffset and the
        /// content Y, and the bounds shrink by the top and bottom offsets.
        /// </summary>
        public override void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            base.VBuildBreaks(report, breaks,
                topParentHeight, offset, parentTopBound, parentBottomBound);
            if (ContentBrick != null)
            {
                ContentBrick.VBuildBreaks(report, breaks,
                    topParentHeight, offset + TopOffset +
                    ContentBrick.Y, parentTopBound + TopOffset,
                    parentBottomBound - BottomOffset);
            }
        }

        #region Equal To
        /// <summary>
        /// The content's RenderArea and fragment become children of this brick's own, and the
        /// outlines builder is tied to the parent report's MasterReport.
        /// </summary>
        public static SubreportBrick Create(FieldBase field)
        {
            SubreportBrick br = new SubreportBrick(field);
            br.OutlinesBuilder = new SubreportOutlinesBuilder(field.ParentReport.MasterReport);

            br.RenderObject = new RenderArea();
            br.RenderFragment = new RenderAreaFragment((RenderArea)br.RenderObject);

            br.ContentBrick = SubreportContentBrick.Create();
            br.ContentBrick.Parent = br;

            br.RenderObject.ChildObjects.Add(br.ContentBrick.RenderObject);
            br.RenderFragment.ChildFragments.Add(br.ContentBrick.RenderFragment);

            return br;
        }
        #endregion
    }
}
