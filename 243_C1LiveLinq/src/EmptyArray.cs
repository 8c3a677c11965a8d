/*
 * Holds one shared zero-length array per element type, for reuse.
 */
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	[DoNotObfuscateType]
	internal static class EmptyArray<T>
	{
		public static readonly T[] Instance = new T[0];
	}
}
