/*
 * Keeps the viewer pane's layout in step with what the user sees. GuessPageIndex works out which
 * page counts as current from where the pages sit against the viewport. The outline and parameter
 * side panels are shown or hidden by setting or resetting grid column widths: outline columns 2–4
 * when aligned Near and 9, 10 and 8 when Far, parameter columns 0–1 or 12 and 11. The outline
 * panel is filled from the document's outline tree the first time it is shown, and its separate
 * scroll bar is kept in step with its scroll viewer. After each layout pass, NotifyLayoutCompleted
 * applies the zoom mode, places the hosted parameter control, carries out pending navigation,
 * restores the outline scroll offset saved on hide, and moves focus.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.Document;
using C1.Win.FlexViewer.Localization;

using C1.Util.Licensing;
using C1.Win.InputPanel;
using System.Drawing;
using C1.Win.DxToolkit;
using C1.Win.Document.Util;
using C1.Util.DX;
using C1.Util.DX.DirectWrite.Controls;
using C1.Win.Document.Pdf;

namespace C1.Win.FlexViewer
{
    public partial class SelbeVexPane : C1.Win.DxToolkit.DxControl, ISupportInitialize, INotifyPropertyChanged, IC1HighlightingManager, C1.Win.Themes.Shared.IC1ThemeControl
    {
        #region Viewer layout

        /// <summary>
        /// Recomputes _pageIndex from the current scroll position and raises
        /// PropertyChanged("PageIndex") only if it changes. Two binary searches find the range of
        /// elements that overlap the viewport vertically. Elements sharing one PixelTop are treated
        /// as one row. The first row that is more than half visible vertically wins, and within it
        /// the first element that is more than half visible horizontally. "More than half" means
        /// more than half of the view or more than half of the element, so small pages can qualify.
        /// The search expects the elements to be ordered top to bottom.
        /// </summary>
        private void GuessPageIndex()
        {
            var el = _pagePanel.Elements;
            var elCount = el.Count;

            // With no pages, or with page bounds not yet measured, the index falls back to 0
            // without raising PropertyChanged.
            if (elCount == 0 || _pagePanel.EmptyBounds)
            {
                _pageIndex = 0;
                return;
            }

            int pageIndex = _pageIndex - _viewMinPage;

            // Clamps a stale index that points past the loaded elements, so later el[pageIndex]
            // lookups stay in range.
            if (pageIndex >= elCount)
            {
                pageIndex = elCount - 1;
            }

            // Adding top or left to an element's pixel coordinates gives its position in viewer
            // space, where 0..viewHeight and 0..viewWidth are the visible span.
            float top = _pagePanel.PixelTop;
            float left = _pagePanel.PixelLeft;
            float viewHeight = _pageViewer.PixelHeight;
            float viewWidth = _pageViewer.PixelWidth;

            //Vertical

            int visibleLeft = 0;
            int visibleRight = elCount - 1;

            // Finds the first element whose bottom lies below the viewport top. Example: five
            // pages 100 px tall at tops 0, 100, …, 400, with top = -150. The bottoms then sit at
            // -50, 50, 150…, so the search ends at index 1.
            int a = 0, b = elCount - 1;
            while (a <= b)
            {
                int m = (a + b) / 2;
                if (el[m].PixelBottom + top > 0) {
                    b = m - 1;
                } else {
                    a = m + 1;
                }
            }
            a = b + 1;
            visibleLeft = a;
            b = elCount - 1;
            // Finds the last element, from visibleLeft on, whose top lies above the viewport
            // bottom. In the example, with viewHeight 200, the tops sit at -150, -50, 50, 150,
            // 250, so visibleRight becomes 3.
            while (a <= b)
            {
                int m = (a + b) / 2;
                if (el[m].PixelTop + top < viewHeight)
                {
                    a = m + 1;
                }
                else
                {
                    b = m - 1;
                }
            }
            visibleRight = b;

            //No visible children, keep the current PageIndex
            if (visibleLeft > visibleRight)
            {
                return;
            }

            //One visible child. Check if it fits horizontally to change
            if (visibleLeft == visibleRight)
            {
                DxElement e = el[visibleLeft];
                // Horizontal overlap of the single visible page, clipped to 0..viewWidth. A page
                // narrower than the view still qualifies once more than half of its own width
                // shows.
                float p = (Math.Min(e.PixelRight + left, viewWidth)) - (Math.Max(e.PixelLeft + left, 0));
                if (p > viewWidth / 2 || p > e.PixelWidth / 2)
                {
                    pageIndex = visibleLeft;
                }
            }
            else
            {
                // -1 and -2 form an empty range, so if no row qualifies, the checks below fail and
                // pageIndex keeps its clamped value.
                int firstVisible = -1, lastVisible = -2;
                float currentY = float.MaxValue;
                
                for (int i = visibleLeft; i <= visibleRight; i++)
                {
                    DxElement e = el[i];
                    if (e.PixelTop == currentY)
                    {
                        if (lastVisible == i - 1) 
                        {
                            lastVisible = i;
                        }
                        else if (lastVisible >= 0){
                            //If lastVisible < 0 the page was never totally visible vertically, skip computing this selection
                            //If lastVisible >= 0 the page went past the viewpoint, stop checking
                            break;
                        }
                        continue;
                    }
                    currentY = e.PixelTop;
                    // Vertical overlap of this row. In the example, index 1 shows 50 px of 100,
                    // which is not more than half, so it fails. Index 2 spans 50..150, giving 100
                    // px; that is not more than viewHeight/2 (100) but is more than 50, so it
                    // becomes firstVisible. Index 3 shows 50 px and fails.
                    float p = (Math.Min(e.PixelBottom + top, viewHeight)) - (Math.Max(currentY + top, 0));
                    if (p > viewHeight / 2 || p > e.PixelHeight / 2)
                    {
                        if (firstVisible < 0)
                        {
                            firstVisible = i;
                        }
                        lastVisible = i;
                    }
                }

                // Keeps the current page when it is still among the qualifying elements and more
                // than half visible horizontally, so the index does not jump between side-by-side
                // pages that are both in view.
                bool found = false;
                //Checks if current PageIndex is contained
                if (pageIndex >= firstVisible && pageIndex <= lastVisible)
                {
                    //Current page index, still visible, check if it won't move to the next one because it's too small
                    DxElement e = el[pageIndex];
                    float p = Math.Min(e.PixelRight + left, viewWidth) - Math.Max(e.PixelLeft + left, 0);
                    if (p > viewWidth / 2 || p > e.PixelWidth / 2)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    // Otherwise takes the first qualifying element, left to right, with enough
                    // horizontal overlap. If none has it, pageIndex is left unchanged.
                    for (int i = firstVisible; i <= lastVisible; i++)
                    {
                        DxElement e = el[i];
                        float p = Math.Min(e.PixelRight + left, viewWidth) - Math.Max(e.PixelLeft + left, 0);
                        if (p > viewWidth / 2 || p > e.PixelWidth / 2)
                        {
                            pageIndex = i; 
                            break;
                        }
                    }
                }
            }

            pageIndex += _viewMinPage;
            if (_pageIndex != pageIndex)
            {
                _pageIndex = pageIndex;
                OnPropertyChanged("PageIndex");
            }
        }

        #endregion Viewer layout

        #region OutlinePanel

        internal OutlineStackPanel OutlinePanel
        {
            get
            {
                return _outlinePanel;
            }
        }

        internal DxVScrollBar OutlineScrollBar
        {
            get { return _otScrollBar; }
        }
        /// <summary>
        /// Gets the outline viewer - the border container for a SelbeVex's outline panel.
        /// </summary>
        internal DxScrollViewer OutlineViewer
        {
            get
            {
                return _outlineViewer;
            }
        }
        

        /// <summary>
        /// Indicates if the Outlines panel can be displayed.
        /// </summary>
        [C1Description("SelbeVexPane.CanShowOutlines", "Indicates if the Outlines panel can be displayed.")]
        [DefaultValue(true)]
        [C1Category("Outlines")]
        public bool CanShowOutlines
        {
            // The panel is shown only when HasOutlines, CanShowOutlines and ShowOutlines all hold.
            // This setter therefore changes OutlinePanelVisible only when the other two conditions
            // are true.
            get { return _canShowOutlines; }
            set
            {
                if (_canShowOutlines != value)
                {
                    _canShowOutlines = value;
                    if (HasOutlines && ShowOutlines)
                        OutlinePanelVisible = value;
                    OnPropertyChanged("CanShowOutlines");
                }
            }
        }
        /// <summary>
        /// Indicates if the Outlines panel should be displayed whenever possible.
        /// </summary>
        [C1Description("SelbeVexPane.ShowOutlines", "Indicates if the Outlines panel should be displayed whenever possible.")]
        [DefaultValue(false)]
        [C1Category("Outlines")]
        public bool ShowOutlines
        {
            // Mirrors CanShowOutlines. Either flag can hide the panel, but showing it needs both
            // flags and a document with outlines.
            get { return _showOutlines; }
            set
            {
                if (_showOutlines != value)
                {
                    _showOutlines = value;
                    if (HasOutlines && CanShowOutlines)
                        OutlinePanelVisible = value;
                    OnPropertyChanged("ShowOutlines");
                }
            }
        }
        /// <summary>
        /// Only the two public flags and the alignment setter change this; the setter is internal.
        /// It drives the grid columns that hold the outline viewer, its scroll bar and its
        /// splitter.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool OutlinePanelVisible
        {
            get
            {
                return _outlinePanelVisible;
            }
            internal set
            {
                if (_outlinePanelVisible != value)
                {
                    _outlinePanelVisible = value;

                    DxGridPanel g = (DxGridPanel)(RootElement.Content);
                    bool alignNear = (_outlinePanelAlignment == FlexViewerPanelAlignment.Near);

                    if (!value)
                    {
                        // The scroll offset saved here is put back by NotifyLayoutCompleted after
                        // the next layout with the panel visible. Setting the offset before that
                        // layout would act on a viewer that is not yet arranged.
                        _lastOutlineOffset = _outlineViewer.VerticalOffset;
                        _lastOutlineOffsetSet = true;
                        _outlineViewer.Visible = false;
                        _otScrollBar.Visible = false;
                        _otSplitter.Visible = false;
                        // Near uses columns 2, 3, 4 for viewer, scroll bar and splitter; Far uses
                        // 9, 10, 8, so the splitter always sits between the pages and the outline
                        // panel.
                        g.ResetColumnWidth(alignNear ? 2 : 9);
                        g.ResetColumnWidth(alignNear ? 3 : 10);
                        g.ResetColumnWidth(alignNear ? 4 : 8);
                        // Moves focus off the hidden panel onto whichever view is active, page or
                        // thumbnail.
                        if (!ThumbViewActive)
                            _pagePanel.Focus();
                        else
                            _thumbPanel.Focus();
                    }
                    
                    if (value)
                    {
                        // The separate scroll bar is made visible only when Direct2D is supported.
                        if (SupportsD2D)
                        {
                            _otScrollBar.Visible = true;
                        }
                        _outlineViewer.Visible = true;
                        _otSplitter.Visible = true;
                        g.SetColumnWidth(alignNear ? 2 : 9, OutlinePanelWidth);
                        // The scroll bar column takes the system scroll bar width divided by
                        // DxConst.DpiK, bringing it into the grid's units.
                        g.SetColumnWidth(alignNear ? 3 : 10, SystemInformation.VerticalScrollBarWidth / DxConst.DpiK);
                        g.SetColumnWidth(alignNear ? 4 : 8, SplitterWidth);
                        // Outline elements are built on first show, and only once pages exist. The
                        // offset is reset to 0 so the restore in NotifyLayoutCompleted starts the
                        // new list at its top.
                        if (_hasPages && _outlineViewer.Content == null)
                        {
                            InitOutlines();
                            _outlineViewer.Content = _outlinePanel;
                            _lastOutlineOffset = 0;
                        }
                        _outlinePanel.Focus();
                    }
                    OnPropertyChanged("OutlinePanelVisible");
                }
            }
        }

        /// <summary>
        /// Specifies the outline panel alignment.
        /// </summary>
        [C1Description("SelbeVexPane.OutlinePanelAlignment", "Specifies the alignment for the Outlines panel.")]
        [DefaultValue(FlexViewerPanelAlignment.Far)]
        [C1Category("Outlines")]
        public FlexViewerPanelAlignment OutlinePanelAlignment
        {
            get
            {
                return _outlinePanelAlignment;
            }
            set
            {
                if (_outlinePanelAlignment != value)
                {
                    // When the panel is visible, it is hidden through ShowOutlines before the
                    // cells move, so the old columns are reset, and shown again afterwards so the
                    // widths land on the new columns. ShowOutlines ends as true in that case.
                    bool outlinesOn = OutlinePanelVisible;
                    if (outlinesOn)
                        ShowOutlines = false;
                    _outlinePanelAlignment = value;
                    DxGridPanel g = (DxGridPanel)(RootElement.Content);
                    bool alignNear = (value == FlexViewerPanelAlignment.Near);
                    // Moves the existing elements to the other side's columns using the same index
                    // pairs as OutlinePanelVisible; the two must be kept in agreement.
                    g.SetCell(_outlineViewer, 0, alignNear ? 2 : 9);
                    g.SetCell(_otScrollBar, 0, alignNear ? 3 : 10);
                    g.SetCell(_otSplitter, 0, alignNear ? 4 : 8);
                    if (outlinesOn)
                        ShowOutlines = true;
                    OnPropertyChanged("OutlinePanelAlignment");
                }
            }
        }

        /// <summary>
        /// Creates the outline scroll bar, scroll viewer and splitter and places them in row 0 of
        /// the root grid on the side chosen by the current alignment. Each gets SetSpan(…, 3, 1).
        /// All start hidden, and the viewer gets its content only later, when the panel is first
        /// shown. The scroll bar scrolls _outlinePanel and is tied to the viewer through the three
        /// handlers below.
        /// </summary>
        void CreateOutlineViewer(DxGridPanel hg)
        {
            _otScrollBar = new DxVScrollBar();
            _otScrollBar.Enabled = false;
            _otScrollBar.Visible = false;
            _otScrollBar.Scroll += otScrollBar_Scroll;

            _outlineViewer = new DxScrollViewer();
            _outlineViewer.BackColor = new ColorF(OutlineAreaBackColor);
            _outlineViewer.DoubleBuffered = false;
            _outlineViewer.HorizontalAlignment = DxAlignment.Spread;
            _outlineViewer.Visible = false;
            _outlineViewer.ZoomingEnabled = false;
            _outlineViewer.ScrollOffsetChanged += otScrollOffsetChanged;
            _outlineViewer.ScrollExtentChanged += otScrollExtentChanged;

            bool alignNear = (_outlinePanelAlignment == FlexViewerPanelAlignment.Near);
            hg.AddElement(_outlineViewer, 0, alignNear ? 2 : 9);
            hg.SetSpan(_outlineViewer, 3, 1);

            _outlinePanel = new OutlineStackPanel(this);
            _outlinePanel.Orientation = DxOrientation.Vertical;
            _outlinePanel.HorizontalAlignment = DxAlignment.Spread;
            _otScrollBar.ScrollableElement = _outlinePanel;

            hg.AddElement(_otScrollBar, 0, alignNear ? 3 : 10);
            hg.SetSpan(_otScrollBar, 3, 1);

            _otSplitter = new VSplitterElement(false);
            _otSplitter.Visible = false;

            hg.AddElement(_otSplitter, 0, alignNear ? 4 : 8);
            hg.SetSpan(_otSplitter, 3, 1);
        }

        /// <summary>
        /// Copies the viewer's extent, viewport height, small step and offset into the scroll bar,
        /// or disables the bar when vertical scrolling is off. _inUpdateOtScrollBar stops the
        /// resulting Value change from being echoed back to the viewer by otScrollBar_Scroll.
        /// </summary>
        void otScrollExtentChanged(object sender, EventArgs e)
        {
            _inUpdateOtScrollBar = true;
            if(!_outlineViewer.VerticalScrollEnabled)
            {
                _otScrollBar.Enabled = false;
            } else
            {
                _otScrollBar.Enabled = true;
                _otScrollBar.Maximum = _outlineViewer.PixelExtentHeight;
                _otScrollBar.LargeChange = _outlineViewer.PixelHeight;
                _otScrollBar.SmallChange = _outlineViewer.PixelSmallChangeY;
                _otScrollBar.Value = _outlineViewer.PixelVerticalOffset;
            }

            _inUpdateOtScrollBar = false;
        }

        void otScrollOffsetChanged(object sender, EventArgs e)
        {
            // Skips the update while otScrollBar_Scroll is itself setting the offset. Without this
            // guard, bar and viewer would keep pushing values into each other.
            if (!_inSetOtScrollOffset)
            {
                _inUpdateOtScrollBar = true;

                if (_outlineViewer.VerticalScrollEnabled)
                {
                    _otScrollBar.Value = _outlineViewer.PixelVerticalOffset;
                }

                _inUpdateOtScrollBar = false;
            }
        }

        /// <summary>
        /// The bar drives the viewer only for user scrolling. Changes made by the two handlers
        /// above are ignored through _inUpdateOtScrollBar.
        /// </summary>
        void otScrollBar_Scroll(object sender, DxScrollEventArgs e)
        {
            if (!_inUpdateOtScrollBar)
            {
                _inSetOtScrollOffset = true;

                _outlineViewer.PixelVerticalOffset = e.NewValue;

                _inSetOtScrollOffset = false;
            }
        }

        /// <summary>
        /// Specifies the outline panel width.
        /// </summary>
        [C1Description("SelbeVexPane.OutlinePanelWidth", "Specifies the width of the outline panel.")]
        [DefaultValue(190)]
        [C1Category("Outlines")]
        public int OutlinePanelWidth
        {
            get
            {
                return _outlinePanelWidth;
            }

            set
            {
                // Values below c_MinOutlinePanelWidth are raised to it before comparing, so a
                // too-small value equal to the current width after clamping causes no
                // notification.
                if (value < c_MinOutlinePanelWidth)
                {
                    value = c_MinOutlinePanelWidth;
                }

                if (_outlinePanelWidth != value)
                {
                    _outlinePanelWidth = value;
                    // While hidden, only the field changes; OutlinePanelVisible applies the stored
                    // width the next time the panel is shown.
                    if (OutlinePanelVisible)
                    {
                        DxGridPanel g = (DxGridPanel)(RootElement.Content);
                        bool alignNear = (_outlinePanelAlignment == FlexViewerPanelAlignment.Near);
                        g.SetColumnWidth(alignNear ? 2 : 9, value);
                    }
                    OnPropertyChanged("OutlinePanelWidth");
                }
            }
        }
        /// <summary>
        /// Specifies the amount of spacing to the right of the outline text.
        /// </summary>
        [C1Description("SelbeVexPane.OutlineRightPadding", "The amount of spacing to the right of the outline text.")]
        [DefaultValue(6)]
        [C1Category("Outlines")]
        public int OutlineRightPadding
        {
            get
            {
                return _outlineRightPadding;
            }
            set
            {
                if (_outlineRightPadding != value)
                {
                    _outlineRightPadding = value;
                    OnPropertyChanged("OutlineRightPadding");
                    // Marks the outline panel for re-measuring, so the new padding takes effect on
                    // its next layout.
                    _outlinePanel.SetDirty();
                }
            }
        }
        /// <summary>
        /// Specifies the amount of spacing above and below the outline text.
        /// </summary>
        [C1Description("SelbeVexPane.OutlineVerticalPadding", "The amount of spacing above and below the outline text.")]
        [DefaultValue(10)]
        [C1Category("Outlines")]
        public int OutlineVerticalPadding
        {
            get
            {
                return _outlineVerticalPadding;
            }
            set
            {
                if (_outlineVerticalPadding != value)
                {
                    _outlineVerticalPadding = value;
                    OnPropertyChanged("OutlineVerticalPadding");
                    _outlinePanel.SetDirty();
                }
            }
        }
        /// <summary>
        /// Specifies the horizontal spacing before the text of the root node in the outline tree.
        /// </summary>
        [C1Description("SelbeVexPane.OutlineIndent_0", "The amount of horizontal spacing before the text of the root node in the outline tree.")]
        [DefaultValue(10)]
        [C1Category("Outlines")]
        public int OutlineIndent_0
        {
            get
            {
                return _outlineIndent_0;
            }
            set
            {
                if (_outlineIndent_0 != value)
                {
                    _outlineIndent_0 = value;
                    // The indent settings go through UpdateIndent, unlike the padding and gap
                    // settings, which only call SetDirty.
                    _outlinePanel.UpdateIndent();
                    OnPropertyChanged("OutlineIndent_0");
                }
            }
        }
        /// <summary>
        /// Specifies the horizontal spacing before the text of the first nested node in the outline tree.
        /// </summary>
        [C1Description("SelbeVexPane.OutlineIndent_1", "The amount of horizontal spacing before the text of the first nested node in the outline tree.")]
        [DefaultValue(40)]
        [C1Category("Outlines")]
        public int OutlineIndent_1
        {
            get
            {
                return _outlineIndent_1;
            }
            set
            {
                if (_outlineIndent_1 != value)
                {
                    _outlineIndent_1 = value;
                    _outlinePanel.UpdateIndent();
                    OnPropertyChanged("OutlineIndent_1");
                }
            }
        }
        /// <summary>
        /// Specifies the horizontal offset of the nested node text in the outline tree.
        /// </summary>
        [C1Description("SelbeVexPane.OutlineIndentStep", "The horizontal offset of the nested node text in the outline tree.")]
        [DefaultValue(20)]
        [C1Category("Outlines")]
        public int OutlineIndentStep
        {
            get
            {
                return _outlineIndentStep;
            }
            set
            {
                if (_outlineIndentStep != value)
                {
                    _outlineIndentStep = value;
                    _outlinePanel.UpdateIndent();
                    OnPropertyChanged("OutlineIndentStep");
                }
            }
        }
        /// <summary>
        /// Specifies the gap between the vertical line and text in nested nodes of the outline tree.
        /// </summary>
        [C1Description("SelbeVexPane.OutlineLineGap", "The gap between the vertical line and text in nested nodes of the outline tree.")]
        [DefaultValue(10)]
        [C1Category("Outlines")]
        public int OutlineLineGap
        {
            get
            {
                return _outlineLineGap;
            }
            set
            {
                if (_outlineLineGap != value)
                {
                    _outlineLineGap = value;
                    OnPropertyChanged("OutlineLineGap");
                    _outlinePanel.SetDirty();
                }
            }
        }

        private void InitOutlines()
        {
            // Rebuilds the outline list from scratch: cached text layouts and old elements are
            // dropped, then the outline tree is flattened depth first, parent before children.
            // Each element gets its nesting level and its position in the flat list (coll.Count
            // before the add). Example: root A with children B and C, C with child D, then root E,
            // gives A(0,0) B(1,1) C(1,2) D(2,3) E(0,4).
            _outlinePanel.ClearTextLayouts();
            // cleanup panel elements
            DxElementCollection coll = _outlinePanel.Elements;
            coll.Clear();

            // create nodes for root outlines
            foreach (OutlineNode node in _docSource.Document.Outlines)
            {
                bool hasKids = node.HasChildren;
                coll.Add(new OutlineElement(0, coll.Count, hasKids, node.Caption, node.LinkTarget));
                if (hasKids)
                {
                    AddOutlineChildren(node, coll, 1);
                }
            }
        }
        /// <summary>
        /// Recursively appends the subtree under oParentNode, one level deeper per call, so
        /// recursion depth equals outline depth.
        /// </summary>
        private void AddOutlineChildren(OutlineNode oParentNode, DxElementCollection coll, int level)
        {
            foreach (OutlineNode node in oParentNode.Children)
            {
                bool hasKids = node.HasChildren;
                coll.Add(new OutlineElement(level, coll.Count, hasKids, node.Caption, node.LinkTarget));
                if (hasKids)
                {
                    AddOutlineChildren(node, coll, level + 1);
                }
            }
        }
        #endregion OutlinePanel

        internal C1.Win.Document.Util.C1DXGraphics Graphics
        {
            get { return _graphics; }
        }

        /// <summary>
        /// The DirectWrite-based graphics object is built only after the base creates the Direct2D
        /// device and factories it draws on.
        /// </summary>
        protected override void CreateDeviceResources()
        {
            base.CreateDeviceResources();
            IDxHostControl host = this;
            _graphics = new C1DXGraphics(null, host.D2DDevice, host.D2DFactory, host.WICFactory, (C1.Util.DX.DirectWrite.Factory)host.DWFactory);
        }
        /// <summary>
        /// Disposes the graphics object before the base discards the device it was built on;
        /// Graphics stays null until resources are created again.
        /// </summary>
        protected override void DiscardDeviceResources()
        {
            if (_graphics != null)
            {
                _graphics.Dispose();
                _graphics = null;
            }
            base.DiscardDeviceResources();
        }

        protected override Size DefaultSize 
        { 
            get 
            { 
                return new Size(400, 250); 
            } 
        }

        /// <summary>
        /// With child scaling turned off, the base does not rescale child controls; ScaleControl
        /// scales the hosted parameter panel itself instead.
        /// </summary>
        protected override bool ScaleChildren
        {
            get
            {
                return false;
            }
        }
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            ParamPanel.Scale(factor);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Cursor Cursor
        {
            // The setter does not change the base cursor. It replaces the entry for
            // FlexViewerCursor.Default, which the getter uses when nothing more specific applies.
            set { _customCursors[FlexViewerCursor.Default] = value; }
            get
            {
                // An active panning state takes priority over any element cursor.
                switch (PanCursor)
                {
                    case DxPanCursor.NoMove2D: return Cursors.NoMove2D;
                    case DxPanCursor.NoMoveHorizotal: return Cursors.NoMoveHoriz;
                    case DxPanCursor.NoMoveVertical: return Cursors.NoMoveVert;
                    case DxPanCursor.PanEast: return Cursors.PanEast;
                    case DxPanCursor.PanNE: return Cursors.PanNE;
                    case DxPanCursor.PanNorth: return Cursors.PanNorth;
                    case DxPanCursor.PanNW: return Cursors.PanNW;
                    case DxPanCursor.PanSE: return Cursors.PanSE;
                    case DxPanCursor.PanSouth: return Cursors.PanSouth;
                    case DxPanCursor.PanSW: return Cursors.PanSW;
                    case DxPanCursor.PanWest: return Cursors.PanWest;
                    default:
                        {
                            break;
                        }
                }
                DxElement he = HotElement;
                // Casting the hot element's DxCursor to FlexViewerCursor relies on the two enums
                // sharing values, so every hover cursor is looked up in _customCursors.
                var cur = (FlexViewerCursor)(he != null ? he.Cursor : DxCursor.Default);
                return _customCursors[cur];
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Restores focus to the element that had it when the control last lost focus, or
            // otherwise to the thumbnail or page panel.
            FocusPagePanel(true);
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            _storedFocus = FocusedElement;
            base.OnLostFocus(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            StopLinkCursorMode();
            base.OnMouseLeave(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible)
            {
                // Clearing _focused lets NotifyLayoutCompleted move focus to the page panel again
                // after the control is shown once more.
                _storedFocus = null;
                _focused = false;
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without Direct2D support, the client area is cleared with ForeColor and a centred,
            // word-wrapped message is drawn in BackColor.
            if (!SupportsD2D)
            {
                e.Graphics.Clear(ForeColor);
                TextFormatFlags f = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                TextRenderer.DrawText(e.Graphics, this.MiscStrings.RequiresWindows7PlatformUpdate, Font, ClientRectangle, BackColor, f);
            }
            base.OnPaint(e);
        }

        internal override void NotifyLayoutCompleted(int iteration)
        {
            // The first completed layout with pages puts focus on the page or thumbnail panel
            // once; stored focus is ignored here.
            if (!_focused && _hasPages)
            {
                _focused = true;
                FocusPagePanel(false);
            }

            // Zoom is fitted only on the first iteration and only in page view. The _inSetZoomMode
            // flag is raised around each SetZoomFactor call so the zoom change can be told apart
            // as coming from ZoomMode.
            if (iteration == 0 && !ThumbViewActive)
            {
                bool setZoom = false;
                if (ZoomMode == FlexViewerZoomMode.ActualSize)
                {
                    _inSetZoomMode = true;
                    setZoom = _pageViewer.SetZoomFactor(1f);
                    _inSetZoomMode = false;
                }
                else if (ZoomMode == FlexViewerZoomMode.WholePage)
                {
                    var el = _pagePanel.Elements;
                    if (el.Count > 0 && !_pagePanel.EmptyBounds)
                    {
                        DxScrollViewer sv = _pageViewer;
                        // Width-fit factor. In single-page mode it is reduced to the height fit of
                        // the whole panel. In continuous mode it is reduced to the height fit of
                        // each measured page, so the tallest page fits. Example: width 800 / (580
                        // + 20) = 1.33, height 600 / (880 + 20) = 0.67, so f = 0.67.
                        float f = sv.Width / (_pagePanel.Width + sv.Padding.Horizontal);
                        if (!_continuous)
                        {
                            float fh = sv.Height / (_pagePanel.Height + sv.Padding.Vertical);
                            if (f > fh)
                                f = fh;
                        }
                        else
                        {
                            for (int i = 0; i < el.Count; i++)
                            {
                                DxElement e = el[i];
                                if (!e.EmptyBounds)
                                {
                                    float fh = sv.Height / (e.Height + sv.Padding.Vertical);
                                    if (f > fh)
                                        f = fh;
                                }
                            }
                        }
                        _inSetZoomMode = true;
                        setZoom = sv.SetZoomFactor(f);
                        _inSetZoomMode = false;
                    }
                }
                else if (ZoomMode == FlexViewerZoomMode.PageWidth && _hasPages && !_pagePanel.EmptyBounds)
                {
                    DxScrollViewer sv = _pageViewer;
                    _inSetZoomMode = true;
                    setZoom = sv.SetZoomFactor(sv.Width / (_pagePanel.Width + sv.Padding.Horizontal));
                    _inSetZoomMode = false;
                }
                // When the zoom factor changed, the rest of this pass is skipped, including the
                // base call.
                if (setZoom)
                {
                    return;
                }
            }

            RectF r;
            if (_paramHostElement.Visible && GetElementBounds(_paramHostElement, false, out r))
            {
                // Places the hosted parameter control over its layout element. Adding 0.5 before
                // truncating rounds the positive coordinates to the nearest pixel.
                _paramPanel.SetBounds((int)(r.Left + 0.5f), (int)(r.Top + 0.5f), 
                    (int)(r.Width + 0.5f), (int)(r.Height + 0.5f));
            }

            if (!ThumbViewActive)
            {
                // A pending navigation target runs once pages exist: one with a rectangle is
                // scrolled into view, otherwise it is navigated to, and then it is cleared.
                if (_activeTarget != null && _hasPages)
                {
                    if (_activeTarget.HasRect)
                        ScrollIntoView(_activeTarget);
                    else
                        NavigateTo(_activeTarget, false, null);
                    _activeTarget = null;
                }
                if (_zoomDialog != null)
                {
                    _zoomDialog.UpdateFromPreview();
                }
            }
            else
            {
                if (_activeTarget != null)
                {
                    // In thumbnail view, a pending target is turned into a thumbnail index. The
                    // index is reset to -1 before use, so it is applied only once.
                    _targetThumbIndex = _activeTarget.PageIndex;
                    _activeTarget = null;
                }
                if (_targetThumbIndex >= 0)
                {
                    int index = _targetThumbIndex;
                    _targetThumbIndex = -1;
                    _thumbPanel.SelectedIndex = index;
                    ScrollToThumbPage(index);
                }
            }
            // Restores the outline offset saved on hide, now that the outline panel has been laid
            // out; the flag makes this a one-time step.
            if (OutlinePanelVisible && _lastOutlineOffsetSet)
            {
                _lastOutlineOffsetSet = false;
                _outlineViewer.VerticalOffset = _lastOutlineOffset;
            }

            base.NotifyLayoutCompleted(iteration);
        }

        #region Parameters

        internal C1.Win.InputPanel.GaldaZoPanel ParamPanel
        {
            get
            {
                return _paramPanel;
            }
        }

        internal C1.Win.InputPanel.InputButton ApplyButton
        {
            get
            {
                return _applyButton;
            }
        }

        /// <summary>
        /// Indicates if the Parameters panel can be displayed.
        /// </summary>
        [
        C1Description("SelbeVexPane.CanShowParameters", "Indicates if the Parameters panel can be displayed."),
        DefaultValue(true),
        C1Category("Parameters")
        ]
        public bool CanShowParameters
        {
            get { return _canShowParameters; }
            set
            {
                if (_canShowParameters != value)
                {
                    _canShowParameters = value;
                    // Same rule as the outline flags: the panel shows only with parameters present
                    // and both flags set. Showing it here also moves focus into the parameter
                    // panel.
                    if (HasParameters && ShowParameters)
                    {
                        ParamPanelVisible = value;
                        if (value)
                            ParamPanel.Focus();
                    }
                    OnPropertyChanged("CanShowParameters");
                }
            }
        }

        /// <summary>
        /// Indicates if the Parameters panel should be displayed whenever possible.
        /// </summary>
        [C1Description("SelbeVexPane.ShowParameters", "Indicates if the Parameters panel should be displayed whenever possible."),
        DefaultValue(false),
        C1Category("Parameters")]
        public bool ShowParameters
        {
            get { return _showParameters; }
            set
            {
                if (_showParameters != value)
                {
                    _showParameters = value;
                    if (HasParameters && CanShowParameters)
                    {
                        ParamPanelVisible = value;
                        if(value)
                            ParamPanel.Focus();
                    }
                    OnPropertyChanged("ShowParameters");
                }
            }
        }

        /// <summary>
        /// Drives grid columns 0 (panel) and 1 (splitter) when aligned Near, or 12 and 11 when Far.
        /// The hosted parameter control is shown only with Direct2D support, while the host element
        /// and splitter are always toggled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool ParamPanelVisible
        {
            get
            {
                return _paramPanelVisible;
            }
            internal set
            {
                if (_paramPanelVisible != value)
                {
                    _paramPanelVisible = value;
                    DxGridPanel g = (DxGridPanel)(RootElement.Content);
                    bool alignNear = (_paramPanelAlignment == FlexViewerPanelAlignment.Near);

                    if (!value)
                    {
                        _paramPanel.Visible = false;
                        _paramHostElement.Visible = false;
                        _paramSplitter.Visible = false;
                        g.ResetColumnWidth(alignNear ? 1 : 11);
                        g.ResetColumnWidth(alignNear ? 0 : 12);
                        // Moves focus off the hidden parameters onto whichever view is active,
                        // page or thumbnail.
                        if (!ThumbViewActive)
                            _pagePanel.Focus();
                        else
                            _thumbPanel.Focus();
                    }

                    if (value)
                    {
                        if (SupportsD2D)
                        {
                            _paramPanel.Visible = true;
                        }
                        _paramHostElement.Visible = true;
                        _paramSplitter.Visible = true;
                        g.SetColumnWidth(alignNear ? 0 : 12, ParamPanelWidth);
                        g.SetColumnWidth(alignNear ? 1 : 11, SplitterWidth);
                    }
                    OnPropertyChanged("ParamPanelVisible");
                }
            }
        }

        /// <summary>
        /// Specifies the Parameters panel alignment.
        /// </summary>
        [
        C1Description("SelbeVexPane.ParamPanelAlignment", "Specifies the alignment for the Parameters panel."),
        DefaultValue(FlexViewerPanelAlignment.Near),
        C1Category("Parameters")
        ]
        public FlexViewerPanelAlignment ParamPanelAlignment
        {
            get
            {
                return _paramPanelAlignment;
            }
            set
            {
                if (_paramPanelAlignment != value)
                {
                    // As with the outline alignment, the panel is hidden before its cells move and
                    // shown again afterwards, so column widths are reset and set on the right
                    // side.
                    bool paramsOn = ParamPanelVisible;
                    if (paramsOn)
                        ShowParameters = false;
                    _paramPanelAlignment = value;
                    DxGridPanel g = (DxGridPanel)(RootElement.Content);
                    bool alignNear = (value == FlexViewerPanelAlignment.Near);
                    g.SetCell(_paramSplitter, 0, alignNear ? 1 : 11);
                    g.SetCell(_paramHostElement, 0, alignNear ? 0 : 12);
                    if (paramsOn)
                        ShowParameters = true;

                    OnPropertyChanged("ParamPanelAlignment");
                }
            }
        }

        /// <summary>
        /// Specifies the Parameters panel width.
        /// </summary>
        [
        C1Description("SelbeVexPane.ParamPanelWidth", "Specifies the width of the Parameters panel."),
        DefaultValue(190),
        C1Category("Parameters")
        ]
        public int ParamPanelWidth
        {
            get
            {
                return _paramPanelWidth;
            }
            set
            {
                // Values below c_MinParamsWidth are raised to it, and the column width changes
                // only while the panel is visible.
                if (value < c_MinParamsWidth)
                {
                    value = c_MinParamsWidth;
                }
                if (_paramPanelWidth != value)
                {
                    _paramPanelWidth = value;
                    if (ParamPanelVisible)
                    {
                        DxGridPanel g = (DxGridPanel)(RootElement.Content);
                        bool alignNear = (_paramPanelAlignment == FlexViewerPanelAlignment.Near);
                        g.SetColumnWidth(alignNear ? 0 : 12, value);
                    }
                    OnPropertyChanged("ParamPanelWidth");
                }
            }
        }

        #endregion Parameters

        
        /// <summary>
        /// Focus order: the stored element when useStoredFocus is true and one was saved, then the
        /// thumbnail panel in thumbnail view, otherwise the page panel.
        /// </summary>
        internal void FocusPagePanel(bool useStoredFocus)
        {
            if (useStoredFocus && _storedFocus != null)
            {
                _storedFocus.Focus();
                return;
            }

            if (ThumbViewActive)
            {
                ThumbPanel.Focus();
                return;
            }
            
            PagePanel.Focus();
        }
    }
}
