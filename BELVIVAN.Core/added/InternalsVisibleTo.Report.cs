// Part 037 (BELVIVAN.Report, the WPF report engine) uses the core's internal helpers (ColorEx, ...).
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("BELVIVAN.Report")]
