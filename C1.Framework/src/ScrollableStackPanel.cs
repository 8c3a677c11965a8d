// ScrollableStackPanel is in no part: the input editors' split-button list (144's SplitScrollablePanel), the input
// panel's menus (173's MenuScrollablePanel) and the ribbon's menus, QAT overflow and tab row (202/120's
// MenuScrollablePanel, QatShevronScrollablePanel, XRibbonScrollableTabArea) derive from it. Written once from those
// callers, with the orientation the ribbon's tab row sets.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// A "previous" button, a scrolled content panel and a "next" button, stacked vertically (or side by side when
    /// Orientation is Horizontal). The buttons show while the content is longer than the panel (always with
    /// ForceScrollButtons); a click scrolls by ScrollStep, and resting the mouse on a button for ScrollDelayHover ms
    /// scrolls on every ScrollInterval ms.
    /// </summary>
    internal class ScrollableStackPanel : BasePanel
    {
        private readonly Timer _hoverTimer = new Timer();
        private ScrollButton _hoverButton;

        public ScrollableStackPanel()
        {
            ButtonPrevious = new ScrollButton(this) { Visible = false };
            ScrollablePanel = new ScrollablePanel();
            ButtonNext = new ScrollButton(this) { Visible = false };
            ButtonPrevious.Click += (s, e) => ScrollBy(ScrollStep);
            ButtonNext.Click += (s, e) => ScrollBy(-ScrollStep);
            _hoverTimer.Tick += HoverTimer_Tick;
            Children.Add(ButtonPrevious);
            Children.Add(ScrollablePanel);
            Children.Add(ButtonNext);
        }

        public RepeatButtonElement ButtonPrevious { get; }

        public RepeatButtonElement ButtonNext { get; }

        public ScrollablePanel ScrollablePanel { get; }

        /// <summary>The length of a scroll button along the scrolling direction.</summary>
        public int ButtonSize { get; set; } = 16;

        /// <summary>Whether the scroll buttons show even when the content fits.</summary>
        public bool ForceScrollButtons { get; set; }

        /// <summary>The scrolling direction: vertical (a column) by default.</summary>
        public Orientation Orientation { get; set; } = Orientation.Vertical;

        /// <summary>Pixels scrolled per click or hover tick.</summary>
        public int ScrollStep { get; set; } = 5;

        /// <summary>Milliseconds between the first and the second hover scroll.</summary>
        public int ScrollDelay { get; set; } = 200;

        /// <summary>Milliseconds between the following hover scrolls.</summary>
        public int ScrollInterval { get; set; } = 50;

        /// <summary>Milliseconds the mouse rests on a button before it scrolls.</summary>
        public int ScrollDelayHover { get; set; } = 200;

        /// <summary>Gets or sets how far the content is scrolled (the scrolled panel's position).</summary>
        public Point ScrollPosition
        {
            get => ScrollablePanel.ScrollPosition;
            set => ScrollablePanel.ScrollPosition = value;
        }

        internal virtual Element ContentElement
        {
            get => ScrollablePanel.ContentElement;
            set => ScrollablePanel.ContentElement = value;
        }

        private bool Horizontal => Orientation == Orientation.Horizontal;

        private int Along(Size s) => Horizontal ? s.Width : s.Height;

        private void ScrollBy(int d)
        {
            var p = ScrollablePanel.ScrollPosition;
            ScrollablePanel.ScrollPosition = Horizontal ? new Point(p.X + d, p.Y) : new Point(p.X, p.Y + d);
            SetDirty();
            Invalidate();
        }

        private void HoverChanged(ScrollButton button)
        {
            _hoverTimer.Stop();
            _hoverButton = button.IsHot && button.Visible ? button : null;
            if (_hoverButton == null)
                return;
            _hoverTimer.Interval = Math.Max(1, ScrollDelayHover);
            _hoverTimer.Start();
        }

        private void HoverTimer_Tick(object sender, EventArgs e)
        {
            if (_hoverButton == null || !_hoverButton.IsHot || !_hoverButton.IsEnabled)
            {
                _hoverTimer.Stop();
                return;
            }
            // The second scroll waits ScrollDelay, the later ones ScrollInterval.
            _hoverTimer.Interval = Math.Max(1, _hoverTimer.Interval == Math.Max(1, ScrollDelayHover) ? ScrollDelay : ScrollInterval);
            ScrollBy(_hoverButton == ButtonPrevious ? ScrollStep : -ScrollStep);
        }

        protected override void LayoutChildren(Graphics g)
        {
            Element c = ContentElement;
            Size content = Size.Empty;
            if (c != null)
            {
                c.Layout(g);
                content = c.Size;
            }
            FitContent(content);
        }

        protected override void AlignChildren(Graphics g)
        {
            Rectangle b = ContentBounds;
            Element c = ContentElement;
            bool overflow = c != null && Along(c.Size) > Along(b.Size);
            bool show = overflow || ForceScrollButtons;
            ButtonPrevious.Visible = ButtonNext.Visible = show;
            int button = show ? ButtonSize : 0;
            if (Horizontal)
            {
                if (show)
                {
                    ButtonPrevious.SetBounds(g, new Rectangle(b.X, b.Y, button, b.Height));
                    ButtonNext.SetBounds(g, new Rectangle(b.Right - button, b.Y, button, b.Height));
                }
                ScrollablePanel.SetBounds(g, new Rectangle(b.X + button, b.Y, Math.Max(0, b.Width - 2 * button), b.Height));
            }
            else
            {
                if (show)
                {
                    ButtonPrevious.SetBounds(g, new Rectangle(b.X, b.Y, b.Width, button));
                    ButtonNext.SetBounds(g, new Rectangle(b.X, b.Bottom - button, b.Width, button));
                }
                ScrollablePanel.SetBounds(g, new Rectangle(b.X, b.Y + button, b.Width, Math.Max(0, b.Height - 2 * button)));
            }
            // Re-clamps the offset to the new size.
            ScrollablePanel.ScrollPosition = overflow ? ScrollablePanel.ScrollPosition : Point.Empty;
            var p = ScrollablePanel.ScrollPosition;
            int offset = Horizontal ? p.X : p.Y;
            ButtonPrevious.Enabled = offset < 0;
            ButtonNext.Enabled = c != null && Along(c.Size) + offset > Along(ScrollablePanel.ContentBounds.Size);
        }

        private class ScrollButton : RepeatButtonElement
        {
            private readonly ScrollableStackPanel _panel;

            public ScrollButton(ScrollableStackPanel panel) => _panel = panel;

            protected override void OnStateChanged(ElementFlags oldFlags)
            {
                base.OnStateChanged(oldFlags);
                if (IsHot != ((oldFlags & ElementFlags.Hot) != 0))
                    _panel.HoverChanged(this);
            }
        }
    }
}
