// The printer search Utils.FindBestPrinter calls (its other half, in Utils.cs): the printers of a kind, the
// first one whose resolution reaches the wanted dpi, and the check of one printer. Written from the caller;
// printers are listed through System.Drawing.Printing.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using C1.Util.Win;

namespace C1.Win.Document
{
    public static partial class Utils
    {
        // The printer kinds FindBestPrinter asks for (the PRINTER_ENUM_* flags).
        private const int c_PrinterEnumDefault = 1;
        private const int c_PrinterEnumLocal = 2;

        /// <summary>
        /// The names of the printers of a kind: the default printer (1), or every installed printer (2, local;
        /// connected printers are listed with them). Other kinds give none.
        /// </summary>
        internal static IList<string> GetPrinters(int kind)
        {
            var result = new List<string>();
            try
            {
                if (kind == c_PrinterEnumDefault)
                {
                    string name = Win32.GetDefaultPrinter();
                    if (name != null)
                        result.Add(name);
                }
                else if (kind == c_PrinterEnumLocal)
                {
                    foreach (string name in PrinterSettings.InstalledPrinters)
                        result.Add(name);
                }
            }
            catch (Exception)
            {
                // No printing system: no printers.
            }
            return result;
        }

        /// <summary>
        /// Takes the first printer of the list whose resolution is at least <paramref name="minDpi"/>; when none
        /// reaches it, the one of highest resolution. Nothing found leaves the name null and the context zero.
        /// </summary>
        internal static void FindBestPrinter(IEnumerable<string> printers, float minDpi, out float printerDpi, out IntPtr printerDc, out string printerName)
        {
            printerDpi = 0;
            printerDc = IntPtr.Zero;
            printerName = null;
            foreach (string name in printers)
            {
                float dpi = 0;
                IntPtr dc = IntPtr.Zero;
                if (CheckBestPrinter(name, minDpi, ref dpi, ref dc))
                {
                    if (printerDc != IntPtr.Zero)
                        Win32.DeleteDC(printerDc);
                    printerDpi = dpi;
                    printerDc = dc;
                    printerName = name;
                    return;
                }
                if (dc == IntPtr.Zero)
                    continue;
                if (dpi > printerDpi)
                {
                    if (printerDc != IntPtr.Zero)
                        Win32.DeleteDC(printerDc);
                    printerDpi = dpi;
                    printerDc = dc;
                    printerName = name;
                }
                else
                    Win32.DeleteDC(dc);
            }
        }

        /// <summary>
        /// Opens an information context of the printer and reads its resolution: true when it is at least
        /// <paramref name="minDpi"/>. The context is returned either way (zero when the printer can't be opened).
        /// </summary>
        internal static bool CheckBestPrinter(string printerName, float minDpi, ref float printerDpi, ref IntPtr printerDc)
        {
            IntPtr dc;
            try
            {
                dc = CreatePrinterIC(printerName);
            }
            catch (Exception)
            {
                // No GDI on this host.
                dc = IntPtr.Zero;
            }
            printerDc = dc;
            if (dc == IntPtr.Zero)
                return false;
            printerDpi = GetDcDpi(dc).X;
            return printerDpi >= minDpi;
        }
    }
}
