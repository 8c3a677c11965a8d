/// <summary>
/// Holds internal string constants naming the design-tools assemblies, plus an About label and its
/// text.
/// </summary>
static class AppStatic
{
    internal const string AssemblyName = "BELVIVAN.Data.DesignTools";
    internal const string DesignAssemblyName = "BELVIVAN.Data.DesignTools.DesignTools";
    internal const string About = "About";
    internal const string AboutText = "About C1DataSource...";
}
