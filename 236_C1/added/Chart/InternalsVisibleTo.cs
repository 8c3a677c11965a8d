// The designer's tests look at the field designer the designer gives a field (FieldBaseDesigner is internal).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FlexDesigner.Tests")]
