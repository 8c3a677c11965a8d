// Written for the build: the Blazor tests reach the tree's item building (internal), which runs without the
// licensed C1TreeView.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Blazor.Tests")]
