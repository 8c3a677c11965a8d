/*
 * A toolbar button that stands for a whole ribbon group. AssignGroup places the group view inside
 * the drop-down pane and takes its tooltip and visibility; from then on, key tips, the accessible
 * name, culture updates and the icons all come from that group. Several members use _group without
 * a null check, so AssignGroup has to run before them. The icon is monochrome when the group is
 * hosted in the QAT and in color otherwise. Background and text colors depend on whether the
 * button sits in a chevron, on the top bar, or elsewhere.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// XRibbon quick access toolbar group button.
	/// </summary>
	internal class XRibbonQatGroupButton : XRibbonDropDownBase  {

		#region Elements
		private IconElementWithStates _iconElement;
		private XRibbonGroup _group;
		#endregion

		internal override bool IsDraggable { get { return false; } }

		internal XRibbonQatGroupButton(IRibbonItem ribbonItem) : base(ribbonItem){} 
		
		#region Initialization

		protected override void Initialize()
		{
			base.Initialize();
			_iconElement = new IconElementWithStates(RibbonItem);
			DropDownButton.Children.Add(_iconElement);
			Children.Add(DropDownButton);
		}

		#endregion

		#region Internal methods
		internal void AssignGroup(XRibbonGroup group)
		{
			_group = group;
			// The group view becomes a child of the drop-down pane, so the popup shows the group
			// itself.
			DropDownPane.Children.Add(group);
			UpdateToolTip();
			Visible = group.Visible;
		}
		#endregion

		#region Overriden

		#region Shortcuts

		internal override void EnumerateKeyTipElements(System.Collections.Generic.List<IKeyTipOwner> list)
		{
			// Key tips are those of the assigned group's elements rather than of this button.
			_group.EnumerateKeyTipElements(list);
		}

		#endregion

		#region Accessibility

		protected override AccessibleRole AccRole { get { return AccessibleRole.ButtonDropDownGrid; } }

		protected override string AccName { get { return Util.RemoveHotKeyPrefix(_group.Text); } }

		#endregion

		internal XRibbonGroup Group { get { return _group; } }

		internal void UpdateToolTip()
		{
			string tp = _group.GroupToolTip;
			// An empty group tooltip falls back to the group's text without hotkey prefixes.
			if (tp.Length == 0) tp = Util.RemoveHotKeyPrefix(_group.Text);
			ToolTip = tp;
		}


		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			return new XRibbonGroupPopupPane(this);
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new GroupPopupForm(this);
		}

		internal override void UpdateCultureInfo()
		{
			if (_group != null)
			{
				_group.Group.Items.UpdateCultureInfo();
			}
		}

		internal override void OnDroppedDown()
		{
			base.OnDroppedDown();
			// Clears the group's hot state once the popup has dropped down.
			_group.IsHot = false;
		}
		#region Styling

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet s = rs.ColorSet;
			switch (ds.Name)
			{
				case "ButtonImage":
					if (IsHostedInShevron)
					{
						ds.ForeColor = s[StyleColor.DropDownText];
					}
					else if (IsHostedInTopBar)
					{
						ds.ForeColor = s[StyleColor.FormActiveTitleText];
					}
					else
					{
						ds.ForeColor = s[StyleColor.FormItemText];
					}
					return true;

				case "SmallButton":
					// On the top bar and outside a chevron the form button brushes are used,
					// otherwise the ordinary pressed and hot brushes; dropped-down beats hot in
					// both.
					if (IsHostedInTopBar && !IsHostedInShevron)
					{
						if (IsDroppedDown)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
						else if (IsHot)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
					}
					else
					{
						if (IsDroppedDown)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						else if (IsHot)
							ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					return true;
			}
			return false;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;
			Height = RibbonItem.LogicalToDeviceUnits(rs.ConstSet[StyleConst.QatItemHeight]);
			
			Style = xss[XCommonStyles.SpreadContents];
			DropDownButton.Style = xss[XElementStyles.SmallButton];

			if (_group.IsHostedInQAT)
			{
				_iconElement.ShowAsMonochrome = ShowAsMonochrome.Always;
			}
			else
			{
				// In-page page group buttons work with colors too.
				// Monochrome transformation is too whimsical.
				Color col = Color.Transparent;
				if (rs != null)
				   col = rs.GetPaletteColor(StyleImagePalette.FormItem);
				// A palette color with zero alpha is skipped, leaving the icon style's fore color
				// as it was.
				if (col.A != 0)
					_iconElement.Style.ForeColor = col;
				_iconElement.ShowAsMonochrome = ShowAsMonochrome.Never;
			}
			// The group's icons are registered as the icon element's normal visual state.
			_iconElement.AddVisualStateGroup(IconVisualState.Normal,
				_group.Icons);
			_iconElement.AllowImageScaling = true;
			_iconElement.Style = xss[XCommonStyles.ButtonImage];
			int sz1 = RibbonItem.LogicalToDeviceUnits(16);
			// The icon box is 16 logical units square, scaled to device units, grown by the
			// button-image style's insets.
			_iconElement.Size = _iconElement.Style.Inflate(sz1, sz1);
		}

		protected override void ProcessHotChanged()
		{
			// Hot and pressed states are forwarded to the icon so its visual state follows the
			// button.
			_iconElement.IsHot = IsHot;
		}

		protected override void ProcessPressedChanged()
		{
			_iconElement.IsPressed = IsPressed;
		}
		#endregion
		#endregion
	}
}
