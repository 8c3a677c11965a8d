/*
 * Maps a horizontal alignment onto the two style settings a layout can use: a text-align value for
 * text inside a box, and a justify-content value for flex children. The two mappings differ only
 * for Stretch, which becomes Justify for text but Center for flex content. Any value not listed
 * falls back to the left/start option.
 */
namespace C1.Blazor.Core
{
	internal static class HorizontalAlignmentEx
	{
		/// <summary>
		/// These are public static fields, not constants or readonly fields, so any code in the
		/// assembly can reassign them.
		/// </summary>
		public static C1HorizontalAlignment Center = C1HorizontalAlignment.Center;
		public static C1HorizontalAlignment Right = C1HorizontalAlignment.Right;
		public static C1HorizontalAlignment Left = C1HorizontalAlignment.Left;
		public static C1HorizontalAlignment Stretch = C1HorizontalAlignment.Stretch;

		internal static C1StyleTextAlign ToTextAlignment(this C1HorizontalAlignment alignment)
		{
			switch (alignment)
			{
				case C1HorizontalAlignment.Left:
					return C1StyleTextAlign.Left;
				case C1HorizontalAlignment.Right:
					return C1StyleTextAlign.Right;
				case C1HorizontalAlignment.Center:
					return C1StyleTextAlign.Center;
				case C1HorizontalAlignment.Stretch:
					return C1StyleTextAlign.Justify;
				default:
					return C1StyleTextAlign.Left;
			}
		}

		internal static C1StyleJustifyContent ToJustifyContent(this C1HorizontalAlignment alignment)
		{
			switch (alignment)
			{
				case C1HorizontalAlignment.Left:
					return C1StyleJustifyContent.FlexStart;
				case C1HorizontalAlignment.Right:
					return C1StyleJustifyContent.FlexEnd;
				case C1HorizontalAlignment.Center:
					return C1StyleJustifyContent.Center;
				// The flex mapping has no stretch value here, so Stretch content is centred.
				case C1HorizontalAlignment.Stretch:
					return C1StyleJustifyContent.Center;
				default:
					return C1StyleJustifyContent.FlexStart;
			}
		}
	}
}
