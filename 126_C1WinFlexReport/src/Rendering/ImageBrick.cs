/*
 * An image field brick that can be cut anywhere on either axis. Both parts share the render image,
 * each with its own fragment.
 */
namespace C1.Win.FlexReport.Rendering
{
	using C1.Win.C1Document;

	internal class ImageBrick : FieldBrickBase
    {
        public ImageBrick(FieldBase field):base(field) { }

        /// <summary>
        /// Accepting the position as it is means a forced break never rejects the cut.
        /// </summary>
        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
        }

        /// <summary>
        /// The new part inherits this brick's horizontal offset flag, while the vertical flag is
        /// set on both parts. An image cut on both axes therefore carries both flags.
        /// </summary>
        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            var result = new ImageBrick(this.Field) { RenderObject = RenderObject };
            result.RenderFragment = new RenderImageFragment(result.RenderObject);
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
        /// Mirror of VSplitContent: the vertical flag is inherited and the horizontal flag is set
        /// on both parts.
        /// </summary>
        protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
        {
            var result = new ImageBrick(this.Field) { RenderObject = RenderObject };
            result.RenderFragment = new RenderImageFragment(result.RenderObject);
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
