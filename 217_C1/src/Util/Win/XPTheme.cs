/*
 * Wraps the Windows visual styles API in UxTheme.dll to draw themed control parts and to read
 * theme information. Static members report whether theming is supported and active and read the
 * current theme name. Instance methods take a CLASSES value, get a theme handle for it from a
 * per-instance cache, convert Rectangle bounds to Win32.RECT and call the native draw or measure
 * function. Methods that take a Graphics borrow its HDC and release it in a finally block. Dispose
 * closes every cached handle and empties the cache, so an instance should be disposed once it is
 * no longer used.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Security;
using C1.Util;

namespace C1.Util.Win
{
	internal class XPTheme : IDisposable
	{
		/// <summary>
		/// Overwritten by each Graphics-based method and valid only between its GetHdc and
		/// ReleaseHdc calls.
		/// </summary>
		private IntPtr _hdc = IntPtr.Zero;
		/// <summary>
		/// Keyed by CLASSES value, holding the handle opened for that class; GetThemeHandle fills
		/// it and Dispose closes and clears it.
		/// </summary>
		private Hashtable _themeHandles = new Hashtable();
		private static bool s_available;
		/// <summary>
		/// Runs once per type load and records only OS support for themes; any exception there
		/// counts as unsupported.
		/// </summary>
		static XPTheme()
		{
			try
			{
				s_available = OSFeature.Feature.IsPresent(OSFeature.Themes);
			}
			catch
			{
				s_available = false;
			}
		}
		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern bool IsThemeActive();
		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern bool IsAppThemed();
		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		public static extern int GetCurrentThemeName
		(
			StringBuilder pszThemeFileName, int dwMaxNameChars,
			StringBuilder pszColorBuff, int dwMaxColorChars,
			StringBuilder pszSizeBuff, int cchMaxSizeChars
			);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern IntPtr CloseThemeData(IntPtr hTheme);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern bool IsThemePartDefined(IntPtr hTheme, int iPartId, int iStateId);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern IntPtr DrawThemeBackground(IntPtr hTheme, 
			IntPtr hdc, int iPartId, int iStateId, ref Win32.RECT pRect,
			ref Win32.RECT pClipRect);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern IntPtr DrawThemeParentBackground(IntPtr hwnd, 
			IntPtr hdc, ref Win32.RECT pRect);
	
		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern 	bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, 
			int iPartId, int iStateId);
		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern IntPtr GetThemePartSize(IntPtr hTheme,
			IntPtr hdc, int iPartId, int iStateId, 
			IntPtr zero, 
			int eSize, 
			ref Win32.SIZE size);
	
		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern int DrawThemeText(IntPtr hTheme, IntPtr hDC,
			int iPartId, int iStateId, string pszText, int iCharCount,
			int dwTextFlag, int dwTextFlags2, ref Win32.RECT pRect);

		[DllImport("UxTheme.dll", ExactSpelling=true, CharSet=CharSet.Unicode)]
		internal static extern bool DrawThemeEdge(IntPtr hTheme, IntPtr hDC,
			int iPartId, int iStateId, ref Win32.RECT pRect, uint edge, uint flags,
			ref Win32.RECT pContentRect);

		[DllImport("UxTheme.dll",CharSet=CharSet.Unicode)]
		internal static extern int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hDC,int iPartId, int iStateId, ref Win32.RECT pBoundingRect, ref Win32.RECT pContentRect);

		[DllImport("UxTheme.dll")]
		internal static extern int GetThemeColor(IntPtr hTheme,int iPartId, int iStateId, int iPropId, ref int ColorRef);
		
		[DllImport("UxTheme.dll")]
		internal static extern int GetThemeBackgroundRegion(
			IntPtr hTheme, 
			IntPtr hdc, 
			int iPartId, 
			int iStateId, 
			ref Win32.RECT pRect, 
			ref IntPtr	region);

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			foreach (DictionaryEntry de in _themeHandles)
			{
				XPTheme.CloseThemeData((IntPtr)de.Value);
			}
			_themeHandles.Clear();
		}

		#endregion


		/// <summary>
		/// Unlike s_available, which is fixed at type load, this rechecks on every read that the
		/// application is themed and a theme is active; a failing native call yields false.
		/// </summary>
		internal static bool Available
		{
			get 
			{
				try
				{
					return s_available && IsAppThemed() && IsThemeActive(); 
				}
				catch(Exception) 
				{ 
					return false; 
				}
			}
		}

		internal static string ThemeName
		{
			get
			{
				if (Available)
				{
					StringBuilder	sb = new StringBuilder(512);
					// Asks only for the color scheme name, passing null buffers for the file and
					// size names; the native return code is ignored.
					int				i  = GetCurrentThemeName(null, 0, sb, sb.Capacity, null, 0);
					return sb.ToString();
				}
				return String.Empty;
			}
		}

		internal static bool IsAero()
		{
			try
			{
				if (Available)
				{
					StringBuilder Sb = new StringBuilder(512);
					// Asks for the theme file path and compares only its file name, ignoring case,
					// so a path ending in Aero.msstyles returns true; any exception gives false.
					int  i = GetCurrentThemeName(Sb, Sb.Capacity, null, 0, null, 0);
					string fileName = System.IO.Path.GetFileName(Sb.ToString());
					if (string.Equals("aero.msstyles", fileName, StringComparison.OrdinalIgnoreCase))
						return true;
				}
			}
			catch
			{}
			return false;
		}


		/// <summary>
		/// Opens each class at most once per instance, using the enum name as the class list and no
		/// window; the returned handle is cached as is and reused on later calls.
		/// </summary>
		IntPtr GetThemeHandle(CLASSES controlName)
		{
			if( _themeHandles.ContainsKey(controlName) )
				return (IntPtr)_themeHandles[controlName];

			IntPtr hTheme = OpenThemeData(IntPtr.Zero, controlName.ToString());
			_themeHandles.Add(controlName, hTheme);
			return hTheme;
		}
		internal bool IsThemePartDefined(CLASSES controlName, int btnPart, int btnState)
		{
			return XPTheme.IsThemePartDefined(GetThemeHandle(controlName), btnPart, btnState);
		}

		internal Rectangle GetBackgroundContentRect(CLASSES controlClass, IntPtr dc, int iPartId, int iStateId, Rectangle bounds)
		{
			IntPtr theme = GetThemeHandle(controlClass);
			Win32.RECT br=new Win32.RECT(bounds);
			Win32.RECT cr=new Win32.RECT();
			// The return code is ignored and the content rectangle written by the call is
			// converted back to a Rectangle.
			GetThemeBackgroundContentRect(theme, dc, iPartId,iStateId, ref br, ref cr);
			return cr.ToRectangle();
		}

		internal void DrawBackground(CLASSES controlClass, IntPtr dc, int iPartId, int iStateId, Rectangle bounds)
		{
			IntPtr theme = GetThemeHandle(controlClass);
			Win32.RECT backgroundRect=new Win32.RECT(bounds);
			// The bounds serve as the clip rectangle too, so drawing is clipped to the part's own
			// bounds.
			XPTheme.DrawThemeBackground(theme,dc,iPartId,iStateId,ref backgroundRect,ref backgroundRect);
		}

		internal void DrawClipBackground(CLASSES controlClass, IntPtr dc, int iPartId, int iStateId, Rectangle bounds, Rectangle clip)
		{
			IntPtr theme = GetThemeHandle(controlClass);

			Win32.RECT backgroundRect=new Win32.RECT(bounds);
			Win32.RECT clipRect=new Win32.RECT(clip);
			XPTheme.DrawThemeBackground(theme,dc,iPartId,iStateId,ref backgroundRect,ref clipRect);
		}

		internal void DrawText(CLASSES controlName, IntPtr dc, int iPartId, int iStateId,
			string s, int dwTextFlags, Rectangle bounds)
		{
			IntPtr hTheme = GetThemeHandle(controlName);
			Win32.RECT rect = new Win32.RECT(bounds);
			// The text length is passed as the character count, so a null string throws before the
			// native call.
			XPTheme.DrawThemeText(hTheme, dc, iPartId, iStateId, 
				s, s.Length, dwTextFlags, 0, ref rect);
		}

		internal static void DrawParentBackground(IntPtr hwnd, IntPtr dc, Rectangle bounds)
		{
			Win32.RECT rect=new Win32.RECT(bounds);
			DrawThemeParentBackground(hwnd,dc, ref rect);
		}

		internal Size GetPartSize(Graphics g, int btnPart, int btnState,CLASSES controlName)
		{
			// Checks only OS support, not Available, and returns Size.Empty when themes are
			// unsupported.
			if( s_available == false )
				return Size.Empty;

			_hdc = g.GetHdc();

			try
			{
				IntPtr 		hTheme = GetThemeHandle(controlName);
				Win32.SIZE  size;
				size.cx = 0;
				size.cy = 0;
				XPTheme.GetThemePartSize(hTheme, _hdc,
					btnPart, btnState, IntPtr.Zero, 1,
					ref size);
				return new Size(size.cx, size.cy);
			}
			finally
			{
				// Releasing in finally keeps the Graphics usable even when the native call throws.
				g.ReleaseHdc(_hdc);
			}
		}

		internal void DrawPartState(Graphics g, Rectangle r, int btnPart, int btnState, CLASSES controlName)
		{
			if( s_available == false )
				return;
			_hdc = g.GetHdc();
			try
			{
				DrawBackground(controlName,_hdc, btnPart, btnState, r);
			}
			finally
			{
				g.ReleaseHdc(_hdc);
			}
		}

		internal void DrawClipPartState(Graphics g, Rectangle r, Rectangle clip, int btnPart, int btnState, CLASSES controlName)
		{
			if( s_available == false )
				return;
			_hdc = g.GetHdc();
			try
			{
				DrawClipBackground(controlName,_hdc, btnPart, btnState, r, clip);
			}
			finally
			{
				g.ReleaseHdc(_hdc);
			}
		}

		

		internal bool IsThemeBackgroundPartiallyTransparent(int btnPart, int btnState, CLASSES className)
		{
			if (s_available == false)
				return false;

			return XPTheme.IsThemeBackgroundPartiallyTransparent(GetThemeHandle(className), btnPart, btnState);
		}


		internal void DrawEdge(Graphics g, Rectangle r, int btnPart, int btnState, uint edge, uint flags, CLASSES controlName)
		{
			if( s_available == false )
				return;
			_hdc = g.GetHdc();
			try
			{
				IntPtr 	hTheme = GetThemeHandle(controlName);
				Win32.RECT rect = new Win32.RECT(r);
				// The same local rectangle is passed as the bounds and as the content output, and
				// that output is not returned.
				XPTheme.DrawThemeEdge(hTheme, _hdc, btnPart, btnState, 
					ref rect, edge, flags, ref rect);
			}
			finally
			{
				g.ReleaseHdc(_hdc);
			}
		}

		internal static Color GetSystemColor(int index)
		{
			// GetSysColor returns a COLORREF, which FromWin32 converts to a Color.
			int win32Color = Win32.GetSysColor(index);
			return ColorTranslator.FromWin32(win32Color);
		}

		internal Color GetColorFromTheme(int part, int state, int prop, CLASSES controlName)
		{
			// Starts at 0, so if the call leaves it unset the result is black; the native return
			// code is ignored.
			int color=0;
			XPTheme.GetThemeColor(GetThemeHandle(controlName), part, state, prop, ref color);
			return ColorTranslator.FromWin32(color);
		}

		static int Encode(int alpha, int red, int green, int blue)
		{
			int color32;
			// Packs the components into one ARGB int with alpha in the top byte; alpha 255, red 1,
			// green 2, blue 3 gives 0xFF010203, a negative int.
			color32 = (red << 16) | (green << 8) | (blue << 0) | (alpha << 24);
			return color32;
		}
	}
}
