/*
 * Brush whose native handle comes from a LOGBRUSH of style BS_NULL, so filling with it paints
 * nothing; Clone creates a fresh handle rather than sharing this one.
 */
using System;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
  public sealed class HollowBrush : Brush
  {
    public HollowBrush()
    {
      this.Handle = this.CreateHandle();
    }

    private IntPtr CreateHandle()
    {
				NativeMethods.LOGBRUSH logicalBrush = new NativeMethods.LOGBRUSH();
				logicalBrush.Style = BrushStyle.BS_NULL;
				IntPtr handle = UnsafeNativeMethods.CreateBrushIndirect(ref logicalBrush);
      if (handle == IntPtr.Zero)
        throw new SystemErrorException();

      return handle;
    }
		#region IClonedObject Members

    public override object Clone()
    {
			return new HollowBrush();
    }

		#endregion
	}
}
