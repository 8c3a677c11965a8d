/// <summary>
/// Holds constant strings: two assembly names, and a short and a longer text for an About entry.
/// </summary>
internal static class AppStatic
{
    #region Constants

    internal const string AssemblyName = "BELVIVAN.Data.Entity.6";
    internal const string DesignAssemblyName = "BELVIVAN.Data.Entity.6.Design.4.0";

    internal const string About = "About";
    internal const string AboutText = "About C1DataSource...";
    #endregion
}
