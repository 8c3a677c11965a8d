/*
 * Splits a value field vertically, exactly at the requested position. The new part gets the same
 * field and render object with a new value fragment, and both parts use a vertical content offset.
 * No horizontal hooks are overridden, so the base defaults apply there.
 */
namespace BELVIVAN.Report.Rendering {
	internal class HideDuplicatesBrick : FieldBrickBase {
		public HideDuplicatesBrick(FieldBase field)
			: base(field) {
		}

		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
			return new FieldSplitPositionBase {
				ContentSplitPosition = splitPosition,
			};
		}

		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp) {
			var newBrick = new HideDuplicatesBrick(Field) { RenderObject = RenderObject };
			newBrick.RenderFragment = new Document.RenderValueFragment(newBrick.RenderObject);
			newBrick.VUseContentOffset = true;
			VUseContentOffset = true;
			return newBrick;
		}

		/// <summary>
		/// Only the field is passed; other settings come from AssignFrom.
		/// </summary>
		public override BrickBase CreateSame() {
			return new HideDuplicatesBrick(Field);
		}

		public new Document.RenderValue RenderObject {
			get {
				return (Document.RenderValue)base.RenderObject;
			}
			set {
				base.RenderObject = value;
			}
		}

		public new Document.RenderValueFragment RenderFragment {
			get {
				return (Document.RenderValueFragment)base.RenderFragment;
			}
			set {
				base.RenderFragment = value;
			}
		}
	}
}
