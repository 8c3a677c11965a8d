/*
 * A chart field brick that can be cut anywhere on either axis. Both parts share one render chart,
 * each with its own fragment. The content offset flag for the cut axis is set on both parts.
 */
namespace C1.Win.FlexReport.Rendering
{
	using C1.Win.C1Document;

	internal class FlexChartBrick : FieldBrickBase
    {
        public FlexChartBrick(FieldBase field):base(field) { }

        /// <summary>
        /// Returns the requested position unchanged, so the field split search never sees a shifted
        /// cut, even on a forced break.
        /// </summary>
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase { ContentSplitPosition = splitPosition};
        }

        /// <summary>
        /// The new brick becomes the near part returned by the split. It keeps this brick's
        /// horizontal offset flag, so a chart cut on both axes carries both flags.
        /// </summary>
        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            var result = new FlexChartBrick(Field) { RenderObject = RenderObject };
            result.RenderFragment = new RenderFlexChartFragment(result.RenderObject);
            result.HUseContentOffset = this.HUseContentOffset;
            result.VUseContentOffset = true;
            this.VUseContentOffset = true;
            return result;
        }

        protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
        }

        /// <summary>
        /// Mirrors VSplitContent for the horizontal axis: the vertical flag is inherited, and the
        /// horizontal flag is set on both parts.
        /// </summary>
        protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
        {
            var result = new FlexChartBrick(Field) { RenderObject = RenderObject };
            result.RenderFragment = new RenderFlexChartFragment(result.RenderObject);
            result.VUseContentOffset = this.VUseContentOffset;
            result.HUseContentOffset = true;
            this.HUseContentOffset = true;
            return result;
        }

        /// <summary>
        /// A blank brick for the same field; when the brick is copied, AssignFrom fills it.
        /// </summary>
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
