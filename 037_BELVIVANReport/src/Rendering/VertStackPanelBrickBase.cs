using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using BELVIVAN.Document;

using C1.Report.Rendering;
using C1.Framework;

namespace BELVIVAN.Report.Rendering
{
  /// <summary>
  /// Represents a brick that has other bricks arranged in vertical order.
  /// </summary>
  internal abstract class VertStackPanelBrickBase : ContainerBrickBase
  {
    public SplitBehavior SplitVertBehavior;

    /// <summary>
    /// Finds the index of the next brick that occupies some space.
    /// </summary>
    /// <param name="bricks">The enumeration of the bricks where the bricks are sorted by the bottom edge.</param>
    /// <param name="i">Current index.</param>
    /// <returns><c>true</c> - brick is found, <c>false</c> - there are no more bricks.</returns>
    public static bool GotoNextNotZeroBrick(IList<BrickBase> bricks, ref int i)
    {
      do
      {
        ++i;
      } while (i < bricks.Count && FC.EQ(bricks[i].Height, 0));

      return i < bricks.Count;
    }

    /// <summary>
    /// Gets the index of the brick that occupies the specified position
    /// </summary>
    /// <param name="bricks">The enumeration of the bricks where the bricks are sorted by the bottom edge.</param>
    /// <param name="position">The position</param>
    /// <param name="i">Index of the found brick</param>
    /// <param name="inside"><c>true</c> if position lies strictly inside a brick, <c>false</c> if position is between two bricks.</param>
    /// <returns><c>true</c> - position belong to a brick, <c>false</c> - position is beyond the bricks.</returns>
    public static bool FindBrickAt(IList<BrickBase> bricks, double position, ref int i, out bool inside)
    {
      while (i < bricks.Count)
      {
        BrickBase brick = bricks[i];
        if (FC.EQ(brick.Bottom, position))
        {
          inside = false;

          if (!GotoNextNotZeroBrick(bricks, ref i))
            return false;

          i--;
          return true;
        }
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

    /// <inheritdoc />
    protected override BrickBase VSplitInt(SplitPositionBase sp)
    {
      var vsp = (VertStackPanelBrickBase.VSplitPosition)sp;

      var rest = (VertStackPanelBrickBase)CreateSame();
      rest.RenderObject = this.RenderObject;
      rest.RenderFragment = new RenderAreaFragment(rest.RenderObject);

      rest.SplitVertBehavior = this.SplitVertBehavior;

      rest.ForcePageBreak = this.ForcePageBreak;

      rest.IsTopEdge = IsTopEdge;
      rest.IsBottomEdge = IsBottomEdge;

      // rest - new brick, containing child bricks including split child brick
      double ycoord = 0;
      IList<BrickBase> bricks = Children;

      IList<BrickBase> restbricks = (IList<BrickBase>)rest.Children;
      // Children up to ChildBrickIndex move whole. The brick at the index itself also moves when
      // it is not split. Index 0 is always taken, because each removal shifts the list.
      for (int i = 0; i < vsp.ChildBrickIndex || (i == vsp.ChildBrickIndex && vsp.ChildBrickSplitPosition == null); ++i)
      {
        var brick = bricks[0];
        bricks.RemoveAt(0);
        (brick.RenderFragment.ParentFragment.ChildFragments as System.Collections.ObjectModel.Collection<RenderFragment>).Remove(brick.RenderFragment);

        restbricks.Add(brick);
        brick.Parent = rest;
        (((RenderFragment)rest.RenderFragment).ChildFragments as System.Collections.ObjectModel.Collection<RenderFragment>).Add(brick.RenderFragment);

        brick.Y = ycoord;
        ycoord += brick.Height;
      }
      if (vsp.ChildBrickSplitPosition != null)
      {
        BrickBase brick = bricks[0].VSplit(vsp.ChildBrickSplitPosition);
        restbricks.Add(brick);
        brick.Parent = rest;
        (((RenderFragment)rest.RenderFragment).ChildFragments as System.Collections.ObjectModel.Collection<RenderFragment>).Add(brick.RenderFragment);
        brick.Y = ycoord;
        ycoord += brick.Height;
      }

      // The height of rest includes the top offset, and also the bottom border unless outer
      // borders are split, in which case that border stays with this brick.
      ycoord += TopOffset;
      if (RenderObject.BordersSplitVertMode != BordersSplitMode.SplitOuterBorders) 
        ycoord += BottomOffset;

      rest.Bounds = new System.Windows.Rect(X, 0, Width, ycoord);

      // this - old brick - move other bricks to make them follow rest
      ycoord = 0; // not equal to first brick's Y, if there are bricks with zero height as first elements
      foreach (BrickBase brick in bricks)
      {
        brick.Y = ycoord;
        ycoord += brick.Height;
      }

      if (RenderObject.BordersSplitVertMode != BordersSplitMode.SplitOuterBorders)
        ycoord += TopOffset;
      ycoord += BottomOffset; // to change BottomOffset if there are by mistake trailing bricks with zero height
      Height = ycoord;

      rest.IsBottomEdge = false;
      IsTopEdge = false;

      return rest;
    }

    /// <summary>
    /// Split position for a vertical stack panel.
    /// </summary>
    protected class VSplitPosition : SplitPositionBase
    {
      /// <summary>
      /// Index of the brick where to split.
      /// </summary>
      public int ChildBrickIndex;

      /// <summary>
      /// If not <c>null</c> indicates the split position for the brick. If <c>null</c> then ChildBrickIndex is not split.
      /// </summary>
      public SplitPositionBase ChildBrickSplitPosition;
    }

    /// <inheritdoc />
    public override void AssignFrom(BrickBase source)
    {
      base.AssignFrom(source);
      VertStackPanelBrickBase b = source as VertStackPanelBrickBase;
      if (b != null)
      {
        this.SplitVertBehavior = b.SplitVertBehavior;
      }
    }

    /// <inheritdoc />
    public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
    {
      double newPartSize, newBrickSize;
      if (!VPrepareSplit(rsp, splitContext, SplitVertBehavior, out newPartSize, out newBrickSize))
        return null;

      if (!HasChildren)
        return null;

      IList<BrickBase> bricks = Children;

      int childBrickIndex = -1;
      if (!GotoNextNotZeroBrick(bricks, ref childBrickIndex))
        return null;

      BrickBase childBrick = null;
      while (childBrickIndex < bricks.Count)
      {
        childBrick = bricks[childBrickIndex];

        if (FC.EQ(childBrick.Bottom, newBrickSize)) // just previous brick
        {
          if (!GotoNextNotZeroBrick(bricks, ref childBrickIndex))
            return null;
          return new VertStackPanelBrickBase.VSplitPosition() { Position = newPartSize, ChildBrickIndex = childBrickIndex - 1 };
        }
        else if (FC.G(childBrick.Bottom, newBrickSize))
        {
          break;
        }
        GotoNextNotZeroBrick(bricks, ref childBrickIndex);
      }
      if (childBrickIndex >= bricks.Count)
        return null;

      RequestedSplitPosition crsp;
      crsp = default(RequestedSplitPosition);
      // The position is given relative to the child, and AfterPosition is reduced by the bottom
      // border, which still has to fit.
      crsp.Position = newBrickSize - childBrick.Y;
      crsp.Break = rsp.Break;
      crsp.AfterPosition = rsp.AfterPosition;
      if (RenderObject.BordersSplitVertMode != BordersSplitMode.SplitOuterBorders)
        crsp.AfterPosition -= BottomOffset;
      SplitPositionBase csp = childBrick.VFindSplitPosition(crsp, splitContext);
      if (csp == null)
      {
        if (rsp.Break != null)
          return null;

        if (FC.LEQ(childBrick.Y, TopOffset))
          return null;

        // ChildBrickIndex - 1 can be -1 here, and then no child moves whole.
        return new VertStackPanelBrickBase.VSplitPosition() { Position = childBrick.Y + TopOffset, ChildBrickIndex = childBrickIndex - 1 };
      }
      return new VertStackPanelBrickBase.VSplitPosition()
      {
        Position = csp.Position + childBrick.Y + TopOffset,
        ChildBrickIndex = childBrickIndex,
        ChildBrickSplitPosition = csp
      };
    }

    /// <inheritdoc />
    public override void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset,
                                      double parentTopBound, double parentBottomBound)
    {
      base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

      if (HasChildren)
      {
        foreach (BrickBase brick in Children)
          brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y,
                                 parentTopBound + TopOffset, parentBottomBound - BottomOffset);
      }
    }
  }
}
