/*
 * Finds Windows printers by listing spooler entries and testing each one through a GDI information
 * context, and reads a printer's default settings from its DEVMODE. GetPrinters supplies name
 * lists to FindPrinter and FindBestPrinter, which test each name with CheckPrinter or
 * CheckBestPrinter; both open a context through CreatePrinterIC and compare its LOGPIXELS
 * resolution. The public search methods try the default printer first, then local printers, then
 * connections. A device context handed back through printerDc belongs to the caller, who must
 * delete it. GetPrinterParams asks the driver for paper dimensions through GetPrinterPaperSize
 * only when C1PageSettings.PaperByKind does not recognise the paper code.
 */
using C1.Util.Win;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace C1.FenleVel
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class PrinterUtil
	{
		/// <summary>
		/// Returns the names of the printers selected by mask, or null when the spooler reports
		/// nothing or the call fails. A null result handed to FindPrinter's foreach throws, and
		/// FindPrinter's catch then reports that no printer was found. The value held in flags is
		/// used as the byte stride between consecutive records in the returned array.
		/// </summary>
		private static List<string> GetPrinters(int mask)
		{
			int flags, level;
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				level = 4; // PRINTER_INFO_4
				// PRINTER_INFO_4 holds two pointers followed by an Int32.
				if (IntPtr.Size == 8)
				{
					// PRINTER_INFO_4.Attributes field alignment is (2*IntPtr.Size)
					flags = 2 * IntPtr.Size  + Marshal.SizeOf(typeof(Int32)) + 4;
				}
				else
				{
					// For a 32-bit process this gives 4 + 4 + 4 = 12 bytes.
					flags = 2 * Marshal.SizeOf(typeof(IntPtr)) + Marshal.SizeOf(typeof(Int32));
				}
			}
			else
			{
				level = 5; // PRINTER_INFO_5
				// PRINTER_INFO_5 holds two pointers followed by three Int32 fields, so a 32-bit
				// process gets 8 + 12 = 20 bytes per record.
				flags = 2 * Marshal.SizeOf(typeof(IntPtr)) + Marshal.SizeOf(typeof(Int32)) * 3;
			}

			IntPtr pbuf = IntPtr.Zero;
			try
			{
				int needed, pr;
				// The first call passes no buffer and only learns the required size through
				// needed. Its return value is ignored because the call is expected to fail when
				// the buffer is too small.
				Win32.EnumPrinters(mask, null, level, IntPtr.Zero, 0, out needed, out pr);
				if (needed <= 0) return null;
				pbuf = Marshal.AllocCoTaskMem(needed);
				// The second call fills the buffer, and pr receives the number of records written.
				if (!Win32.EnumPrinters(mask, null, level, pbuf, needed, out needed, out pr))
				{
					return null;
				}
				if (pr <= 0) return null;
				var result = new List<string>();
				for (int i = 0; i < pr; i++)
				{
					// The printer name pointer is the first field of each record, so the name is
					// read at offset i times the stride. The string lies inside pbuf, so it is
					// copied into a managed string before the finally block frees the buffer.
					var pname = Marshal.ReadIntPtr(pbuf, i * flags);
					result.Add(Marshal.PtrToStringAuto(pname));
				}
				return result;
			}
			finally
			{
				if (pbuf != IntPtr.Zero) Marshal.FreeCoTaskMem(pbuf);
			}
		}

		/// <summary>
		/// Opens an information context for the printer and keeps it only if the device supports
		/// BitBlt and its X and Y DPI, truncated to int, are equal and match dpi. On each rejection
		/// the context is deleted and printerDc is zeroed, so when the method returns true the
		/// caller owns the handle.
		/// </summary>
		private static bool CheckPrinter(string printerName, float dpi, out IntPtr printerDc)
		{

			printerDc = CreatePrinterIC(printerName);
			if (printerDc == IntPtr.Zero) return false;
			if ((Win32.GetDeviceCaps(printerDc, (int)Win32.DeviceRasterCapabilities.RASTERCAPS) & Win32.RC_BITBLT) == 0)
			{
				Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
				return false;
			}
			PointF pdpi = GetDcDpi(printerDc);
			// For example, a 600x600 printer passes for dpi 600.0, but fails for dpi 599.9, which
			// truncates to 599, and a 600x1200 printer never passes.
			if ((int)pdpi.X != (int)pdpi.Y || (int)dpi != (int)pdpi.X)
			{
				Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the first printer that CheckPrinter accepts. When none is accepted, or when
		/// anything throws, including enumeration of a null list, both outputs are left as zero and
		/// null.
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

		/// <summary>
		/// Accepts a candidate only if its resolution is square, strictly higher than the best so
		/// far in printerDpi, and not below minDpi when minDpi is nonzero. On acceptance it deletes
		/// the previous best context and stores the new handle and DPI. Because the comparison is
		/// strict, a later printer that only ties keeps the earlier one.
		/// </summary>
		private static bool CheckBestPrinter(string printerName, float minDpi, ref float printerDpi, ref IntPtr printerDc)
		{
			IntPtr pdc = CreatePrinterIC(printerName);
			if (pdc == IntPtr.Zero) return false;
			if ((Win32.GetDeviceCaps(pdc, (int)Win32.DeviceRasterCapabilities.RASTERCAPS) & Win32.RC_BITBLT) == 0)
			{
				Win32.DeleteDC(pdc);
				return false;
			}
			PointF pdpi = GetDcDpi(pdc);
			// Example: with a best of 300, a 600x600 candidate and minDpi 0 is accepted; a second
			// 600x600 candidate is then rejected, and with minDpi 1200 both are rejected.
			if ((int)pdpi.X != (int)pdpi.Y || (int)pdpi.X <= (int)printerDpi
				|| (minDpi != 0 && (int)pdpi.X < (int)minDpi))
			{
				Win32.DeleteDC(pdc);
				return false;
			}
			printerDpi = pdpi.X;
			if (printerDc != IntPtr.Zero) Win32.DeleteDC(printerDc);
			printerDc = pdc;
			return true;
		}

		/// <summary>
		/// Scans every printer in the list, so printerName ends up as the last accepted candidate,
		/// which is the one with the highest DPI.
		/// </summary>
		private static void FindBestPrinter(IEnumerable printers, float minDpi, out float printerDpi, out IntPtr printerDc,
			out string printerName)
		{
			printerName = null;
			printerDpi = 0;
			printerDc = IntPtr.Zero;
			// GetPrinters returns null when it finds nothing, and that leaves all three outputs
			// empty.
			if (printers == null) return;
			try
			{
				foreach (string printer in printers)
				{
					if (CheckBestPrinter(printer, minDpi, ref printerDpi, ref printerDc))
						printerName = printer;
				}
			}
			catch
			{
				// When an exception occurs, the best result found so far is discarded and its
				// context is released so that no handle is left open.
				printerName = null;
				printerDpi = 0;
				if (printerDc != IntPtr.Zero) Win32.DeleteDC(printerDc);
				printerDc = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Finds the dimensions that the driver reports for a paper code. It matches the code's
		/// position in one DeviceCapabilities list to the same position in the list of width and
		/// height pairs. It returns false when the code is absent or any query fails; paperKind is
		/// not assigned here.
		/// </summary>
		private static bool GetPrinterPaperSize(string printerName, IntPtr printerHandle, IntPtr devMode, int paperSize, 
			ref PaperKind paperKind, ref int paperHeight, ref int paperWidth)
		{
			int bytesNeeded = 0;
			// Two-call GetPrinter pattern: the first call only yields the size of the level 2
			// record, which is needed to obtain the port name for DeviceCapabilities.
			Win32.GetPrinter(printerHandle, 2, IntPtr.Zero, 0, ref bytesNeeded);
			if (bytesNeeded == 0)
				return false;

			IntPtr buffer = Marshal.AllocCoTaskMem(bytesNeeded);
			try
			{
				if (!Win32.GetPrinter(printerHandle, 2, buffer, bytesNeeded, ref bytesNeeded))
					return false;
				Win32.PRINTER_INFO_2 printerInfo = new Win32.PRINTER_INFO_2();
				Marshal.PtrToStructure(buffer, printerInfo);

				String port = Marshal.PtrToStringAuto(printerInfo.pPortName);
				// A null output buffer asks only for the number of entries.
				var nPaperSizes = Win32.DeviceCapabilities(printerName, port, Win32.DeviceCapabilityCommands.PAPERSIZE, IntPtr.Zero, devMode);
				if (nPaperSizes <= 0)
					return false;
				// Each paper code takes 2 bytes and each width and height pair takes 8, so 10
				// entries need buffers of 20 and 80 bytes.
				var pPapers = Marshal.AllocCoTaskMem(nPaperSizes * 2);
				var pPaperSizes = Marshal.AllocCoTaskMem(nPaperSizes * 8);
				try
				{			
					Win32.DeviceCapabilities(printerName, port, Win32.DeviceCapabilityCommands.PAPERSIZE, pPapers, devMode);
					Win32.DeviceCapabilities(printerName, port, Win32.DeviceCapabilityCommands.DRIVERPAPERSIZE, pPaperSizes, devMode);
					for (int i = 0; i < nPaperSizes; i++)
					{
						// Example: if paperSize matches at i = 3, the width is read at byte 24 and
						// the height at byte 28 of the second buffer.
						if (Marshal.ReadInt16(pPapers, i * 2) == paperSize)
						{
							var width = Marshal.ReadInt32(pPaperSizes, i * 8);
							var height = Marshal.ReadInt32(pPaperSizes, i * 8 + 4);
							paperWidth = width;
							paperHeight = height;
							return true;
						}
					}
				}
				finally
				{
					Marshal.FreeCoTaskMem(pPapers);
					Marshal.FreeCoTaskMem(pPaperSizes);
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(buffer);
			}
			return false;
		}
		
		/// <summary>
		/// Opens the printer, asks DocumentProperties with a zero mode for the DEVMODE size, then
		/// with mode 2 to fill the buffer, and copies each field whose dmFields bit is set into the
		/// matching ref parameter. Parameters for absent fields keep their incoming values, except
		/// color and landscape, which become false, and the paper values, which fall back to the
		/// custom length and width. The finally block closes the printer and frees the buffer on
		/// every path.
		/// </summary>
		internal static bool GetPrinterParams(string printerName, ref bool color, ref PaperKind paperKind, ref int paperHeight, ref int paperWidth,
			ref bool landscape, ref PrinterResolutionKind printerResolutionKind, ref int printerResolutionX, 
			ref int printerResolutionY, ref PaperSourceKind paperSourceKind, ref int paperSourceRawKind)
		{
			IntPtr hPrinter = IntPtr.Zero;
			IntPtr pDevMode = IntPtr.Zero;
			try
			{
				if (Win32.OpenPrinter(printerName, ref hPrinter, IntPtr.Zero))
				{
					int sizeNeeded = Win32.DocumentProperties(IntPtr.Zero, hPrinter, printerName, IntPtr.Zero, IntPtr.Zero, 0);
					if (sizeNeeded > 0)
					{
						pDevMode = Marshal.AllocCoTaskMem(sizeNeeded);
						sizeNeeded = Win32.DocumentProperties(IntPtr.Zero, hPrinter, printerName, pDevMode, IntPtr.Zero, 2);
						if (sizeNeeded > 0)
						{
							Win32.DEVMODE devMode = new Win32.DEVMODE();
							Marshal.PtrToStructure(pDevMode, devMode);
							if ((devMode.dmFields & (int)Win32.PrinterCapabilities.DM_DEFAULTSOURCE) != 0)
							{
								paperSourceRawKind = devMode.dmDefaultSource;
								// The raw bin value is always stored; any code not listed below
								// maps to PaperSourceKind.Custom.
								switch (devMode.dmDefaultSource)
								{
									case (int)Win32.PrinterBin.DMBIN_UPPER:
										paperSourceKind = PaperSourceKind.Upper;
										break;
									case (int)Win32.PrinterBin.DMBIN_LOWER:
										paperSourceKind = PaperSourceKind.Lower;
										break;
									case (int)Win32.PrinterBin.DMBIN_MIDDLE:
										paperSourceKind = PaperSourceKind.Middle;
										break;
									case (int)Win32.PrinterBin.DMBIN_MANUAL:
									case (int)Win32.PrinterBin.DMBIN_ENVELOPEMANUAL:
										paperSourceKind = PaperSourceKind.Manual;
										break;
									case (int)Win32.PrinterBin.DMBIN_ENVELOPE:
										paperSourceKind = PaperSourceKind.Envelope;
										break;
									case (int)Win32.PrinterBin.DMBIN_AUTO:
										paperSourceKind = PaperSourceKind.AutomaticFeed;
										break;
									case (int)Win32.PrinterBin.DMBIN_TRACTOR:
										paperSourceKind = PaperSourceKind.TractorFeed;
										break;
									case (int)Win32.PrinterBin.DMBIN_SMALLFMT:
										paperSourceKind = PaperSourceKind.SmallFormat;
										break;
									case (int)Win32.PrinterBin.DMBIN_LARGEFMT:
										paperSourceKind = PaperSourceKind.LargeFormat;
										break;
									case (int)Win32.PrinterBin.DMBIN_LARGECAPACITY:
										paperSourceKind = PaperSourceKind.LargeCapacity;
										break;
									case (int)Win32.PrinterBin.DMBIN_CASSETTE:
										paperSourceKind = PaperSourceKind.Cassette;
										break;
									case (int)Win32.PrinterBin.DMBIN_FORMSOURCE:
										paperSourceKind = PaperSourceKind.FormSource;
										break;
									default:
										paperSourceKind = PaperSourceKind.Custom;
										break;
								}
							}
							if ((devMode.dmFields & (int)Win32.PrinterCapabilities.DM_PRINTQUALITY) != 0)
							{
								// A positive print quality is a DPI value: X receives it, and Y
								// receives dmYResolution when that field is flagged, otherwise the
								// same value. Example: 600 without DM_YRESOLUTION gives 600x600.
								if (devMode.dmPrintQuality > 0)
								{
									printerResolutionKind = PrinterResolutionKind.Custom;
									printerResolutionX = devMode.dmPrintQuality;
									printerResolutionY = (devMode.dmFields & (int)Win32.PrinterCapabilities.DM_YRESOLUTION) != 0
										? devMode.dmYResolution : printerResolutionX;
								}
								else switch (devMode.dmPrintQuality)
								{
									case (int)Win32.PrintQuality.DMRES_HIGH:
										printerResolutionKind = PrinterResolutionKind.High;
										break;
									case (int)Win32.PrintQuality.DMRES_MEDIUM:
										printerResolutionKind = PrinterResolutionKind.Medium;
										break;
									case (int)Win32.PrintQuality.DMRES_LOW:
										printerResolutionKind = PrinterResolutionKind.Low;
										break;
									case (int)Win32.PrintQuality.DMRES_DRAFT:
										printerResolutionKind = PrinterResolutionKind.Draft;
										break;
								}
							}
							color = (devMode.dmFields & (int)Win32.PrinterCapabilities.DM_COLOR) != 0
								? devMode.dmColor == (int)Win32.PrintColorType.DMCOLOR_COLOR : false;

							landscape = (devMode.dmFields & (int)Win32.PrinterCapabilities.DM_ORIENTATION) != 0
								? devMode.dmOrientation == (int)Win32.PrinterOrientation.DMORIENT_LANDSCAPE : false;
							if ((devMode.dmFields & (int)Win32.PrinterCapabilities.DM_PAPERSIZE) != 0)
							{
								// For a paper code that C1PageSettings recognises, only the kind
								// is stored, with -1 as the width and height; other codes need the
								// driver's dimensions.
								if (C1PageSettings.PaperByKind((PaperKind)devMode.dmPaperSize) == null)
								{
									// A failed lookup makes the whole method return false, even
									// though earlier ref parameters have already been written.
									if (!GetPrinterPaperSize(printerName, hPrinter, pDevMode, devMode.dmPaperSize,
										ref paperKind, ref paperHeight, ref paperWidth))
										return false;
								}
								else
								{
									paperKind = (PaperKind)devMode.dmPaperSize;
									paperHeight = -1;
									paperWidth = -1;
								}
							}
							else
							{
								// Without a paper size field, the paper counts as custom, with
								// dimensions taken from dmPaperLength and dmPaperWidth.
								paperKind = PaperKind.Custom;
								paperHeight = devMode.dmPaperLength;
								paperWidth = devMode.dmPaperWidth;
							}
							return true;
						}
					}
				}
			}
			finally
			{
				if (hPrinter != IntPtr.Zero)
					Win32.ClosePrinter(hPrinter);
				if (pDevMode != IntPtr.Zero)
					Marshal.FreeCoTaskMem(pDevMode);
			}
			return false;
		}

		/// <summary>
		/// Creates printer information context.
		/// </summary>
		/// <param name="printerName">Printer name</param>
		/// <returns>Context handle, or IntPtr.Zero if failed</returns>
		public static IntPtr CreatePrinterIC(string printerName)
		{
			using (new Win32.FixFpu())
			{
				// CreateIC with the WINSPOOL driver opens an information context only; each caller
				// in this class deletes it with DeleteDC or hands it on to its own caller.
				return Win32.CreateIC("WINSPOOL", printerName, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Gets printer DPI.
		/// </summary>
		/// <param name="printerName">Printer name</param>
		/// <returns>Printer DPI</returns>
		public static PointF GetPrinterDpi(string printerName)
		{
			// Returns PointF.Empty when no context can be opened; otherwise the context is deleted
			// in the finally block after both axes are read.
			PointF res = PointF.Empty;
			IntPtr pdc = CreatePrinterIC(printerName);
			if (pdc == IntPtr.Zero) return PointF.Empty;
			try
			{
				res.X = Win32.GetDeviceCaps(pdc, (int)Win32.DeviceRasterCapabilities.LOGPIXELSX);
				res.Y = Win32.GetDeviceCaps(pdc, (int)Win32.DeviceRasterCapabilities.LOGPIXELSY);
			}
			finally { Win32.DeleteDC(pdc); }
			return res;
		}

		/// <summary>
		/// Gets device raster resolution from printer DC
		/// </summary>
		/// <param name="dc">Device context handle</param>
		/// <returns>Device resolution</returns>
		public static PointF GetDcDpi(IntPtr dc)
		{
			// The context is only read here; deleting it is the caller's job.
			return new PointF(Win32.GetDeviceCaps(dc,
				(int)Win32.DeviceRasterCapabilities.LOGPIXELSX),
				Win32.GetDeviceCaps(dc, (int)Win32.DeviceRasterCapabilities.LOGPIXELSY));
		}


		/// <summary>
		/// Checks whether printer with the specified name exists.
		/// </summary>
		/// <param name="printerName">Printer name to check</param>
		/// <returns><see langword="true"/> if printer exists</returns>
		public static bool IsPrinterValid(string printerName)
		{
			// A printer counts as valid when an information context can be opened for it; that
			// context is released at once.
			IntPtr pdc = CreatePrinterIC(printerName);
			if (pdc == IntPtr.Zero) return false;
			Win32.DeleteDC(pdc);
			return true;
		}

		/// <summary>
		/// Finds printer having specified device raster resolution.
		/// </summary>
		/// <param name="dpi">Resolution to find</param>
		/// <param name="printerDc">Printer DC returned</param>
		/// <param name="printerName">Printer name</param>
		public static void FindPrinterDc(float dpi, out IntPtr printerDc, out string printerName)
		{
			// Platform values below Win32NT do not have the GetDefaultPrinter path, so they search
			// the default enumeration first and then local printers. On success the caller owns
			// the returned printerDc.
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
			{
				FindPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_DEFAULT), dpi, out printerDc, out printerName);
				if (printerDc == IntPtr.Zero)
					FindPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_LOCAL), dpi, out printerDc, out printerName);
			}
			else
			{
				// check default printer
				printerName = Win32.GetDefaultPrinter();
				// If the default printer fails, CheckPrinter has already zeroed printerDc, and
				// FindPrinter overwrites printerName.
				if (printerName != null && CheckPrinter(printerName, dpi, out printerDc)) return;

				// find local printer
				FindPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_LOCAL), dpi, out printerDc, out printerName);

				// find network printer
				if (printerDc == IntPtr.Zero)
					FindPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_CONNECTIONS), dpi, out printerDc, out printerName);
			}
		}

		/// <summary>
		/// Finds printer having maximal DPI.
		/// </summary>
		/// <param name="minDpi">Minimal DPI for found printer</param>
		/// <param name="printerDpi">Found printer DPI</param>
		/// <param name="printerDc">Printer DC</param>
		/// <param name="printerName">Printer name</param>
		public static void FindBestPrinter(float minDpi, out float printerDpi, 
			out IntPtr printerDc, out string printerName)
		{
			// Unlike the list scans, this method returns the default printer as soon as it passes
			// CheckBestPrinter, without comparing it with local or network printers.
			if (Environment.OSVersion.Platform < PlatformID.Win32NT)
			{
				FindBestPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_DEFAULT), minDpi, out printerDpi, out printerDc, out printerName);
				if (printerDc == IntPtr.Zero)
					FindBestPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_LOCAL), minDpi, out printerDpi, out printerDc, out printerName);
			}
			else
			{
				// Starting at 0 lets any square positive resolution that meets minDpi be accepted.
				printerDpi = 0;
				printerDc = IntPtr.Zero;
				// check default printer
				printerName = Win32.GetDefaultPrinter();
				if (printerName != null && CheckBestPrinter(printerName, minDpi, ref printerDpi, ref printerDc)) return;

				// find local printer
				FindBestPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_LOCAL), minDpi, out printerDpi, out printerDc, out printerName);

				// find network printer
				if (printerName == null)
					FindBestPrinter(GetPrinters((int)Win32.PrinterFlags.PRINTER_ENUM_CONNECTIONS), minDpi, out printerDpi, out printerDc, out printerName);
			}
		}

		/// <summary>
		/// Finds printer having maximal DPI.
		/// </summary>
		/// <param name="minDpi">Minimal DPI for found printer</param>
		/// <param name="printerDpi">Found printer DPI</param>
		/// <returns>Printer name or <see langword="null"/> if no printer is found.</returns>
		public static string FindBestPrinter(float minDpi, out float printerDpi)
		{
			IntPtr printerDc;
			string printerName;
			FindBestPrinter(minDpi, out printerDpi, out printerDc, out printerName);
			// This overload keeps only the name, so the context opened by the search is released
			// here.
			if (printerDc != IntPtr.Zero)
				Win32.DeleteDC(printerDc);
			return printerName;
		}

		/// <summary>
		/// Finds printer having maximal DPI.
		/// </summary>
		/// <param name="minDpi">Minimal DPI for found printer</param>
		/// <returns>Printer name or <see langword="null"/> if no printer is found.</returns>
		public static string FindBestPrinter(float minDpi)
		{
			float printerDpi;
			return FindBestPrinter(minDpi, out printerDpi);
		}
	}
}
