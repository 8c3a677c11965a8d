using System;
using System.Collections.Generic;

namespace BELVIVAN.Report.Rendering {
	/// <summary>
	/// A check box never splits: VFindSplitPositionContent always returns null, so VSplitContent
	/// must not be reached.
	/// </summary>
	internal class CheckBoxBrick : FieldBrickBase {
		private BrickCollection<FieldBrickBase> _children;

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckBoxBrick" /> class.
		/// </summary>
		/// <param name="field">The field.</param>
		public CheckBoxBrick(FieldBase field) : base(field) {
		}

		/// <summary>
		/// Finds the split position content
		/// </summary>
		/// <param name="splitPosition">Split position</param>
		/// <param name="rsp">Stores information on current brick only</param>
		protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
			// Returning null reports that no split point exists, which keeps the check box whole
			// on one page.
			return null;
		}

		/// <summary>
		/// Splits the content
		/// </summary>
		/// <param name="sp">Split position</param>
		protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp) {
			throw new InvalidOperationException();
		}

		public override BrickBase CreateSame() {
			return new CheckBoxBrick(Field);
		}

		public override void AssignFrom(BrickBase source) {
			base.AssignFrom(source);
			var sourceBrick = source as CheckBoxBrick;
			if(sourceBrick != null) {
				// Children are deep-cloned with this brick as their parent, so the copy never
				// shares the child list with the source.
				_children = sourceBrick._children == null ? null : sourceBrick._children.Clone(this);
			}
		}

		/// <summary>
		/// Gets or sets the render object.
		/// </summary>
		/// <value>The render object.</value>
		public new Document.RenderArea RenderObject {
			get {
				return (Document.RenderArea)base.RenderObject;
			}
			set {
				base.RenderObject = value;
			}
		}

		/// <summary>
		/// Gets or sets the render fragment.
		/// </summary>
		/// <value>The render fragment.</value>
		public new Document.RenderAreaFragment RenderFragment {
			get {
				return (Document.RenderAreaFragment)base.RenderFragment;
			}
			set {
				base.RenderFragment = value;
			}
		}

		public override bool HasChildren {
			get { return _children != null && _children.Count > 0; }
		}

		public override IList<BrickBase> Children {
			get {
				// The child list is created on first access, so reading Children turns a brick
				// with no list into one with an empty list; HasChildren stays false until items
				// are added.
				if(_children == null) {
					_children = new BrickCollection<FieldBrickBase>();
				}
				return _children;
			}
		}
	}
}
