/*
 * Holds a window's bounds as a settable rectangle.
 */
namespace C1.Win.FlexReport.FlexDesigner
{
    public class UiWindowState
    {
        public System.Drawing.Rectangle Bounds { get; set; }
    }
}
