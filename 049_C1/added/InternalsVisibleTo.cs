[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FlexGrid.Tests")]
