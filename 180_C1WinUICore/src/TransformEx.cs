/*
 * Lets a GeneralTransform map a point through a Transform call that forwards to TransformPoint.
 */
using Windows.Foundation;

namespace C1.WinUI.Core
{
    internal static class TransformEx
    {
        public static Point Transform(this Microsoft.UI.Xaml.Media.GeneralTransform transform, Point point)
        {
            return transform.TransformPoint(point);
        }
    }
}
