namespace BELVIVAN.Word
{
    /// <summary>
    /// Where a table or cell places its content: vertically at the top, middle or bottom and horizontally at the
    /// left, centre or right (the WPF edition's; the WinForms edition uses GDI+'s enumeration, with the same values).
    /// </summary>
    internal enum ContentAlignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024,
    }
}
