/*
 * Tells the application menu's left border from its right one.
 */
namespace C1.Win.C1Ribbon
{
    internal enum AppMenuBorder
    {
        LeftBorder,
        RightBorder
    }
}
