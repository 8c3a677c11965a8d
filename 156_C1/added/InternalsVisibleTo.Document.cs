using System.Runtime.CompilerServices;

// The document engine (095) draws its barcodes with the encoders of this assembly.
[assembly: InternalsVisibleTo("C1.Win.Document")]
// The WPF document engine (075) draws its barcodes with this assembly's BarEngine.
[assembly: InternalsVisibleTo("BELVIVAN.Document")]
