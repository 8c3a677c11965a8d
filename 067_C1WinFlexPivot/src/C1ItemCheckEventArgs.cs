using System;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
	/// <summary>
	/// Event data for C1ListBox.ItemCheck.
	/// </summary>
	internal class C1ItemCheckEventArgs: EventArgs
	{
		/// <summary>
		/// Gets the current check state of the item.
		/// </summary>
		public readonly CheckState CurrentValue;
		/// <summary>
		/// Gets the new check state of the item. 
		/// </summary>
		public readonly CheckState NewValue;
		/// <summary>
		/// Index of the item within the list box's Items.
		/// </summary>
		public readonly int Index;
		/// <summary>
		/// Raised after the list box has already stored newValue.
		/// </summary>
		public C1ItemCheckEventArgs(int index, CheckState currentValue, CheckState newValue)
		{
			Index = index;
			CurrentValue = currentValue;
			NewValue = newValue;
		}
	}
}
