// The older command library's outlook bar (C1.Win.CalviNix.C1OutBar and C1OutPage, in no part; the built command
// library, 111, holds none under another name), read for those names in the setting primitive (ReadEdition.targets).
// Written from its calls: a bar of pages, each a title button over its content; the selected page shows its content
// between the titles above it and the titles below it, and a click on a title selects that page.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.OutBar
{
    /// <summary>A bar of stacked pages of which one, the selected, shows its content.</summary>
    public class C1OutBar : Control, ISupportInitialize
    {
        private C1OutPage _selectedPage;

        /// <summary>The images the pages' titles take by index.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>Whether the selected page shows scroll buttons when its content does not fit (it scrolls instead).</summary>
        public bool ShowScrollButtons { get; set; }

        /// <summary>The page whose content shows; null when the bar holds no visible page.</summary>
        [Browsable(false)]
        public C1OutPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                if (value != null && value.Parent != this)
                    throw new ArgumentException("The page is not on this bar.", "value");
                if (_selectedPage == value)
                    return;
                _selectedPage = value;
                PerformLayout();
                OnSelectedPageChanged(EventArgs.Empty);
            }
        }

        /// <summary>Raised when another page is selected.</summary>
        public event EventHandler SelectedPageChanged;

        protected virtual void OnSelectedPageChanged(EventArgs e)
        {
            SelectedPageChanged?.Invoke(this, e);
        }

        /// <summary>Gives the theme to every page's content.</summary>
        public void ThemeChanged(object theme)
        {
            C1Theme c1Theme = theme as C1Theme;
            if (c1Theme == null)
                return;
            foreach (Control page in Controls)
                C1ThemeController.ApplyThemeToControlTree(page, c1Theme);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            C1OutPage page = e.Control as C1OutPage;
            if (page != null && _selectedPage == null && page.Visible)
                _selectedPage = page;
            e.Control.VisibleChanged += Page_VisibleChanged;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            e.Control.VisibleChanged -= Page_VisibleChanged;
            base.OnControlRemoved(e);
            if (e.Control == _selectedPage)
                SelectedPage = FirstVisiblePage();
        }

        private void Page_VisibleChanged(object sender, EventArgs e)
        {
            if (sender == _selectedPage && !_selectedPage.Visible)
                SelectedPage = FirstVisiblePage();
            else if (_selectedPage == null && ((Control)sender).Visible)
                SelectedPage = sender as C1OutPage;
            PerformLayout();
        }

        private C1OutPage FirstVisiblePage()
        {
            foreach (Control control in Controls)
            {
                C1OutPage page = control as C1OutPage;
                if (page != null && page.Visible)
                    return page;
            }
            return null;
        }

        /// <summary>
        /// Stacks the visible pages: each unselected page is its title's height; the selected page takes the rest.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int titles = 0;
            foreach (Control control in Controls)
                if (control is C1OutPage && control.Visible && control != _selectedPage)
                    titles += ((C1OutPage)control).TitleHeight;
            int y = 0;
            Size client = ClientSize;
            // Controls are indexed in the order they were added, so the pages stand top to bottom in that order.
            for (int i = 0; i < Controls.Count; i++)
            {
                C1OutPage page = Controls[i] as C1OutPage;
                if (page == null || !page.Visible)
                    continue;
                int height = page == _selectedPage ? Math.Max(page.TitleHeight, client.Height - titles) : page.TitleHeight;
                page.SetBounds(0, y, client.Width, height);
                y += height;
            }
        }

        void ISupportInitialize.BeginInit()
        {
            SuspendLayout();
        }

        void ISupportInitialize.EndInit()
        {
            ResumeLayout(true);
        }
    }

    /// <summary>A page of an outlook bar: a title button over the page's content.</summary>
    public class C1OutPage : Panel
    {
        private const int c_TitleHeight = 24;
        private int _imageIndex = -1;

        public C1OutPage()
        {
            Padding = new Padding(0, c_TitleHeight, 0, 0);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>The height of the page's title button.</summary>
        public int TitleHeight
        {
            get { return c_TitleHeight; }
        }

        /// <summary>The title's image in the bar's image list; -1 for none.</summary>
        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                _imageIndex = value;
                Invalidate();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle title = new Rectangle(0, 0, Width, c_TitleHeight);
            ControlPaint.DrawButton(e.Graphics, title, ButtonState.Normal);
            int x = 4;
            C1OutBar bar = Parent as C1OutBar;
            if (bar != null && bar.ImageList != null && _imageIndex >= 0 && _imageIndex < bar.ImageList.Images.Count)
            {
                Image image = bar.ImageList.Images[_imageIndex];
                e.Graphics.DrawImage(image, x, (c_TitleHeight - image.Height) / 2);
                x += image.Width + 4;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, Width - x, c_TitleHeight), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }

        /// <summary>A click on the title selects the page.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            C1OutBar bar = Parent as C1OutBar;
            if (bar != null && e.Y < c_TitleHeight)
                bar.SelectedPage = this;
        }
    }
}
