/*
 * A row of section bricks placed side by side, used as one child of a vertical stack panel. It
 * never splits, never repeats or keeps neighbours together, and adds no forced breaks, so the
 * stack panel treats it as a single unit.
 */
using System;
using C1.Win.Document;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
	/// <summary> Uses render objects, but ignores all properties and the ability to split</summary>
	internal class HorzStackPanelBrick : ContainerBrickBase, IExVertStackPanelItem
	{
		#region Fields

		private BrickCollection<SectionBrick> _sectionBricks;

		#endregion

		#region Constructor
		private HorzStackPanelBrick()
		{
		}

		#endregion

		#region BrickBase overrides

		protected override BrickBase VSplitInt(SplitPositionBase sp)
		{
			throw new InvalidOperationException();
		}

		public override BrickBase CreateSame()
		{
			return new HorzStackPanelBrick();
		}

		public override void AssignFrom(BrickBase source)
		{
			base.AssignFrom(source);
			HorzStackPanelBrick src = source as HorzStackPanelBrick;
			if (src != null)
			{
				// Sections are deep-copied with this brick as their parent.
				_sectionBricks = src._sectionBricks == null ? null : src._sectionBricks.Clone(this);
			}
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
		{
			return null;
		}

		public override bool HasChildren
		{
			get { return _sectionBricks != null && _sectionBricks.Count > 0; }
		}

		public override IList<BrickBase> Children
		{
			get { return _sectionBricks; }
		}
		#endregion

		#region Factory methods

		/// <summary>
		/// Uses the given collection as its children without copying it. For example, three
		/// sections of height 20, 50 and 30 with column width 100 sit at X 0, 100 and 200, and the
		/// panel is 50 high.
		/// </summary>
		public static HorzStackPanelBrick Create(BrickCollection<SectionBrick> sectionBricks, double columnWidth)
		{
			HorzStackPanelBrick result = new HorzStackPanelBrick();
			result._sectionBricks = sectionBricks;
			result.RenderObject = new RenderArea();
			result.RenderFragment = new RenderAreaFragment(result.RenderObject);

			double sectionsHeight = 0;
			double offset = 0;
			foreach (SectionBrick item in sectionBricks)
			{
				item.Parent = result;
				result.RenderObject.ChildObjects.Add(item.RenderObject);
				result.RenderFragment.ChildFragments.Add(item.RenderFragment);
				sectionsHeight = Math.Max(sectionsHeight, item.Height);

				item.Bounds = new C1.Win.Interop.Rect(offset, 0, columnWidth, item.Height);
				offset += columnWidth;
			}
			// Width starts at zero and is set later through SetWidth.
			result.Bounds = new C1.Win.Interop.Rect(0, 0, 0, sectionsHeight);

			return result;
		}
		#endregion

		int IExVertStackPanelItem.KeepTogetherFor
		{
			get { return 0; }
		}

		/// <summary>
		/// Always 0, and writes are ignored, so the stack panel's RepeatFor updates have no effect
		/// on this brick.
		/// </summary>
		int IExVertStackPanelItem.RepeatFor
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		void IExVertStackPanelItem.SetWidth(double width)
		{
			Width = width;
		}

		void IExVertStackPanelItem.VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
		}
	}
}
