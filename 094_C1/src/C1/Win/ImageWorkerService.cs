using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win
{
	/// <summary>
	/// Provides API which allows to obtain colored images.
	/// </summary>
	internal class ImageWorkerService : IDisposable
	{
		#region ** fields

		/// <summary>
		/// Recoloured images keyed as "hash_color". This instance owns them and disposes them in
		/// Clear and Dispose.
		/// </summary>
		private Dictionary<string, Image> _images;
		/// <summary>
		/// Shared by all instances and never disposed. A resource is loaded once per name.
		/// </summary>
		private static Dictionary<string, Image> _resources = new Dictionary<string, Image>();

		#endregion

		#region ** constructor

		public ImageWorkerService()
		{
			_images = new Dictionary<string, Image>();
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Returns recolored image.
		/// </summary>
		public Image GetColoredImage(Image img, Color color)
		{
			if (img == null || color == Color.Transparent) return null;
			// Named colours are keyed by name, so Color.Red and an equal unnamed ARGB value
			// produce separate cache entries.
			string c = ConvertColorToString(color, "");
			// The key relies only on GetHashCode, so two images with the same hash share one
			// cached result.
			string r = string.Format("{0}_{1}", img.GetHashCode().ToString(), c);
			if (_images.ContainsKey(r)) return _images[r];

			var result = RepaintImage(img, color);
			_images.Add(r, result);
			return result;
		}

		/// <summary>
		/// Colorizes the image using pixels alpha to identify default color at every pixel.
		/// </summary>
		/// <param name="img"><see cref="Image"/> to be colorized.</param>
		/// <param name="color"><see cref="Color"/> defines color which will be used to colorize the image.</param>
		/// <returns></returns>
		public static Image RepaintImage(Image img, Color color)
		{
			if (img == null || color == Color.Transparent) return null;

			// Each pixel is turned into an alpha mask: opaque black becomes opaque and opaque
			// white becomes transparent.
			var pixels = PrepareScan(img, img.Width, img.Height);

			// The source alpha is dropped so that only the mask decides transparency.
			int rgb = color.ToArgb() & 0x00ffffff;
			return GenerateColoredGlyph(pixels, rgb, img.Size);
		}

		/// <summary>
		/// Returns embedded resource image.
		/// </summary>
		public static Image GetImageFromResource(string resourceName)
		{
			if (_resources.ContainsKey(resourceName))
				return _resources[resourceName];

			string name = GetFullResourceName(resourceName);

			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
			using (Image loaded = Image.FromStream(stream))
			{
				// A copy is cached, since the stream is disposed here, so a later call returns
				// this same Image instance.
				return _resources[resourceName] = new Bitmap(loaded);
			}
		}

		/// <summary>
		/// Clear extenders fo the specific image.
		/// </summary>
		/// <param name="sourceImage">Source image that extenders were fetched from.</param>
		public void Clear(Image sourceImage)
		{
			if (_images != null)
			{
				// Keys are matched by prefix.
				string itemName = string.Format("{0}_", sourceImage.GetHashCode().ToString());
				string[] items = _images.Keys.Where(x => x.StartsWith(itemName, StringComparison.Ordinal)).ToArray();
				for (int i = 0; i < items.Length; i++)
				{
					_images[items[i]].Dispose();
					_images.Remove(items[i]);
				}
			}
		}

		/// <summary>
		/// Clear extenders of all images.
		/// </summary>
		public void Clear()
		{
			if (_images != null)
			{
				foreach (var item in _images)
				{
					item.Value.Dispose();
				}

				_images.Clear();
			}
		}

		#endregion

		#region ** implementation

		private static int[] PrepareScan(Image srcImage, int w, int h)
		{
			int count = w * h;
			int[] colors = new int[count];

			// get source pixels
			Bitmap tmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			// The image is redrawn into a 32bpp ARGB bitmap so every source format reads back as
			// one int per pixel.
			using (Graphics gr = Graphics.FromImage(tmp))
			{
				gr.DrawImage(srcImage, 0, 0, w, h);
			}

			var bi = tmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

			Marshal.Copy(bi.Scan0, colors, 0, count);

			tmp.UnlockBits(bi);
			tmp.Dispose();

			// normalize colors
			for (int loop = 0; loop < count; loop++)
			{
				// Zero (fully transparent) stays zero. Otherwise the inverted blue byte becomes
				// the alpha, for example 0xFF000000 -> ~ 0x00FFFFFF -> 0xFFFFFF00.
				colors[loop] = colors[loop] == 0 ? colors[loop] : (~colors[loop] << 8);
			}

			return colors;
		}

		private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
		{
			int count = sz.Width * sz.Height;

			// create colors
			for (int loop = 0; loop < count; loop++)
			{
				// Only the alpha byte is kept. c has no alpha bits, so the OR only sets the RGB
				// bytes.
				scan[loop] = (scan[loop] & unchecked((int)0xff000000)) | c;
			}

			// create image back
			Bitmap b = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
			var bd = b.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

			Marshal.Copy(scan, 0, bd.Scan0, count);
			b.UnlockBits(bd);
			return b;
		}

		private static string GetFullResourceName(string resourceName)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			resourceName = "." + resourceName;

			string[] names = executingAssembly.GetManifestResourceNames();
			string name = string.Empty;

			for (int i = 0; i < names.Length; i++)
			{
				name = names[i];
				// The leading dot avoids matching a name that merely ends with the same letters.
				// The first match in manifest order wins.
				if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase)) return name;
			}

			// Not found
			return string.Empty;
		}

		private static void ParseImages(Image batchImage, Image[] images)
		{
			if (batchImage != null)
			{
				// determine the index size
				Bitmap img = null;
				int glyphCount = images.Length;
				int height = batchImage.Height;
				// Integer division: with 100 px and 3 glyphs each glyph is 33 px and the last
				// column is dropped. An empty array throws DivideByZeroException.
				int width = batchImage.Width / glyphCount;
				for (int i = 0; i < glyphCount; i++)
				{
					img = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
					Graphics graph = Graphics.FromImage(img);
					graph.DrawImage(batchImage, new Rectangle(0, 0, width, height), i * width, 0, width, height, GraphicsUnit.Pixel, null);
					graph.Dispose();
					images[i] = img;
				}
			}
		}

		private static string ConvertColorToString(Color c, string emptyColorCaption)
		{
			// Turns null into an empty string, so an empty colour yields "".
			if (string.IsNullOrEmpty(emptyColorCaption)) emptyColorCaption = string.Empty;
			if (c.IsEmpty)
			{
				return emptyColorCaption;
			}

			if (c.IsNamedColor)
			{
				return c.Name;
			}
			else if (c.A == 255)
				return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
			else
				return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
		}

		#endregion

		#region ** IDisposable implementation

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Clear();

				// After this, both Clear overloads do nothing.
				_images = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
