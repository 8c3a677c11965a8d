// The conditional-formatting contract between the rules manager and the views it formats; no
// built part holds it (028_C1/added/Interfaces.cs, not yet in the build, repeats it for the grid).
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.CoditionalFormatting
{
	/// <summary>A view whose items can be formatted by conditional-formatting rules.</summary>
	public interface IFormattableView
	{
		event EventHandler<ItemFormattingEventArgs> ItemFormatting;
		event ListChangedEventHandler DataChanged;
		IEnumerable<string> GetFieldNames();
		int GetItemCount();
		object GetValue(int item, string field);
		void UpdateView();
	}

	/// <summary>The style a rule applies to an item.</summary>
	public interface IItemStyle
	{
		ContentAlignment TextAlignment { get; set; }
		Image Icon { get; set; }
		Color ForeColor { get; set; }
		Color BackColor { get; set; }
		Color BorderColor { get; set; }
		FontStyle FontStyle { get; set; }
		Image GetHistogramImage(Rectangle rect);
	}

	/// <summary>Asks the rules for the style of one field of one item.</summary>
	public class ItemFormattingEventArgs : CancelEventArgs
	{
		public ItemFormattingEventArgs(int item, string field)
		{
			Item = item;
			Field = field;
		}

		public int Item { get; }
		public string Field { get; }
		public IItemStyle Style { get; set; }
	}
}
