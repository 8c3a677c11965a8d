using System.Runtime.CompilerServices;

// The financial and extended charts build on the chart engine (namespace C1.Chart) of this assembly.
[assembly: InternalsVisibleTo("BELVIVAN.Chart.Finance")]
[assembly: InternalsVisibleTo("BELVIVAN.Chart.Extended")]
[assembly: InternalsVisibleTo("BELVIVAN.Document")] // the chart fragment of the WPF document engine (075) draws through the engine
