/*
 * Implements the visual element for one ribbon tab: a radio-style button holding an optional image
 * and a text label, plus a TabContentArea panel that holds the tab's groups. A click, a key tip or
 * the accessible default action selects the tab. OnCheckedChanged then unchecks every other tab,
 * including tabs in contextual groups, and calls UpdateTabContent, which asks the owning ribbon to
 * rebuild its content area. RefreshGroups fills that area with groups, putting a button in place
 * of each collapsed group, and wraps everything in a drop-down popup while the ribbon is hidden.
 * ApplyStyleSet and ApplyTheme restyle the tab, and also restyle the groups when the tab is
 * selected. Property setters report changes back through the control reached via _ribbonItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Acts as one button in a radio group of tabs. It supplies its own key tip and, once selected,
	/// the key tips of its groups. It also exposes itself to accessibility clients as a page tab.
	/// </summary>
	internal class XRibbonTab : RadioButtonElement, IRibbonElement, IToolTipElement, IKeyTipOwner, IKeyTipGenerator, IRibbonAccessibleElement
	{
		#region Public fields
		// Item that is associated with this RibonTab object (the reverse is true too)
        private IRibbonItem _ribbonItem;
        /// <summary>
        /// Created on the first request through the accessible object getter and then reused, so
        /// each tab hands out the same accessible object.
        /// </summary>
        private ElementAccessibleObject _accObject;
        // Image element contains 16x16 image that is shown to the left of the text
        private ImageElement _imageElement;
        // Text element contains horizontaly aligned text
        private AeroTextElement _textElement;

		// Color of the tab (if it is a part of contextual tab)
        private RibbonTabColor _tabColor;
        // Tab content area contains groups if this is a current tab (else the group list is empty).
        private TabContentArea _content;
        #endregion

        #region Element data
        // Small image assigned to the tab
        private Image _smallImage;

        // Size of the displayed image
        private Size _imageSize; 
        // Popup is initialized when the ribbon is minimized
        private XRibbonTabPopup _tabPopup;
        // Initialized when one of some rarely needed properties is needed: Font etc.
        private ObsoleteCustomFields _obcf;

        /// <summary>
        /// Stored in upper case by the KeyTip setter. An empty value means GetKeyTip derives the
        /// tip from the mnemonic in Text instead.
        /// </summary>
        private string _keyTip = string.Empty;
        // Groups assigned to this tab
        private List<XRibbonGroup> _groups = new List<XRibbonGroup>();
        // List of all group buttons that are contained in this tab
        private List<XRibbonGroupButton> _groupButtons = new List<XRibbonGroupButton>();
        // Specifies whether double click will be fired
        private bool _allowDoubleClick;
        // Specifies whether label will be displayed in tooltip
        private bool _showLabelInToolTip;
        // Specifies whether left-down was done in bounds of the element
        private bool _mouseDownOccured;
        // Index in small image list
        private int _smallImageIndex = -1;
        // Key in small image list
        private string _smallImageKey = string.Empty;
        // Specifies whether this tab is visible (in Visible property of the collection editor)
        private bool _visibleComponent = true;
        #endregion

        /// <summary>
        /// The image element starts hidden and becomes visible only when UpdateImages finds an
        /// image. It is added to Children before the text element, so it comes first in the child
        /// list.
        /// </summary>
        internal XRibbonTab(IRibbonItem ribbonItem)
        {
            _ribbonItem = ribbonItem;

            // Starting from an empty string gives the ToolTipText.Length test in UpdateSizing a
            // value to check before any tooltip has been set.
            ToolTipText = string.Empty;

            // Initialize all sub-elements
            _content = new TabContentArea(this);

            _imageElement = new ImageElement();
            _imageElement.Visible = false;

            _textElement = new AeroTextElement(null);

            Children.Add(_imageElement);
            Children.Add(_textElement);
        }

        /// <summary>
        /// Tears down what RefreshGroups built: the content children, the popup used while the
        /// ribbon is hidden (disposed), and the group buttons. It then empties the group list. The
        /// groups are only removed from the list here; nothing is disposed except the popup.
        /// </summary>
        internal void Dispose()
        {
            _content.Children.Clear();
            ClearPopupButtons();
            ClearGroupButtons();
            _groups.Clear();
        }

        #region IKeyTipOwner Members
        /// <summary>
        /// A tab that is not visible returns an empty key tip. Otherwise an explicit KeyTip takes
        /// precedence, and an empty one falls back to the mnemonic found in Text.
        /// </summary>
        string IKeyTipOwner.GetKeyTip()
        {
            string s = string.Empty;
            if (IsVisible)
            {
                s = _keyTip;
                if (s.Length == 0)
                    s = RibbonUtil.GetKeyTipFromMnemonic(Text);
            }
            return s;
        }
        /// <summary>
        /// Centres the key tip horizontally over the tab and puts its top edge three quarters of
        /// the way down. Example: rc = (10, 0, 60, 24) and size 20x16 give X = (60 - 20) / 2 + 10 =
        /// 30 and Y = 24 * 3 / 4 + 0 = 18.
        /// </summary>
        Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
        {
            return new Point((rc.Width - size.Width) / 2 + rc.X, (rc.Height * 3 / 4) + rc.Y);
        }

        /// <summary>
        /// Selects the tab as a click would, then pumps pending messages so the selection and the
        /// content rebuild are processed. It returns itself so key tip navigation can then ask this
        /// tab to enumerate its groups.
        /// </summary>
        IKeyTipGenerator IKeyTipOwner.PerformAction()
        {
            PerformClick();
            Application.DoEvents();
            return this;
        }

        /// <summary>
        /// Only the selected tab supplies elements. It walks the content area's children, or the
        /// popup's drop-down pane when the ribbon is minimized and a popup exists. Hidden elements
        /// are skipped. A group button, which stands for a collapsed group, is added as one key tip
        /// owner, while an expanded group adds its own items through EnumerateKeyTipElements.
        /// </summary>
        void IKeyTipGenerator.EnumerateElements(List<IKeyTipOwner> list)
        {
            if (Checked)
            {
                ElementList lst = Content.Children;
                if (((C1Ribbon)_ribbonItem.RibbonControl).Minimized && _tabPopup != null)
                {
                    lst = _tabPopup.DropDownPane.Children;
                }
                for (int i = 0; i < lst.Count; i++)
                {
                    Element elem = lst[i];
                    if (elem.Visible)
                    {
                        if (elem is XRibbonGroupButton)
                        {
                            list.Add((IKeyTipOwner)elem);
                        }
                        else
                        {
                            XRibbonGroup group = elem as XRibbonGroup;
                            if (group != null)
                                group.EnumerateKeyTipElements(list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when key tip navigation leaves this tab, so a drop-down opened for a minimized
        /// ribbon is closed again.
        /// </summary>
        void IKeyTipGenerator.ClosePopup()
        {
            if (_tabPopup != null)
                _tabPopup.IsDroppedDown = false;
        }

        internal string KeyTip
        {
            get { return _keyTip; }
            // Null becomes empty. Any other value is upper-cased with the current culture, so the
            // tip always matches what GetKeyTip returns for display.
            set { _keyTip = value != null ? value.ToUpper(CultureInfo.CurrentCulture) : string.Empty; }
        }
        #endregion IKeyTipOwner Members

        #region IRibbonAccessibleElement Members
        Element IRibbonAccessibleElement.Element
        {
            get { return this; }
        }
        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get
            {
                if (_accObject == null)
                    _accObject = new ElementAccessibleObject(this);
                return _accObject;
            }
        }
        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.PageTab; }
        }
        string IRibbonAccessibleElement.Name
        {
            // Uses the component's Name when it has one. Otherwise it uses Text with the hot-key
            // prefix removed.
            get
            {
                string name = _ribbonItem.Name;
                if (string.IsNullOrEmpty(name))
                    name = Util.RemoveHotKeyPrefix(Text);
                return name;
            }
        }
        string IRibbonAccessibleElement.Value
        {
            get { return string.Empty; }
            set { }
        }
        AccessibleStates IRibbonAccessibleElement.State
        {
            get
            {
                // Reports Selected when the tab is checked. It adds HasPopup while the ribbon is
                // hidden, because the tab's content then opens in a drop-down.
                AccessibleStates state = AccessibleStates.None;
                if (Checked) state |= AccessibleStates.Selected;
                if (((C1Ribbon)_ribbonItem.RibbonControl).XRibbon.IsHidden)
                    state |= AccessibleStates.HasPopup;
                return state;
            }
        }
        ArrayList IRibbonAccessibleElement.Children
        {
            get
            {
                // Only the selected tab of a hidden ribbon reports children, taken from its
                // popup's drop-down pane. In every other case the result is null.
                if (Checked && ((C1Ribbon)_ribbonItem.RibbonControl).XRibbon.IsHidden)
                    return TabPopup.DropDownPane.GetAccChildren();
                return null;
            }
        }
        string IRibbonAccessibleElement.DefaultAction
        {
            get { return "Switch"; }
        }
        void IRibbonAccessibleElement.DoDefaultAction()
        {
            // Routes through OnClick, so the action only changes something when the tab is not
            // already selected.
            RaiseOnClick();
        }
        void IRibbonAccessibleElement.Focus()
        {
        }
        #endregion

        #region Public properties
        internal ImageElement ImageElement
        {
            get { return _imageElement; }
        }
        internal TextElement TextElement
        {
            get { return _textElement; }
        }
        //Groups assigned to this tab
        internal List<XRibbonGroup> Groups
        {
            get { return _groups; }
        }
        internal List<XRibbonGroupButton> GroupButtons
        {
            get { return _groupButtons; }
        }
        #endregion

        #region Public implementation of RibbonTab properties
        public IRibbonItem RibbonItem
        {
            get { return _ribbonItem; }
        }
        #endregion
        internal RibbonTab RibbonTab
        {
            // A direct cast, so this throws InvalidCastException if the associated item is not a
            // RibbonTab.
            get { return (RibbonTab)_ribbonItem; }
        }
        internal bool VisibleComponent
        {
            get { return _visibleComponent; }
            // Only stores the flag; changing it does not trigger any layout or repaint from here.
            set { _visibleComponent = value; }
        }
		// Color of the tab (if it is a part of contextual tab)
        internal RibbonTabColor TabColor
        {
            get { return _tabColor; }
            set
            {
                // Unchanged values return early. A new color asks the ribbon to update its state
                // so the change becomes visible. The explicit cast yields null when the item has
                // no control, and that case is checked.
                if (_tabColor == value)
                    return;
                _tabColor = value;
                C1Ribbon ribbon = ((C1Ribbon)_ribbonItem.RibbonControl);
                if (ribbon != null)
                    ribbon.UpdateState(false);
            }
        }
        //Text of the tab
        internal string Text
        {
            get { return _textElement.Text; }
            set
            {
                // Null is normalized to empty. A relayout is requested only when the text really
                // changes and the tab is visible.
                if (value == null)
                    value = string.Empty;

                if (_textElement.Text != value)
                {
                    _textElement.Text = value;
                    IRibbonControl ribbonInfo = _ribbonItem.RibbonControl;
                    if (ribbonInfo != null && IsVisible)
                    {
                        ribbonInfo.Update(false, true);
                    }
                }
            }
        }

        //Small image assigned to the tab
        internal Image SmallImage
        {
            get { return _smallImage; }
            set
            {
                if (_smallImage != value)
                {
                    _smallImage = value;
                    UpdateLayoutIfNecessary();
                }
            }
        }
        //Image index if the small image list is defined
        internal int SmallImageIndex
        {
            get { return _smallImageIndex; }
            set
            {
                if (value != _smallImageIndex)
                {
                    // A non-negative index clears the key so the index is used by UpdateImages.
                    // Setting a negative index leaves the key as it is. Example: key "save" and
                    // then index 3 leaves key empty and index 3.
                    if (value >= 0)
                        _smallImageKey = string.Empty;
                    _smallImageIndex = value;
                    UpdateLayoutIfNecessary();
                }
            }
        }
        // Image key in the small image list
        internal string SmallImageKey
        {
            get { return _smallImageKey; }
            set
            {
                if (value != _smallImageKey)
                {
                    // A non-empty key resets the index to -1, so the key is used. An empty key
                    // leaves the index untouched.
                    if (value.Length > 0)
                        _smallImageIndex = -1;
                    _smallImageKey = value;
                    UpdateLayoutIfNecessary();
                }
            }
        }
        //Special panel that contains all groups of this tab
        internal Element Content
        {
            get { return _content; }
        }
        // Container for properties that are rarely used
        private ObsoleteCustomFields Obcf
        {
            // Allocated on first use through this property, which only the setters below use. The
            // getters test _obcf directly and return defaults, so reading a value never allocates
            // the container.
            get { return _obcf ?? (_obcf = new ObsoleteCustomFields()); }
        }
        //Specifies the default font of the tab content area
        internal Font Font
        {
            // Null until set. The setter marks the content area dirty so its groups are laid out
            // again with the new font, then requests a layout update.
            get { return _obcf == null ? null : _obcf.Font; }
            set
            {
                if (Font == value)
                    return;
                Obcf.Font = value;
                RibbonUtil.SetElementDirty(_content);
                UpdateLayoutIfNecessary();
            }
        }
        //Specifies the default FontPadding in the tab content area
        internal FontPadding FontPadding
        {
            // Defaults to FontPadding.Inherit while nothing has been set. Changes dirty the
            // content area and update the layout, in the same way as Font.
            get { return _obcf == null ? FontPadding.Inherit : _obcf.FontPadding; }
            set
            {
                if (FontPadding == value)
                    return;
                Obcf.FontPadding = value;
                RibbonUtil.SetElementDirty(_content);
                UpdateLayoutIfNecessary();
            }
        }
        //Specifies the default disabled fore color of the tab content area
        internal Color ForeColorDisabled
        {
            // Defaults to Color.Transparent while nothing has been set, as do the other ForeColor
            // properties below. A changed value calls ReapplyTheme, which redraws the tab and its
            // content rather than recomputing layout.
            get { return _obcf == null ? Color.Transparent : _obcf.ForeColorDisabled; }
            set
            {
                if (ForeColorDisabled == value)
                    return;
                Obcf.ForeColorDisabled = value;
                ReapplyTheme();
            }
        }
        //Specifies the default inner fore color of the tab content area
        internal Color ForeColorInner
        {
            get { return _obcf == null ? Color.Transparent : _obcf.ForeColorInner; }
            set
            {
                if (ForeColorInner == value)
                    return;
                Obcf.ForeColorInner = value;
                ReapplyTheme();
            }
        }
        //Specifies the default menu item fore color of the tab content area
        internal Color ForeColorMenuItem
        {
            get { return _obcf == null ? Color.Transparent : _obcf.ForeColorMenuItem; }
            set
            {
                if (ForeColorMenuItem == value)
                    return;
                Obcf.ForeColorMenuItem = value;
                ReapplyTheme();
            }
        }
        //Specifies the default outer fore color of the tab content area
        internal Color ForeColorOuter
        {
            get { return _obcf == null ? Color.Transparent : _obcf.ForeColorOuter; }
            set
            {
                if (ForeColorOuter == value)
                    return;
                Obcf.ForeColorOuter = value;
                ReapplyTheme();
            }
        }
        //Specifies the default text box fore color of the tab content area
        internal Color ForeColorTextBox
        {
            get { return _obcf == null ? Color.Transparent : _obcf.ForeColorTextBox; }
            set
            {
                if (ForeColorTextBox == value)
                    return;
                Obcf.ForeColorTextBox = value;
                ReapplyTheme();
            }
        }

        internal bool IsDesignMode()
        {
            // A tab whose item is not attached to a control counts as not being in design mode.
            IRibbonControl rc = _ribbonItem.RibbonControl;
            return rc != null && rc.DesignMode;
        }

        internal XRibbonTabPopup TabPopup
        {
            get { return _tabPopup; }
        }

        internal bool CustomStyle
        {
            get
            {
                IRibbonControl rc = _ribbonItem.RibbonControl;
                return rc != null && rc.CustomStyle;
            }
        }
        internal RibbonStyle RibbonStyle
        {
            get
            {
                IRibbonControl rc = _ribbonItem.RibbonControl;
                return rc == null ? null : rc.RibbonStyle;
            }
        }

        internal void ClearGroupButtons()
        {
            // For each group button, removes the first child of its drop-down pane, then forgets
            // all buttons. Each button stays linked to its group through GroupButton, so
            // RefreshGroups can reuse it and call AssignGroup again.
            foreach (XRibbonGroupButton btn in _groupButtons)
            {
                btn.DropDownPane.Children.RemoveAt(0);
            }
            _groupButtons.Clear();
        }
        internal void ClearPopupButtons()
        {
            // Empties the pane before disposing the popup, and nulls the field so RefreshGroups,
            // GetElementAt and the key tip code all see that no popup exists.
            if (_tabPopup != null)
            {
                _tabPopup.DropDownPane.Children.Clear();
                _tabPopup.Dispose();
                _tabPopup = null;
            }
        }
        //Updates content area invoking parent method
        internal void UpdateTabContent()
        {
            // Does nothing while the item is initializing. Otherwise it tells XRibbon a tab was
            // selected, then rebuilds the content area, then updates state. This order lets the
            // rebuild see the new selection before state is refreshed.
            if (_ribbonItem.Initializing)
                return;
            C1Ribbon ribbon = (C1Ribbon)_ribbonItem.RibbonControl;
            ribbon.XRibbon.TabWasSelected();
            ribbon.XRibbon.UpdateContentArea();
            ribbon.UpdateState(true, true);
        }
        //Returns element from Content element list which is located at the specified position
        internal Element GetElementAt(int index)
        {
            ElementList list = _content.Children;
            // While the ribbon is hidden, the content area's first child is the popup, so indexes
            // refer to the popup's pane instead. Example: index 0 then returns the first group or
            // group button in the drop-down.
            if (list.Count > 0 && list[0] is XRibbonTabPopup)
                list = _tabPopup.DropDownPane.Children;
            return list[index];
        }
        //Removes all groups from tab container and adds to container in correct order
        internal void RefreshGroups()
        {
            C1Ribbon ribbon = (C1Ribbon)_ribbonItem.RibbonControl;
            // This flag brackets the whole rebuild, and it is set back to false after styling at
            // the end of the method.
            ribbon.InGroupRefreshing = true;

            // Everything is cleared before groups are added again, so no group or button is left
            // in two containers. ClearGroupButtons also takes each group out of its old button's
            // pane.
            _content.Children.Clear();
            ClearPopupButtons();
            ClearGroupButtons();

            ElementList contentList = _content.Children;
            XRibbon xr = ribbon.XRibbon;
            // For a hidden ribbon, the popup becomes the content area's only child and the groups
            // go into its drop-down pane. This is the layout that GetElementAt, EnumerateElements
            // and the accessible Children getter expect.
            if (xr.IsHidden)
            {
                _tabPopup = new XRibbonTabPopup(_ribbonItem);
                contentList.Add(_tabPopup);
                contentList = _tabPopup.DropDownPane.Children;
            }

            // Add groups (or the corresponding buttons) 
            for (int i = 0; i < _groups.Count; i++)
            {
                XRibbonGroup g = _groups[i];
                // A group is placed directly unless it is collapsed. A collapsed group gets a
                // button, which is created once, cached on the group and reassigned on every
                // refresh.
                if (g.Sizing != GroupSizing.Collapsed)
                {
                    contentList.Add(g);
                }
                else
                {
                    XRibbonGroupButton btn = g.GroupButton;
                    if (btn == null)
                    {
                        btn = new XRibbonGroupButton(_ribbonItem);
                        g.GroupButton = btn;
                    }
                    btn.AssignGroup(g);
                    _groupButtons.Add(btn);
                    contentList.Add(btn);
                }
            }

            // Only the list just filled is styled, which is the popup pane when the ribbon is
            // hidden.
            if (xr.CustomStyle)
                ApplyStyleSet(xr.XStyleSet, contentList);
            else
                ApplyTheme(xr.Theme, contentList);

            ribbon.InGroupRefreshing = false;
        }
        //Specifies a tooltip text and displays it as element tooltip is needed
        internal void SetToolTip(string s)
        {
            // An explicit tooltip clears _showLabelInToolTip, so UpdateSizing never mistakes it
            // for a tooltip generated from the label and erases it.
            _showLabelInToolTip = false;
            if (s == null)
                s = string.Empty;
            ToolTipText = s;
        }

        internal void UpdateImages()
        {
            Image small = null;
            int index = _smallImageIndex;
            string key = _smallImageKey;
            // The control's small image list is consulted only when an index or a key is set.
            // Otherwise the tab uses SmallImage directly.
            if (index >= 0 || key.Length > 0)
            {
                ImageList sil = null;
                IRibbonControl rc = _ribbonItem.RibbonControl;
                if (rc != null)
                    sil = rc.SmallImageList;
                if (sil != null)
                {
                    // The key takes precedence over the index. A key missing from the list returns
                    // null, and an index outside 0 to Count - 1 is not used. Example: index 5 with
                    // a three-image list and no key falls back to SmallImage.
                    if (key.Length > 0)
                        small = sil.Images[key];
                    else if (index >= 0 && index < sil.Images.Count)
                        small = sil.Images[index];
                }
            }
            if (small == null)
                small = _smallImage;

            _imageElement.Image = small;
            _imageElement.Visible = small != null;

            // With glass effects on, or with no image, the size is fixed at 16x16. Otherwise the
            // image's own size is used, and ApplyTheme scales it to size the image element.
            if (C1RibbonForm.AllowGlassEffects || small == null)
                _imageSize = new Size(16, 16);
            else
                _imageSize = small.Size;
        }

        /// <summary>
        /// Enforces a minimum total horizontal padding of twice Util.Scale(4). It gives the left
        /// side half, rounded down, and the right side the rest, with 2 pixels at top and bottom.
        /// Example, if Util.Scale(4) returns 4: 9 gives left 4 and right 5, and 5 is raised to 8,
        /// giving 4 and 4.
        /// </summary>
        internal void UpdateSizing(int fullPadding)
        {
            Style s = Style;
            if (s != null)
            {
                if (fullPadding < Util.Scale(4) * 2)
                    fullPadding = Util.Scale(4) * 2;
                Thickness padding = new Thickness(fullPadding >> 1, 2, fullPadding - (fullPadding >> 1), 2);
                s.Padding = padding;
                // The Hot, Pressed and HotPressed sub-styles receive the same padding only when
                // the style has no Owner. Otherwise only the base padding is set.
                if (s.Owner == null)
                {
                    s.Hot.Padding = padding;
                    s.Pressed.Padding = padding;
                    s.HotPressed.Padding = padding;
                }
            }
        }

        internal void UpdateSizing(int padding, bool hideText)
        {
            // Text shows only when it is non-empty and either text hiding is off or there is no
            // image. Example: with hideText true, an image and Text "Home", the label is hidden.
            bool visible = _textElement.Text.Length > 0 && (!hideText || _imageElement.Image == null);

            _textElement.Visible = visible;
            // A hidden label moves into the tooltip, unless a tooltip was set explicitly or the
            // control is in design mode. The flag records that the tooltip was generated, so it is
            // cleared again once the label is shown.
            if (!visible && _textElement.Text.Length > 0 && (_showLabelInToolTip || ToolTipText.Length == 0) && !IsDesignMode())
            {
                ToolTipText = _textElement.Text;
                _showLabelInToolTip = true;
            }
            else if (_showLabelInToolTip)
            {
                _showLabelInToolTip = false;
                ToolTipText = string.Empty;
            }

            Style s = Style;
            if (s != null)
            {
                Thickness textlessPadding = new Thickness(padding, Util.Scale(2));
                // With visible text, the caller's padding is used on both sides with a scaled 2
                // top and bottom. An icon-only tab gets a fixed scaled 6 by 2.
                Thickness padding2 = visible ? textlessPadding : Util.ThickScale(6, 2);
                s.Padding = padding2;
                if (s.Owner == null)
                {
                    s.Hot.Padding = padding2;
                    s.Pressed.Padding = padding2;
                    s.HotPressed.Padding = padding2;
                }
            }
        }

        /// <summary>
        /// Handles only the "Tab" and "TabText" dynamic styles and returns true for them; any other
        /// name returns false. Colors come from the color set of the style set's RibbonStyle.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            //This function is called each time the state of the object is changed

            StyleColorSet colors = ((XStyleSet)ds.Owner).RibbonStyle.ColorSet;

            switch (ds.Name)
            {
                case "Tab":
                    //Button template
                    if (CheckState == CheckState.Checked)
                    {
                        ds.Border = Util.ThickScale(1, 1, 1, 0);
                        ds.BorderBrush = colors.GetBrush(StyleColor.TabBorder);
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.TabBackground);
                    }
                    else if (IsHot && colors[StyleColor.HotTabBackground] != Color.Empty)
                    {
                        ds.Border = Util.ThickScale(0, 0, 0, 1);
                        ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.HotTabBackground);
                    }
                    return true;
                case "TabText":
                    //Label template
                    if (IsEnabled && RibbonTab.Enabled)
                    {
                        bool selected = CheckState == CheckState.Checked;
                        XRibbonContextualTabPlace place = Parent as XRibbonContextualTabPlace;
                        if (!selected)
                        {
                            // An unselected tab that is not hot uses the contextual group text
                            // color inside a contextual tab place, and the normal tab text color
                            // otherwise. A hot tab with no HotTabText color falls through to the
                            // selected-tab colors.
                            if (!IsHot)
                                ds.ForeColor = colors[place != null ? StyleColor.ContextualTabGroupText : StyleColor.TabText];
                            else
                            {
                                Color color = colors[StyleColor.HotTabText];
                                if (color != Color.Empty)
                                    ds.ForeColor = color;
                                else
                                    selected = true;
                            }
                        }
                        if (selected)
                        {
                            if (place == null)
                                ds.ForeColor = colors[StyleColor.SelectedTabText];
                            else
                            {
                                // Inside a contextual tab place, the selected text color follows
                                // the group's TabColor. Default matches no case, so ForeColor is
                                // left unchanged.
                                switch (place.TabGroup.TabColor)
                                {
                                    case RibbonTabColor.Blue:
                                        ds.ForeColor = colors[StyleColor.SelectedTabText_Blue];
                                        break;
                                    case RibbonTabColor.Cyan:
                                        ds.ForeColor = colors[StyleColor.SelectedTabText_Cyan];
                                        break;
                                    case RibbonTabColor.Green:
                                        ds.ForeColor = colors[StyleColor.SelectedTabText_Green];
                                        break;
                                    case RibbonTabColor.Orange:
                                        ds.ForeColor = colors[StyleColor.SelectedTabText_Orange];
                                        break;
                                    case RibbonTabColor.Red:
                                        ds.ForeColor = colors[StyleColor.SelectedTabText_Red];
                                        break;
                                    case RibbonTabColor.Violet:
                                        ds.ForeColor = colors[StyleColor.SelectedTabText_Violet];
                                        break;
                                    case RibbonTabColor.Yellow:
                                        ds.ForeColor = colors[StyleColor.SelectedTabText_Yellow];
                                        break;
                                }
                            }
                        }
                    }
                    else
                        ds.ForeColor = colors[StyleColor.DisabledTabText];

                    return true;
            }
            return false;
        }

        internal void ApplyStyleSet(XStyleSet xss, ElementList list)
        {
            UpdateImages();
            // In style-set mode, the height comes from the TabAreaHeight constant. The tab style
            // is cloned so the per-tab padding set by UpdateSizing does not change the shared
            // style.
            Height = xss.RibbonStyle.ConstSet[StyleConst.TabAreaHeight];

            Style = xss[XRibbonStyles.Tab].Clone();
            XRibbonCommonTabPlace otp = Parent as XRibbonCommonTabPlace;
            // Padding and text hiding are applied only when the tab sits in the common tab place,
            // and not in a contextual place.
            if (otp != null)
            {
                C1Ribbon ribbon = (C1Ribbon)_ribbonItem.RibbonControl;
                UpdateSizing(ribbon.TabPadding, ribbon.HideTabText);
            }
            _imageElement.Style = xss[XRibbonStyles.TabImage];
            // The image element is a scaled 16x16 area inflated by its style, whatever the image's
            // actual size.
            _imageElement.Size = _imageElement.Style.Inflate(Util.SizeScale(16, 16));

            _textElement.AeroMode = false;
            _textElement.Height = -1;
            _textElement.Style = xss[XRibbonStyles.TabText];

            _content.Style = xss[XRibbonStyles.TabContentArea];

            if (Checked)
            {
                // Only the selected tab restyles its groups. With no list passed in and no popup,
                // the content children are used. With a popup and no list, groups are not restyled
                // here.
                if (list == null && _tabPopup == null)
                    list = _content.Children;
                if (list != null)
                    foreach (Element el in list)
                    {
                        XRibbonGroup gr = el as XRibbonGroup;
                        if (gr != null)
                            gr.ApplyStyleSet(xss);
                        else
                        {
                            XRibbonGroupButton grb = el as XRibbonGroupButton;
                            if (grb != null)
                                grb.ApplyStyleSet(xss);
                        }
                    }
            }
        }

        internal void ApplyTheme(RibbonTheme theme, ElementList list)
        {
            // TabStyle inheritence
            RibbonTabColor tabColor = RibbonTabColor.Default;
            // A tab with its own color passes Default here, and the overload below then takes
            // _tabColor. A tab left at Default inherits the color of the contextual group that
            // owns it. A tab with no such owner passes Default.
            if (_tabColor == RibbonTabColor.Default)
            {
                RibbonContextualTabGroup group = _ribbonItem.Owner as RibbonContextualTabGroup;
                if (group != null)
                    tabColor = group.XTabGroup.TabColor;
            }
            ApplyTheme(theme, list, tabColor);
        }

        internal void ApplyTheme(RibbonTheme theme, ElementList list, RibbonTabColor tabColor)
        {
            UpdateImages();
            // Without an image the tab gets a fixed scaled height of 25; with an image the height
            // is set to -1.
            Height = _imageElement.Image != null ? -1 : Util.Scale(25);

            var style = RibbonUtil.CustomizeStyle(theme[RibbonStyles.Tab], _ribbonItem, false, true, true);
            if (_tabColor != RibbonTabColor.Default)
                tabColor = _tabColor;
            // A non-default color replaces the back images of the hot, selected and hot-selected
            // states with the theme's images for that color.
            if (tabColor != RibbonTabColor.Default)
            {
                ThemeImages images = ThemeImages.GetInstance(theme.VisualStyle);
                style.Hot.BackImage = images.GetTab(tabColor, RibbonTabState.Hot);
                style.Pressed.BackImage = images.GetTab(tabColor, RibbonTabState.Selected);
                style.HotPressed.BackImage = images.GetTab(tabColor, RibbonTabState.HotSelected);
            }
            Style = style;
            C1Ribbon ribbon = (C1Ribbon)_ribbonItem.RibbonControl;
            // Only tabs owned directly by the ribbon get sizing and text hiding; contextual tabs
            // keep the theme padding.
            if (_ribbonItem.Owner is C1Ribbon) // not for contextual tabs
                UpdateSizing(ribbon.TabPadding, ribbon.HideTabText);

            _imageElement.Style = theme[RibbonStyles.TabImage];
            _imageElement.Size = _imageElement.Style.Inflate(Util.SizeScale(_imageSize.Width, _imageSize.Height));

            _textElement.AeroMode = false;
            _textElement.Height = Util.Scale(20);
            // The text style is cloned so the font padding changes below do not change the theme's
            // shared TabText style.
            Style styleTE = theme[RibbonStyles.TabText].Clone();
            _textElement.Style = styleTE;
            // The text draws in aero mode only for 2010 visual styles when the ribbon has a glass
            // effect.
            if (ribbon != null && RibbonUtil.Is2010Style(ribbon.VisualStyle) && ribbon.HasGlassEffect)
            {
                _textElement.AeroMode = true;
            }

            // Font padding is turned on for both the normal and disabled text states. The style is
            // then assigned again so the element picks up the changed clone.
            if (RibbonUtil.GetFontPadding(_ribbonItem))
            {
                styleTE.FontPadding = true;
                styleTE.Disabled.FontPadding = true;
                _textElement.Style = styleTE;
            }

            // Theme mode leaves the content area without its own style.
            _content.Style = null;

            if (Checked)
            {
                if (list == null && _tabPopup == null)
                    list = _content.Children;
                if (list != null)
                    foreach (Element el in list)
                    {
                        XRibbonGroup gr = el as XRibbonGroup;
                        if (gr != null)
                            gr.ApplyTheme(theme);
                        else
                        {
                            XRibbonGroupButton grb = el as XRibbonGroupButton;
                            if (grb != null)
                                grb.ApplyTheme(theme);
                        }
                    }
            }
        }

        //Invalidates object appearance and also updates the layout when the image or text is changed
        private void UpdateLayoutIfNecessary()
        {
            // Visible tabs call the two-argument Update; hidden tabs call the one-argument form. A
            // tab with no control does nothing.
            IRibbonControl rc = _ribbonItem.RibbonControl;
            if (rc != null)
                if (IsVisible)
                    rc.Update(true, true);
                else
                    rc.Update(true);
        }
        //Updates appearance of the object
        private void ReapplyTheme()
        {
            // Skipped while the control is initializing. Otherwise both the content area and the
            // tab are marked dirty so they pick up the new colors.
            IRibbonControl rc = _ribbonItem.RibbonControl;
            if (rc != null && !rc.Initializing)
            {
                rc.Update(false);
                Content.SetDirty();
                SetDirty();
            }
        }

        internal void RaiseOnClick()
        {
            OnClick();
        }
        protected override void OnClick()
        {
            // A click on the already selected tab does nothing. The base click checks the tab, and
            // if it is still unchecked after Select is raised the method stops.
            if (!Checked)
            {
                base.OnClick();
                C1Ribbon ribbon = (C1Ribbon)_ribbonItem.RibbonControl;
                if (((IRibbonItem)ribbon).Initializing) return;
                IRibbonClientDesigner rcd = ((IRibbonControl)ribbon).ClientDesigner;
                // In the designer, selection is first cleared and then set to this tab. Selecting
                // the tab's component always reports a replace, even if the tab was already
                // selected.
                if (rcd != null)
                {
                    rcd.SelectionService.SetSelectedComponents(new IComponent[] { }, System.ComponentModel.Design.SelectionTypes.Replace);
                    rcd.SelectionService.SetSelectedComponents(new[] { (Component)_ribbonItem }, System.ComponentModel.Design.SelectionTypes.Replace);
                }
                ribbon.CloseAllPopups();
                ribbon.UpdateLastSelectedTabIndex();
                RaiseSelectDeselect();
                if (!Checked)
                    return;

                // In minimized mode, selecting a tab opens its content as a drop-down.
                if (_tabPopup != null)
                    _tabPopup.IsDroppedDown = true;

                Content.SetDirty();

                try
                {
                    // InSelTabChanging is true during the SelectedTabChanged event only when the
                    // ribbon is minimized. The finally block resets it even if a handler throws.
                    ribbon.InSelTabChanging = ribbon.Minimized;
                    ribbon.RaiseSelectedTabChanged();
                }
                finally
                {
                    ribbon.InSelTabChanging = false;
                }

            }
        }

        public override void OnDoubleClick(EventArgs e)
        {
            //Used to maximize-restore ribbon
            if (_allowDoubleClick)
            {
                RibbonTab rt = (RibbonTab)_ribbonItem;
                if (!rt.Initializing)
                {
                    rt.RaiseDoubleClick();
                    if (rt.Ribbon.AllowMinimize)
                    {
                        if (_tabPopup != null)
                            _tabPopup.IsDroppedDown = false;
                        rt.Ribbon.XRibbon.ToggleRibbon();
                    }
                }
            }
            base.OnDoubleClick(e);
        }

        protected override void OnCheckedChanged()
        {
            // Unchecking releases the pressed look and raises Deselect.
            if (CheckState != CheckState.Checked)
            {
                IsPressed = false;
                RaiseSelectDeselect();
                return;
            }
            IsPressed = true;   // Keep pressed when selected
            C1Ribbon ribbon = (C1Ribbon)_ribbonItem.RibbonControl;
            if (ribbon != null)
            {
                // Keeps exactly one tab checked: every other tab, in the main list and in each
                // contextual group, is set to false, and this one to true.
                foreach (RibbonTab r in ribbon.Tabs)
                {
                    r.XRibbonTab.Checked = r.XRibbonTab == this;
                }
                foreach (RibbonContextualTabGroup r in ribbon.ContextualTabGroups)
                {
                    foreach (RibbonTab r2 in r.Tabs)
                    {
                        r2.XRibbonTab.Checked = r2.XRibbonTab == this;
                    }
                }
            }

            // W7771: restore focus from textbox handle (in RowPanel) to C1Ribbon on tab selection
            IntPtr ptr = C1.Util.Win.Win32.GetFocus();
            // Only a focused TextBox whose Tag is an Element is treated as ribbon-hosted. Focus
            // goes back through Util.RestoreFocus, or directly to the ribbon when that returns
            // false.
            if (ptr != IntPtr.Zero)
            {
                TextBox tb = Control.FromHandle(ptr) as TextBox;
                if (tb != null && tb.Tag is Element)
                {
                    IRibbonControl rc = _ribbonItem.RibbonControl;
                    if (rc != null && !Util.RestoreFocus(rc)) ((C1Ribbon)rc).Focus();
                }
            }

            // Runs last, so content is rebuilt only after the other tabs have been unchecked and
            // focus is settled.
            UpdateTabContent();
        }

        /// <summary>
        /// At runtime the base hit test is used. In design mode the tab is hit only inside its
        /// bounds deflated by its right-to-left-aware margins, and clicks in the margins return
        /// null.
        /// </summary>
        public override Element HitTest(Point pt)
        {
            if (!IsDesignMode())
                return base.HitTest(pt);

            if (!Visible || !Bounds.Contains(pt))
                return null;

            Rectangle rc = RenderStyle.MarginsRtl.Deflate(Bounds);

            return rc.Contains(pt) ? this : null;
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            // The XOR is true only when the Hot flag actually changed. Example: hot before, not
            // hot now gives true, and MouseLeave is raised.
            if (IsHot ^ ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
            {
                RaiseMouseEnterLeave();
            }
        }

        /// <summary>
        /// Presses are ignored unless the tab is hot. A left press selects the tab at once, arms
        /// double-click and starts hot tracking for OnMouseMove. A right press prepares the tab
        /// area's right-click handling.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            _allowDoubleClick = false;
            if (IsHot)
            {
                base.OnMouseDown(e);
                if (e.Button == MouseButtons.Left)
                {
                    _allowDoubleClick = true;
                    _mouseDownOccured = true;
                    OnClick();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
                    if (c1r != null)
                        c1r.XRibbon.TabArea.PrepareRightClick(e);
                }
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // While a left press is in progress, hot is recomputed from the pointer, so dragging
            // off the tab turns the highlight off.
            if (_mouseDownOccured)
                IsHot = RibbonUtil.IsElementHot(this);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // A release over a tab that is not hot restores hot at runtime. In design mode a left
            // release selects the tab instead. A right release on a hot tab completes the right
            // click.
            if (!IsHot)
            {
                if (!IsDesignMode())
                    IsHot = true;
                else if (e.Button == MouseButtons.Left)
                    OnClick();
            }
            else if (e.Button == MouseButtons.Right)
            {
                C1Ribbon c1r = _ribbonItem.RibbonControl as C1Ribbon;
                if (c1r != null)
                    c1r.XRibbon.TabArea.PerformRightClick(e);
            }

            if (e.Button == MouseButtons.Left)
                _mouseDownOccured = false;
        }

        public override void OnMouseLostCapture(MouseEventArgs e)
        {
            // Losing capture ends the press, so OnMouseMove stops tracking hot.
            _mouseDownOccured = false;
        }

        /// <summary>
        /// Raises Select or Deselect on the component to match the current checked state. Items
        /// that are not a RibbonTab are ignored.
        /// </summary>
        internal void RaiseSelectDeselect()
        {
            RibbonTab rt = _ribbonItem as RibbonTab;
            if (rt != null)
            {
                if (Checked)
                    rt.RaiseSelect();
                else
                    rt.RaiseDeselect();
            }
        }

        /// <summary>
        /// Raises MouseEnter or MouseLeave to match the current hot state, and only for RibbonTab
        /// items.
        /// </summary>
        internal void RaiseMouseEnterLeave()
        {
            RibbonTab rt = _ribbonItem as RibbonTab;
            if (rt != null)
            {
                if (IsHot)
                    rt.RaiseMouseEnter();
                else
                    rt.RaiseMouseLeave();
            }
        }

        #region TabContentArea
        /// <summary>
        /// A row panel that holds the tab's groups or group buttons. Accessibility clients see it
        /// as a property page named after its tab.
        /// </summary>
        internal class TabContentArea : RowPanel, IRibbonAccessibleElement
        {
            private XRibbonTab _xTab;
            private ElementAccessibleObject _accObject;

            internal TabContentArea(XRibbonTab xTab)
            {
                _xTab = xTab;
            }

            #region IRibbonAccessibleElement Members

            Element IRibbonAccessibleElement.Element
            {
                get { return this; }
            }
            AccessibleObject IRibbonAccessibleElement.AccessibleObject
            {
                get
                {
                    if (_accObject == null)
                        _accObject = new ElementAccessibleObject(this);
                    return _accObject;
                }
            }
            AccessibleRole IRibbonAccessibleElement.Role
            {
                get { return AccessibleRole.PropertyPage; }
            }
            string IRibbonAccessibleElement.Name
            {
                get { return ((IRibbonAccessibleElement)_xTab).Name; }
            }
            string IRibbonAccessibleElement.Value
            {
                get { return string.Empty; }
                set { }
            }
            AccessibleStates IRibbonAccessibleElement.State
            {
                get { return AccessibleStates.None; }
            }
            ArrayList IRibbonAccessibleElement.Children
            {
                get
                {
                    // Builds a new list on every call, containing only the visible children in
                    // their current order.
                    ArrayList res = new ArrayList();
                    foreach (Element el in Children)
                        if (el.Visible)
                            res.Add(el);
                    return res;
                }
            }
            string IRibbonAccessibleElement.DefaultAction
            {
                get { return string.Empty; }
            }
            void IRibbonAccessibleElement.DoDefaultAction()
            {
            }
            void IRibbonAccessibleElement.Focus()
            {
            }
            #endregion
        }
        #endregion
    }
}
