/*
 * Concrete drawing device that only builds the base rotation transform.
 */
using System.Windows;

namespace C1.BarCode
{
	internal sealed class EmptyDrawingDevice : DrawingDeviceBase
    {
		public EmptyDrawingDevice(BarCodeDirection direction, Rect bounds)
			: base(direction, bounds)		
        {
        }
	}
}
