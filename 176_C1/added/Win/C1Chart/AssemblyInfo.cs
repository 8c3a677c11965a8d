// Friend assemblies: the 3D chart builds on this assembly's chart base; the tests reach the internal rules.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.C1Chart3D")]
[assembly: InternalsVisibleTo("C1Chart.Tests")]
