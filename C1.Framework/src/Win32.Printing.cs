// Win32 printer members the print document engine embedded in the grid (204_C1, C1.TalreNex: PrinterUtil, read from
// 217's src/FenleVel/PrinterUtil.cs) calls: printer enumeration and information, device capabilities and the
// printer's DEVMODE. Plain declarations of the Windows spooler API; on Mono, where winspool is absent, the spooler
// calls answer "no printer" (no printers are enumerated, none opens) so the engine measures on the screen.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int RC_BITBLT = 1;

        /// <summary>GetDeviceCaps indexes the engine reads.</summary>
        public enum DeviceRasterCapabilities
        {
            RASTERCAPS = 38,
            LOGPIXELSX = 88,
            LOGPIXELSY = 90,
        }

        public enum PrinterFlags
        {
            PRINTER_ENUM_DEFAULT = 0x00000001,
            PRINTER_ENUM_LOCAL = 0x00000002,
            PRINTER_ENUM_CONNECTIONS = 0x00000004,
        }

        public enum DeviceCapabilityCommands : short
        {
            PAPERSIZE = 16,
            DRIVERPAPERSIZE = 3,
        }

        public enum PrinterCapabilities
        {
            DM_ORIENTATION = 0x00000001,
            DM_PAPERSIZE = 0x00000002,
            DM_DEFAULTSOURCE = 0x00000200,
            DM_PRINTQUALITY = 0x00000400,
            DM_COLOR = 0x00000800,
            DM_YRESOLUTION = 0x00002000,
        }

        public enum PrinterBin
        {
            DMBIN_UPPER = 1,
            DMBIN_LOWER = 2,
            DMBIN_MIDDLE = 3,
            DMBIN_MANUAL = 4,
            DMBIN_ENVELOPE = 5,
            DMBIN_ENVELOPEMANUAL = 6,
            DMBIN_AUTO = 7,
            DMBIN_TRACTOR = 8,
            DMBIN_SMALLFMT = 9,
            DMBIN_LARGEFMT = 10,
            DMBIN_LARGECAPACITY = 11,
            DMBIN_CASSETTE = 14,
            DMBIN_FORMSOURCE = 15,
        }

        public enum PrintQuality
        {
            DMRES_HIGH = -4,
            DMRES_MEDIUM = -3,
            DMRES_LOW = -2,
            DMRES_DRAFT = -1,
        }

        public enum PrintColorType
        {
            DMCOLOR_MONOCHROME = 1,
            DMCOLOR_COLOR = 2,
        }

        public enum PrinterOrientation
        {
            DMORIENT_PORTRAIT = 1,
            DMORIENT_LANDSCAPE = 2,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class PRINTER_INFO_2
        {
            public IntPtr pServerName;
            public IntPtr pPrinterName;
            public IntPtr pShareName;
            public IntPtr pPortName;
            public IntPtr pDriverName;
            public IntPtr pComment;
            public IntPtr pLocation;
            public IntPtr pDevMode;
            public IntPtr pSepFile;
            public IntPtr pPrintProcessor;
            public IntPtr pDatatype;
            public IntPtr pParameters;
            public IntPtr pSecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public short dmOrientation;
            public short dmPaperSize;
            public short dmPaperLength;
            public short dmPaperWidth;
            public short dmScale;
            public short dmCopies;
            public short dmDefaultSource;
            public short dmPrintQuality;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
        }

        public static bool EnumPrinters(int flags, string name, int level, IntPtr pPrinterEnum, int cbBuf, out int pcbNeeded, out int pcReturned)
        {
            if (IsMono)
            {
                pcbNeeded = 0;
                pcReturned = 0;
                return false;
            }
            return NativeEnumPrinters(flags, name, level, pPrinterEnum, cbBuf, out pcbNeeded, out pcReturned);
        }

        public static bool GetPrinter(IntPtr hPrinter, int level, IntPtr pPrinter, int cbBuf, ref int pcbNeeded)
        {
            if (IsMono)
            {
                pcbNeeded = 0;
                return false;
            }
            return NativeGetPrinter(hPrinter, level, pPrinter, cbBuf, ref pcbNeeded);
        }

        public static int DeviceCapabilities(string device, string port, DeviceCapabilityCommands capability, IntPtr output, IntPtr devMode)
        {
            return IsMono ? -1 : NativeDeviceCapabilities(device, port, (short)capability, output, devMode);
        }

        public static bool OpenPrinter(string printerName, ref IntPtr hPrinter, IntPtr defaults)
        {
            return !IsMono && NativeOpenPrinter(printerName, ref hPrinter, defaults);
        }

        public static int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode)
        {
            return IsMono ? -1 : NativeDocumentProperties(hwnd, hPrinter, deviceName, devModeOutput, devModeInput, mode);
        }

        public static bool ClosePrinter(IntPtr hPrinter)
        {
            return IsMono || NativeClosePrinter(hPrinter);
        }

        [DllImport("winspool.drv", EntryPoint = "EnumPrinters", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool NativeEnumPrinters(int flags, string name, int level, IntPtr pPrinterEnum, int cbBuf, out int pcbNeeded, out int pcReturned);

        [DllImport("winspool.drv", EntryPoint = "GetPrinter", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool NativeGetPrinter(IntPtr hPrinter, int level, IntPtr pPrinter, int cbBuf, ref int pcbNeeded);

        [DllImport("winspool.drv", EntryPoint = "DeviceCapabilities", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int NativeDeviceCapabilities(string device, string port, short capability, IntPtr output, IntPtr devMode);

        [DllImport("winspool.drv", EntryPoint = "OpenPrinter", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool NativeOpenPrinter(string printerName, ref IntPtr hPrinter, IntPtr defaults);

        [DllImport("winspool.drv", EntryPoint = "DocumentProperties", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int NativeDocumentProperties(IntPtr hwnd, IntPtr hPrinter, string deviceName, IntPtr devModeOutput, IntPtr devModeInput, int mode);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        private static extern bool NativeClosePrinter(IntPtr hPrinter);
    }
}
