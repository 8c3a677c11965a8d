/*
 * Implements the view of a ribbon combo box: an optional image and label, a text area that is
 * either a live TextBox (editable) or a static text element (drop-down list), and an arrow button
 * that opens a pane of item buttons. EnsureItemsRefreshed rebuilds the pane's visible, enabled
 * buttons into a value list and an autocomplete source only when needed, and the selection,
 * navigation and search paths call it first. Keyboard, mouse and focus events from the TextBox
 * flow into ProcessKeyDown, ProcessKeyPress and the auto-search helpers, which end in
 * SetSelectedItem, UpdateText and OnCommitChanges. These keep the selected and highlighted items,
 * the text, and the shared indexes and change events of the owning RibbonComboBox in step. Sizes
 * and colors come either from a style set (ApplyStyleSet, UpdateStyle) or from a theme
 * (ApplyTheme, UpdateBackgroundInt), and each of these branches on where the item is hosted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Security.Permissions;
using System.Security;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
    #region XRibbonComboBox

    /// <summary>
    /// The selected item is the committed choice and the highlighted item is the one drawn hot in
    /// the open list. They usually move together through SetSelectedItem, but the HighlightedItem
    /// setter and SetHighlightedIndex can move the highlight alone.
    /// </summary>
    internal class XRibbonComboBox : XRibbonDropDownBase, ITextBoxHolder
    {
        #region Fields

        // Image
        RowPanel _imageCell;

        // Main panel
        HitTestableOuterPanel _comboOuterPanel;
        HitTestableTextPanel _comboTextPanel;

        // Image and label elements
        ImageElement _imageElement;
        AeroTextElement _labelElement;

        // TextBox and TextOnly elements
        SizableTextBoxElement _textBoxElement;
        /// <summary>
        /// Shown instead of the TextBox element when the combo is not editable; SetTextInternally
        /// writes the same string to both, so switching DropDownStyle shows the current text either
        /// way.
        /// </summary>
        AeroTextElement _textElement;

        // DropDown arrow element
        Element _arrowElement;

        // Another XView the combobox is in (used for tooltip)
        XView _toolTipHolder;

        /// <summary>
        /// Applied to the text box and static text styles by ApplyStyleSet and ApplyTheme; the
        /// TextAlign setter reapplies the theme so a change shows at once.
        /// </summary>
        HorizontalAlignment _textAlign = HorizontalAlignment.Left;
        /// <summary>
        /// Left margin in unscaled units that is put before the outer panel in full group mode and
        /// in menus; it goes through Util.Scale each time it is applied.
        /// </summary>
        int _gapBeforeTextArea = 0;
        /// <summary>
        /// The last committed text, recorded on focus and on commit; OnCancelChanges restores it
        /// when an edit is abandoned.
        /// </summary>
        string _previousText;
        /// <summary>
        /// Prefix typed into a non-editable combo for item search; it grows only while it still
        /// matches an item, and the refresh, focus, commit, cancel and selection paths reset it
        /// through ClearTypedKeys.
        /// </summary>
        string _typedKeys = string.Empty;

        // List of items created by dynamic item list
        List<XRibbonButton> _valueItems = new List<XRibbonButton>();

        // Selected/highlighted items
        XRibbonButton _selectedItem;
        /// <summary>
        /// While the list is open, arrow and page keys start from this item rather than from the
        /// selected one.
        /// </summary>
        XRibbonButton _highlightedItem;

        // First and last items in the combo list
        Element _firstElement;
        /// <summary>
        /// First and last visible pane elements of any kind, set by RefreshItems; the height
        /// methods measure between them and return 0 while either is null.
        /// </summary>
        Element _lastElement;

        // Item list panel
        XRibbonComboBoxPane _pane;
        /// <summary>
        /// Page size for Page Up/Down and Ctrl+wheel, and the value-item count after which
        /// GetPreferableItemListHeight stops measuring; with 0 or less no height limit applies.
        /// </summary>
        int _maxDropDownItems = 8;

        // Suggestion mode variables
        ComboBoxAutoCompleteMode _autoCompleteMode = ComboBoxAutoCompleteMode.Append;
        /// <summary>
        /// Texts of the enabled value items, bound to the TextBox as its custom autocomplete source
        /// only while suggest mode is active; Append mode searches with FindItem instead.
        /// </summary>
        AutoCompleteStringCollection _acsc = new AutoCompleteStringCollection();

        #endregion

        #region Constructor, Initizlize and Dispose

        internal XRibbonComboBox(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        /// <summary>
        /// Builds the element tree: image, label and outer panel sit under this item, the outer
        /// panel holds the text panel and DropDownButton, the text panel holds both text elements,
        /// and the arrow sits inside the button.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Editable is set directly rather than through SetEditable, so the matching visibility
            // (static text hidden, TextBox shown) is set by hand below.
            Editable = true;

            // Create elements
            _imageElement = new ImageElement();
            _labelElement = new AeroTextElement(null);
            _textBoxElement = new SizableTextBoxElement(this);
            _textElement = new AeroTextElement(this);
            _arrowElement = new Element();
            _comboOuterPanel = new HitTestableOuterPanel(this);
            _comboTextPanel = new HitTestableTextPanel(this);

            // Populate elements
            Children.Add(_imageElement);
            Children.Add(_labelElement);
            Children.Add(_comboOuterPanel);
            _comboOuterPanel.Children.Add(_comboTextPanel);
            _comboOuterPanel.Children.Add(DropDownButton);
            _comboTextPanel.Children.Add(_textBoxElement);
            _comboTextPanel.Children.Add(_textElement);
            DropDownButton.Children.Add(_arrowElement);

            // Setup elements
            _imageElement.Visible = false;
            _labelElement.Visible = false;
            _textElement.Text = string.Empty;
            // Default width of the static text, 80 scaled units; the TextAreaWidth setter replaces
            // it.
            _textElement.Width = Util.Scale(80);
            _textElement.Visible = false;

            // Attach evenet handlers to the textbox
            TextBox textBox = _textBoxElement.TextBox;
            textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            textBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
            textBox.GotFocus += new EventHandler(TextBox_GotFocus);
            textBox.LostFocus += new EventHandler(TextBox_LostFocus);
            textBox.Leave += new EventHandler(TextBox_LostFocus);
            textBox.TextChanged += new EventHandler(TextBox_TextChanged);
            textBox.MouseWheel += new MouseEventHandler(TextBox_MouseWheel);
            textBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
            textBox.MouseUp += new MouseEventHandler(TextBox_MouseUp);
            textBox.ParentChanged += new EventHandler(TextBox_ParentChanged);
        }

        /// <summary>
        /// The small image is disposed only when DisposeSmallImage says this item owns it, and the
        /// flag is cleared so the image is not disposed twice.
        /// </summary>
        internal override void Dispose()
        {
            if (DisposeSmallImage)
            {
                _imageElement.Image.Dispose();
                DisposeSmallImage = false;
            }
            base.Dispose();
        }

        #endregion

        #region Virtual properties

        internal override bool CanBeAddedToQat
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Inside a menu the popup is aligned to the side border; in any other host it is not.
        /// </summary>
        internal override bool StickPopupToSideBorder
        {
            get
            {
                return IsMenuItem;
            }
        }

        internal override bool SupportsImageProperty()
        {
            return true;
        }

        #endregion

        #region ITextBoxHolder members

        bool ITextBoxHolder.Focused
        {
            get { return base.Focused; }
        }

        RibbonItem ITextBoxHolder.RibbonItem
        {
            get { return (RibbonItem)RibbonItem; }
        }

        #endregion

        #region Keytips

        /// <summary>
        /// Key tips are collected only from the pane's extra items.
        /// </summary>
        internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
        {
            RibbonUtil.EnumKeyTipElements(list, _pane.GetElements(ItemListType.ExtraItems));
        }

        #endregion

        #region Utility methods

        protected override AccessibleRole AccRole
        {
            get { return AccessibleRole.ComboBox; }
        }

        /// <summary>
        /// Uses the label with its hot-key prefix removed; an empty label falls back to the base
        /// accessible name.
        /// </summary>
        protected override string AccName
        {
            get
            {
                if (Label.Length > 0)
                    return Util.RemoveHotKeyPrefix(Label);
                return base.AccName;
            }
        }

        protected override string AccValue
        {
            get
            {
                return ((RibbonComboBox)RibbonItem).Text;
            }
            // Accessibility clients can change the text only while the combo is editable, enabled
            // and either visible or auto-hidden; otherwise the assignment is ignored.
            set
            {
                if (Editable && IsEnabled && (IsVisible || AutoHidden))
                {
                    ((RibbonComboBox)RibbonItem).Text = value;
                }
            }
        }


        protected override AccessibleStates AccState
        {
            get
            {
                // Masks HasPopup out of the base state, so the combo is not reported as having a
                // popup.
                return base.AccState & (~AccessibleStates.HasPopup);
            }
        }

        protected override ArrayList AccChildren
        {
            get
            {
                // Exactly two children are exposed: the TextBox element when editable or the
                // static text element otherwise, then the drop-down button.
                ArrayList children = new ArrayList();
                if (Editable)
                    children.Add(_textBoxElement);
                else
                    children.Add(_textElement);
                children.Add(DropDownButton);
                return children;
            }
        }

        /// <summary>
        /// Gets the accessible default action description.
        /// </summary>
        protected override string AccDefaultAction
        {
            // Empty, matching DoAccDefaultAction, which does nothing.
            get
            {
                return string.Empty;
            }
        }

        protected override void DoAccDefaultAction()
        {
        }

        #endregion

        #region Public properties

        internal XRibbonComboBoxPane ComboBoxPane
        {
            get { return _pane; }
        }

        /// <summary>
        /// The full pane list, including labels and other non-button elements; SelectedIndex and
        /// HighlightedIndex are positions in this list, not in ValueItems.
        /// </summary>
        internal ElementList Items
        {
            get { return _pane.Items; }
        }

        internal ElementList MenuItems
        {
            get { return _pane.MenuItems; }
        }

        /// <summary>
        /// Visible, enabled buttons of Items in pane order, rebuilt by RefreshItems; navigation,
        /// search and text matching look only at this list.
        /// </summary>
        internal List<XRibbonButton> ValueItems
        {
            get { return _valueItems; }
        }

        /// <summary>
        /// DropDown means editable and DropDownList means the static text shows; in the setter any
        /// value other than DropDownList makes the combo editable.
        /// </summary>
        internal RibbonComboBoxStyle DropDownStyle
        {
            get
            {
                if (Editable)
                    return RibbonComboBoxStyle.DropDown;
                else
                    return RibbonComboBoxStyle.DropDownList;
            }
            set
            {
                SetEditable(value != RibbonComboBoxStyle.DropDownList);
            }
        }

        internal ComboBoxAutoCompleteMode AutoCompleteMode
        {
            get { return _autoCompleteMode; }
            // Suggest mode is turned off under the old value and on again under the new one;
            // EnableSuggestMode acts only for Suggest, so switching to Append or None leaves
            // TextBox autocomplete off.
            set
            {
                if (_autoCompleteMode != value)
                {
                    DisableSuggestMode();
                    _autoCompleteMode = value;
                    EnableSuggestMode();
                }
            }
        }

        /// <summary>
        /// When the items need refreshing, they are rebuilt and the selection re-derived from the
        /// text before the index is read. Example: a pane holding a label, then buttons A and B,
        /// gives 2 when B is selected, not 1.
        /// </summary>
        internal int SelectedIndex
        {
            get
            {
                EnsureItemsRefreshed(true);
                if (_selectedItem != null)
                    return _pane.Items.IndexOf(_selectedItem);
                return -1;
            }
        }

        /// <summary>
        /// Sets only the field, with no highlight, text change or event. The index is into Items,
        /// so an element that is not an XRibbonButton gives a null selection, and any negative
        /// index clears it.
        /// </summary>
        internal void SetSelectedIndex(int index)
        {
            // Passes false because re-deriving the selection from the text here would be
            // overwritten at once by the index.
            EnsureItemsRefreshed(false);
            if (index < 0)
            {
                _selectedItem = null;
                return;
            }
            _selectedItem = _pane.Items[index] as XRibbonButton;
        }

        internal XRibbonButton SelectedItem
        {
            get
            {
                EnsureItemsRefreshed(true);
                return _selectedItem;
            }
        }

        internal int HighlightedIndex
        {
            get
            {
                EnsureItemsRefreshed(true);
                if (_highlightedItem != null)
                    return _pane.Items.IndexOf(_highlightedItem);
                return -1;
            }
        }

        /// <summary>
        /// Unlike the HighlightedItem setter, this neither unhighlights the old item nor updates
        /// the shared index nor raises an event.
        /// </summary>
        internal void SetHighlightedIndex(int index)
        {
            EnsureItemsRefreshed(false);
            if (index < 0)
            {
                _highlightedItem = null;
                return;
            }
            _highlightedItem = _pane.Items[index] as XRibbonButton;
        }

        internal XRibbonButton HighlightedItem
        {
            get
            {
                EnsureItemsRefreshed(true);
                return _highlightedItem;
            }
            set
            {
                // Acts only on a change: the old item is unhighlighted, DoHighlightItem records
                // the new one and pushes its index to the shared combo, and
                // HighlightedIndexChanged is raised. A null value just clears the highlight.
                if (_highlightedItem != value)
                {
                    if (_highlightedItem != null)
                        _highlightedItem.SetHighlighted(false);
                    // Then highlight a new item, unconditionaly scroll to it
                    DoHighlightItem(value, false);
                    RibbonComboBox.RaiseHighlightedIndexChanged();
                }
            }
        }

        internal TextBox TextBox
        {
            get
            {
                return _textBoxElement.TextBox;
            }
        }

        /// <summary>
        /// When true, the navigation methods return without changing the selection and typed
        /// characters start no search.
        /// </summary>
        internal bool ReadOnly
        {
            get { return _textBoxElement.ReadOnly; }
            set { _textBoxElement.ReadOnly = value; }
        }

        internal override string ToolTip
        {
            get { return base.ToolTip; }
            // The tooltip is registered on the TextBox through the host XView. A previous holder
            // that is not the current host loses its registration first. The host is remembered
            // only for non-empty text, so clearing the tooltip also forgets the holder.
            set
            {
                if (base.ToolTip != value)
                {
                    base.ToolTip = value;
                    XView hostControl = HostControl as XView;
                    if (hostControl != _toolTipHolder && _toolTipHolder != null)
                    {
                        if (_toolTipHolder.ShowToolTips)
                            _toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
                        _toolTipHolder = null;
                    }
                    if (hostControl != null && hostControl.ShowToolTips)
                    {
                        hostControl.EffectiveTooltip.SetToolTipInt(TextBox, value);
                        if (!String.IsNullOrEmpty(value))
                            _toolTipHolder = hostControl;
                        else
                            _toolTipHolder = null;
                    }
                }
            }
        }

        internal RowPanel ImageCell
        {
            get { return _imageCell; }
        }

        internal string Label
        {
            get
            {
                return _labelElement.Text;
            }
            // The label element is shown only for non-empty text. Outside menus the theme is
            // reapplied because ApplyTheme chooses the box padding from whether the label or image
            // is visible.
            set
            {
                if (_labelElement.Text != value)
                {
                    _labelElement.Text = value;
                    _labelElement.Visible = value.Length > 0;
                    if (!IsMenuItem)
                        ReapplyTheme();
                }
            }
        }
        internal RowPanel GetComboOuterPanel()
        {
            return _comboOuterPanel;
        }

        /// <summary>
        /// Always read from the TextBox, also when the combo is not editable, because
        /// SetTextInternally keeps it equal to the static text.
        /// </summary>
        internal string Text
        {
            get
            {
                return TextBox.Text;
            }
        }

        internal HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign != value)
                {
                    _textAlign = value;
                    ReapplyTheme();
                }
            }
        }
        /// <summary>
        /// -1 means the label sizes itself. The setter compares with this getter, so assigning -1
        /// while auto-width is on changes nothing.
        /// </summary>
        internal int LabelWidth
        {
            get
            {
                if (!_labelElement.AutoWidth)
                    return _labelElement.Width;
                return -1;
            }
            set
            {
                if (LabelWidth != value)
                {
                    _labelElement.Width = value;
                    UpdateControlLayout();
                }
            }
        }

        internal int GapBeforeTextArea
        {
            get
            {
                return _gapBeforeTextArea;
            }
            set
            {
                if (_gapBeforeTextArea != value)
                {
                    _gapBeforeTextArea = value;
                    UpdateControlLayout();
                }
            }
        }
        /// <summary>
        /// The TextBox element keeps the unscaled value and is compared against it, while the
        /// static text element receives the value after Util.Scale.
        /// </summary>
        internal int TextAreaWidth
        {
            get
            {
                return _textBoxElement.TextAreaWidth;
            }
            set
            {
                if (_textBoxElement.TextAreaWidth != value)
                {
                    _textBoxElement.TextAreaWidth = value;
                    _textElement.Width = Util.Scale(value);
                    UpdateControlLayout();
                }
            }
        }

        internal string CueBanner
        {
            get
            {
                return _textBoxElement.CueBanner;
            }
            set
            {
                _textBoxElement.CueBanner = value;
            }
        }

        /// <summary>
        /// The setter does no layout; the new value is used the next time a height or page move is
        /// computed.
        /// </summary>
        internal int MaxDropDownItems
        {
            get
            {
                return _maxDropDownItems;
            }
            set
            {
                _maxDropDownItems = value;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// InternalTextChange makes TextBox_TextChanged ignore this assignment, so programmatic
        /// text raises no TextChanged, does not re-derive the selection and starts no auto-search;
        /// callers raise the events they need themselves.
        /// </summary>
        internal void SetTextInternally(string text)
        {
            InternalTextChange = true;
            TextBox.Text = text;
            _textElement.Text = text;
            InternalTextChange = false;
        }

        /// <summary>
        /// Has three outcomes. A different item becomes selected: the highlight moves if the list
        /// is open, the shared index is updated, the text is forced to the item's text and
        /// SelectedIndexChanged is raised. The same item with differing text only gets its text
        /// rewritten. The same item with matching text only commits a pending edit when
        /// commitChanges is set.
        /// </summary>
        internal void SetSelectedItem(XRibbonButton item, bool commitChanges)
        {
            EnsureItemsRefreshed(false);

            // The typed prefix survives only when the call comes from AutoSearchNonEditable, which
            // sets AutoSearching around it.
            if (!AutoSearching)
                ClearTypedKeys();

            if (_selectedItem != item)
            {
                if (_highlightedItem != item && IsDroppedDown)
                {
                    // Remove highlighting from the current highlighted item, if it's different
                    if (_highlightedItem != null)
                        _highlightedItem.SetHighlighted(false);
                    // Then highlight a new item
                    DoHighlightItem(item, true);
                    RibbonComboBox.RaiseHighlightedIndexChanged();
                }
                _selectedItem = item;

                // Update selected index
                int selIndex = -1;
                if( item != null )
                {
                    selIndex = _pane.Items.IndexOf( item );
                }
                // The index into Items (-1 for null) reaches the shared combo before the text
                // changes, so TextChanged handlers already see the new index.
                RibbonComboBox.SharedComboBox.UpdateSelectedIndex( selIndex, this );

                TextUpdated = false; // Make sure the text update will take place
                UpdateText(commitChanges, true);
                RibbonComboBox.RaiseSelectedIndexChanged();
            }
            else
            {
                // Reselecting the same item with text that differs from it rewrites the text; a
                // null item counts as empty text, so the forced update clears a non-empty box.
                string text = (item != null) ? item.Text : String.Empty;
                if (TextBox.Text != text)
                {
                    TextUpdated = false; // Make sure the text update will take place
                    UpdateText(commitChanges, true);
                }
                else
                {
                    // Text already matches: only a pending edit is committed, and when
                    // commitChanges is false nothing at all happens, not even select-all.
                    if (commitChanges && TextChanged)
                    {
                        OnCommitChanges(false);
                        Deselect(TextBox);
                    }
                }
            }
        }

        /// <summary>
        /// While a refresh is in progress, nested calls return at once instead of starting another
        /// rebuild. After a rebuild the typed prefix is dropped because it may no longer match.
        /// </summary>
        internal void EnsureItemsRefreshed(bool updateSelectedItem)
        {
            if (!ItemsRefreshed && !InRefreshItems)
            {
                InRefreshItems = true;
                RefreshItems();
                if (updateSelectedItem)
                    UpdateSelectedItem(false);
                InRefreshItems = false;
                ClearTypedKeys();
            }
        }


        /// <summary>
        /// Example: a pane of [label L, enabled button A with an image, disabled button B, hidden
        /// button C] gives first L, last B, ValueItems [A], autocomplete {A's text} and
        /// HasImageBand true. Disabled buttons still count as first or last elements but are not
        /// selectable values.
        /// </summary>
        internal void RefreshItems()
        {
            _firstElement = null;
            _lastElement = null;
            HasImageBand = false;
            _valueItems.Clear();

            // Suggest mode is detached before the autocomplete collection is cleared and refilled,
            // then reattached by EnableSuggestMode when the mode is Suggest.
            DisableSuggestMode();
            _acsc.Clear();

            RibbonStyle rs = null;
            IRibbonControl container = RibbonItem.RibbonControl;
            // Only a custom-styled control supplies a RibbonStyle for the button images; otherwise
            // rs stays null.
            if (container != null && container.CustomStyle)
                rs = container.XStyleSet.RibbonStyle;

            ElementList entries = _pane.Items;
            foreach (Element e in entries)
            {
                if (e.Visible)
                {
                    if (_firstElement == null)
                        _firstElement = e;
                    _lastElement = e;

                    XRibbonButton b = e as XRibbonButton;
                    if (b != null)
                    {
                        // Images are updated only while a control is attached; each visible button
                        // is switched to its small image for the list.
                        if(container != null)
                            b.UpdateImages(rs, StyleImagePalette.DropDown);
                        b.SwitchToSmallImage();
                        if (b.Image != null)
                            HasImageBand = true;

                        if (b.Enabled)
                        {
                            _valueItems.Add(b);
                            _acsc.Add(b.Text);
                        }
                    }
                }
            }
            EnableSuggestMode();

            // Without a ribbon control the flag stays false, so the next EnsureItemsRefreshed
            // rebuilds again.
            ItemsRefreshed = container != null;
        }

        /// <summary>
        /// Measures from the top of the first visible element down to the bottom of the last
        /// visible element. The measurement stops earlier, at the value item at index
        /// MaxDropDownItems - 1, when more value items than MaxDropDownItems exist. Bounds come
        /// from the popup's XView, so the popup form must already exist.
        /// </summary>
        internal int GetPreferableItemListHeight()
        {
            XView paneXView = PopupForm.XView;

            if (_firstElement != null && _lastElement != null)
            {
                int minVisible = paneXView.GetBounds(_firstElement).Top;
                int maxVisible;


                // Example: 12 value items with MaxDropDownItems 8 measure to the bottom of value
                // item index 7; with 6 value items the last visible element is used.
                if (_maxDropDownItems > 0 && _maxDropDownItems < _valueItems.Count)
                    maxVisible = paneXView.GetBounds(_valueItems[_maxDropDownItems - 1]).Bottom;
                else
                    maxVisible = paneXView.GetBounds(_lastElement).Bottom;

                return maxVisible - minVisible;
            }
            return 0;
        }

        /// <summary>
        /// Same measurement as GetPreferableItemListHeight but always to the last visible element,
        /// with no item limit.
        /// </summary>
        internal int GetMaxItemListHeight()
        {
            XView paneXView = PopupForm.XView;
            if (_firstElement != null && _lastElement != null)
            {
                int minVisible = paneXView.GetBounds(_firstElement).Top;
                int maxVisible = paneXView.GetBounds(_lastElement).Bottom;
                return maxVisible - minVisible;
            }
            return 0;
        }

        /// <summary>
        /// Re-derives the selection from the current text: any highlight is cleared, then the first
        /// value item whose text equals the text is both highlighted and selected. Empty text or no
        /// match leaves nothing selected. Events fire only on real changes, and
        /// SelectedIndexChanged only when the caller asks for it.
        /// </summary>
        internal void UpdateSelectedItem(bool fireIndexChangeEvent)
        {
            XRibbonButton prevSelected = _selectedItem;
            XRibbonButton prevHighlighted = _highlightedItem;
            if (_highlightedItem != null)
            {
                _highlightedItem.SetHighlighted(false);
                RibbonComboBox.SharedComboBox.UpdateHighlightedIndex(-1, this);
                _highlightedItem = null;
            }

            string txt = Text;
            _selectedItem = null;
            if (!String.IsNullOrEmpty(txt))
            {
                foreach (XRibbonButton btn in _valueItems)
                {
                    // The comparison ignores case, so the text "arial" selects an item "Arial".
                    if (String.Compare(btn.Text, txt, true) == 0)
                    {
                        DoHighlightItem(btn, true);
                        _selectedItem = btn;
                        break;
                    }
                }
            }

            int selectedIndex = -1;
            if (_selectedItem != null)
                selectedIndex = _pane.Items.IndexOf(_selectedItem);
            RibbonComboBox.SharedComboBox.UpdateSelectedIndex(selectedIndex, this);

            if (prevHighlighted != _highlightedItem)
                RibbonComboBox.RaiseHighlightedIndexChanged();

            if (fireIndexChangeEvent && prevSelected != _selectedItem)
                RibbonComboBox.RaiseSelectedIndexChanged();
        }

        /// <summary>
        /// Starts from the highlighted item if the list is open, else from the selected one. No
        /// current item, or one missing from ValueItems (IndexOf -1 + 1 = 0), goes to the first. At
        /// the end it stays put: with 5 items and current index 4, index 5 equals Count, so next is
        /// 4.
        /// </summary>
        internal void SelectNext()
        {
            EnsureItemsRefreshed(true);
            if (ReadOnly) return;
            if (_valueItems.Count > 0)
            {
                int next = 0;
                XRibbonButton curItem = (IsDroppedDown) ? _highlightedItem : _selectedItem;
                if (curItem != null)
                {
                    int index = _valueItems.IndexOf(curItem) + 1;
                    if (index < _valueItems.Count)
                        next = index;
                    else if (index == _valueItems.Count)
                        next = _valueItems.Count - 1;
                }
                SetSelectedItem(_valueItems[next], false);
                _pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Moves one item back and stops at index 0; with no current item it also selects the first
        /// item, not the last.
        /// </summary>
        internal void SelectPrevious()
        {
            EnsureItemsRefreshed(true);
            if (ReadOnly) return;
            if (_valueItems.Count > 0)
            {
                int prev = 0;
                XRibbonButton curItem = (IsDroppedDown) ? _highlightedItem : _selectedItem;
                if (curItem != null)
                {
                    int index = _valueItems.IndexOf(curItem) - 1;
                    if (index >= 0)
                        prev = index;
                }
                SetSelectedItem(_valueItems[prev], false);
                _pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        internal void SelectFirst()
        {
            EnsureItemsRefreshed(true);
            if (ReadOnly) return;
            if (_valueItems.Count > 0)
            {
                SetSelectedItem(_valueItems[0], false);
                _pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        internal void SelectLast()
        {
            EnsureItemsRefreshed(true);
            if (ReadOnly) return;
            if (_valueItems.Count > 0)
            {
                SetSelectedItem(_valueItems[_valueItems.Count - 1], false);
                _pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Moves forward by MaxDropDownItems. With 20 value items and a page of 8, index 3 goes to
        /// 11 and index 15 gives 23, which becomes 19, the last. No current item gives 0, and a
        /// current item missing from ValueItems gives -1 + 8 = 7.
        /// </summary>
        internal void GoToNextPage()
        {
            EnsureItemsRefreshed(true);
            if (ReadOnly) return;
            if (_valueItems.Count > 0)
            {
                int prev = 0;
                XRibbonButton curItem = (IsDroppedDown) ? _highlightedItem : _selectedItem;
                if (curItem != null)
                {
                    int index = _valueItems.IndexOf(curItem) + _maxDropDownItems;
                    if (index < _valueItems.Count)
                        prev = index;
                    else if (index >= _valueItems.Count)
                        prev = _valueItems.Count - 1;
                }
                SetSelectedItem(_valueItems[prev], false);
                _pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// Moves back by MaxDropDownItems and stops at 0: with a page of 8, index 10 goes to 2 and
        /// index 5 gives -3, which becomes 0.
        /// </summary>
        internal void GoToPreviousPage()
        {
            EnsureItemsRefreshed(true);
            if (ReadOnly) return;
            if (_valueItems.Count > 0)
            {
                int prev = 0;
                XRibbonButton curItem = (IsDroppedDown) ? _highlightedItem : _selectedItem;
                if (curItem != null)
                {
                    int index = _valueItems.IndexOf(curItem) - _maxDropDownItems;
                    if (index >= 0)
                        prev = index;
                }
                SetSelectedItem(_valueItems[prev], false);
                _pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        internal void ClearTypedKeys()
        {
            _typedKeys = string.Empty;
        }

        /// <summary>
        /// Returns the first value item whose text starts with the given text, ignoring case; empty
        /// or null text returns null without refreshing.
        /// </summary>
        protected XRibbonButton FindItem(string text, bool startFromCursor)
        {
            if (!String.IsNullOrEmpty(text))
            {
                EnsureItemsRefreshed(true);
                int startPos = 0;
                // The search includes the selected item itself, so a selection that still fits the
                // longer prefix is kept. A selection missing from ValueItems gives -1, which is
                // reset to 0.
                if (startFromCursor && (_selectedItem != null))
                    startPos = _valueItems.IndexOf(_selectedItem);
                if (startPos < 0)
                    startPos = 0;
                for (int i = startPos; i < _valueItems.Count; i++)
                {
                    XRibbonButton btn = _valueItems[i];
                    // Compares at most text.Length characters from the start of both strings: "ar"
                    // matches "Arial", but "ar" against an item "A" does not match.
                    if( String.Compare( btn.Text, 0, text, 0, text.Length, true ) == 0 )
                        return btn;
                }
            }
            return null;
        }

        /// <summary>
        /// Keys whose case ends in break are marked handled after the switch; cases that return,
        /// including Return, Escape and F4 pressed with any modifier, leave the key to the TextBox.
        /// </summary>
        internal void ProcessKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Enter writes the selected item's text if it has not been written yet and
                // commits, which closes the list; then the element is clicked.
                case Keys.Return:
                    if (e.Modifiers != 0) return;
                    UpdateText(true, false);
                    ClickElement();
                    break;

                // Escape restores the committed text, closes the list, and returns selection to
                // the owner menu item inside a menu or clicks the element elsewhere.
                case Keys.Escape:
                    if (e.Modifiers != 0) return;
                    OnCancelChanges();
                    this.IsDroppedDown = false;
                    if (IsMenuItem)
                        SelectOwnerMenuItem();
                    else
                        ClickElement();
                    break;

                case Keys.F4:
                    if (e.Modifiers != 0) return;
                    ToggleDropDownFromKeyboard();
                    break;

                // Left acts only for a non-editable combo inside a menu with its list open,
                // closing the list and returning to the owner menu item; in any other case the
                // TextBox keeps the key.
                case Keys.Left:
                    if (Editable || !IsMenuItem || !IsDroppedDown) return;
                    IsDroppedDown = false;
                    SelectOwnerMenuItem();
                    break;

                // Alt+Up or Alt+Down opens or closes the list; without Alt the keys move the
                // selection by one.
                case Keys.Up:
                case Keys.Down:
                    if ((e.Modifiers & Keys.Alt) == Keys.Alt)
                    {
                        ToggleDropDownFromKeyboard();
                        break;
                    }

                    if (e.KeyCode == Keys.Up)
                        SelectPrevious();
                    else
                        SelectNext();
                    break;

                case Keys.Prior:
                    GoToPreviousPage();
                    break;

                case Keys.Next:
                    GoToNextPage();
                    break;

                // Home and End select the first or last item only when not editable and mark the
                // key handled themselves; in an editable combo they are left to the TextBox for
                // caret movement.
                case Keys.Home:
                    if (!Editable)
                    {
                        SelectFirst();
                        e.Handled = true;
                    }
                    return;

                case Keys.End:
                    if (!Editable)
                    {
                        SelectLast();
                        e.Handled = true;
                    }
                    return;

                // IME keys, Space and Right pass through unhandled, the same as any unlisted key.
                case Keys.IMEConvert:
                case Keys.IMENonconvert:
                case Keys.IMEAccept:
                case Keys.IMEModeChange:
                case Keys.Space:
                case Keys.Right:
                    return;

                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Backspace (character 8) edits the typed prefix of a non-editable combo. Characters with
        /// code 32 or above either prepare an append search in an editable combo or extend the
        /// prefix search in a non-editable one.
        /// </summary>
        internal void ProcessKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == 9787)
            {
                e.Handled = true;
            }
            if (e.KeyChar == 8)
            {
                // Example: with prefix "ar", Backspace searches "a" again; a prefix of one
                // character becomes empty and the first item is selected.
                if (!ReadOnly && !Editable && _typedKeys.Length > 0)
                {
                    _typedKeys = _typedKeys.Substring(0, _typedKeys.Length - 1);
                    if (_typedKeys.Length == 0)
                        SelectFirst();
                    else
                        AutoSearchNonEditable(_typedKeys);
                    e.Handled = true;
                }
            }
            else if (!ReadOnly && e.KeyChar >= 32)
            {
                if (Editable)
                {
                    // The current selection, such as the tail appended by AutoSearch, is deleted
                    // silently so the typed character replaces it. AutoSearching then makes
                    // TextBox_TextChanged run AutoSearch in Append mode.
                    InternalTextChange = true;
                    TextBox.SelectedText = string.Empty;
                    InternalTextChange = false;
                    AutoSearching = _autoCompleteMode == ComboBoxAutoCompleteMode.Append;
                    return;
                }
                // The prefix is extended only if it still matches: after "a", typing "r" searches
                // "ar", while an unmatched "x" leaves _typedKeys as "a".
                AutoSearchNonEditable(_typedKeys + e.KeyChar);
                e.Handled = true;
            }
        }

        #endregion

        #region Overridden methods

        internal override string GetItemKeyLabel()
        {
            return Label;
        }

        internal override Element ContentElement
        {
            get { return _comboOuterPanel; }
        }

        /// <summary>
        /// The pane is kept in _pane; Items, MenuItems and the key tips all read through it, so it
        /// must be created before they are used.
        /// </summary>
        internal override XRibbonDropDownPane CreateDropDownPane()
        {
            _pane = new XRibbonComboBoxPane(this);
            return _pane;
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new ComboBoxPopupForm(this);
        }

        /// <summary>
        /// Does nothing before Initialize creates the elements. With a custom style the theme
        /// images are left alone and only an invalidate is done.
        /// </summary>
        internal override void UpdateBackground(bool invalidate)
        {
            if (_textBoxElement != null)
            {
                if (!CustomStyle)
                    UpdateBackgroundInt(invalidate);
                else
                {
                    if(invalidate)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Full mode holds unless the sizing has the SmallToCG bit and SupportedGroupSizing is 0.
        /// In compact mode the label is hidden and its text, without the hot-key prefix, becomes
        /// the tooltip unless another tooltip is set. LabelInToolTip records that the tooltip came
        /// from the label, so going back to full mode clears it.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
        {
            bool fullMode = (sizing & GroupSizing.SmallToCG) == 0 || SupportedGroupSizing != 0;

            _labelElement.Visible = fullMode && Label.Length > 0;
            if (fullMode)
            {
                if (LabelInToolTip)
                {
                    ToolTip = string.Empty;
                    LabelInToolTip = false;
                }
            }
            else
            {
                if (LabelInToolTip || ToolTip.Length == 0)
                {
                    ToolTip = Util.RemoveHotKeyPrefix(Label);
                    LabelInToolTip = true;
                }
            }

            // Full mode gives the outer panel a scaled left margin of GapBeforeTextArea and
            // compact mode removes it; the panel is marked dirty only when the left margin
            // actually changes.
            Style combo = _comboOuterPanel.Style;
            Thickness th = fullMode ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;
            if (combo != null)
            {
                if (combo.Margins.Left != th.Left)
                {
                    combo.Margins = th;
                    _comboOuterPanel.SetDirty();
                }
            }
            return true;
        }

        /// <summary>
        /// Fills dynamic styles by name from the current color set and the item's state; it returns
        /// true for the names handled here and false for any other name.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rs.ColorSet;
            switch (ds.Name)
            {
                case "OuterText":
                case "OuterTextWithHotKey":
                    if (!IsEnabled)
                        ds.ForeColor = cs[StyleColor.StatusBarDisabledText];
                    else
                        ds.ForeColor = cs[StyleColor.StatusBarText];
                    return true;
                case "NormalText":
                    if (!IsEnabled)
                        ds.ForeColor = cs[StyleColor.DisabledText];
                    else
                        ds.ForeColor = cs[StyleColor.Text];
                    return true;
                case "ConfigText":
                    if (!IsEnabled)
                        ds.ForeColor = cs[StyleColor.ToolBarDisabledText];
                    else
                        ds.ForeColor = cs[StyleColor.ToolBarText];
                    return true;
                case "QatText":
                    if (!IsEnabled)
                        ds.ForeColor = cs[StyleColor.FormItemDisabledText];
                    else
                        ds.ForeColor = cs[StyleColor.FormItemText];
                    return true;
                // The hot border shows when the panel is hot, the list is open, or an editable
                // combo has focus; inside a menu, focus counts only while the item is also hot.
                case "ComboPanel":
                    ds.Border = Util.ThickScale(1);
                    if (!IsEnabled)
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.BoxDisabledBorder);
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else if (_comboOuterPanel.IsHot ||
                        IsDroppedDown || (Editable && HasFocus && (!IsMenuItem || IsHot)))
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    else
                    {
                        ds.BorderBrush = cs.GetBrush(StyleColor.BoxBorder);
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;
                case "BoxText":
                    if (!IsEnabled)
                    {
                        ds.ForeColor = cs[StyleColor.BoxDisabledText];
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxDisabledBackground);
                    }
                    else
                    {
                        ds.ForeColor = cs[StyleColor.BoxText];
                        ds.BackBrushProvider = cs.GetBrushProvider(StyleColor.BoxBackground);
                    }
                    return true;
                // Only an enabled combo whose list is open or whose button is hot gets a left
                // border and a pressed or hot background; otherwise the style keeps its defaults.
                case "ComboDropDown":
                    if (IsEnabled)
                    {
                        if (IsDroppedDown)
                        {
                            ds.Border = Util.ThickScale(1, 0, 0, 0);
                            ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
                        }
                        else if (DropDownButton.IsHot)
                        {
                            ds.Border = Util.ThickScale(1, 0, 0, 0);
                            ds.BorderBrush = cs.GetBrush(StyleColor.BoxHotBorder);
                            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                        }
                    }
                    return true;
                // Arrow color priority: pressed while the list is open, then disabled, then hot
                // when the button is hot or an editable combo has focus, otherwise normal.
                case "DropDownArrow":
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown,
                        (IsDroppedDown) ? cs[StyleColor.BoxPressedArrow] :
                        IsEnabled ? ((!DropDownButton.IsHot && !(Editable && HasFocus)) ? cs[StyleColor.BoxArrow] : cs[StyleColor.BoxHotArrow]) : cs[StyleColor.BoxDisabledArrow],
                        false);
                    return true;
                case "MenuComboBox":
                    if (IsDroppedDown)
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownPressedItem);
                    else if (IsHot)
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the image appears or disappears, which is the XOR of old and new being
        /// non-null; swapping one image for another returns false. In CustomMode it returns true
        /// without touching the image.
        /// </summary>
        internal override bool UpdateSmallImage()
        {
            if (CustomMode)
                return true;

            Image old = _imageElement.Image;
            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                old.Dispose();
            }

            _imageElement.Image = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);

            if ((old != null) ^ (_imageElement.Image != null))
                return true;
            return false;
        }

        /// <summary>
        /// Unlike UpdateSmallImage, this also shows or hides the image element according to whether
        /// the palette yields a source image.
        /// </summary>
        private void UpdateImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
            if (DisposeSmallImage)
            {
                DisposeSmallImage = false;
                _imageElement.Image.Dispose();
            }

            Image image = GetSourceSmallImage(rs, pal);
            _imageElement.Image = image;
            _imageElement.Visible = image != null;
        }

        /// <summary>
        /// The text styles and arrow are set the same way for every host, then one branch per host
        /// sets image palette, heights and styles. Top bar and QAT use the QAT item height; groups,
        /// tool bars and config bars the small item height; the status bar its own height; menus
        /// switch to menu item layout.
        /// </summary>
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            _labelElement.AeroMode = false;
            Style textBox = xss[XComboEditStyles.BoxText];
            // Center and Right alignment are written to a clone of BoxText, so the style set's own
            // entry is not changed; Left uses that entry as it is.
            if (_textAlign == HorizontalAlignment.Center)
            {
                textBox = textBox.Clone();
                textBox.HorizontalAlignment = Alignment.Center;
            }
            else if (_textAlign == HorizontalAlignment.Right)
            {
                textBox = textBox.Clone();
                textBox.HorizontalAlignment = Alignment.Right;
            }
            _textBoxElement.Style = textBox;
            _textElement.Style = textBox;
            _textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
            _textElement.AeroMode = false;
            _arrowElement.Style = xss[XCommonStyles.DropDownArrow];
            _arrowElement.Size = _arrowElement.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown));
            _comboTextPanel.Style = xss[XComboEditStyles.ComboTextPanel];

            DropDownButton.Width = -1;
            DropDownButton.Style = xss[XComboEditStyles.ComboDropDown];

            bool hostedInGroup = IsHostedInGroup;
            Style combo = null;
            if (IsHostedInTopBar)
            {
                UpdateImage(rs, StyleImagePalette.FormItem);
                Height = rs.ConstSet[StyleConst.QatItemHeight];
                _labelElement.Style = xss[XQatStyles.QatText];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                Style = xss[XComboEditStyles.ComboEdit];
                // Update image
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.RightImage : XCommonStyles.LeftImage];
                int iSize = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(iSize, iSize);
                // Outer panel
                _comboOuterPanel.Height = rs.ConstSet[StyleConst.QatItemHeight];
                _comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel];
            }
            else if (hostedInGroup || IsHostedInToolConfigBar)
            {
                if(IsHostedInConfigBar)
                {
                    UpdateImage(rs, StyleImagePalette.FormItem);
                    _labelElement.Style = xss[XCommonStyles.ConfigText];
                }
                else
                {
                    UpdateImage(rs, StyleImagePalette.RibbonItem);
                    _labelElement.Style = xss[XCommonStyles.NormalText];
                }
                Height = rs.ConstSet[StyleConst.SmallItemHeight];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                Style = xss[XComboEditStyles.ComboEdit];
                // Update image
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.RightGroupImage : XCommonStyles.LeftGroupImage];
                int iSize = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(iSize,iSize);
                // Outer panel
                _comboOuterPanel.Height = rs.ConstSet[StyleConst.SmallItemHeight];
                _comboOuterPanel.Style = combo = xss[XComboEditStyles.ComboPanel];
                // In a group the panel style is cloned, so the margin UpdateGroupSizing writes
                // lands on this item's own copy.
                if (hostedInGroup)
                    _comboOuterPanel.Style = _comboOuterPanel.Style.Clone();
                if (hostedInGroup)
                    UpdateGroupSizing(GroupSizing, xss);
            }
            else if (IsHostedInStatusBar)
            {
                UpdateImage(rs, StyleImagePalette.StatusBar);
                Height = rs.ConstSet[StyleConst.StatusBarHeight];
                // Normal label
                C1StatusBar control = RibbonItem.RibbonControl as C1StatusBar;
                _labelElement.Style = (control != null && control.AltMode) ? xss[XCommonStyles.OuterTextWithHotKey] : xss[XCommonStyles.OuterText];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                Style = xss[XComboEditStyles.ComboEdit];
                // Update image
                _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.RightImage : XCommonStyles.LeftImage];
                int iSize = Util.Scale(16);
                _imageElement.Size = _imageElement.Style.Inflate(iSize, iSize);
                // Outer panel
                _comboOuterPanel.Height = rs.ConstSet[StyleConst.StatusBarHeight];
                _comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel];
            }
            else if (IsHostedInQAT)
            {
                UpdateImage(rs, StyleImagePalette.FormItem);
                Height = rs.ConstSet[StyleConst.QatItemHeight];
                Style = xss[XComboEditStyles.ComboEdit];
                _comboOuterPanel.Height = rs.ConstSet[StyleConst.QatItemHeight];
                _comboOuterPanel.Style = xss[XComboEditStyles.ComboPanel];
                _imageElement.Visible = false;
                _labelElement.Visible = false;
                // In the QAT image and label are hidden, and the label moves into the tooltip
                // unless a separate tooltip is already set.
                if (LabelInToolTip || ToolTip.Length == 0)
                {
                    ToolTip = Util.RemoveHotKeyPrefix(Label);
                    LabelInToolTip = true;
                }
            }
            else if (IsHostedInMenu)
            {
                // The menu layout, with an image cell before the label, is built the first time
                // the item is styled inside a menu.
                if (!IsMenuItem)
                    SetupMenuItemMode();
                UpdateImage(rs, StyleImagePalette.DropDown);
                Height = rs.ConstSet[StyleConst.SmallItemHeight];
                Style = xss[XComboEditStyles.MenuComboBox];
                _labelElement.Style = xss[XCommonStyles.NormalText];
                _labelElement.Height = _labelElement.Style.InflateHeight(xss.TextFontHeight);
                // In an application submenu the image cell is hidden and the label gets a scaled
                // margin of 6 left and 1 top instead.
                if (IsHostedInAppSubMenu)
                {
                    _imageCell.Visible = false;
                    Style label = _labelElement.Style.Clone();
                    label.Margins = Util.ThickScale(6, 1, 0, 0);
                    _labelElement.Style = label;
                }
                else
                {
                    _imageCell.Visible = true;
                    _imageCell.Style = xss[XMenuStyles.MenuImageCell];
                    int iSize = Util.Scale(16);
                    _imageCell.Size = _imageCell.Style.Inflate(iSize, iSize);
                    // Update image
                    _imageElement.Style = xss[FlipImageRtl ? XCommonStyles.RightImage : XCommonStyles.LeftImage];
                    _imageElement.Size = _imageElement.Style.Inflate(iSize, iSize);
                }


                // Outer panel
                combo = xss[XComboEditStyles.ComboPanel].Clone();
                // The cloned panel style carries the GapBeforeTextArea margin; the panel is marked
                // dirty only if the left margin differs.
                Thickness th = new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0);
                if (combo.Margins.Left != th.Left)
                {
                    combo.Margins = th;
                    _comboOuterPanel.SetDirty();
                }
                _comboOuterPanel.Height = rs.ConstSet[StyleConst.SmallItemHeight];
                _comboOuterPanel.Style = combo;
            }
        }

        /// <summary>
        /// Theme counterpart of the style-set overload above, with the same compact-mode and margin
        /// logic.
        /// </summary>
        internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
        {
            bool fullMode = (sizing & GroupSizing.SmallToCG) == 0 || SupportedGroupSizing != 0;

            _labelElement.Visible = fullMode && Label.Length > 0;
            if (fullMode)
            {
                if (LabelInToolTip)
                {
                    ToolTip = string.Empty;
                    LabelInToolTip = false;
                }
            }
            else
            {
                if (LabelInToolTip || ToolTip.Length == 0)
                {
                    ToolTip = Util.RemoveHotKeyPrefix(Label);
                    LabelInToolTip = true;
                }
            }

            Style combo = _comboOuterPanel.Style;
            Thickness th = fullMode ? new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0) : Thickness.Empty;
            if (combo != null)
            {
                if (combo.Margins.Left != th.Left)
                {
                    combo.Margins = th;
                    _comboOuterPanel.SetDirty();
                }
            }
            return true;
        }

        /// <summary>
        /// Resets sizes to -1, then reloads image and element styles from the theme. Outer panel
        /// height and button images depend on the host: 20 scaled in the status bar, 22 on outer
        /// bars, 24 elsewhere. The item's own style is then chosen by host, the text alignment
        /// applied, and the background refreshed last.
        /// </summary>
        internal override void ApplyTheme(RibbonTheme theme)
        {
            Height = -1;
            _imageElement.Width = -1;
            _imageElement.Height = -1;

            UpdateImage(null, StyleImagePalette.RibbonItem);
            _imageElement.Style = theme[FlipImageRtl ? (RibbonStyles.RightImage) : (RibbonStyles.LeftImage)];
            _labelElement.Glowing = false;
            _labelElement.AeroMode = false;
            _textElement.AeroMode = false;

            _labelElement.Height = Util.Scale(20);
            _labelElement.Style = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
            _textElement.Height = Util.Scale(20);
            _textElement.Style = CustomizeInnerStyle(theme[ComboTextStyles.ComboText]);
            if (HasFontPadding)
            {
                _labelElement.Style.FontPadding = true;
                _textElement.Style.FontPadding = true;
            }

            _comboOuterPanel.Style = theme[ComboTextStyles.ComboBoxOuterPanel].Clone();
            _textBoxElement.Style = CustomizeTextBoxStyle(theme[ComboTextStyles.TextBoxInner]);

            _arrowElement.Style = theme[ComboTextStyles.DropDownArrow];
            _arrowElement.Size = Util.SizeScale(RibbonConst.ComboBoxDropArrow_Size);

            Style btn = theme[ComboTextStyles.DropDownButton].Clone();
            DropDownButton.Style = btn;
            DropDownButton.Width = Util.Scale(14);

            // The status bar uses its own inner panel and drop-down images; every other host uses
            // the regular set below.
            if (IsHostedInStatusBar)
            {
                _comboOuterPanel.Height = Util.Scale(20);
                _comboTextPanel.Style = theme[ComboTextStyles.ComboBoxInnerPanelQS].Clone();
                btn.BackImage = theme.ComboBoxDropDownOnSB;
                btn.Hot.BackImage = theme.ComboBoxDropDownOnSBHot;
                btn.Pressed.BackImage = theme.ComboBoxDropDownOnSBPressed;
                btn.Disabled.BackImage = theme.ComboBoxDropDownOnSBDisabled;
            }
            else
            {
                if (IsHostedInOuterBar)
                {
                    _comboOuterPanel.Height = Util.Scale(22);
                    // On an Aero top bar the label takes the inner button fore color and glows; on
                    // Aero config bars label and text use Aero mode; on the Aero QAT only the text
                    // does.
                    if (IsOnAeroTopBar)
                    {
                        _labelElement.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
                        _labelElement.AeroMode = true;
                        _labelElement.Glowing = true;
                        _textElement.AeroMode = true;
                    }
                    else if (IsOnAeroConfig)
                    {
                        _labelElement.AeroMode = true;
                        _textElement.AeroMode = true;
                    }
                    else if (IsOnAeroQAT)
                    {
                        _textElement.AeroMode = true;
                    }
                }
                else
                {
                    _comboOuterPanel.Height = Util.Scale(24);
                }

                _comboTextPanel.Style = theme[ComboTextStyles.ComboBoxInnerPanel].Clone();
                btn.BackImage = theme.ComboBoxDropDown;
                btn.Hot.BackImage = theme.ComboBoxDropDownHot;
                btn.Pressed.BackImage = theme.ComboBoxDropDownPressed;
                btn.Disabled.BackImage = theme.ComboBoxDropDownDisabled;
            }

            // Three layouts follow: a group style with group sizing, a menu style with image cell,
            // or a box style chosen by host that also sets the padding.
            if (IsHostedInGroup)
            {
                Style = CustomizeInnerStyle(theme[ComboTextStyles.ComboEditBox]);
                UpdateGroupSizing(GroupSizing, theme);
            }
            else if (IsHostedInMenu || IsHostedInAppMenu)
            {
                if (!IsMenuItem)
                    SetupMenuItemMode();

                Style = CustomizeMenuStyle(theme[ComboTextStyles.MenuComboBox]);
                // Outer panel
                _comboOuterPanel.Style.Margins = new Thickness(Util.Scale(_gapBeforeTextArea), 0, 0, 0);
                if (IsHostedInAppSubMenu || IsHostedInAppMenu)
                {
                    // Application menus and submenus hide the image cell and give the label a
                    // 6-unit scaled left margin.
                    _imageCell.Visible = false;
                    _labelElement.Style.Margins = Util.ThickScale(6, 0, 0, 0);
                }
                else
                {
                    _imageCell.Visible = true;
                    Style icell = theme[ComboTextStyles.MenuImageCell];
                    _imageCell.Size = icell.BackImage.Size;
                    _imageCell.Style = icell;
                }
            }
            else
            {
                // normalBox stays null for hosts not listed, such as a group, in which case the
                // item's Style is left unchanged here.
                Style normalBox = null;
                if (IsHostedInStatusBar)
                {
                    normalBox = CustomizeOuterStyle(theme[ComboTextStyles.ComboEditBoxOuter]);
                }
                else if (IsHostedInToolBar)
                {
                    if (IsOnNonBorderedToolBar)
                    {
                        normalBox = theme[ComboTextStyles.ComboEditBox];
                    }
                    else
                    {
                        // CheckItemPlace reports whether the item starts after a grip and whether
                        // it is last. Start and last gives ItemCenter, start only gives ItemRight,
                        // last only gives ItemLeft, and neither gives Item.
                        bool startsGrip, lastest;
                        CheckItemPlace(out startsGrip, out lastest);
                        if (startsGrip)
                        {
                            if (lastest)
                                normalBox = theme[ToolBarStyles.ItemCenter];
                            else
                                normalBox = theme[ToolBarStyles.ItemRight];
                        }
                        else
                        {
                            if (lastest)
                                normalBox = theme[ToolBarStyles.ItemLeft];
                            else
                                normalBox = theme[ToolBarStyles.Item];
                        }
                    }
                    normalBox = CustomizeInnerStyle(normalBox);
                }
                else if (IsHostedInOuterBar)
                {
                    _textBoxElement.AeroMode = true;
                    if (IsHostedInQAT)
                    {
                        _imageElement.Visible = false;
                        _labelElement.Visible = false;
                        if (LabelInToolTip || ToolTip.Length == 0)
                        {
                            ToolTip = Util.RemoveHotKeyPrefix(Label);
                            LabelInToolTip = true;
                        }
                    }
                    normalBox = CustomizeOuterStyle(theme[ComboTextStyles.ComboEditBoxOuter]);
                }

                // A visible image or label adds 3 scaled units of left padding; otherwise padding
                // is 0, and the disabled state copies it.
                if (normalBox != null)
                {
                    if (_imageElement.Visible || _labelElement.Visible)
                        normalBox.Padding = Util.ThickScale(3, 0, 0, 0);
                    else
                        normalBox.Padding = Util.ThickScale(0);
                    normalBox.Disabled.Padding = normalBox.Padding;
                    Style = normalBox;
                }
            }

            // The alignment goes into the normal, hot and disabled states of the TextBox style and
            // into the static text style, so it holds in every state.
            Style ts = _textBoxElement.Style;
            if (_textAlign == HorizontalAlignment.Center)
            {
                ts.HorizontalAlignment = ts.Hot.HorizontalAlignment = ts.Disabled.HorizontalAlignment = _textElement.Style.HorizontalAlignment = Alignment.Center;
            }
            else if (_textAlign == HorizontalAlignment.Right)
            {
                ts.HorizontalAlignment = ts.Hot.HorizontalAlignment = ts.Disabled.HorizontalAlignment = _textElement.Style.HorizontalAlignment = Alignment.Right;
            }
            else
            {
                ts.HorizontalAlignment = ts.Hot.HorizontalAlignment = ts.Disabled.HorizontalAlignment = _textElement.Style.HorizontalAlignment = Alignment.Left;
            }

            UpdateBackground(false);
        }

        /// <summary>
        /// Switches the text area, text brush and drop-down button between the hot and normal theme
        /// images, with status-bar variants when hosted there; the hot test matches the ComboPanel
        /// rule in UpdateStyle. Nothing happens until the control, the styles and the text brush
        /// provider exist. Work is skipped when the text panel already shows the target image, and
        /// Invalidate runs only if something changed and was requested.
        /// </summary>
        private void UpdateBackgroundInt(bool invalidate)
        {
            Style ctp = _comboTextPanel.Style;
            Style tb = _textBoxElement.Style;
            Style btn = DropDownButton.Style;
            IRibbonControl rc = RibbonItem.RibbonControl;
            if (rc != null && ctp != null && tb != null && btn != null && tb.BackBrushProvider != null)
            {
                RibbonTheme theme = rc.Theme;
                bool changed = false;
                if (_comboOuterPanel.IsHot || IsDroppedDown || (Editable && HasFocus && (!IsMenuItem || IsHot)))
                {
                    if (IsHostedInStatusBar)
                    {
                        if (ctp.BackImage != theme.ComboBoxTextAreaOnSBHot)
                        {
                            ctp.BackImage = theme.ComboBoxTextAreaOnSBHot;
                            tb.BackBrush = theme.GetBrush(ThemeTextBrush.TextAreaHot);
                            // Editable combos use the EditorHot variant of the button image.
                            if (Editable)
                                btn.BackImage = theme.ComboBoxDropDownOnSBEditorHot;
                            else
                                btn.BackImage = theme.ComboBoxDropDownOnSBHot;
                            changed = true;
                        }
                    }
                    else
                    {
                        if (ctp.BackImage != theme.ComboBoxTextAreaHot)
                        {
                            ctp.BackImage = theme.ComboBoxTextAreaHot;
                            tb.BackBrush = theme.GetBrush(ThemeTextBrush.TextAreaHot);
                            if (Editable)
                                btn.BackImage = theme.ComboBoxDropDownEditorHot;
                            else
                                btn.BackImage = theme.ComboBoxDropDownHot;
                            changed = true;
                        }
                    }
                }
                else
                {
                    if (IsHostedInStatusBar)
                    {
                        if (ctp.BackImage != theme.ComboBoxTextAreaOnSB)
                        {
                            ctp.BackImage = theme.ComboBoxTextAreaOnSB;
                            tb.BackBrush = theme.GetBrush(ThemeTextBrush.TextArea);
                            btn.BackImage = theme.ComboBoxDropDownOnSB;
                            changed = true;
                        }
                    }
                    else
                    {
                        if (ctp.BackImage != theme.ComboBoxTextArea)
                        {
                            ctp.BackImage = theme.ComboBoxTextArea;
                            tb.BackBrush = theme.GetBrush(ThemeTextBrush.TextArea);
                            btn.BackImage = theme.ComboBoxDropDown;
                            changed = true;
                        }
                    }
                }

                // A menu item with its list open takes its hot back image and its image cell loses
                // its background; once closed, both return to their normal look.
                if (IsMenuItem && this.Style != null)
                {
                    if (IsDroppedDown)
                    {
                        Style.BackImage = Style.Hot.BackImage;
                        _imageCell.Style = theme[ComboTextStyles.MenuImageCell].Clone();
                        _imageCell.Style.BackImage = null;
                    }
                    else
                    {
                        Style.BackImage = null;
                        _imageCell.Style = theme[ComboTextStyles.MenuImageCell];
                    }
                }
                
                if (changed && invalidate)
                    Invalidate();
            }
        }

        /// <summary>
        /// Only menu items react to a press here, and only to the left button.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            if (IsMenuItem && e.Button == MouseButtons.Left)
            {
                HandleMouseDown();
                if (!CustomStyle)
                    UpdateBackground(true);
            }
        }

        /// <summary>
        /// Editable: focus the TextBox and select all, with JustFocused cleared so the mouse
        /// handlers do not select again. Non-editable: open the list.
        /// </summary>
        internal override void HandleMouseDown()
        {
            if (IsEnabled)
            {
                if (Editable)
                {
                    _textBoxElement.FocusAndSelectAll();
                    JustFocused = false;
                }
                else
                {
                    ClickDropDown();
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Reacts only to user edits. If a keypress set AutoSearching and AutoSearch completes the
        /// text to a match, SetSelectedItem has already raised the events. Otherwise the owner is
        /// told, the selection is re-derived with index events, and TextUpdated is reset.
        /// TextChanged marks an edit pending for commit or cancel in both cases.
        /// </summary>
        void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!InternalTextChange)
            {
                bool autoSearched = false;
                if (AutoSearching)
                {
                    AutoSearching = false;
                    autoSearched = AutoSearch();
                }
                if (!autoSearched)
                {
                    RibbonComboBox.RaiseTextChanged();
                    UpdateSelectedItem(true);
                    TextUpdated = false; // The item text is different now
                }
                TextChanged = true;
            }
        }

        /// <summary>
        /// Skipped while already in this handler, while closing up, with the TextBox detached, or
        /// during focus moves inside the popup; the text seen on entry becomes the value a cancel
        /// restores.
        /// </summary>
        void TextBox_GotFocus(object sender, EventArgs e)
        {
            if (InGotFocus || ClosingUp || TextBox.Parent == null)
                return;

            if (PopupForm != null && PopupForm.InternalFocusMovement)
                return;

            InGotFocus = true;
            HasFocus = true;
            
            ClearTypedKeys();
            _previousText = Text;

            UpdateBackground(true);
            RibbonComboBox.RaiseGotFocus();
            EnsureItemsRefreshed(true);

            // Keyboard focus selects all at once. Focus gained by a mouse press sets JustFocused,
            // and the MouseDown and MouseUp handlers then select all.
            if (IsDroppedDown)
                JustFocused = false;
            else
            {
                if (!Util.IsMouseDownInControl(TextBox))
                    TextBox.SelectAll();
                else
                    JustFocused = true;
            }

            InGotFocus = false;
        }

        /// <summary>
        /// Focus changes during close-up or inside the popup only drop the focus state; nothing is
        /// committed.
        /// </summary>
        void TextBox_LostFocus(object sender, EventArgs e)
        {
            if (InGotFocus)
                return;

            if (ClosingUp || (PopupForm != null && PopupForm.InternalFocusMovement))
            {
                if (HasFocus)
                {
                    HasFocus = false;
                    UpdateBackground(false);
                    RibbonComboBox.RaiseLostFocus();
                }
                return;
            }

            // Commits the pending text; when ThreadHasFocus reports true for the TextBox handle,
            // the list stays open and no commit event fires. The selection is then collapsed to
            // position 0.
            OnCommitChanges(Element.ThreadHasFocus(TextBox.Handle));
            TextBox.Select(0, 0);

            if (HasFocus)
            {
                HasFocus = false;
                UpdateBackground(true);
                RibbonComboBox.RaiseLostFocus();
            }
        }

        /// <summary>
        /// The owner's KeyDown handlers run first and can set Handled to stop all built-in key
        /// handling.
        /// </summary>
        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            RibbonComboBox.RaiseKeyDown(e);
            if (e.Handled) return;

            if (Editable && e.KeyData == Keys.Delete)
            {
                // if SelectionLength == 0 and SelectionStart < length 
                // then set long test selection [SelectionStart, SelectionStart+1]
                // else there's no need to do something special

                TextBox textbox = TextBox;
                if (textbox.SelectionLength == 0 && textbox.SelectionStart < textbox.Text.Length)
                {
                    textbox.Select(textbox.SelectionStart, 1);
                }
            }

            ProcessKeyDown(e);
        }

        void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            RibbonComboBox.RaiseKeyPress(e);
            if (e.Handled) return;
            ProcessKeyPress(e);

            // Enter and Escape characters are marked handled after processing, so the TextBox does
            // not receive them as input.
            if (e.KeyChar == (int)Keys.Enter || e.KeyChar == (int)Keys.Escape)
            {
                e.Handled = true;
            }
        }

        void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            RibbonComboBox.RaiseKeyUp(e);
        }

        void TextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            ComboBoxPopupForm pf = (ComboBoxPopupForm)PopupForm;
            if (pf != null && pf.Visible && _valueItems.Count > 0)
            {
                // Each wheel notch scrolls 20 pixels, negative for a negative delta; with Ctrl
                // held it is multiplied by MaxDropDownItems, so 20 × 8 = 160 by default. Nothing
                // scrolls unless the popup is visible and has value items.
                int step = (e.Delta < 0) ? -20 : 20;
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    step *= _maxDropDownItems;
                _pane.ScrollablePanel.ScrollPosition = new Point(0, _pane.ScrollablePanel.ScrollPosition.Y + step);
            }
        }

        /// <summary>
        /// When the TextBox changes parent, its tooltip registration moves to the current host
        /// XView, and suggest mode is re-evaluated because it needs a parent.
        /// </summary>
        void TextBox_ParentChanged(object sender, EventArgs e)
        {
            // Move tooltip to the control, if it changed its parent
            if (ToolTip.Length > 0)
            {
                if (_toolTipHolder != null)
                {
                    if (_toolTipHolder.ShowToolTips)
                        _toolTipHolder.EffectiveTooltip.SetToolTipInt(TextBox, null);
                    _toolTipHolder = null;
                }
                XView hostControl = HostControl as XView;
                if (hostControl != null && hostControl.ShowToolTips)
                {
                    hostControl.EffectiveTooltip.SetToolTipInt(TextBox, ToolTip);
                    _toolTipHolder = hostControl;
                }
            }
            UpdateSuggestMode();
        }

        /// <summary>
        /// After a mouse-initiated focus, both the press and the release select all, and the
        /// release clears JustFocused, so the text stays fully selected through the first click
        /// only.
        /// </summary>
        void TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && JustFocused)
                _textBoxElement.SelectAll();
        }

        void TextBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && JustFocused)
            {
                JustFocused = false;
                _textBoxElement.SelectAll();
            }
        }

        #endregion

        #region Suggestion mode

        private RibbonComboBox RibbonComboBox
        {
            get { return (RibbonComboBox)RibbonItem; }
        }

        /// <summary>
        /// Suggest is active only when enabled (mode Suggest), not paused (list closed) and the
        /// TextBox has a parent; the TextBox autocomplete properties change only when this combined
        /// state flips.
        /// </summary>
        void UpdateSuggestMode()
        {
            TextBox tbox = _textBoxElement.TextBox;
            bool suggestActive = SuggestEnabled && !SuggestPaused && tbox.Parent != null;
            if (suggestActive != SuggestActive)
            {
                if (suggestActive)
                {
                    SuggestActive = true;
                    tbox.AutoCompleteCustomSource = _acsc;
                    tbox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    tbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
                }
                else
                {
                    SuggestActive = false;
                    tbox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                    tbox.AutoCompleteSource = AutoCompleteSource.None;
                    tbox.AutoCompleteCustomSource = null;
                }
            }
        }

        /// <summary>
        /// Paused by OnDroppedDown while the list is open and resumed by OnCloseUp.
        /// </summary>
        void PauseSuggestMode()
        {
            if (!SuggestPaused)
            {
                SuggestPaused = true;
                UpdateSuggestMode();
            }
        }

        void ResumeSuggestMode()
        {
            if (SuggestPaused)
            {
                SuggestPaused = false;
                UpdateSuggestMode();
            }
        }

        void EnableSuggestMode()
        {
            if (!SuggestEnabled && _autoCompleteMode == ComboBoxAutoCompleteMode.Suggest)
            {
                SuggestEnabled = true;
                UpdateSuggestMode();
            }
        }

        void DisableSuggestMode()
        {
            if (SuggestEnabled)
            {
                SuggestEnabled = false;
                UpdateSuggestMode();
            }
        }

        #endregion

        #region Setup

        /// <summary>
        /// Switches between the TextBox and the static text element and drops the typed prefix,
        /// which belongs only to the non-editable mode.
        /// </summary>
        private void SetEditable(bool value)
        {
            if (Editable != value)
            {
                Editable = value;
                _textBoxElement.Visible = value;
                _textElement.Visible = !value;
                ClearTypedKeys();
            }
        }

        internal override Rectangle GetLabelRect(XView xView)
        {
            if ( !_labelElement.Visible ) return Rectangle.Empty;
            return xView.GetBounds(_labelElement);
        }

        /// <summary>
        /// Empty for a non-editable combo, which has no editing area.
        /// </summary>
        internal override Rectangle GetTextRect(XView xView)
        {
            if (!Editable) return Rectangle.Empty;
            return xView.GetBounds(_textBoxElement);
        }

        /// <summary>
        /// Font combo boxes return no drop-down spot; every other combo uses the arrow element.
        /// </summary>
        internal override Element GetDropDownSpot()
        {
            if (!(RibbonItem is RibbonFontComboBox))
                return _arrowElement;
            return null;
        }

        #endregion

        /// <summary>
        /// ItemsRefreshed is cleared when Visible differs from bit 0x2 of the old flags, so the
        /// next access rebuilds the list. When IsHot differs from bit 0x200, OnHotChanged runs and
        /// a menu item's image cell follows the hot state.
        /// </summary>
        protected override void OnStateChanged(Element.ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);

            // Invalidate items to refresh availability
            if (Visible ^ (((int)oldFlags & 0x2) == 0x2))
                ItemsRefreshed = false;

            // OnHotChanged if hot state changed
            if (IsHot ^ (((int)oldFlags & 0x200) == 0x200))
            {
                OnHotChanged();
                if (IsMenuItem)
                    _imageCell.IsHot = IsHot;
            }
        }

        internal override void DoClick()
        {
            HandleMouseDown();
        }

        /// <summary>
        /// Only a click on one of the value items selects it and commits; clicks on other pane
        /// elements are ignored here.
        /// </summary>
        internal override void OnPostChanges(Element clickedElement)
        {
            XRibbonButton item = clickedElement as XRibbonButton;
            if (item != null && _valueItems.IndexOf(item) >= 0)
                SetSelectedItem(item, true);
        }

        /// <summary>
        /// Restores _previousText only when an edit is pending and the text differs, raising
        /// TextChanged and re-deriving the selection. TextUpdated is then set so UpdateText does
        /// not overwrite the restored text with the selected item's text, and ChangeCanceled is
        /// raised.
        /// </summary>
        internal override void OnCancelChanges()
        {
            if (TextChanged)
            {
                if (TextBox.Text != _previousText)
                {
                    SetTextInternally(_previousText);
                    RibbonComboBox.RaiseTextChanged();
                    UpdateSelectedItem(true);
                }
                TextChanged = false;
                TextUpdated = true; // Will not update text in UpdateText
                RibbonComboBox.RaiseChangeCanceled();
            }
            Deselect(TextBox);
            ClearTypedKeys();
        }

        /// <summary>
        /// Items are refreshed before the list opens. A mouse-opened list on a combo that is not
        /// read-only selects all text; a keyboard-opened one, flagged by
        /// ToggleDropDownFromKeyboard, keeps the caret.
        /// </summary>
        internal override void OnDroppingDown()
        {
            base.OnDroppingDown();
            EnsureItemsRefreshed(false);
            if (!FromKeyboard && !ReadOnly)
            {
                _textBoxElement.SelectAll();
            }
        }

        internal override void OnDroppedDown()
        {
            base.OnDroppedDown();
            PauseSuggestMode();
            if (!Editable)
                UpdateBackground(true);
        }

        internal override void OnCloseUp()
        {
            base.OnCloseUp();
            ResumeSuggestMode();
            UpdateBackground(true);
        }

        /// <summary>
        /// Only an editable combo offers its TextBox for focus; otherwise null is returned.
        /// </summary>
        internal override Control GetFocusableControl()
        {
            if (Editable)
                return TextBox;
            return null;
        }

        /// <summary>
        /// TextUpdated stops repeated rewrites: once set, the text is left alone until a caller
        /// clears it. With a selected item the text becomes that item's text, and with none it is
        /// cleared only when forced. Afterwards, all text is selected if not committing; otherwise
        /// the change is committed and the selection removed.
        /// </summary>
        private void UpdateText(bool commitChanges, bool forced)
        {
            if (!TextUpdated)
            {
                TextUpdated = true;
                if (_selectedItem != null)
                {
                    string newText = _selectedItem.Text;
                    if (Text != newText)
                    {
                        TextChanged = true;
                        SetTextInternally(newText);
                        RibbonComboBox.RaiseTextChanged();
                    }
                }
                else if (forced && TextBox.Text != String.Empty)
                {
                    TextChanged = true;
                    SetTextInternally(String.Empty);
                    RibbonComboBox.RaiseTextChanged();
                }
            }
            if (!commitChanges)
            {
                _textBoxElement.SelectAll();
            }
            else
            {
                OnCommitChanges(false);
                Deselect(TextBox);
            }
        }

        /// <summary>
        /// Unless stayOpen, the list is closed and a pending edit becomes the new committed text,
        /// raising ChangeCommitted once. The typed prefix is dropped in both cases.
        /// </summary>
        private void OnCommitChanges(bool stayOpen)
        {
            if (!stayOpen)
            {
                IsDroppedDown = false;
                if (TextChanged)
                {
                    TextChanged = false;
                    _previousText = Text;
                    RibbonComboBox.RaiseChangeCommitted();
                }
            }
            ClearTypedKeys();
        }

        private bool AutoSearch()
        {
            string text = TextBox.Text;
            // Searches from the selected item first, then from the start, so the current match is
            // kept while it still fits.
            XRibbonButton btn = FindItem(text, true);
            if (btn == null)
                btn = FindItem(text, false);

            if (btn != null)
            {
                int len = text.Length;
                SetSelectedItem(btn, false);
                // Example: typing "ar" with an item "Arial" selects it, sets the text to "Arial"
                // and selects 3 characters from position 2. That leaves "ial" highlighted so the
                // next keystroke replaces it.
                TextBox.Select(len, Text.Length - len);
                return true;
            }
            return false;
        }

        /// <summary>
        /// FromKeyboard is true only during the opening assignment, so OnDroppingDown can tell
        /// keyboard opening from mouse opening; closing also returns selection to the owner menu
        /// item.
        /// </summary>
        private void ToggleDropDownFromKeyboard()
        {
            if (!IsDroppedDown)
            {
                FromKeyboard = true;
                IsDroppedDown = true;
                FromKeyboard = false;
            }
            else
            {
                IsDroppedDown = false;
                SelectOwnerMenuItem();
            }
        }

        /// <summary>
        /// AutoSearching is set around SetSelectedItem so it keeps the newly stored prefix instead
        /// of clearing it; with no match, the prefix and selection stay as they were.
        /// </summary>
        private void AutoSearchNonEditable(string text)
        {
            XRibbonButton btn = FindItem(text, false);
            if (btn != null)
            {
                _typedKeys = text;
                AutoSearching = true;
                SetSelectedItem(btn, false);
                AutoSearching = false;
                _pane.ForbidMouseEnterTime = DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// The field and the shared highlighted index are set even while the list is closed; only
        /// an open list scrolls the item into view and draws it highlighted.
        /// </summary>
        private void DoHighlightItem(XRibbonButton item, bool scrollFurther)
        {
            _highlightedItem = item;

            // Update highlighted index
            int highlightedIndex = -1;
            if (item != null)
            {
                highlightedIndex = _pane.Items.IndexOf(item);
            }
            RibbonComboBox.SharedComboBox.UpdateHighlightedIndex(highlightedIndex, this);

            if (item != null && IsDroppedDown)
            {
                Rectangle scrollRect = item.GetBounds(_pane.ScrollablePanel);
                // With scrollFurther, the nearest visible element before the item is checked, and
                // a label there joins the scroll rectangle. Example: in [label "Recent", A, B],
                // highlighting A also brings "Recent" into view.
                if (scrollFurther)
                {
                    while (highlightedIndex > 0)
                    {
                        highlightedIndex--;
                        Element el = _pane.Items[highlightedIndex];
                        if (el.Visible)
                        {
                            if (el is XRibbonLabel)
                                scrollRect = Rectangle.Union(scrollRect, el.GetBounds(_pane.ScrollablePanel));
                            break;
                        }
                    }
                }
                _pane.ScrollablePanel.ScrollIntoView(scrollRect);
                _highlightedItem.SetHighlighted(true);
            }
        }

        /// <summary>
        /// Rebuilds the children so the image sits inside a new image cell placed before the label
        /// and outer panel. IsMenuItem stops ApplyStyleSet and ApplyTheme from rebuilding again.
        /// </summary>
        private void SetupMenuItemMode()
        {
            _imageCell = new RowPanel();
            Children.Clear();
            Children.Add(_imageCell);
            Children.Add(_labelElement);
            Children.Add(_comboOuterPanel);
            _imageCell.Children.Add(_imageElement);
            IsMenuItem = true;
        }

        /// <summary>
        /// Gives focus back to the host control and asks the hosting popup, if it is a menu,
        /// application menu or gallery popup, to select this item. Any other host only receives
        /// focus, and nothing happens when the combo is not a menu item.
        /// </summary>
        private void SelectOwnerMenuItem()
        {
            if (IsMenuItem)
            {
                HostControl.Focus();
                if ( HostDropDownForm is MenuPopupForm)
                    ((MenuPopupForm)HostDropDownForm).UpdateSelectedItem(this);
                else if (HostDropDownForm is AppMenuPopupForm)
                    ((AppMenuPopupForm)HostDropDownForm).UpdateSelectedItem(this);
                else if (HostDropDownForm is GalleryPopupForm)
                    ((GalleryPopupForm)HostDropDownForm).UpdateSelectedItem(this);
            }
        }
    }

    #endregion
}
