/*
 * Hosts a color picker grid loaded with the highlight palette as a ribbon element. The grid is
 * filled on both the style-set and theme paths. For accessibility it reports the item's color as
 * its value and the grid cells as children. Element clicks are raised first and then forwarded,
 * and selection changes are forwarded to the RibbonColorPickerItem if the item is one.
 */
using System.Windows.Forms;
using System.Collections;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonColorPickerItem : XRibbonElement
	{
		private RibbonColorPickerElement _colorPicker;

		internal XRibbonColorPickerItem(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
			_colorPicker = new RibbonColorPickerElement(this);
			_colorPicker.Palette = RibbonColorPalette.GetColorPalette(OfficeColorPalette.Highlight);
			Children.Add(_colorPicker);
		}

		internal override bool SupportsFontProperty()
		{
			return false;
		}

		protected override AccessibleRole AccRole
		{
			get { return AccessibleRole.List; }
		}

		protected override string AccValue
		{
			get
			{
				return ((RibbonColorPickerItem)RibbonItem).Color.ToString();
			}
			// Setting the value does nothing.
			set { }
		}

		protected override ArrayList AccChildren
		{
			get
			{
				// Cells are walked row by row; empty cells are skipped, and each other cell gives
				// its first child.
				ArrayList children = new ArrayList();

				for (int r = 0; r < _colorPicker.Rows.Count; r++)
					for (int c = 0; c < _colorPicker.Columns.Count; c++) 
					{
						Element item = _colorPicker[r, c].Element;
						if (item != null && item.HasChildren)
							children.Add(item.Children[0]);
					}

				return children;
			}
		}

		internal RibbonColorPickerElement ColorPickerElement
		{
			get
			{
				return _colorPicker;
			}
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// The grid is filled before the base style is applied; the theme path passes null
			// instead of a RibbonStyle.
			_colorPicker.Populate(xss.RibbonStyle);
			base.ApplyStyleSet(xss);
		}

		internal override void ApplyTheme(RibbonTheme theme)
		{
			_colorPicker.Populate(null);
			Style = theme[DropDownStyles.ColorPickerItem];
			base.ApplyTheme(theme);
		}
		
		internal void RaiseClick()
		{
			// The element click is raised even when the item is not a RibbonColorPickerItem.
			ClickElement();
			RibbonColorPickerItem item = RibbonItem as RibbonColorPickerItem;
			if (item != null)
				item.RaiseClick();
		}

		internal void RaiseSelectedColorChanged()
		{
			RibbonColorPickerItem item = RibbonItem as RibbonColorPickerItem;
			if (item != null)
				item.UpdateSelectedColor();
		}
	}
}
