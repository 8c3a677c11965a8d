/*
 * XView for dropdown forms that sends mouse-wheel input to the element under the pointer, ignores
 * mouse-up once disposed, and supplies a DropDownAccessibleObject.
 */
using System.Drawing.Text;
using System.Windows.Forms;

using C1.Framework.Accessibility;


namespace C1.Win.Input.Base.DropDownForms
{
	internal class DropDownXView : C1.Framework.XView
	{

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region components

		internal DropDownFormXViewBase DropDownForm { get; set; }

		#endregion

		/// <summary>
		/// Walks from the element that was hit up through its parents. The first enabled element
		/// that handles the wheel stops the walk and marks the event handled. Otherwise the base
		/// view scrolls.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			C1.Framework.Element element = this.HitTest(e.Location);

			while (element != null)
			{
				if (element.Enabled && element.OnMouseWheel(e))
				{
					var handledMouseEventArgs = e as HandledMouseEventArgs;
					if (handledMouseEventArgs != null)
						handledMouseEventArgs.Handled = true;
					return;
				}

				element = element.Parent;
			}

			base.OnMouseWheel(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!base.IsDisposed)
				base.OnMouseUp(e);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new DropDownAccessibleObject(this);
		}
	}
}
