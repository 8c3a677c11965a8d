/*
 * Holds the bricks laid out inside a subreport as a vertical stack panel owned by a
 * SubreportBrick. Create gives it a new RenderArea with a matching fragment, and AssignFrom copies
 * the child brick collection.
 */
using System.Collections.Generic;
using BELVIVAN.Document;

namespace BELVIVAN.Report.Rendering
{
    internal class SubreportContentBrick : ExVertStackPanelBrickBase
    {
        protected SubreportContentBrick()
        {
        }

        public readonly BrickCollection<BrickBase> Bricks = new BrickCollection<BrickBase>();

        /// <summary>
        /// Takes the split behavior from the parent; a Parent that is not a SubreportBrick makes
        /// the cast throw, and a null Parent throws NullReferenceException.
        /// </summary>
        public override SplitBehavior SplitVertBehavior { get { return ((SubreportBrick)Parent).SplitVertBehavior; } }
        public override bool HasChildren { get { return Bricks.Count > 0; } }
        public override IList<BrickBase> Children { get { return Bricks; } }

        public override BrickBase CreateSame()
        {
            return new SubreportContentBrick();
        }

        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);
            var src = source as SubreportContentBrick;
            if (src != null)
            {
                Bricks.AssignFrom(src.Bricks, this);
            }
        }

        public static SubreportContentBrick Create()
        {
            var br = new SubreportContentBrick
            {
                RenderObject = new RenderArea()
            };
            br.RenderFragment = new RenderAreaFragment(br.RenderObject);

            return br;
        }
    }
}
