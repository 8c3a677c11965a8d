/*
 * Splits a chart field exactly at the requested position, vertically or horizontally. Each split
 * creates a new FlexChartBrick on the same field and render object with its own chart fragment.
 * Both parts then use a content offset along the split axis, and the new part copies this brick's
 * flag for the other axis.
 */
namespace BELVIVAN.Report.Rendering {
	internal class FlexChartBrick : FieldBrickBase {
		public FlexChartBrick(FieldBase field) : base(field) {
		}

		/// <summary>
		/// The chart content accepts any cut, so the content position equals the one requested.
		/// </summary>
		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
			return new FieldSplitPositionBase {
				ContentSplitPosition = splitPosition,
			};
		}

		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp) {
			// The new part reuses this RenderObject, so both parts refer to the same chart object.
			var newBrick = new FlexChartBrick(Field) { RenderObject = RenderObject };
			newBrick.RenderFragment = new Document.RenderFlexChartFragment(newBrick.RenderObject);
			newBrick.HUseContentOffset = HUseContentOffset;
			newBrick.VUseContentOffset = true;
			VUseContentOffset = true;
			return newBrick;
		}

		protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
			return new FieldSplitPositionBase {
				ContentSplitPosition = splitPosition,
			};
		}

		protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp) {
			var newBrick = new FlexChartBrick(Field) { RenderObject = RenderObject };
			newBrick.RenderFragment = new Document.RenderFlexChartFragment(newBrick.RenderObject);
			newBrick.VUseContentOffset = VUseContentOffset;
			newBrick.HUseContentOffset = true;
			HUseContentOffset = true;
			return newBrick;
		}

		/// <summary>
		/// Only the field is passed here; when cloning, AssignFrom copies the remaining settings.
		/// </summary>
		public override BrickBase CreateSame() {
			return new FlexChartBrick(Field);
		}

		public new Document.RenderFlexChart RenderObject {
			get {
				return (Document.RenderFlexChart)base.RenderObject;
			}
			set {
				base.RenderObject = value;
			}
		}

		public new Document.RenderFlexChartFragment RenderFragment {
			get {
				return (Document.RenderFlexChartFragment)base.RenderFragment;
			}
			set {
				base.RenderFragment = value;
			}
		}
	}
}
