using System;
using System.IO;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using C1.Util.DX.Storage;

namespace C1.Win.FlexViewer
{
    public partial class SelbeVexPane
    {
        private const int kPTJobScope = 2;

        [DllImport("prntvpt.dll", CharSet = CharSet.Unicode)]
        private static extern int PTOpenProvider(string pszPrinterName, int dwVersion, out IntPtr phProvider);

        [DllImport("prntvpt.dll")]
        private static extern int PTCloseProvider(IntPtr hProvider);

        [DllImport("prntvpt.dll")]
        private static extern int PTConvertDevModeToPrintTicket(IntPtr hProvider, int cbDevmode, IntPtr pDevmode, int scope, ComTypes.IStream pPrintTicket);

        [DllImport("ole32.dll")]
        private static extern int CreateStreamOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease, out ComTypes.IStream ppstm);

        /// <summary>
        /// The job print ticket (XML) of the printer's DEVMODE <paramref name="devMode"/> of <paramref name="size"/>
        /// bytes, made by the Windows print-ticket provider; null when the provider cannot convert it.
        /// </summary>
        private static ComStream CreatePrintTicketFromDevMode(string printerName, IntPtr devMode, int size)
        {
            IntPtr provider;
            if (PTOpenProvider(printerName, 1, out provider) < 0)
                return null;
            try
            {
                ComTypes.IStream stream;
                if (CreateStreamOnHGlobal(IntPtr.Zero, true, out stream) < 0)
                    return null;
                try
                {
                    if (PTConvertDevModeToPrintTicket(provider, size, devMode, kPTJobScope, stream) < 0)
                        return null;
                    // Read the ticket back from the start of the native stream.
                    stream.Seek(0, 0, IntPtr.Zero);
                    var ticket = new MemoryStream();
                    var buffer = new byte[4096];
                    IntPtr read = Marshal.AllocHGlobal(sizeof(int));
                    try
                    {
                        while (true)
                        {
                            stream.Read(buffer, buffer.Length, read);
                            int n = Marshal.ReadInt32(read);
                            if (n <= 0)
                                break;
                            ticket.Write(buffer, 0, n);
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(read);
                    }
                    ticket.Position = 0;
                    return new ComStream(ticket);
                }
                finally
                {
                    Marshal.ReleaseComObject(stream);
                }
            }
            finally
            {
                PTCloseProvider(provider);
            }
        }
    }
}
