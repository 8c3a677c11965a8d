/*
 * Declares User32 clipboard functions for platform invoke, plus the standard Win32 format code for
 * an enhanced metafile, so callers can open, empty, fill and close the clipboard using native
 * handles.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;


namespace C1.Win.C1ChartBase
{
    internal class ClipboardLibWrap
	{
		public const int CF_ENHMETAFILE = 14;

		[DllImport("User32.dll", EntryPoint="SetClipboardData", SetLastError=false)]
		public static extern IntPtr SetClipboardData(int uFormat, IntPtr hData);
					
		[DllImport("User32.dll", EntryPoint="OpenClipboard")]
		public static extern bool OpenClipboard(IntPtr hWnd);
					
		[DllImport("User32.dll", EntryPoint="CloseClipboard")]
		public static extern bool CloseClipboard();
				
		[DllImport("User32.dll", EntryPoint="EmptyClipboard")]
		public static extern bool EmptyClipboard();
	
		[DllImport("User32.dll", EntryPoint="GetClipboardOwner")]
		public static extern IntPtr GetClipboardOwner();
	}
}
