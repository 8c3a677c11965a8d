using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("GardeRel")]
