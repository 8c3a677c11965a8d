using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DesignServer.Tests")]
[assembly: InternalsVisibleTo("C1.Win.FlexGrid.BandedView.Design.Client")]
