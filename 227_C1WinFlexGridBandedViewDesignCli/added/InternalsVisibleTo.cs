using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DesignServer.Tests")]
