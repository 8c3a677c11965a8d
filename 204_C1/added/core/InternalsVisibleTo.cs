using System.Runtime.CompilerServices;

// The grid's design server (086) reads the grid's design-time texts (DesignStrings).
[assembly: InternalsVisibleTo("C1.Win.TrueDBGrid.Design.Server")]
[assembly: InternalsVisibleTo("TrueDBGrid.Tests")]
[assembly: InternalsVisibleTo("TrueDBGridExample")]
