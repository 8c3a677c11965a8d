/*
 * Base for leaf bricks that show one report field and can split in either direction.
 * VFindSplitPosition and HFindSplitPosition share FindSplitPosition, and VSplitInt and HSplitInt
 * share SplitInt. Each passes a Direction object that supplies that axis's size, offsets,
 * behavior, border mode and content operations. Subclasses decide where their content can be cut
 * and build the new part; this class turns the content cut into a brick position and copies layout
 * settings onto the new part. The vertical content hooks are abstract, while the horizontal ones
 * default to no cut.
 */
using System;
using System.Collections.Generic;

namespace BELVIVAN.Report.Rendering {
	internal abstract class FieldBrickBase : BrickBase {
		/// <summary>
		/// Split behaviors, anchor and anchor offsets are copied to split parts and by AssignFrom.
		/// Field is not copied there; subclasses pass it through the constructor in CreateSame.
		/// </summary>
		public FieldBase Field;
		public SplitBehavior SplitHorzBehavior, SplitVertBehavior;
		public AnchorEnum Anchor;
		public double TopAnchorOffset, BottomAnchorOffset;

		/// <summary>
		/// ContentSplitPosition is the cut inside the content. NewFragmentSize is the size of the
		/// part ending at the cut, including the far offset when borders are drawn at splits.
		/// </summary>
		public class FieldSplitPositionBase : SplitPositionBase {
			public double ContentSplitPosition;
			public double NewFragmentSize;
		}

		/// <summary>
		/// Finds the split position content
		/// </summary>
		/// <param name="splitPosition">Split position</param>
		/// <param name="rsp">Stores information on current brick only</param>
		protected internal abstract FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext);

		/// <summary>
		/// Splits the content
		/// </summary>
		/// <param name="sp">Split position</param>
		protected internal abstract FieldBrickBase VSplitContent(FieldSplitPositionBase sp);

		public FieldBrickBase(FieldBase field) {
			Field = field;
		}

		/// <summary>
		/// The new brick takes this brick's behaviors, anchors and edge flags. Its far edge and
		/// this brick's near edge are then cleared, because the cut separates them.
		/// </summary>
		private FieldBrickBase SplitInt(FieldSplitPositionBase sp, Direction dir) {
			FieldBrickBase newBrick = dir.SplitContent(this, sp);
			newBrick.SplitVertBehavior = SplitVertBehavior;
			newBrick.SplitHorzBehavior = SplitHorzBehavior;
			newBrick.Anchor = Anchor;
			newBrick.TopAnchorOffset = TopAnchorOffset;
			newBrick.BottomAnchorOffset = BottomAnchorOffset;
			newBrick.EdgeFlags = EdgeFlags;
			dir.UpdateFieldBricksBounds(this, newBrick, sp);
			dir.SetIsFarEdge(newBrick, false);
			dir.SetIsNearEdge(this, false);
			return newBrick;
		}

		/// <summary>
		/// Returns null when PrepareSplit rejects the request or the content gives no cut. When a
		/// break is requested, the content must cut exactly at bottomBound.
		/// </summary>
		private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir) {
			double relativeSplitPosition, bottomBound;
			double nearOffset = dir.GetNearOffset(this);
			double farOffset = dir.GetFarOffset(this);
			Document.BordersSplitMode bordersSplitMode = dir.GetBordersSplitMode(this);
			if(!PrepareSplit(rsp, splitContext, dir.GetSplitBehavior(this), bordersSplitMode,
					dir.GetSize(this), nearOffset, dir.GetFarOffset(this), out relativeSplitPosition, out bottomBound)) {
				return null;
			}
			FieldSplitPositionBase fieldSp = dir.FindSplitPositionContent(this, bottomBound, rsp, splitContext);
			if(fieldSp == null) {
				return null;
			}
			if(!FC.EQ(fieldSp.ContentSplitPosition, bottomBound) && rsp.Break != null) {
				return null;
			}
			// Shifts the content cut by the near offset into brick coordinates. Example: a content
			// cut of 90 with near offset 5 gives Position 95, and NewFragmentSize 98 when a far
			// offset of 3 is added for split borders.
			fieldSp.Position = fieldSp.ContentSplitPosition + nearOffset;
			fieldSp.NewFragmentSize = fieldSp.Position;
			if(bordersSplitMode != Document.BordersSplitMode.Never && rsp.Break == null)
				fieldSp.NewFragmentSize += farOffset;
			return fieldSp;
		}

		/// <summary>
		/// Finds the split position content
		/// </summary>
		/// <param name="splitPosition">Split position</param>
		/// <param name="rsp">Stores information on current brick only</param>
		protected internal virtual FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
			// By default there is no horizontal content cut; fields that support horizontal splits
			// override both horizontal hooks.
			return null;
		}

		/// <summary>
		/// Splits the content
		/// </summary>
		/// <param name="sp">Split position</param>
		protected internal virtual FieldBrickBase HSplitContent(FieldSplitPositionBase sp) {
			throw new InvalidOperationException();
		}

		protected override BrickBase VSplitInt(SplitPositionBase sp) {
			return SplitInt((FieldSplitPositionBase)sp, Direction.V);
		}

		protected override BrickBase HSplitInt(SplitPositionBase sp) {
			return SplitInt((FieldSplitPositionBase)sp, Direction.H);
		}

		public override void AssignFrom(BrickBase source) {
			base.AssignFrom(source);
			var sourceBrick = source as FieldBrickBase;
			if(sourceBrick != null) {
				SplitHorzBehavior = sourceBrick.SplitHorzBehavior;
				SplitVertBehavior = sourceBrick.SplitVertBehavior;
				Anchor = sourceBrick.Anchor;
				TopAnchorOffset = sourceBrick.TopAnchorOffset;
				BottomAnchorOffset = sourceBrick.BottomAnchorOffset;
			}
		}

		/// <summary>
		/// Only a forced page break is registered, since a field brick has no children to visit.
		/// </summary>
		public override void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound) {
			if(ForcePageBreak != PageBreak.None) {
				breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);
			}
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext) {
			return FindSplitPosition(rsp, splitContext, Direction.V);
		}

		public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext) {
			return FindSplitPosition(rsp, splitContext, Direction.H);
		}

		public override bool HasChildren {
			get { return false; }
		}

		public override IList<BrickBase> Children {
			get { return null; }
		}
	}
}
