/*
 * A drop-down button for the simplified ribbon that collects elements from groups, through each
 * group's GetMoreItems, into a popup pane under label headings. UpdateContent rebuilds the pane
 * and shows the button only when the pane has items and the ribbon is simplified. OnDroppingDown
 * and OnCloseUp adjust the enabled state of those items while the popup is open. The pane made by
 * CreateDropDownPane is the one that ResetItems, UpdateContent and the drop-down handlers cast
 * back to XRibbonMorePopupPane.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// XRibbon's more button item.
	/// </summary>
	internal class XRibbonMoreButton : XRibbonDropDownBase
	{
		private ImageElement _imageElement;
		private XRibbonMorePopupPane _pane;

		internal XRibbonMoreButton(IRibbonItem ribbonItem) : base(ribbonItem) { }

		protected override void Initialize()
		{
			base.Initialize();
			_imageElement = new ImageElement();
			// The image element is placed inside the drop-down button, which is then added as this
			// element's child, so ApplyStyleSet can style both.
			DropDownButton.Children.Add(_imageElement);
			Children.Add(DropDownButton);
		}

		internal override bool IsDraggable { get { return false; } }

		protected override AccessibleRole AccRole { get { return AccessibleRole.ButtonDropDownGrid; } }
		
		protected override string AccName { get { return Util.RemoveHotKeyPrefix("More button"); } }

		#region Internal methods
		
		internal void ResetItems()
		{
			XRibbonMorePopupPane morePane = DropDownPane as XRibbonMorePopupPane;
			morePane.Items.Clear();
		}

		internal void UpdateContent(List<XRibbonGroup> groups)
		{
			XRibbonMorePopupPane morePane = DropDownPane as XRibbonMorePopupPane;
			morePane.Items.Clear();
			foreach (XRibbonGroup g in groups)
			{
				// A group with nothing to offer adds nothing, not even a label, so no empty
				// heading appears in the popup.
				List<XRibbonElement> availableItems = g.GetMoreItems();
				if (availableItems.Count != 0)
				{
					// group label
					XRibbonGroupLabel gLabel = new XRibbonGroupLabel(g.RibbonItem) { Text = g.Text };
					morePane.Items.Add(gLabel);
					foreach (XRibbonElement avItem in availableItems)
					{
						morePane.Items.Add(avItem);
						// Each collected element is switched to GroupSizing.Full for display in
						// the popup.
						avItem.UpdateGroupSizing(GroupSizing.Full);
					}
				}
			}
			// Visible only if at least one element was collected and the ribbon is simplified;
			// e.g. two groups that both return empty lists leave the pane empty and hide the
			// button.
			Visible = (morePane.Items.Count > 0) && XRibbon.IsSimplified;
			UpdateToolTip();
		}
		
		internal int GetWidth()
		{
			int w = Width;
			// When Width is still zero, an estimate is built from a 20-logical-unit square, scaled
			// to device units, inflated first by the spread-contents indent and then by the
			// more-button style; its width is returned.
			if (w == 0)
			{
				// calculate width
				int barSep = RibbonItem.LogicalToDeviceUnits(20);
				XStyleSet xss = XRibbon.XStyleSet;
				Size outerIndent = xss[XCommonStyles.SpreadContentsIndent].Inflate(barSep, barSep);
				outerIndent = xss[XElementStyles.MoreButton].Inflate(outerIndent);
				w = outerIndent.Width;
			}
			return w;
		}

		#endregion

		#region OnDroppingDown, OnCloseUp

		internal override void OnDroppingDown()
		{
			var pane = DropDownPane as XRibbonMorePopupPane;
			foreach (XRibbonElement el in pane.Items)
			{
				RibbonItem ri = el.RibbonItem as RibbonItem;
				if (ri != null && ri.Group != null)
				{
					// An element starts enabled and is disabled if its group, its parent item or
					// the item itself is disabled, so it is usable in the popup only when that
					// whole chain is enabled.
					el.Enabled = true;
					if (!ri.Group.Enabled) el.Enabled = false;
					RibbonItem pr = ri.Parent as RibbonItem;
					if (pr != null && !pr.Enabled) el.Enabled = false;
					if (!ri.Enabled) el.Enabled = false;
				}
			}
			base.OnDroppingDown();
		}

		internal override void OnCloseUp()
		{
			var pane = (DropDownPane as XRibbonMorePopupPane);
			foreach (XRibbonElement el in pane.Items)
			{
				RibbonItem ri = el.RibbonItem as RibbonItem;
				// On close, each element's Enabled is reset to its own item's Enabled, dropping
				// the group and parent checks made when dropping down.
				if (ri != null) el.Enabled = ri.Enabled;
			}
			base.OnCloseUp();
		}

		#endregion

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			_pane = new XRibbonMorePopupPane(this);
			return _pane;
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new MorePopupForm(this);
		}

		#region Style

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet s = rs.ColorSet;
			switch (ds.Name)
			{
				case "InnerButtonImage":
				case "InnerButtonImageFlip":
					ds.ForeColor = s[StyleColor.Text];
					return true;
				case "MoreButton":
					// The dropped-down state takes priority over hot for the background; with
					// neither, the brush is left unchanged.
					if (IsDroppedDown)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					return true;
			}
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;
			VerticalLayout = false;
			// layout width based on presence of other elements
			Style = xss[XCommonStyles.SpreadContentsIndent];
			
			Height = xss.SimplifiedInnerContentAreaHeight;

			DropDownButton.Style = xss[XElementStyles.MoreButton];
			_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ButtonMenuImageFlip : XCommonStyles.ButtonMenuImage];
			// The image box is 20 logical units square, scaled to device units, then grown by the
			// image style's insets.
			int sz = RibbonItem.LogicalToDeviceUnits(20);
			_imageElement.Size = _imageElement.Style.Inflate(sz, sz);
			StyleColorSet s = rs.ColorSet;
			StyleColor c = StyleColor.DropDownArrow;
			_imageElement.Image = rs.GlyphSet.GetColored(StyleGlyph.TabMore, s[c], false);
		}

		#endregion

		///-------------------------------------------------------
		/// Private
		///-------------------------------------------------------
		#region Private
		private void UpdateToolTip()
		{
			// The null-conditional chain leaves ToolTip null when there is no owning XRibbon or
			// Ribbon.
			ToolTip = XRibbon?.Ribbon?.MoreButton.ToolTip;
		}
		#endregion
	}
}
