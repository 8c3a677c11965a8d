/*
 * Finds and probes Windows printers through GDI and spooler calls. CheckPrinter opens an
 * information context for one printer and keeps it only if a capability flag is set and its X and
 * Y resolution both equal the requested dpi. FindPrinterDc tries the default printer first, then
 * the lists from GetPrinters, and hands the open DC back to the caller, who must delete it.
 * GetPrinterPaperSize reads the port from the spooler and looks up one paper code's width and
 * height.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Reflection;
using C1.Util.Win;
namespace C1.TalreNex
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal partial class PrinterUtil
	{
		/// <summary>
		/// On success the caller owns printerDc. On every failing path after the DC is created, it
		/// is deleted and set to IntPtr.Zero.
		/// </summary>
		private static bool CheckPrinter(string printerName, float dpi, out IntPtr printerDc)
		{
			printerDc = CreatePrinterIC(printerName);
			if (printerDc == IntPtr.Zero)
			{
				return false;
			}
			if ((Win32.GetDeviceCaps(printerDc, 38) & 1) == 0)
			{
				Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
				return false;
			}
			PointF dcDpi = GetDcDpi(printerDc);
			// Both resolutions are truncated to int before comparing. For example, dpi 600.7
			// matches a device that reports 600 by 600, but a device at 600 by 1200 never matches.
			if ((int)dcDpi.X != (int)dcDpi.Y || (int)dpi != (int)dcDpi.X)
			{
				Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the first printer in the sequence that passes CheckPrinter. If none pass, or
		/// anything throws while enumerating, both outputs are cleared.
		/// </summary>
		private static void FindPrinter(IEnumerable printers, float dpi, out IntPtr printerDc, out string printerName)
		{
			try
			{
				foreach (string printer in printers)
				{
					if (CheckPrinter(printer, dpi, out printerDc))
					{
						printerName = printer;
						return;
					}
				}
				printerDc = IntPtr.Zero;
				printerName = null;
			}
			catch
			{
				printerDc = IntPtr.Zero;
				printerName = null;
			}
		}

		private static bool GetPrinterPaperSize(string printerName, IntPtr printerHandle, IntPtr devMode, int paperSize, ref PaperKind paperKind, ref int paperHeight, ref int paperWidth)
		{
			int needed = 0;
			// The first call passes no buffer, only to learn the size needed. Zero means the
			// printer info cannot be read.
			Win32.GetPrinter(printerHandle, 2, IntPtr.Zero, 0, ref needed);
			if (needed == 0)
			{
				return false;
			}
			IntPtr intPtr = Marshal.AllocCoTaskMem(needed);
			try
			{
				if (!Win32.GetPrinter(printerHandle, 2, intPtr, needed, ref needed))
				{
					return false;
				}
				Win32.PRINTER_INFO_2 structure = new Win32.PRINTER_INFO_2();
				Marshal.PtrToStructure(intPtr, structure);
				string text = Marshal.PtrToStringAuto(structure.pPortName);
				// A call with a null buffer returns the number of paper entries. The same count
				// sizes both buffers: 2 bytes per 16-bit code and 8 bytes per width and height
				// pair of 32-bit values.
				int num = Win32.DeviceCapabilities(printerName, text, 2, IntPtr.Zero, devMode);
				if (num <= 0)
				{
					return false;
				}
				IntPtr intPtr2 = Marshal.AllocCoTaskMem(num * 2);
				IntPtr intPtr3 = Marshal.AllocCoTaskMem(num * 8);
				try
				{
					Win32.DeviceCapabilities(printerName, text, 2, intPtr2, devMode);
					Win32.DeviceCapabilities(printerName, text, 3, intPtr3, devMode);
					// The codes and the size pairs are parallel arrays. For a match at i = 3,
					// width is read at byte 24 and height at byte 28. paperKind is never assigned
					// here.
					for (int i = 0; i < num; i++)
					{
						if (Marshal.ReadInt16(intPtr2, i * 2) == paperSize)
						{
							paperWidth = Marshal.ReadInt32(intPtr3, i * 8);
							paperHeight = Marshal.ReadInt32(intPtr3, i * 8 + 4);
							return true;
						}
					}
				}
				finally
				{
					Marshal.FreeCoTaskMem(intPtr2);
					Marshal.FreeCoTaskMem(intPtr3);
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(intPtr);
			}
			return false;
		}

		/// <summary>
		/// Returns IntPtr.Zero when the context cannot be created. The call runs inside a FixFpu
		/// scope.
		/// </summary>
		public static IntPtr CreatePrinterIC(string printerName)
		{
			using (new Win32.FixFpu())
			{
				return Win32.CreateIC("WINSPOOL", printerName, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Returns PointF.Empty when the printer cannot be opened. The temporary context is always
		/// deleted.
		/// </summary>
		public static PointF GetPrinterDpi(string printerName)
		{
			PointF empty = PointF.Empty;
			IntPtr intPtr = CreatePrinterIC(printerName);
			if (intPtr == IntPtr.Zero)
			{
				return PointF.Empty;
			}
			try
			{
				empty.X = Win32.GetDeviceCaps(intPtr, 88);
				empty.Y = Win32.GetDeviceCaps(intPtr, 90);
			}
			finally
			{
				Win32.DeleteDC(intPtr);
			}
			return empty;
		}

		public static PointF GetDcDpi(IntPtr dc)
		{
			return new PointF(Win32.GetDeviceCaps(dc, 88), Win32.GetDeviceCaps(dc, 90));
		}

		/// <summary>
		/// Opens the printer and then discards the context at once.
		/// </summary>
		public static bool IsPrinterValid(string printerName)
		{
			IntPtr intPtr = CreatePrinterIC(printerName);
			if (intPtr == IntPtr.Zero)
			{
				return false;
			}
			Win32.DeleteDC(intPtr);
			return true;
		}

		/// <summary>
		/// On platforms that come before Win32NT in PlatformID, two printer lists are tried in
		/// turn. Otherwise the default printer is tried first, then two other lists. A zero
		/// printerDc means no printer matched.
		/// </summary>
		public static void FindPrinterDc(float dpi, out IntPtr printerDc, out string printerName)
		{
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
			{
				FindPrinter(GetPrinters(1), dpi, out printerDc, out printerName);
				if (printerDc == IntPtr.Zero)
				{
					FindPrinter(GetPrinters(2), dpi, out printerDc, out printerName);
				}
			}
			else
			{
				printerName = Win32.GetDefaultPrinter();
				if (printerName == null || !CheckPrinter(printerName, dpi, out printerDc))
				{
					FindPrinter(GetPrinters(2), dpi, out printerDc, out printerName);
					if (printerDc == IntPtr.Zero)
					{
						FindPrinter(GetPrinters(4), dpi, out printerDc, out printerName);
					}
				}
			}
		}

		/// <summary>
		/// Follows the same fallback order as FindPrinterDc. On the NT branch, the outputs are set
		/// before CheckBestPrinter, which updates them by ref. The fourth list is tried only when
		/// the previous search left printerName null.
		/// </summary>
		public static void FindBestPrinter(float minDpi, out float printerDpi, out IntPtr printerDc, out string printerName)
		{
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
			{
				FindBestPrinter((IEnumerable)GetPrinters(1), minDpi, out printerDpi, out printerDc, out printerName);
				if (printerDc == IntPtr.Zero)
				{
					FindBestPrinter((IEnumerable)GetPrinters(2), minDpi, out printerDpi, out printerDc, out printerName);
				}
			}
			else
			{
				printerDpi = 0f;
				printerDc = IntPtr.Zero;
				printerName = Win32.GetDefaultPrinter();
				if (printerName == null || !CheckBestPrinter(printerName, minDpi, ref printerDpi, ref printerDc))
				{
					FindBestPrinter((IEnumerable)GetPrinters(2), minDpi, out printerDpi, out printerDc, out printerName);
					if (printerName == null)
					{
						FindBestPrinter((IEnumerable)GetPrinters(4), minDpi, out printerDpi, out printerDc, out printerName);
					}
				}
			}
		}

		public static string FindBestPrinter(float minDpi)
		{
			return FindBestPrinter(minDpi, out float _);
		}
	}
}
