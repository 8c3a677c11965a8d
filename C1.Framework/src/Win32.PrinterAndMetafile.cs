// Native members the document engine (095_C1, C1.Win.Document) calls: the printer information context and
// FPU guard, the default printer, the OS version, opening a file with its shell verb, locale string mapping,
// and the enhanced/Windows metafile bits. Plain declarations of the Windows API; the default printer is
// read through System.Drawing.Printing and the FPU guard does nothing on Mono.
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.Util.Win
{
    internal static partial class Win32
    {
        /// <summary>
        /// Saves the FPU control word and restores it when disposed: printer drivers may change it during
        /// CreateIC/CreateDC. Does nothing on Mono.
        /// </summary>
        internal sealed class FixFpu : IDisposable
        {
            private const uint MCW_ALL = 0x000A031F;
            private readonly uint _saved;
            private readonly bool _active;

            public FixFpu()
            {
                if (IsMono)
                    return;
                _saved = _controlfp(0, 0);
                _active = true;
            }

            public void Dispose()
            {
                if (_active)
                    _controlfp(_saved, MCW_ALL);
            }

            [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
            private static extern uint _controlfp(uint newControl, uint mask);
        }

        /// <summary>The name of the default printer, or null when there is none.</summary>
        public static string GetDefaultPrinter()
        {
            try
            {
                var settings = new PrinterSettings();
                return settings.IsDefaultPrinter && settings.IsValid ? settings.PrinterName : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct OSVERSIONINFOEX
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            public ushort wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        }

        [DllImport("ntdll.dll", EntryPoint = "RtlGetVersion")]
        private static extern int NativeRtlGetVersion(ref OSVERSIONINFOEX versionInfo);

        /// <summary>The system's version; on Mono (no ntdll) the runtime's OS version, with status 0 as on Windows.</summary>
        public static int RtlGetVersion(ref OSVERSIONINFOEX versionInfo)
        {
            if (!IsMono)
                return NativeRtlGetVersion(ref versionInfo);
            Version v = Environment.OSVersion.Version;
            versionInfo.dwMajorVersion = (uint)Math.Max(0, v.Major);
            versionInfo.dwMinorVersion = (uint)Math.Max(0, v.Minor);
            versionInfo.dwBuildNumber = (uint)Math.Max(0, v.Build);
            versionInfo.dwPlatformId = (uint)Environment.OSVersion.Platform;
            return 0;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        [DllImport("kernel32.dll", EntryPoint = "LCMapStringA", CharSet = CharSet.Ansi)]
        public static extern int LCMapStringA(int locale, int dwMapFlags, byte[] lpSrcStr, int cchSrc, byte[] lpDestStr, int cchDest);

        [DllImport("kernel32.dll", EntryPoint = "LCMapStringW", CharSet = CharSet.Unicode)]
        public static extern int LCMapString(int locale, int dwMapFlags, [MarshalAs(UnmanagedType.LPWStr)] ref string lpSrcStr, int cchSrc, [MarshalAs(UnmanagedType.LPWStr)] ref string lpDestStr, int cchDest);

        [DllImport("gdi32.dll")]
        public static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, IntPtr lpbBuffer);

        [DllImport("gdi32.dll")]
        public static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, [Out] byte[] lpbBuffer);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteEnhMetaFile(IntPtr hemf);

        [DllImport("gdi32.dll")]
        public static extern uint GetMetaFileBitsEx(IntPtr hmf, uint cbBuffer, IntPtr lpbBuffer);

        [DllImport("gdi32.dll")]
        public static extern uint GetMetaFileBitsEx(IntPtr hmf, uint cbBuffer, [Out] byte[] lpbBuffer);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteMetaFile(IntPtr hmf);

        /// <summary>The placeable header that precedes the bits of a Windows metafile (.wmf) file.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct WMF_SPECIAL_HEADER
        {
            public uint Key;
            public ushort Handle;
            public short Left;
            public short Top;
            public short Right;
            public short Bottom;
            public ushort Inch;
            public uint Reserved;
            public ushort Checksum;
        }

        /// <summary>Reads a file association's string (AssocQueryString of shlwapi): S_FALSE (1) with the length when pszOut is null.</summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        internal static extern int AssocQueryString(int flags, int str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, ref uint pcchOut);
    }
}
