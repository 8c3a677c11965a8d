using System;
using System.Runtime.InteropServices;

namespace C1.Win.OblaRex
{
    /// <summary>
    /// The report runtime's legacy print engine (the native crpe32 library), which answers print jobs of report files
    /// and their subreports. The library is part of the outside runtime and is not on this platform: where it cannot
    /// be loaded, every call answers "no job" (0, false), and the converter reads the definition from the report
    /// application server's model alone.
    /// </summary>
    internal static class PrintEngine
    {
        private const string EngineLibrary = "crpe32.dll";

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct SubreportInfo
        {
            public short StructSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string Name;
        }

        [DllImport(EngineLibrary, CharSet = CharSet.Ansi)]
        private static extern short PEOpenPrintJob(string reportFilePath);

        [DllImport(EngineLibrary)]
        private static extern bool PEClosePrintJob(short printJob);

        [DllImport(EngineLibrary, CharSet = CharSet.Ansi)]
        private static extern short PEOpenSubreport(short parentJob, string subreportName);

        [DllImport(EngineLibrary)]
        private static extern int PEGetNthSubreportInSection(short printJob, int sectionCode, short subreportN);

        [DllImport(EngineLibrary)]
        private static extern bool PEGetSubreportInfo(short printJob, int subreportHandle, ref SubreportInfo subreportInfo);

        private static bool IsEngineMissing(Exception e)
        {
            return e is DllNotFoundException || e is EntryPointNotFoundException || e is BadImageFormatException;
        }

        /// <summary>Opens a print job of the report file; 0 when the engine cannot open it.</summary>
        public static short OpenPrintJob(string fileName)
        {
            try
            {
                return PEOpenPrintJob(fileName);
            }
            catch (Exception e) when (IsEngineMissing(e))
            {
                return 0;
            }
        }

        public static bool ClosePrintJob(short printJob)
        {
            if (printJob <= 0)
                return false;
            try
            {
                return PEClosePrintJob(printJob);
            }
            catch (Exception e) when (IsEngineMissing(e))
            {
                return false;
            }
        }

        /// <summary>The print job of the parent job's subreport of that name; 0 when there is none.</summary>
        public static short OpenSubreport(short parentJob, string subreportName)
        {
            if (parentJob <= 0)
                return 0;
            try
            {
                return PEOpenSubreport(parentJob, subreportName);
            }
            catch (Exception e) when (IsEngineMissing(e))
            {
                return 0;
            }
        }

        /// <summary>The handle of the section's n-th subreport; -1 when there is none.</summary>
        public static short GetNthSubreportInSection(short printJob, short sectionCode, short subreportN)
        {
            if (printJob <= 0)
                return -1;
            try
            {
                return (short)PEGetNthSubreportInSection(printJob, sectionCode, subreportN);
            }
            catch (Exception e) when (IsEngineMissing(e))
            {
                return -1;
            }
        }

        public static bool GetSubreportInfo(short printJob, short subreportHandle, ref SubreportInfo subreportInfo)
        {
            if (printJob <= 0)
                return false;
            try
            {
                return PEGetSubreportInfo(printJob, subreportHandle, ref subreportInfo);
            }
            catch (Exception e) when (IsEngineMissing(e))
            {
                return false;
            }
        }

        /// <summary>
        /// The picture of an element of a section, as image file bytes. The engine gives pictures only by drawing the
        /// report, which this wrapper does not do: it throws, and the caller leaves the picture empty.
        /// </summary>
        public static byte[] GetPictureData(short printJob, short sectionCode, short elementIndex)
        {
            throw new NotSupportedException("The print engine's pictures are not read.");
        }
    }
}
