/*
 * A borderless, semi-transparent top-level form that marks one drop target on screen while
 * something is dragged. When the target is a split container, the cue is a thin bar along one edge
 * of a screen rectangle. For any other control, it is a 30 by 30 square centred on that control.
 * The constructor stores the target and theme and then calls SetUp, which sizes the form, places
 * it and clips it to a rounded shape. Selected switches the fill between the theme's cue colour
 * and its hot colour.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SplitContainer;
using C1.Win.Layout.Styles;

namespace C1.Win.Layout
{
    class Cue : Form
    {
        private DashboardTheme _theme;
        /// <summary>
        /// Thickness of an edge bar in pixels, also used as the form's minimum width and height.
        /// </summary>
        private const int Depth = 10;
        /// <summary>
        /// Inset of an edge bar from both ends of its edge, so bars on neighbouring edges do not
        /// meet at the corners.
        /// </summary>
        private const int Offset = 10;
        private bool _selected;
        /// <summary>
        /// Screen rectangle the edge bars are laid along; Rectangle.Empty means the target's own
        /// client area.
        /// </summary>
        private Rectangle _rect;

        /// <summary>
        /// The fields and properties must be assigned before SetUp runs, because it reads the
        /// rectangle, the target, the edge and the theme.
        /// </summary>
        public Cue(CueAim cueAim, Control aim, DashboardTheme theme, Rectangle rect)
        {
            _rect = rect;
            _theme = theme;
            CueAim = cueAim;
            Aim = aim;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Opacity = 0.8;
            TopLevel = true;
            MinimumSize = new Size(Depth, Depth);
            Cursor = Cursors.Hand;
            SetUp();
        }

        public CueAim CueAim { get; private set; }
        public Control Aim { get; private set; }

        /// <summary>
        /// Only a real change calls SetSelected, so setting the same value again causes no recolour
        /// or repaint.
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    SetSelected(value);
                }
            }
        }

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        private static extern System.IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseHeight, int ellipseWidth);

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        private static extern bool DeleteObject(System.IntPtr hObject);

        private void SetSelected(bool selected)
        {
            _selected = selected;
            BackColor = _selected ? _theme.Cues.Hot.BackColor : _theme.Cues.BackColor;
            Invalidate();
        }

        private void SetUp()
        {
            if (Aim is C1SplitContainer)
            {
                if (_rect == Rectangle.Empty)
                {
                    // With no area given, the client rectangle is used, converted to screen
                    // coordinates.
                    _rect = Aim.RectangleToScreen(Aim.ClientRectangle);
                }
                switch (CueAim)
                {
                    case CueAim.Left:
                        // Example: with _rect at (100, 200) sized 400 by 300, the left bar is 10
                        // by 280 and sits at (100, 210).
                        Size = new Size(Depth, _rect.Height - 2 * Offset);
                        Location = new Point(_rect.Left, _rect.Top + Offset);
                        break;
                    case CueAim.Top:
                        Size = new Size(_rect.Width - 2 * Offset, Depth);
                        Location = new Point(_rect.Left + Offset, _rect.Top);
                        break;
                    case CueAim.Right:
                        Size = new Size(Depth, _rect.Height - 2 * Offset);
                        // With the same rectangle, the right bar starts at 100 + 400 - 10 = 490,
                        // so it lies inside the right edge.
                        Location = new Point(_rect.Right - Depth, _rect.Top + Offset);
                        break;
                    case CueAim.Bottom:
                        Size = new Size(_rect.Width - 2 * Offset, Depth);
                        Location = new Point(_rect.Left + Offset, _rect.Bottom - Depth);
                        break;
                }
            }
            else
            {
                Rectangle scrR = Aim.RectangleToScreen(Aim.ClientRectangle);
                Size = new Size(30, 30);
                // Example: a 200 by 100 target centres the 30-pixel square at 85 and 35 pixels
                // from its screen origin.
                Location = new Point(scrR.Left + (Aim.Width - Width) / 2, scrR.Top + (Aim.Height - Height) / 2);
            }
            // The region is built from the current Width and Height, so the size must be set
            // before this point; the GDI handle is released once the Region has been made from it.
            System.IntPtr hRgn = CreateRoundRectRgn(0, 0, Width, Height, 5, 5);
            Region = Region.FromHrgn(hRgn);
            DeleteObject(hRgn);
            // This is called directly instead of through Selected, because _selected already
            // starts false and the setter would skip the first colour assignment.
            SetSelected(false);
        }

        /// <summary>
        /// Showing a cue does not take focus away from the window where the drag is happening.
        /// </summary>
        protected override bool ShowWithoutActivation { get { return true; } }
    }
}
