/*
 * Places section bricks side by side as one row inside a vertical stack panel. Create builds the
 * row from a section list. The row cannot be split, reports no keep-together or repeat range to
 * the panel and adds no breaks of its own.
 */
namespace C1.Win.FlexReport.Rendering
{
	using System;
	using System.Collections.Generic;
	using C1.Win.C1Document;

	internal class HorzStackPanelBrick : ContainerBrickBase, IExVertStackPanelItem
	{
		#region Object construction

		BrickCollection<SectionBrick> _sectionBricks;

		/// <summary>
		/// Private, so instances come only from Create or CreateSame.
		/// </summary>
		private HorzStackPanelBrick() { }

		#endregion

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
			HorzStackPanelBrick sourceHSPBrick = source as HorzStackPanelBrick;
			if (sourceHSPBrick != null)
			{
				// Sections are deep-copied with this brick as their parent.
				_sectionBricks = sourceHSPBrick._sectionBricks == null ? null : sourceHSPBrick._sectionBricks.Clone(this);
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

		/// <summary>
		/// Each section gets width columnWidth and an x of its index times columnWidth, and the row
		/// is as tall as its tallest section. Example: three sections of width 100 and heights 40,
		/// 60 and 50 give x values 0, 100 and 200 and a row height of 60. The row's own width stays
		/// 0 until SetWidth.
		/// </summary>
		public static HorzStackPanelBrick Create(BrickCollection<SectionBrick> sectionBricks, double columnWidth)
		{
			HorzStackPanelBrick result = new HorzStackPanelBrick();
			result._sectionBricks = sectionBricks;
			result.RenderObject = new RenderArea();
            result.RenderFragment = new RenderAreaFragment(result.RenderObject);
			double height = 0;
			double x = 0;
			foreach (SectionBrick sectionBrick in sectionBricks)
			{
				sectionBrick.Parent = result;
				result.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
				result.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
				height = Math.Max(height, sectionBrick.Height);
				sectionBrick.Bounds = new C1.Win.Interop.Rect(x, 0, columnWidth, sectionBrick.Height);
				x += columnWidth;
			}
			result.Bounds = new C1.Win.Interop.Rect(0, 0, 0, height);
			return result;
		}

		#region IExVertStackPanelItem Members

		int IExVertStackPanelItem.KeepTogetherFor
		{
			get { return 0; }
		}

		/// <summary>
		/// The setter ignores values, so header repeat changes made by the panel's split have no
		/// effect here.
		/// </summary>
		int IExVertStackPanelItem.RepeatFor
		{
			get
			{
				return 0;
			}
			set
			{
				// do nothing - it's read only
			}
		}

		/// <summary>
		/// Only the row's width changes; the sections keep their column widths.
		/// </summary>
		void IExVertStackPanelItem.SetWidth(double width)
		{
			Width = width;
		}

		void IExVertStackPanelItem.VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
		{
		}

		#endregion
	}
}
