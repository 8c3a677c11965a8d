// Exchanging two values, in no part, written from its caller: the preview's page map (026's
// src/FenleVel/EmfPageMap.cs) puts the ends of an interval in order with it.
namespace C1.FenleVel
{
	public static partial class Utils
	{
		/// <summary>Exchanges the values of <paramref name="a"/> and <paramref name="b"/>.</summary>
		public static void Swap<T>(ref T a, ref T b)
		{
			T t = a;
			a = b;
			b = t;
		}
	}
}
