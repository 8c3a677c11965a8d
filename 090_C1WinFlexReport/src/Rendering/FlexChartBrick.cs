/*
 * A chart field brick that can be cut at any position, vertically or horizontally. The content
 * search accepts the requested position unchanged, and each split makes a new brick that shares
 * the chart render object but has its own fragment.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport.Rendering
{
	internal class FlexChartBrick : FieldBrickBase
	{
		public FlexChartBrick(FieldBase field)
			: base(field)
		{
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
		{
			// The position is not moved to any content boundary, so an explicit Break always gets
			// its exact cut.
			return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
		}

		/// <summary>
		/// After a vertical cut, both parts have VUseContentOffset set, and the new part copies
		/// this brick's horizontal flag; HSplitContent does the same with the axes swapped.
		/// </summary>
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
		{
			FlexChartBrick result = new FlexChartBrick(Field) { RenderObject = RenderObject };
			result.RenderFragment = new RenderFlexChartFragment(result.RenderObject);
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
			FlexChartBrick result = new FlexChartBrick(Field) { RenderObject = RenderObject };
			result.RenderFragment = new RenderFlexChartFragment(result.RenderObject);
			result.VUseContentOffset = VUseContentOffset;
			result.HUseContentOffset = true;
			HUseContentOffset = true;
			return result;
		}

		public override BrickBase CreateSame()
		{
			return new FlexChartBrick(Field);
		}

		public new RenderFlexChart RenderObject
		{
			get { return (RenderFlexChart)base.RenderObject; }
			set { base.RenderObject = value; }
		}

		public new RenderFlexChartFragment RenderFragment
		{
			get { return (RenderFlexChartFragment)base.RenderFragment; }
			set { base.RenderFragment = value; }
		}
	}
}
