/*
 * Tracks which hyperlink the mouse is over in the preview pane, turns mouse input into hyperlink
 * enter, leave, down, up, move and jump events, and carries out the jumps. The pane's mouse
 * handling calls DoHyperlinkMouseMove, DoHyperlinkMouseDown and DoHyperlinkMouseUp. These share
 * _hyperlinkInfoUnderMouse, _hyperlinkInfoDown and _hyperlinkMouseDownPos, and the
 * _inHyperlinkMouseUp flag keeps them from disturbing that state while a release is being handled.
 * A completed click goes to OnHyperlinkJump, where handlers may cancel it. Otherwise
 * DoHyperlinkJump marks the link visited and DoLinkJump dispatches on the link target's type to
 * anchors, other documents, files, pages, document locations or the user event. All visual state
 * changes pass through ChangeHyperlinkState, which repaints only the pages the link occupies.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.FenleVel;
using C1.Win.FenleVel.Localization;

namespace C1.Win.FenleVel
{
    public partial class FenleVelPane
    {
        #region Public Events
        /// <summary>
        /// Each public event wraps a private delegate field, so the On* methods below can test for
        /// subscribers and invoke the delegate directly.
        /// </summary>
        public event HyperlinkEventHandler HyperlinkMouseLeave { add { _hyperlinkMouseLeave += value; } remove { _hyperlinkMouseLeave -= value; } }
        public event HyperlinkEventHandler HyperlinkMouseEnter { add { _hyperlinkMouseEnter += value; } remove { _hyperlinkMouseEnter -= value; } }
        public event HyperlinkJumpEventHandler HyperlinkJump { add { _hyperlinkJump += value; } remove { _hyperlinkJump -= value; } }
        public event HyperlinkMouseEventHandler HyperlinkMouseDown { add { _hyperlinkMouseDown += value; } remove { _hyperlinkMouseDown -= value; } }
        public event HyperlinkMouseEventHandler HyperlinkMouseUp { add { _hyperlinkMouseUp += value; } remove { _hyperlinkMouseUp -= value; } }
        public event HyperlinkMouseEventHandler HyperlinkMouseMove { add { _hyperlinkMouseMove += value; } remove { _hyperlinkMouseMove -= value; } }
        public event HyperlinkEventHandler UserHyperlinkJump { add { _userHyperlinkJump += value; } remove { _userHyperlinkJump -= value; } }
        #endregion Public Events
        
        #region Private Methods
        /// <summary>
        /// Stores the new flag combination and refreshes the image of every page the link has an
        /// area on. The early return when the state is unchanged avoids repainting on every mouse
        /// move over the same link. Areas whose page index is not below Pages.Count are skipped, so
        /// indexing Pages stays in range.
        /// </summary>
        private void ChangeHyperlinkState(
            C1.FenleVel.C1HyperlinkInfo hyperlinkInfo, 
            C1HyperlinkStateEnum newState)
        {
            if (hyperlinkInfo.State == newState)
                return;

            hyperlinkInfo.State = newState;

            foreach (C1.FenleVel.C1HyperlinkInfo.Area area in hyperlinkInfo.Areas)
            {
                if (area.PageIndex < Pages.Count)
                {
                    Pages[area.PageIndex].RefreshImage();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Compares the link under the pointer with the one remembered from the previous call. If
        /// it is the same link, only a move event is raised, and only when move is true. Otherwise
        /// a leave is raised for the old link and an enter for the new one, and the status text
        /// follows the new link or is cleared. Down and up pass false so they refresh the tracked
        /// link without raising a move event.
        /// </summary>
        private void DoHyperlinkMouseMove(MouseEventArgs e, bool move)
        {
            // Ignored while a release is being handled, so state set up by that handler isn't
            // overwritten.
            if (_inHyperlinkMouseUp)
                return;
            var hyperlink = this.FindHyperlink(new Point(e.X, e.Y));
            // The pointer was not over a link before and is not over one now, so there is nothing
            // to raise.
            if (_hyperlinkInfoUnderMouse == null && hyperlink == null) return;
            if (_hyperlinkInfoUnderMouse != null && hyperlink != null && _hyperlinkInfoUnderMouse == hyperlink) 
            {
                if(move) OnHyperlinkMouseMove(e, _hyperlinkInfoUnderMouse);
                return;
            }
            if (_hyperlinkInfoUnderMouse != null) 
            {
                OnHyperlinkMouseLeave(_hyperlinkInfoUnderMouse);
            }
            _hyperlinkInfoUnderMouse = hyperlink;
            if (_hyperlinkInfoUnderMouse != null) 
            {
                OnHyperlinkMouseEnter(_hyperlinkInfoUnderMouse);
                if (_hyperlinkInfoUnderMouse != null)
                    this.StatusText = _hyperlinkInfoUnderMouse.StatusText;
                else
                    this.StatusText = string.Empty;
            } 
            else 
            {
                this.StatusText = string.Empty;
            }
        }

        /// <summary>
        /// Refreshes the tracked link first, so the press lands on the link actually under the
        /// pointer even without a preceding move. It then records the press position and link,
        /// which DoHyperlinkMouseUp uses to decide whether press and release form a click.
        /// </summary>
        private void DoHyperlinkMouseDown(MouseEventArgs e) 
        {
            if (_inHyperlinkMouseUp)
                return;
            DoHyperlinkMouseMove(e, false);
            _hyperlinkMouseDownPos = new Point(e.X, e.Y);
            _hyperlinkInfoDown = _hyperlinkInfoUnderMouse;
            if (_hyperlinkInfoDown != null) 
            {
                this.OnHyperlinkMouseDown(e, _hyperlinkInfoDown);
            }
        }

        /// <summary>
        /// Returns true only when the release completes a click and a jump is raised. It returns
        /// false when the pointer is not over a link or the press and release don't match.
        /// </summary>
        private bool DoHyperlinkMouseUp(MouseEventArgs e) 
        {
            if (_inHyperlinkMouseUp)
                return false;
            try 
            {
                // The flag is set inside the try block, so the finally block always clears it,
                // even if an event handler throws.
                _inHyperlinkMouseUp = true;
                DoHyperlinkMouseMove(e, false);
                if (_hyperlinkInfoUnderMouse == null)
                    return false;
                _finishMouseOp(true);
                if (_hyperlinkInfoUnderMouse != null) 
                {
                    // Only the MouseDown flag is removed, so MouseOver and Visited survive the
                    // release.
                    this.ChangeHyperlinkState(_hyperlinkInfoUnderMouse,
                        _hyperlinkInfoUnderMouse.State & (~C1HyperlinkStateEnum.MouseDown));
                }

                bool cancelHistory = false;
                this.OnHyperlinkMouseUp(e, _hyperlinkInfoUnderMouse);

                // A click needs the press and release on the same link object and at most one
                // pixel apart on each axis. For example, a press at (100,50) and a release at
                // (101,51) jumps, but a release at (102,50) does not.
                if (_hyperlinkInfoDown != null &&
                    _hyperlinkInfoUnderMouse != null &&
                    _hyperlinkInfoDown == _hyperlinkInfoUnderMouse &&
                    Math.Abs(_hyperlinkMouseDownPos.X - e.X) <= 1 &&
                    Math.Abs(_hyperlinkMouseDownPos.Y - e.Y) <= 1) 
                {
                    C1HyperlinkInfo hi = _hyperlinkInfoUnderMouse;

                    // Both tracked links are cleared before the jump, because the jump may load
                    // another document or scroll the view. Afterwards the link under the unchanged
                    // pointer position is looked up afresh and marked MouseOver.
                    _hyperlinkInfoUnderMouse = null;
                    _hyperlinkInfoDown = null;

                    this.OnHyperlinkJump(hi);

                    _hyperlinkInfoUnderMouse = this.FindHyperlink(new Point(e.X, e.Y));
                    if (_hyperlinkInfoUnderMouse != null) 
                    {
                        this.ChangeHyperlinkState(_hyperlinkInfoUnderMouse,
                            _hyperlinkInfoUnderMouse.State | C1HyperlinkStateEnum.MouseOver);
                        this.StatusText = _hyperlinkInfoUnderMouse.StatusText;
                    } 
                    else 
                    {
                        this.StatusText = string.Empty;
                    }

                    _hyperlinkInfoDown = null;
                    cancelHistory = true;
                }
                // The press position is reset after every handled release, whether or not it
                // jumped.
                _hyperlinkMouseDownPos = Point.Empty;
                return cancelHistory;
            } 
            finally 
            {
                _inHyperlinkMouseUp = false;
            }
        }

        /// <summary>
        /// The link is marked Visited and its hover and press flags are removed before the jump, so
        /// it redraws in its visited state even if the jump changes the view.
        /// </summary>
        private void DoHyperlinkJump(C1.FenleVel.C1HyperlinkInfo hyperlinkInfo)
        {
            this.ChangeHyperlinkState(hyperlinkInfo,
                (hyperlinkInfo.State | C1HyperlinkStateEnum.Visited) &
                    (~(C1HyperlinkStateEnum.MouseOver | C1HyperlinkStateEnum.MouseDown)));
            this.DoLinkJump(hyperlinkInfo.LinkTarget, hyperlinkInfo.Hyperlink);
        }
        
        #endregion Private Methods

        #region Protected Methods
        /// <summary>
        /// Once the pointer leaves the control no further move arrives, so a tracked link would
        /// otherwise keep its hover state. Here the leave event is raised, tracking is dropped and
        /// the status text is cleared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnMouseLeave(EventArgs e)
        {
            if (_hyperlinkInfoUnderMouse != null) 
            {
                OnHyperlinkMouseLeave(_hyperlinkInfoUnderMouse);
                _hyperlinkInfoUnderMouse = null;
                this.StatusText = string.Empty;
            }
            base.OnMouseLeave(e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnUserHyperlinkJump(C1Hyperlink hyperlink)
        {
            if (_userHyperlinkJump != null) 
            {
                _userHyperlinkJump(this, new HyperlinkEventArgs(hyperlink));
            }
        }

        /// <summary>
        /// Hover highlighting is applied only when no mouse operation or a selection is in
        /// progress. The MouseEnter event is raised in either case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnHyperlinkMouseEnter(C1.FenleVel.C1HyperlinkInfo hyperlinkInfo)
        {
            if (_mouseOpInProgress == MouseOpEnum.None || _mouseOpInProgress == MouseOpEnum.Select) 
            {
                this.ChangeHyperlinkState(hyperlinkInfo,
                    hyperlinkInfo.State | C1HyperlinkStateEnum.MouseOver);
            }
            if (_hyperlinkMouseEnter != null) 
            {
                _hyperlinkMouseEnter(this, new HyperlinkEventArgs(hyperlinkInfo.Hyperlink));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnHyperlinkMouseLeave(C1.FenleVel.C1HyperlinkInfo hyperlinkInfo)
        {
            // Leaving removes both MouseOver and MouseDown, so pressing a link and dragging off it
            // also drops the pressed look.
            this.ChangeHyperlinkState(hyperlinkInfo,
                hyperlinkInfo.State & (~(C1HyperlinkStateEnum.MouseOver | C1HyperlinkStateEnum.MouseDown)));
            if (_hyperlinkMouseLeave != null) 
            {
                _hyperlinkMouseLeave(this, new HyperlinkEventArgs(hyperlinkInfo.Hyperlink));
            }
        }

        /// <summary>
        /// A handler can set Cancel to stop the jump. With no subscribers, the jump always happens.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnHyperlinkJump(C1.FenleVel.C1HyperlinkInfo hyperlinkInfo)
        {
            if (_hyperlinkJump != null) 
            {
                HyperlinkJumpEventArgs e = new HyperlinkJumpEventArgs(hyperlinkInfo.Hyperlink);
                _hyperlinkJump(this, e);
                if (e.Cancel)
                    return;
            }

            this.DoHyperlinkJump(hyperlinkInfo);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnHyperlinkMouseDown(MouseEventArgs e, 
            C1.FenleVel.C1HyperlinkInfo hyperlinkInfo)
        {
            // Uses the same gating as hover: the pressed state is shown only when no mouse
            // operation or a selection is in progress, while the event is always raised.
            if (_mouseOpInProgress == MouseOpEnum.None || _mouseOpInProgress == MouseOpEnum.Select) 
            {
                this.ChangeHyperlinkState(hyperlinkInfo,
                    hyperlinkInfo.State | C1HyperlinkStateEnum.MouseDown);
            }
            if (_hyperlinkMouseDown != null) 
            {
                _hyperlinkMouseDown(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnHyperlinkMouseUp(MouseEventArgs e, 
            C1.FenleVel.C1HyperlinkInfo hyperlinkInfo)
        {
            if (_hyperlinkMouseUp != null) 
            {
                _hyperlinkMouseUp(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnHyperlinkMouseMove(MouseEventArgs e, 
            C1HyperlinkInfo hyperlinkInfo)
        {
            if (_hyperlinkMouseMove != null) 
            {
                _hyperlinkMouseMove(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
            }
        }
        
        #endregion Protected Methods

        #region Internal Methods
        /// <summary>
        /// Returns false when the anchor is unknown or its point can't be mapped to client
        /// coordinates; otherwise it scrolls the anchor into view with history locked. With
        /// updateCurrentHistoryEntry set and a current entry present, the unlock records no action
        /// and the current entry's view state is overwritten with the new view. Otherwise the
        /// unlock is given HyperlinkJump and a caption built from the anchor name.
        /// </summary>
        internal bool GotoAnchor(string anchorName, bool updateCurrentHistoryEntry) 
        {
            C1AnchorInfo info = _docHandler.FindAnchor(anchorName);
            if (info == null) return false;
            Point client;
            if (!DocumentToClient(info.PageIndex, info.Point.ToPointF(), out client))
                return false;
            if (updateCurrentHistoryEntry && CurrentHistoryEntry != null) 
            {
                LockHistory();
                MakeClientVisible(client);
                UnlockHistory(HistorySavedActionsEnum.None, null);
                CurrentHistoryEntry.ViewState = ViewState.CreateFromPreviewPane(this);
            } 
            else 
            {
                LockHistory();
                MakeClientVisible(client);
                UnlockHistory(HistorySavedActionsEnum.HyperlinkJump,
                    string.Format(Strings.History.HyperlinkJump, anchorName));
            }
            return true;
        }

        /// <summary>
        /// Dispatches on the runtime type of linkTarget. The external-anchor test must come first,
        /// because such a target is also cast to C1LinkTargetAnchor below, so the plain anchor
        /// branch would otherwise catch it.
        /// </summary>
        internal void DoLinkJump(C1.FenleVel.C1LinkTarget linkTarget, C1.FenleVel.C1Hyperlink hyperlink) 
        {
            if (linkTarget is C1.FenleVel.C1LinkTargetExternalAnchor) 
            {
                string fileName = ((C1.FenleVel.C1LinkTargetExternalAnchor)linkTarget).DocumentFileName;
                string anchorName = ((C1.FenleVel.C1LinkTargetAnchor)((C1.FenleVel.C1LinkTargetExternalAnchor)linkTarget)).AnchorName;

                // An empty document file name makes the jump do nothing.
                if (fileName.Length == 0)
                    return;

                C1.FenleVel.C1PrintDocument doc = null;
                // Any failure creating or loading the document is swallowed and leaves the current
                // document in place. GotoAnchor is then called with true, so the anchor's view is
                // stored in the current history entry.
                try 
                {
                    doc = NewC1PrintDocument(fileName);
                    doc.Load(fileName);
                } 
                catch 
                {
                    doc = null;
                }
                if (doc != null) 
                {
                    Document = doc;
                    GotoAnchor(anchorName, true);
                }
            } 
            else if (linkTarget is C1.FenleVel.C1LinkTargetAnchor) 
            {
                // Internal anchors pass false, so the scroll is recorded as a HyperlinkJump in
                // history.
                this.GotoAnchor(((C1.FenleVel.C1LinkTargetAnchor)linkTarget).AnchorName);
            } 
            else if (linkTarget is C1.FenleVel.C1LinkTargetFile) 
            {
                C1.FenleVel.C1LinkTargetFile linkFile = (C1.FenleVel.C1LinkTargetFile)linkTarget;
                C1.Util.Win.Win32.ShellExecute(IntPtr.Zero,
                    linkFile.Command, 
                    linkFile.FileName,
                    linkFile.Parameters, 
                    linkFile.Directory, 
                    c_scrolly);
            } 
            else if (linkTarget is C1.FenleVel.C1LinkTargetUser) 
            {
                this.OnUserHyperlinkJump(hyperlink);
            } 
            else if (linkTarget is C1.FenleVel.C1LinkTargetPage) 
            {
                C1.FenleVel.C1LinkTargetPage linkPage = (C1.FenleVel.C1LinkTargetPage)linkTarget;
                // Page jumps only set StartPageIdx. Next, Prev and PageOffset are relative to the
                // current start page, and PageNumber is 1-based, so PageNo 3 gives index 2.
                switch (linkPage.PageJumpType)
                {
                    case C1.FenleVel.PageJumpTypeEnum.First:
                        StartPageIdx = 0;
                        break;
                    case C1.FenleVel.PageJumpTypeEnum.Last:
                        StartPageIdx = Pages.Count - 1;
                        break;
                    case C1.FenleVel.PageJumpTypeEnum.Next:
                        StartPageIdx++;
                        break;
                    case C1.FenleVel.PageJumpTypeEnum.Prev:
                        StartPageIdx--;
                        break;
                    case C1.FenleVel.PageJumpTypeEnum.PageNumber:
                        StartPageIdx = linkPage.PageNo - 1;
                        break;
                    case C1.FenleVel.PageJumpTypeEnum.PageOffset:
                        StartPageIdx = StartPageIdx + linkPage.PageNo;
                        break;
                }
            } 
            else if (linkTarget is C1.FenleVel.C1LinkTargetDocumentLocation) 
            {
                var linkTargetDocLocation= (C1.FenleVel.C1LinkTargetDocumentLocation)linkTarget;
                // Without a hyperlink the caption is empty, which GotoDocumentLocation replaces
                // with a page-number caption.
                GotoDocumentLocation(linkTargetDocLocation.DocumentLocation, hyperlink == null ? string.Empty : hyperlink.StatusText);
            }
        }

        /// <summary>
        /// Returns null when the client point maps to no page. Each page's hyperlink map is fetched
        /// from the document handler on first use and cached on the page. If the handler returns
        /// null, it is asked again on the next call.
        /// </summary>
        public C1HyperlinkInfo FindHyperlink(Point ptClient)
        {
            PointF ptDoc;
            int pageIdx;
            if (!ClientToDocument(ptClient, out pageIdx, out ptDoc))
                return null;
            var page = Pages[pageIdx];
            if (page.HyperlinksMap == null)
                page.HyperlinksMap = _docHandler.GetPageHyperlinksMap(pageIdx);
            return page.HyperlinksMap != null
                ? page.HyperlinksMap.FindHyperlink(pageIdx, (PointD)ptDoc)
                : null;
        }


        public void GotoDocumentLocation(IDocumentLocation documentLocation)
        {
            GotoDocumentLocation(documentLocation, null); 
        }

        /// <summary>
        /// Returns silently if the location can't be resolved to a page rectangle or mapped into
        /// the client area. A null or empty caption defaults to a page-number string for the
        /// location's PageNo.
        /// </summary>
        public void GotoDocumentLocation(IDocumentLocation documentLocation, string historyItemCaption)
        {
            int pageIndex;
            RectangleF docPoint;
            Rectangle client;
            if (!_docHandler.GetDocumentLocationInfo(documentLocation, out pageIndex, out docPoint) ||
                !DocumentToClient(pageIndex, docPoint, out client))
                return;
            
            // This edition's engine strings are C1.FenleVel.Strings.
            if(string.IsNullOrEmpty(historyItemCaption))
                historyItemCaption = string.Format(C1.FenleVel.Strings.DocumentLocation.Page, documentLocation.PageNo);
            // The scroll runs with history locked, and the unlock is what receives the
            // HyperlinkJump action and the caption.
            LockHistory();
            MakeClientVisible(client);
            UnlockHistory(HistorySavedActionsEnum.HyperlinkJump,
                string.Format(Strings.History.HyperlinkJump, historyItemCaption));
        }

        public bool GotoAnchor(string anchorName) 
        {
            return this.GotoAnchor(anchorName, false);
        }

        #endregion Internal Methods
    }
}
