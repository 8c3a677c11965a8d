/*
 * Supplies design-time caption strings: each getter passes StringsManager.GetString its own getter
 * method, taken from MethodBase.GetCurrentMethod, plus an English default text, and returns
 * whatever that call yields.
 */
using System.Reflection;
using System.Text;
using C1.Win.Localization;
using SmartAssembly.Attributes;


namespace C1.Win.C1Document.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	static class DesignStrings
	{
		public static string AboutFmt
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}");
			}
		}

		public static string MoreViewersExist
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Note: more viewers are available...");
			}
		}

		public static string ViewersForDocumentCaption
		{
			get
			{
				return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Viewers for this document");
			}
		}
	}
}
