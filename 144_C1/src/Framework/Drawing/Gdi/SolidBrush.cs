/*
 * Solid GDI brush that defaults to black and rebuilds its native handle whenever Color changes to
 * a different value; Clone makes a new brush of the same color.
 */
using System;
using System.Drawing;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	public sealed class SolidBrush : Brush
	{
		private Color _color;

		public SolidBrush()
			: this(Color.Black)
		{}

		public SolidBrush(Color color)
		{
			this._color = color;
			this.Handle = this.CreateHandle();
		}

		public Color Color
		{
			get { return this._color; }
			set
			{
				if (this._color != value)
				{
					this._color = value;
					this.Handle = this.CreateHandle();
				}
			}
		}
		#region IClonedObject Members

		public override object Clone()
		{
			return new SolidBrush(this.Color);
		}

		#endregion

		private IntPtr CreateHandle()
		{
			IntPtr handle;
			// Transparent or Empty produce a BS_NULL brush that paints nothing. Any other color
			// has its alpha dropped by ToWin32 and becomes an opaque solid brush. Only the named
			// Transparent compares equal, so a FromArgb color with zero alpha still gets a solid
			// brush.
			if (this.Color == Color.Transparent || this.Color == Color.Empty)
			{
				NativeMethods.LOGBRUSH logicalBrush = new NativeMethods.LOGBRUSH();
				logicalBrush.Style = BrushStyle.BS_NULL;
				handle = UnsafeNativeMethods.CreateBrushIndirect(ref logicalBrush);
			}
			else
			{
				handle = UnsafeNativeMethods.CreateSolidBrush(ColorTranslator.ToWin32(this.Color));
			}
			if (handle == IntPtr.Zero)
				throw new SystemErrorException();

			return handle;
		}
	}
}
