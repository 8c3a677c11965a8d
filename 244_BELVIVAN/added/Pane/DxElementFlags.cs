namespace BELVIVAN.DxToolkit
{
    /// <summary>
    /// The element state bits by the names the viewer's thumbnails test them with (another edition of the toolkit
    /// names its flags; this one has DxElement's FLAG_ constants). The WinForms edition's thumbnail (065's
    /// ThumbViewer.cs) tests the same two bits as 0x280000: hot (set on the hot element and up its tree) and pressed
    /// (the thumbnail sets it on itself while the mouse or a touch holds it).
    /// </summary>
    internal static class DxElementFlags
    {
        internal const uint _Hot = DxElement.FLAG_IsHot;
        internal const uint _TreePressed = DxElement.FLAG_Pressed;
    }
}
