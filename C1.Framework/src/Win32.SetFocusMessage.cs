// Win32 constant the schedule's date list picker (part 081) watches for in its popup.
namespace C1.Util.Win
{
    internal static partial class Win32
    {
        public const int WM_SETFOCUS = 0x0007;
    }
}
