using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WpfRuntime.Tests")]
