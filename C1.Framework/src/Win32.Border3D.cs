namespace C1.Util.Win
{
    // Messages the report designer's scrollable surface (022) handles, under the names it uses, and the inside of the
    // 3D borders it draws around its areas.
    internal static partial class Win32
    {
        public const int WM_H_SCROLL = 0x0114;
        public const int WM_V_SCROLL = 0x0115;

        /// <summary>The rectangle inside a 3D border of <paramref name="style"/> drawn around <paramref name="rc"/>.</summary>
        public static System.Drawing.Rectangle GetBorder3DInnerRect(System.Drawing.Rectangle rc, System.Windows.Forms.Border3DStyle style)
        {
            int w;
            switch (style)
            {
                case System.Windows.Forms.Border3DStyle.Adjust:
                    w = 0;
                    break;
                case System.Windows.Forms.Border3DStyle.RaisedOuter:
                case System.Windows.Forms.Border3DStyle.RaisedInner:
                case System.Windows.Forms.Border3DStyle.SunkenOuter:
                case System.Windows.Forms.Border3DStyle.SunkenInner:
                case System.Windows.Forms.Border3DStyle.Flat:
                    w = 1;
                    break;
                default:
                    w = 2;
                    break;
            }
            rc.Inflate(-w, -w);
            return rc;
        }
    }
}
