/*
 * A value field brick that splits vertically at any requested position. It has no horizontal
 * override, so the base search refuses horizontal cuts.
 */
namespace C1.Win.FlexReport.Rendering
{
	using C1.Win.C1Document;

	internal class HideDuplicatesBrick : FieldBrickBase
	{
		public HideDuplicatesBrick(FieldBase field):base(field) { }

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
		}

		/// <summary>
		/// Both parts share the render value, each with its own fragment, and both get the vertical
		/// content offset flag.
		/// </summary>
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			HideDuplicatesBrick result = new HideDuplicatesBrick(Field) { RenderObject = RenderObject };
			result.RenderFragment = new RenderValueFragment(result.RenderObject);
			result.VUseContentOffset = true;
			this.VUseContentOffset = true;
			return result;
		}

		public override BrickBase CreateSame()
		{
			return new HideDuplicatesBrick(Field);
		}

		public new RenderValue RenderObject
		{
			get { return (RenderValue)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public new RenderValueFragment RenderFragment
		{
			get { return (RenderValueFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}
	}
}
