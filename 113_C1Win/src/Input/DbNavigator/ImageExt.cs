/*
 * Extension methods that wrap either an Image or a string of path data as a framework icon. Bitmap
 * icons take the image's own size, with optional monochrome and stretch modes. Path icons get a
 * square or given size and a matching view box, so a size of 16 maps path coordinates 0 to 16 onto
 * the icon.
 */
using C1.Framework;
using System;
using System.Drawing;

namespace C1.Win.Input.DbNavigator
{
	internal static class ImageExt
	{
		internal static C1Icon ToC1Icon(this Image source, ShowAsMonochrome m = ShowAsMonochrome.Default, Stretch s = Stretch.Default)
		{
			C1BitmapIcon icon = new C1.Framework.C1BitmapIcon();

			icon.Size = source.Size;
			icon.Source = source;
			icon.ShowAsMonochrome = m;
			icon.Stretch = s;

			return icon;
		}

		internal static C1Icon ToC1Icon(this String source, int size)
		{
			return source.ToC1Icon(new Size(size, size));
		}

		internal static C1Icon ToC1Icon(this String source, Size size, bool smoothing = true)
		{
			var icon = new C1PathIcon();

			icon.Size = size;
			icon.Data = source;
			icon.AllowSmoothing = smoothing;
			icon.ViewBox = new Rectangle(0, 0, size.Width, size.Height);

			return icon;
		}
	}
}
