/*
 * An image field brick that can be cut at any position, vertically or horizontally. Each split
 * builds a new brick over the same image render object, with its own image fragment.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport.Rendering
{
	internal class ImageBrick : FieldBrickBase
	{
		public ImageBrick(FieldBase field)
			: base(field)
		{
		}

		/// <summary>
		/// The requested position is accepted as given, so an explicit Break always gets its exact
		/// cut.
		/// </summary>
		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
		}

		/// <summary>
		/// After a vertical cut, both parts use a vertical content offset, and the new part copies
		/// this brick's horizontal flag; HSplitContent does the same with the axes swapped.
		/// </summary>
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			ImageBrick result = new ImageBrick(Field) { RenderObject = RenderObject };
			result.RenderFragment = new RenderImageFragment(result.RenderObject);
			result.HUseContentOffset = HUseContentOffset;
			result.VUseContentOffset = true;
			VUseContentOffset = true;
			return result;
		}

		protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
		}

		protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
		{
			ImageBrick result = new ImageBrick(Field) { RenderObject = RenderObject };
			result.RenderFragment = new RenderImageFragment(result.RenderObject);
			result.VUseContentOffset = VUseContentOffset;
			result.HUseContentOffset = true;
			HUseContentOffset = true;
			return result;
		}

		public override BrickBase CreateSame()
		{
			return new ImageBrick(Field);
		}

		public new RenderImage RenderObject
		{
			get { return (RenderImage)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public new RenderImageFragment RenderFragment
		{
			get { return (RenderImageFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}
	}
}
