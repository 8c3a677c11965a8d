namespace BELVIVAN.PdfViewer.Design
{
    /// <summary>
    /// Register custom metadata by adding us to AttributeTable.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Registers metadata for the main viewer control first, then its toolbar as a part;
            // both pass null.
            Main("C1PdfViewer", null);
            Part("C1PdfViewerToolbar", null);
        }
    }
}
