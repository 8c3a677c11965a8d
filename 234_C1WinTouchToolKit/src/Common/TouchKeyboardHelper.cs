using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using System.IO;
using System.Drawing;

namespace C1.Win.TouchToolKit.Common
{
	using Process = System.Diagnostics.Process;
	/// <summary>
	/// Touch Keyboard Helper Class.
	/// </summary>
	internal class TouchKeyboardHelper
	{
		private delegate bool IsWow64ProcessDelegate([In] IntPtr handle, [Out] out bool isWow64Process);

		/// <summary>
		/// Zero means not yet registered; RegisterWindowMessage also returns zero on failure, so a
		/// failed registration is retried on the next read.
		/// </summary>
		private static int _tabletInputPanelOpeningMsgId;

		#region win32 functions
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern int RegisterWindowMessage(string lpString);

		[DllImport("kernel32", SetLastError = true)]
		private static extern IntPtr LoadLibrary(string libraryName);

		[DllImport("kernel32", SetLastError = true)]
		private static extern IntPtr GetProcAddress(IntPtr hwnd, string procedureName);
		#endregion

		#region PublicMethod

		/// <summary>
		/// The message posted by the OS when TabTip is about to be opened.
		/// </summary>
		public static int WM_TabletInputPanelOpening
		{
			get
			{
				if (_tabletInputPanelOpeningMsgId == 0)
				{
					_tabletInputPanelOpeningMsgId = RegisterWindowMessage("TabletInputPanelOpening");
				}
				return _tabletInputPanelOpeningMsgId;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the keyboard is visible.
		/// </summary>
		public static bool Visible
		{
			get
			{
				IntPtr hwnd = GetHandle();
				// A keyboard window that exists but is hidden or disabled counts as not visible.
				return hwnd != IntPtr.Zero && User32.IsWindowEnabled(hwnd) && User32.IsWindowVisible(hwnd);
			}
		}

		/// <summary>
		/// Gets the size of keyboard
		/// </summary>

		public static Rectangle GetBounds()
		{
			IntPtr hwnd = GetHandle();
			if (hwnd == IntPtr.Zero)
			{
				// Empty rectangle when no keyboard window exists, so callers can test for it
				// without a handle.
				return Rectangle.Empty;
			}
			User32.tagRECT rect;
			User32.GetWindowRect(hwnd, out rect);

			return new Rectangle(rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top);
		}
		/// <summary>
		/// Opens the touch keyboard
		/// </summary>
		public static void Open()
		{
			using (Process process = new Process())
			{
				// A 32-bit process on 64-bit Windows must use the native common files folder so it
				// starts the native keyboard executable.
				string file = GetCommonProgramFilesFolder() + @"\microsoft shared\ink\TabTip.exe";
				if (!File.Exists(file))
				{
					// Quietly does nothing when the keyboard executable is not installed.
					return;
				}
				process.StartInfo.FileName = file;
				process.Start();
			}
		}

		/// <summary>
		/// Closes the touch keyboard
		/// </summary>
		public static void Close()
		{
			IntPtr hwnd = GetHandle();
			if (hwnd != IntPtr.Zero)
			{
				// Posted rather than sent, so the call returns without waiting for the keyboard to
				// close.
				User32.PostMessage( hwnd, User32.WM_SYSCOMMAND, new IntPtr(User32.SC_CLOSE), IntPtr.Zero);
			}

		}
		#endregion

		#region private methods
		private static string GetCommonProgramFilesFolder()
		{
			if (IsWow64Process())
			{
				return Environment.GetEnvironmentVariable("CommonProgramW6432");
			}
			else
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
			}
		}

		private static IntPtr GetHandle()
		{
			// Locates the keyboard window by class name; zero means it is not running.
			return User32.FindWindow("IPTip_Main_Window", "");
		}

		private static bool IsOS64Bit()
		{
			// A 64-bit process implies 64-bit Windows; a 32-bit process is on 64-bit Windows only
			// under WOW64.
			if (IntPtr.Size == 8 || (IntPtr.Size == 4 && IsWow64Process())) // 64-bit programs run only on Win64
			{
				return true;
			}
			return false; // 32-bit programs run on both 32-bit and 64-bit Windows
		}

		private static IsWow64ProcessDelegate GetIsWow64ProcessDelegate()
		{
			// IsWow64Process is looked up at run time instead of imported so a kernel32 without
			// that export yields null instead of a load failure.
			IntPtr handle = LoadLibrary("kernel32");

			if (handle != IntPtr.Zero)
			{
				IntPtr fnPtr = GetProcAddress(handle, "IsWow64Process");

				if (fnPtr != IntPtr.Zero)
				{
					return (IsWow64ProcessDelegate)Marshal.GetDelegateForFunctionPointer(fnPtr, typeof(IsWow64ProcessDelegate));
				}
			}

			return null;
		}

		private static bool IsWow64Process()
		{
			// 64-bit programs run only on Win64
			if (IntPtr.Size != 4)
				return false;

			// Are we in Vista or Win7?  If so, we should check the environment variable instead (http://stackoverflow.com/questions/7448993/detecting-os-decoupled-from-detecting-platform)
			if ((Environment.OSVersion.Version.Major >= 6) && (Environment.OSVersion.Version.Minor >= 1))
			{
				// On these versions the presence of ProgramW6432 is taken as the WOW64 signal,
				// avoiding the native call.
				return !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("ProgramW6432"));
			}

			IsWow64ProcessDelegate fnDelegate = GetIsWow64ProcessDelegate();

			if (fnDelegate == null)
				return false;

			bool isWow64;
			bool retVal = fnDelegate.Invoke(Process.GetCurrentProcess().Handle, out isWow64);

			// If the native check fails, the process is treated as not WOW64.
			if (retVal == false)
				return false;

			return isWow64;
		}


		#endregion
	}
}
