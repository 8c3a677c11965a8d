/*
 * Entry points for filling four localized string tables keyed by locale; the shorter overload
 * forwards the name of the current culture.
 */
using System.Collections;
using System.Globalization;
using System.Resources;

namespace C1.Util.Localization
{
	internal class StringTables
	{
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
		{
			InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
		}
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
		}
	}
}
