/*
 * Holds the bricks produced by a subreport as a vertical stack inside a SubreportBrick. It takes
 * its vertical split behavior from that parent, so Parent must be a SubreportBrick before
 * SplitVertBehavior is read. Create builds it with a RenderArea and a matching fragment.
 */
using System.Collections.Generic;
using C1.Win.C1Document;

namespace C1.Win.FlexReport.Rendering
{
	internal class SubreportContentBrick : ExVertStackPanelBrickBase
	{
		public readonly BrickCollection<BrickBase> Bricks = new BrickCollection<BrickBase>();

		protected SubreportContentBrick() { }

		public override SplitBehavior SplitVertBehavior { get { return ((SubreportBrick)Parent).SplitVertBehavior; } }

		#region BrickBase contract

		public override bool HasChildren { get { return (Bricks.Count > 0); } }
		public override IList<BrickBase> Children { get { return Bricks; } }

		public override BrickBase CreateSame()
		{
			return new SubreportContentBrick();
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			SubreportContentBrick s = source as SubreportContentBrick;
			if (s != null)
			{
				// The copied bricks are attached to this brick as their parent collection owner.
				Bricks.AssignFrom(s.Bricks, this);
			}
		}

		#endregion

		#region Factory Creation

		public static SubreportContentBrick Create()
		{
			SubreportContentBrick b = new SubreportContentBrick();
			b.RenderObject = new RenderArea();
			b.RenderFragment = new RenderAreaFragment(b.RenderObject);

			return b;
		}

		#endregion
	}
}
