// The design server names its strings as namespace C1.Win.DataFilter.Localization.Strings, class DesignStrings;
// the runtime (145) holds them as the nested class Strings.DesignStrings. This class hands on to that one, so
// both read the same localizable entries.
extern alias runtime;

using RuntimeStrings = runtime::C1.Win.DataFilter.Localization.Strings.DesignStrings;

namespace C1.Win.DataFilter.Localization.Strings
{
    internal static class DesignStrings
    {
        public static string EditFilters => RuntimeStrings.EditFilters;
        public static string GenerateFilters => RuntimeStrings.GenerateFilters;
        public static string GenerateFiltersQueryText => RuntimeStrings.GenerateFiltersQueryText;
        public static string GenerateFiltersHasNoDataSource => RuntimeStrings.GenerateFiltersHasNoDataSource;
        public static string RemoveFilters => RuntimeStrings.RemoveFilters;
        public static string RemoveFiltersQueryText => RuntimeStrings.RemoveFiltersQueryText;
        public static string NewFilterHeaderText => RuntimeStrings.NewFilterHeaderText;
    }
}
