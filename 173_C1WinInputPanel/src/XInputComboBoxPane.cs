/*
 * Builds and styles a combo box's drop-down pane: a vertical scroll panel holding the item
 * elements, plus an optional resize grip above or below it. ApplyStyleSet assigns theme styles and
 * zoomed sizes. UpdateStyle fills in state-dependent glyphs, borders and brushes when the named
 * dynamic styles are evaluated. ComboGripPanel turns left-button drags on the grip into matching
 * height changes of the scroll panel, the hosting XView and the popup form, never below the pane's
 * MinHeight. After a requested first layout, the combo's highlighted option is highlighted again.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.InputPanel
{
    #region XInputComboBoxPane
    internal class XInputComboBoxPane : XInputDropDownPane
    {
        private ImageElement _scrollUpArrow;
        private ImageElement _scrollDownArrow;
        private ScrollBarPanel _scrollBarPanel;
        private ColumnPanel _itemPanel;
        private ComboGripPanel _gripPanel;
        private RowPanel _gripHandle;
        private Image _vThumbHandle;
        private int _minHeight;
        /// <summary>
        /// Set through FirstLayout and consumed by the next Layout, which clears it.
        /// </summary>
        private bool _firstLayout;
        private bool _gripOnTop;

        /// <summary>
        /// Builds the tree: pane, then scroll panel (whose content is the item panel), then grip
        /// panel holding the grip handle. The arrow glyph elements go inside the vertical scroll
        /// bar's line buttons. The grip starts after the list, matching the default false of
        /// _gripOnTop.
        /// </summary>
        internal XInputComboBoxPane(XInputComboBox comboBox)
            : base(comboBox)
        {
            _scrollBarPanel = new ScrollBarPanel();
            _scrollUpArrow = new ImageElement();
            _scrollDownArrow = new ImageElement();
            _itemPanel = new ColumnPanel();
            _gripPanel = new ComboGripPanel(this);
            _gripHandle = new RowPanel();

            _scrollBarPanel.ContentElement = _itemPanel;

            this.Children.Add(_scrollBarPanel);
            this.Children.Add(_gripPanel);
            _gripPanel.Children.Add(_gripHandle);

            ScrollBarElement vs = _scrollBarPanel.ScrollBarVertical;
            vs.LineUpButton.Children.Add(_scrollUpArrow);
            vs.LineDownButton.Children.Add(_scrollDownArrow);
        }

        internal override void Dispose()
        {
            // Base disposal disposes the item elements returned by GetElements before the thumb
            // image is released.
            base.Dispose();
            if (_vThumbHandle != null)
            {
                _vThumbHandle.Dispose();
                _vThumbHandle = null;
            }
        }

        internal int MinHeight
        {
            get
            {
                return _minHeight;
            }
            set
            {
                _minHeight = value;
            }
        }

        /// <summary>
        /// A change rebuilds the child list so the grip comes first (top) or last (bottom) in this
        /// column. An open popup reapplies its theme so the matching top or bottom grip panel style
        /// is used.
        /// </summary>
        internal bool GripOnTop
        {
            get
            {
                return _gripOnTop;
            }
            set
            {
                if (_gripOnTop != value)
                {
                    this.Children.Clear();
                    _gripOnTop = value;

                    if (value)
                    {
                        this.Children.Add(_gripPanel);
                        this.Children.Add(_scrollBarPanel);
                    }
                    else
                    {
                        this.Children.Add(_scrollBarPanel);
                        this.Children.Add(_gripPanel);
                    }

                    if (OwnerDropDown.IsDroppedDown)
                    {
                        OwnerDropDown.PopupForm.ApplyTheme();
                    }
                }
            }
        }

        internal bool FirstLayout
        {
            get { return _firstLayout; }
            set { _firstLayout = value; }
        }

        /// <summary>
        /// Items sit in the item panel, so base Dispose and ApplyStyleSet walk these children.
        /// </summary>
        internal override ElementList GetElements()
        {
            return _itemPanel.Children;
        }

        internal ScrollBarPanel ScrollBarPanel
        {
            get { return _scrollBarPanel; }
        }

        internal ScrollablePanel ScrollablePanel
        {
            get { return _scrollBarPanel.ScrollablePanel; }
        }

        internal RowPanel GripPanel
        {
            get { return _gripPanel; }
        }

        /// <summary>
        /// Returns true when ds.Name is one it handles, and false otherwise. The arrow glyph is
        /// chosen by which arrow element is being styled. Buttons and thumb pick border and brush
        /// in the order pressed, hot, normal. A disabled thumb gets no border or background set
        /// here.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet cs = inputStyle.ColorSet;
            StyleGlyph glyph;
            StyleColor border;

            switch (ds.Name)
            {
                case nameof(XDropDownStyles.VScrollArrow):
                    glyph = te == _scrollUpArrow ? StyleGlyph.ArrowUp : StyleGlyph.ArrowDown;
                    if (te.IsEnabled)
                    {
                        ds.BackImage = inputStyle.GlyphSet.GetColored(glyph, cs[StyleColor.ScrollBarArrow], ds.RightToLeft);
                    }
                    else
                    {
                        ds.BackImage = inputStyle.GlyphSet.GetColored(glyph, cs[StyleColor.ScrollBarArrowDisabled], ds.RightToLeft);
                    }
                    return true;

                case nameof(XDropDownStyles.VScrollBarButton):
                    ds.Border = new C1.Framework.Thickness(1);
                    if (te.IsEnabled)
                    {
                        if (te.IsPressed)
                        {
                            border = StyleColor.ScrollBarButtonPressedBorder;
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonPressed);
                        }
                        else if (te.IsHot)
                        {
                            border = StyleColor.ScrollBarButtonHotBorder;
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonHot);
                        }
                        else
                        {
                            border = StyleColor.ScrollBarButtonBorder;
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButton);
                        }
                    }
                    else
                    {
                        border = StyleColor.ScrollBarButtonDisabledBorder;
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarButtonDisabled);
                    }
                    ds.BorderBrush = cs.GetBrush(border);
                    return true;

                case nameof(XDropDownStyles.VScrollBarPage):
                    ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarTrack);
                    return true;

                case nameof(XDropDownStyles.VScrollBarThumb):
                    if (te.IsEnabled)
                    {
                        ds.Border = new C1.Framework.Thickness(1);
                        if (te.IsPressed)
                        {
                            border = StyleColor.ScrollBarThumbPressedBorder;
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbPressed);
                        }
                        else if (te.IsHot)
                        {
                            border = StyleColor.ScrollBarThumbHotBorder;
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumbHot);
                        }
                        else
                        {
                            border = StyleColor.ScrollBarThumbBorder;
                            ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ScrollBarThumb);
                        }
                        ds.BorderBrush = cs.GetBrush(border);
                    }
                    return true;

                case nameof(XDropDownStyles.ComboGripHandle):
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.PopupResizeGripper, inputStyle.ColorSet[StyleColor.MenuResizeGripper], ds.RightToLeft);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Assigns theme styles and zoomed glyph sizes to the pane, scroll bar parts and grip. Any
        /// thumb image is cleared so the thumb is drawn from its style. base.ApplyStyleSet then
        /// styles the items. When the grip handle is not wanted, the grip panel is only hidden and
        /// keeps its earlier style.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            InputStyle ds = xss.InputStyle;
            base.Style = xss[XDropDownStyles.Panel];
            _scrollBarPanel.Style = xss[XDropDownStyles.Panel];
            _itemPanel.Style = xss[XDropDownStyles.Panel];

            ScrollBarElement vs = _scrollBarPanel.ScrollBarVertical;
            vs.ProportionalThumb = true;
            vs.ZoomFactor = xss.FontZoomFactor;
            vs.Style = xss[XDropDownStyles.VScrollBar];
            _scrollUpArrow.Style = xss[XDropDownStyles.VScrollArrow];
            _scrollUpArrow.Size = xss.ZoomSize(ds.GlyphSet.GetSize(StyleGlyph.ArrowUp));
            _scrollDownArrow.Style = xss[XDropDownStyles.VScrollArrow];
            _scrollDownArrow.Size = xss.ZoomSize(ds.GlyphSet.GetSize(StyleGlyph.ArrowDown));
            vs.LineUpButton.Style = xss[XDropDownStyles.VScrollBarButton];
            vs.LineDownButton.Style = xss[XDropDownStyles.VScrollBarButton];
            vs.PageUpButton.Style = xss[XDropDownStyles.VScrollBarPage];
            vs.PageDownButton.Style = xss[XDropDownStyles.VScrollBarPage];
            vs.Thumb.Style = xss[XDropDownStyles.VScrollBarThumb];
            if ((Element)vs.Thumb is ImageElement thumbImage) thumbImage.Image = null;

            base.ApplyStyleSet(xss);

            if (ComboBox.GripHandleVisible)
            {
                _gripPanel.Style = _gripOnTop ? xss[XDropDownStyles.ComboGripTopPanel] : xss[XDropDownStyles.ComboGripPanel];
                _gripPanel.Height = xss.Zoom(ds.ConstSet[StyleConst.GripPanelHeight]);
                _gripHandle.Style = xss[XDropDownStyles.ComboGripHandle];
                _gripHandle.Size = xss.ZoomSize(ds.GlyphSet.GetSize(StyleGlyph.PopupResizeGripper));
                _gripPanel.Visible = true;
            }
            else
            {
                _gripPanel.Visible = false;
            }
        }

        /// <summary>
        /// The highlight is redone only after base.Layout has run, and the flag is cleared first so
        /// it happens once per request.
        /// </summary>
        public override void Layout(Graphics g)
        {
            base.Layout(g);

            if (_firstLayout)
            {
                _firstLayout = false;
                XInputOption op = ComboBox.HighlightedOption;
                if (op != null)
                {
                    ComboBox.HighlightOption(op, true);
                }
            }
        }

        internal XInputComboBox ComboBox
        {
            get { return (XInputComboBox)OwnerDropDown; }
        }
    }

    /// <summary>
    /// Resize grip for the combo popup. A left-button press starts a drag, mouse moves resize while
    /// dragging, and a left-button release ends it.
    /// </summary>
    internal class ComboGripPanel : RowPanel
    {
        /// <summary>
        /// Distance of the press from the grip's edge of the view: from the top when the grip is on
        /// top, from the bottom otherwise. The edge keeps this distance to the pointer while
        /// dragging.
        /// </summary>
        private int _dy;
        private XInputComboBoxPane _pane;
        private bool _resizeMode;

        internal ComboGripPanel(XInputComboBoxPane pane)
            : base()
        {
            _pane = pane;
            HitTestable = true;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if(e.Button == MouseButtons.Left)
            {
                Form popupForm = _pane.OwnerDropDown.PopupForm;
                XView xView = _pane.HostControl as XView;
                if (popupForm != null && xView != null)
                {
                    // The popup's region is cleared for the drag; OnMouseUp restores the shape
                    // with CutOffCorners.
                    popupForm.Region = null;

                    if (_pane.GripOnTop)
                    {
                        _dy = e.Y;
                    }
                    else
                    {
                        // Example: a view 200 high pressed at y 195 gives _dy 5.
                        _dy = xView.Height - e.Y;
                    }
                    _resizeMode = true;
                }
            }
        }

        /// <summary>
        /// Ends resize mode and recuts the corners on any left-button release, whether or not a
        /// drag was started.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                BasePopupForm form = _pane.OwnerDropDown.PopupForm;
                if (form != null)
                {
                    form.CutOffCorners();
                }
                _resizeMode = false;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_resizeMode)
            {
                BasePopupForm form = _pane.OwnerDropDown.PopupForm;
                XView xView = _pane.HostControl as XView;
                if (form != null && xView != null)
                {
                    int newHeight = 0;

                    if (_pane.GripOnTop)
                    {
                        // With the grip on top, the top edge follows the pointer. A press at y 4
                        // gives _dy 4; moving to y -20 on a 200-high view yields 200 + 4 + 20 =
                        // 224.
                        newHeight = xView.Height + _dy - e.Y;
                    }
                    else
                    {
                        // With the grip at the bottom, _dy 5 and the pointer at y 250 give a
                        // height of 255.
                        newHeight = e.Y + _dy;
                    }

                    if (newHeight < _pane.MinHeight)
                    {
                        newHeight = _pane.MinHeight;
                    }

                    // The same delta goes to the scroll panel, the view and the form so all three
                    // stay in step. In the bottom-grip example, dHeight is 255 - 200 = 55.
                    int dHeight = newHeight - xView.Height;
                    _pane.ScrollBarPanel.Height += dHeight;
                    xView.Height += dHeight;

                    if (_pane.GripOnTop)
                    {
                        // Moving the form up by the delta while growing it by the same amount
                        // keeps its bottom edge fixed. BoundsSpecified limits the call to Y and
                        // Height, so the zero x and width arguments are ignored.
                        form.SetBounds(0, form.Top - dHeight, 0, form.Height + dHeight, BoundsSpecified.Y | BoundsSpecified.Height);
                    }
                    else
                    {
                        form.Height += dHeight;
                    }
                }
            }
        }
    }

    #endregion

}
