/*
 * Base for container bricks; exposes the stored render object and fragment as RenderArea and
 * RenderAreaFragment by casting.
 */
namespace C1.Win.FlexReport.Rendering
{
	using C1.Win.C1Document;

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
