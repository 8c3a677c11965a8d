/*
 * Draws a RenderShape's shape into its fragment, clipped to the drawing and content bounds, using
 * the style's line colour, width and style and a fill brush.
 */
using System;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class RenderShapeFragment : RenderFragment
  {
    public RenderShapeFragment(RenderShape renderObject)
      : base(renderObject)
    {
    }

    #region object model

    public new RenderShape RenderObject { get { return (RenderShape)base.RenderObject; } }
    #endregion

    #region protected
    protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      if (RenderObject.Shape == null)
        return;

      using (graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))      
      {
        ILine line = RenderObject.Style.ShapeLine;
        // A fill brush set in the style wins; otherwise a solid brush is made from ShapeFillColor.
        C1Brush brush = RenderObject.Style.ShapeFillBrush ?? new C1SolidBrush(RenderObject.Style.ShapeFillColor);
        // Line width is converted from twips by Unit.Convert at 96 before it reaches Draw,
        // alongside the pixel content bounds.
        RenderObject.Shape.Draw(graphics, fdp.ContentBoundsPx, line.Color, Unit.Convert(line.Width, UnitTypeEnum.Twip, 96.0), line.Style, brush);
      }
    }
    #endregion

    #region public
    public override RenderFragment CreateSame()
    {
      return new RenderShapeFragment(RenderObject);
    }
    #endregion
  }

}
