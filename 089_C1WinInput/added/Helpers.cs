namespace C1.Win.Input
{
    /// <summary>Window styles and messages of the drop-down windows.</summary>
    internal static class NativeMethods
    {
        public const int CS_SAVEBITS = 0x0800;
        public const int CS_DROPSHADOW = 0x00020000;
        public const int WS_EX_TOPMOST = 0x00000008;
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int WS_EX_COMPOSITED = 0x02000000;
        public const int WS_EX_NOACTIVATE = 0x08000000;
        public const int SW_SHOWNORMAL = 1;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int WM_NCLBUTTONDBLCLK = 0x00A3;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
    }

    internal static class ItemStyleEx
    {
        /// <summary>Gives dst the colours of src.</summary>
        public static void ApplyStyle(C1.Win.TreeView.Styles.ItemStyle dst, C1.Win.TreeView.Styles.ItemStyle src)
        {
            dst.BackColor = src.BackColor;
            dst.ForeColor = src.ForeColor;
        }
    }
}
