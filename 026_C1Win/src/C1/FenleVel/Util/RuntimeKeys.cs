/*
 * Holds a single internal string constant for use within this assembly.
 */
namespace C1.FenleVel.Util
{
	internal class RuntimeKeys
	{
		internal const string c_C1PrintDocumentMagic = "c1v01xKnEi8asw4ZZxo/Ei8Sbw540wovDtMKYxJ0=";
	}
}
