#if !AVALONIA
using System;
using System.Windows;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	internal static class IntPtrConverter
	{
		public static int ToInt32Safe(global::System.IntPtr i)
		{
			// Cast directly to an Int32 may throw exception.
			if (IntPtr.Size == 4)
			{
				try
				{
					return i.ToInt32();
				}
				catch (Exception)
				{
					// Undefined. Return IntPtr.ToInt64() instead.
					return (int)i.ToInt64();
				}
			}
			else
			{
				try
				{
					return (int)i.ToInt64();
				}
				catch (Exception)
				{
					// Undefined. Return IntPtr.ToInt32() instead.
					return i.ToInt32();
				}
			}
		}
	}
}
#endif
