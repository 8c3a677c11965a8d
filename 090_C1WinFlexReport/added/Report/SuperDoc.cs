// The older document engine's unit constants the report's image sizing (Utils.cs) reads: twips per inch.
namespace C1.Win.FlexReport
{
	internal static class SuperDoc
	{
		public const double TwipsPerInch = C1.Win.Document.Unit.TwipsPerInch;
	}
}
