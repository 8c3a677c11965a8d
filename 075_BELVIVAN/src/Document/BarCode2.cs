namespace BELVIVAN.Document
{
    /// <summary>
    /// Specifies how barcode image size 
    /// should be calculated during rendering.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BarcodeAlign
    {
        /// <summary>
        /// First place the barcode flush against its
        /// bound's left edge (top edge for vertical
        /// barcodes).
        /// </summary>
        /// <remarks>
        /// Results in all narrow bars being the same size.
        /// This is the recommended setting.
        /// </remarks>
        Near,
        /// <summary>
        /// Place the barcode in the center of its bounds.
        /// </summary>
        Center,
        /// <summary>
        /// Place the barcode flush against its
        /// bound's right edge (bottom edge for vertical
        /// barcodes).
        /// </summary>
        Far
    }

    /// <summary>
    /// Specifies how parameters
    /// work when displaying barcode on a page.
    /// </summary>
    public enum BarcodeSizeMode
    {
        /// <summary>
        /// This mode tends to hold <see cref="DocumentReader.BarCode"/>
        /// parameters through rendering. Moreover, it preserves barcode original size.
        /// </summary>
        Normal,
        /// <summary>
        /// The current height and width 
        /// of the barcode are scaled to match the size 
        /// of the <see cref="DocumentReader.BarCode"/> bounds. 
        /// This mode scales barcode size to fit in the container.
        /// </summary>
        Scale
    }
}
