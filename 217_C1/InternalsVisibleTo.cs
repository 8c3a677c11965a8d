using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("FenleVelExample")]
[assembly: InternalsVisibleTo("FenleVel.Tests")]
[assembly: InternalsVisibleTo("C1.Win.FenleVel")]
[assembly: InternalsVisibleTo("C1.FenleVel.Design")]
