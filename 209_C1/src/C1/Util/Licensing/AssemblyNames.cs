/*
 * Holds the product title and description strings as compile-time constants, hidden from the
 * property grid and editor completion.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Constant assembly names.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    static class AssemblyNames
    {
        public const string Title = "C1.Win.SplitContainer"; 
        public const string Desc  = "SplitContainer for .NET"; 
    }
}
