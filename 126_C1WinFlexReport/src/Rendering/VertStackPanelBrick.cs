/*
 * A concrete stack panel whose children live in the Bricks collection. Create builds one with an
 * empty collection, a new RenderArea and a fragment for it, and CreateSame reuses Create so that
 * split parts get the same setup. AssignFrom clones the children with this brick passed as owner.
 * VBuildBreaks calls the base class and then passes each child offsets shifted by TopOffset plus
 * the child's Y.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.C1Document;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class VertStackPanelBrick : VertStackPanelBrickBase
	{
		public BrickCollection<BrickBase> Bricks;

		/// <summary>
		/// Leaves Bricks null; Create is the factory that supplies the collection.
		/// </summary>
		protected VertStackPanelBrick()
			: base()
		{ }

		public override BrickBase CreateSame()
		{
			return Create();
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			var from = source as VertStackPanelBrick;
			if (from != null)
			{
				Bricks = from.Bricks == null ? null : from.Bricks.Clone(this);
			}
		}

		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);

			if (HasChildren)
				foreach (var brick in Children)
					brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);

		}

		public override bool HasChildren
		{
			get
			{
				return Bricks.Count > 0;
			}
		}

		public override IList<BrickBase> Children
		{
			get
			{
				return Bricks;
			}
		}

		public static VertStackPanelBrick Create()
		{
			VertStackPanelBrick brick = new VertStackPanelBrick() { Bricks = new BrickCollection<BrickBase>(), RenderObject = new RenderArea() };
			// The fragment is built from the brick's own RenderObject, so the two refer to the
			// same RenderArea.
			brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
			return brick;
		}
	}
}
