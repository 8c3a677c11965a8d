/*
 * Holds shared system cursors that are created once, when the class is first used; the setters are
 * internal, so code in the same assembly can replace them.
 */
namespace C1.WinUI.Core
{
    using Microsoft.UI.Input;
    using Microsoft.UI.Xaml;
    using Windows.UI.Input;

    internal static class CursorEx
    {
        public static InputCursor SizeWestEast { get; internal set; } = InputSystemCursor.Create(InputSystemCursorShape.SizeWestEast);

        public static InputCursor SizeNorthSouth { get; internal set; } = InputSystemCursor.Create(InputSystemCursorShape.SizeNorthSouth);

        public static InputCursor Arrow { get; internal set; } = InputSystemCursor.Create(InputSystemCursorShape.Arrow);
    }
}
