using System.Runtime.CompilerServices;

// The design-server tests reach the designers as the host does.
[assembly: InternalsVisibleTo("DesignServer.Tests")]
