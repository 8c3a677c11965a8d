/*
 * Narrows the inherited render object and fragment of container bricks to RenderArea and
 * RenderAreaFragment, so derived panels can use them without casts.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport.Rendering
{
	internal abstract class ContainerBrickBase : BrickBase
	{
		public new RenderArea RenderObject
		{
			get { return (RenderArea)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public new RenderAreaFragment RenderFragment
		{
			get { return (RenderAreaFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}
	}
}
