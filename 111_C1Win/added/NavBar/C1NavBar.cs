// The older command library's navigation bar (C1.Win.CalviNix.C1NavBar and C1NavBarPanel, in no part; the built
// command library holds none under another name), which the editions' name steps read as C1.Win.Command's: the theme
// designer's base-theme-properties editor and navigation-bar preview (080/074) and the report designer's chart data
// editor (236). Written from their calls: a header with the selected panel's caption (or its button's panel header)
// and image and a collapse button, the selected panel below it, and one button a panel at the bottom that selects it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.Command
{
    /// <summary>The navigation bar's visual style (the older command library's VisualStyle, as the theme designer sets it).</summary>
    public enum NavBarVisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver
    }

    /// <summary>A navigation bar: panels selected by the buttons at its bottom.</summary>
    public class C1NavBar : Control, ISupportInitialize
    {
        private const int c_HeaderHeight = 24;
        private readonly C1NavBarPanelCollection _panels;
        private readonly List<C1NavBarPanel> _defaultArrangement = new List<C1NavBarPanel>();
        private int _selectedIndex = -1;
        private bool _collapsed;
        private int _buttonHeight = 32;
        private Image _panelHeaderImage;
        private int _initCount;
        private readonly C1NavBarStyle _style;

        public C1NavBar()
        {
            _panels = new C1NavBarPanelCollection(this);
            _style = new C1NavBarStyle(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>The panels, in the order of their buttons.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1NavBarPanelCollection Panels
        {
            get { return _panels; }
        }

        /// <summary>Whether the header shows the collapse button.</summary>
        public bool AllowCollapse { get; set; }

        /// <summary>Whether the bar is collapsed (its panel hidden).</summary>
        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (_collapsed == value)
                    return;
                _collapsed = value;
                PerformLayout();
                Invalidate();
            }
        }

        /// <summary>The height of each button.</summary>
        public int ButtonHeight
        {
            get { return _buttonHeight; }
            set
            {
                _buttonHeight = Math.Max(value, 1);
                PerformLayout();
                Invalidate();
            }
        }

        /// <summary>The margins around the buttons' area (Style.Button.Margins).</summary>
        public Padding ButtonMargins
        {
            get { return _style.Button.Margins; }
            set { _style.Button.Margins = value; }
        }

        /// <summary>The margins around the grip between the panel and the buttons (Style.Grip.Margins).</summary>
        public Padding GripMargins
        {
            get { return _style.Grip.Margins; }
            set { _style.Grip.Margins = value; }
        }

        /// <summary>The style of the bar's parts: the buttons' and the grip's margins.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1NavBarStyle Style
        {
            get { return _style; }
        }

        /// <summary>Whether the bar offers its options menu (which panels' buttons it shows, in what order).</summary>
        public bool ShowOptionsMenu { get; set; } = true;

        /// <summary>The size the buttons' images are drawn in.</summary>
        public Size ImageScalingSize { get; set; } = new Size(16, 16);

        /// <summary>The bar's visual style.</summary>
        public NavBarVisualStyle VisualStyle { get; set; }

        /// <summary>The visual style the bar's parts take by default.</summary>
        public NavBarVisualStyle VisualStyleBase { get; set; }

        /// <summary>The image shown in the header beside the selected panel's caption.</summary>
        public Image PanelHeaderImage
        {
            get { return _panelHeaderImage; }
            set
            {
                _panelHeaderImage = value;
                Invalidate();
            }
        }

        /// <summary>The index of the selected panel's button; -1 for none.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedButtonIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= _panels.Count)
                    throw new ArgumentOutOfRangeException(nameof(value));
                if (_selectedIndex == value)
                    return;
                _selectedIndex = value;
                for (int i = 0; i < _panels.Count; i++)
                    _panels[i].Visible = i == _selectedIndex;
                PerformLayout();
                Invalidate();
                OnSelectedPanelChanged(EventArgs.Empty);
            }
        }

        /// <summary>The selected panel; null for none.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1NavBarPanel SelectedPanel
        {
            get { return _selectedIndex >= 0 && _selectedIndex < _panels.Count ? _panels[_selectedIndex] : null; }
        }

        /// <summary>The selected panel's button; null for none.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1NavBarButton SelectedButton
        {
            get { return SelectedPanel?.Button; }
        }

        /// <summary>Raised when another panel is selected.</summary>
        public event EventHandler SelectedPanelChanged;

        /// <summary>Raised when the header's collapse button is clicked; cancel it to keep the bar as it is.</summary>
        public event CancelEventHandler CollapseButtonClick;

        /// <summary>Takes the panels' present order as the arrangement the bar returns to.</summary>
        public void SaveDefaultArrangement()
        {
            _defaultArrangement.Clear();
            _defaultArrangement.AddRange(_panels);
        }

        void ISupportInitialize.BeginInit()
        {
            _initCount++;
        }

        void ISupportInitialize.EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
                PerformLayout();
        }

        protected virtual void OnSelectedPanelChanged(EventArgs e)
        {
            SelectedPanelChanged?.Invoke(this, e);
        }

        protected virtual void OnCollapseButtonClick(CancelEventArgs e)
        {
            CollapseButtonClick?.Invoke(this, e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // A panel placed on the bar directly (Controls.Add) is one of its panels too.
            C1NavBarPanel panel = e.Control as C1NavBarPanel;
            if (panel != null && !_panels.Contains(panel))
                _panels.Add(panel);
        }

        internal void PanelAdded(C1NavBarPanel panel)
        {
            panel.Visible = false;
            if (panel.Parent != this)
                Controls.Add(panel);
            int index = _panels.IndexOf(panel);
            if (_selectedIndex < 0)
            {
                SelectedButtonIndex = index;
                return;
            }
            // The selected panel stays selected at its new index.
            if (index <= _selectedIndex)
                _selectedIndex++;
            PerformLayout();
            Invalidate();
        }

        internal void PanelRemoved(C1NavBarPanel panel, int index)
        {
            Controls.Remove(panel);
            _defaultArrangement.Remove(panel);
            if (index == _selectedIndex)
            {
                // The next panel (or the last, when the removed one was last) takes the selection.
                _selectedIndex = -1;
                SelectedButtonIndex = Math.Min(index, _panels.Count - 1);
                return;
            }
            // The selected panel stays selected at its new index.
            if (index < _selectedIndex)
                _selectedIndex--;
            PerformLayout();
            Invalidate();
        }

        private Rectangle HeaderRectangle
        {
            get { return new Rectangle(0, 0, ClientSize.Width, c_HeaderHeight); }
        }

        private Rectangle CollapseButtonRectangle
        {
            get { return new Rectangle(ClientSize.Width - c_HeaderHeight, 0, c_HeaderHeight, c_HeaderHeight); }
        }

        private Rectangle ButtonRectangle(int index)
        {
            int top = ClientSize.Height - ButtonMargins.Bottom - (_panels.Count - index) * _buttonHeight;
            return new Rectangle(ButtonMargins.Left, top, Math.Max(ClientSize.Width - ButtonMargins.Horizontal, 0), _buttonHeight);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            C1NavBarPanel selected = SelectedPanel;
            if (selected == null)
                return;
            int top = c_HeaderHeight + GripMargins.Top;
            int bottom = ClientSize.Height - ButtonMargins.Vertical - _panels.Count * _buttonHeight - GripMargins.Bottom;
            selected.Visible = !_collapsed;
            selected.Bounds = new Rectangle(0, top, ClientSize.Width, Math.Max(bottom - top, 0));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle header = HeaderRectangle;
            using (var brush = new SolidBrush(SystemColors.ControlDark))
                g.FillRectangle(brush, header);
            int x = 4;
            if (_panelHeaderImage != null)
            {
                g.DrawImage(_panelHeaderImage, new Rectangle(x, (header.Height - 16) / 2, 16, 16));
                x += 20;
            }
            C1NavBarButton selectedButton = SelectedButton;
            if (selectedButton != null)
                TextRenderer.DrawText(g, selectedButton.PanelHeader ?? selectedButton.Text, new Font(Font, FontStyle.Bold), new Rectangle(x, 0, header.Width - x - c_HeaderHeight, header.Height),
                    SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (AllowCollapse)
                TextRenderer.DrawText(g, _collapsed ? "»" : "«", Font, CollapseButtonRectangle, SystemColors.ControlLightLight,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            for (int i = 0; i < _panels.Count; i++)
            {
                Rectangle r = ButtonRectangle(i);
                C1NavBarButton button = _panels[i].Button;
                using (var brush = new SolidBrush(i == _selectedIndex ? SystemColors.ControlLight : SystemColors.Control))
                    g.FillRectangle(brush, r);
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                int textLeft = r.X + 6;
                Image image = button.Image ?? button.SmallImage;
                if (image != null)
                {
                    Size size = ImageScalingSize.Height > r.Height - 4 ? new Size(r.Height - 4, r.Height - 4) : ImageScalingSize;
                    g.DrawImage(image, new Rectangle(textLeft, r.Y + (r.Height - size.Height) / 2, size.Width, size.Height));
                    textLeft += size.Width + 6;
                }
                TextRenderer.DrawText(g, button.Text, Font, new Rectangle(textLeft, r.Y, r.Right - textLeft, r.Height), ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            if (AllowCollapse && CollapseButtonRectangle.Contains(e.Location))
            {
                var args = new CancelEventArgs();
                OnCollapseButtonClick(args);
                if (!args.Cancel)
                    Collapsed = !Collapsed;
                return;
            }
            for (int i = 0; i < _panels.Count; i++)
            {
                if (ButtonRectangle(i).Contains(e.Location))
                {
                    SelectedButtonIndex = i;
                    return;
                }
            }
        }
    }

    /// <summary>A panel of the navigation bar, selected by its button.</summary>
    public class C1NavBarPanel : Panel
    {
        public C1NavBarPanel()
        {
            Button = new C1NavBarButton(this);
        }

        /// <summary>The panel's button.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1NavBarButton Button { get; private set; }
    }

    /// <summary>The button of a navigation bar panel: its caption and images.</summary>
    public class C1NavBarButton
    {
        private readonly C1NavBarPanel _panel;
        private string _text = string.Empty;
        private string _panelHeader;
        private Image _image;
        private Image _smallImage;

        internal C1NavBarButton(C1NavBarPanel panel)
        {
            _panel = panel;
        }

        /// <summary>The caption (also the header's, while the panel is selected).</summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                _panel.Parent?.Invalidate();
            }
        }

        /// <summary>The header's caption while the panel is selected; null for the button's caption.</summary>
        public string PanelHeader
        {
            get { return _panelHeader; }
            set
            {
                _panelHeader = value;
                _panel.Parent?.Invalidate();
            }
        }

        /// <summary>The button's image.</summary>
        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                _panel.Parent?.Invalidate();
            }
        }

        /// <summary>The button's small image.</summary>
        public Image SmallImage
        {
            get { return _smallImage; }
            set
            {
                _smallImage = value;
                _panel.Parent?.Invalidate();
            }
        }
    }

    /// <summary>The panels of a navigation bar.</summary>
    public class C1NavBarPanelCollection : Collection<C1NavBarPanel>
    {
        private readonly C1NavBar _owner;

        internal C1NavBarPanelCollection(C1NavBar owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, C1NavBarPanel item)
        {
            base.InsertItem(index, item);
            _owner.PanelAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            C1NavBarPanel panel = this[index];
            base.RemoveItem(index);
            _owner.PanelRemoved(panel, index);
        }

        protected override void SetItem(int index, C1NavBarPanel item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }

    /// <summary>The style of a navigation bar's parts.</summary>
    public class C1NavBarStyle
    {
        internal C1NavBarStyle(C1NavBar owner)
        {
            Button = new C1NavBarPartStyle(owner);
            Grip = new C1NavBarPartStyle(owner);
        }

        /// <summary>The buttons' area.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1NavBarPartStyle Button { get; private set; }

        /// <summary>The grip between the panel and the buttons.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1NavBarPartStyle Grip { get; private set; }
    }

    /// <summary>The style of one part of a navigation bar: its margins.</summary>
    public class C1NavBarPartStyle
    {
        private readonly C1NavBar _owner;
        private Padding _margins;

        internal C1NavBarPartStyle(C1NavBar owner)
        {
            _owner = owner;
        }

        /// <summary>The margins around the part.</summary>
        public Padding Margins
        {
            get { return _margins; }
            set
            {
                _margins = value;
                _owner.PerformLayout();
                _owner.Invalidate();
            }
        }
    }
}
