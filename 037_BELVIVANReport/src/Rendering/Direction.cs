/*
 * Lets the splitting and layout code work along either axis with the same calls. Direction
 * declares axis-neutral operations: size, near and far coordinates and offsets, edge flags, split
 * behavior, and the split steps themselves. HDirection maps them to a brick's X, width, left and
 * right members. VDirection maps them to Y, height, top and bottom. The static constructor links
 * the two singletons H and V through Opposite, so code working on one axis can reach the other.
 * Both classes use one split rule: unless the borders split mode is DoNotSplit, the first piece
 * gains the far offset and the remaining piece gains the near offset.
 */
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Document.Rendering;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report.Rendering
{
	/// <summary>
	/// In these members "near" means left in HDirection and top in VDirection, and "far" means
	/// right or bottom.
	/// </summary>
	abstract class Direction
	{
		public abstract void SetSplitAsImage(TextBrick brick, bool value);
		public abstract void SetUseContentOffset(BrickBase brick, bool value);
		public abstract bool GetUseContentOffset(BrickBase brick);
		public abstract BordersSplitMode GetBordersSplitMode(BrickBase brick);
		public abstract double GetSize(BrickBase brick);
		/// <summary>
		/// The client size is the outer size minus both offsets; for example, a width of 100 with a
		/// left offset of 5 and a right offset of 3 gives 92.
		/// </summary>
		public abstract double GetClientSize(BrickBase brick);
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
		/// The five split members work in pairs: FindSplitPosition picks where to cut and Split
		/// makes the cut. GetNewBrickBounds and GetThisBrickSize (or UpdateFieldBricksBounds) size
		/// the two pieces.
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


		/// <summary>
		/// These are the only instances created here; callers compare or pass Direction.H and
		/// Direction.V rather than creating new ones.
		/// </summary>
		public static readonly HDirection H = new HDirection();
		public static readonly VDirection V = new VDirection();

		/// <summary>
		/// The constructor runs after both static fields are set, so each can point at the other.
		/// </summary>
		static Direction()
		{
			H.Opposite = V;
			V.Opposite = H;
		}

		/// <summary>
		/// Set only by the static constructor. H.Opposite is V and V.Opposite is H, which lets code
		/// switch to the perpendicular axis.
		/// </summary>
		public Direction Opposite;
	}

	class HDirection : Direction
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
			// Sizes and coordinates are read from the render fragment's bounds, while SetNearCoord
			// and SetSize write the brick's own X and Width.
			return brick.RenderFragment.Bounds.Width;
		}

		public override double GetClientSize(BrickBase brick)
		{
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
		/// Builds the bounds of the first piece of a split. Its offset along the axis is reset to 0
		/// and its width is the split position, plus the right offset when borders are split. For
		/// example, with a position of 80 and a right offset of 4, the width is 84, or 80 with
		/// DoNotSplit. The Y position and height are kept from brick.Bounds.
		/// </summary>
		public override Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp)
		{
			var r = brick.Bounds;
			r.X = 0;
			r.Width = sp.Position;
			if (brick.RenderObject.BordersSplitHorzMode != BordersSplitMode.DoNotSplit)
			{
				r.Width += brick.RightOffset; // "Borders"
			}
			return r;
		}

		/// <summary>
		/// Gives the width left for the remaining piece. For example, with a width of 200, a
		/// position of 80 and a left offset of 5, the result is 125 when borders are split and 120
		/// with DoNotSplit. With borders split, each piece carries its own border.
		/// </summary>
		public override double GetThisBrickSize(BrickBase brick, SplitPositionBase sp)
		{
			if (brick.RenderObject.BordersSplitHorzMode != BordersSplitMode.DoNotSplit)
	        {
		        return brick.Width - sp.Position + brick.LeftOffset;
			}
			else
	        {
		        return brick.Width - sp.Position;
			}
		}

		public override bool AreIntersect(BrickBase x, BrickBase y)
		{
			var rx = x.RenderFragment.Bounds;
			var ry = y.RenderFragment.Bounds;
			// The tolerant comparisons from FC mean that ranges which only touch, or overlap by at
			// most 0.01, do not count as intersecting. For example, 0..100 against 100.005..150
			// gives false.
			return rx.Right.G(ry.Left) && rx.Left.L(ry.Right);
		}

		public override BrickBase Split(BrickBase brick, SplitPositionBase sp)
		{
			return brick.HSplit(sp);
		}

		/// <summary>
		/// Uses the same size rules as GetNewBrickBounds and GetThisBrickSize, but both pieces keep
		/// the fragment's original X and Y instead of starting at 0.
		/// </summary>
		public override void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp)
		{
			// The bounds are captured once before either assignment, so both pieces are sized from
			// the original width even though thisBrick.Bounds is overwritten.
			var r = thisBrick.RenderFragment.Bounds;
			if (thisBrick.RenderObject.BordersSplitHorzMode != BordersSplitMode.DoNotSplit)
			{
				newBrick.Bounds = new Rect(r.X, r.Y, sp.Position + thisBrick.RightOffset, r.Height);
				thisBrick.Bounds = new Rect(r.X, r.Y, r.Width - sp.Position + thisBrick.LeftOffset, r.Height);
			}
			else
	        {
				newBrick.Bounds = new Rect(r.X, r.Y, sp.Position, r.Height);
				thisBrick.Bounds = new Rect(r.X, r.Y, r.Width - sp.Position, r.Height);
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
		/// Horizontally, a subsection may always be split where needed; only VDirection uses the
		/// subsection's own SplitBehavior.
		/// </summary>
		public override SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick)
		{
			return SplitBehavior.SplitIfNeeded;
		}

		/// <summary>
		/// Across the width, anchoring is fixed to Top with zero minimum and maximum offsets; the
		/// field's Anchor and anchor offsets apply only in VDirection.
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
	/// Mirrors HDirection on the vertical axis: Y, Height, Top/Bottom offsets and edges, and
	/// BordersSplitVertMode.
	/// </summary>
	class VDirection : Direction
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
		/// Same rule as HDirection, using height. For example, with a position of 300 and a bottom
		/// offset of 6, the first piece is 306 high, or 300 with DoNotSplit. Y is reset to 0.
		/// </summary>
		public override Rect GetNewBrickBounds(BrickBase brick, SplitPositionBase sp)
		{
			var r = brick.Bounds;
			r.Y = 0;
			r.Height = sp.Position;
			if (brick.RenderObject.BordersSplitVertMode != BordersSplitMode.DoNotSplit)
			{
				r.Height += brick.BottomOffset;	// "Borders"
			}
			return r;
		}

		/// <summary>
		/// With a height of 1000, a position of 300 and a top offset of 6, the remaining piece is
		/// 706 high, or 700 with DoNotSplit.
		/// </summary>
		public override double GetThisBrickSize(BrickBase brick, SplitPositionBase sp)
		{
			if (brick.RenderObject.BordersSplitVertMode != BordersSplitMode.DoNotSplit)
	        {
		        return brick.Height - sp.Position + brick.TopOffset;
			}
			else
	        {
		        return brick.Height - sp.Position;
			}
		}

		public override bool AreIntersect(BrickBase x, BrickBase y)
		{
			var rx = x.RenderFragment.Bounds;
			var ry = y.RenderFragment.Bounds;
			return rx.Bottom.G(ry.Top) && rx.Top.L(ry.Bottom);
		}

		public override BrickBase Split(BrickBase brick, SplitPositionBase sp)
		{
			return brick.VSplit(sp);
		}

		public override void UpdateFieldBricksBounds(BrickBase thisBrick, BrickBase newBrick, SplitPositionBase sp)
		{
			// The bounds are read once so both new heights derive from the original height.
			var r = thisBrick.RenderFragment.Bounds;
			if (thisBrick.RenderObject.BordersSplitVertMode != BordersSplitMode.DoNotSplit)
			{
				newBrick.Bounds = new Rect(r.X, r.Y, r.Width, sp.Position + thisBrick.BottomOffset);
				thisBrick.Bounds = new Rect(r.X, r.Y, r.Width, r.Height - sp.Position + thisBrick.TopOffset);
			}
			else
			{
				newBrick.Bounds = new Rect(r.X, r.Y, r.Width, sp.Position);
				thisBrick.Bounds = new Rect(r.X, r.Y, r.Width, r.Height - sp.Position);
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
		/// Vertically, the subsection's configured split behavior is honoured.
		/// </summary>
		public override SplitBehavior GetSplitBehavior(SubSectionBrick subSectionBrick)
		{
			return subSectionBrick.SplitBehavior;
		}

		/// <summary>
		/// The field's anchor and its top and bottom anchor offsets act as the minimum and maximum
		/// offsets along the vertical axis.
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
