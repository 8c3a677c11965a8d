/*
 * Shows one thumbnail per page of a connected FenleVelPane in a ListView and keeps the list, its
 * labels and its selection in step with the pane. Real page images are produced lazily: a 250 ms
 * timer calls _updateThumbnails, which finds the visible items, widens that range, and renders
 * pages into a shared ImageList. Slots in that list are recycled from pages that have left the
 * range, and _thumbImgPgIdxs records which page owns each slot. Pane events (PropertyChanged,
 * PagesChanging, PagesChanged) drive relabelling, slot bookkeeping and selection sync. When
 * ThumbnailNavigation is on, the control owner-draws its items and a ThumbnailNavigator overlays a
 * rectangle that can be dragged to pan or resized to zoom the pane.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using C1.Win.FenleVel;
using C1.FenleVel;
using C1.Win.FenleVel.Design;
using C1.Win.C1Themes.Shared;
using System.Collections;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// A ListView with stock enhancements as a thumbnail bar for FenleVelPane.
    /// You must set FenleVelThumbnailView.PreviewPane to your preview pane.
    /// </summary>
    [
    C1Description("FenleVelThumbnailView", "Displays a list of thumbnails representing the pages of the connected preview pane."),
    DesignTimeVisible(true),
    ToolboxItem(true),
    ToolboxBitmap(typeof(FenleVelThumbnailView), "FenleVelThumbnailView.png"),
    Designer(typeof(C1.Win.FenleVel.Design.FenleVelThumbnailViewDesigner))
    ]
    public class FenleVelThumbnailView : System.Windows.Forms.ListView,
        INotifyPropertyChanged,
        IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        ///////////////////////////////////////////////////////////////////////
        // Internal data:

        internal const int c_pageThumbSideLength = 96;
        /// <summary>
        /// Default page-label format; ShouldSerializePageNoFmt compares the instance format against
        /// it.
        /// </summary>
        private static readonly String c_pageNoFmt = Strings.Thumbnails.PageFmt;
        /// <summary>
        /// Label used when there is no owning view, no pane or no document to number the page.
        /// </summary>
        private static readonly String c_noPage = Strings.Thumbnails.UnknownPage;

        /// <summary>
        /// Stores information about a ListViewItem. This class is used to complement
        /// the bare-bones ThumbnailView by a connection to the preview pane so that pages
        /// can be generated when needed when they are scrolled into the view rectangle.
        /// </summary>
        private class ThumbnailItem : ListViewItem
        {
            /// <summary>
            /// Set by _updateThumbnails from MakeThumbnail's out rectangle when a real image is
            /// assigned. It stays Empty until then, and is also Empty when MakeThumbnail fell into
            /// its error branch; page zoom and the navigator's offsets are measured from it.
            /// </summary>
            private Rectangle _pageRect; // Rectangle in thumb image occupied by page image

            /// <summary>
            /// Starts on slot 0, the generic placeholder, so IsValid is false and the timer will
            /// render a real image for this item later.
            /// </summary>
            public ThumbnailItem()
            {
                _pageRect = Rectangle.Empty;
                this.ImageIndex = 0;
            }

            /// <summary>
            /// Needs the item to already be in a FenleVelThumbnailView so ListView is set; before
            /// Add, or in any other ListView, the label falls back to c_noPage. Callers therefore
            /// add the item first and refresh second.
            /// </summary>
            public void RefreshText()
            {
                FenleVelThumbnailView view = this.ListView as FenleVelThumbnailView;
                string txt;
                if (view != null)
                    txt = view._formatPageText(this.Index);
                else
                    txt = c_noPage;
                this.Text = txt;
            }
            /// <summary>
            /// Thumbnail pixels per page unit, taken from the heights. Example: PageRect height 88
            /// and page height 1100 give 0.08. A null pane yields 1, and an empty PageRect yields
            /// 0.
            /// </summary>
            public double GetPageZoom(FenleVelPane pane)
            {
                return (pane == null) ? 1 : 
                    (((double)this.PageRect.Height) / ((double)pane.GetPageSize(this.PageIdx).Height));
            }
            public Rectangle PageRect
            {
                get { return _pageRect; }
                set { _pageRect = value; }
            }
            /// <summary>
            /// Slot 0 is the shared placeholder, so only indices 1 and up mean a rendered page
            /// image is attached.
            /// </summary>
            public bool IsValid
            {
                get { return this.ImageIndex > 0;	}
            }
            /// <summary>
            /// Items map one-to-one, in order, onto pane pages, so the item index is the page
            /// index.
            /// </summary>
            public int PageIdx
            {
                get
                {
                    return this.Index;
                }
            }
        }

        /// <summary>
        /// Per-instance format passed to String.Format with the page number as {0}.
        /// </summary>
        private string _pageNoFmt = c_pageNoFmt;

        /// <summary>
        /// Changed only through the PreviewPane setter, which unhooks the old pane before storing
        /// and hooks the new one after.
        /// </summary>
        private FenleVelPane _previewPane = null;
        private bool _useImageAsThumbnail = false;
        /// <summary>
        /// Nesting depth of PagesChanging/PagesChanged pairs; only the outermost PagesChanged
        /// updates the list.
        /// </summary>
        private int _pagesChanging = 0;
        /// <summary>
        /// _thumbImgList.Images[0] is generic page. _thumbImgList.Images[1+] are page thumbnails.
        /// </summary>
        private System.Windows.Forms.ImageList _thumbImgList;
        // page index associated with each thumbnail. -1 means free (can be reused). -1 at 0.
        private System.Collections.ArrayList _thumbImgPgIdxs = new System.Collections.ArrayList();
        /// <summary>
        /// Logical thumbnail size before DPI scaling; the ImageList holds the DPI-scaled size,
        /// which may differ.
        /// </summary>
        private Size _thumbnailSize = new Size(c_pageThumbSideLength, c_pageThumbSideLength);
        /// <summary>
        /// This field and the next two are a snapshot of the view from the last successful
        /// thumbnail pass; _isViewChanged compares against them so idle ticks can skip work.
        /// </summary>
        private Rectangle _thumbLastClientRect = Rectangle.Empty;
        private Rectangle _thumbLast1stBounds = Rectangle.Empty;
        private int _thumbLastCount = 0;
        /// <summary>
        /// Re-entrancy counter: while above zero, _updateThumbnails returns at once. _clear and
        /// _reset raise it so a rebuild cannot trigger rendering halfway through.
        /// </summary>
        private int _updatingThumbnails = 0;
        /// <summary>
        /// Drives lazy thumbnail generation; each tick is cheap when nothing in the view moved.
        /// </summary>
        private System.Windows.Forms.Timer _idleTimer;
        /// <summary>
        /// Shared by _layoutItem's measuring and OnDrawItem's drawing so the measured box fits the
        /// drawn text.
        /// </summary>
        private StringFormat _textFormat;
        /// <summary>
        /// Null exactly when navigation is off; ThumbnailNavigation reads its state from this
        /// field.
        /// </summary>
        private ThumbnailNavigator _navigator;

        ///////////////////////////////////////////////////////////////////////
        // Init and Dispose:

        /// <summary>
        /// Constructs a FenleVelThumbnailView.
        /// </summary>
        public FenleVelThumbnailView()
        {
            // Must run before ThumbnailNavigation is set, because that setter calls _reset, which
            // clears _thumbImgList and so needs the list to exist.
            _init();
            // Creates the navigator and switches on owner drawing; with no pane attached yet, the
            // resulting _reset only leaves an empty list with the placeholder slot.
            this.ThumbnailNavigation = true;
            this._idleTimer = new System.Windows.Forms.Timer();
            // Four ticks a second; _updateThumbnails returns early unless the view changed, so
            // most ticks do little.
            this._idleTimer.Interval = 250;
            this._idleTimer.Tick += new EventHandler(this._idleTimer_Tick);
            this._idleTimer.Start();
        }

        // clean up any resources
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup happens only on explicit dispose, not from a finalizer.
            if (disposing)
            {
                // The timer is stopped and unhooked first so no tick can call _updateThumbnails
                // while items and images are being torn down.
                if (this._idleTimer != null)
                {
                    this._idleTimer.Stop();
                    this._idleTimer.Tick -= new EventHandler(this._idleTimer_Tick);
                    this._idleTimer.Dispose();
                    this._idleTimer = null;
                }
                try
                {
                    // Unhooks pane events and empties items and images; any exception here is
                    // swallowed so base disposal still runs.
                    _detachFromPane();
                    // dispose thumbnails
                    _thumbImgList.Images.Clear();
                }
                catch { /* paranoia */ }
            }
            base.Dispose(disposing);
        }

        ///////////////////////////////////////////////////////////////////////
        // VS extender support:

        #region Extender support

        private event C1WmComponentChangedHandler _c1wmComponentChangedHandler;

        /// <summary>
        /// Explicit interface event backed by a private delegate field; add and remove combine into
        /// and take out of that delegate.
        /// </summary>
        event C1WmComponentChangedHandler IC1WmComponentChanged.C1WmComponentChangedHandler
        {
            [SmartAssembly.Attributes.DoNotObfuscate]
            [System.Reflection.Obfuscation(Exclude = true)]
            add 
            {
                _c1wmComponentChangedHandler =
                (C1WmComponentChangedHandler)System.Delegate.Combine(
                _c1wmComponentChangedHandler, value);
            }
            [SmartAssembly.Attributes.DoNotObfuscate]
            [System.Reflection.Obfuscation(Exclude = true)]
            remove
            {
                _c1wmComponentChangedHandler =
                (C1WmComponentChangedHandler)System.Delegate.Remove(
                _c1wmComponentChangedHandler, value);
            }
        }

        /// <summary>
        /// Passes service requests to the component's own GetService, which answers from its site.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        object IC1WmComponentChanged.GetService(Type type)
        {
            return this.GetService(type);
        }

        // Implementing WndProc allows catching messages between WM_CREATE and WM_SHOWWINDOW:
        protected override void DefWndProc(ref Message m)
        {
            // This custom message is consumed here: the extender handlers run and the base window
            // procedure never sees it.
            if (m.Msg == 0x0500)  // WM_C1
            {
                if (_c1wmComponentChangedHandler != null)
                {
                    // The control is passed both as sender and as the component argument.
                    _c1wmComponentChangedHandler(this, this);
                }
                return;
            }

            base.DefWndProc(ref m);
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////
        // Other:

        private void _init()
        {
            // Centred on both axes with no wrapping or clipping, so a label stays on one line
            // centred in its box.
            _textFormat = new StringFormat(StringFormat.GenericDefault);
            _textFormat.FormatFlags |= (StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            _textFormat.LineAlignment = StringAlignment.Center;
            _textFormat.Alignment = StringAlignment.Center;
            _thumbImgList = new ImageList();
            // Reset to the default side length before DPI scaling is applied.
            _thumbnailSize = new Size(c_pageThumbSideLength, c_pageThumbSideLength);

            // For thumbnails other than 96x96, scale ImageList size to current DPI
            Size imgSize = C1.Win.FenleVel.Util.ScaleToDpi(_thumbnailSize);
            // Example: if ScaleToDpi returns 288x288, scale is 256/288, about 0.889. The image
            // size becomes 256x256 and the logical size becomes 96 times 0.889, about 85.3,
            // truncated to 85. The +0.01 keeps products that land just below a whole number from
            // being truncated one pixel short.
            if (imgSize.Width > 256 || imgSize.Height > 256)
            {
                // ImageList limit is 256 x 256, so scale down.
                float scale = 256.0f / Math.Max(imgSize.Width, imgSize.Height);
                imgSize.Width = (int)(imgSize.Width * scale + 0.01f);
                imgSize.Height = (int)(imgSize.Height * scale + 0.01f);
                _thumbnailSize.Width = (int)(_thumbnailSize.Width * scale + 0.01f);
                _thumbnailSize.Height = (int)(_thumbnailSize.Height * scale + 0.01f);
            }
            // The DPI-scaled size is what MakeThumbnail and _layoutItem use for rendering and
            // placement.
            _thumbImgList.ImageSize = imgSize;
            // Setting these props ensures invalidated event is raised (to update navigation overlay):
            this.HideSelection = false;
            // Items draw from this list; _updateThumbnails writes rendered pages into the same
            // instance.
            this.LargeImageList = _thumbImgList;
        }

        /// <summary>
        /// Default control size, narrow and tall to suit a vertical strip of thumbnails.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(128, 260); }
        }

        /// <summary>
        /// Order matters: events are hooked first, _reset then builds one item per page, and only
        /// after that can the pane's start page be selected.
        /// </summary>
        private void _attachToPane()
        {
            if (this.PreviewPane == null) return;

            this.PreviewPane.PropertyChanged += new PropertyChangedEventHandler(PreviewPane_PropertyChanged);
            this.PreviewPane.Pages.PagesChanging += new PagesChangeEventHandler(Pages_PagesChanging);
            this.PreviewPane.Pages.PagesChanged += new PagesChangeEventHandler(Pages_PagesChanged);
            // The selection is synced to the pane after the rebuild, once the items exist.
            this._reset();
            // Runs after _reset, which restored the old selection index; this moves the selection
            // to the pane's start page.
            this.CurrentPageIdx = this.PreviewPane.StartPageIdx;
        }

        /// <summary>
        /// Must run while _previewPane still refers to the old pane, since it unsubscribes from
        /// that pane's events.
        /// </summary>
        private void _detachFromPane()
        {
            if (this.PreviewPane == null) return;

            this.PreviewPane.PropertyChanged -= new PropertyChangedEventHandler(PreviewPane_PropertyChanged);
            this.PreviewPane.Pages.PagesChanging -= new PagesChangeEventHandler(Pages_PagesChanging);
            this.PreviewPane.Pages.PagesChanged -= new PagesChangeEventHandler(Pages_PagesChanged);
            // Leaves no items and only the placeholder slot, so nothing refers to pages of the old
            // pane.
            this._clear();
        }

        /// <summary>
        /// Reports a change when items were added since the last snapshot, or the first item's
        /// bounds moved (scrolling), or the client area changed (resizing). A shrinking item count
        /// alone is not seen unless the bounds also change.
        /// </summary>
        private bool _isViewChanged()
        {
            if (_thumbLastCount < Items.Count)
            {
                return true;
            }
            // An empty list compares as Rectangle.Empty, matching what _setViewUpdated stores for
            // an empty list.
            Rectangle firstItemBounds = (Items.Count == 0) ? Rectangle.Empty : Items[0].Bounds;
            return (firstItemBounds != this._thumbLast1stBounds
                || this.ClientRectangle != _thumbLastClientRect);
        }

        /// <summary>
        /// Called only after a pass that rendered at least one thumbnail; a pass with nothing new
        /// leaves the old snapshot, so the scan repeats on later ticks.
        /// </summary>
        private void _setViewUpdated()
        {
            _thumbLastClientRect = this.ClientRectangle;
            _thumbLast1stBounds = (Items.Count == 0) ? Rectangle.Empty : Items[0].Bounds;
            _thumbLastCount = Items.Count;
        }

        /// <summary>
        /// With the count zeroed, any non-empty list reports a change on the next check, which
        /// forces a full scan.
        /// </summary>
        private void _forceViewChanged()
        {
            _thumbLast1stBounds = _thumbLastClientRect = Rectangle.Empty;
            _thumbLastCount = 0;
        }

        // Generate thumbnails for items now in view
        // Recycling thumbnails from the areas out of view
        private void _updateThumbnails()
        {
            // Guards against re-entry from events or layout raised during the pass, and against
            // running inside _clear and _reset.
            if (_updatingThumbnails > 0) return;

            ++_updatingThumbnails;
            try
            {
                // Checked first so idle ticks with an unchanged view cost only a few comparisons.
                if (!this._isViewChanged()) return;

                if (this._previewPane == null) return;

                if (!this.Visible) return;

                // The first search covers StartPageIdx-24 up to StartPageIdx+36, since the visible
                // items are most likely near the pane's start page.
                const int extra = 24;   // size will be extra*2
                const int extralong = 36;
                // Guards against the pane and the list briefly disagreeing on the page count.
                int pageCount = Math.Min(_previewPane.Pages.Count, this.Items.Count);
                // first visible item message search: start near StartPageIdx, inside (extra*2) span
                int updateBegIdx = -1;
                int updateEndIdx = pageCount;
                // Example: StartPageIdx 100 with 200 pages scans rows 76..135 first; if none is
                // visible it scans 0..75, and then 199 down to 136.
                int begIdx = Math.Max(0, _previewPane.StartPageIdx - extra);
                int endIdx = Math.Min(pageCount, _previewPane.StartPageIdx + extralong);
                for (int row= begIdx; row < endIdx; row++)
			    {
                    // An item counts as visible when its bounds touch the client rectangle at all.
                    if (this.ClientRectangle.IntersectsWith(this.Items[row].Bounds))
                    {
                        updateBegIdx = row;
                        break;
                    }
			    }
                // second visible item message search: start at beginning of items, inside (StartPageIdx > extra*2 ? extra*2 : StartPageIdx) span
                int middleIdx = endIdx;
                if (updateBegIdx == -1)
                {
                    // The second search covers everything before the first window.
                    endIdx = Math.Min(pageCount, begIdx);
                    begIdx = 0;
                    for (int row = begIdx; row < endIdx; row++)
			        {
                        if (this.ClientRectangle.IntersectsWith(this.Items[row].Bounds))
                        {
                            updateBegIdx = row;
                            break;
                        }
			        }
                }
                // last visible item message search: start at end of items, backward, inside (StartPageIdx > extra*2 ? extra*2 : StartPageIdx) span
                if (updateBegIdx == -1)
                {
                    // The backward search finds the last visible row, sets the end one past it,
                    // and keeps going until it meets a hidden row, whose successor becomes the
                    // start. If visibility runs down to middleIdx, no start is set and the pass
                    // ends.
                    endIdx = pageCount;
                    begIdx = middleIdx;
                    bool prevPaintable = false;
                    for (int row = endIdx - 1; row >= middleIdx; row--)
                    {
                        bool paintable = this.ClientRectangle.IntersectsWith(this.Items[row].Bounds);
                        if (!prevPaintable)
                        {
                            if (paintable)
                            {
                                updateEndIdx = row + 1;
                                prevPaintable = true;
                            }
                        }
                        else if (!paintable)
                        {
                            updateBegIdx = row + 1;
                            break;
                        }
                    }
                }

                // no visible message startindex to replace..., must be empty view...
                if (updateBegIdx == -1) return;

                // Makes sure slot 0 holds the placeholder; an existing one is kept.
                this._makeGenericThumbnail(false);

                // The first two searches found only a start, so the end is found by scanning
                // forward to the first hidden row. That hidden row is included in the range; if
                // every row to the end is visible, the end stays at pageCount.
                if (updateEndIdx == pageCount)
                {
                    for (int row = updateBegIdx; row < updateEndIdx; row++)
                    {
                        ListViewItem item = this.Items[row];
                        if (!this.ClientRectangle.IntersectsWith(item.Bounds))
                        {
                            updateEndIdx = row + 1;
                            break;
                        }
                    }
                }

                // The range is widened by its own length on both sides so nearby pages are ready
                // before they scroll in. Example: rows 10..14 visible and row 15 hidden give
                // 10..16, length 6, so rows 4..21 are rendered, within the list bounds.
                int len = updateEndIdx - updateBegIdx;
                updateBegIdx = Math.Max(0, updateBegIdx - len);
                updateEndIdx = Math.Min(pageCount, updateEndIdx + len);
                bool changed = false;
                for (int row = updateBegIdx; row < updateEndIdx; row++)
                {
                    ThumbnailItem item = this.Items[row] as ThumbnailItem;
                    // Items that already have a real image are skipped, so each pass renders only
                    // missing pages.
                    if (item == null || item.IsValid)
                    {
                        continue;
                    }
                    // Layout is suspended once, at the first item that needs an image, and resumed
                    // after the loop.
                    if (!changed)
                    {
                        changed = true;
                        SuspendLayout();
                    }

                    // arbitrarily recycle item
                    PreviewPageBase page = this.PreviewPane.Pages[row];
                    Rectangle pageRect;
                    Image img = this.MakeThumbnail(page.GetImage(true), out pageRect);

                    int imgIdx = 0;
                    // Finds the first slot above 0 whose owner lies outside the widened range;
                    // free slots marked -1 qualify. Slots owned by pages inside the range are
                    // never taken, so visible thumbnails are not lost.
                    for (int i = 1; i < _thumbImgPgIdxs.Count; i++)
                    {
                        int pgIdx = (int)_thumbImgPgIdxs[i];
                        if (pgIdx < updateEndIdx && pgIdx >= updateBegIdx)
                            continue;

                        // this image can be replaced; unhook it from its owner and dispose it:
                        int itmIdx = pgIdx; // page idx == item idx
                        // The slot's previous owner goes back to the placeholder unless it is -1
                        // or no longer a valid item index.
                        if (itmIdx >= 0 && itmIdx < this.Items.Count)
                        {
                            this.Items[itmIdx].ImageIndex = 0;  // 'in progress' placeholder 
                        }
                        // The old image is disposed before the new one replaces it in the same
                        // slot.
                        _thumbImgList.Images[i].Dispose();

                        _thumbImgList.Images[i] = img;
                        // Records the new owner so later passes and page edits can find this slot.
                        _thumbImgPgIdxs[i] = row;
                        imgIdx = i;
                        break;
                    }
                    // No slot could be reused, so the list grows by one.
                    if (imgIdx == 0)
                    {
                        // no image could be replaced, add a new one
                        _thumbImgList.Images.Add(img);
                        _thumbImgPgIdxs.Add(row);
                        imgIdx = _thumbImgList.Images.Count - 1;
                    }

                    // assign the page to the item (this causes repaint)
                    item.ImageIndex = imgIdx;
                    item.PageRect = pageRect;
                }
                // The snapshot is taken only when images were rendered, so a pass that found
                // nothing to do will run again on the next tick.
                if (changed)
                {
                    this._setViewUpdated();
                    this.ResumeLayout(false);
                }
                return;
            }
            catch { throw; }
            finally
            {
                // Runs on every exit path, including the early returns, so the guard cannot stay
                // raised.
                --_updatingThumbnails;
            }
        }

        /// <summary>
        /// ListView.Clear removes items and columns. The slot table and images are then emptied and
        /// the placeholder is rebuilt at slot 0 with owner -1, keeping both lists the same length.
        /// </summary>
        private void _clear()
        {
            ++_updatingThumbnails;
            try
            {
                this.Clear();
                this._thumbImgPgIdxs.Clear();
                this._thumbImgList.Images.Clear();
                // forceNew is true, but the list has just been emptied, so the placeholder is
                // simply added.
                this._makeGenericThumbnail(true);
            }
            finally { --_updatingThumbnails; }
        }
        /// <summary>
        /// Rebuilds one placeholder item per pane page, renders whatever is now visible, and
        /// restores the previous selection index. The layout suspend around it batches the item
        /// churn.
        /// </summary>
        private void _reset()
        {
            SuspendLayout();
            // Read before _clear, which drops the selection.
            int idx = CurrentPageIdx;
            _clear();
            ++_updatingThumbnails;
            try
            {
                if (_previewPane != null && _previewPane.Pages != null)
                {
                    // Items.Count equals i on each call, so _updatePageThumbnail always appends a
                    // new item here.
                    for (int i = 0; i < _previewPane.Pages.Count; i++)
                    {
                        _updatePageThumbnail(i);
                    }
                }
            }
            finally { --_updatingThumbnails; }
            // Called after the guard is lowered; inside the try block _updateThumbnails would
            // return at once. Forcing a change makes it scan even though nothing moved.
            this._forceViewChanged();
            this._updateThumbnails();
            // The index is applied only if it is still inside the new item range; otherwise
            // nothing is selected.
            CurrentPageIdx = idx;
            ResumeLayout();
        }

        // Creates or updates the thumbnail image representing unknown page (for item.ImageIndex == 0)
        private void _makeGenericThumbnail(bool forceNew)
        {
            // Without forceNew, an existing placeholder is kept; with it, the old image is
            // disposed and redrawn, for example after the image size changed.
            if (_thumbImgList.Images.Count > 0)
            {
                if (!forceNew) return;
                if (_thumbImgList.Images[0] != null)
                    _thumbImgList.Images[0].Dispose();
                // A null image makes MakeThumbnail draw a grey box shaped like an 8.5 by 11 page.
                _thumbImgList.Images[0] = this.MakeThumbnail((Image)null);
            }
            else
            {
                _thumbImgList.Images.Add(this.MakeThumbnail((Image)null));
                // Slot 0's owner entry is -1 to keep the two lists the same length; the recycling
                // loop starts at 1 and never touches it.
                _thumbImgPgIdxs.Add(-1);
            }
        }

        /// <summary>
        /// Either appends a new placeholder item (when pageIdx equals the item count) or sends an
        /// existing item back to the placeholder and frees its slot so the timer renders it again.
        /// Any index beyond the count makes the collection indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void _updatePageThumbnail(int pageIdx)
        {
            // update thumbnail in list
            if (pageIdx == this.Items.Count)
            {
                // new (empty) thumbnail
                ThumbnailItem item = new ThumbnailItem();
                this.Items.Add(item);
                // Refreshed after Add so the item can reach this view's label format.
                item.RefreshText();
            }
            else
            {
                // existing thumbnail
                ListViewItem item = this.Items[pageIdx];
                int leftoverIdx = item.ImageIndex;
                item.ImageIndex = 0;
                if (leftoverIdx > 0)
                {
                    // The freed slot keeps its image until the recycling loop reuses and disposes
                    // it.
                    this._thumbImgPgIdxs[leftoverIdx] = -1;
                }
            }
            // Forces the next timer pass to scan, since the view itself may not have moved.
            this._forceViewChanged();
        }

        /// <summary>
        /// Relabels every item from fromPageIdx to the end, because inserting or removing a page
        /// shifts the numbers of all later pages.
        /// </summary>
        private void _updateTexts(int fromPageIdx)
        {
            for (int i = fromPageIdx; i < this.Items.Count; i++)
            {
                ThumbnailItem item = this.Items[i] as ThumbnailItem;
                if (item != null)
                    item.RefreshText();
            }
        }

        /// <summary>
        /// Keeps slot owners equal to item indices after an insert or delete. Example: inserting at
        /// 5 with delta 1 moves an owner of 7 to 8, while owners below 5 and the free -1 entries
        /// stay.
        /// </summary>
        private void _shiftThumbOwners(int fromPageIdx, int delta)
        {
            for (int i = 1; i < _thumbImgPgIdxs.Count; i++)
            {
                int pgIdx = (int)_thumbImgPgIdxs[i];
                if (pgIdx >= fromPageIdx)
                    _thumbImgPgIdxs[i] = pgIdx + delta;
            }
        }

        /// <summary>
        /// The number shown comes from the pane's DocHandler.GetPageNo for this index, formatted
        /// through PageNoFmt; without a document the generic label is used.
        /// </summary>
        private String _formatPageText(int pageIdx)
        {
            if (this.PreviewPane != null && this.PreviewPane.Document != null)
                return String.Format(this.PageNoFmt, this._previewPane.DocHandler.GetPageNo(pageIdx));
            return c_noPage;
        }

        ///////////////////////////////////////////////////////////////////////
        // Event overrides and handlers:

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Any drag in progress is cancelled first because the navigation rectangle belongs to
            // the previously selected page.
            _endMouseOp(0, 0, true);
            int idx = this.CurrentPageIdx;
            // Selection drives the pane: the pane's start page is set only when exactly one item
            // is selected.
            if (idx >= 0)
                this.PreviewPane.StartPageIdx = idx;
            // The overlay is rebuilt around the newly selected item.
            if (ThumbnailNavigation)
                _refreshNavigator();
        }

        /// <summary>
        /// Thumbnails are rendered only while the control is visible.
        /// </summary>
        private void _idleTimer_Tick(object sender, EventArgs e)
        {
            // repaint only when visible
            if (this.Visible)
                this._updateThumbnails();
        }

        #region Page change handling

        // Has exactly one of its items selected at any time.
        // To change this behavior, we'd have to add "selected page image" (single colored into DefaultForeColor)
        // to be shown by renderer over background color when item is selected.
        private int CurrentPageIdx
        {
            get
            {
                // Returns -1 for no selection or for more than one selected item.
                return (this.SelectedIndices.Count == 1) ? this.SelectedIndices[0] : -1;
            }
            set
            {
                // The equality check stops a loop: selecting raises OnSelectedIndexChanged, which
                // sets the pane's start page, which calls back here with the value already in
                // place.
                if (CurrentPageIdx != value)
                {
                    _endMouseOp(0, 0, true);
                    SelectedIndices.Clear();
                    // Out-of-range values, including -1, leave nothing selected.
                    if (value >= 0 && value < this.Items.Count)
                    {
                        SelectedIndices.Add(value);
                        // Scrolls the list so the selected thumbnail is shown.
                        this.EnsureVisible(value);
                    }
                }
            }
        }

        private void PreviewPane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // The pane moved to another page, so the list selection follows.
                case "StartPageIdx":
                    this.CurrentPageIdx = PreviewPane.StartPageIdx;
                    break;
                // Scrolling or zooming the pane moves or resizes the visible area on the
                // thumbnail. The overlay is not refreshed during a drag because the navigator is
                // causing these changes itself.
                case "PreviewScrollPosition":
                case "ZoomFactor":
                    if (this.ThumbnailNavigation)
                    {
                        if (PreviewPane.StartPageIdx >= 0 && _navigator.OpInProgress == ThumbnailNavigator.Op.None)
                            this._refreshNavigator();
                    }
                    break;
            }
        }

        /// <summary>
        /// Cancels any drag before the page set changes under it, and counts the nesting.
        /// </summary>
        private void Pages_PagesChanging(object sender, PagesChangeEventArgs e)
        {
            this._endMouseOp(0, 0, true);
            ++_pagesChanging;
        }
        
        private void Pages_PagesChanged(object sender, PagesChangeEventArgs e)
        {
            --_pagesChanging;
            // Inner notifications are ignored; only the outermost PagesChanged updates the list.
            if (_pagesChanging > 0) return;

            switch (e.PagesChangeType)
            {
                case PagesChangeTypeEnum.PageAppended:
                    // An append exactly at the end is treated like an insert; at any other
                    // position the list has fallen out of step and is rebuilt.
                    if (e.NewIndex != this.Items.Count) goto case PagesChangeTypeEnum.Reset;
                    goto case PagesChangeTypeEnum.PageAdded;

                case PagesChangeTypeEnum.PageChanged:
                    // Sends the page back to the placeholder so it is rendered again; if NewIndex
                    // equals the item count, a new item is appended instead.
                    _updatePageThumbnail(e.NewIndex);
                    if (e.NewIndex >= 0 && e.NewIndex < this.Items.Count)
                    {
                        ThumbnailItem item = this.Items[e.NewIndex] as ThumbnailItem;
                        if (item != null)
                            item.RefreshText();
                    }
                    break;

                case PagesChangeTypeEnum.PageAdded:
                    SuspendLayout();
                    // A placeholder item is inserted, slot owners at or after the insert point
                    // move up one, and labels from there on are renumbered.
                    this.Items.Insert(e.NewIndex, new ThumbnailItem());
                    this._shiftThumbOwners(e.NewIndex, 1);
                    this._updateTexts(e.NewIndex);
                    ResumeLayout();
                    break;

                case PagesChangeTypeEnum.PageDeleted:
                    SuspendLayout();
                    // The slot index is read before the item is removed, because afterwards it can
                    // no longer be reached.
                    int leftoverIdx = this.Items[e.NewIndex].ImageIndex;
                    this.Items.RemoveAt(e.NewIndex);
                    if (leftoverIdx > 0)
                    {
                        this._thumbImgPgIdxs[leftoverIdx] = -1;
                    }
                    // Owners after the deleted page move down one; the deleted page's own slot was
                    // already freed above.
                    this._shiftThumbOwners(e.NewIndex + 1, -1);
                    this._updateTexts(e.NewIndex);
                    ResumeLayout();
                    break;

                case PagesChangeTypeEnum.PageMoved:
                    SuspendLayout();
                    // Both affected positions lose their images and are rendered again, and labels
                    // are renumbered from the lower of the two indices.
                    _updatePageThumbnail(e.OldIndex);
                    _updatePageThumbnail(e.NewIndex);
                    this._updateTexts(Math.Min(e.OldIndex, e.NewIndex));
                    ResumeLayout();
                    break;

                case PagesChangeTypeEnum.Reset:
                    this._reset();
                    break;
            }
            // Every change type ends by realigning the selection with the pane's start page.
            if (CurrentPageIdx != this.PreviewPane.StartPageIdx)
                CurrentPageIdx = this.PreviewPane.StartPageIdx;
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////
        // Thumbnails:

        // this callback routine enables us to abort GetThumbnailImage
        private static Image.GetThumbnailImageAbort
            ThumbnailAbort = new Image.GetThumbnailImageAbort(GetThumbnailImageAbortCb);
        private static bool GetThumbnailImageAbortCb() { return false; }

        /// <summary>
        /// Renders with this view's mode, image-list size and outline pen, and also returns where
        /// the page sits inside the thumbnail.
        /// </summary>
        public Image MakeThumbnail(Image image, out Rectangle pageRectangleInThumb)
        {
            return MakeThumbnail(image, this.UseImageAsThumbnail, _thumbImgList.ImageSize,
                SystemPens.ControlText, out pageRectangleInThumb);
        }

        /// <summary>
        /// Same as the overload above when the caller has no use for the page rectangle, as with
        /// the placeholder.
        /// </summary>
        public Image MakeThumbnail(Image image)
        {
            Rectangle dont_care;
            return MakeThumbnail(image, this.UseImageAsThumbnail, _thumbImgList.ImageSize,
                SystemPens.ControlText, out dont_care);
        }

        /// <summary>
        /// Static helper for callers outside the view; it always draws the page scaled directly
        /// rather than through GetThumbnailImage.
        /// </summary>
        public static Image MakeThumbnail(Image image, Size size, Pen outlinePen)
        {
            Rectangle dont_care;
            return MakeThumbnail(image, false, size, outlinePen, out dont_care);
        }

        /// <summary>
        /// Generates a thumbnail image - a smaller image used as a bookmark - of the supplied image.
        /// Always returns the new image. Can be used for generating arbitrary thumbnails or thumbnails
        /// of preview control-generated images.
        /// </summary>
        /// <param name="image">Image to generate a thumbnail of. If null, the method generates an empty thumbnail rectangle.</param>
        /// <param name="useImageAsThumbnail">If true, Image.GetThumbnailImage is used to scale the image; otherwise the image is drawn scaled directly.</param>
        /// <param name="size">Size of the new thumbnail image.</param>
        /// <param name="outlinePen">Pen to draw the thumbnail border.</param>
        /// <param name="imageRectangle">Returns the rectangle in the newly created thumbnail occupied by the image.</param>
        /// <returns>The new thumbnail image object.</returns>
        public static Image MakeThumbnail(Image image, bool useImageAsThumbnail, Size size, Pen outlinePen, out Rectangle imageRectangle)
        {
            // Locking on the type serializes every thumbnail render across all instances.
            lock (typeof(FenleVelThumbnailView))
            {
                Bitmap thumb = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(thumb))
                {
                    // One pixel is taken off each side so the outline drawn by DrawRectangle stays
                    // inside the bitmap.
                    Rectangle bordered = new Rectangle(0, 0, size.Width - 1, size.Height - 1);
                    g.DrawRectangle(outlinePen, bordered);
                    try
                    {
                        // fit (wider or higher) image size in the thumb rectangle with a margin
                        float margin = 8.0f * g.DpiX / 96;
                        SizeF srcPageSize =
                            (image == null) ? new SizeF(8.5f * g.DpiX, 11 * g.DpiY) : (SizeF)image.Size;
                        // The smaller ratio makes the page fit on both axes. Example: a 96x96
                        // thumbnail with margin 8 and an 850x1100 page gives min(88/850, 88/1100)
                        // = 0.08, so the page is drawn 68x88.
                        float zoom = Math.Min(
                            (size.Width - margin) / srcPageSize.Width,
                            (size.Height - margin) / srcPageSize.Height);
                        // The zoomed size is rounded to whole pixels and placed within the full
                        // thumbnail by DrawingUtil.CenterRect; callers use the result as the
                        // page's rectangle inside the thumbnail.
                        Rectangle imgRc = DrawingUtil.CenterRect(Size.Round(DrawingUtil.ZoomSize(srcPageSize, zoom)), new Rectangle(Point.Empty, size));
                        imageRectangle = imgRc;

                        if (image != null)
                        {
                            // A white background goes under the page image so transparent areas
                            // show as paper.
                            g.FillRectangle(Brushes.White, imgRc);

                            Image img;
                            // When true, GetThumbnailImage makes a scaled copy first; otherwise
                            // the full image is scaled while it is drawn.
                            if (useImageAsThumbnail)
                            {
                                img = image.GetThumbnailImage(imageRectangle.Width, imageRectangle.Height, ThumbnailAbort, IntPtr.Zero);
                            }
                            else
                            {
                                img = image;
                            }

                            g.DrawImage(img, imageRectangle);
                        }
                        else
                        {
                            // With no source image, the page area is filled grey as the
                            // placeholder look.
                            g.FillRectangle(Brushes.LightGray, imgRc);
                        }
                        // Frames the page area whether or not an image was drawn.
                        g.DrawRectangle(Pens.Black, imgRc);
                    }
                    catch
                    {
                        // Any failure while drawing produces a grey thumbnail with a red cross and
                        // an empty page rectangle; a bitmap is still returned.
                        g.FillRectangle(Brushes.LightGray, bordered.Left + 1, bordered.Top + 1, bordered.Width - 1, bordered.Height - 1);
                        g.DrawLine(Pens.Red, bordered.Left + 1, bordered.Top + 1, bordered.Right - 1, bordered.Bottom - 1);
                        g.DrawLine(Pens.Red, bordered.Left + 1, bordered.Bottom - 1, bordered.Right - 1, bordered.Top + 1);
                        imageRectangle = Rectangle.Empty;
                    }
                }
                return thumb;
            }
        }

        ///////////////////////////////////////////////////////////////////////
        // Thumbnail navigation:

        private void _navUpdateVisibleArea(object sender, ThumbnailNavigator.UpdateVisibleAreaEventArgs e)
        {
            // The navigator asks for the overlay rectangle, and this view supplies it from the
            // pane's visible area.
            e.VisibleArea = this._calcViewBox();
        }

        private void _navPan(object sender, ThumbnailNavigator.PanEventArgs e)
        {
            // Pan offsets are measured on the start page's thumbnail, so a missing or invalid
            // start page ignores the drag.
            int pgIdx = this.PreviewPane.StartPageIdx;
            if (pgIdx < 0 || pgIdx >= this.Items.Count)
                return;
            ThumbnailItem item = this.Items[pgIdx] as ThumbnailItem;
            if (null == item)
                return;
            double pageZoom = item.GetPageZoom(this.PreviewPane);
            // Thumbnail pixels become page units by dividing by the thumbnail zoom. Example: at
            // 0.08, a 4-pixel drag scrolls 50 units.
            float offX = (float)(e.Offset.X / pageZoom);
            float offY = (float)(e.Offset.Y / pageZoom);
            PreviewPane.ScrollPreview(offX, offY, false);
        }

        private void _navZoom(object sender, ThumbnailNavigator.ZoomEventArgs e)
        {
            // Applies the navigator's zoom ratio to the pane. Example: ZoomQ 0.5 halves the zoom
            // factor.
            PreviewPane.ZoomFactor *= e.ZoomQ;
        }

        private void _layoutItem(int itemIdx, out Rectangle imageRect, out Rectangle textRect)
        {
            // The item's full bounds, shrunk by a pixel on each side, are the layout box.
            Rectangle bounds = this.GetItemRect(itemIdx, ItemBoundsPortion.Entire);
            bounds.Inflate(-1, -1);
            // The image cell has the image list's size and is placed in a strip as wide as the
            // item at its top. The first out parameter is this image cell, whatever name callers
            // give their variable.
            imageRect = new Rectangle(bounds.Location, new Size(bounds.Width, this._thumbImgList.ImageSize.Height));
            imageRect = DrawingUtil.CenterRect(_thumbImgList.ImageSize, imageRect);
            // The text box starts under the image cell and takes the rest of the item's height.
            textRect = new Rectangle(imageRect.X, imageRect.Bottom, imageRect.Width, bounds.Height - imageRect.Height);

            // shrink width to text size
            using (Graphics g = this.CreateGraphics())
            {
                ListViewItem item = this.Items[itemIdx];
                Size preferredSize = Size.Ceiling(
                    g.MeasureString(
                        item.Text, item.Font, textRect.Size, this._textFormat));

                // The text box is centred on its measured width. Example: a 100-pixel box with
                // 40-pixel text moves right by 30 and becomes 40 wide.
                textRect.Offset((textRect.Width - preferredSize.Width) / 2, 0);
                textRect.Width = preferredSize.Width;
                // Height is the measured text height plus 2, but never taller than the space left
                // in the item.
                textRect.Height = Math.Min(preferredSize.Height + 2, textRect.Height);
            }
        }

        private void _refreshNavigator()
        {
            // The navigator is refreshed relative to the start page item's location, or relative
            // to the origin when there is no such item.
            int idx = (this.PreviewPane == null) ? -1 : this.PreviewPane.StartPageIdx;
            Point oldLoc;
            if (idx >= 0 && idx < this.Items.Count) 
            { 
                oldLoc = this.Items[idx].Bounds.Location;
            }
            else
            {
                oldLoc = Point.Empty;
            }
                
            this._navigator.Refresh(oldLoc);
        }

        private Rectangle _calcViewBox()
        {
            int idx = (this.PreviewPane == null) ? -1 : this.PreviewPane.StartPageIdx;
            // With no pane, no valid start page or no matching item, the overlay is empty.
            if (idx < 0 || idx >= this.Items.Count)
                return Rectangle.Empty;
            
            ThumbnailItem item = this.Items[idx] as ThumbnailItem;
            if (null == item)
                return Rectangle.Empty;

            // An empty visible area from the pane means no overlay.
            RectangleF visRectF = this.PreviewPane.GetPageVisibleArea(idx);
            if (visRectF.IsEmpty) return Rectangle.Empty;

            // The pane's visible area, in page units, is scaled into thumbnail pixels by the same
            // zoom that sized the page image.
            visRectF = DrawingUtil.ZoomRect(visRectF, item.GetPageZoom(this.PreviewPane));
            Rectangle itemRect, imgRect;
            _layoutItem(idx, out itemRect, out imgRect);
            // The rectangle is moved into client coordinates: first by the image cell's location,
            // then by the page's offset inside the thumbnail.
            visRectF.Offset(itemRect.Location);
            visRectF.Offset(item.PageRect.Location);
            // A one-pixel inset with width and height reduced by one keeps the overlay inside the
            // page frame.
            visRectF.Offset(1, 1);
            visRectF.Width -= 1;
            visRectF.Height -= 1;
            Rectangle visRect = Rectangle.Round(visRectF);
            return visRect;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Item positions may change during layout, so the old overlay is dropped before the
            // base layout runs.
            if (this.ThumbnailNavigation)
                this._navigator.Clear();
            base.OnLayout(levent);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Owner drawing is on only while navigation is enabled; otherwise the default ListView
            // drawing is used.
            if (!this.ThumbnailNavigation)
            {
                base.OnDrawItem(e);
                return;
            }
            // Every item draw updates the navigator with the start page item's current location,
            // so the overlay follows scrolling.
            int idx = this.PreviewPane.StartPageIdx;
            if (idx >= 0 && idx < this.Items.Count && this.Items[idx] != null)
            {
                this._navigator.UpdateClientLocation(this.Items[idx].Bounds.Location);
            }
            else
            {
                this._navigator.Clear();
            }
            e.DrawBackground();
            int itemIdx = e.ItemIndex;
            int imgIdx = this.Items[itemIdx].ImageIndex;
            // Items with an image index below zero get only their background here.
            if (imgIdx >= 0)
            {
                Image img = this.LargeImageList.Images[imgIdx];

                Rectangle imgRect;
                Rectangle textRect;
                this._layoutItem(itemIdx, out imgRect, out textRect);
                // The image is drawn at the image cell's top-left at its stored size, with no
                // scaling.
                e.Graphics.DrawImage(img, imgRect.Location);
                img.Dispose();

                Color textColor;
                // A selected label is highlighted when the control has focus and filled with the
                // control colour when it does not; labels of unselected items use ForeColor alone.
                if (e.Item.Selected)
                {
                    if (this.Focused)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, textRect);
                        textColor = SystemColors.HighlightText;
                    }
                    else
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Control, textRect);
                        textColor = this.ForeColor;
                    }
                }
                else
                {
                    textColor = this.ForeColor;
                }
                using (Brush textBrush = new SolidBrush(textColor))
                {
                    e.Graphics.DrawString(e.Item.Text, e.Item.Font, textBrush, textRect, this._textFormat);
                }

                if (e.Item.Selected)
                {
                    // A 3-pixel highlight pen with square caps traces the outline so its corners
                    // close cleanly.
                    using (Pen selectionPen = new Pen(SystemColors.Highlight, 3))
                    {
                        selectionPen.EndCap = LineCap.Square;
                        e.Graphics.DrawLines(selectionPen, this._calcItemSelectioinPoints(imgRect, textRect));
                    }
                }

                // refresh navigation overlay if this is selected page
                if (itemIdx == idx)
                {
                    this._navigator.ClientPaint(e.Graphics, this.Items[itemIdx].Bounds.Location);
                }
            }
            base.OnDrawItem(e);
        }
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // The navigator receives every invalidated area.
            if (this.ThumbnailNavigation)
                this._navigator.ClientInvalidated(e);
            base.OnInvalidated(e);
        }

        /// <summary>
        /// Outlines the image cell and the narrower label below it as one shape: around the top of
        /// the image, down its right side, in to the label's right edge, around the label, back out
        /// along the image's bottom edge, and up to the start point.
        /// </summary>
        private Point[] _calcItemSelectioinPoints(Rectangle imageRect, Rectangle textRect)
        {
            return new Point[] {
                imageRect.Location,
                new Point(imageRect.Right - 1, imageRect.Top),
                new Point(imageRect.Right - 1, imageRect.Bottom - 1),
                new Point(textRect.Right - 1, imageRect.Bottom - 1),
                new Point(textRect.Right - 1, textRect.Bottom - 1),
                new Point(textRect.Left, textRect.Bottom - 1),
                new Point(textRect.Left, imageRect.Bottom - 1),
                new Point(imageRect.Left, imageRect.Bottom - 1),
                new Point(imageRect.Left, imageRect.Top)
            };
        }

        #region Pan and zoom (navigation) with mouse

        public override System.Windows.Forms.Cursor Cursor
        {
            get
            {
                // Without navigation or a pane, the cursor stored in the base class is used.
                if (!this.ThumbnailNavigation || this.PreviewPane == null)
                {
                    return base.Cursor;
                }

                ThumbnailNavigator.Op inProgress = this._navigator.OpInProgress;
                switch (inProgress)
                {
                    // With no drag in progress, the cursor shows what pressing the mouse would
                    // start at the current pointer position; outside the overlay it falls back to
                    // the base cursor.
                    case ThumbnailNavigator.Op.None:
                        ThumbnailNavigator.Op mouseHits = this._navigator.HitTest(this.PointToClient(System.Windows.Forms.Cursor.Position));
                        switch (mouseHits)
                        {
                            case ThumbnailNavigator.Op.Zoom:
                                return System.Windows.Forms.Cursors.SizeNWSE;
                            case ThumbnailNavigator.Op.Pan:
                                return PreviewPane.PreviewCursors.HandHover;
                        }
                        break;
                    case ThumbnailNavigator.Op.Zoom:
                        return System.Windows.Forms.Cursors.SizeNWSE;
                    // During a pan the grab hand is shown; during a zoom the diagonal resize
                    // arrow.
                    case ThumbnailNavigator.Op.Pan:
                        return PreviewPane.PreviewCursors.HandGrab;
                }

                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        /// <summary>
        /// Only the stored base cursor is compared, so the computed navigation cursors are never
        /// serialized.
        /// </summary>
        protected bool ShouldSerializeCursor()
        {
            return (base.Cursor != Cursors.Default);
        }

        // Mouse Events

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button starts a navigator drag.
            if (e.Button == MouseButtons.Left)
            {
                this._beginMouseOp(e.X, e.Y);
                this.Cursor = base.Cursor;

                // A pan holds the pane's history so the many scrolls of one drag are not each
                // recorded; OnMouseUp releases it for a pan.
                if (this.ThumbnailNavigation && this._navigator.OpInProgress == ThumbnailNavigator.Op.Pan)
                {
                    this._previewPane.LockHistory();
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Runs after the base handler and feeds the drag only while an operation is in
            // progress.
            this._updateMouseOp(e.X, e.Y);
        }

        /// <summary>
        /// True while OnMouseUp is running; checked at its start to stop nested calls.
        /// </summary>
        bool _inMouseUp;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_inMouseUp) return;     // prevent recursing if ShowContextMenu calls MouseMove + message pump
            _inMouseUp = true;
            try
            {
                // The base handler runs first; the existing comment covers why nesting is possible
                // from inside it.
                base.OnMouseUp(e);

                if (this.ThumbnailNavigation)
                {
                    // Read before ending the operation, because afterwards the navigator reports
                    // no operation.
                    ThumbnailNavigator.Op oldOp = this._navigator.OpInProgress;
                    // Releasing any button other than the left cancels the operation instead of
                    // completing it.
                    this._endMouseOp(e.X, e.Y, e.Button != MouseButtons.Left);
                    if (oldOp == ThumbnailNavigator.Op.Pan)
                    {
                        // Closes the history hold begun on mouse down as one scroll action.
                        this._previewPane.UnlockHistory(HistorySavedActionsEnum.Scroll, Strings.History.Scroll);
                    }
                }
                // The cursor is reset once the drag is over.
                this.Cursor = base.Cursor;
            }
            finally 
            { 
                _inMouseUp = false; 
            }
        }

        // When navigation (pan/zoom) is turned off, _navigator is null.
        // Ifso, the following functions do nothing.

        private void _beginMouseOp(int x, int y)
        {
            if (this.ThumbnailNavigation)
            {
                this._navigator.BeginMouseOp(x, y);
            }
        }
        /// <summary>
        /// Does nothing unless a drag is active and the start page has a matching item.
        /// </summary>
        private void _updateMouseOp(int x, int y)
        {
            if (!this.ThumbnailNavigation || this._navigator.OpInProgress == ThumbnailNavigator.Op.None)
            {
                return;
            }
            int idx = this.PreviewPane.StartPageIdx;
            if (idx < 0 || idx >= this.Items.Count)
                return;
            ThumbnailItem item = this.Items[idx] as ThumbnailItem;
            if (null == item)
                return;

            Rectangle boundsImageRect;
            Rectangle boundsTextRect;
            this._layoutItem(idx, out boundsImageRect, out boundsTextRect);            

            // PageRect is relative to the thumbnail, so it is moved by the image cell's client
            // location before being passed to the navigator.
            Rectangle imageInThumb = item.PageRect;
            imageInThumb.Offset(boundsImageRect.Location);
            this._navigator.UpdateMouseOp(x, y, imageInThumb, this);
        }
        private void _endMouseOp(int x, int y, bool cancel)
        {
            if (this.ThumbnailNavigation)
                this._navigator.EndMouseOp(x, y, cancel, this);
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Backed by a private delegate; raised by the setters of this class's own properties.
        /// </summary>
        [
        C1Description("FenleVelThumbnailView.PropertyChanged", "Occurs when a property of the outline view that is not inherited from the base class changes."),
        C1Category("PropertyChanged")
        ]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Hide public properties

        /// <summary>
        /// This region hides ListView members from the property grid and code completion and from
        /// designer serialization; each simply passes through to the base.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ListView.ListViewItemCollection Items
        {
            get { return base.Items; }
        }

        /// <summary>
        /// Drawing and thumbnail generation use _thumbImgList; replacing this list would break the
        /// link between item image indices and rendered slots.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImageList LargeImageList
        {
            get { return base.LargeImageList; }
            set { base.LargeImageList = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.ImageList SmallImageList
        {
            get { return base.SmallImageList; }
            set { base.SmallImageList = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.ImageList StateImageList
        {
            get { return base.StateImageList; }
            set { base.StateImageList = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.View View
        {
            get { return base.View; }
            set { base.View = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool HideSelection
        {
            get { return base.HideSelection; }
            set { base.HideSelection = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool HotTracking
        {
            get { return base.HotTracking; }
            set { base.HotTracking = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool LabelEdit
        {
            get { return base.LabelEdit; }
            set { base.LabelEdit = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool LabelWrap
        {
            get { return base.LabelWrap; }
            set { base.LabelWrap = value; }
        }


        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool AllowColumnReorder
        {
            get { return base.AllowColumnReorder; }
            set { base.AllowColumnReorder = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool AutoArrange
        {
            get { return base.AutoArrange; }
            set { base.AutoArrange = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool CheckBoxes
        {
            get { return base.CheckBoxes; }
            set { base.CheckBoxes = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.ListView.ColumnHeaderCollection Columns
        {
            get { return base.Columns; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool FullRowSelect
        {
            get { return base.FullRowSelect; }
            set { base.FullRowSelect = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool GridLines
        {
            get { return base.GridLines; }
            set { base.GridLines = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.ListViewGroupCollection Groups
        {
            get { return base.Groups; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.ColumnHeaderStyle HeaderStyle
        {
            get { return base.HeaderStyle; }
            set { base.HeaderStyle = value; }
        }

        /// <summary>
        /// ThumbnailNavigation switches this on and off; the navigation overlay relies on owner
        /// drawing.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool OwnerDraw
        {
            get { return base.OwnerDraw; }
            set { base.OwnerDraw = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ShowGroups
        {
            get { return base.ShowGroups; }
            set { base.ShowGroups = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ShowItemToolTips
        {
            get { return base.ShowItemToolTips; }
            set { base.ShowItemToolTips = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Windows.Forms.SortOrder Sorting
        {
            get { return base.Sorting; }
            set { base.Sorting = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Size TileSize
        {
            get { return base.TileSize; }
            set { base.TileSize = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int VirtualListSize
        {
            get { return base.VirtualListSize; }
            set { base.VirtualListSize = value; }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool VirtualMode
        {
            get { return base.VirtualMode; }
            set { base.VirtualMode = value; }
        }

        #endregion

        #region Public properties used by the designer

        /// <summary>
        /// Gets or sets the preview pane to which this thumbnail view is connected.
        /// </summary>
        [
        C1Description("FenleVelThumbnailView.PreviewPane", "Gets or sets the preview pane to which this thumbnail view is connected."),
        C1Category("Preview"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public FenleVelPane PreviewPane
        {
            get { return this._previewPane; }
            set
            {
                // Setting the same pane again does nothing, so events are never hooked twice.
                if (this._previewPane == value)
                    return;

                // The old pane is unhooked and the list emptied before the new pane is stored and
                // the list rebuilt from it.
                this._detachFromPane();
                this._previewPane = value;
                this._attachToPane();

                this.OnPropertyChanged("PreviewPane");
            }
        }
        protected internal bool ShouldSerializePreviewPane()
        {
            // The pane is serialized only when it is set and Util.GetParentPreviewControl returns
            // null for this control.
            return (this.PreviewPane != null) && (C1.Win.FenleVel.Util.GetParentPreviewControl(this) == null);
        }
        /// <summary>
        /// Resetting detaches from the current pane and empties the list.
        /// </summary>
        protected internal void ResetPreviewPane()
        {
            this.PreviewPane = null;
        }

        #endregion

        #region Non-serializable public properties

        /// <summary>
        /// Gets or sets the format used to display the page number below the page thumbnail.
        /// Use the usual format strings (e.g. "Page {0}").
        /// </summary>
        [
        C1Description("FenleVelThumbnailView.PageNoFmt", "Gets or sets the format used to display the page number below the page thumbnail."),
        C1Category("Preview")
        ]
        public String PageNoFmt
        {
            get { return this._pageNoFmt; }
            set
            {
                // A changed format relabels every item immediately.
                if (this._pageNoFmt == value)
                    return;
                this._pageNoFmt = value;
                this._updateTexts(0);
                this.OnPropertyChanged("PageNoFmt");
            }
        }
        protected internal bool ShouldSerializePageNoFmt()
        {
            // Serialized only when it differs from the default format.
            return (this._pageNoFmt != c_pageNoFmt);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether thumbnails should show the 
        /// navigation rectangle which can be dragged or resized using the mouse.
        /// </summary>
        [
        C1Description("FenleVelThumbnailView.ThumbnailNavigation", "Gets or sets a value indicating whether thumbnails should show the navigation rectangle which can be dragged or resized using the mouse."),
        C1Category("Preview"),
        DefaultValue(true)
        ]
        public bool ThumbnailNavigation
        {
            // Navigation is on exactly when a navigator exists.
            get { return this._navigator != null; }
            set
            {
                if (this.ThumbnailNavigation == value)
                    return;
                if (value)
                {
                    // The navigator is created and wired before owner drawing starts, since
                    // OnDrawItem uses it.
                    this._navigator = new ThumbnailNavigator(this);
                    this._navigator.UpdateVisibleArea += new ThumbnailNavigator.UpdateVisibleAreaEventHandler(this._navUpdateVisibleArea);
                    this._navigator.Pan += new ThumbnailNavigator.PanEventHandler(this._navPan);
                    this._navigator.Zoom += new ThumbnailNavigator.ZoomEventHandler(this._navZoom);
                    this.OwnerDraw = true;
                }
                else
                {
                    // Owner drawing is turned off before the navigator is dropped, since
                    // OnDrawItem expects a navigator whenever navigation is on.
                    this.OwnerDraw = false;
                    this._navigator.UpdateVisibleArea -= new ThumbnailNavigator.UpdateVisibleAreaEventHandler(this._navUpdateVisibleArea);
                    this._navigator.Pan -= new ThumbnailNavigator.PanEventHandler(this._navPan);
                    this._navigator.Zoom -= new ThumbnailNavigator.ZoomEventHandler(this._navZoom);
                    this._navigator = null;
                }
                // A full rebuild follows either way so items draw in the new mode.
                this._reset();
                this.OnPropertyChanged("ThumbnailNavigation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the page image obtained 
        /// from the preview pane should be used as the thumbnail (if this
        /// property is false, Image.GetThumbnailImage is called to obtain the thumbnail).
        /// </summary>
        [
        C1Description("FenleVelThumbnailView.UseImageAsThumbnail", "Gets or sets a value indicating whether the page image obtained from the preview pane should be used as the thumbnail (if this property is false, Image.GetThumbnailImage is called to obtain the thumbnail)."),
        C1Category("Preview")
        ]
        public bool UseImageAsThumbnail
        {
            get { return this._useImageAsThumbnail; }
            set
            {
                if (this._useImageAsThumbnail == value)
                    return;
                this._useImageAsThumbnail = value;
                // Existing thumbnails were rendered in the other mode, so every item is rebuilt.
                this._reset();
                this.OnPropertyChanged("UseImageAsThumbnail");
            }
        }

        /// <summary>
        /// Gets or sets the size of page thumbnails.
        /// Values between 15x15 and 256x256 are supported.
        /// </summary>
        [
        C1Description("FenleVelThumbnailView.ThumbnailSize", "Gets or sets the size of page thumbnails."),
        C1Category("Preview")
        ]
        public Size ThumbnailSize
        {
            get { return this._thumbnailSize; }
            set
            {
                // Sizes outside 15 to 256 pixels on either side throw, and nothing is changed.
                if (value.Width < 15 || value.Height < 15 || value.Width > 256 || value.Height > 256)
                    throw new ArgumentOutOfRangeException("Thumbnails cannot be smaller than 15x15 or larger than 256x256 pixels.");
                // Example: if ScaleToDpi returns 300x225 for 200x150, scale is 256/300. The image
                // size becomes 256x192 and the stored size 170x128, keeping the image list within
                // its 256-pixel limit.
                Size imgSize = C1.Win.FenleVel.Util.ScaleToDpi(value);
                if (imgSize.Width > 256 || imgSize.Height > 256)
                {
                    // ImageList limit is 256 x 256, so scale down.
                    float scale = 256.0f / Math.Max(imgSize.Width, imgSize.Height);
                    imgSize.Width = (int)(imgSize.Width * scale + 0.01f);
                    imgSize.Height = (int)(imgSize.Height * scale + 0.01f);
                    value.Width = (int)(value.Width * scale + 0.01f);
                    value.Height = (int)(value.Height * scale + 0.01f);
                }
                this._thumbnailSize = value;
                this._thumbImgList.ImageSize = imgSize;
                // Every existing thumbnail has the old size, so the list is rebuilt.
                this._reset();
                this.OnPropertyChanged("ThumbnailSize");
            }
        }
        protected bool ShouldSerializeThumbnailSize()
        {
            // Serialized only when it differs from the 96x96 default.
            return (this.ThumbnailSize != new Size(c_pageThumbSideLength, c_pageThumbSideLength));
        }
        protected void ResetThumbnailSize()
        {
            // Assigns the default only when the size differs, which avoids a needless rebuild.
            if (this.ShouldSerializeThumbnailSize())
                this.ThumbnailSize = new Size(c_pageThumbSideLength, c_pageThumbSideLength);
        }

        #endregion

        #region VS Shell Properties

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeForeColor()
        {
            // Serialized only when it differs from the system window text colour.
            return !ForeColor.Equals(SystemColors.WindowText);
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeBackColor()
        {
            // Serialized only when it differs from the system window colour.
            return !BackColor.Equals(SystemColors.Window);
        }

        #endregion

        #region IC1ThemeControl Members

        /// <summary>
        /// Returns font and colours to their defaults; used when the theme is removed.
        /// </summary>
        private void ResetTheme()
        {
            ResetFont();
            ResetBackColor();
            ResetForeColor();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // A null theme means no theme, so the defaults come back.
            if (theme == null)
            {
                ResetTheme();
                return;
            }

            C1ThemeProxy proxy = new C1ThemeProxy(theme);
            // Each value is read from the theme under this control's key, with the system default
            // when the theme has no entry; the back colour also passes through
            // FenleVelPane.EmptyIfTransparent.
            Font = proxy.GetFont(@"FenleVel\FenleVelThumbnailView\Font", DefaultFont);
            BackColor = FenleVelPane.EmptyIfTransparent(proxy.GetColor(@"FenleVel\FenleVelThumbnailView\BackColor", SystemColors.Window));
            ForeColor = proxy.GetColor(@"FenleVel\FenleVelThumbnailView\ForeColor", SystemColors.WindowText);
        }

        #endregion
    }
}
