/*
 * Exposes one ribbon element to Windows accessibility clients. Name, value, role, state and the
 * default action come straight from the wrapped IRibbonAccessibleElement, while bounds, parent,
 * children, hit testing and navigation are worked out from its element tree. Parent lookup skips
 * toolbar and toggle-group ancestors and falls back to the host control's accessibility object.
 * Sibling navigation asks the parent for its child list. It knows four parent types: this class,
 * the ribbon, the status bar and the popup, so their child lists must keep the order their
 * GetChild uses.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal class ElementAccessibleObject : AccessibleObject
	{
		public ElementAccessibleObject(IRibbonAccessibleElement rae) : base()
		{
			_rae = rae;
		}

		/// <summary>
		/// Every override reads through this element; the constructor stores it without a null
		/// check.
		/// </summary>
		protected IRibbonAccessibleElement _rae;

		#region AccessibleObject overrides:

		public override string Name
		{
			get { return _rae.Name; }
			// Assignments are ignored, so the name always comes from the element.
			set { }
		}

		public override string Value
		{
			get { return _rae.Value; }
			set { _rae.Value = value; }
		}

		public override AccessibleRole Role
		{
			get { return _rae.Role; }
		}

		public override AccessibleStates State
		{
			get { return _rae.State; }
		}

		public override Rectangle Bounds
		{
			get
			{
				C1.Framework.Element element = _rae.Element;
				// A hidden element reports Rectangle.Empty, so its own bounds test in HitTest
				// never matches.
				if (element.IsVisible)
				{
					// The view rectangle is in the view's client coordinates and is converted to
					// screen coordinates, which accessibility clients use.
					C1.Framework.XView view = (C1.Framework.XView)element.HostControl;
					if (view != null)
						return view.RectangleToScreen(view.GetBounds(element));
				}
				return Rectangle.Empty;
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				// Toolbar and toggle-group ancestors are skipped, so their items report the next
				// accessible ancestor as parent, e.g. a button in a toggle group inside a group
				// reports the group.
				for (C1.Framework.Element e = _rae.Element.Parent; e != null; e = e.Parent)
				{
					IRibbonAccessibleElement iracce = e as IRibbonAccessibleElement;
					if (iracce != null && !(iracce is XRibbonToolBar) && !(iracce is XRibbonToggleGroup))
						return iracce.AccessibleObject;
				}
				// With no accessible ancestor, the host control's own accessibility object is the
				// parent, or null if there is no host.
				Control ctrl = _rae.Element.HostControl;
				if (ctrl != null)
					return ctrl.AccessibilityObject;
				return null;
			}
		}

		public override string DefaultAction
		{
			get { return _rae.DefaultAction; }
		}

		public override void DoDefaultAction()
		{
			_rae.DoDefaultAction();
		}

		public override AccessibleObject GetChild(int index)
		{
			// Returns null when there are no children or the index is out of range.
			ArrayList children = _rae.Children;
			if (children != null && index >= 0 && index < children.Count)
				return ((IRibbonAccessibleElement)children[index]).AccessibleObject;
			return null;
		}

		public override int GetChildCount()
		{
			ArrayList children = _rae.Children;
			if (children != null)
				return children.Count;
			return 0;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			ArrayList children = _rae.Children;
			if (children != null)
			{
				// Children are tested in list order and the first hit wins, recursing into nested
				// elements. The element's own bounds count only when no child claims the point.
				for (int i = 0; i < children.Count; i++)
				{
					AccessibleObject accObj = ((IRibbonAccessibleElement)children[i]).AccessibleObject;
					AccessibleObject accObjHit = accObj.HitTest(x, y);
					if (accObjHit != null)
						return accObjHit;
				}
			}

			if (Bounds.Contains(x, y))
				return this;
			else
				return null;
		}

		public override AccessibleObject Navigate(AccessibleNavigation navdir)
		{
			AccessibleObject result = null;
			// First and last child come from the element's own list; an empty or missing list
			// gives null.
			if (navdir == AccessibleNavigation.FirstChild || navdir == AccessibleNavigation.LastChild)
			{
				ArrayList children = _rae.Children;
				if (children != null && children.Count > 0)
				{
					IRibbonAccessibleElement rae;
					if (navdir == AccessibleNavigation.FirstChild)
						rae = (IRibbonAccessibleElement)children[0];
					else
						rae = (IRibbonAccessibleElement)children[children.Count - 1];
					return rae.AccessibleObject;
				}
			}
			else
			{
				// The sibling list comes from the parent's type. It must match the order the
				// parent's GetChild uses, or indices would disagree. An unknown parent type gives
				// null.
				ArrayList list = null;
				AccessibleObject parent = this.Parent;
				if (parent is ElementAccessibleObject)
					list = ((ElementAccessibleObject)parent)._rae.Children;
				else if (parent is RibbonAccessibleObject)
					list = ((RibbonAccessibleObject)parent).XRibbon.GetAccChildren();
				else if (parent is StatusBarAccessibleObject)
					list = ((StatusBarAccessibleObject)parent).XStatusBar.GetAccChildren();
				else if (parent is PopupAccessibleObject)
					list = ((PopupAccessibleObject)parent).XPane.GetAccChildren();

				if (list != null && list != null)
				{
					int index = -1;
					for (int i = 0; i < list.Count; ++i)
					{
						// The element finds itself by comparing accessible objects; if it is not
						// in the list, navigation returns null.
						if (object.Equals(this, ((IRibbonAccessibleElement)list[i]).AccessibleObject))
						{
							index = i;
							break;
						}
					}
					if (index >= 0)
					{
						// Previous, Left and Up step to index-1, and every other direction steps
						// to index+1. At either end the result is null: Previous at index 0 or
						// Next at index 2 of a three-item list.
						if (navdir == AccessibleNavigation.Previous || navdir == AccessibleNavigation.Left || navdir == AccessibleNavigation.Up)
						{
							if (index > 0)
								result = ((IRibbonAccessibleElement)list[index - 1]).AccessibleObject;
						}
						else
						{
							if (index < list.Count - 1)
								result = ((IRibbonAccessibleElement)list[index + 1]).AccessibleObject;
						}

					}
				}
			}
			return result;
		}

		public override void Select(AccessibleSelection flags)
		{
			// TakeFocus is passed to the element's Focus; other flags use the base behaviour.
			if ((flags & AccessibleSelection.TakeFocus) == AccessibleSelection.TakeFocus)
				_rae.Focus();
			else
				base.Select(flags);
		}

		#endregion
	}
}
