/*
 * Draws combo buttons, push buttons and header items with the Windows visual-styles API when it is
 * usable, and otherwise with ControlPaint or plain GDI+. Whether UxTheme.dll loads is probed once
 * per process and cached in a static field. Each instance then decides _enabled by checking
 * whether a temporary ComboBox has a window theme. Theme handles are opened lazily per class on
 * first draw, cached, and released by Close, which is called on dispose, by the owning control on
 * a theme change, and after a failed draw so the next call reopens them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;
using Marshal = System.Runtime.InteropServices.Marshal;

namespace C1.Win.C1ReportDesigner.Util
{
    internal class XpTheme : IDisposable
	{
		Control _ctl;
		IntPtr _hButton;
		IntPtr _hComboBox;
		IntPtr _hHeader;
		bool _enabled;

		#region Load theme dll.
        private enum UxThemeDllState
        {
            Unknown,
            Present,
            Absent
        }

		/// <summary>
		/// Shared by all instances, so the library probe runs only while this is still Unknown.
		/// </summary>
		static UxThemeDllState _uxThemeDllState; 
		#endregion

		#region P/Invoke declarations

		[DllImport("Kernel32.dll")]
		static extern IntPtr LoadLibrary(string pszFileName);

		[DllImport("Kernel32.dll")]
		static extern bool FreeLibrary(IntPtr hLibrary);

		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		static extern bool IsThemeActive();

		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		static extern IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);

		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		static extern IntPtr CloseThemeData(IntPtr hTheme);

		[DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int part, int state, ref C1.Util.Win.Win32.RECT pRect, ref C1.Util.Win.Win32.RECT pClipRect);

		[DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
		static extern IntPtr DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref C1.Util.Win.Win32.RECT pRect);

		[DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
		static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int part, int state);

		[DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr GetWindowTheme(IntPtr hWnd);
		#endregion

		#region ** ctor

		internal XpTheme(Control control)
		{
			_ctl = control;
			_enabled = false;

			if (_uxThemeDllState == UxThemeDllState.Unknown)
			{
				// Set to Absent before probing so that a failed load leaves the final answer.
				_uxThemeDllState = UxThemeDllState.Absent;
				// Kernel32 and UxTheme are Windows libraries; elsewhere (Mono) the theme dll counts as absent.
				IntPtr h = Environment.OSVersion.Platform == PlatformID.Win32NT ? LoadLibrary("UxTheme.dll") : IntPtr.Zero;
				if (h != IntPtr.Zero)
				{
					_uxThemeDllState = UxThemeDllState.Present;
					// The library is loaded only to test that it exists and is freed at once. The
					// P/Invoke calls load it on their own.
					FreeLibrary(h);
				 }
			}

			if (_uxThemeDllState == UxThemeDllState.Absent)
				return;

			// verify theme
			try
			{
				// A throwaway ComboBox gives a real window handle to test theming. Any exception
				// leaves _enabled false.
				using (ComboBox cb = new ComboBox())
				{
					IntPtr hTheme = GetWindowTheme(cb.Handle);
					_enabled = (hTheme != IntPtr.Zero);
				}
			}
			catch
			{}
		}

		#endregion		

		#region ** IDisposable interface implementation
		void IDisposable.Dispose()
		{
			Close();
		} 
		#endregion
		
		/// <summary>
		/// Safe to call repeatedly, because each handle is zeroed after closing and the draw
		/// methods reopen it on demand.
		/// </summary>
		internal void Close()
		{
			if (_hButton != IntPtr.Zero)
			{
				CloseThemeData(_hButton);
				_hButton = IntPtr.Zero;
			}

			if (_hComboBox != IntPtr.Zero)
			{
				CloseThemeData(_hComboBox);
				_hComboBox = IntPtr.Zero;
			}

			if (_hHeader != IntPtr.Zero)
			{
				CloseThemeData(_hHeader);
				_hHeader = IntPtr.Zero;
			}
		}

		internal void DrawComboButton(Graphics g, Rectangle rc, ButtonState state)
		{
			// open theme, etc.
			if (_enabled)
			{
				if (_hComboBox == IntPtr.Zero)
				{
					_hComboBox = OpenThemeData(_ctl.Handle, "COMBOBOX");
				}

				if (_hComboBox != IntPtr.Zero)
				{
                    // The themed path always draws the normal state. The state argument is used
                    // only by the ControlPaint fallback.
                    DrawItem(g, _hComboBox, 1 /* CP_DROPDOWNBUTTON */, 1 /* CBXS_NORMAL */, rc);
					return;
				}
			}

			ControlPaint.DrawComboButton(g, rc, state);
		}
		
		internal void DrawButton(Graphics g, Rectangle rc, ButtonState state)
		{
			// open theme, etc.
			if (_enabled)
			{
				if (_hButton == IntPtr.Zero)
				{
					_hButton = OpenThemeData(_ctl.Handle, "BUTTON");
				}

				if (_hButton != IntPtr.Zero)
				{
                    DrawItem(g, _hButton, 1 /* BP_PUSHBUTTON */, 1 /*PBS_NORMAL*/, rc);
					return;
				}
			}

			ControlPaint.DrawButton(g, rc, state);
		}

		internal void DrawHeader(Graphics g, Rectangle rc, Brush br, Border3DStyle bs, bool selected)
		{
			// open theme, etc.
			if (_enabled)
			{
				if (_hHeader == IntPtr.Zero)
				{
					_hHeader = OpenThemeData(_ctl.Handle, "HEADER");
				}

				if (_hHeader != IntPtr.Zero)
				{
                    // A selected header uses the pressed theme state, and an unselected one uses
                    // the normal state.
                    DrawItem(g, _hHeader, 1 /* HP_HEADERITEM */, selected ? 2 /* HIS_PRESSED */ : 1 /* HIS_NORMAL */, rc);

					// this theme doesn't draw the top line, so draw it ourselves
					g.DrawLine(SystemPens.ControlDark, rc.X, rc.Y, rc.Right, rc.Y);
					return;
				} 
			}
	
			// paint header ourselves
			if (br != null)
				g.FillRectangle(br, rc);
			
			// Adjust means no border, which is what the overloads without a border argument pass.
			if (bs != Border3DStyle.Adjust)
				Win32.DrawBorder3D(g, rc, bs);
		}


		private void DrawItem(Graphics g, IntPtr hTheme, int part, int state, Rectangle rc)
		{
			// The clip passed on is the current GDI+ clip bounds, truncated to whole pixels.
			DrawItem(g, hTheme, part, state, rc, Rectangle.Truncate(g.ClipBounds));
		}
		private void DrawItem(Graphics g, IntPtr hTheme, int part, int state, Rectangle rc, Rectangle clip)
		{
			var r = new Win32.RECT(rc);
			var c = new Win32.RECT(clip);

			// GDI+ probably screwed the clipping region: it wouldn't
			// render properly if we passed the supplied RC to the API.
			// So we build a new one that is offset relative to the container (if any).
			int xx = (int)g.Transform.OffsetX;
			int yy = (int)g.Transform.OffsetY;
			r.Offset(xx, yy);
			c.Offset(xx, yy);

			// The HDC must be released before the Graphics is used again, so every native drawing
			// step happens between GetHdc and ReleaseHdc.
			IntPtr hdc = g.GetHdc();

			// Parts with transparent areas need the parent's background painted first, or those
			// areas would keep stale pixels.
			if (IsThemeBackgroundPartiallyTransparent(hTheme, part, state))
			{
                DrawThemeParentBackground(_ctl.Handle, hdc, ref r);
			}

			// if theme fails, use the fallback controls.
			IntPtr hr = DrawThemeBackground(hTheme, hdc, part, state, ref r, ref c);
			g.ReleaseHdc(hdc);
			
			// A nonzero HRESULT means the draw failed. Closing all cached handles makes the next
			// call reopen them.
			if (hr != IntPtr.Zero)
			{
				Close();
			}
		}

	}
}
