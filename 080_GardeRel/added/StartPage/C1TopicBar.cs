// The older command library's topic bar (C1.Win.CalviNix.C1TopicBar, in no part; the built command library, 111,
// holds none under another name), read for that name in the start page (ReadEdition.targets). Written from the start
// page's calls: a bar of pages, each a caption (text and image) over its links; a click on a link raises LinkClick.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GardeRel.Controls.ThemeTree;

namespace GardeRel.Controls.TopicBar
{
    /// <summary>A bar of topic pages, each showing its caption over a list of links.</summary>
    public class C1TopicBar : Panel, ISupportInitialize
    {
        private readonly C1TopicPageCollection _pages;
        private int _initCount;

        public C1TopicBar()
        {
            _pages = new C1TopicPageCollection(this);
            AutoScroll = true;
        }

        /// <summary>The pages, top to bottom.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1TopicPageCollection Pages
        {
            get { return _pages; }
        }

        /// <summary>The images the pages and links take by index, where a page has no list of its own.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>The bar's visual style.</summary>
        public CommandVisualStyle VisualStyle { get; set; }

        /// <summary>Raised when a link is clicked.</summary>
        public event C1TopicBarClickEventHandler LinkClick;

        void ISupportInitialize.BeginInit()
        {
            _initCount++;
        }

        void ISupportInitialize.EndInit()
        {
            if (_initCount > 0 && --_initCount == 0)
                RebuildItems();
        }

        /// <summary>Raises <see cref="LinkClick"/> for the link.</summary>
        protected virtual void OnLinkClick(C1TopicBarClickEventArgs e)
        {
            LinkClick?.Invoke(this, e);
        }

        /// <inheritdoc/>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Texts and links set after the items were made (the start page localizes them, refills its recent list)
            // show once the bar is laid out again.
            if (_initCount == 0 && !IsDisposed)
                RebuildItems();
            base.OnLayout(levent);
        }

        internal void ItemsChanged()
        {
            if (_initCount == 0 && IsHandleCreated)
                PerformLayout();
        }

        // One caption label a page and one link label a link, stacked top to bottom.
        private void RebuildItems()
        {
            _initCount++;
            try
            {
                SuspendLayout();
                while (Controls.Count > 0)
                    Controls[0].Dispose();
                int y = 4;
                int width = Math.Max(ClientSize.Width - 8, 0);
                foreach (C1TopicPage page in _pages)
                {
                    ImageList images = page.ImageList ?? ImageList;
                    var caption = new Label
                    {
                        Text = page.Text,
                        Font = new Font(Font, FontStyle.Bold),
                        TextAlign = ContentAlignment.MiddleLeft,
                        BackColor = Color.Transparent,
                    };
                    y = AddItem(caption, images, page.ImageIndex, 4, y, width, Font.Height + 10);
                    foreach (C1TopicLink link in page.Links)
                    {
                        var label = new LinkLabel
                        {
                            Text = link.Text,
                            Tag = link,
                            TextAlign = ContentAlignment.MiddleLeft,
                            BackColor = Color.Transparent,
                        };
                        label.LinkClicked += (sender, e) => OnLinkClick(new C1TopicBarClickEventArgs((C1TopicLink)((Control)sender).Tag));
                        y = AddItem(label, images, link.ImageIndex, 16, y, width, Font.Height + 6);
                    }
                    y += 8;
                }
                AutoScrollMinSize = new Size(0, y);
                ResumeLayout(false);
            }
            finally
            {
                _initCount--;
            }
        }

        // Places a caption or link at the row's top, after its image (when the index names one), up to the right edge
        // (width + 4); gives the next row's top.
        private int AddItem(Label label, ImageList images, int imageIndex, int x, int y, int width, int height)
        {
            if (images != null && imageIndex >= 0 && imageIndex < images.Images.Count)
            {
                Controls.Add(new PictureBox
                {
                    Image = images.Images[imageIndex],
                    SizeMode = PictureBoxSizeMode.CenterImage,
                    BackColor = Color.Transparent,
                    Bounds = new Rectangle(x, y, images.ImageSize.Width, height),
                });
                x += images.ImageSize.Width + 4;
            }
            label.Bounds = new Rectangle(x, y, Math.Max(width + 4 - x, 0), height);
            Controls.Add(label);
            return label.Bottom + 2;
        }
    }

    /// <summary>A page of the topic bar: a caption and its links.</summary>
    public class C1TopicPage
    {
        private string _text = string.Empty;
        internal C1TopicBar Owner;

        public C1TopicPage()
        {
            Links = new C1TopicLinkCollection(this);
            ImageIndex = -1;
        }

        /// <summary>The caption.</summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                Owner?.ItemsChanged();
            }
        }

        /// <summary>The caption's image in <see cref="ImageList"/> (or the bar's); -1 for none.</summary>
        public int ImageIndex { get; set; }

        /// <summary>The images of the caption and the links.</summary>
        public ImageList ImageList { get; set; }

        /// <summary>The links, top to bottom.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1TopicLinkCollection Links { get; private set; }
    }

    /// <summary>A link of a topic page.</summary>
    public class C1TopicLink
    {
        private string _text = string.Empty;
        internal C1TopicPage Page;

        public C1TopicLink()
        {
            ImageIndex = -1;
        }

        /// <summary>A link with its text, tool tip, image index and tag.</summary>
        public C1TopicLink(string text, string toolTipText, int imageIndex, object tag)
        {
            _text = text ?? string.Empty;
            ToolTipText = toolTipText;
            ImageIndex = imageIndex;
            Tag = tag;
        }

        /// <summary>The link's text.</summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                Page?.Owner?.ItemsChanged();
            }
        }

        /// <summary>The tool tip's text.</summary>
        public string ToolTipText { get; set; }

        /// <summary>The image in the page's (or bar's) image list; -1 for none.</summary>
        public int ImageIndex { get; set; }

        /// <summary>The data the link carries.</summary>
        public object Tag { get; set; }
    }

    /// <summary>The pages of a topic bar.</summary>
    public class C1TopicPageCollection : Collection<C1TopicPage>
    {
        private readonly C1TopicBar _owner;

        internal C1TopicPageCollection(C1TopicBar owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, C1TopicPage item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
            _owner.ItemsChanged();
        }

        protected override void SetItem(int index, C1TopicPage item)
        {
            this[index].Owner = null;
            item.Owner = _owner;
            base.SetItem(index, item);
            _owner.ItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.ItemsChanged();
        }

        protected override void ClearItems()
        {
            foreach (C1TopicPage page in this)
                page.Owner = null;
            base.ClearItems();
            _owner.ItemsChanged();
        }
    }

    /// <summary>The links of a topic page.</summary>
    public class C1TopicLinkCollection : Collection<C1TopicLink>
    {
        private readonly C1TopicPage _page;

        internal C1TopicLinkCollection(C1TopicPage page)
        {
            _page = page;
        }

        protected override void InsertItem(int index, C1TopicLink item)
        {
            item.Page = _page;
            base.InsertItem(index, item);
            _page.Owner?.ItemsChanged();
        }

        protected override void SetItem(int index, C1TopicLink item)
        {
            this[index].Page = null;
            item.Page = _page;
            base.SetItem(index, item);
            _page.Owner?.ItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Page = null;
            base.RemoveItem(index);
            _page.Owner?.ItemsChanged();
        }

        protected override void ClearItems()
        {
            foreach (C1TopicLink link in this)
                link.Page = null;
            base.ClearItems();
            _page.Owner?.ItemsChanged();
        }
    }

    /// <summary>The link a click on the topic bar hit.</summary>
    public class C1TopicBarClickEventArgs : EventArgs
    {
        public C1TopicBarClickEventArgs(C1TopicLink link)
        {
            Link = link;
        }

        /// <summary>The link clicked.</summary>
        public C1TopicLink Link { get; private set; }
    }

    /// <summary>Handles <see cref="C1TopicBar.LinkClick"/>.</summary>
    public delegate void C1TopicBarClickEventHandler(object sender, C1TopicBarClickEventArgs e);
}
