namespace BELVIVAN.ReportViewer.Design
{
    /// <summary>
    /// Full attribution table provider for the report viewer and plugins, suitable for Visual Studio or Expression.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Registers the viewer itself through Main and its toolbar through Part.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Main("C1ReportViewer");
            Part("C1ReportViewerToolbar");
        }
    }
}
