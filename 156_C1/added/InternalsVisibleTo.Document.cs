using System.Runtime.CompilerServices;

// The document engine (095) draws its barcodes with the encoders of this assembly.
[assembly: InternalsVisibleTo("C1.Win.Document")]
