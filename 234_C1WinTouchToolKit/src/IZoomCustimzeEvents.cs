/*
 * Callbacks that let an implementer adjust a control's font and bounds during zooming.
 */
namespace C1.Win.TouchToolKit {
    using System.Drawing.Imaging;

    internal interface IZoomCustimzeEvents {
        void OnControlFontZooming(ControlFontZoomingEventArgs e);

        void OnControlBoundsZooming(ControlBoundsZoomingEventArgs e);
    }
}
