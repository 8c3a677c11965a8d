/*
 * Empty class used only as the type argument of SR<...> when the text filters look up localized
 * exception messages.
 */
namespace C1.Win.Input.GrapeCity.Resources
{
	[System.Reflection.Obfuscation(Exclude = true)]
	internal class Strings
	{
	}
}
