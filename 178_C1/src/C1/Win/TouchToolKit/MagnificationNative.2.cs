using System;
using System.Runtime.InteropServices;

namespace C1.Win.TouchToolKit
{
#if !AVALONIA
	internal static class MagnificationNative
	{
		[DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
		internal static extern bool MagInitialize();

		[DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
		internal static extern bool MagUninitialize();

		[DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
		internal static extern bool MagSetWindowTransform(IntPtr hwnd, ref MagTransform pTransform);

		[DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
		internal static extern bool MagSetWindowSource(IntPtr hwnd, NativeMethods.NativeRect pRect);

		#region Types
		internal struct MagTransform
		{
			#region Constructors
			public MagTransform(float value)
			{
				this = new MagTransform();
				M11 = value;
				M22 = value;
				M33 = 1.0f;
			}
			#endregion

			#region Data members
			public float M11;
			public float M12;
			public float M13;
			public float M21;
			public float M22;
			public float M23;
			public float M31;
			public float M32;
			public float M33;
			#endregion
		}
		#endregion
	}
#endif
}
