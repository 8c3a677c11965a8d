[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Blazor.Tests")]
