using System;

namespace C1.Win.TrueDBGrid.Styles
{
	/// <summary>
	/// Provides data for the <see cref="BaseGrid.Frame.GridStyleChanged"/> event.
	/// </summary>
	internal class GridStyleEventArgs : EventArgs
	{
		/// <summary>
		/// Property which has been changed.
		/// </summary>
		internal AttributeFlags prop;

		internal GridStyleEventArgs(AttributeFlags e)
		{
			// Stores which style attribute changed.
			prop = e;
		}
	}
}
