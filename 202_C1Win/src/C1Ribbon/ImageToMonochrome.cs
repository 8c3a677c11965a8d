using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Transforms an image to its monochrome equivalent.
	/// </summary>
	/// <remarks>
	/// This technique comes from LCD monitor antialiasing. (The subpixel axis red/green/blue are inclined).
	/// Hence, performing an unsharp-masking along the axes and get the monochrome output.
	/// </remarks>
	internal class ImageToMonochrome
	{
		#region Fields

		private float _r, _g, _b;

		// threshold for alpha transparency
		private const float FullT = 0.05f;
		private const float SemiT = 0.3f;
		#endregion

		#region Ctors
		/// <summary>
		/// Initiates a new class.
		/// </summary>
		/// <param name="c">The monochrome color</param>
		internal ImageToMonochrome(Color c)
			: this(c.ToArgb())
		{ }

		/// <summary>
		/// Initiates a new class.
		/// </summary>
		/// <param name="c">The monochrome color in ARGB format</param>
		internal ImageToMonochrome(int c)
		{
			// Only RGB is kept; the alpha of the given colour is ignored.
			_r = (uint)((c >> 0x10) & 0xFF);
			_g = (uint)((c >> 0x08) & 0xFF);
			_b = (uint)((c >> 0x00) & 0xFF);
			_r = _r / 255f;
			_g = _g / 255f;
			_b = _b / 255f;
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Maps pixels from <paramref name="srcImage"/> to <paramref name="dstImage"/>.
		/// </summary>
		/// <param name="srcImage">The source image.</param>
		/// <param name="dstImage">The destination image.</param>
		/// <param name="width">The width of the images.</param>
		/// <param name="height">The height of the images.</param>
		public void MapPixels(Bitmap srcImage, Bitmap dstImage, int width, int height)
		{
			// Black-and-white image.
			// Use the R,G,B masking for pixel graying.

			Rectangle rc = new Rectangle(0, 0, width, height);

			// get the source image pixel data.
			BitmapData bmd = srcImage.LockBits(rc, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			// The copy assumes the locked rows have no padding, which holds for 32bpp because each
			// row is width*4 bytes.
			int size = width * height;
			int[] pixels = new int[size];
			Marshal.Copy(bmd.Scan0, pixels, 0, size);
			srcImage.UnlockBits(bmd);

			// map image
			int[] dstPixels = new int[size];
			MapPixels(pixels, dstPixels, size);

			// write back
			bmd = dstImage.LockBits(rc, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			Marshal.Copy(dstPixels, 0, bmd.Scan0, size);
			dstImage.UnlockBits(bmd);
		}

		#endregion

		#region Native methods
		
		unsafe private void MapPixels(int[] srcPixels, int[] dstPixels, int count)
		{
			// Taking the address of element 0 throws for an empty array, so width and height must
			// both be non-zero.
			fixed (int* i_src = &srcPixels[0], i_dst = &dstPixels[0])
			{
				uint* src = (uint*)i_src;
				uint* dst = (uint*)i_dst;
				MapPixels(src, dst, count);
			}
		}

		unsafe private void MapPixels(uint* srcArr, uint* dstArr, int count)
		{
			uint* pDst = dstArr + count;
			for (; dstArr < pDst; ++dstArr)
			{
				uint c = *srcArr;

				// components
				float B = c & 0xFF;
				float G = (c & 0xFF00) >> 8;
				float R = (c & 0xFF0000) >> 16;
				float A = (c & 0xFF000000) >> 24;
				B /= 255;
				G /= 255;
				R /= 255;
				A /= 255;

				// source try: darkened
				float X = 1 - ((R * 0.299f) + (G * 0.587f) + (B * 0.114f));
				if (X < FullT) // threshold at 5%, 0 alpha.
					A = 0;
				else if (X < SemiT) // semi threshold at 30%, pro rated alpha.
					A *= (X - FullT) / (0.25f);

				A *= 255;

				// result
				uint A8 = (uint)(A + 0.5f);
				c = A8; // alpha
				// Multiplying each channel by A, which is already on the 0 to 255 scale,
				// premultiplies it to match the PArgb format used for the write.
				c = (c << 8) + (uint)(_r * A + 0.5f); // red
				c = (c << 8) + (uint)(_g * A + 0.5f); // green
				c = (c << 8) + (uint)(_b * A + 0.5f); // blue
				*dstArr = c;
				++srcArr;
			}
		}

		#endregion
	}
}
