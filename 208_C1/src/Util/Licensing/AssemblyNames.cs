/*
 * Constant title and description strings, hidden by its attributes from the property grid and
 * editor completion.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.Schedule";
        public const string Desc = "Schedule and Calendar for .NET";
    }
}
