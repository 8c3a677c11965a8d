/*
 * Base for single-field bricks that can be cut vertically or horizontally. FindSplitPosition and
 * SplitInt hold the shared logic and take a Direction object that supplies sizes, offsets,
 * behaviours and edge setters for one axis. Subclasses supply only the content search and the
 * content cut for each axis. By default, horizontal splitting is refused and the brick reports no
 * children.
 */
namespace C1.Win.FlexReport.Rendering
{
	using System;
	using System.Collections.Generic;
	using C1.Win.FlexReport;
	using System.Security.Permissions;
	using C1.Win.C1Document;
	using C1.Win.Interop;

	internal abstract class FieldBrickBase : BrickBase
	{
		/// <summary>
		/// The field this brick renders. Subclasses build their splits and copies from the same
		/// field.
		/// </summary>
		public FieldBase Field;
		public SplitBehavior SplitHorzBehavior;
		public SplitBehavior SplitVertBehavior;
		public AnchorEnum Anchor;
		public double TopAnchorOffset;
		public double BottomAnchorOffset;

		public class FieldSplitPositionBase : SplitPositionBase
		{
			/// <summary>
			/// Cut point within the content, before the near offset is added.
			/// </summary>
			public double ContentSplitPosition;
			/// <summary>
			/// Height (vert dimension)/width (horz dimension) to which new fragment should be resized (actual
			/// new fragment size may still be different)
			/// </summary>
			public double NewFragmentSize;
		}

		public FieldBrickBase(FieldBase field)
		{
			this.Field = field;
		}

		#region Splitting

		protected internal abstract FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext);
		protected internal abstract FieldBrickBase VSplitContent(FieldSplitPositionBase sp);

		/// <summary>
		/// The direction's SplitContent makes the new brick, which is returned as the near part,
		/// and this brick's settings are copied onto it. Bounds are then updated from both bricks
		/// and the split position. Edge flags are cleared where the cut now lies: the far edge on
		/// the new part and the near edge on this one.
		/// </summary>
		private FieldBrickBase SplitInt(FieldSplitPositionBase sp, Direction dir)
		{
			FieldBrickBase result = dir.SplitContent(this, sp);
			result.SplitVertBehavior = this.SplitVertBehavior;
			result.SplitHorzBehavior = this.SplitHorzBehavior;
			result.Anchor = this.Anchor;
			result.TopAnchorOffset = this.TopAnchorOffset;
			result.BottomAnchorOffset = this.BottomAnchorOffset;
			result.EdgeFlags = this.EdgeFlags;
			dir.UpdateFieldBricksBounds(this, result, sp);
			dir.SetIsFarEdge(result, false);
			dir.SetIsNearEdge(this, false);
			return result;
		}

		private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir)
		{
			double afterPosition, beforePosition;
			double nearOffset = dir.GetNearOffset(this);
			double farOffset = dir.GetFarOffset(this);
			BordersSplitMode bordersSplitMode = dir.GetBordersSplitMode(this);
			//PrepareSplit also takes borders into account. afterPosition/beforePosition is the position relative of a client
			if (!this.PrepareSplit(rsp, splitContext, dir.GetSplitBehavior(this), bordersSplitMode, dir.GetSize(this), nearOffset, dir.GetFarOffset(this), out afterPosition, out beforePosition))
			{
				return null;
			}

			FieldSplitPositionBase contentSP = dir.FindSplitPositionContent(this, beforePosition, rsp, splitContext);

			// Null content means this field cannot be cut here, so the request passes up.
			if (contentSP == null)
			{
				return null;
			}
			// On a forced break the content must accept the exact position, so a shifted cut is
			// rejected.
			if (!FC.EQ(contentSP.ContentSplitPosition, beforePosition))
			{
				if (rsp.Break != null)
				{
					return null;	// content shouldn't be split regardless
				}
			}
			// Example: near offset 5, content cut 100, far offset 3, borders drawn at split lines
			// and no forced break. This gives Position 105 and NewFragmentSize 108.
			contentSP.Position = contentSP.ContentSplitPosition + nearOffset;
			contentSP.NewFragmentSize = contentSP.Position;
			if (bordersSplitMode != BordersSplitMode.NoBorder && rsp.Break == null)
			{
				contentSP.NewFragmentSize += farOffset;
			}
			return contentSP;
		}

		/// <summary>
		/// Null here means no horizontal split unless a subclass overrides both this method and
		/// HSplitContent.
		/// </summary>
		protected internal virtual FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return null;
		}
		protected internal virtual FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
		{
			throw new InvalidOperationException();
		}

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			return SplitInt((FieldSplitPositionBase)sp, Direction.V);
		}

		protected override BrickBase HSplitInt(SplitPositionBase sp)
		{
			return SplitInt((FieldSplitPositionBase)sp, Direction.H);
		}

		#endregion

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			FieldBrickBase frSource = source as FieldBrickBase;
			if (frSource != null)
			{
				this.SplitHorzBehavior = frSource.SplitHorzBehavior;
				this.SplitVertBehavior = frSource.SplitVertBehavior;
				this.Anchor = frSource.Anchor;
				this.TopAnchorOffset = frSource.TopAnchorOffset;
				this.BottomAnchorOffset = frSource.BottomAnchorOffset;
			}
		}

		/// <summary>
		/// Only a forced page break is recorded, since this base has no children to visit.
		/// </summary>
		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			if (this.ForcePageBreak != ForcePageBreakEnum.None)
			{
				breaks.AddForcePageBreak(this.ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, this.Height);
			}
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.V);
		}
		public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return FindSplitPosition(rsp, splitContext, Direction.H);
		}

		public override bool HasChildren
		{
			get { return false; }
		}

		public override IList<BrickBase> Children
		{
			get { return null; }
		}
	}
}
