// The grid's Language property type (XmlLocalizer maps each to a culture); no part of this assembly holds it.
namespace C1.Win.TrueDBGrid.Util.Localization
{
	/// <summary>The language of the grid's built-in texts.</summary>
	public enum Language
	{
		Default = 0, Arabic = 1, Czech = 2, Danish = 3, Dutch = 4, English = 5, Finnish = 6, French = 7,
		German = 8, Greek = 9, Hebrew = 10, Italian = 11, Japanese = 12, Norwegian = 13, Polish = 14,
		Portuguese = 15, Russian = 16, Slovak = 17, Spanish = 18, Swedish = 19, Chinese = 20, Turkish = 21
	}
}
