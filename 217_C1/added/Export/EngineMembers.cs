// Engine members the library's own exporters (src/FenleVel/Export: Exporter, ExportUtil, EmfExporter, ImageExporter)
// call and the engine (204's, read under this namespace) lacks, written from those callers: whether the
// process has a user to show forms to, whether a page has been laid out, a page as a metafile, rounding (the metafile
// conversions and writes of the EMF exporter are 217's own GraphicsUtils', src/FenleVel).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace C1.FenleVel
{
	public partial class C1PrintDocument
	{
		/// <summary>Whether the process has a user to show forms to (options forms are not shown otherwise).</summary>
		public static bool IsUserInteractive
		{
			get { return Environment.UserInteractive; }
		}
	}

	public sealed partial class Page
	{
		/// <summary>Whether anything is laid out on the page (its header, footer or body pieces).</summary>
		public bool HasFragments
		{
			get { return _items.Count > 0 || _header != null || _footer != null; }
		}
	}

	/// <summary>
	/// A page of a print document as the exporters name it (ExportUtil.GetPageMetafile): the engine's page, with its
	/// drawing as a metafile.
	/// </summary>
	public sealed partial class C1Page
	{
		private readonly Page _page;

		private C1Page(Page page)
		{
			_page = page;
		}

		/// <summary>The exporters' page of the engine's page (null for none).</summary>
		public static implicit operator C1Page(Page page)
		{
			return page == null ? null : new C1Page(page);
		}

		/// <summary>The page drawn into a new metafile (with the default draw parameters of an export).</summary>
		public Metafile AsMetafile()
		{
			PageDrawParams pdp = new PageDrawParams();
			pdp.Whiten = true;
			return _page.AsMetafile(pdp);
		}
	}

	public sealed partial class Page
	{
		/// <summary>
		/// The page drawn into a metafile of its size, recorded against the screen (libgdiplus records nothing drawn into
		/// a metafile, so it is blank there).
		/// </summary>
		internal Metafile AsMetafile(PageDrawParams pdp)
		{
			using (Bitmap reference = new Bitmap(1, 1))
			using (Graphics referenceGraphics = Graphics.FromImage(reference))
			{
				IntPtr hdc = referenceGraphics.GetHdc();
				Metafile metafile;
				try
				{
					RectangleF frame = new RectangleF(0, 0, _size.Width, _size.Height);
					metafile = new Metafile(hdc, frame, MetafileFrameUnit.Point, pdp.EmfType ?? EmfType.EmfPlusDual);
				}
				finally
				{
					referenceGraphics.ReleaseHdc(hdc);
				}
				using (Graphics g = Graphics.FromImage(metafile))
				{
					g.SmoothingMode = pdp.SmoothingMode;
					if (g.DpiX > 0 && g.DpiY > 0)
						Draw(g);
					else
					{
						// libgdiplus gives a metafile's graphics no resolution, by which Draw scales: there the page goes in
						// as an image of 96 dpi.
						using (Bitmap image = ToBitmap(96))
						{
							g.PageUnit = GraphicsUnit.Point;
							g.DrawImage(image, new RectangleF(0, 0, _size.Width, _size.Height));
						}
					}
				}
				return metafile;
			}
		}
	}

	public static partial class Utils
	{
		/// <summary><paramref name="value"/> rounded to the nearest whole number (halves away from zero).</summary>
		public static int Round(float value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}

		/// <summary><paramref name="value"/> rounded to the nearest whole number (halves away from zero).</summary>
		public static int Round(double value)
		{
			return (int)Math.Round(value, MidpointRounding.AwayFromZero);
		}

		/// <summary>Writes <paramref name="value"/> to <paramref name="stream"/> as four bytes, low byte first.</summary>
		public static void WriteInt(Stream stream, int value)
		{
			stream.Write(BitConverter.IsLittleEndian ? BitConverter.GetBytes(value) : new[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) }, 0, 4);
		}
	}
}
