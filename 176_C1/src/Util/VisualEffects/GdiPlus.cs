/*
 * Computes the outline of a managed GraphicsPath by passing it through the native GDI+ flat API.
 * OutlinePath copies the path's points, types and fill mode into unmanaged memory and builds a
 * native path from them. GDI+ then replaces that native path with its winding-mode outline, and
 * the points, types and fill mode are read back into a new GraphicsPath. GPPOINTF is the
 * sequential two-float layout used to marshal each point in both directions. Each native call
 * returns a status where zero means success; a nonzero status becomes an exception that
 * OutlinePath catches, so callers get null instead of an error.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace C1.Util.VisualEffects
{
    /// <summary>
    /// Class with native support of Gdi+ extensions.
    /// </summary>
    internal class GdiPlus
    {
        #region GPPOINTF

        /// <summary>
        /// Represents a structure of one path point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
            internal class GPPOINTF
        {
            #region Members

            /// <summary>
            /// A value in the <see cref="float"/> format of x-axis coordinate of point.
            /// </summary>
            internal float X;

            /// <summary>
            /// A value in the <see cref="float"/> format of y-axis coordinate of point.
            /// </summary>
            internal float Y;
            #endregion

            #region Constructors

            /// <summary>
            /// Default constructor.
            /// </summary>
            internal GPPOINTF() { }

            /// <summary>
            /// Constructor which initialize structure from a <see cref="PointF"/> value.
            /// </summary>
            /// <param name="pt">A <see cref="PointF"/> structure which represents point.</param>
            internal GPPOINTF(PointF pt)
            {
                this.X = pt.X;
                this.Y = pt.Y;
            }

            /// <summary>
            /// Constructor which initialize structure from a <see cref="Point"/> value.
            /// </summary>
            /// <param name="pt">A <see cref="Point"/> structure which represents point.</param>
            internal GPPOINTF(Point pt)
            {
                this.X = pt.X;
                this.Y = pt.Y;
            }
            #endregion

            #region Methods

            /// <summary>
            /// A method which returns the point held by the structure.
            /// </summary>
            /// <returns>A <see cref="PointF"/> structure.</returns>
            internal PointF ToPoint()
            {
                return new PointF(this.X, this.Y);
            }
            #endregion
        }
        #endregion

        #region PInvoke declarations

        /// <summary>
        /// Each import returns a GDI+ status code; the methods below treat zero as success and
        /// anything else as failure.
        /// </summary>
        [DllImport("gdiplus.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
        private static extern int GdipGetPointCount(
            IntPtr path,
            out Int32 count
        );

        [DllImport("gdiplus.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int GdipGetPathPoints(
        IntPtr path,
        IntPtr points,
        Int32 count
        );

        [DllImport("gdiplus.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int GdipGetPathTypes(
        IntPtr path,
        Byte[] types,
        Int32 count
        );

        [DllImport("gdiplus.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int GdipGetPathFillMode(
        IntPtr path,
        out Int32 fillmode
        );

        /// <summary>
        /// Builds a native path from unmanaged arrays of points and type bytes that both hold count
        /// entries; brushMode receives the managed FillMode cast to int.
        /// </summary>
        [DllImport("gdiplus.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int GdipCreatePath2(
        IntPtr points,
        IntPtr types,
        Int32 count,
        Int32 brushMode,
        out IntPtr path
        );

        /// <summary>
        /// Replaces the path in place with its outline; IntPtr.Zero as the matrix applies no
        /// transform, and flatness bounds how far flattened curves may stray from the true curves.
        /// </summary>
        [DllImport("gdiplus.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int GdipWindingModeOutline(
        IntPtr path,
        IntPtr matrix,
        float flatness
        );

        /// <summary>
        /// Releases a native path handle; each handle returned by PathToNativePath must reach this
        /// call.
        /// </summary>
        [DllImport("gdiplus.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        private static extern int GdipDeletePath(
        IntPtr path
        );

        #endregion PInvoke declarations

        #region Methods

        /// <summary>
        /// Returns a new managed path holding the outline of path, or null if any step fails,
        /// including the conversion to a native path. Only the native copy is outlined, because the
        /// input is only read through its points, types and fill mode. When the outline call fails,
        /// the native path is deleted before the throw so the handle is released.
        /// </summary>
        public static GraphicsPath OutlinePath(GraphicsPath path, float flatness)
        {
            IntPtr nativePath = IntPtr.Zero;
            try
            {
                nativePath = PathToNativePath(path);
                if (GdipWindingModeOutline(nativePath, IntPtr.Zero,
                              flatness) !=
                       0)
                {
                    GdipDeletePath(nativePath);
                    throw new Exception("GdiPlusException");
                }
                // The result is read back before deletion because the managed path is rebuilt from
                // the native path's contents.
                GraphicsPath outlinePath = NativePathToPath(nativePath);
                if (GdipDeletePath(nativePath) != 0)
                    throw new Exception("GdiPlusException");
                return outlinePath;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Overload that uses a fixed flatness of 0.25.
        /// </summary>
        public static GraphicsPath OutlinePath(GraphicsPath path)
        {
            return OutlinePath(path, 0.25f);
        }

        /// <summary>
        /// A method for converting a managed path in
        /// to native path.
        /// </summary>
        /// <param name="path">A managed path.</param>
        /// <returns>A native path.</returns>
        private static IntPtr PathToNativePath(GraphicsPath path)
        {
            PointF[] points = path.PathPoints;
            byte[] types = path.PathTypes;
            FillMode fillMode = path.FillMode;
            IntPtr nativePath = IntPtr.Zero;
            // A GraphicsPath has one type byte per point, so the type count also serves as the
            // point count.
            int cnt = types.Length;
            IntPtr nativePoints = ConvertPointToMemory(points);
            IntPtr nativeTypes = Marshal.AllocHGlobal(cnt);
            Marshal.Copy(types, 0, nativeTypes, cnt);
            // The FillMode cast maps Alternate to 0 and Winding to 1, the values GDI+ expects for
            // its fill modes.
            int status = GdipCreatePath2(nativePoints,
            nativeTypes,
            cnt,
            (int)fillMode,
            out nativePath);
            // Both unmanaged buffers are freed before the status check, so they are released
            // whether or not creation succeeded.
            Marshal.FreeHGlobal(nativePoints);
            Marshal.FreeHGlobal(nativeTypes);
            if (status != 0)
            {
                throw new Exception("GdiPlusException");
            }
            return nativePath;
        }

        /// <summary>
        /// A method to convert a native path into a managed
        /// <see cref="GraphicsPath"/> object.
        /// </summary>
        /// <param name="nativePath">A native path.</param>
        /// <returns>A managed path.</returns>
        private static GraphicsPath NativePathToPath(IntPtr nativePath)
        {
            Int32 cnt = 0;
            int status = GdipGetPointCount(nativePath, out cnt);
            if (status != 0)
            {
                throw new Exception("GdiPlusException");
            }
            // Each point is two sequential floats, so size is 8 bytes; a path of 5 points needs a
            // 40-byte buffer.
            int size = Marshal.SizeOf(typeof(GdiPlus.GPPOINTF));
            IntPtr nativeBuffer = Marshal.AllocHGlobal(cnt * size);
            if (GdipGetPathPoints(nativePath,
            nativeBuffer,
            cnt) != 0)
            {
                Marshal.FreeHGlobal(nativeBuffer);
                throw new Exception("GdiPlusException");
            }
            // Points are copied into managed PointF values first, because the buffer is freed
            // right after.
            PointF[] points = ConvertGPPOINTFArrayF(nativeBuffer, cnt);
            Marshal.FreeHGlobal(nativeBuffer);
            // GdipGetPathTypes fills a managed byte array directly, so the types need no unmanaged
            // buffer.
            byte[] types = new byte[cnt];
            if (GdipGetPathTypes(nativePath, types, cnt) != 0)
            {
                throw new Exception("GdiPlusException");
            }
            Int32 fillmode = 0;
            if (GdipGetPathFillMode(nativePath, out fillmode) != 0)
            {
                throw new Exception("GdiPlusException");
            }
            // Rebuilding from points, types and fill mode keeps the figure starts and closing
            // flags, which are carried in the type bytes.
            GraphicsPath path = new GraphicsPath(points, types, (FillMode)fillmode);
            return path;
        }


        /// <summary>
        /// Reads cnt GPPOINTF structures stored back to back at memory, stepping size bytes each
        /// time; the address is computed as a 64-bit integer so the offset holds on 64-bit
        /// processes. With pos 3 and size 8, the read starts 24 bytes in.
        /// </summary>
        private static PointF[] ConvertGPPOINTFArrayF(IntPtr memory, int cnt)
        {
            if (memory == IntPtr.Zero)
            {
                throw new ArgumentNullException("temporary memory allocation");
            }
            PointF[] array = new PointF[cnt];
            GPPOINTF gpptf = new GPPOINTF();
            int size = Marshal.SizeOf(gpptf.GetType());
            for (int pos = 0; pos < cnt; pos++)
            {
                gpptf = (GPPOINTF)Marshal.PtrToStructure((IntPtr)((Int64)memory +
                    pos * size), gpptf.GetType());
                array[pos] = new PointF(gpptf.X, gpptf.Y);
            }
            return array;
        }

        /// <summary>
        /// Allocates cnt times the structure size in unmanaged memory and writes each point into
        /// its own slot; the caller owns the block and must free it with Marshal.FreeHGlobal, as
        /// PathToNativePath does. The false argument skips destroying old contents of each slot,
        /// which is fresh memory here.
        /// </summary>
        private static IntPtr ConvertPointToMemory(PointF[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            int size = Marshal.SizeOf(new GPPOINTF().GetType());
            int cnt = points.Length;
            IntPtr memory = Marshal.AllocHGlobal(cnt * size);
            for (int i = 0; i < cnt; i++)
            {
                Marshal.StructureToPtr(new GPPOINTF(points[i]), (IntPtr)((Int64)memory +
                    i * size), false);
            }
            return memory;
        }
        #endregion
    }
}
