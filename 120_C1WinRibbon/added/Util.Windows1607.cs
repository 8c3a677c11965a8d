// FormDpiHelper (read out of src/FormUtil.cs by the edition step) re-reads the frame metrics for a new DPI only on
// Windows 10 1607 (build 14393) or later; 202's Util, read here, asks for 1803 and later only.
namespace C1.Win.Ribbon
{
    static partial class Util
    {
        internal static bool IsWindows1607OrBetter
        {
            get { return (_os.Major == 10 && (_os.Build >= 14393 || _os.Minor >= 1)) || _os.Major > 10; }
        }
    }
}
