/*
 * P/Invoke bindings for the Windows Magnification API, plus the 3x3 float matrix it takes.
 * MagInitialize and MagUninitialize bracket use of the library; the transform and source calls
 * work on a magnifier window handle in between. Sequential layout keeps the nine fields in
 * declared order, so the struct can be passed by reference to MagSetWindowTransform as one block
 * of floats.
 */
namespace C1.Win.TouchToolKit {
    using System;
    using System.Runtime.InteropServices;

    internal static class Magnification {

        [StructLayout(LayoutKind.Sequential)]
        internal struct Transformation {
            public float m00;
            public float m10;
            public float m20;
            public float m01;
            public float m11;
            public float m21;
            public float m02;
            public float m12;
            public float m22;

            /// <summary>
            /// Builds a uniform scale with no offset: factor 2 sets both diagonal scale entries to
            /// 2 and m22 to 1, doubling width and height.
            /// </summary>
            public Transformation(float magnificationFactor) {
                // A struct constructor must assign every field before it returns; this first
                // zeroes all nine, so only the diagonal entries need setting.
                this = default(Transformation);
                m00 = magnificationFactor;
                m11 = magnificationFactor;
                m22 = 1.0f;
            }
        }

        [DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MagInitialize();

        [DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MagUninitialize();

        [DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MagSetWindowTransform(IntPtr hwnd, ref Transformation pTransform);

        [DllImport("Magnification.dll", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool MagSetWindowSource(IntPtr hwnd, User32.tagRECT rect);
        
    }
}
