/*
 * Defines the common base of drop-down panes and the menu pane built on it. The base keeps the
 * owning drop-down. Its Dispose and ApplyStyleSet walk whatever element list a subclass returns
 * from GetElements, and ReapplyTheme feeds the owner panel's current style set into ApplyStyleSet.
 * XInputMenuPane stacks a scrollable item list, with previous and next scroll buttons, above or
 * below an optional resize grip. MenuScrollablePanel corrects the scroll position and the buttons'
 * hot state around each layout.
 */
using System;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    #region XInputDropDownPane
    internal abstract class XInputDropDownPane : ColumnPanel
    {
        private XInputDropDown _ownerDropDown;

        /// <summary>
        /// Every entry must be an XInputElement, because Dispose and ApplyStyleSet cast each entry
        /// directly.
        /// </summary>
        internal abstract ElementList GetElements();

        internal XInputDropDownPane(XInputDropDown ownerDropDown)
        {
            _ownerDropDown = ownerDropDown;
        }

        internal virtual void Dispose()
        {
            ElementList list = GetElements();

            for (int i = 0; i < list.Count; i++)
            {
                ((XInputElement)list[i]).Dispose();
            }
        }

        internal XInputDropDown OwnerDropDown
        {
            get { return _ownerDropDown; }
        }

        internal InputStyle InputStyle
        {
            get { return _ownerDropDown.InputStyle; }
        }

        internal void ReapplyTheme()
        {
            // Uses the panel's current style set; nothing is applied while the owner's component
            // is not yet attached to a panel.
            GaldaZoPanel panel = _ownerDropDown.InputComponent.InputPanel;
            if (panel == null)
                return;
            ApplyStyleSet(panel.XStyleSet);
        }

        /// <summary>
        /// Panes with extra parts override this. An override that does not call the base must style
        /// its items itself, as the menu pane does.
        /// </summary>
        internal virtual void ApplyStyleSet(XStyleSet xss)
        {
            ElementList list = GetElements();

            for (int i = 0; i < list.Count; i++)
            {
                ((XInputElement)list[i]).ApplyStyleSet(xss);
            }
        }
    }
    #endregion

    #region XInputMenuPane

    internal class XInputMenuPane : XInputDropDownPane
    {
        private MenuScrollablePanel _stackPanel;
        private RowPanel _arrowPrev, _arrowNext;
        private ColumnPanel _itemPanel;
        private MenuGripPanel _gripPanel;
        private RowPanel _gripHandle;

        private int _minHeight;
        private int _maxHeight;
        private bool _gripOnTop;

        /// <summary>
        /// The stack is set so its scroll buttons are not forced visible. The default content of
        /// each button is replaced by an arrow panel that ApplyStyleSet styles and sizes. The grip
        /// starts after the list, matching the default false of _gripOnTop.
        /// </summary>
        internal XInputMenuPane(XInputMenu ownerMenu)
            : base(ownerMenu)
        {
            _stackPanel = new MenuScrollablePanel(ownerMenu);
            _stackPanel.ForceScrollButtons = false;
            _stackPanel.ScrollStep = 5;

            _stackPanel.ScrollDelay = 200;
            _stackPanel.ScrollInterval = 50;
            _stackPanel.ScrollDelayHover = 200;

            _itemPanel = new ColumnPanel();

            _gripPanel = new MenuGripPanel(this);
            _gripHandle = new RowPanel();

            _arrowPrev = new RowPanel();
            _arrowNext = new RowPanel();

            _stackPanel.ButtonPrevious.Children.Clear();
            _stackPanel.ButtonPrevious.Children.Add(_arrowPrev);
            _stackPanel.ButtonNext.Children.Clear();
            _stackPanel.ButtonNext.Children.Add(_arrowNext);

            this.Children.Add(_stackPanel);
            _stackPanel.ContentElement = _itemPanel;

            this.Children.Add(_gripPanel);
            _gripPanel.Children.Add(_gripHandle);
        }

        internal XInputMenu Menu
        {
            get { return (XInputMenu)OwnerDropDown; }
        }

        internal ElementList Items
        {
            get { return _itemPanel.Children; }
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

        internal int MaxHeight
        {
            get
            {
                return _maxHeight;
            }
            set
            {
                _maxHeight = value;
            }
        }

        internal MenuScrollablePanel StackPanel
        {
            get { return _stackPanel; }
        }

        internal ScrollablePanel ScrollablePanel
        {
            get { return _stackPanel.ScrollablePanel; }
        }

        internal ColumnPanel ItemPanel
        {
            get { return _itemPanel; }
        }

        internal MenuGripPanel GripPanel
        {
            get { return _gripPanel; }
        }

        /// <summary>
        /// Reorders the children so the grip is first or last, then restyles at once through
        /// ReapplyTheme, which picks the top or bottom grip panel style.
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
                        this.Children.Add(_stackPanel);
                    }
                    else
                    {
                        this.Children.Add(_stackPanel);
                        this.Children.Add(_gripPanel);
                    }

                    ReapplyTheme();
                }
            }
        }

        internal override ElementList GetElements()
        {
            return Items;
        }

        /// <summary>
        /// Scroll buttons get a one-pixel border colored by hot state, and only the hot state sets
        /// a background brush. Each arrow glyph is colored by the hot state of its own button, not
        /// of te. Names not handled here return false.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            InputStyle inputStyle = ((XStyleSet)ds.Owner).InputStyle;
            StyleColorSet cs = inputStyle.ColorSet;

            switch (ds.Name)
            {
                case nameof(XMenuStyles.StackScrollButton):
                    ds.Border = new C1.Framework.Thickness(1, 1, 1, 1);
                    if (te.IsHot)
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBoxHotBorder);
                        ds.BackBrushProvider = inputStyle.BrushSet.GetBrushProvider(StyleBrush.ButtonHot);
                    }
                    else
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBoxBorder);
                    }
                    return true;

                case nameof(XMenuStyles.StackScrollArrowVPrev):
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowUp, cs[_stackPanel.ButtonPrevious.IsHot ? StyleColor.DropDownArrowHot : StyleColor.DropDownArrow], false);
                    return true;

                case nameof(XMenuStyles.StackScrollArrowVNext):
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, cs[_stackPanel.ButtonNext.IsHot ? StyleColor.DropDownArrowHot : StyleColor.DropDownArrow], false);
                    return true;

                case nameof(XDropDownStyles.ComboGripHandle):
                    ds.BackImage = inputStyle.GlyphSet.GetColored(StyleGlyph.PopupResizeGripper, inputStyle.ColorSet[StyleColor.MenuResizeGripper], ds.RightToLeft);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The base is not called. Items are styled here through an as-cast, so children that are
        /// not XInputElement are skipped. Each arrow panel's size is the zoomed glyph size inflated
        /// by the arrow style.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            InputStyle ds = xss.InputStyle;
            base.Style = xss[XDropDownStyles.Panel];
            _stackPanel.Style = xss[XMenuStyles.ScrollableStack];
            _itemPanel.Style = xss[XDropDownStyles.Panel];

            foreach (Element ce in Items)
            {
                XInputElement xie = ce as XInputElement;
                if (xie != null)
                {
                    xie.ApplyStyleSet(xss);
                }
            }

            Style s = xss[XMenuStyles.StackScrollButton];
            _stackPanel.ButtonPrevious.Style = s;
            _stackPanel.ButtonNext.Style = s;
            _stackPanel.ButtonSize = xss.Zoom(ds.ConstSet[StyleConst.StackScrollButtonHeight]);

            _arrowPrev.Style = xss[XMenuStyles.StackScrollArrowVPrev];
            _arrowPrev.Size = _arrowPrev.Style.Inflate(xss.ZoomSize(ds.GlyphSet.GetSize(StyleGlyph.SmallArrowUp)));
            _arrowNext.Style = xss[XMenuStyles.StackScrollArrowVNext];
            _arrowNext.Size = _arrowNext.Style.Inflate(xss.ZoomSize(ds.GlyphSet.GetSize(StyleGlyph.SmallArrowDown)));

            if (OwnerDropDown.GripHandleVisible)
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
    }

    /// <summary>
    /// Scrollable stack used by menus. SetHotElement marks an element for a one-time scroll
    /// correction in the next Layout.
    /// </summary>
    internal class MenuScrollablePanel : ScrollableStackPanel
    {
        private XInputMenu _owner;
        private Element _hotElement;

        internal MenuScrollablePanel(XInputMenu owner)
        {
            _owner = owner;
        }

        internal void SetHotElement(Element hotElement)
        {
            _hotElement = hotElement;
        }

        public override void Layout(System.Drawing.Graphics g)
        {
            XView xView = null;
            if (_owner.PopupForm != null)
            {
                xView = _owner.PopupForm.XView;
            }

            // Captured before base.Layout so the method can tell whether the scroll buttons just
            // appeared and whether a button was hot beforehand.
            bool wasButtonVisible = ButtonPrevious.Visible;
            bool isAnyButtonHot = ButtonPrevious.IsHot || ButtonNext.IsHot;
            base.Layout(g);

            if (_hotElement != null && xView != null)
            {
                // Applies only when the buttons became visible during this layout and the hot
                // element fits between them. Example: Height 300 and ButtonSize 20 leave 260. A
                // 24-high hot element fits, and scroll Y 100 becomes 80.
                if (!wasButtonVisible && ButtonPrevious.Visible && ButtonNext.Visible)
                {
                    int hotElementHeight = _hotElement.Height;
                    int displayAreaHeight = this.Height - ButtonSize * 2;
                    if (hotElementHeight <= displayAreaHeight)
                    {
                        System.Drawing.Point pos = ScrollablePanel.ScrollPosition;
                        pos.Y -= ButtonSize;
                        ScrollablePanel.ScrollPosition = pos;
                    }
                }

                // Cleared after any layout that has a view, so the correction is tried at most
                // once per SetHotElement.
                _hotElement = null;
            }

            // The pointer is re-checked only when a button was hot before layout, against the
            // buttons' bounds after layout.
            if (isAnyButtonHot && xView != null)
            {
                System.Drawing.Point p = xView.PointToClient(Control.MousePosition);
                CheckButtonHot(xView, ButtonPrevious, p);
                CheckButtonHot(xView, ButtonNext, p);
            }
        }

        /// <summary>
        /// Marks a visible button hot and pressed when the point, given in XView client
        /// coordinates, lies within its bounds. It never clears either flag.
        /// </summary>
        private static void CheckButtonHot(XView xView, RepeatButtonElement button, System.Drawing.Point pt)
        {
            if (button.Visible)
            {
                if (xView.GetBounds(button).Contains(pt))
                {
                    button.IsHot = true;
                    button.IsPressed = true;
                }
            }
        }
    }
    #endregion

}
