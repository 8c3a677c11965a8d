/*
 * Holds the assembly title and description strings, hidden from the designer's property grid and
 * editor completion.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	static class AssemblyNames
	{
		public const string Title = "C1.Win.RulesManager";
		public const string Desc = "RulesManager for .NET";
	}
}
