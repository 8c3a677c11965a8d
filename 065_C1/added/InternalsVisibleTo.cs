using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("FlexViewer.Tests")]
