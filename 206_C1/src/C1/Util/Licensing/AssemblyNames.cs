namespace C1.Util.Licensing
{
    using System.ComponentModel;

    /// <summary>
    /// Assembly titles and descriptions.
    /// </summary>
    [Browsable(false),
    EditorBrowsable(EditorBrowsableState.Never)]
    internal static class AssemblyNames
    {
        /// <summary>
        /// Title of the assembly.
        /// </summary>
        public const string Title = "C1.Win.Accordion";
        /// <summary>
        /// Description of the assembly.
        /// </summary>
        public const string Desc = "Accordion for .NET6";
    }
}
