/*
 * Adds vertical splitting to panels whose children are stacked from 0 within the client area.
 * VFindSplitPosition walks the non-zero-height children to the one at the requested split size. It
 * then either splits between children or asks that child for its own split. VSplitInt moves every
 * child before that point, plus the first part of a split child, into a new panel and restacks
 * what remains. Derived classes supply Children and CreateSame.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Document;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal abstract class VertStackPanelBrickBase : ContainerBrickBase
	{

		// skip all bricks with zero height
		public static bool GotoNextNotZeroBrick(IList<BrickBase> bricks, ref int i)
		{
			// Always advances at least once, so starting from -1 finds the first non-zero child.
			// It returns false when i reaches bricks.Count.
			do
			{
				i++;
			} while (i < bricks.Count && FC.EQ(bricks[i].Height, 0));
			return i < bricks.Count;
		}

		// find non-zero height brick at the specified position
		public static bool FindBrickAt(IList<BrickBase> bricks, double position, ref int i, out bool inside)
		{
			// A child whose Bottom matches the position leaves i just before the next non-zero
			// child, with inside false. A child reaching past it is the one containing the
			// position, with inside true.
			while (i < bricks.Count)
			{
				var brick = bricks[i];
				if (FC.EQ(brick.Bottom, position))
				{
					inside = false;
					if (!GotoNextNotZeroBrick(bricks, ref i))
						return false;
					i--; // should points to non-zero height brick
					return true;
				}
				else if (FC.G(brick.Bottom, position))
				{
					inside = true;
					return true;
				}
				GotoNextNotZeroBrick(bricks, ref i);
			}

			inside = false;
			return false;
		}

		/// <summary>
		/// When ChildBrickSplitPosition is null, ChildBrickIndex is the last child moved whole into
		/// the first part. Otherwise it is the child to split, at that position.
		/// </summary>
		protected class VSplitPosition : SplitPositionBase
		{
			public int ChildBrickIndex;
			public SplitPositionBase ChildBrickSplitPosition; // splitPosition within ChildBrickIndex
		}

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			var sp_ = (VSplitPosition)sp;
			var b = (VertStackPanelBrickBase)CreateSame();
			b.RenderObject = RenderObject;
			b.RenderFragment = new RenderAreaFragment(b.RenderObject);
			b.SplitVertBehavior = SplitVertBehavior;
			b.ForcePageBreak = ForcePageBreak;
			b.IsTopEdge = IsTopEdge;
			b.IsBottomEdge = IsBottomEdge;
			double pos = 0;
			var thisBricks = Children;
			var newBricks = b.Children;
			// split children
			for (int i = 0; i < sp_.ChildBrickIndex || (i == sp_.ChildBrickIndex && sp_.ChildBrickSplitPosition == null); i++)
			{
				// Always takes index 0, because each removal shifts the next child to the front.
				// pos stacks the moved children from 0.
				var child = thisBricks[0];
				thisBricks.RemoveAt(0);
				child.RenderFragment.ParentFragment.ChildFragments.Remove(child.RenderFragment);
				newBricks.Add(child);
				child.Parent = b;
				b.RenderFragment.ChildFragments.Add(child.RenderFragment);
				child.Y = pos;
				pos += child.Height;
			}
			// split split brick if needed
			if (sp_.ChildBrickSplitPosition != null)
			{
				// The part returned by VSplit goes to the new panel, while thisBricks[0] stays
				// here.
				BrickBase newBrick = thisBricks[0].VSplit(sp_.ChildBrickSplitPosition);
				newBricks.Add(newBrick);
				newBrick.Parent = b;
				b.RenderFragment.ChildFragments.Add(newBrick.RenderFragment);
				newBrick.Y = pos;
				pos += newBrick.Height;
			}
			// bounds for part 1
			pos += TopOffset;
			// Part 1's height is its children plus TopOffset, with BottomOffset added only when a
			// border split mode is set. Part 2 mirrors this. Example: children totalling 100 with
			// offsets 5 and 3 give 108 when the mode is set, and 105 when it is not.
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.Unknown)
				pos += BottomOffset;
			b.Bounds = new Rect(X, 0, Width, pos);
			// rearrange children
			pos = 0;
			foreach (var child in thisBricks)
			{
				child.Y = pos;
				pos += child.Height;
			}
			// bounds for part 2
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.Unknown)
				pos += TopOffset;
			pos += BottomOffset;
			Height = pos;

			// Marks the seam: the new panel stops being the bottom edge and this one the top edge.
			b.IsBottomEdge = false;
			IsTopEdge = false;
			return b;
		}

		public SplitBehavior SplitVertBehavior;

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			var from = source as VertStackPanelBrickBase;
			if (from != null)
			{
				SplitVertBehavior = from.SplitVertBehavior;
			}
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			double splitPosition, splitSize;
			// Returns null when VPrepareSplit rejects the request, there are no children, or every
			// child has zero height.
			if (!VPrepareSplit(rsp, splitContext, SplitVertBehavior, out splitPosition, out splitSize))
				return null;

			if (!HasChildren)
				return null;
			var bricks = Children;
			int i = -1;
			if (!GotoNextNotZeroBrick(bricks, ref i))
				return null;

			BrickBase curBrick = null;
			while (i < bricks.Count)
			{
				curBrick = bricks[i];
				// A child whose Bottom matches splitSize lets the panel split between children.
				// After skipping ahead, i - 1 also covers any zero-height children that follow it.
				// With no later non-zero child there is nothing for a second part.
				if (FC.EQ(curBrick.Bottom, splitSize))
				{
					if (!GotoNextNotZeroBrick(bricks, ref i))
						return null;
					return new VSplitPosition
					{
						Position = splitPosition,
						ChildBrickIndex = i - 1
					};
				}
				if (FC.G(curBrick.Bottom, splitSize))
					break;
				GotoNextNotZeroBrick(bricks, ref i);
			}
			if (i >= bricks.Count)
				return null;

			// The child is asked to split relative to its own top: splitSize 120 on a child at Y
			// 100 requests 20. The after-position leaves out this panel's bottom offset when a
			// border split mode is set.
			RequestedSplitPosition rsp2 = new RequestedSplitPosition
			{
				Position = splitSize - curBrick.Y,
				Break = rsp.Break,
				AfterPosition = rsp.AfterPosition
			};
			if (RenderObject.BordersSplitVertMode != BordersSplitMode.Unknown)
				rsp2.AfterPosition -= BottomOffset;
			var sp2 = curBrick.VFindSplitPosition(rsp2, splitContext);
			// A child that cannot split makes the panel split just before it. That fallback is
			// refused when a break was requested, or when the FC.LEQ check of the child's Y
			// against TopOffset succeeds.
			if (sp2 == null)
			{
				if (rsp.Break != null)
					return null;
				if (FC.LEQ(curBrick.Y, TopOffset))
					return null;
				return new VSplitPosition
				{
					Position = curBrick.Y + TopOffset,
					ChildBrickIndex = i - 1
				};
			}
			// The child's Y and TopOffset are added to convert its split back into this panel's
			// coordinates.
			return new VSplitPosition
			{
				Position = sp2.Position + curBrick.Y + TopOffset,
				ChildBrickIndex = i,
				ChildBrickSplitPosition = sp2
			};
		}

		/// <summary>
		/// Each child gets the offset shifted by TopOffset plus its Y, with the bounds narrowed by
		/// the top and bottom offsets.
		/// </summary>
		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

			if (HasChildren)
				foreach (var brick in Children)
					brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
		}

		protected VertStackPanelBrickBase()
			: base()
		{ }
	}
}
