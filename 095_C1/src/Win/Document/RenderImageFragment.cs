/*
 * Draws the image of a RenderImage into one fragment. DrawContent does nothing when the pixel
 * content bounds are empty or no image is set; otherwise it draws the image into those bounds,
 * aligned by the object's style.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Document.Util;

namespace C1.Win.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderImageFragment : RenderFragment
	{
		public RenderImageFragment(RenderImage renderObject) : base(renderObject)
		{
		}

		protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
		{
			if (fdp.ContentBoundsPx.IsEmpty)
				return;

			C1Image image = RenderObject.Image;
			if (image != null)
			{
				IImageAlign imageAlign = RenderObject.Style.ImageAlign;
				graphics.DrawImage(image, fdp.ContentBoundsPx, fdp.ContentBoundsPx, imageAlign);
			}
		}

		public override RenderFragment CreateSame()
		{
			// The copy is built over the same RenderImage through the constructor alone.
			return new RenderImageFragment(RenderObject);
		}

		public RenderImage RenderObject
		{
			get { return (RenderImage)base.RenderObject; }
		}
	}
}
