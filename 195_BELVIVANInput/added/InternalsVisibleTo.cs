using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WpfRuntime.Tests")]
[assembly: InternalsVisibleTo("BELVIVAN.ColorPicker")]
[assembly: InternalsVisibleTo("BELVIVAN.Viewer")]
