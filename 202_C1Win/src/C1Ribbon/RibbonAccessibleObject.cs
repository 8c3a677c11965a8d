/*
 * Accessibility object for the ribbon control. Its children come from the ribbon's accessible
 * child list, whose entries supply their own element accessibility objects. Role and name use the
 * control's accessibility settings when set, and fixed defaults otherwise.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal class RibbonAccessibleObject : Control.ControlAccessibleObject
	{
		public RibbonAccessibleObject(C1Ribbon ribbon) : base(ribbon)
		{
		}

		#region Helper properties:

		internal XRibbon		XRibbon		{ get { return ((C1Ribbon)this.Owner).XRibbon; } }

		#endregion

		#region AccessibleObject overrides:

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				// Owner.Bounds is in the parent's client coordinates, so the parent converts it to
				// screen coordinates. An unparented ribbon reports Rectangle.Empty.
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
				// An explicitly set AccessibleRole wins; Default maps to PropertyPage.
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
				// The name falls back from AccessibleName to the control's Name, then to "Ribbon".
				// For example, an empty AccessibleName with Name "c1Ribbon1" gives "c1Ribbon1".
				string name = this.Owner.AccessibleName;
				if (string.IsNullOrEmpty(name))
					name = ((C1Ribbon)this.Owner).Name;
				if (!string.IsNullOrEmpty(name))
					return name;
				return "Ribbon";
			}
			set
			{
				// Stored in AccessibleName, which the getter checks first.
				this.Owner.AccessibleName = value;
			}
		}

		public override AccessibleObject GetChild(int index)
		{
			ArrayList children = this.XRibbon.GetAccChildren();
			if (index >= 0 && index < children.Count)
				return ((IRibbonAccessibleElement)children[index]).AccessibleObject;
			return null;
		}

		public override int GetChildCount()
		{
			return this.XRibbon.GetAccChildren().Count;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			ArrayList children = this.XRibbon.GetAccChildren();
			// The first child hit wins; the ribbon's own bounds count only if no child claims the
			// point.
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
