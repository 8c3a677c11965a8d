using System.Drawing;


namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Class that contains obsolete custom fields
	/// </summary>
	internal class ObsoleteCustomFields
	{
		// From RibbonElement
		internal Font Font;
		internal FontPadding FontPadding;
		/// <summary>
		/// Transparent is the "not set" value the SharedGroup getters also return before any field
		/// exists.
		/// </summary>
		internal Color ForeColorDisabled = Color.Transparent;
		internal Color ForeColorInner = Color.Transparent;
		internal Color ForeColorMenuItem = Color.Transparent;
		internal Color ForeColorOuter = Color.Transparent;
		internal Color ForeColorTextBox = Color.Transparent;
	}
}
