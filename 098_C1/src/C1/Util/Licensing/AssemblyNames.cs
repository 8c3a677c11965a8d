namespace C1.Util.Licensing
{
    /// <summary>
    /// A container class holding string constants used for various
    /// purposes in the assemblies in the distribution framework.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.Map";
        public const string Desc = "Map for .NET";
    }
}
