/*
 * A value field brick that can be split vertically at any requested position. Each split makes a
 * new brick with a new value fragment over the same render object. Horizontal splitting keeps the
 * base behaviour, so it is never offered.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport.Rendering
{
	internal class HideDuplicatesBrick : FieldBrickBase
	{
		public HideDuplicatesBrick(FieldBase field)
			: base(field)
		{
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
		}

		/// <summary>
		/// Both parts are flagged to use a vertical content offset.
		/// </summary>
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			HideDuplicatesBrick result = new HideDuplicatesBrick(Field) { RenderObject = RenderObject };
			result.RenderFragment = new RenderValueFragment(result.RenderObject);
			result.VUseContentOffset = true;
			VUseContentOffset = true;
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
