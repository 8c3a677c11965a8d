using System.Runtime.CompilerServices;

// The WPF viewer's pane (244, BELVIVAN.Viewer) searches pages through the engine's internal found-page ranges and
// highlights, as the WinForms viewer (065) does with 095.
[assembly: InternalsVisibleTo("BELVIVAN.Viewer")]
