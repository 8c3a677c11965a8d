using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ExpressionEditor.Tests")]
[assembly: InternalsVisibleTo("ExpressionEditor.Example")]
