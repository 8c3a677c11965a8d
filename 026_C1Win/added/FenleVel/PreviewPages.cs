using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    // The pages the preview pane shows, in no part: written from the pane's, the document handlers' and
    // the thumbnail view's callers (Pages.Add/Insert/Clear/indexer, BeginChanges/EndChanges, PagesChanging/PagesChanged,
    // ClonePageImages; a page's GetImage/RefreshImage).

    /// <summary>Handles PreviewPages.PagesChanging and PagesChanged.</summary>
    public delegate void PagesChangeEventHandler(object sender, PagesChangeEventArgs e);

    /// <summary>A page shown in the preview: it gives the image drawn for the page.</summary>
    public abstract class PreviewPageBase : IDisposable
    {
        /// <summary>The page's image (the page keeps it; callers do not dispose it).</summary>
        /// <param name="renderInputControls">Whether input controls of the page are drawn into the image.</param>
        public abstract Image GetImage(bool renderInputControls);

        /// <summary>Drops the page's image so that it is drawn anew on the next GetImage.</summary>
        public abstract void RefreshImage();

        /// <summary>Releases the page's image.</summary>
        public virtual void Dispose()
        {
        }

        /// <summary>The hyperlinks of the page, looked up by the pane from its document handler on first use.</summary>
        public C1HyperlinkInfoCollection HyperlinksMap { get; set; }
    }

    /// <summary>A page given as a ready image (a PrintDocument's page or an image of a page list).</summary>
    public class PreviewPageSimple : PreviewPageBase
    {
        private Image _image;

        public PreviewPageSimple(Image image)
        {
            _image = image;
        }

        public override Image GetImage(bool renderInputControls)
        {
            return _image;
        }

        public override void RefreshImage()
        {
            // The image is the page itself: there is nothing to draw again.
        }

        public override void Dispose()
        {
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
    }

    /// <summary>
    /// The list of the pages the preview shows. Each change raises PagesChanging before and PagesChanged after it;
    /// between BeginChanges and EndChanges the changes are announced once, as a reset, when EndChanges closes the
    /// outermost bracket (pages appended inside a bracket opened with BeginChanges(true) are still announced one by
    /// one, so that the pane shows a document while it is generated).
    /// </summary>
    public class PreviewPages : IEnumerable<PreviewPageBase>
    {
        private readonly List<PreviewPageBase> _pages = new List<PreviewPageBase>();
        private int _changesLevel;
        private bool _announceAppends;
        private bool _changedInBracket;

        /// <summary>Occurs before the pages change.</summary>
        public event PagesChangeEventHandler PagesChanging;

        /// <summary>Occurs after the pages changed.</summary>
        public event PagesChangeEventHandler PagesChanged;

        /// <summary>The number of pages.</summary>
        public int Count
        {
            get { return _pages.Count; }
        }

        /// <summary>Gets or replaces (and disposes the replaced) page at an index.</summary>
        public PreviewPageBase this[int index]
        {
            get { return _pages[index]; }
            set
            {
                PreviewPageBase old = _pages[index];
                if (old == value)
                    return;
                PagesChangeEventArgs e = new PagesChangeEventArgs(PagesChangeTypeEnum.PageChanged, index, index);
                OnChanging(e, false);
                _pages[index] = value;
                if (old != null)
                    old.Dispose();
                OnChanged(e, false);
            }
        }

        /// <summary>Appends a page.</summary>
        public void Add(PreviewPageBase page)
        {
            PagesChangeEventArgs e = new PagesChangeEventArgs(PagesChangeTypeEnum.PageAppended, _pages.Count);
            OnChanging(e, true);
            _pages.Add(page);
            OnChanged(e, true);
        }

        /// <summary>Inserts a page at an index (appends it when the index is the page count).</summary>
        public void Insert(int index, PreviewPageBase page)
        {
            if (index == _pages.Count)
            {
                Add(page);
                return;
            }
            PagesChangeEventArgs e = new PagesChangeEventArgs(PagesChangeTypeEnum.PageAdded, index);
            OnChanging(e, false);
            _pages.Insert(index, page);
            OnChanged(e, false);
        }

        /// <summary>Removes (and disposes) the page at an index.</summary>
        public void RemoveAt(int index)
        {
            PreviewPageBase old = _pages[index];
            PagesChangeEventArgs e = new PagesChangeEventArgs(PagesChangeTypeEnum.PageDeleted, -1, index);
            OnChanging(e, false);
            _pages.RemoveAt(index);
            if (old != null)
                old.Dispose();
            OnChanged(e, false);
        }

        /// <summary>Removes (and disposes) all pages.</summary>
        public void Clear()
        {
            PagesChangeEventArgs e = new PagesChangeEventArgs(PagesChangeTypeEnum.Reset);
            OnChanging(e, false);
            foreach (PreviewPageBase page in _pages)
                if (page != null)
                    page.Dispose();
            _pages.Clear();
            OnChanged(e, false);
        }

        /// <summary>Opens a bracket of changes announced together by EndChanges.</summary>
        public void BeginChanges()
        {
            BeginChanges(false);
        }

        /// <summary>
        /// Opens a bracket of changes announced together by EndChanges; with <paramref name="announceAppends"/>,
        /// appended pages are still announced one by one.
        /// </summary>
        public void BeginChanges(bool announceAppends)
        {
            if (_changesLevel == 0)
            {
                _announceAppends = announceAppends;
                _changedInBracket = false;
            }
            _changesLevel++;
        }

        /// <summary>Closes a bracket of changes; the outermost one announces its changes as a reset.</summary>
        public void EndChanges()
        {
            if (_changesLevel == 0)
                return;
            _changesLevel--;
            if (_changesLevel == 0 && _changedInBracket)
            {
                _changedInBracket = false;
                PagesChangeEventArgs e = new PagesChangeEventArgs(PagesChangeTypeEnum.Reset);
                if (PagesChanging != null)
                    PagesChanging(this, e);
                if (PagesChanged != null)
                    PagesChanged(this, e);
            }
        }

        /// <summary>
        /// Copies of the pages' images, in page order (the preview prints them: the print manager disposes the copies).
        /// </summary>
        public List<Image> ClonePageImages()
        {
            List<Image> images = new List<Image>(_pages.Count);
            foreach (PreviewPageBase page in _pages)
            {
                Image image = page == null ? null : page.GetImage(false);
                if (image != null)
                    images.Add((Image)image.Clone());
            }
            return images;
        }

        public IEnumerator<PreviewPageBase> GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        private bool Announced(bool append)
        {
            return _changesLevel == 0 || (append && _announceAppends);
        }

        private void OnChanging(PagesChangeEventArgs e, bool append)
        {
            if (!Announced(append))
            {
                _changedInBracket = true;
                return;
            }
            if (PagesChanging != null)
                PagesChanging(this, e);
        }

        private void OnChanged(PagesChangeEventArgs e, bool append)
        {
            if (!Announced(append))
                return;
            if (PagesChanged != null)
                PagesChanged(this, e);
        }
    }
}
