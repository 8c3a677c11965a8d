/*
 * Declares an internal class with one static hook that takes four hashtables and a locale string.
 */
namespace C1.Util.Localization
{
  using System.Collections;

  internal class StringTables
  {
    internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
    {
    }

  }
}
