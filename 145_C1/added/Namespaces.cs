// Namespaces that files of the drawn view name in `using` lines (DataFilterView.cs,
// Styles/DataFilterCaptionStyle.cs, Styles/DataFilterHeaderStyle.cs) and that hold no type the part uses;
// no part declares them.
namespace C1.DataFilter.Helpers
{
}

namespace C1.Win.DataFilter.Design.TypeConverters
{
}
