namespace BELVIVAN.Viewer
{
    /// <summary>
    /// The Direct2D wrapper's members in the form this edition calls them: the stand-in in stubs/C1.Util.DX answers
    /// the WinForms edition's geometry (RectF.ToRect gives C1.Win.Interop.Rect), this edition's wrapper WPF's. The
    /// build step reads the page holder's "clipRect.ToRect()" as the member below.
    /// </summary>
    internal static class Direct2DGeometry
    {
        /// <summary>The rectangle as a WPF rectangle.</summary>
        public static System.Windows.Rect ToRect(C1.Util.DX.RectF rect)
        {
            return new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }
    }
}
