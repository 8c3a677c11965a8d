using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LiveLinq.Tests")]
