/*
 * Fills the localization string tables for the given locale by passing all four hashtables
 * unchanged to the chart table initializer.
 */
using System.Collections;
namespace C1.Util.Localization
{
	internal partial class StringTables
	{
        internal static bool IsWebChart { get; set; }

		internal static void InitTables(Hashtable _htDesc, Hashtable _htCat, Hashtable _htGetStr, Hashtable _htForms, string localearg)
		{
            InitChartTables(_htDesc, _htCat, _htGetStr, _htForms, localearg);
		}
	}
}
