/*
 * One shared identity transformation per item type, mapping each item to itself, without source
 * info.
 */
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq.LiveViews.Transformation
{
	internal static class IdentityUnaryTransformation<T>
	{
		public static readonly UnaryTransformation<T, T> Instance = 
			new UnaryTransformation<T, T>(IdentityFunction<T>.Function, null);
	}
}
