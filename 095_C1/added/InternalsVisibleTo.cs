using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Document.Tests")]
