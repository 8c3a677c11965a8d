/*
 * Shared helpers behind the theme list box and combo box. FillItems rebuilds a list of
 * ThemeListItem entries, and the measure and draw helpers then size and paint each entry, with the
 * first entry of each theme group showing a caption header above its name. Both controls pass
 * their own Items collection and Font, so the heights computed here must match what OnDrawItem
 * paints. The selection helpers convert between list indices and theme names, using -1 and null
 * when there is no match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Themes.Design
{
	/// <summary>
	/// One list entry; Caption is set only on the first item of a group, and it makes that item
	/// taller because a header band is drawn above ThemeName.
	/// </summary>
	class ThemeListItem
	{
		public string Caption;
		public string ThemeName;
	}

	static class DesignUtils
	{
		private const int c_FontTopOffset = 1;
		private const int c_FontBottomOffset = 1;
		private const int c_FontLeftOffset = 5;
		private const int c_CaptionOffset = 2;
		private const int c_FontSize = 14;
		private const string c_SymbolFontPreviewText = "012ABC";

		/// <summary>
		/// Clears the list, adds the "(none)" entry and, if requested, "(default)", then appends
		/// every registered theme. Themes are sorted so non-design-time themes come first (false
		/// sorts before true), and each group is alphabetical by name. Example: with
		/// addDefaultTheme true and themes A (resource), B (user) and C (user), the list is (none),
		/// (default), A with the built-in caption, B with the user caption, then C.
		/// </summary>
		public static void FillItems(System.Collections.IList items, bool addDefaultTheme)
		{
			items.Clear();
			items.Add(new ThemeListItem { ThemeName = "(none)" });

			if (addDefaultTheme)
			{
				items.Add(new ThemeListItem { ThemeName = "(default)" });
			}

			// The theme collection is read under its shared lock so it cannot change while it is
			// being enumerated.
			lock (C1ThemeController.ThemesLock)
			{
				bool firstResourceTheme = true, firstUserTheme = true;
				foreach (C1ThemeController.ThemeHolder theme in System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(C1ThemeController.Themes, x => x.DesignTime), x => x.Name))
				{
					ThemeListItem item = new ThemeListItem { ThemeName = theme.Name };
					if (!theme.DesignTime)
					{
						if (firstResourceTheme)
						{
							item.Caption = DesignStrings.BuiltinThemes;
							firstResourceTheme = false;
						}
					}
					else if (firstUserTheme)
					{
						item.Caption = DesignStrings.UserThemes;
						firstUserTheme = false;
					}
					items.Add(item);
				}
			}
		}

		/// <summary>
		/// A captioned item gets 4 pixels plus one font line for the header. Every item gets one
		/// font line plus 1 pixel above and 1 below. With a font height of 13, a captioned item is
		/// 17 + 15 = 32 pixels and a plain one is 15.
		/// </summary>
		public static int GetItemHeight(ThemeListItem item, Font font)
		{
			int height = 0;

			if (!string.IsNullOrEmpty(item.Caption))
			{
				height += 4 + font.Height;
			}

			height += 1 + font.Height + 1;

			return height;
		}

		public static void OnMeasureItem(System.Collections.IList items, Font font, MeasureItemEventArgs e)
		{
			e.ItemHeight = DesignUtils.GetItemHeight((ThemeListItem)items[e.Index], font);
		}

		public static void OnDrawItem(System.Collections.IList items, Font font, DrawItemEventArgs e)
		{
			// Index -1 means there is no item to paint, such as the empty edit area of a combo
			// box, so only the background and focus rectangle are drawn.
			ThemeListItem item = (e.Index == -1) ? null : (ThemeListItem)items[e.Index];
			if (item == null)
			{
				e.DrawBackground();

				if ((e.State & DrawItemState.Focus) != 0)
				{
					ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
				}
				return;
			}

			// draw caption
			//
			Rectangle textRect = Rectangle.Empty;
			Rectangle captionRect;

			captionRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 0);
			// The caption band is skipped in the combo box edit portion (ComboBoxEdit state), so
			// the closed combo shows only the theme name.
			if (((e.State & DrawItemState.ComboBoxEdit) == 0) && (item != null) && !string.IsNullOrEmpty(item.Caption))
			{
				captionRect.Height = 4 + font.Height;
				e.Graphics.FillRectangle(SystemBrushes.Control, captionRect);

				textRect = Rectangle.Inflate(captionRect, c_CaptionOffset, c_CaptionOffset);

				using (Font captionFont = new Font(font, FontStyle.Bold))
				{
					TextRenderer.DrawText(e.Graphics, item.Caption, captionFont, textRect, SystemColors.ControlText, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				}
				// Excluding the caption from the clip keeps the later DrawBackground call from
				// painting over the header band.
				e.Graphics.ExcludeClip(captionRect);
			}

			// calculate client rect
			//
			Rectangle clientRect = new Rectangle();
			clientRect.X = e.Bounds.X;
			clientRect.Y = captionRect.Bottom;
			clientRect.Width = e.Bounds.Width;
			clientRect.Height = e.Bounds.Height - captionRect.Height;

			// In the drop-down list, names are indented by c_FontLeftOffset pixels. That left
			// strip is clipped out so the selection highlight starts after the indent.
			if ((e.State & DrawItemState.ComboBoxEdit) == 0)
			{
				clientRect.X += c_FontLeftOffset;
				clientRect.Width -= c_FontLeftOffset;

				e.Graphics.ExcludeClip(new Rectangle(e.Bounds.X, captionRect.Bottom, c_FontLeftOffset, e.Bounds.Height - captionRect.Height));
			}

			// draw item from the visible part
			//
			e.DrawBackground();

			TextRenderer.DrawText(e.Graphics, item.ThemeName, font, clientRect, (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

			if ((e.State & DrawItemState.Focus) != 0)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, clientRect);
			}
		}

		#region ** internare helpers
		/// <summary>
		/// Returns null for out-of-range indices, including -1 for no selection.
		/// </summary>
		public static string GetSelectedThemeName(System.Collections.IList items, int selectedIndex)
		{
			return (selectedIndex >= 0 && selectedIndex < items.Count) ? ((ThemeListItem)items[selectedIndex]).ThemeName : null;
		}

		/// <summary>
		/// Uses a case-sensitive string.Compare and returns the first match. A null, empty or
		/// unknown name gives -1, which clears the selection when assigned to SelectedIndex.
		/// </summary>
		public static int SetSelectedThemeName(System.Collections.IList items, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				for (int i = 0; i < items.Count; i++)
				{
					if (string.Compare(((ThemeListItem)items[i]).ThemeName, value) == 0)
					{
						return i;
					}
				}
			}
			return -1;
		}
		#endregion
	}
}
