/*
 * Declares a shared static string-keyed table of AfmInfo objects and a per-instance font name.
 */
using System.Collections.Generic;

namespace C1.Pdf.Reader.Font
{
	internal partial class AfmInfo
	{
		private static Dictionary<string, AfmInfo> s_Infos;
		private string _fontName;
	}
}
