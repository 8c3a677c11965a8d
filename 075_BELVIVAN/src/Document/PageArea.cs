using System.ComponentModel;
using System.IO.Compression;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using System.Windows;

namespace BELVIVAN.Document
{
    /// <summary>
    /// The eight margin cells go clockwise from the left-top corner, numbered 1 to 8; PageBody is 9
    /// and None is 0.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PageArea
    {
        None = 0,
        MarginLeftTop = 1,
        MarginTop = 2,
        MarginRightTop = 3,
        MarginRight = 4,
        MarginRightBottom = 5,
        MarginBottom = 6,
        MarginLeftBottom = 7,
        MarginLeft = 8,
        PageBody = 9,
        // The WPF viewer's (244) names: a point outside the page (None, as C1Page's hit test gives it), and a point on
        // the page whose area is not known (the page holder answers it from the page's size when the page is not loaded).
        Outside = None,
        Page = 10,
    }
}
