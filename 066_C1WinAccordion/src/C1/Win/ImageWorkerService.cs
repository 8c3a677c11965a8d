/*
 * Recolors glyph images and loads bitmaps from embedded resources. GetColoredImage caches results
 * per instance, keyed by the source image's hash code and a text form of the color. RepaintImage
 * does the actual work: PrepareScan turns pixel darkness into alpha, and GenerateColoredGlyph
 * fills RGB with the requested color. Resource images go into a static cache shared by all
 * instances. Clear and Dispose release only the per-instance cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;

using C1.Win.Themes;
using C1.Framework.Theming;

namespace C1.Win
{
	internal class ImageWorkerService : IDisposable
	{
		private static Dictionary<string, Image> _resources = new Dictionary<string, Image>();
		private Dictionary<string, Image> _images;


		public ImageWorkerService()
		{
			this._images = new Dictionary<string, Image>();
		}


		public Image GetColoredImage(Image img, Color color)
		{
			if (img == null || color == Color.Transparent)
				return null;

			string s = ConvertColorToString(color, "");
			// Example key: "1234_Red" for a named color, or "1234_10; 20; 30" for an opaque
			// unnamed color. Clear(Image) relies on the "hash_" prefix.
			string id = string.Format("{0}_{1}", img.GetHashCode().ToString(), s);
			if (_images.ContainsKey(id))
				return _images[id];

			Image i = RepaintImage(img, color);
			_images.Add(id, i);
			return i;
		}

		public static Image RepaintImage(Image img, Color color)
		{
			if (img == null || color == Color.Transparent)
				return null;

			int[] scan = PrepareScan(img, img.Width, img.Height);
			// Only the RGB of the color is used; its alpha is dropped, so transparency comes
			// entirely from the scan.
			int c = color.ToArgb() & 0xFFFFFF;

			return GenerateColoredGlyph(scan, c, img.Size);
		}

		
		public static Image GetImageFromResource(string resourceName)
		{
			if (_resources.ContainsKey(resourceName))
				return _resources[resourceName];

			Image img;
			string resourceFullName = GetFullResourceName(resourceName);
			// The decoded image is copied into a new Bitmap so the stream can be closed. A GDI+
			// image built from a stream needs that stream to stay open.
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceFullName))
			using (Image loaded = Image.FromStream(stream))
				_resources[resourceName] = img = new Bitmap(loaded);
			return img;
		}


		public void Clear(Image sourceImage)
		{
			if (_images != null)
			{
				string itemName = string.Format("{0}_", sourceImage.GetHashCode().ToString());
				// The matching keys are copied to an array first, because removing entries while
				// enumerating the dictionary would throw.
				string[] arKeys = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(_images.Keys, x => x.StartsWith(itemName, StringComparison.Ordinal)));

				foreach (string key in arKeys)
				{
					_images[key].Dispose();
					_images.Remove(key);
				}
			}
		}

		public void Clear()
		{
			if (_images != null)
			{
				foreach (KeyValuePair<string, Image> kvp in _images)
					kvp.Value.Dispose();
				
				_images.Clear();
			}
		}


		private static int[] PrepareScan(Image srcImage, int w, int h)
		{
			int count = w * h;
			int[] scan = new int[count];

			Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
				g.DrawImage(srcImage, 0, 0, w, h); 

			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(bd.Scan0, scan, 0, count);
			bmp.UnlockBits(bd);
			bmp.Dispose();

			for (int i = 0; i < count; i++)
				scan[i] = (scan[i] == 0) ? scan[i] : ~scan[i] << 8;

			return scan;
		}

		private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
		{
			int n = sz.Width * sz.Height;
			for (int i = 0; i < n; i++)
				scan[i] = (scan[i] & unchecked((int)0xFF000000)) | c; 

			Bitmap bmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(scan, 0, bd.Scan0, n);
			bmp.UnlockBits(bd);
			return bmp;
		}

		private static string GetFullResourceName(string resourceName)
		{
			Assembly assm = Assembly.GetExecutingAssembly();
			// The leading dot makes the case-insensitive suffix match apply to a whole name
			// segment. The first resource that matches is returned.
			resourceName = "." + resourceName;
			string[] arResorceNames = assm.GetManifestResourceNames();
			string resFullName = string.Empty;
			for (int i = 0; i < arResorceNames.Length; i++)
			{
				// arResorceNames[i] are like "namespace.ImageCommands.png"
				resFullName = arResorceNames[i];
				if (resFullName.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
					return resFullName;
			}
			return string.Empty;
		}

        private static void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage != null)
            {
                Bitmap bmp = null;

                int arSize = images.Length;
                int imageHeight = batchImage.Height;
                // The strip is split into equal slices using integer division, so leftover columns
                // are ignored. For example, a 64-pixel-wide strip with 4 slots gives slices 16
                // pixels wide.
                int imageWidth = batchImage.Width / arSize;

                for (int i = 0; i < arSize; i++)
                {
                    bmp = new Bitmap(imageWidth, imageHeight);
                    Graphics g = Graphics.FromImage(bmp);
                    g.DrawImage(batchImage, new Rectangle(0, 0, imageWidth, imageHeight), i * imageWidth, 0, imageWidth, imageHeight, GraphicsUnit.Pixel);
                    g.Dispose();
                    images[i] = bmp;
                }
            }
        }

		private static string ConvertColorToString(Color c, string emptyColorCaption)
		{
			if (string.IsNullOrEmpty(emptyColorCaption))
				emptyColorCaption = string.Empty;

			if (c.IsEmpty)
				return emptyColorCaption;

			if (c.IsNamedColor)
				return c.Name;

			// Named colors use their name, opaque colors use "R; G; B", and all others add alpha
			// first, so these keys differ by alpha.
			if (c.A == 255)
				return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);

			return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Clear();
				// Once this is null, both Clear overloads return without doing anything.
				this._images = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
