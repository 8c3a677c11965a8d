/*
 * Entry point that C1Localizer calls with its four new tables and the culture name.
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
