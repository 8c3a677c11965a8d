/*
 * Normal, hot, pressed and disabled states of a dialog launcher.
 */
namespace C1.Win.C1Ribbon
{
    internal enum DialogLauncherState
    {
        Normal,
        Hot,
        Pressed,
        Disabled
    }
}
