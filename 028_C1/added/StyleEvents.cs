// Style-change notification of the style context (StyleContext.OnStyleChanged raises it).
using System;

namespace C1.Win.FlexGrid.Util.Styles
{
	internal delegate void StyleEventHandler(object sender, StyleEventArgs e);

	internal class StyleEventArgs : EventArgs
	{
		internal Style style;
		internal StyleEventArgs(Style s) { style = s; }
	}
}

namespace C1.Win.FlexGrid.Util.Styles
{
	/// <summary>Names of the style attributes (the keys of a style's attribute table).</summary>
	internal static class StyleElements
	{
		public const string Font = "Font";
		public const string AlignHorz = "AlignHorz";
		public const string AlignVert = "AlignVert";
		public const string AlignImage = "AlignImage";
		public const string Wrap = "Wrap";
		public const string Trimming = "Trimming";
		public const string Opaque = "Opaque";
		public const string Padding = "Padding";
		public const string Display = "Display";
		public const string Format = "Format";
		public const string EditMask = "EditMask";
		public const string ComboList = "ComboList";
		public const string DataType = "DataType";
		public const string DataMap = "DataMap";
		public const string ImageMap = "ImageMap";
		public const string Editor = "Editor";
	}

	/// <summary>Image and text layout stored in a style; same values as the public DisplayEnum.</summary>
	public enum DisplayEnum { TextOnly = 0, ImageOnly = 1, Overlay = 2, Stack = 3, None = 4, ImageAndText = 5 }
}
