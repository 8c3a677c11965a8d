// The design assembly's tests drive the page layout editor's control (internal) as a user would.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("FenleVel.Tests")]
