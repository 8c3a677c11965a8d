/*
 * Maps keys to pane actions. _initKeyHandlers builds a KeyMapStack holding one default KeyMap when
 * HandleKeyboard is set, or drops the stack when it isn't. OnKeyDown passes each key the base
 * handlers left unhandled to that stack, whose handlers are the public Do* methods. Every Do*
 * method returns true after acting, and the zoom and history actions do nothing while BusyInternal
 * is set.
 */
using C1.FenleVel;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    public partial class FenleVelPane
    {
        /// <summary>
        /// Null when HandleKeyboard was off at the last _initKeyHandlers call.
        /// </summary>
        [Browsable(false)]
        public KeyMapStack KeyMapStack
        {
            get
            {
                return this._keyMaps;
            }
        }

        /// <summary>
        /// An existing stack is cleared rather than replaced, so a reference obtained from
        /// KeyMapStack stays valid. Any maps pushed onto it are discarded, and only a fresh default
        /// map remains.
        /// </summary>
        private void _initKeyHandlers()
        {
            if (HandleKeyboard)
            {
                if (_keyMaps == null)
                {
                    _keyMaps = new KeyMapStack();
                }
                else
                {
                    _keyMaps.Clear();
                }
                _keyMaps.Push(_makeDefaultKeyMap());
            }
            else
            {
                if (_keyMaps != null)
                {
                    _keyMaps = null;
                }
            }
        }
        /// <summary>
        /// Plain and Shift Up/Down both scroll vertically. Plain Left/Right turn pages while Shift
        /// Left/Right scroll horizontally, and Alt Left/Right and the browser keys move through
        /// history.
        /// </summary>
        private KeyMap _makeDefaultKeyMap()
        {
            KeyMap km = new KeyMap();
            km.AddHandler(Keys.Escape, DoEscape);
            km.AddHandler(Keys.Home, DoScrollTop);
            km.AddHandler(Keys.End, DoScrollBottom);
            km.AddHandler(Keys.PageUp, DoScrollPageUp);
            km.AddHandler(Keys.PageDown, DoScrollPageDown);
            km.AddHandler(Keys.Up, DoScrollUp);
            km.AddHandler(Keys.Down, DoScrollDown);
            km.AddHandler(Keys.Shift | Keys.Up, DoScrollUp);
            km.AddHandler(Keys.Shift | Keys.Down, DoScrollDown);
            km.AddHandler(Keys.Shift | Keys.Left, DoScrollLeft);
            km.AddHandler(Keys.Shift | Keys.Right, DoScrollRight);
            km.AddHandler(Keys.Left, DoGoPreviousPage);
            km.AddHandler(Keys.Right, DoGoNextPage);
            km.AddHandler(Keys.Control | Keys.A, DoSelectAll);
            km.AddHandler(Keys.Control | Keys.C, DoCopySelection);
            km.AddHandler(Keys.Control | Keys.Insert, DoCopySelection);
            km.AddHandler(Keys.Control | Keys.Add, DoZoomIn);
            km.AddHandler(Keys.Control | Keys.Subtract, DoZoomOut);
            km.AddHandler(Keys.Alt | Keys.Left, DoGoHistoryBack);
            km.AddHandler(Keys.Alt | Keys.Right, DoGoHistoryForward);
            km.AddHandler(Keys.BrowserBack, DoGoHistoryBack);
            km.AddHandler(Keys.BrowserForward, DoGoHistoryForward);
            return km;
        }

        public bool DoEscape()
        {
            FenleVelToolsIntegrator integrator = this.ToolsIntegrator;
            if (integrator != null)
                integrator.HideSearch();
            SelectionClear();
            return true;
        }

        /// <summary>
        /// In this code larger scroll coordinates point toward the top and left, as Up and PageUp
        /// add to Y and Left adds to X. So the largest int goes to the top and the smallest to the
        /// bottom.
        /// </summary>
        public bool DoScrollTop()
        {
            _setScrollPosition(int.MaxValue, int.MaxValue);
            return true;
        }

        public bool DoScrollBottom()
        {
            _setScrollPosition(int.MinValue, int.MinValue);
            return true;
        }

        /// <summary>
        /// The page step is the preview height divided by the zoom factor. For example, a 600-pixel
        /// preview at zoom 2 moves by 300.
        /// </summary>
        public bool DoScrollPageUp()
        {
            _setScrollPosition(this.PreviewScrollPosition.X,
                this.PreviewScrollPosition.Y + (float)(PreviewRectangle.Height / this.ZoomFactor));
            return true;
        }

        public bool DoScrollPageDown()
        {
            _setScrollPosition(this.PreviewScrollPosition.X,
                this.PreviewScrollPosition.Y - (float)(PreviewRectangle.Height / this.ZoomFactor));
            return true;
        }

        public bool DoScrollUp()
        {
            // Line steps use the SmallChange of the matching scroll bar.
            _setScrollPosition(this.PreviewScrollPosition.X,
                this.PreviewScrollPosition.Y + this._vscrollbar.SmallChange);
            return true;
        }

        public bool DoScrollDown()
        {
            _setScrollPosition(this.PreviewScrollPosition.X,
                this.PreviewScrollPosition.Y - this._vscrollbar.SmallChange);
            return true;
        }

        public bool DoScrollLeft()
        {
            _setScrollPosition(this.PreviewScrollPosition.X + this._hscrollbar.SmallChange,
                this.PreviewScrollPosition.Y);
            return true;
        }

        public bool DoScrollRight()
        {
            _setScrollPosition(this.PreviewScrollPosition.X - this._hscrollbar.SmallChange,
                this.PreviewScrollPosition.Y);
            return true;
        }

        public bool DoGoPreviousPage()
        {
            this.StartPageIdx--;
            return true;
        }

        public bool DoGoNextPage()
        {
            this.StartPageIdx++;
            return true;
        }

        public bool DoSelectAll()
        {
            this.SelectAll();
            return true;
        }

        public bool DoCopySelection()
        {
            this.CopySelectionToClipboard();
            return true;
        }

        public bool DoZoomIn()
        {
            // While BusyInternal is set the zoom is skipped, but the key is still reported as
            // handled.
            if(!BusyInternal)
                this.ZoomFactor = _nextZoomFactor(true);
            return true;
        }

        public bool DoZoomOut()
        {
            if (!BusyInternal)
                this.ZoomFactor = _nextZoomFactor(false);
            return true;
        }

        public bool DoGoHistoryBack()
        {
            if (!BusyInternal)
                HistoryBack();
            return true;
        }

        public bool DoGoHistoryForward()
        {
            if (!BusyInternal)
                HistoryForward();
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            this._finishMouseOp(true);

            // Base handling runs first, so a KeyDown subscriber can set Handled to suppress the
            // default key mapping.
            base.OnKeyDown(e);

            if (e.Handled || !HandleKeyboard)
                return;

            this._keyMaps.HandleKey(e.KeyData);
        }
    }
}
