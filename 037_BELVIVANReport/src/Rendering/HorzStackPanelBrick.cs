/*
 * Lays out section bricks side by side in equal-width columns as one row of an extended vertical
 * stack panel. The row is never split vertically: VFindSplitPosition returns null and VSplitInt
 * throws. As a stack item it takes no part in keep-together or repeating, ignores writes to
 * RepeatFor and builds no breaks.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace BELVIVAN.Report.Rendering {
	internal class HorzStackPanelBrick : ContainerBrickBase, IExVertStackPanelItem {
		BrickCollection<SectionBrick> _sectionBricks;

		/// <summary>
		/// Private, so instances come only from Create or CreateSame.
		/// </summary>
		private HorzStackPanelBrick() {
		}

		protected override BrickBase VSplitInt(SplitPositionBase sp) {
			throw new InvalidOperationException();
		}

		public override BrickBase CreateSame() {
			return new HorzStackPanelBrick();
		}

		public override void AssignFrom(BrickBase source) {
			base.AssignFrom(source);
			var sourceBrick = source as HorzStackPanelBrick;
			if(sourceBrick != null) {
				_sectionBricks = sourceBrick._sectionBricks == null? null : sourceBrick._sectionBricks.Clone(this);
			}
		}

		public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext) {
			return null;
		}

		public override bool HasChildren {
			get { return _sectionBricks != null && _sectionBricks.Count > 0; }
		}

		public override IList<BrickBase> Children {
			get { return _sectionBricks; }
		}
		
		/// <summary>
		/// Takes the given collection as the row's children, parents each section to the row, and
		/// adds its render object and fragment. Example: heights 50, 80 and 60 at column width 100
		/// sit at x 0, 100 and 200, and the row is 80 high. Its width stays 0 until SetWidth is
		/// called.
		/// </summary>
		public static HorzStackPanelBrick Create(BrickCollection<SectionBrick> sectionBricks, double columnWidth) {
			var block = new HorzStackPanelBrick();
			block._sectionBricks = sectionBricks;
			block.RenderObject = new Document.RenderArea();
			block.RenderFragment = new Document.RenderAreaFragment(block.RenderObject);
			double height = 0, x = 0;
			foreach(SectionBrick child in sectionBricks) {
				child.Parent = block;
				block.RenderObject.ChildObjects.Add(child.RenderObject);
				block.RenderFragment.ChildFragments.Add(child.RenderFragment);
				height = Math.Max(height, child.Height);
				child.Bounds = new Rect(x, 0, columnWidth, child.Height);
				x += columnWidth;
			}
			block.Bounds = new Rect(0, 0, 0, height);
			return block;
		}

		int IExVertStackPanelItem.KeepTogetherFor {
			get { return 0; }
		}

		int IExVertStackPanelItem.RepeatFor {
			get { return 0; }
			// Writes are dropped, so when the stack lowers RepeatFor during a split, this row is
			// unaffected.
			set { }
		}

		void IExVertStackPanelItem.SetWidth(double width) {
			Width = width;
		}

		void IExVertStackPanelItem.VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound) {
		}
	}
}
