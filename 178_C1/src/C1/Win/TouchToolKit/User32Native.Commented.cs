/*
 * Declares User32 SendMessage overloads and plain structs that mirror native rectangle, point and
 * window-info layouts, so managed code can pass window data to a window handle. NativeRect stores
 * edges rather than size, so width and height come from subtraction.
 */
using System;
using System.Resources;
using System.Security;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows;

namespace C1.Win.TouchToolKit
{
    static class User32Native
    {
		public const int WmUser = 0x400;
		public const int WmUserExtended = 0x439;

		#region User32.dll
		#region SendMessage
		/// <summary>
		/// The overloads differ only in how lParam is passed: a struct by reference, so the
		/// receiver can read and fill it in place, or a raw pointer.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern void SendMessage(HandleRef hWnd, int Msg, IntPtr wParam, ref NativeWindowInfo lParam);

		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern void SendMessage(HandleRef hWnd, int Msg, IntPtr wParam, ref System.Drawing.Point lParam);

		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern void SendMessage(HandleRef hWnd, int Msg, IntPtr wParam, IntPtr lParam);
		#endregion
		#endregion

        /// <summary>
        /// Field order Left, Top, Right, Bottom sets the memory layout seen by native code;
        /// reordering changes what the receiver reads.
        /// </summary>
        public struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public NativeRect(int x1, int y1, int x2, int y2)
            {
                Left = x1;
                Top = y1;
                Right = x2;
                Bottom = y2;
            }

			/// <summary>
			/// Rectangle(10, 20, 30, 40) gives Left 10, Top 20, Right 40, Bottom 60.
			/// </summary>
			public NativeRect(Rectangle rectangle)
			{
				Left = rectangle.Left;
				Top = rectangle.Top;
				Right = rectangle.Right;
				Bottom = rectangle.Bottom;
			}

            /// <summary>
            /// Both edges on each axis move together, so width and height stay unchanged.
            /// </summary>
            public void Offset(int dx, int dy)
            {
                Left += dx;
                Right += dx;
                Top += dy;
                Bottom += dy;
            }

			public int GetWidth()
			{
				return Right - Left;
			}

			public int GetHeight()
			{
				return Bottom - Top;
			}

			/// <summary>
			/// Converts a <see cref="NativeRect"/> to <see cref="Rectangle"/>
			/// </summary>
			/// <param name="rect"><see cref="NativeRect"/> to convert.</param>
			/// <returns>Rectangle</returns>
			public static Rectangle ToRectangle(NativeRect rect)
			{
				// NativeRect(10, 20, 40, 60) becomes location (10, 20), width 30, height 40.
				Rectangle rectangle = Rectangle.Empty;
				rectangle.Location = new Point(rect.Left, rect.Top);
				rectangle.Width = rect.GetWidth();
				rectangle.Height = rect.GetHeight();
				return rectangle;
			}
		}

        /// <summary>
        /// Passed by reference as lParam in the first SendMessage overload.
        /// </summary>
        public struct NativeWindowInfo
        {
            public IntPtr Handle;
            public IntPtr ParentHandle;
            public NativeRect ClientRect;
            public NativeRect WindowRect;
            public NativePoint Origin;
        }

        public struct NativePoint
        {
            public int X;
            public int Y;
        }
	}
}
