/*
 * Splits a shape field vertically without examining its content: any requested height is accepted
 * as the cut. Both parts reuse the same RenderShape with VUseContentOffset set, so each draws its
 * own slice of the one shape.
 */
using BELVIVAN.Document;

namespace BELVIVAN.Report.Rendering
{
    internal class ShapeBrick : FieldBrickBase
    {
        #region Ctor
        public ShapeBrick(FieldBase field) : base(field)
        {
        }
        #endregion

        #region Vertical splitting
        internal protected override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return new FieldSplitPositionBase
            {
                ContentSplitPosition = splitPosition,
            };
        }
        internal protected override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            ShapeBrick thisPart = new ShapeBrick(Field);
            thisPart.RenderObject = RenderObject;
            // The new part gets a fresh RenderShapeFragment for the shared shape, while this brick
            // keeps its existing fragment.
            thisPart.RenderFragment = new RenderShapeFragment(thisPart.RenderObject);

            this.VUseContentOffset = true;
            thisPart.VUseContentOffset = true;
            return thisPart;
        }

       
        #endregion

        public new RenderShape RenderObject
        {
            get { return (RenderShape)base.RenderObject; }
            set { base.RenderObject = value; }
        }
        public new RenderShapeFragment RenderFragment
        {
            get { return (RenderShapeFragment)base.RenderFragment; }
            set { base.RenderFragment = value; }
        }
        public override BrickBase CreateSame()
        {
            return new ShapeBrick(Field);
        }
    }
}
