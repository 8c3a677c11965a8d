namespace C1.Win.Input.Pickers
{
    /// <summary>Window message constants the picker editors' WndProc reads.</summary>
    internal static class WndProcHelper
    {
        public const int WM_PAINT = 0x000F;
    }
}
