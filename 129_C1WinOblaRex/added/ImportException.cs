using System;

namespace C1.Win.OblaRex
{
    /// <summary>An import stopped for a reason that has its own error code.</summary>
    internal class ImportException : Exception
    {
        public ImportException(ImportErrorCode errorCode)
            : base(GetMessage(errorCode))
        {
            ErrorCode = errorCode;
        }

        public ImportErrorCode ErrorCode { get; private set; }

        private static string GetMessage(ImportErrorCode errorCode)
        {
            switch (errorCode)
            {
                case ImportErrorCode.CrystalNotInstalled:
                    return "The report runtime (its report application server, version " + Utils.MinSupportedRASVersion + " or later) is not installed.";
                case ImportErrorCode.RASNotAvailable:
                    return "The report runtime's report application server is not available.";
                case ImportErrorCode.BadArguments:
                    return "Bad arguments.";
                default:
                    return "Import error: " + errorCode + ".";
            }
        }
    }
}
