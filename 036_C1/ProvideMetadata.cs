// The viewer's FileName editor table, loaded by the designer host through this attribute.
[assembly: Microsoft.Windows.Design.Metadata.ProvideMetadata(typeof(BELVIVAN.PrintDocument.Design.ProvideAttributeTable))]
