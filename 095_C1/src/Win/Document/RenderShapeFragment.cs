/*
 * Draws a RenderShape's geometry inside a fragment's content bounds, clipped to the drawing and
 * content rectangles and painted with the style's shape line and fill.
 */
using System;
using System.Drawing;
using This = C1.Win.Document.Util.C1Graphics;
using C1.Win.Interop;
using System.ComponentModel;

namespace C1.Win.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderShapeFragment : RenderFragment
	{
		#region ** ..ctor

		public RenderShapeFragment(RenderShape renderObject)
			: base(renderObject)
		{}

		#endregion

		#region ** overrides

		protected override void DrawContent(This graphics, ref FragmentDrawParams fdp)
		{
			// A null shape leaves the fragment blank.
			if (RenderObject.Shape == null)
				return;

      using (graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))
      {
        ILine line = RenderObject.Style.ShapeLine;
        // An explicit fill brush wins; otherwise a solid brush is made from the fill colour.
        C1Brush br = RenderObject.Style.ShapeFillBrush ?? new C1SolidBrush(RenderObject.Style.ShapeFillColor);
        // The line width is held in twips and converted with a resolution of 96, which matches the
        // pixel content bounds; at that rate 15 twips come to 1 pixel.
        RenderObject.Shape.Draw(graphics, fdp.ContentBoundsPx, line.Color, Unit.Convert(line.Width, UnitTypeEnum.Twip, 96.0), line.Style, br);
      }
		}

		#endregion

		#region ** IC1Cloneable

		public override RenderFragment CreateSame()
		{
			return new RenderShapeFragment(RenderObject);
		}

		#endregion

		#region ** auxiliary properties

		public new RenderShape RenderObject
		{
			get { return (RenderShape) base.RenderObject; }
		}

		#endregion
	}
}
