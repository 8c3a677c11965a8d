/*
 * Narrows a brick's render object and fragment to the area types. The getters cast the base
 * values, so reading throws InvalidCastException if a non-area object was stored.
 */
using System.Windows;
using BELVIVAN.Core;

namespace BELVIVAN.Report.Rendering {
	internal abstract class ContainerBrickBase : BrickBase {
		public new BELVIVAN.Document.RenderArea RenderObject {
			get {
				return (BELVIVAN.Document.RenderArea)base.RenderObject;
			}
			set {
				base.RenderObject = value;
			}
		}

		public new BELVIVAN.Document.RenderAreaFragment RenderFragment {
			get {
				return (BELVIVAN.Document.RenderAreaFragment)base.RenderFragment;
			}
			set {
				base.RenderFragment = value;
			}
		}
	}
}
