using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BlazorChart.Tests")]
