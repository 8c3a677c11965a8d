using System;
using System.Windows;
using System.Windows.Media.Imaging;
using GrapeCity.Documents.Imaging;
using BELVIVAN.Word.Objects;

namespace BELVIVAN.Word.Canvas
{
	/// <summary>
	/// Picture shape whose rectangle is in twips; four crop amounts record how much of the image
	/// lies outside the cell.
	/// </summary>
	internal class PictureShape : FilledShape
	{
		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape()
			: this(null, (WriteableBitmap)null, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(WriteableBitmap img)
			: this(null, img, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(WriteableBitmap img, int x, int y)
			: this(null, img, x, y, -1, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(WriteableBitmap img, int x, int y, int width, int height)
			: this(null, img, x, y, width, height)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(WriteableBitmap img, Rect rc)
			: this(null, img, (int)rc.X, (int)rc.Y, (int)rc.Width, (int)rc.Height)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(WriteableBitmap img, Size cellSize, ContentAlignment align, ImageScaling scale)
			: this(null, img, 0, 0, -1, -1)
		{
			// get image size
			Size imgSize = GetImageSizeInTwips(img);
			// The cell width is reduced to 85% and rounded before any scaling or alignment, so all
			// later steps use the reduced width. For example, 1000 becomes 850.
			cellSize.Width = (int)(cellSize.Width * 0.85f + 0.5);

			// compute rectangle
			switch (scale)
			{
				// stretch to cell size
				case ImageScaling.Stretch:
					// Stretch ignores the image's aspect ratio and takes the cell size exactly.
					imgSize = cellSize;
					break;

				// scale size
				case ImageScaling.Scale:
					// The smaller of the two ratios keeps the aspect ratio and fits the whole
					// image inside the cell. For example, a 2000x1000 image in an 850x850 cell
					// gives ratio 0.425 and a size of 850x425.
					double ratio = Math.Min(cellSize.Width / imgSize.Width, cellSize.Height / imgSize.Height);
					imgSize.Width *= ratio;
					imgSize.Height *= ratio;
					break;

				// clip later
				case ImageScaling.Clip:
					break;
			}
			// The rectangle starts at the cell origin; the alignment steps below only shift it.
			var rc = new Rect(new Point(0, 0), imgSize);

			// apply vertical alignment
			switch (align)
			{
				// Top alignments are not listed, so the image stays at Y = 0. With Clip, a larger
				// image gives a negative Y here.
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					rc.Y += cellSize.Height - imgSize.Height;
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					rc.Y += (cellSize.Height - imgSize.Height) / 2;
					break;
			}

			// apply horizontal alignment
			switch (align)
			{
				// Left alignments are not listed, so the image stays at X = 0.
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					rc.X += cellSize.Width - imgSize.Width;
					break;

				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					rc.X += (cellSize.Width - imgSize.Width) / 2;
					break;
			}

			// should we clip the image?
			if (scale == ImageScaling.Clip)
			{
				// clip top
				if (rc.Y < 0)
				{
					// Only Clip crops; Stretch and Scale already fit the cell. Each crop amount is
					// the overhang in twips, and the visible rectangle is shrunk to match.
					this.TopClip = (float)(-rc.Y);
					rc.Height += rc.Y;
					rc.Y = 0;
				}

				// clip left
				if (rc.X < 0)
				{
					// Left is handled after top but before right, so the right check below sees X
					// already moved to 0.
					this.LeftClip = (float)(-rc.X);
					rc.Width += rc.X;
					rc.X = 0;
				}

				// clip right
				if (rc.Right > cellSize.Width)
				{
					// The right overhang is measured against the reduced cell width, not the
					// original one.
					this.RightClip = (float)(rc.Right - cellSize.Width);
					rc.Width = cellSize.Width - rc.X;
				}

				// clip bottom
				if (rc.Bottom > cellSize.Height)
				{
					// Bottom runs last, using Y after the top crop. For example, Y = -100 with
					// height 1200 in a 1000-high cell gives TopClip 100, then BottomClip 100.
					this.BottomClip = (float)(rc.Bottom - cellSize.Height);
					rc.Height = cellSize.Height - rc.Y;
				}
			}
			this.Rectangle = rc;
		}
		/// <summary>
		/// Creates an instance of the <see cref="PictureShape"/> class.
		/// </summary>
		/// <param name="container">Containing <see cref="IShapeContainer"/> object.</param>
		/// <param name="img">Image content represented by a <see cref="WriteableBitmap"/>.</param>
		/// <param name="x">Shape location X-coordinate.</param>
		/// <param name="y">Shape location Y-coordinate.</param>
		/// <param name="width">Width of the shape.</param>
		/// <param name="height">Height of the shape.</param>
		public PictureShape(IShapeContainer container, WriteableBitmap img, int x, int y, int width, int height) : this(container, img)
		{
			// A negative width or height means "use the image's own size in twips". Without an
			// image, that dimension falls through to 0.
			if (img != null)
			{
				// must compute our size?
				if (width < 0 || height < 0)
				{
					var size = GetImageSizeInTwips(img);
					if (width < 0) width = (int)size.Width;
					if (height < 0) height = (int)size.Height;
				}
			}

			// no negative size
			if (width < 0) width = 0;
			// Negative sizes that no image could replace become 0, so the rectangle is never given
			// a negative size.
			if (height < 0) height = 0;
			this.Rectangle = new Rect(x, y, width, height);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(GcBitmap bmp)
			: this(null, bmp, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(GcBitmap bmp, int x, int y)
			: this(null, bmp, x, y, -1, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(GcBitmap bmp, int x, int y, int width, int height)
			: this(null, bmp, x, y, width, height)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(GcBitmap bmp, Rect rc)
			: this(null, bmp, (int)rc.X, (int)rc.Y, (int)rc.Width, (int)rc.Height)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PictureShape"/> class.
		/// </summary>
		public PictureShape(GcBitmap bmp, Size cellSize, ContentAlignment align, ImageScaling scale)
			: this(null, bmp, 0, 0, -1, -1)
		{
			// get image size
			Size imgSize = GetImageSizeInTwips(bmp);
			// The cell width is reduced to 85% and rounded, the same as for WriteableBitmap. For
			// example, 1000 becomes 850.
			cellSize.Width = (int)(cellSize.Width * 0.85f + 0.5);

			// compute rectangle
			switch (scale)
			{
				// stretch to cell size
				case ImageScaling.Stretch:
					imgSize = cellSize;
					break;

				// scale size
				case ImageScaling.Scale:
					// The smaller ratio preserves the aspect ratio. For example, a 2000x1000 image
					// in an 850x850 cell gives 850x425.
					double ratio = Math.Min(cellSize.Width / imgSize.Width, cellSize.Height / imgSize.Height);
					imgSize.Width *= ratio;
					imgSize.Height *= ratio;
					break;

				// clip later
				case ImageScaling.Clip:
					break;
			}
			var rc = new Rect(new Point(0, 0), imgSize);

			// apply vertical alignment
			switch (align)
			{
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					// Top alignments are not listed and keep Y = 0.
					rc.Y += cellSize.Height - imgSize.Height;
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					rc.Y += (cellSize.Height - imgSize.Height) / 2;
					break;
			}

			// apply horizontal alignment
			switch (align)
			{
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					// Left alignments are not listed and keep X = 0.
					rc.X += cellSize.Width - imgSize.Width;
					break;

				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					rc.X += (cellSize.Width - imgSize.Width) / 2;
					break;
			}

			// should we clip the image?
			if (scale == ImageScaling.Clip)
			{
				// clip top
				if (rc.Y < 0)
				{
					// Crop amounts are set only for Clip. Top and left are done first, so the
					// right and bottom checks see the shifted origin.
					this.TopClip = (float)(-rc.Y);
					rc.Height += rc.Y;
					rc.Y = 0;
				}

				// clip left
				if (rc.X < 0)
				{
					this.LeftClip = (float)(-rc.X);
					rc.Width += rc.X;
					rc.X = 0;
				}

				// clip right
				if (rc.Right > cellSize.Width)
				{
					this.RightClip = (float)(rc.Right - cellSize.Width);
					rc.Width = cellSize.Width - rc.X;
				}

				// clip bottom
				if (rc.Bottom > cellSize.Height)
				{
					this.BottomClip = (float)(rc.Bottom - cellSize.Height);
					rc.Height = cellSize.Height - rc.Y;
				}
			}
			this.Rectangle = rc;
		}
		/// <summary>
		/// Creates an instance of the <see cref="PictureShape"/> class.
		/// </summary>
		/// <param name="container">Containing <see cref="IShapeContainer"/> object.</param>
		/// <param name="bmp">Image content represented by a <see cref="GcBitmap"/>.</param>
		/// <param name="x">Shape location X-coordinate.</param>
		/// <param name="y">Shape location Y-coordinate.</param>
		/// <param name="width">Width of the shape.</param>
		/// <param name="height">Height of the shape.</param>
		public PictureShape(IShapeContainer container, GcBitmap bmp, int x, int y, int width, int height)
			: this(container, bmp)
		{
			// A negative width or height is replaced from the bitmap's size in twips, but only
			// when a bitmap exists.
			if (bmp != null)
			{
				// must compute our size?
				if (width < 0 || height < 0)
				{
					var size = GetImageSizeInTwips(bmp);
					if (width < 0) width = (int)size.Width;
					if (height < 0) height = (int)size.Height;
				}
			}

			// no negative size
			if (width < 0) width = 0;
			// Any size still negative becomes 0.
			if (height < 0) height = 0;
			this.Rectangle = new Rect(x, y, width, height);
		}
		#endregion Ctors

		#region Internal Ctors
		/// <summary>
		/// Creates an instance of the <see cref="PictureShape"/> class (internal version).
		/// </summary>
		/// <param name="container">Containing <see cref="IShapeContainer"/> object.</param>
		/// <param name="img">Image content represented by a <see cref="WriteableBitmap"/>.</param>
		internal PictureShape(IShapeContainer container, WriteableBitmap img)
			: base(container)
		{
			// Brightness and contrast start at the midpoint of their 0 to 1 range.
			_brightness = 0.5f;
			_contrast = 0.5f;
			// A WriteableBitmap is converted to a GcBitmap, so Image always holds a GcBitmap.
			_img = RtfPicture.GetBitmap(img);
		}

		internal PictureShape(IShapeContainer container, GcBitmap bmp)
			: base(container)
		{
			_brightness = 0.5f;
			_contrast = 0.5f;
			// The GcBitmap is stored as given, without conversion.
			_img = bmp;
		}
		#endregion Internal Ctors

		#region Public methods
		/// <summary>
		/// Gets a boolean value that determines if the image is null.
		/// </summary>
		public bool IsEmpty
		{
			get { return _img == null; }
		}

		GcBitmap _img;

		/// <summary>
		/// Gets or sets the image object for this <see cref="PictureShape"/> object.
		/// </summary>
		public GcBitmap Image
		{
			get { return _img; }
			internal set { _img = value; }
		}

		PictureViewType _view;

		/// <summary>
		/// Gets or sets the view type of the <see cref="PictureShape"/> object.
		/// </summary>
		public PictureViewType ViewType
		{
			get { return _view; }
			set { _view = value; }
		}

		#region Image Control

		/// <summary>
		/// Gets or sets a fixed point representing the brightness for the image, with a value in the range 0f-1f.
		/// </summary>
		private float _brightness;
		/// <summary>
		/// Gets or sets a fixed point representing the brightness for the image, with a value in the range 0f-1f.
		/// </summary>
		public float Brightness
		{
			get
			{
				return _brightness;
			}
			set
			{
				// The value is clamped to the range 0 to 1. For example, 1.3 becomes 1 and -0.2
				// becomes 0.
				_brightness = Math.Max(0f, Math.Min(1f, value));
			}
		}

		/// <summary>
		/// Gets or sets a fixed point representing the contrast for the image, with a value in the range 0f-1f.
		/// </summary>
		private float _contrast;
		/// <summary>
		/// Gets or sets a fixed point representing the contrast for the image, with a value in the range 0f-1f.
		/// </summary>
		public float Contrast
		{
			get
			{
				return _contrast;
			}
			set
			{
				// The value is clamped to the range 0 to 1, the same as Brightness.
				_contrast = Math.Max(0f, Math.Min(1f, value));
			}
		}
		#endregion Image Control

		#region Clipping Control

		private float _leftClip;
		/// <summary>
		/// Gets or sets the amount this <see cref="PictureShape"/> object is cropped on the left.
		/// </summary>
		public float LeftClip
		{
			get
			{
				return _leftClip;
			}
			set
			{
				// The crop amount is stored unchecked, in the same twip units the cell-fitting
				// constructor uses.
				_leftClip = value;
			}
		}

		private float _rightClip;
		/// <summary>
		/// Gets or sets the amount this <see cref="PictureShape"/> object is cropped on the right.
		/// </summary>
		public float RightClip
		{
			get
			{
				return this._rightClip;
			}
			set
			{
				this._rightClip = value;
			}
		}

		private float _topClip;
		/// <summary>
		/// Gets or sets the amount this <see cref="PictureShape"/> object is cropped on the top.
		/// </summary>
		public float TopClip
		{
			get
			{
				return this._topClip;
			}
			set
			{
				this._topClip = value;
			}
		}

		private float _bottomClip;
		/// <summary>
		/// Gets or sets the amount this <see cref="PictureShape"/> object is cropped on the bottom.
		/// </summary>
		public float BottomClip
		{
			get
			{
				return this._bottomClip;
			}
			set
			{
				this._bottomClip = value;
			}
		}
		#endregion Clipping Control

		#region File Name
		string _fileName;

		/// <summary>
		/// Gets or sets the file name for the <see cref="PictureShape"/> object.
		/// </summary>
		public string FileName
		{
			get
			{
				// A null file name is reported as an empty string, so callers never get null.
				if (_fileName == null)
					return string.Empty;
				return _fileName;
			}
			set
			{
				_fileName = value;
			}
		}
		#endregion File Name

		#endregion Public methods

		#region Internal
		internal override ShapeType ShapeType
		{
			get { return ShapeType.PictureFrame; }
		}

		internal override AnchorType AnchorType
		{
			get { return AnchorType.Picture; }
		}

		/// <summary>
		/// WriteableBitmap size is always converted at 96 DPI. At 1440 twips per inch, each pixel
		/// becomes 15 twips, so 100 pixels become 1500 twips.
		/// </summary>
		internal static System.Windows.Size GetImageSizeInTwips(WriteableBitmap img)
		{
			/////////////////////////////////////////////////////////////
			// use the default DPI
			const double dpiX = 96;
			const double dpiY = 96;

			/////////////////////////////////////////////////////////////
			// get size in twips
			const double twipsPerInch = 1440;
			int cx = (int)Math.Round(img.Width * twipsPerInch / dpiX);
			int cy = (int)Math.Round(img.Height * twipsPerInch / dpiY);
			return new System.Windows.Size(cx, cy);
		}
		/// <summary>
		/// The bitmap's own DPI is used when it is set.
		/// </summary>
		internal static System.Windows.Size GetImageSizeInTwips(GcBitmap bmp)
		{
			/////////////////////////////////////////////////////////////
			// get DPI
			float dpiX = bmp.DpiX;
			float dpiY = bmp.DpiY;
			// A DPI of 0 falls back to 96, which avoids dividing by zero.
			if (dpiX == 0) dpiX = 96;
			if (dpiY == 0) dpiY = 96;

			/////////////////////////////////////////////////////////////
			// get size in twips
			const int twipsPerInch = 1440;
			// For example, 300 pixels at 150 DPI give 300 * 1440 / 150 = 2880 twips. The result is
			// rounded to a whole twip.
			int cx = (int)Math.Round((double)(bmp.PixelWidth * twipsPerInch / dpiX));
			int cy = (int)Math.Round((double)(bmp.PixelHeight * twipsPerInch / dpiY));
			return new System.Windows.Size(cx, cy);
		}
		#endregion Internal
	}
}
