/*
 * Concrete vertical stack panel whose children are kept in its own Bricks collection. Because the
 * constructor is protected, Create builds instances: it supplies an empty collection, a new
 * RenderArea and a matching fragment. CreateSame also uses Create, so a split piece starts with
 * its own collection. AssignFrom clones the children with this panel as their owner.
 */
using System.Collections.Generic;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Exceptions;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Rendering
{
	internal class VertStackPanelBrick : VertStackPanelBrickBase
	{
		public BrickCollection<BrickBase> Bricks;

		protected VertStackPanelBrick()
		{
		}

		#region Public

		public override BrickBase CreateSame()
		{
			return Create();
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);

			var src = source as VertStackPanelBrick;
			if (src != null)
			{
				Bricks = src.Bricks == null ? null : src.Bricks.Clone(this);
			}
		}

		public override void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset,
			double parentTopBound, double parentBottomBound)
		{
			base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
			if (HasChildren)
			{
				foreach (BrickBase brick in Children)
					brick.VBuildBreaks(report, breaks, topParentHeight,
					offset + TopOffset + brick.Y,
					parentTopBound + TopOffset, parentBottomBound - BottomOffset);
			}
		}
		#endregion Public

		#region Public Properties
		/// <summary>
		/// Reads Bricks directly, so the collection must already exist, as Create ensures.
		/// </summary>
		public override bool HasChildren => Bricks.Count > 0;

		public override IList<BrickBase> Children => Bricks;
		#endregion Public Properties

		#region Static members

		public static VertStackPanelBrick Create()
		{
			var brick = new VertStackPanelBrick();
			brick.Bricks = new BrickCollection<BrickBase>();
			brick.RenderObject = new RenderArea();
			brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);

			return brick;
		}
		#endregion Static members
	}
}
