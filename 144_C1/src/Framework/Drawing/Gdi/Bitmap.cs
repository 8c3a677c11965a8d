/*
 * Wraps a native GDI bitmap handle along with its width, height, plane count and bits per pixel.
 * The constructors record these when they create the handle with CreateBitmap or
 * CreateCompatibleBitmap, or read them back from a handle taken from a GDI+ bitmap. A creating
 * constructor throws SystemErrorException when the native call returns a zero handle. GetData
 * reads the pixel bytes back with GetBitmapBits, and Clone feeds those bytes into a new handle of
 * the same size and format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	public sealed class Bitmap : GdiObject
	{
		private int _width;
		private int _height;
		private int _planes;
		private BitsPerPixel _bitsPerPixel;

		public Bitmap(int width, int height)
			: this(width, height, BitsPerPixel.Bits1Monochrome)
		{}

		public Bitmap(int width, int height, BitsPerPixel bitsPerPixel)
			: this(width, height, 1, bitsPerPixel, null)
		{}

		public Bitmap(int width, int height, int planes, BitsPerPixel bitsPerPixel, byte[] data)
		{
			IntPtr handle = UnsafeNativeMethods.CreateBitmap(width, height, planes, (int)bitsPerPixel, data);
			if (handle == IntPtr.Zero)
				throw new SystemErrorException();
	
			this.Handle = handle;
			this._width = width;
			this._height = height;
			this._planes = planes;
			this._bitsPerPixel = bitsPerPixel;
		}

		public Bitmap(Graphics graphics, int width, int height)
		{
			IntPtr handle = UnsafeNativeMethods.CreateCompatibleBitmap(graphics.DeviceContext.Handle, width, height);
			if (handle == IntPtr.Zero)
				throw new SystemErrorException();
	
			this.Handle = handle;
			this._width = width;
			this._height = height;
			this._planes = 1;
			this._bitsPerPixel = (BitsPerPixel)UnsafeNativeMethods.GetDeviceCaps(graphics.DeviceContext.Handle, (int)DeviceCaps.BITSPIXEL);
		}

		/// <summary>
		/// Handle must be set before GetObject, because that call reads the BITMAP header from
		/// this.Handle.
		/// </summary>
		private Bitmap(IntPtr bitmapHandle)
		{
			this.Handle		= bitmapHandle;

			// get information
			NativeMethods.BITMAP bmp = new NativeMethods.BITMAP();
			UnsafeNativeMethods.GetObject(this.Handle, Marshal.SizeOf(typeof(NativeMethods.BITMAP)), ref bmp);

			this._width   = bmp.bmWidth;
			this._height  = bmp.bmHeight;
			this._planes  = 1;
			// Bits per pixel are derived from the row stride: a bitmap 10 pixels wide with
			// bmWidthBytes 40 gives 40 * 8 / 10 = 32. Planes are fixed at 1 rather than read from
			// the header.
			this._bitsPerPixel = (BitsPerPixel)(bmp.bmWidthBytes * 8 / bmp.bmWidth);
		}

		public Bitmap(System.Drawing.Bitmap gdiplusBitmap)
			: this(gdiplusBitmap.GetHbitmap())
		{ }

		public Bitmap(System.Drawing.Bitmap gdiplusBitmap, Color backgroundColor)
			: this(gdiplusBitmap.GetHbitmap(backgroundColor))
		{ }

		public Size Size
		{
			get { return new Size(this._width, this._height); }
		}

		public int Height
		{
			get { return this._height; }
		}

		public int Width
		{
			get { return this._width; }
		}

		public int Planes
		{
			get { return this._planes; }
		}

		public byte[] GetData()
		{
			// Example at width 10, 1 bit per pixel and height 5: (10 + 8) / 8 = 2 bytes per row,
			// which is already even, so 2 * 5 = 10 bytes are requested. Math.Abs lets a negative
			// height size the buffer too.
			int widthBytes = (this._width * (int)this._bitsPerPixel + 8) / 8; // number of bytes in one scanline
			int numBytes = (widthBytes + widthBytes % 2) * Math.Abs(this._height); // bitmap bits scanlines must be WORD aligned

			byte[] data = new byte[numBytes];
			UnsafeNativeMethods.GetBitmapBits(this.Handle, numBytes, data);
			return data;
		}

		public BitsPerPixel BitsPerPixel
		{
			get { return this._bitsPerPixel; }
		}

		public override object Clone()
		{
			return new Bitmap(this._width, this._height, this._planes, this._bitsPerPixel, this.GetData());
		}

		public static System.Drawing.Bitmap ToGdiplusBitmap(Bitmap bitmap)
		{
			return System.Drawing.Image.FromHbitmap(bitmap.Handle);
		}

	}
}
