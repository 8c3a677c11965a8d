/*
 * Splits an image field exactly at the requested position, vertically or horizontally. Each split
 * gives the new part the same field and render object with a new image fragment. Both parts use a
 * content offset along the split axis, and the new part copies this brick's flag for the other
 * axis.
 */
namespace BELVIVAN.Report.Rendering {
	internal class ImageBrick : FieldBrickBase {
		public ImageBrick(FieldBase field) : base(field) {
		}

		/// <summary>
		/// The image accepts any cut, so the content position equals the one requested.
		/// </summary>
		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
			return new FieldSplitPositionBase {
				ContentSplitPosition = splitPosition,
			};
		}

		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp) {
			// The new part shares this RenderObject, so both parts refer to the same image object.
			var newBrick = new ImageBrick(Field) { RenderObject = RenderObject };
			newBrick.RenderFragment = new Document.RenderImageFragment(newBrick.RenderObject);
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
			var newBrick = new ImageBrick(Field) { RenderObject = RenderObject };
			newBrick.RenderFragment = new Document.RenderImageFragment(newBrick.RenderObject);
			newBrick.VUseContentOffset = VUseContentOffset;
			newBrick.HUseContentOffset = true;
			HUseContentOffset = true;
			return newBrick;
		}

		/// <summary>
		/// Only the field is passed here; AssignFrom fills in the rest when cloning.
		/// </summary>
		public override BrickBase CreateSame() {
			return new ImageBrick(Field);
		}

		public new Document.RenderImage RenderObject {
			get {
				return (Document.RenderImage)base.RenderObject;
			}
			set {
				base.RenderObject = value;
			}
		}

		public new Document.RenderImageFragment RenderFragment {
			get {
				return (Document.RenderImageFragment)base.RenderFragment;
			}
			set {
				base.RenderFragment = value;
			}
		}
	}
}
