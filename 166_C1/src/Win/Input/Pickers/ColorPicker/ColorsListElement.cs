/*
 * A vertically scrolling column of color rows. Rows for the empty color and for transparent colors
 * can be hidden separately. Every row is stretched to the list's width at layout, and layout runs
 * only while the element is dirty.
 */
using C1.Framework;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.ColorPicker
{
	class ColorsListElement : ColorsElement<ColorItemElement>, IShowTransparentOrEmpty
	{

		public ColorsListElement()
		{
			ScrollBars = ScrollBars.Vertical;
			ContentElement = new ColumnPanel();
		}

		public void ShowEmpty(bool show)
		{
			Items.ForEach(item =>
			{
				if (item.Color.IsEmpty)
				{
					item.Visible = show;
				}
			});
		}

		public void ShowTransparent(bool show)
		{
			Items.ForEach(item =>
			{
				// Alpha 0 alone would also match Color.Empty, so the IsEmpty test keeps this
				// filter apart from ShowEmpty.
				if (item.Color.A == 0 && !item.Color.IsEmpty)
				{
					item.Visible = show;
				}
			});
		}

		#region IStyleElement

		/// <summary>
		/// After the base layout, the content panel and every row take this element's width. The
		/// dirty flag is cleared so the work is not repeated until something marks the list dirty
		/// again.
		/// </summary>
		public override void Layout(System.Drawing.Graphics g)
		{
			if (IsDirty)
			{
				base.Layout(g);
				ContentElement.Width = Width;
				Items.ForEach((item) =>
				{
					item.Width = Width;
				});
				ContentElement.Layout();
				SetDirty(false);
			}
		}

		/// <summary>
		/// Uses the drop-down item style when the theme is a ColorPickerStyles and the base item
		/// style otherwise. Each row's color swatch is styled with the full style.
		/// </summary>
		public override void ApplyStyle(BaseStyle style, int dpi)
		{
			ButtonStyles buttonStyle = GetItemStyle(style);
			Items.ForEach((item) =>
			{
				item.ApplyStyle(buttonStyle, dpi);
				item.ColorElement.ApplyStyle(style, dpi);
			});
		}
		#endregion
		protected override ColorItemElement CreateColorElement(System.Drawing.Color color)
		{
			return new ColorItemElement(color, 0);
		}

		protected override ButtonStyles GetItemStyle(BaseStyle style)
		{
			var colorPickerStyles = style as ColorPickerStyles;
			return colorPickerStyles?.DropDown.Item ?? base.GetItemStyle(style);
		}
	}
}
