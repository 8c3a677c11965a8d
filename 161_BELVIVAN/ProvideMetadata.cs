// The viewer's context-menu table, loaded by the designer host through this attribute.
[assembly: Microsoft.Windows.Design.Metadata.ProvideMetadata(typeof(BELVIVAN.PrintDocument.VisualStudio.Design.ProvideAttributeTable))]
