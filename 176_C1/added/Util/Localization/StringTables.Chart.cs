// StringTables.InitChartTables: the chart's built-in translation tables, called by InitTables and
// C1Localizer and held by no file. The tree carries no translations, so the built-in tables stay
// empty and every lookup falls back to its key (the English text); user tables loaded with
// C1Localizer.LoadLocalizations still apply.
using System.Collections;

namespace C1.Util.Localization
{
	internal partial class StringTables
	{
		internal static void InitChartTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string localearg)
		{
		}
	}
}
