// Assembly attributes of C1.Win.Input: the tree view's in-place editors and the multi-select use its internal editor interfaces.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.TreeView")]
[assembly: InternalsVisibleTo("C1.Win.Input.MultiSelect")]
[assembly: InternalsVisibleTo("Input.Tests")]
[assembly: InternalsVisibleTo("C1.Win.Input.Pickers")]
[assembly: InternalsVisibleTo("C1.Win.Calendar")]
