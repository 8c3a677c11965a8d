using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BELVIVAN.Data.Entity.6.Design.4.0")]
[assembly: InternalsVisibleTo("C1Data.Tests")]
