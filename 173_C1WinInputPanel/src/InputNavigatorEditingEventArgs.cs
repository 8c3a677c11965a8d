using System;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents the method that handles <see cref="InputPanel.InputNavigatorEditingEnter"/> event,
	/// <see cref="InputPanel.InputNavigatorEditingLeave"/> event and <see cref="InputPanel.InputNavigatorEditingDone"/> event.
	/// </summary>
	public class InputNavigatorEditingEventArgs : EventArgs
	{
		/// <summary>
		/// Stored exactly as passed, with no range check; the same type is used for the enter,
		/// leave and done events.
		/// </summary>
		private int _rowIndex;

		/// <summary>
		/// Initializes new instance of the InputNavigatorEditingEventArgs class with specified data.
		/// </summary>
		/// <param name="rowIndex">The index of the row being edited.</param>
		public InputNavigatorEditingEventArgs(int rowIndex)
		{
			this._rowIndex = rowIndex;
		}

		/// <summary>
		/// Gets the index of the row being edited.
		/// </summary>
		public int RowIndex
		{
			get
			{
				// Read-only, so a handler cannot move editing to another row through this object.
				return _rowIndex;
			}
		}
	}
}
