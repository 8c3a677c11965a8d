using System.Collections.Generic;
using System.Windows;
using BELVIVAN.Document;

using C1.Report.Rendering;
using C1.Framework;

namespace BELVIVAN.Report.Rendering
{
  /// <summary>
  /// Represents a vertical part of the report containing bricks.
  /// </summary>
  internal class VertStackPanelBrick : VertStackPanelBrickBase
  {
    /// <summary>
    /// Gets a collection of the bricks contained in this brick.
    /// </summary>
    public BrickCollection<BrickBase> Bricks;

    /// <summary>
    /// Instances are made through Create or CreateSame, so that Bricks and the render objects get
    /// set up.
    /// </summary>
    protected VertStackPanelBrick() { }

    /// <inheritdoc />
    public override BrickBase CreateSame()
    {
      return Create();
    }

    /// <inheritdoc />
    public override void AssignFrom(BrickBase source)
    {
      base.AssignFrom(source);
      var b = source as VertStackPanelBrick;
      if (b != null)
      {
        Bricks = (b.Bricks == null) ? null : b.Bricks.Clone(this);
      }
    }

    /// <summary>
    /// Creates an instance of the <see cref="VertStackPanelBrick"/>.
    /// </summary>
    /// <returns>An instance of the <see cref="VertStackPanelBrick"/>.</returns>
    public static VertStackPanelBrick Create()
    {
      VertStackPanelBrick cnt = new VertStackPanelBrick();
      cnt.Bricks = new BrickCollection<BrickBase>();
      cnt.RenderObject = new RenderArea();
      cnt.RenderFragment = new RenderAreaFragment(cnt.RenderObject);
      return cnt;
    }

    /// <inheritdoc />
    public override void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset,
                                      double parentTopBound, double parentBottomBound)
    {
      // The base records this panel's breaks and walks its children. Walking Children again here
      // visits each child a second time.
      base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

      if (HasChildren)
      {
        foreach (BrickBase brick in Children)
          brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y,
                                 parentTopBound + TopOffset, parentBottomBound - BottomOffset);
      }
    }

    /// <inheritdoc />
    public override bool HasChildren
    {
      // Bricks must not be null. Create always sets it.
      get { return Bricks.Count > 0; }
    }

    /// <inheritdoc />
    public override IList<BrickBase> Children
    {
      get { return Bricks; }
    }
  }
}
