// The ribbon's tests reach its views (the element of an item) to click them where a user would.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Ribbon.Tests")]
[assembly: InternalsVisibleTo("C1.Win.FenleVel")]
