/*
 * Hatched GDI brush that stores a hatch style, a foreground color and a background color, and
 * builds its native handle from the style and foreground only. The background is applied at fill
 * time instead. Each fill override switches the device context to a transparent background for
 * Color.Transparent, or sets its background color for any other non-empty color, then calls the
 * base fill and puts back the saved mode or color. Color.Empty leaves the context's current
 * background as it is. Each property setter rebuilds the handle only when the value changes.
 */
using System;
using System.Drawing;
using C1.Framework.Drawing.Gdi.DeviceContexts;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	public sealed class HatchBrush : Brush
	{
		private HatchStyle _hatchStyle;
		private Color _foregroundColor;
		private Color _backgroundColor;

		/// <summary>
		/// With only a style, both colors are Color.Empty: the hatch lines convert to black through
		/// ToWin32, and the gaps follow whatever background the device context already has.
		/// </summary>
		public HatchBrush(HatchStyle style)
			: this(style, Color.Empty, Color.Empty)
		{ }

    public HatchBrush(HatchStyle style, Color foregroundColor)
			: this(style, foregroundColor, Color.Empty)
    { }

		public HatchBrush(HatchStyle style, Color foregroundColor, Color backgroundColor)
		{
			this._hatchStyle = style;
			this._foregroundColor = foregroundColor;
			this._backgroundColor = backgroundColor;
			this.Handle = this.CreateHandle();
		}


		public Color BackgroundColor
		{
			get { return this._backgroundColor; }
			set
			{
				if (this._backgroundColor != value)
				{
					this._backgroundColor = value;
					this.Handle = this.CreateHandle();
				}
			}
		}

    public Color ForegroundColor
		{
			get { return this._foregroundColor; }
			set
			{
				if (this._foregroundColor != value)
				{
					this._foregroundColor = value;
					this.Handle = this.CreateHandle();
				}
			}
		}

		public HatchStyle Style
		{
			get { return this._hatchStyle; }
			set
			{
				// Only values from HORIZONTAL through DIAGONAL_CROSS are accepted; anything else
				// throws ArgumentException before the stored style is touched.
				if (!EnumHelper.IsValid((int)value, (int)(HatchStyle.HORIZONTAL), (int)(HatchStyle.DIAGONAL_CROSS)))
					throw new ArgumentException();
				
				if (this._hatchStyle != value)
				{
					this._hatchStyle = value;
					this.Handle = this.CreateHandle();
				}
			}
		}

		private IntPtr CreateHandle()
		{
			// The hatch lines take the foreground color; ToWin32 keeps only its red, green and
			// blue parts.
			IntPtr handle = UnsafeNativeMethods.CreateHatchBrush((int)this.Style, ColorTranslator.ToWin32(this.ForegroundColor));
			if (handle == IntPtr.Zero)
				throw new SystemErrorException();

			return handle;
		}
		#region IClonedObject Members

		public override object Clone()
		{
			return new HatchBrush(this.Style, this.ForegroundColor, this.BackgroundColor);
		}

		#endregion

		internal override void FillRectangle(DeviceContext deviceContext, Rectangle rectangle)
		{
			Color oldColor = Color.Empty;
			BackgroundMode mode = BackgroundMode.Opaque;
			// Color equality is used here, so only Color.Transparent itself matches. A color built
			// by FromArgb with zero alpha is not equal to it, and is set as an opaque background
			// color instead.
			if (this.BackgroundColor == Color.Transparent)
			{
				mode = deviceContext.SetBackgroundMode(BackgroundMode.Transparent);
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				oldColor = deviceContext.SetBackgroundColor(this.BackgroundColor);
			}
			// The background state must be set before the base fill, since GDI paints the gaps
			// between hatch lines from the device context's current background mode and color.
			base.FillRectangle (deviceContext, rectangle);

			if (this.BackgroundColor == Color.Transparent)
			{
				deviceContext.BackgroundMode = mode;
			}
			// Otherwise the background color read from the device context above is put back.
			else if (this.BackgroundColor != Color.Empty)
			{
				deviceContext.BackgroundColor = oldColor;
			}
		}

		internal override void FillEllipse(DeviceContext deviceContext, Rectangle rectangle)
		{
			// This follows the same save, fill and restore steps as FillRectangle; mode is only
			// written back when the transparent branch set it.
			Color oldColor = Color.Empty;
			BackgroundMode mode = BackgroundMode.Opaque;
			if (this.BackgroundColor == Color.Transparent)
			{
				mode = deviceContext.SetBackgroundMode(BackgroundMode.Transparent);
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				oldColor = deviceContext.SetBackgroundColor(this.BackgroundColor);
			}
			base.FillEllipse (deviceContext, rectangle);

			if (this.BackgroundColor == Color.Transparent)
			{
				deviceContext.BackgroundMode = mode;
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				deviceContext.BackgroundColor = oldColor;
			}
		}

		internal override void FillPie(DeviceContext deviceContext, Rectangle rectangle, float startAngle, float sweepAngle)
		{
			Color oldColor = Color.Empty;
			BackgroundMode mode = BackgroundMode.Opaque;
			if (this.BackgroundColor == Color.Transparent)
			{
				mode = deviceContext.SetBackgroundMode(BackgroundMode.Transparent);
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				oldColor = deviceContext.SetBackgroundColor(this.BackgroundColor);
			}
			// The base pie fill also switches the arc direction and restores it, so the background
			// state set here wraps that whole sequence.
			base.FillPie (deviceContext, rectangle, startAngle, sweepAngle);

			if (this.BackgroundColor == Color.Transparent)
			{
				deviceContext.BackgroundMode = mode;
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				deviceContext.BackgroundColor = oldColor;
			}
		}

		internal override void FillPolygon(DeviceContext deviceContext, Point[] points)
		{
			Color oldColor = Color.Empty;
			BackgroundMode mode = BackgroundMode.Opaque;
			if (this.BackgroundColor == Color.Transparent)
			{
				mode = deviceContext.SetBackgroundMode(BackgroundMode.Transparent);
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				oldColor = deviceContext.SetBackgroundColor(this.BackgroundColor);
			}
			base.FillPolygon (deviceContext, points);

			if (this.BackgroundColor == Color.Transparent)
			{
				deviceContext.BackgroundMode = mode;
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				deviceContext.BackgroundColor = oldColor;
			}
		}

		/// <summary>
		/// Regions get the same background handling; the base call hands the region's handle to the
		/// device context together with this brush's handle.
		/// </summary>
		internal override void FillRegion(DeviceContext deviceContext, Region region)
		{
			Color oldColor = Color.Empty;
			BackgroundMode mode = BackgroundMode.Opaque;
			if (this.BackgroundColor == Color.Transparent)
			{
				mode = deviceContext.SetBackgroundMode(BackgroundMode.Transparent);
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				oldColor = deviceContext.SetBackgroundColor(this.BackgroundColor);
			}
			base.FillRegion (deviceContext, region);

			if (this.BackgroundColor == Color.Transparent)
			{
				deviceContext.BackgroundMode = mode;
			}
			else if (this.BackgroundColor != Color.Empty)
			{
				deviceContext.BackgroundColor = oldColor;
			}
		}
	}
}
