/*
 * Result codes for an import run; zero means success, and RASNotAvailable sits apart at 101.
 */
namespace C1.Win.OblaRex
{
    public enum ImportErrorCode
    {
        NoSuchError = -1,
        Success = 0,
        BadArguments = 1,
        GeneralError = 2,
        ErrorSavingMessages = 3,
        CrystalNotInstalled = 4,
        RASNotAvailable = 101,
    }
}
