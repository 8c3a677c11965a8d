/// <summary>
/// Holds shared constant strings: assembly names and the label and text for the designer's About
/// menu item.
/// </summary>
internal static class AppStatic
{
    internal const string AssemblyName = "BELVIVAN.Data.Entity.4";
    internal const string DesignAssemblyName = "BELVIVAN.Data.Entity.4.Design.4.0";

    internal const string About = "About";
    internal const string AboutText = "About C1DataSource...";        
}
