// The viewer's pages and parameter sections import both System.Windows and the document model (BELVIVAN.Document),
// which has a Style of its own; the Style they name is always WPF's.
global using Style = System.Windows.Style;
