/*
 * Base class for bricks that show one field, with split logic shared by both axes. A Direction
 * object (V or H) supplies the axis-specific offsets, sizes, behaviour and content hooks, so
 * FindSplitPosition and SplitInt are written only once. Subclasses say where their content can be
 * cut and build the cut-off part. Horizontal splitting stays off unless a subclass overrides the H
 * hooks.
 */
using System;
using C1.Win.Document;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
	internal abstract class FieldBrickBase : BrickBase
	{
		#region ClassFields

		public FieldBase Field;
		public SplitBehavior SplitHorzBehavior;
		public SplitBehavior SplitVertBehavior;
		public AnchorEnum Anchor;

		public double TopAnchorOffset;
		public double BottomAnchorOffset;

		#endregion

		#region Content
		public class FieldSplitPositionBase : SplitPositionBase
		{
			public double ContentSplitPosition;
			public double NewFragmentSize;
		}

		protected internal abstract FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext);

		protected internal abstract FieldBrickBase VSplitContent(FieldSplitPositionBase sp);

		#endregion

		#region Constructor

		public FieldBrickBase(FieldBase field)
		{
			Field = field;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Produces the first part. The split settings, anchor data and edge flags are copied to
		/// it, the bounds of both parts are updated, and the cut edge stops being an outer edge on
		/// both parts.
		/// </summary>
		private FieldBrickBase SplitInt(FieldSplitPositionBase sp, Direction dir)
		{
			FieldBrickBase result = dir.SplitContent(this, sp);
			result.SplitVertBehavior = SplitVertBehavior;
			result.SplitHorzBehavior = SplitHorzBehavior;
			result.Anchor = this.Anchor;
			result.TopAnchorOffset = this.TopAnchorOffset;
			result.BottomAnchorOffset = this.BottomAnchorOffset;
			result.EdgeFlags = EdgeFlags;
			dir.UpdateFieldBricksBounds(this, result, sp);
			dir.SetIsFarEdge(result, false);
			dir.SetIsNearEdge(this, false);
			return result;
		}

		/// <summary>
		/// Returns null when PrepareSplit rejects the request, when the content cannot be cut, or
		/// when an explicit Break needs an exact cut that the content does not offer.
		/// </summary>
		private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir)
		{
			double position;
			double offset;
			double nearOffset = dir.GetNearOffset(this);
			double farOffset = dir.GetFarOffset(this);
			var bordersSplitMode = dir.GetBordersSplitMode(this);
			if (!PrepareSplit(rsp, splitContext, dir.GetSplitBehavior(this), bordersSplitMode, dir.GetSize(this), nearOffset, dir.GetFarOffset(this), out position, out offset))
				return null;

			FieldSplitPositionBase childPos = dir.FindSplitPositionContent(this, offset, rsp, splitContext);

			if (childPos == null)
				return null;

			if (!FC.EQ(childPos.ContentSplitPosition, offset) && rsp.Break != null)
				return null;

			// Content positions exclude the near offset. For example, near offset 5, content cut
			// 100 and far offset 3 give Position 105, and NewFragmentSize 108 when borders split
			// and no Break is set.
			childPos.Position = childPos.ContentSplitPosition + nearOffset;
			childPos.NewFragmentSize = childPos.Position;
			if (bordersSplitMode != BordersSplitMode.Off && rsp.Break == null)
				childPos.NewFragmentSize += farOffset;

			return childPos;
		}

		/// <summary>
		/// Returning null here means no horizontal split is offered unless a subclass overrides
		/// this method.
		/// </summary>
		protected internal virtual FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return null;
		}

		protected internal virtual FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
		{
			throw new InvalidOperationException();
		}

		#endregion

		#region BrickBase overrides

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			return SplitInt((FieldSplitPositionBase)sp, Direction.V);
		}

		protected override BrickBase HSplitInt(SplitPositionBase sp)
		{
			return SplitInt((FieldSplitPositionBase)sp, Direction.H);
		}

		/// <summary>
		/// Field is not copied here, because CreateSame passes it to the new brick's constructor.
		/// </summary>
		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			FieldBrickBase src = source as FieldBrickBase;
			if (src != null)
			{
				SplitHorzBehavior = src.SplitHorzBehavior;
				SplitVertBehavior = src.SplitVertBehavior;
				Anchor = src.Anchor;
				TopAnchorOffset = src.TopAnchorOffset;
				BottomAnchorOffset = src.BottomAnchorOffset;
			}
		}

		/// <summary>
		/// Adds a forced page break spanning this brick's height only when ForcePageBreak is set;
		/// field bricks have no children to visit.
		/// </summary>
		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			if (ForcePageBreak != ForcePageBreakEnum.None)
			{
				breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);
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
		#endregion
	}
}
