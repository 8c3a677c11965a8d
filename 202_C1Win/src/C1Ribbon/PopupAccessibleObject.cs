/*
 * Accessibility object for a popup form's view. Its children are taken from the owning drop-down's
 * pane on every call. The role comes from the form, and the name is fixed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal class PopupAccessibleObject : Control.ControlAccessibleObject
	{
		/// <summary>
		/// XPane and the bounds are resolved through this form each time, not cached.
		/// </summary>
		private BasePopupForm	_popupForm;

		public PopupAccessibleObject(BasePopupForm popupForm) : base(popupForm.XView)
		{
			this._popupForm = popupForm;
		}

		#region Helper properties:

		internal XRibbonDropDownPane	XPane		{ get { return _popupForm.OwnerDropDown.DropDownPane; } }

		#endregion

		#region AccessibleObject overrides:

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				// The view bounds are relative to the popup form's client area, so they are
				// converted to screen coordinates.
				return _popupForm.RectangleToScreen(_popupForm.XView.Bounds);
			}
		}

		public override AccessibleRole Role
		{
			get { return _popupForm.PopupRole; }
		}

		public override string Name
		{
			get { return "PopupXView"; }
			// Assignments are ignored.
			set { }
		}

		public override AccessibleObject GetChild(int index)
		{
			ArrayList children = XPane.GetAccChildren();
			if (index >= 0 && index < children.Count)
				return ((IRibbonAccessibleElement)children[index]).AccessibleObject;
			return null;
		}

		public override int GetChildCount()
		{
			return XPane.GetAccChildren().Count;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			ArrayList children = XPane.GetAccChildren();
			// Children are tested first and the first hit wins. The popup claims the point itself
			// only if no child does.
			for (int i = 0; i < children.Count; i++)
			{
				AccessibleObject accObj = ((IRibbonAccessibleElement)children[i]).AccessibleObject;
				AccessibleObject accObjHit = accObj.HitTest(x, y);
				if (accObjHit != null)
					return accObjHit;
			}

			if (Bounds.Contains(x, y))
				return this;
			else
				return null;
		}

		#endregion
	}
}
