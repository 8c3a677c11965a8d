using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GardeRel")]
[assembly: InternalsVisibleTo("C1.Win.C1Ribbon")]
[assembly: InternalsVisibleTo("C1.Win.Ribbon")]
