using System;
using System.Drawing;
using System.Drawing.Imaging;

#if GRAPECITY
using GrapeCity.Win.CommandBars.Win32;
#else
#endif

#if GRAPECITY
namespace GrapeCity.Win.CommandBars
#else
namespace C1.Win.Command
#endif
{
	internal static class VisualStyleRenderer
	{
		static VisualStyleRenderer()
		{
			_prepareImageNoScaleLocker = new object();
		}

		public static VisualStyleDescriptor GetStyleDescriptorAndCheck(IC1StyledControl styledControl)
		{
			if (styledControl.StyleDescriptor is VsdThemes && (styledControl is C1.Win.Themes.Shared.IC1ThemeControlEx) && ((C1.Win.Themes.Shared.IC1ThemeControlEx)styledControl).UseTheme)
				return styledControl.StyleDescriptor;
			else if (styledControl.StyleDescriptor is VsdOffice2010System)
				return styledControl.StyleDescriptor;

			styledControl.RecreateStyleDescriptor();
			return styledControl.StyleDescriptor;
		}
		internal static Image PrepareImage(Image img, Color transpColor, ref Rectangle r)
		{
			if (r == Rectangle.Empty)
				return null;
			Image image = img;
			if (image == null)
				return null;

			// transparent image.
			Color ct = Color.Empty;
			if (!transpColor.IsEmpty) ct = transpColor;
			else if (image is Bitmap)
				ct = ((Bitmap)image).GetPixel(0, image.Height - 1);
			if (image != null && image is Bitmap && !image.RawFormat.Equals(ImageFormat.Icon) && ct != Color.Empty && ct != Color.FromArgb(0))
			{
				if (ct.ToArgb() != Color.Transparent.ToArgb())
					((Bitmap)image).MakeTransparent(ct);
			}

			// scale
			double prop = Math.Min(r.Width * 1.0 / image.Width, r.Height * 1.0 / image.Height);
			if (prop > 1)
				prop = (int)prop;
			int w = (int)Math.Min(r.Width, prop * image.Width);
			int h = (int)Math.Min(r.Height, prop * image.Height);
			r.Offset((r.Width - w) / 2, (r.Height - h) / 2);
			r.Width = w;
			r.Height = h;

			return image;
		}
		private static readonly object _prepareImageNoScaleLocker;
		private static Image PrepareImageNoScale(Image img, Color transpColor, Color foreColor, ref Rectangle r)
		{
			if (r == Rectangle.Empty)
				return null;
			Image ret = PrepareImageNoScale(img, transpColor, ref r);
			if (ret == null || foreColor == Color.Empty || foreColor == Color.Transparent || !(img is Bitmap))
				return ret;

			lock (_prepareImageNoScaleLocker)
			{
				Bitmap image = (Bitmap)img;
				Color bkcolor = image.GetPixel(0, image.Height - 1);
				for (int y = 0; y < image.Width; y++)
				{
					for (int x = 0; x < image.Height; x++)
					{
						if (image.GetPixel(y, x) != bkcolor)
							image.SetPixel(y, x, foreColor);
					}
				}
				return ret;
			}
		}
		private static Image PrepareImageNoScale(Image img, Color transpColor, ref Rectangle r)
		{
			if (r == Rectangle.Empty)
				return null;
			Image image = img;
			if (image == null)
				return null;

			// transparent image.
			Color ct = Color.Empty;
			lock (_prepareImageNoScaleLocker)
			{
				if (!transpColor.IsEmpty) ct = transpColor;
				else if (image is Bitmap)
					ct = ((Bitmap)image).GetPixel(0, image.Height - 1);
				if (image != null && image is Bitmap && !image.RawFormat.Equals(ImageFormat.Icon) && ct != Color.Empty && ct != Color.FromArgb(0) && ct != Color.Transparent)
					((Bitmap)image).MakeTransparent(ct);
			}
			// no scale
			int w = Math.Min(r.Width, image.Width);
			int h = Math.Min(r.Height, image.Height);
			r.Offset((r.Width - w) / 2, (r.Height - h) / 2);
			r.Width = w;
			r.Height = h;

			return image;
		}
	}
}
