using System.Runtime.CompilerServices;

// The WPF report engine (037, BELVIVAN.Report) derives its report from C1DocumentSource and implements its internal
// generation members (IExecutionContext), and draws through the engine's internal graphics holder, rich text, property
// tables, barcode alignment, Utils and Strings, as the WinForms report (090) does with 095.
[assembly: InternalsVisibleTo("BELVIVAN.Report")]
