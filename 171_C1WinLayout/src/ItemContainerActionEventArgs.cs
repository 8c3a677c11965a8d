using System;


namespace C1.Win.Layout
{
	/// <summary>
	/// Provides information for the ItemContainerActionEvent that occurs when the user performs an action with an item container through its caption.
	/// </summary>
	public class ItemContainerActionEventArgs : EventArgs
	{
		/// <summary>
		/// An action that user applies to an item container.
		/// </summary>
		public ItemContainerActions Action { get; internal set; }
		
		/// <summary>
		/// An item container related to the action event.
		/// </summary>
		public DashboardItem DashboardItem { get; internal set; }
	}
}
