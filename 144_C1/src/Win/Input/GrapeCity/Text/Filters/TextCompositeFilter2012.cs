/*
 * Composite filter whose include and exclude parts are TextFilterForUnicode6_0 instances, so their
 * formats may also use the Emoji and IVS symbols.
 */
using C1.Win.Input.GrapeCity.Text.Filters;

namespace C1.Win.Input.GrapeCity.Text.Filters
{
	internal class TextCompositeFilter2012 : TextCompositeFilter
	{
		protected override TextFilterEx CreateSubTextFilter(string format)
		{
			TextFilterEx subFilterEx = new TextFilterForUnicode6_0();
			subFilterEx.Format = format;
			return subFilterEx;
		}
	}
}
