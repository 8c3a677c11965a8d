using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LiveLinq.Tests")]
[assembly: InternalsVisibleTo("BELVIVAN.Data.Entity.6")]
[assembly: InternalsVisibleTo("BELVIVAN.Data.Entity.6.Design.4.0")]
