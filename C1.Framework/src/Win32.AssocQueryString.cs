// Win32 members the print library's own exporter base (217's src/FenleVel/Export/Exporter.cs) calls: the file
// association query with the flags and string kind as the shell declares them (unsigned).
using System.Text;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>Reads a file association's string (S_FALSE (1) with the length when pszOut is null).</summary>
        internal static int AssocQueryString(uint flags, uint str, string pszAssoc, string pszExtra, StringBuilder pszOut, ref uint pcchOut)
        {
            return AssocQueryString((int)flags, (int)str, pszAssoc, pszExtra, pszOut, ref pcchOut);
        }
    }
}
