using System.Drawing;

namespace C1.Win.Command
{
    /// <summary>
    /// Builds one SysImage for each of the five Kind values once, in the constructor. It offers a
    /// draw method per glyph, which passes the graphics, colour and target rectangle to that image.
    /// Callers choose the glyph by method rather than by Kind.
    /// </summary>
    internal class SysImages
    {
        private SysImage _checkImage;
        private SysImage _submenuImage;
        private SysImage _submenuLeftImage;
        private SysImage _downImage;
        private SysImage _upImage;

        public SysImages()
        {
            _checkImage = new SysImage(SysImage.Kind.CheckMark);
            _submenuImage = new SysImage(SysImage.Kind.SubmenuArrow);
            _submenuLeftImage = new SysImage(SysImage.Kind.SubmenuArrowLeft);
            _downImage = new SysImage(SysImage.Kind.DownArrow);
            _upImage = new SysImage(SysImage.Kind.UpArrow);
        }

        public void DrawCheckMark(Graphics g, Color c, Rectangle r)
        {
            _checkImage.Draw(g, c, r);
        }

        public void DrawSubmenuArrow(Graphics g, Color c, Rectangle r)
        {
            _submenuImage.Draw(g, c, r);
        }

        public void DrawSubmenuArrowLeft(Graphics g, Color c, Rectangle r)
        {
            _submenuLeftImage.Draw(g, c, r);
        }

        public void DrawDownArrow(Graphics g, Color c, Rectangle r)
        {
            _downImage.Draw(g, c, r);
        }

        public void DrawUpArrow(Graphics g, Color c, Rectangle r)
        {
            _upImage.Draw(g, c, r);
        }

        /// <summary>
        /// Width of the unscaled down-arrow bitmap, which Draw may shrink to fit. The up arrow
        /// shares its resource and keeps the same width after rotation.
        /// </summary>
        public int DownArrowWidth
        {
            get
            {
                return _downImage.BitmapWidth;
            }
        }
    } // class SysImages
}
