using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("FenleVelExample")]
[assembly: InternalsVisibleTo("FenleVel.Tests")]
