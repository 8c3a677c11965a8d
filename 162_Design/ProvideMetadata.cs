// Registers the design assembly's attribute table with the designer.
[assembly: Microsoft.VisualStudio.DesignTools.Extensibility.Metadata.ProvideMetadata(typeof(BELVIVAN.Chart3D.Design.ProvideAttributeTable))]
