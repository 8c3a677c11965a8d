using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.C1Themes
{
	[Obfuscation(ApplyToMembers = true, Exclude = true), DoNotObfuscateType]
	internal class ControlThemeVersion
	{
        //these are not editor versions but theme xml file format versions
		public static readonly string Min = "1.1.1 4.5.20141.30";
		/// <summary>
		/// Each string holds two dotted version numbers separated by a space.
		/// </summary>
		public static readonly string Current = "1.1.1 4.5.20141.30";
	}
}
