/*
 * Owner-drawn list box of themes built with the DesignUtils helpers, so items have variable
 * heights and group captions. Assigning SelectedThemeName selects the matching entry and, when one
 * is found, scrolls with MakeItemVisible, which works from the actual item heights.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Themes.Design
{
	class ThemeListBox : ListBox
	{
		private bool _showDefaultTheme;

		#region ** ctor & overrides

		public ThemeListBox()
		{
			DrawMode = DrawMode.OwnerDrawVariable;
			IntegralHeight = false;

			if (Site == null)
			{
				FillItems();
			}
		}
		#endregion
		#region ** methods

		/// <summary>
		/// An item above the top becomes the top item. Otherwise, no scroll happens if the heights
		/// of the items from TopIndex up to the target fit, so the target starts inside the client
		/// area. If not, it adds heights backwards from the target until the client height is
		/// reached, making the target the last visible item. Example: client height 40 and items of
		/// 15 with index 5 gives 15, 30, then 45, so TopIndex becomes 4 and items 4 and 5 show. An
		/// item taller than the client area becomes the top item.
		/// </summary>
		private void MakeItemVisible(int index)
		{
			if (index == TopIndex) return;

			if (index < TopIndex)
			{
				TopIndex = index;
			}
			else
			{
				int height = ClientSize.Height;
				int itemHeight = 0;

				int i;
				for (i = TopIndex; i < Items.Count && i < index && itemHeight < height; itemHeight += GetItemHeight(i), i++);

				if (i == index && itemHeight <= height) return;

				i = index;
				itemHeight = GetItemHeight(i);
				if (itemHeight >= height)
				{
					TopIndex = index;
				}
				else 
				{
					i--;
					for (; i >= 0 && itemHeight < height; itemHeight += GetItemHeight(i), i--) ;
					TopIndex = (itemHeight <= height) ? i + 1 : i + 2;
				}
			}
		}
		#endregion

		#region ** event handlers
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			DesignUtils.OnMeasureItem(Items, Font, e);

			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			DesignUtils.OnDrawItem(Items, Font, e);

			base.OnDrawItem(e);
		}
		#endregion

		public void FillItems()
		{
			BeginUpdate();
			DesignUtils.FillItems(Items, _showDefaultTheme);
			EndUpdate();
		}

		#region ** properties

		/// <summary>
		/// Changing this refills the list, adding or removing the "(default)" entry.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowDefaultTheme
		{
			get { return _showDefaultTheme; }
			set
			{
				if (_showDefaultTheme == value) return;

				_showDefaultTheme = value;
				FillItems();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedThemeName
		{
			get { return DesignUtils.GetSelectedThemeName(Items, SelectedIndex); }
			set 
			{
				// If there is no match, the index is -1 and no scrolling is done.
				SelectedIndex = DesignUtils.SetSelectedThemeName(Items, value);
				if (SelectedIndex >= 0)
				{
					MakeItemVisible(SelectedIndex);
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ObjectCollection Items
		{
			get { return base.Items; }
		}
		#endregion

	}
}
