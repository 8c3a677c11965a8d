// XpsUtil (in no part), written from its caller: the XPS writer of src/FenleVel/Export/Xps (XpsDoc), which writes a
// fixed page's width and height through it. XPS markup takes its numbers in the invariant culture.
using System.Globalization;

namespace C1.FenleVel.Export.Xps
{
	internal static class XpsUtil
	{
		/// <summary>A number as XPS markup writes it: invariant culture, round-trip precision.</summary>
		internal static string NumberToString(double n)
		{
			return n.ToString("R", CultureInfo.InvariantCulture);
		}
	}
}
