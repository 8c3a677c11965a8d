using System.Runtime.CompilerServices;

// The WPF document engine (075) uses the core's colour helpers.
[assembly: InternalsVisibleTo("BELVIVAN.Document")]
