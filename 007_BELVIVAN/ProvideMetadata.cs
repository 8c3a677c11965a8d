// The typed input design table, loaded by the designer host through this attribute.
[assembly: Microsoft.Windows.Design.Metadata.ProvideMetadata(typeof(BELVIVAN.Input.Design.ProvideAttributeTable))]
