// ReSharper disable RedundantNameQualifier
// ReSharper disable CheckNamespace
// ReSharper disable PartialTypeWithSinglePart

namespace C1.Win.Document
{
	/// <summary>
	/// Fragment tied to a RenderArea. CreateSame makes a new fragment for the same render object,
	/// and RenderObject returns the base object cast to RenderArea.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class RenderAreaFragment : RenderContainerFragment
	{
		public RenderAreaFragment(RenderArea renderObject)
			: base(renderObject)
		{ }

		public override RenderFragment CreateSame()
		{
			return new RenderAreaFragment(RenderObject);
		}

		public new RenderArea RenderObject
		{
			get { return (RenderArea)base.RenderObject; }
		}
	}
}
