/*
 * Accessibility object for the status bar control. Its children come from the status bar's
 * accessible child list, and each entry supplies its own element accessibility object. Role and
 * name use the control's accessibility settings when set, with fixed defaults.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal class StatusBarAccessibleObject : Control.ControlAccessibleObject
	{
		public StatusBarAccessibleObject(C1StatusBar statusBar) : base(statusBar)
		{
		}

		#region Helper properties:

		internal XStatusBar		XStatusBar	{ get { return ((C1StatusBar)this.Owner).XStatusBar; } }

		#endregion

		#region AccessibleObject overrides:

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				// Owner.Bounds is relative to the parent's client area, so the parent converts it
				// to screen coordinates. Without a parent the result is Rectangle.Empty.
				Control parent = this.Owner.Parent;
				if (parent != null)
					return parent.RectangleToScreen(this.Owner.Bounds);
				return System.Drawing.Rectangle.Empty;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				// A non-Default AccessibleRole is returned as set; Default becomes PropertyPage.
				AccessibleRole accRole = this.Owner.AccessibleRole;
				if (accRole != AccessibleRole.Default)
					return accRole;
				return AccessibleRole.PropertyPage;
			}
		}

		public override string Name
		{
			get
			{
				// The name falls back from AccessibleName to the control's Name, then to "Status
				// Bar". For example, both empty gives "Status Bar".
				string name = this.Owner.AccessibleName;
				if (string.IsNullOrEmpty(name))
					name = ((C1StatusBar)this.Owner).Name;
				if (!string.IsNullOrEmpty(name))
					return name;
				return "Status Bar";
			}
			set
			{
				// Stored in AccessibleName, which the getter reads before any fallback.
				this.Owner.AccessibleName = value;
			}
		}

		public override AccessibleObject GetChild(int index)
		{
			ArrayList children = this.XStatusBar.GetAccChildren();
			if (index >= 0 && index < children.Count)
				return ((IRibbonAccessibleElement)children[index]).AccessibleObject;
			return null;
		}

		public override int GetChildCount()
		{
			return this.XStatusBar.GetAccChildren().Count;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			// Children are tested in list order and the first hit wins; the status bar returns
			// itself only when no child matches.
			ArrayList children = this.XStatusBar.GetAccChildren();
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
