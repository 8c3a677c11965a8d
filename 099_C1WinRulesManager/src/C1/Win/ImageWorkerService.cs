using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace C1.Win
{
	/// <summary>
	/// Caches recolored images per instance; embedded resource images are cached in a static
	/// dictionary shared by every instance.
	/// </summary>
	internal class ImageWorkerService : IDisposable
	{
        /// <summary>
        /// Static and never cleared, so these images live for the whole process and must not be
        /// disposed by callers.
        /// </summary>
        private static Dictionary<string, Image> _resources = new Dictionary<string, Image>();
		private Dictionary<string, Image> _images;

		public ImageWorkerService()
		{
			_images = new Dictionary<string, Image>();
		}

		public Image GetColoredImage(Image img, Color color)
		{
			// A transparent color gives null rather than a fully transparent image.
			if (img == null || color == Color.Transparent) return null;

			string sColor = ConvertColorToString(color, "");
			// The key is the image hash plus the color text, for example "1234_Red"; Clear(Image)
			// depends on this prefix form.
			string itemName = string.Format("{0}_{1}", img.GetHashCode().ToString(), sColor);

			if (_images.ContainsKey(itemName))
			{
				// The cache owns the returned image; Clear and Dispose dispose it, so callers must
				// not dispose it.
				return _images[itemName];
			}

			Image resImg = RepaintImage(img, color);
			_images.Add(itemName, resImg);

			return resImg;
		}
		
        /// <summary>
		/// Method for ColoredImage - класс изменяющий цвет прозрачных изображений, сохраняющий Alpha-маску
		/// </summary>
		public static Image RepaintImage(Image img, Color color)
		{
			if (img == null || color == Color.Transparent) return null;			
			
			int[] scan = PrepareScan(img, img.Width, img.Height);
			// Only the RGB bits are kept, so the alpha of the color argument is ignored and the
			// glyph's own mask supplies alpha.
			int iColor = color.ToArgb() & 0x00ffffff;

			return GenerateColoredGlyph(scan, iColor, img.Size);
		}

		
		public static Image GetImageFromResource(string resourceName)
		{
			if (_resources.ContainsKey(resourceName))
			{
				return _resources[resourceName];
			}
			else
			{
                string imageName = GetFullResourceName(resourceName);
				// An unknown name makes GetFullResourceName return an empty string, so the stream
				// is null and Image.FromStream throws.
				using (Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(imageName))
				using (Image loaded = Image.FromStream(stm))
				{
					Image res = new Bitmap(loaded);
					// The resource is cached only after it loads successfully.
					_resources[resourceName] = res;
					return res;
				}
			}
		}


		/// <summary>
		/// Очистка кэша, которые относится только к данному изображению (по его HashCode)
		/// </summary>
		/// <param name="sourceImage"></param>
		public void Clear(Image sourceImage)
		{
			if (_images != null)
			{
				// The trailing underscore keeps hash 12 from matching the keys of hash 123.
				string itemName = string.Format("{0}_", sourceImage.GetHashCode().ToString());

				// Keys are copied to an array first, because removing entries while enumerating
				// the dictionary would throw.
				string[] itemKeys = System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Where<string>(_images.Keys, x => x.StartsWith(itemName, StringComparison.Ordinal)));

				foreach (string itemKey in itemKeys)
				{
					_images[itemKey].Dispose();
					_images.Remove(itemKey);
				}
			}
		}

		public void Clear()
		{
			if (_images != null)
			{
				foreach (var pair in _images)
				{
					pair.Value.Dispose();
				}

				_images.Clear();
			}			
		}		

		#region Move pixels logic

		/// <summary>
        /// Method for ColoredImage - сканируем зеленую компоненту по горизонтали и убираем прозрачность
        /// </summary>
		private static int[] PrepareScan(Image srcImage, int w, int h)
		{
			// Each int holds one 32bpp pixel, so the array length is w*h.
			int area = w * h;
			int[] scan = new int[area];
			Bitmap btm = new Bitmap(w, h, PixelFormat.Format32bppArgb); //img's pixelformat may be of indexed type, which plays havoc with our direct pixel calculations. See that it's argb before starting
			using (Graphics g = Graphics.FromImage(btm))
			{
				g.DrawImage(srcImage, 0, 0, w, h);
			}
			
			// Copy bitmap to array for fastest access
			BitmapData btmData = btm.LockBits(new Rectangle(0, 0, w, h),
										  ImageLockMode.ReadOnly,
										  PixelFormat.Format32bppArgb);
			System.Runtime.InteropServices.Marshal.Copy(btmData.Scan0, scan, 0, area);
			btm.UnlockBits(btmData);
			btm.Dispose();
			
			for (int i = 0; i < area; ++i)
			{
				// bgColorsImg.png image - создаем маску из светло-серого цвет и рисуем по ней цветом
				scan[i] = scan[i] == 0 ? scan[i] : (~scan[i] << 8);
			}
			return scan;
		}


		/// <summary>
        /// Method for ColoredImage - рисуем окрашенное изображение
        /// </summary>
		private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
		{
			int area = sz.Width * sz.Height;
			for (int i = 0; i < area; i++)
			{
				// -16777216 is 0xFF000000, so this keeps each pixel's alpha and replaces its RGB
				// with the color.
				scan[i] = (scan[i] & -16777216) | c;
			}

			Bitmap btm = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
			BitmapData btmData = btm.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			System.Runtime.InteropServices.Marshal.Copy(scan, 0, btmData.Scan0, area);
			btm.UnlockBits(btmData);
			
			return btm;
		}

		#endregion


		private static string GetFullResourceName(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();

            // The leading dot makes the match cover a whole name segment, so "a.png" does not
            // match "Xa.png".
            resourceName = "." + resourceName;

            string[] resourceNames = asm.GetManifestResourceNames();
            string name = string.Empty;
            for (int i = 0; i < resourceNames.Length; i++)
            {
                name = resourceNames[i];
                if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return name;
                }
            }

            return string.Empty;
        }


		/// <summary>
		/// Return The string representation of color.
		/// </summary>
		/// <param name="emptyColorCaption">
		/// The caption which will be returned if color is Empty (i.e. Transparent).
		/// If null then String.Empty will be used instead.
		/// </param>
		private static string ConvertColorToString(Color c, string emptyColorCaption)
		{
			// Null is treated the same as an empty caption.
			if (string.IsNullOrEmpty(emptyColorCaption))
			{
				emptyColorCaption = String.Empty;
			}
			if (c.IsEmpty)
			{
				return emptyColorCaption;
			}
			// A named color returns its name, so Red and an equal ARGB value give different cache
			// keys.
			if (c.IsNamedColor)
			{
				return c.Name;
			}
			// An opaque color omits alpha, for example "10; 20; 30"; a translucent color adds
			// alpha first.
			if (c.A == 255)
			{
				return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
			}
			return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
		}
		#region Dispose

		/// <summary>
		/// The static resource cache is left alone, so only this instance's images are disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Clear();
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
