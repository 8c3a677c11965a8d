/*
 * Implements one row of a ribbon list. It acts as a key-tip owner, and its clicks raise the Click
 * of the RibbonListItem behind it. When a style set or theme is applied, it styles itself, turns
 * off hit testing if any child is a separator, and only then styles its children, so the
 * first-child label already sees the header state. After normal layout, a label in the first child
 * slot shortens its text to fit the row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonListItem : XRibbonElement, IKeyTipOwner
	{
		private string _keyTip = string.Empty;

		internal XRibbonListItem(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		string IKeyTipOwner.GetKeyTip()
		{
			return GetFinalKeyTip();
		}

		Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
		{
			// The tip sits 9 px in from the leading edge and a third of the row height above it.
			// E.g. rc (100,50,200,30) with a tip 20 wide gives (109,40), or x = 300-20-9 = 271 in
			// RTL.
			int x = Rtl ? (rc.Right - size.Width - 9) : (rc.X + 9);
			int y = rc.Y - rc.Height / 3;
			return new Point(x, y);
		}

		IKeyTipGenerator IKeyTipOwner.PerformAction()
		{
			DoClick();
			return null;
		}

		internal string KeyTip
		{
			get
			{
				return _keyTip;
			}
			set
			{
				_keyTip = value;
			}
		}

		internal override string GetItemKeyTip()
		{
			return _keyTip;
		}

		/// <summary>
		/// Only a label in the first child slot supplies the text, and otherwise the result is
		/// empty.
		/// </summary>
		internal override string GetItemKeyLabel()
		{
			string result = string.Empty;
			// Normally, the first child is a label.
			if (HasChildren)
			{
				XRibbonLabel label = Children[0] as XRibbonLabel;
				if (label != null)
				{
					result = label.Text;
				}
			}
			return result;
		}

		/// <summary>
		/// Adds only direct child buttons that are both visible and hit-testable.
		/// </summary>
		internal void EnumerateButtons(List<IKeyTipOwner> list)
		{
			foreach (Element e in this.Children)
			{
				XRibbonButton btn = e as XRibbonButton;
				if (btn != null && btn.Visible && btn.GetFlags(ElementFlags.HitTestable))
					list.Add(btn);
			}
		}

		protected override AccessibleRole AccRole
		{
			get { return AccessibleRole.Grouping; }
		}

		protected override string AccName
		{
			get
			{
				// The index is the position among the parent's children, e.g. the third child
				// gives "List Item 2". There is no number when there is no parent.
				string acc = "List Item ";
				Element pe = this.Parent;
				if (pe != null)
				{
					int index = pe.Children.IndexOf(this);
					if (index >= 0)
						acc += index.ToString();
				}
				return acc;
			}
		}

		protected override ArrayList AccChildren
		{
			get
			{
				ArrayList items = new ArrayList();
				RibbonUtil.EnumAccItems(items, this.Children);
				return items;
			}
		}

		internal override void DoClick()
		{
			ClickElement();
			RaiseClick();
		}

		public override void OnClick(System.EventArgs e)
		{
			// IsHot is cleared before the click and set again only if RibbonUtil still reports the
			// element hot afterwards.
			IsHot = false;
			DoClick();
			// Hot issue.
			if (RibbonUtil.IsElementHot(this))
				IsHot = true;
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = (ds.Owner as XStyleSet).RibbonStyle;
			StyleColorSet cs = (ds.Owner as XStyleSet).RibbonStyle.ColorSet;
			switch (ds.Name)
			{
				case "ListItem":
					{
						// Only a hit-testable item highlights, so separator and header rows never
						// get the hot brush.
						if (HitTestable && IsHot)
						{
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
							ds.Border = Util.ThickScale(1, 0);
						}
						return true;
					}
			}
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			Style = xss[XAppMenuStyles.ListItem];
			if (!HasChildren)
				return;
			foreach (Element e in Children)
			{
				if (e is XRibbonSeparator)
				{
					HitTestable = false;
					break;
				}
			}
			foreach (Element e in Children)
			{
				XRibbonElement ribbonItem = e as XRibbonElement;
				if (ribbonItem != null)
					ribbonItem.ApplyStyleSet(xss);
			}
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			Style = theme[ListItemStyles.ListItem];
			if (!HasChildren)
				return;
			foreach (Element e in Children)
			{
				if (e is XRibbonSeparator)
				{
					HitTestable = false;
					// Cloned so clearing the padding does not change the theme's shared style.
					Style = Style.Clone();
					Style.Padding = Util.ThickScale(0);
					break;
				}
			}
			foreach (Element e in Children)
			{
				XRibbonElement ribbonItem = e as XRibbonElement;
				if (ribbonItem != null)
					ribbonItem.ApplyTheme(theme);
			}
		}

		protected override void LayoutChildren(Graphics g)
		{
			// Base layout runs first, so the widths used by UpdateListItemText are current.
			base.LayoutChildren(g);
			if (HasChildren)
			{
				XRibbonLabel label = Children[0] as XRibbonLabel;
				if (label != null)
				{
					label.TextElement.UpdateListItemText(g);
				}
			}
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);
			if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
				OnHotChanged();
		}

		private void RaiseClick()
		{
			// Click is raised only when the backing item is a RibbonListItem.
			RibbonListItem li = this.RibbonItem as RibbonListItem;
			if (li != null)
				li.RaiseClick();
		}
	}
}
