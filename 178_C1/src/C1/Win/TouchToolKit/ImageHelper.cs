/*
 * Produces recolored copies and screen captures of images. ToGrayscale and ToTranslucent each
 * build ImageAttributes around a color matrix and pass them to FromAttributeImage. That method
 * draws the source onto a new white-backed 32-bit ARGB bitmap. The attributes are disposed
 * afterwards, and the caller owns the returned bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	class ImageHelper
	{
		static public Image ToGrayscale(Image image)
		{
			using (var att = GetSaturatedImageAttributes(GetDesaturatedColorMatrix()))
			{
				return FromAttributeImage(image, att);
			}
		}

		static public Image ToTranslucent(Image image)
		{
			using (var att = GetSaturatedImageAttributes(GetWhiteColorMatrix()))
			{
				return FromAttributeImage(image, att);
			}
		}

		static private Image FromAttributeImage(Image image, ImageAttributes attributes)
		{
			var bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);

			using (var graphics = Graphics.FromImage(bitmap))
			{
				// Transparent or partly transparent pixels blend with this white fill, so the
				// result has a white background.
				graphics.FillRectangle(Brushes.White, new Rectangle(Point.Empty, image.Size));

				graphics.DrawImage(image,
					new Rectangle(Point.Empty, image.Size), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}

			return bitmap;
		}

		static public Image CaptureControl(Control ctrl)
		{
			using (var graphics = ctrl.CreateGraphics())
			{
				// Size and screen position are both multiplied by the DPI factor and truncated.
				// For example, a 200x100 client area at factor 1.5 is copied as 300x150.
				var strechFactor = NativeMethods.GetDpiScaleFactor(ctrl);
				var srcSize = ctrl.ClientSize;
				srcSize.Width = (int)(srcSize.Width * strechFactor.X);
				srcSize.Height = (int)(srcSize.Height * strechFactor.Y);

				var bitmap = new Bitmap(srcSize.Width, srcSize.Height, graphics);
				using (var bitmapGraphics = Graphics.FromImage(bitmap))
				{
					Point destLocation = ctrl.PointToScreen(Point.Empty);

					destLocation.X = (int)(destLocation.X * strechFactor.X);
					destLocation.Y = (int)(destLocation.Y * strechFactor.Y);

					// Returning inside the using disposes only bitmapGraphics; the bitmap goes to
					// the caller.
					bitmapGraphics.CopyFromScreen(destLocation.X, destLocation.Y, 0, 0, srcSize);

					return bitmap;
				}
			}
		}

		static private ImageAttributes GetSaturatedImageAttributes(ColorMatrix colorMatrix)
		{
			var attributes = new ImageAttributes();
			attributes.ClearColorKey();
			attributes.SetColorMatrix(colorMatrix);
			return attributes;
		}

		static private ColorMatrix GetDesaturatedColorMatrix()
		{
			// Each output channel becomes 0.2125 R + 0.2577 G + 0.0361 B, plus 0.38 from the last
			// row, so the image turns gray and lighter while alpha is kept.
			float[][] colorMatrixElements = {
				new float[] {  0.2125f, 0.2125f,  0.2125f,  0, 0 },
				new float[] {  0.2577f, 0.2577f,  0.2577f,  0, 0 },
				new float[] {  0.0361f, 0.0361f,  0.0361f,  0, 0 },
				new float[] {  0,       0,        0,        1, 0 },
				new float[] {  0.38f,   0.38f,    0.38f,    0, 1 }
			};

			return new ColorMatrix(colorMatrixElements);
		}

		static private ColorMatrix GetWhiteColorMatrix()
		{
			// Colors are kept and alpha is scaled to 0.2, so over the white fill the image appears
			// faint.
			return new ColorMatrix()
			{
				Matrix00 = 1,
				Matrix11 = 1,
				Matrix22 = 1,
				Matrix33 = 0.2f, // black alpha opacity
				Matrix44 = 1,
			};
		}
	}
}
