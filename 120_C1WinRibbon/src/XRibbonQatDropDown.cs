/*
 * The quick access toolbar's customize drop-down. Each click makes ClickDropDown rebuild its menu
 * pane with one toggle per eligible QAT menu item, shown pressed when that item is on the toolbar,
 * plus optional entries to move the toolbar and to minimize the ribbon. The toggles' handler adds
 * or removes the tagged item in Qat.Items, and the other two handlers flip the toolbar position or
 * toggle the ribbon. When the toolbar is below the ribbon or in a chevron, the button uses
 * ordinary ribbon brushes and glyph colors; elsewhere it uses the form title-bar ones.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Ribbon.Localization;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// XRibbon quick access toolbar drop-down button.
	/// </summary>
	internal class XRibbonQatDropDown : XRibbonDropDownBase
	{
		private ImageElement _arrowElement;
		private XRibbonMenuPane  _pane;

		internal XRibbonQatDropDown(IRibbonItem ribbonItem) : base(ribbonItem)
		{
			_arrowElement = new ImageElement();
			DropDownButton.Children.Add(_arrowElement);
			Children.Add(DropDownButton);
			// The tooltip is set once, from the localized customize text, at construction.
			ToolTip = Strings.RibbonCustomization.CustomizeQat;
		}
		
		#region Shortcuts
		
		internal override string GetItemKeyTip()
		{
			return "00";
		}

		#endregion

		#region Accessibility

		protected override string AccName { get { return "Customize Toolbar"; } }

		#endregion

		#region Overriden members

		internal override bool CanBeAddedToQat { get { return false; } }
		internal override bool IsDraggable { get { return false; } }
		internal override bool SupportsImageProperty() { return false; }
		internal override bool SupportsLargeImage() { return false; }
		internal override bool SupportsMediumImage() { return false; }
		
		internal override Element ContentElement { get { return DropDownButton; } }

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			_pane = new XRibbonMenuPane(this);
			return _pane;
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new MenuPopupForm(this);
		}
		
		#region Style

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet s = rs.ColorSet;
			switch (ds.Name)
			{
				case "QatDropDown":
					// Below the ribbon or inside a chevron the ordinary pressed and hot brushes
					// are used; otherwise the form button brushes. In both cases dropped-down
					// beats hot.
					if (((C1Ribbon)RibbonItem.RibbonControl).Qat.BelowRibbon ||
						 IsHostedInShevron)
					{
						if (IsDroppedDown)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						else if (IsHot)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else if (IsDroppedDown)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
					else if (IsHot)
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
					return true;

				case "QatDropDownArrow":
					StyleColor sc;
					if (((C1Ribbon)RibbonItem.RibbonControl).Qat.BelowRibbon ||
						 IsHostedInShevron)
					{
						if (IsDroppedDown) sc = StyleColor.GlyphPressed;
						else if (IsHot) sc = StyleColor.GlyphHot;
						else if (IsEnabled) sc = StyleColor.Glyph;
						else sc = StyleColor.GlyphDisabled;
					}
					else
					{
						// Outside those hosts the arrow has no hot or pressed colors, only the
						// form item text color or the disabled color.
						if (IsEnabled) sc = StyleColor.FormItemText;
						else sc = StyleColor.DropDownArrowDisabled;
					}
					ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.CustomizeQatArrow, s[sc], false);
					return true;
			}
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			DropDownButton.SetFlags(ElementFlags.ParentHot, true);
			RibbonStyle rs = xss.RibbonStyle;
			// layout width based on presence of other elements
			Style = xss[XQatStyles.QatDropDownOuter];
			DropDownButton.Style = xss[XQatStyles.QatDropDown];
			
			// The button height is the style's QAT item height constant converted to device units.
			DropDownButton.Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.QatItemHeight]);
			_arrowElement.Style = xss[XQatStyles.QatDropDownArrow];
			_arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.CustomizeQatArrow);
		}

		protected override void ProcessPressedChanged()
		{
			// Copies the drop-down button's pressed state onto the arrow image so its style can
			// follow it.
			_arrowElement.IsPressed = DropDownButton.IsPressed;
		}
		#endregion

		internal override void ClickDropDown()
		{
			// The pane is cleared and refilled on every click, so the menu reflects the current
			// QAT contents.
			_pane.Items.Clear();
			bool hasElements = false;
			C1Ribbon rb = (C1Ribbon)RibbonItem.RibbonControl;
			RibbonQat qat = rb.Qat;
			foreach (RibbonItem r in qat.MenuItems)
			{
				// Null entries, items whose parent is not visible, and separators get no menu
				// entry.
				if (r != null && r.ParentVisible && !(r is RibbonSeparator))
				{
					XRibbonToggleButton tb = new XRibbonToggleButton(RibbonItem);
					RibbonQatGroupButton gb = r as RibbonQatGroupButton;
					string desc = string.Empty;
					if (gb != null)
					{
						// For a group button, the check state reflects whether its inner group is
						// on the toolbar, and the entry text is the group's text.
						tb.Pressed = qat.Items.Contains(gb.InnerGroup);
						desc = Util.RemoveHotKeyPrefix(gb.InnerGroup.Text);
					}
					else
					{
						tb.Pressed = qat.Items.Contains(r);

						// Grab the "Label" or "Text" property
						PropertyInfo pi = r.GetType().GetProperty("Label");
						if (pi == null)
							pi = r.GetType().GetProperty("Text");
						desc = (string)pi.GetValue(r, null);
						desc = Util.RemoveHotKeyPrefix(desc);

						if (desc.Length == 0)
							desc = Util.EscapeAmpersands(r.ToolTip);
					}
					tb.Text = desc;
					tb.ElementClicked += new EventHandler(tb_ElementClicked);
					// The source item is kept in Tag so tb_ElementClicked knows what to add or
					// remove.
					tb.Tag = r;
					_pane.Items.Add(tb);
					hasElements = true;
				}
			}

			// The heading label is inserted at index 0 after the toggles are in, and the separator
			// is added only when a position or minimize entry may follow.
			if (hasElements)
			{
				// separator
				if (qat.ShowBelowItem || qat.ShowMinimizeItem)
					_pane.Items.Add(new XRibbonSeparator(RibbonItem));
				XRibbonLabel la = new XRibbonLabel(RibbonItem);
				la.Text = Strings.RibbonCustomization.CustomizeQat + "   ";
				_pane.Items.Insert(0, la);
			}

			if (qat.ShowBelowItem)
			{
				// Show below ribbon
				XRibbonButton belowRibbonButton = new XRibbonButton(RibbonItem);
				belowRibbonButton.ElementClicked += new EventHandler(belowRibbonButton_ItemClicked);
				// The text offers the opposite of the current position: above when the toolbar is
				// below, below otherwise.
				belowRibbonButton.Text = qat.BelowRibbon ? Strings.RibbonCustomization.ShowAboveRibbon : Strings.RibbonCustomization.ShowBelowRibbon;
				_pane.Items.Add(belowRibbonButton);
			}

			if (rb.AllowMinimize && qat.ShowMinimizeItem)
			{
				_pane.Items.Add(new XRibbonSeparator(RibbonItem));
				// Minimize ribbon
				XRibbonToggleButton minimizeRibbonButton = new XRibbonToggleButton(RibbonItem);
				minimizeRibbonButton.ElementClicked += new EventHandler(minimizeRibbonButton_ElementClicked);
				minimizeRibbonButton.Text = Strings.RibbonCustomization.MinimizeRibbon;
				// The toggle shows pressed while the ribbon is hidden.
				minimizeRibbonButton.Pressed = XRibbon.IsHidden;
				_pane.Items.Add(minimizeRibbonButton);
			}

			// The base drop-down behaviour runs only after the pane has been rebuilt.
			base.ClickDropDown();
		}

		private void tb_ElementClicked(Object sender, EventArgs e)
		{
			var items = ((C1Ribbon)RibbonItem.RibbonControl).Qat.Items;
			var ri = ((XRibbonToggleButton)sender).Tag;
			var gb = ri as RibbonQatGroupButton;
			int ind;
			// For group buttons the inner group is what is stored in Qat.Items, so that is what is
			// looked up. In both branches an absent entry (index below zero) is appended, and a
			// present one is removed by reference and disposed.
			if (gb != null)
			{
				ind = items.IndexOf(gb.InnerGroup);
				if (ind < 0)
					items.Add(gb.InnerGroup);
				else
				{
					var x = items[ind];
					items.RemoveRef(x);
					x.Dispose();
				}
			}
			else
			{
				ind = items.IndexOf(ri as RibbonItem);
				if (ind < 0)
					items.Add(ri as RibbonItem);
				else
				{
					var x = items[ind];
					items.RemoveRef(x);
					x.Dispose();
				}
			}
		}

		private void belowRibbonButton_ItemClicked(Object sender, EventArgs e)
		{
			XRibbonQat xr = XRibbon.Qat;
			// Flips the toolbar between above and below the ribbon.
			xr.SetBelowRibbon(!xr.BelowRibbon);
		}

		private void minimizeRibbonButton_ElementClicked(Object sender, EventArgs e)
		{
			C1Ribbon c1r = (C1Ribbon)RibbonItem.RibbonControl;
			if (c1r != null && c1r.AllowMinimize)
			{
				// close topmost popup first
				if (BasePopupForm.TopForm != null) 
					BasePopupForm.TopForm.CloseAllPopups();
				c1r.XRibbon.ToggleRibbon();
			}
		}
		#endregion
	}
}
