// Element-framework members the expression editor's completion list (225) uses: a panel that shows
// its content element through a ScrollablePanel with scroll bar elements beside it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>Shows <see cref="ContentElement"/> scrolled inside, with the scroll bars <see cref="ScrollBars"/> names.</summary>
    public partial class ScrollBarPanel : DockPanel
    {
        private ScrollBars _scrollBars;

        public ScrollBarPanel()
        {
            ScrollablePanel = new ScrollablePanel();
            ScrollBarVertical = new ScrollBarElement(this, true);
            ScrollBarHorizontal = new ScrollBarElement(this, false);
            AddChild(ScrollBarVertical, DockStyle.Right);
            AddChild(ScrollBarHorizontal, DockStyle.Bottom);
            AddChild(ScrollablePanel, DockStyle.Fill);
            ScrollBars = ScrollBars.Both;
        }

        public ScrollablePanel ScrollablePanel { get; }

        public ScrollBarElement ScrollBarVertical { get; }

        public ScrollBarElement ScrollBarHorizontal { get; }

        public Element ContentElement
        {
            get => ScrollablePanel.ContentElement;
            set { ScrollablePanel.ContentElement = value; SetDirty(); }
        }

        public ScrollBars ScrollBars
        {
            get => _scrollBars;
            set
            {
                _scrollBars = value;
                ScrollBarVertical.Visible = value == ScrollBars.Vertical || value == ScrollBars.Both;
                ScrollBarHorizontal.Visible = value == ScrollBars.Horizontal || value == ScrollBars.Both;
                SetDirty();
            }
        }

        /// <summary>Moves the content by the given pixels (positive: towards its end).</summary>
        public void Scroll(bool vertical, int delta)
        {
            Point p = ScrollablePanel.ScrollPosition;
            ScrollablePanel.ScrollPosition = vertical ? new Point(p.X, p.Y - delta) : new Point(p.X - delta, p.Y);
            SetDirty();
        }

        public override bool OnMouseWheel(MouseEventArgs e)
        {
            Scroll(ScrollBarVertical.Visible || !ScrollBarHorizontal.Visible, -e.Delta / 120 * SystemInformation.MouseWheelScrollLines * 16);
            return true;
        }
    }

    /// <summary>A scroll bar of a <see cref="ScrollBarPanel"/>: line buttons at the ends, page buttons and the thumb between.</summary>
    public partial class ScrollBarElement : BasePanel
    {
        private const int LineStep = 16;
        private readonly ScrollBarPanel _owner;
        private bool _vertical; // the ribbon (202) sets Orientation after creating a bar

        internal ScrollBarElement(ScrollBarPanel owner, bool vertical)
        {
            _owner = owner;
            _vertical = vertical;
            LineUpButton = new RepeatButtonElement();
            LineDownButton = new RepeatButtonElement();
            PageUpButton = new RepeatButtonElement();
            PageDownButton = new RepeatButtonElement();
            Thumb = new ScrollBarThumb(this);
            foreach (var b in new ButtonElement[] { PageUpButton, PageDownButton, LineUpButton, LineDownButton, Thumb })
                Children.Add(b);
            // A bar of no panel (ElementSpansAndScrollBars.cs) moves its own Value: by SmallChange a line, by its length a page.
            LineUpButton.Click += (s, e) => ScrollBy(-LineStep, -SmallChange);
            LineDownButton.Click += (s, e) => ScrollBy(LineStep, SmallChange);
            PageUpButton.Click += (s, e) => ScrollBy(-ViewLength, -ViewLength);
            PageDownButton.Click += (s, e) => ScrollBy(ViewLength, ViewLength);
        }

        public RepeatButtonElement LineUpButton { get; }
        public RepeatButtonElement LineDownButton { get; }
        public RepeatButtonElement PageUpButton { get; }
        public RepeatButtonElement PageDownButton { get; }
        public ScrollBarThumb Thumb { get; }

        private int ViewLength
        {
            get { if (_owner == null) return StandaloneViewLength; var b = _owner.ScrollablePanel.ContentBounds; return Math.Max(1, _vertical ? b.Height : b.Width); }
        }

        private int ContentLength
        {
            get { if (_owner == null) return _standaloneMaximum + StandaloneViewLength; var c = _owner.ContentElement; return c == null ? 0 : _vertical ? c.Height : c.Width; }
        }

        private int Offset
        {
            get { if (_owner == null) return _standaloneValue; var p = _owner.ScrollablePanel.ScrollPosition; return -(_vertical ? p.Y : p.X); }
        }

        private Rectangle Track
        {
            get
            {
                Rectangle b = ContentBounds;
                return _vertical
                    ? new Rectangle(b.X, b.Y + LineButtonLength, b.Width, Math.Max(0, b.Height - 2 * LineButtonLength))
                    : new Rectangle(b.X + LineButtonLength, b.Y, Math.Max(0, b.Width - 2 * LineButtonLength), b.Height);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            foreach (Element e in Children)
                e.Layout(g);
            int t = _vertical ? SystemInformation.VerticalScrollBarWidth : SystemInformation.HorizontalScrollBarHeight;
            FitContent(new Size(t, t));
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle b = ContentBounds;
            Rectangle track = Track;
            int trackLen = _vertical ? track.Height : track.Width;
            int view = ViewLength, content = ContentLength;
            int thumbLen = content <= view ? trackLen : Math.Max(Math.Min(8, trackLen), trackLen * view / content);
            int thumbPos = content <= view ? 0 : (trackLen - thumbLen) * Offset / (content - view);
            if (_vertical)
            {
                Place(LineUpButton, new Rectangle(b.X, b.Y, b.Width, LineButtonLength));
                Place(LineDownButton, new Rectangle(b.X, b.Bottom - LineButtonLength, b.Width, LineButtonLength));
                Place(PageUpButton, new Rectangle(track.X, track.Y, track.Width, thumbPos));
                Place(Thumb, new Rectangle(track.X, track.Y + thumbPos, track.Width, thumbLen));
                Place(PageDownButton, new Rectangle(track.X, track.Y + thumbPos + thumbLen, track.Width, trackLen - thumbPos - thumbLen));
            }
            else
            {
                Place(LineUpButton, new Rectangle(b.X, b.Y, LineButtonLength, b.Height));
                Place(LineDownButton, new Rectangle(b.Right - LineButtonLength, b.Y, LineButtonLength, b.Height));
                Place(PageUpButton, new Rectangle(track.X, track.Y, thumbPos, track.Height));
                Place(Thumb, new Rectangle(track.X + thumbPos, track.Y, thumbLen, track.Height));
                Place(PageDownButton, new Rectangle(track.X + thumbPos + thumbLen, track.Y, trackLen - thumbPos - thumbLen, track.Height));
            }
        }

        private static void Place(Element e, Rectangle r)
        {
            e.SetLocation(r.X, r.Y);
            e.SetWidth(Math.Max(0, r.Width));
            e.SetHeight(Math.Max(0, r.Height));
        }

        /// <summary>Moves the content so the thumb follows a drag of <paramref name="pixels"/> along the track.</summary>
        internal void DragThumb(int pixels)
        {
            int trackLen = _vertical ? Track.Height : Track.Width;
            int thumbLen = _vertical ? Thumb.Height : Thumb.Width;
            int range = ContentLength - ViewLength;
            if (range > 0 && trackLen > thumbLen)
                ScrollBy(pixels * range / (trackLen - thumbLen), pixels * range / (trackLen - thumbLen));
        }

        public partial class ScrollBarThumb : ButtonElement
        {
            private readonly ScrollBarElement _bar;
            private Point _last;

            internal ScrollBarThumb(ScrollBarElement bar)
            {
                _bar = bar;
            }

            public override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                _last = e.Location;
            }

            public override void OnMouseMove(MouseEventArgs e)
            {
                if (!IsPressed)
                    return;
                int d = _bar._vertical ? e.Y - _last.Y : e.X - _last.X;
                _last = e.Location;
                _bar.DragThumb(d);
            }
        }
    }
}
