/*
 * Base for panels that stack child bricks top to bottom and split them between pages.
 * VFindSplitPosition walks the children, skipping zero-height ones, to find where the position
 * falls: either on a boundary, or inside a child that is then asked for its own split. VSplitInt
 * moves the children before that point, plus a split child's head piece, into a new brick, and
 * restacks both bricks from zero.
 */
using System.Collections.Generic;
using C1.Win.Document;
using C1.Win.FlexReport.Exceptions;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal abstract class VertStackPanelBrickBase : ContainerBrickBase
	{
		public SplitBehavior SplitVertBehavior;

		/// <summary>
		/// Advances i at least once and past zero-height bricks, then reports whether i still
		/// indexes a brick. Example: for heights 10, 0, 0, 5, starting at 0 stops at 3; starting at
		/// -1 finds the first non-zero brick.
		/// </summary>
		public static bool GotoNextNotZeroBrick(IList<BrickBase> bricks, ref int i)
		{
			do
			{
				++i;
			}
			while (i < bricks.Count && FC.EQ(bricks[i].Height, 0));
			return i < bricks.Count;
		}

		/// <summary>
		/// A brick ending exactly at the position leaves i one before the next non-zero brick with
		/// inside false, or returns false if no such brick follows. A brick ending past the
		/// position returns with inside true.
		/// </summary>
		public static bool FindBrickAt(IList<BrickBase> bricks, double position, ref int i, out bool inside)
		{
			while (i < bricks.Count)
			{
				BrickBase brick = bricks[i];
				// brick YB == position -> split before brick
				if (FC.EQ(brick.Bottom, position))
				{
					inside = false;
					if (!GotoNextNotZeroBrick(bricks, ref i))
						return false;
					i = i - 1;
					return true;
				}
				// brick YB > position -> split inside brick
				if (FC.G(brick.Bottom, position))
				{
					inside = true;
					return true;
				}
				GotoNextNotZeroBrick(bricks, ref i);
			}
			inside = false;
			return false;
		}

		// VERT split: moves vertical areas from the head before the internal area into the new brick
		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			VSplitPosition spi = (VSplitPosition) sp;
			VertStackPanelBrickBase newSBrick = (VertStackPanelBrickBase) CreateSame();
			newSBrick.RenderObject = RenderObject;
			newSBrick.RenderFragment = new RenderAreaFragment(newSBrick.RenderObject);
			newSBrick.SplitVertBehavior = SplitVertBehavior;
			newSBrick.ForcePageBreak = this.ForcePageBreak;
			newSBrick.IsTopEdge = this.IsTopEdge;
			newSBrick.IsBottomEdge = this.IsBottomEdge;

			double tmpY = 0;
			IList<BrickBase> src = Children;
			IList<BrickBase> dest = newSBrick.Children;

			// Always takes src[0], because each removal shifts the list; ChildBrickIndex itself
			// moves whole only when it has no split of its own.
			for (int i = 0; i < spi.ChildBrickIndex || i == spi.ChildBrickIndex && spi.ChildBrickSplitPosition == null; i++)
			{
				BrickBase brick = src[0];
				src.RemoveAt(0);
				brick.RenderFragment.ParentFragment.ChildFragments.Remove(brick.RenderFragment);
				dest.Add(brick);
				brick.Parent = newSBrick;
				newSBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
				brick.Y = tmpY;
				tmpY += brick.Height;
			}

			if (spi.ChildBrickSplitPosition != null)
			{
				BrickBase tmpBrick = src[0].VSplit(spi.ChildBrickSplitPosition);
				dest.Add(tmpBrick);
				tmpBrick.Parent = newSBrick;
				newSBrick.RenderFragment.ChildFragments.Add(tmpBrick.RenderFragment);
				tmpBrick.Y = tmpY;
				tmpY += tmpBrick.Height;
			}

			// Unless the mode is AllowForAll, the head also counts the bottom offset and the
			// remainder the top offset.
			tmpY += TopOffset;
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.AllowForAll)
				tmpY += BottomOffset;

			newSBrick.Bounds = new Rect(X, 0, Width, tmpY);

			tmpY = 0;
			foreach (BrickBase brick in src)
			{
				brick.Y = tmpY;
				tmpY += brick.Height;
			}

			if (RenderObject.BordersSplitVertMode != BordersSplitMode.AllowForAll)
				tmpY += TopOffset;
			tmpY += BottomOffset;

			Height = tmpY;

			newSBrick.IsBottomEdge = false;
			IsTopEdge = false;

			return newSBrick;
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			var src = source as VertStackPanelBrickBase;
			if (src != null)
			{
				SplitVertBehavior = src.SplitVertBehavior;
			}
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			if (!VPrepareSplit(rsp, splitContext, SplitVertBehavior, out var before, out var position))
				return null;

			if (!HasChildren)
				return null; // nothing to do with sections

			IList<BrickBase> src = Children;
			int i = -1;
			if (!GotoNextNotZeroBrick(src, ref i))
				return null;

			BrickBase tmpBrick = null;
			while (i < src.Count) //search for the position to split on
			{
				tmpBrick = src[i];
				// tmpBrick.Bottom == position -> split before brick
				if (FC.EQ(tmpBrick.Bottom, position))
				{
					// don't split if break only at the bottom of section
					if (!GotoNextNotZeroBrick(src, ref i))
						return null;
					// A boundary split moves every brick before the next non-zero one; if the last
					// brick ends at the position there is no split, since nothing follows it.
					return new VSplitPosition {Position = before, ChildBrickIndex = i - 1};
				}
				// tmpBrick.Bottom > position -> split within the brick
				if (FC.G(tmpBrick.Bottom, position))
					break;
				GotoNextNotZeroBrick(src, ref i);
			}
			if (i >= src.Count)
				return null;

			// The child gets the position relative to its own top; unless borders are allowed on
			// every piece, the bottom offset is taken off the room after the cut.
			RequestedSplitPosition tmpSSP = new RequestedSplitPosition();
			tmpSSP.Position = position - tmpBrick.Y;
			tmpSSP.Break = rsp.Break;
			tmpSSP.AfterPosition = rsp.AfterPosition;
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.AllowForAll)
				tmpSSP.AfterPosition -= BottomOffset;
			SplitPositionBase ssp = tmpBrick.VFindSplitPosition(tmpSSP, splitContext);
			// A child that cannot split moves whole, with the cut at its top, unless a break was
			// forced or its Y is no more than TopOffset.
			if (ssp == null)
			{
				if (rsp.Break != null)
					return null; // force break - force break was not found
				if (FC.LEQ(tmpBrick.Y, TopOffset))
					return null; // nothing where to split - don't split at all
				return new VSplitPosition { Position = tmpBrick.Y + TopOffset, ChildBrickIndex = i - 1 };
			}
			return new VSplitPosition { Position = ssp.Position + tmpBrick.Y + TopOffset, ChildBrickIndex = i, ChildBrickSplitPosition = ssp };
		}

		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
			if (HasChildren)
			{
				foreach (BrickBase brick in Children)
					brick.VBuildBreaks(report, breaks, topParentHeight,
					offset + TopOffset + brick.Y,
					parentTopBound + TopOffset, parentBottomBound - BottomOffset);
			}
		}

		/// <summary>
		/// ChildBrickIndex is the last child moved whole when ChildBrickSplitPosition is null;
		/// otherwise it is the child to split after all earlier ones move.
		/// </summary>
		protected class VSplitPosition : SplitPositionBase
		{
			#region Protected
			public int ChildBrickIndex;
			public SplitPositionBase ChildBrickSplitPosition;
			#endregion Protected
		}
	}
}
