using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Ssrs.Tests")]
