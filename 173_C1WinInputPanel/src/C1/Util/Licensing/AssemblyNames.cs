/*
 * Holds the product description and title strings, and hides the class from IntelliSense and
 * property browsers.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    static class AssemblyNames
    {
        public const string Desc = "InputPanel for .NET";
        public const string Title = "C1.Win.InputPanel";
    }
}
