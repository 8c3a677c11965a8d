using System.Runtime.CompilerServices;

// The FlexViewer (065) finds text with the document's found-page ranges (C1FoundPageRange); its tests show the pane a
// source made in code (a C1DocumentSource, whose generation members are internal).
[assembly: InternalsVisibleTo("C1.Win.FlexViewer")]
[assembly: InternalsVisibleTo("FlexViewer.Tests")]
