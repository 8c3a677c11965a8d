/*
 * Draws Windows visual-style parts for one control through UxTheme. The static constructor runs
 * TestState once, and Available reports its result until TestState is called again. Instances keep
 * the control, whose size gives DrawItem's default clip. They also keep _hdc, the device context
 * that DrawItem passes to DrawThemeBackground; it starts as IntPtr.Zero, so it must hold a valid
 * handle before drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security;
using System.Runtime.InteropServices;
using System.Resources;

namespace C1.Win.XpThemes
{
	[SuppressUnmanagedCodeSecurity]
	internal partial class C1XpTheme : IDisposable
	{
		#region Static

		private static bool _avail;

		public static bool Available
		{
			get
			{
				return _avail;
			}
		}
		
		public static void TestState()
		{
			// themes only availble on xp or higher
			if (Environment.OSVersion.Version <= new Version(5, 1))
			{
				// Version(5, 1) leaves the build undefined, so XP's 5.1.2600 compares greater and
				// passes the check above, while 5.0 and earlier land here.
				_avail = false;
				return;
			}

			// theme must be enabled and active for the app, not only for OS,
			// so we check as follows (2 = allow themed controls):
			if (IsThemeActive() && IsAppThemed() &&
				(GetThemeAppProperties() & 2) > 0)
			{
				// Reached only when all three tests pass; the && chain stops at the first false
				// test, so later UxTheme calls are skipped once one fails.
				_avail = true;
			}
			else
			{
				_avail = false;
			}
		}

		#region -- extern

		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		private static extern bool IsThemeActive();
		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		private static extern bool IsAppThemed();
		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		private static extern IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);
		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		private static extern IntPtr CloseThemeData(IntPtr hTheme);
		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		private static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc,
			int part, int state, ref RECT pRect, ref RECT pClipRect);
		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		private static extern IntPtr DrawThemeParentBackground(IntPtr hwnd,
			IntPtr hdc, ref RECT pRect);
		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		private static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme,
			int part, int state);
		[DllImport("uxtheme.dll", CharSet=CharSet.Unicode)]
		private static extern int GetThemeAppProperties();

		#endregion -- extern

		#region Constructor

		static C1XpTheme()
		{
			TestState();
		}
		#endregion Constructor
		
		#endregion Static

		#region struct

		/// <summary>
		/// Holds edges rather than width and height, in the field order of the Win32 RECT that the
		/// UxTheme calls receive by reference.
		/// </summary>
		internal struct RECT
		{
			internal int left;
			internal int top;
			internal int right;
			internal int bottom;

			internal RECT(int left, int top, int right, int bottom)
			{
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}

			internal RECT(Rectangle r)
			{
				left = r.Left;
				top = r.Top;
				// Right and bottom are exclusive: Rectangle(10, 20, 30, 40) becomes left 10, top
				// 20, right 40, bottom 60.
				right = r.Left + r.Width;
				bottom = r.Top + r.Height;
			}
		}
		#endregion struct

		#region Variables
		private IntPtr _hdc = IntPtr.Zero;
		private IntPtr _hScrollBar = IntPtr.Zero;
		
		#endregion Variables

		#region internal routines
		internal C1XpTheme(Control control)
		{
			_control = control;
		}

		protected Control _control;

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Draw themed arrow into image and than paint the image
		/// This prevents blinking of arrow background during repaint
		/// </summary>
		internal void DrawScrollArrowBitmap(Graphics g, Rectangle r, 
			Orientation orientation, ThemeStateEnum state, bool far)
		{
			Bitmap bmp = null;
			Graphics gImage = null;
			try
			{
				// The bitmap is sized to r but drawn at the origin, so DrawScrollArrow sees a
				// zero-based rectangle; a zero width or height makes this constructor throw, and
				// the finally block still disposes whatever was created.
				bmp = new  Bitmap(r.Width, r.Height);
				Rectangle rImage = new Rectangle(0, 0, r.Width, r.Height);
				gImage = Graphics.FromImage(bmp);

				DrawScrollArrow(gImage, rImage, orientation, state, far);

				g.DrawImage(bmp, r, rImage, GraphicsUnit.Pixel);
			}
			finally
			{
				if (gImage != null)
					gImage.Dispose();

				if (bmp != null)
					bmp.Dispose();
			}
		}

		internal void DrawItem(IntPtr hTheme, int part, int state, Rectangle rc)
		{
			// The default clip covers the whole control from its top-left corner.
			DrawItem(hTheme, part, state, rc, new Rectangle(new Point(0, 0), _control.Size));
		}

		internal void DrawItem(IntPtr hTheme, int part, int state, Rectangle rc, Rectangle clip)
		{
			RECT rect = new RECT(rc);
			RECT rrClip= new RECT(clip);
			DrawThemeBackground(hTheme, this._hdc, part, state, ref rect, ref rrClip);
		}
		#endregion
	}
}
