/*
 * Loads a system bitmap chosen by Kind and draws it in any colour. The constructor copies the
 * bitmap into a managed Bitmap, keys out the colour of the bottom-left pixel, and records the
 * first other colour as the ink. Draw then remaps that ink colour to the requested one and scales
 * the image down to fit the target rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Util.Win;

namespace C1.Win.Command
{
	internal class SysImage
	{
		private Bitmap _bitmap;

		internal enum Kind
		{
			CheckMark,
			SubmenuArrow,
			SubmenuArrowLeft,
			DownArrow,
			UpArrow,
		};

		internal SysImage(Kind sysImage)
		{
			_color = Color.Black;
			IntPtr resId = IntPtr.Zero;
			switch (sysImage)
			{
				case Kind.CheckMark:
					resId = (IntPtr)32760;
					break;
				case Kind.SubmenuArrowLeft:
				// Left and right submenu arrows share one resource, as do up and down arrows; the
				// constructor rotates the left and up variants.
				case Kind.SubmenuArrow:
					resId = (IntPtr)32739;
					break;
				case Kind.UpArrow:
				case Kind.DownArrow:
					resId = (IntPtr)32738;
					break;
			}
			IntPtr hbmp = Win32.LoadBitmap(IntPtr.Zero, resId);
			// FromHbitmap makes a managed copy, so the GDI handle can be deleted right away.
			_bitmap = (Bitmap)Image.FromHbitmap(hbmp);
			Win32.DeleteObject(hbmp);

			Color transparent = _bitmap.GetPixel(0, (_bitmap.Height - 1));
			// Must run before MakeTransparent, while the background pixels still hold their
			// original colour.
			_findNonTransparentColor(transparent);
			_bitmap.MakeTransparent(transparent);

			if (sysImage == Kind.UpArrow)
				_bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
			else if (sysImage == Kind.SubmenuArrowLeft)
				_bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
		}

		/// <summary>
		/// Ink colour found by _findNonTransparentColor. If every pixel matches the background, it
		/// ends up as that background colour.
		/// </summary>
		private Color _color;

		internal void Draw(Graphics g, Color color, Rectangle r)
		{
			using (ImageAttributes attr = new ImageAttributes())
			{
				ColorMap[] maps = new ColorMap[1];
				maps[0] = new ColorMap();
				// Only pixels exactly equal to _color are recoloured; other shades keep their own
				// colours.
				maps[0].OldColor = _color;
				maps[0].NewColor = color;
				attr.SetRemapTable(maps);

				g.DrawImage(_bitmap, _centerRect(r), 0, 0, _bitmap.Width, _bitmap.Height,
					GraphicsUnit.Pixel, attr);
			}
		}

		private void _findNonTransparentColor(Color transparent)
		{
			for (int i = 0; i < _bitmap.Width; i++)
			{
				for (int j = 0; j < _bitmap.Height; j++)
				{
					_color = _bitmap.GetPixel(i, j);
					if (_color != transparent)
						return;
				}
			}
		}

		/// <summary>
		/// Scales to fit r while keeping the aspect ratio and never enlarging, then centres.
		/// Example: a 16x16 bitmap in an 8x20 rectangle gets factor 0.5, size 8x8 and offset (0,6).
		/// </summary>
		private Rectangle _centerRect(Rectangle r)
		{
			double newSize = Math.Min((double)r.Width / _bitmap.Width,
				(double)r.Height / _bitmap.Height);
			if (newSize > 1.0)
				newSize = 1.0;
			int newWidth = (int)Math.Min(r.Width, newSize * _bitmap.Width);
			int newHeight = (int)Math.Min(r.Height, newSize * _bitmap.Height);

			r.Offset((r.Width - newWidth) / 2, (r.Height - newHeight) / 2);
			r.Width = newWidth;
			r.Height = newHeight;

			return r;
		}

		public int BitmapWidth
		{
			get { return _bitmap.Width; }
		}
	} // class SysImage
}
