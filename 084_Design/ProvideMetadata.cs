// Registers the design assembly's attribute table with the designer.
[assembly: Microsoft.Windows.Design.Metadata.ProvideMetadata(typeof(C1.Data.Design.RegisterDesigners))]
