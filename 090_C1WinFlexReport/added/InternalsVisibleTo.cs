using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("FlexReport.Tests")]
