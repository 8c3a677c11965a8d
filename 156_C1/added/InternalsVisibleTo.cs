using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WpfRuntime.Tests")]
[assembly: InternalsVisibleTo("BarCodeExample")]
[assembly: InternalsVisibleTo("BELVIVAN.Report")]
