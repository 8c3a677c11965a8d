/*
 * Lets layout and splitting code work along one axis without branching, through two shared
 * strategy objects: H maps near/far onto left/right, X and Width, and V maps them onto top/bottom,
 * Y and Height. Opposite cross-links the two instances, so code handling one axis can reach the
 * other. Most members forward to the matching H- or V-prefixed property or method of the brick.
 * The split-geometry methods work out the sizes of the two pieces of a split brick. Horizontally,
 * subsection split behavior, anchor and anchor offsets are fixed values; vertically they are read
 * from the brick.
 */
using C1.Win.C1Document;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal abstract class Direction
	{
		public static readonly HDirection H = new HDirection();
		public static readonly VDirection V = new VDirection();

		/// <summary>
		/// Cross-axis instance: H.Opposite is V and V.Opposite is H. It is set only by the static
		/// constructor, not by instance construction.
		/// </summary>
		public Direction Opposite;

		/// <summary>
		/// Static field initializers run before this body, so H and V both exist when they are
		/// cross-linked, and neither Opposite is null once the type is used.
		/// </summary>
		static Direction()
		{
			H.Opposite = V;
			V.Opposite = H;
		}

		public abstract void SetSplitAsImage(TextBrick brick, bool value);

		public abstract void SetUseContentOffset(BrickBase brick, bool value);
		public abstract bool GetUseContentOffset(BrickBase brick);

		public abstract BordersSplitMode GetBordersSplitMode(BrickBase brick);

		public abstract double GetSize(BrickBase brick);

		public abstract double GetClientSize(BrickBase brick);

		/// <summary>
		/// Near is the low-coordinate side of the axis (left or top) and far is the high side
		/// (right or bottom). The offsets are the amounts GetClientSize removes from the full size.
		/// </summary>
		public abstract double GetNearOffset(BrickBase brick);

		public abstract double GetNearCoord(BrickBase brick);

		public abstract double GetFarOffset(BrickBase brick);

		public abstract double GetFarCoord(BrickBase brick);

		public abstract bool GetIsNearEdge(BrickBase brick);

		public abstract bool GetIsFarEdge(BrickBase brick);

		public abstract void SetIsNearEdge(BrickBase brick, bool value);

		public abstract void SetIsFarEdge(BrickBase brick, bool value);

		public abstract void SetNearCoord(BrickBase brick, double value);

		public abstract void SetSize(BrickBase brick, double value);

		public abstract bool AreIntersect(BrickBase x, BrickBase y);

		/// <summary>
		/// Returns whatever the brick's own HSplit or VSplit produces for the given position.
		/// </summary>
		public abstract BrickBase Split(BrickBase brick, SplitPositionBase sp);

		public abstract Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp);

		public abstract double GetThisBrickSize(BrickBase brick, SplitPositionBase sp);

		public abstract void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp);

		public abstract SplitPositionBase FindSplitPosition(BrickBase brick, RequestedSplitPosition rsp, SplitContext splitContext);

		public abstract FieldBrickBase SplitContent(FieldBrickBase brick, FieldBrickBase.FieldSplitPositionBase sp);

		public abstract SplitBehavior GetSplitBehavior(FieldBrickBase fieldBrick);

		public abstract FieldBrickBase.FieldSplitPositionBase FindSplitPositionContent(FieldBrickBase fieldBrick, double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext);

		public abstract SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick);

		public abstract AnchorEnum GetAnchor(FieldBrickBase brick);

		public abstract double GetMinAnchorOffset(FieldBrickBase brick);

		public abstract double GetMaxAnchorOffset(FieldBrickBase brick);
	}

	/// <summary>
	/// Horizontal axis: reads come from the render fragment bounds, and writes go to the brick's X,
	/// Width and left/right edge flags.
	/// </summary>
	internal class HDirection : Direction
	{
		public override void SetSplitAsImage(TextBrick brick, bool value)
		{
			brick.HSplitAsImage = value;
		}

		public override void SetUseContentOffset(BrickBase brick, bool value)
		{
			brick.HUseContentOffset = value;
		}

		public override bool GetUseContentOffset(BrickBase brick)
		{
			return brick.HUseContentOffset;
		}

		public override BordersSplitMode GetBordersSplitMode(BrickBase brick)
		{
			return brick.RenderObject.BordersSplitHorzMode;
		}

		public override double GetSize(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Width;
		}

		public override double GetClientSize(BrickBase brick)
		{
			// Width minus both side offsets. For example, width 100 with LeftOffset 5 and
			// RightOffset 3 gives 92.
			return brick.RenderFragment.Bounds.Width - brick.LeftOffset - brick.RightOffset;
		}

		public override double GetNearOffset(BrickBase brick)
		{
			return brick.LeftOffset;
		}

		public override double GetNearCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.X;
		}

		public override double GetFarOffset(BrickBase brick)
		{
			return brick.RightOffset;
		}

		public override double GetFarCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Right;
		}

		public override bool GetIsNearEdge(BrickBase brick)
		{
			return brick.IsLeftEdge;
		}

		public override bool GetIsFarEdge(BrickBase brick)
		{
			return brick.IsRightEdge;
		}

		public override void SetIsNearEdge(BrickBase brick, bool value)
		{
			brick.IsLeftEdge = value;
		}

		public override void SetIsFarEdge(BrickBase brick, bool value)
		{
			brick.IsRightEdge = value;
		}

		public override void SetNearCoord(BrickBase brick, double value)
		{
			brick.X = value;
		}

		public override void SetSize(BrickBase brick, double value)
		{
			brick.Width = value;
		}

		/// <summary>
		/// Bounds of the piece before the split. It starts at X 0 and is sp.Position wide, plus
		/// RightOffset when horizontal border splitting is enabled. For example, position 40 and
		/// RightOffset 2 give width 42; with Disabled it stays 40. Height and Y are copied from
		/// brick.Bounds.
		/// </summary>
		public override Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp)
		{
			Rect bounds = brick.Bounds;
			bounds.X = 0;
			bounds.Width = sp.Position;
			if (brick.RenderObject.BordersSplitHorzMode != BordersSplitMode.Disabled)
			{
				bounds.Width += brick.RightOffset;
			}
			return bounds;
		}

		/// <summary>
		/// Width left for the remainder past the split, plus LeftOffset when border splitting is
		/// enabled. For example, width 100, position 40 and LeftOffset 2 give 62, or 60 when
		/// Disabled. This matches the width UpdateFieldBricksBounds gives thisBrick.
		/// </summary>
		public override double GetThisBrickSize(BrickBase brick, SplitPositionBase sp)
		{
			if (brick.RenderObject.BordersSplitHorzMode != BordersSplitMode.Disabled)
			{
				return brick.Width - sp.Position + brick.LeftOffset;
			}
			return brick.Width - sp.Position;
		}

		/// <summary>
		/// Uses the tolerant comparisons, so ranges that merely touch or overlap by 0.01 or less do
		/// not count. For example, x ending at 50 and y starting at 49.995 do not intersect.
		/// </summary>
		public override bool AreIntersect(BrickBase x, BrickBase y)
		{
			Rect l = x.RenderFragment.Bounds;
			Rect r = y.RenderFragment.Bounds;
			return l.Right.G( r.Left ) && l.Left.L( r.Right );
		}

		public override BrickBase Split(BrickBase brick, SplitPositionBase sp)
		{
			return brick.HSplit(sp);
		}

		/// <summary>
		/// Both bricks keep the original X, Y and height; only widths change. newBrick takes the
		/// part up to the split position and thisBrick takes the rest. Each gets the extra offset
		/// only when border splitting is enabled, using the same formulas as GetNewBrickBounds and
		/// GetThisBrickSize.
		/// </summary>
		public override void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp)
		{
			Rect bounds = thisBrick.RenderFragment.Bounds;
			if (thisBrick.RenderObject.BordersSplitHorzMode != BordersSplitMode.Disabled)
			{
				newBrick.Bounds = new Rect(bounds.X, bounds.Y, sp.Position + thisBrick.RightOffset, bounds.Height);
				thisBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width - sp.Position + thisBrick.LeftOffset, bounds.Height);
			}
			else
			{
				newBrick.Bounds = new Rect(bounds.X, bounds.Y, sp.Position, bounds.Height);
				thisBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width - sp.Position, bounds.Height);
			}
		}

		public override SplitPositionBase FindSplitPosition(BrickBase brick, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return brick.HFindSplitPosition(rsp, splitContext);
		}

		public override FieldBrickBase SplitContent(FieldBrickBase brick, FieldBrickBase.FieldSplitPositionBase sp)
		{
			return brick.HSplitContent(sp);
		}

		public override SplitBehavior GetSplitBehavior(FieldBrickBase fieldBrick)
		{
			return fieldBrick.SplitHorzBehavior;
		}

		public override FieldBrickBase.FieldSplitPositionBase FindSplitPositionContent(FieldBrickBase fieldBrick, double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return fieldBrick.HFindSplitPositionContent(splitPosition, rsp, splitContext);
		}

		/// <summary>
		/// Horizontally a subsection's own setting is not consulted; it may always split when
		/// needed.
		/// </summary>
		public override SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick)
		{
			return SplitBehavior.SplitIfNeeded;
		}

		/// <summary>
		/// There is no horizontal anchoring: the anchor is always Top, and both offsets are 0.
		/// </summary>
		public override AnchorEnum GetAnchor(FieldBrickBase brick)
		{
			return AnchorEnum.Top;
		}

		public override double GetMinAnchorOffset(FieldBrickBase brick)
		{
			return 0;
		}

		public override double GetMaxAnchorOffset(FieldBrickBase brick)
		{
			return 0;
		}
	}

	/// <summary>
	/// Vertical counterpart of HDirection. It uses Y, Height and the top/bottom offsets and edge
	/// flags, and it reads the vertical border split mode, split behaviors and anchor settings from
	/// the brick.
	/// </summary>
	internal class VDirection : Direction
	{
		public override void SetSplitAsImage(TextBrick brick, bool value)
		{
			brick.VSplitAsImage = value;
		}

		public override void SetUseContentOffset(BrickBase brick, bool value)
		{
			brick.VUseContentOffset = value;
		}

		public override bool GetUseContentOffset(BrickBase brick)
		{
			return brick.VUseContentOffset;
		}

		public override BordersSplitMode GetBordersSplitMode(BrickBase brick)
		{
			return brick.RenderObject.BordersSplitVertMode;
		}

		public override double GetSize(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Height;
		}

		public override double GetClientSize(BrickBase brick)
		{
			// For example, height 200 with TopOffset 10 and BottomOffset 4 gives 186.
			return brick.RenderFragment.Bounds.Height - brick.TopOffset - brick.BottomOffset;
		}

		public override double GetNearOffset(BrickBase brick)
		{
			return brick.TopOffset;
		}

		public override double GetNearCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Y;
		}

		public override double GetFarOffset(BrickBase brick)
		{
			return brick.BottomOffset;
		}

		public override double GetFarCoord(BrickBase brick)
		{
			return brick.RenderFragment.Bounds.Bottom;
		}

		public override bool GetIsNearEdge(BrickBase brick)
		{
			return brick.IsTopEdge;
		}

		public override bool GetIsFarEdge(BrickBase brick)
		{
			return brick.IsBottomEdge;
		}

		public override void SetIsNearEdge(BrickBase brick, bool value)
		{
			brick.IsTopEdge = value;
		}

		public override void SetIsFarEdge(BrickBase brick, bool value)
		{
			brick.IsBottomEdge = value;
		}

		public override void SetNearCoord(BrickBase brick, double value)
		{
			brick.Y = value;
		}

		public override void SetSize(BrickBase brick, double value)
		{
			brick.Height = value;
		}

		/// <summary>
		/// Piece before the split: Y 0, height sp.Position, plus BottomOffset when vertical border
		/// splitting is enabled. For example, 120 and 3 give 123.
		/// </summary>
		public override Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp)
		{
			Rect bounds = brick.Bounds;
			bounds.Y = 0;
			bounds.Height = sp.Position;
			if (brick.RenderObject.BordersSplitVertMode != BordersSplitMode.Disabled)
			{
				bounds.Height += brick.BottomOffset;
			}
			return bounds;
		}

		/// <summary>
		/// Remaining height plus TopOffset when enabled. For example, height 300, position 120 and
		/// TopOffset 3 give 183.
		/// </summary>
		public override double GetThisBrickSize(BrickBase brick, SplitPositionBase sp)
		{
			if (brick.RenderObject.BordersSplitVertMode != BordersSplitMode.Disabled)
			{
				return brick.Height - sp.Position + brick.TopOffset;
			}
			return brick.Height - sp.Position;
		}

		public override bool AreIntersect(BrickBase x, BrickBase y)
		{
			Rect l = x.RenderFragment.Bounds;
			Rect r = y.RenderFragment.Bounds;
			// Touching edges within 0.01 do not count as overlapping, as in HDirection.
			return l.Bottom.G( r.Top ) && l.Top.L( r.Bottom );
		}

		public override BrickBase Split(BrickBase brick, SplitPositionBase sp)
		{
			return brick.VSplit(sp);
		}

		/// <summary>
		/// Keeps X, Y and width, and divides only the height between newBrick and thisBrick.
		/// </summary>
		public override void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp)
		{
			Rect bounds = thisBrick.RenderFragment.Bounds;
			if (thisBrick.RenderObject.BordersSplitVertMode != BordersSplitMode.Disabled)
			{
				newBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width, sp.Position + thisBrick.BottomOffset);
				thisBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height - sp.Position + thisBrick.TopOffset);
			}
			else
			{
				newBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width, sp.Position);
				thisBrick.Bounds = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height - sp.Position);
			}
		}

		public override FieldBrickBase SplitContent(FieldBrickBase brick, FieldBrickBase.FieldSplitPositionBase sp)
		{
			return brick.VSplitContent(sp);
		}

		public override SplitPositionBase FindSplitPosition(BrickBase brick, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return brick.VFindSplitPosition(rsp, splitContext);
		}

		public override SplitBehavior GetSplitBehavior(FieldBrickBase fieldBrick)
		{
			return fieldBrick.SplitVertBehavior;
		}

		public override FieldBrickBase.FieldSplitPositionBase FindSplitPositionContent(FieldBrickBase fieldBrick, double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return fieldBrick.VFindSplitPositionContent(splitPosition, rsp, splitContext);
		}

		/// <summary>
		/// Unlike the horizontal case, vertical splitting honors the subsection's own
		/// SplitBehavior.
		/// </summary>
		public override SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick)
		{
			return subSectionBrick.SplitBehavior;
		}

		/// <summary>
		/// Anchor and its top/bottom offsets come from the field brick itself.
		/// </summary>
		public override AnchorEnum GetAnchor(FieldBrickBase brick)
		{
			return brick.Anchor;
		}

		public override double GetMinAnchorOffset(FieldBrickBase brick)
		{
			return brick.TopAnchorOffset;
		}

		public override double GetMaxAnchorOffset(FieldBrickBase brick)
		{
			return brick.BottomAnchorOffset;
		}
	}
}
