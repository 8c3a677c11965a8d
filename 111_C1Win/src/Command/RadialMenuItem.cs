using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Command.Localization;
using C1.Win.Command.RadialMenu;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
    /// <summary>
    /// Creates a radial menu item, possibly with a submenu.
    /// </summary>
    [C1Description("RadialMenuItem", "Creates a radial menu item, possibly with a submenu.")]
    [DefaultEvent("Click")]
    public class RadialMenuItem : RadialMenuItemBase
    {
        /// <summary>
        /// Stored as given; nothing in this class reads it.
        /// </summary>
        private object _userData;
        /// <summary>
        /// Backing delegate for Click. CanHandleClick tests it for null, so an item with no
        /// handlers is not clickable.
        /// </summary>
        private EventHandler _clickEvent;

        #region Ctor

        /// <summary>
        /// Initializes a new instance of a <see cref="RadialMenuItem"/>.
        /// </summary>
        public RadialMenuItem()
        {
            // The auto-property override starts as false, unlike the base getter, so it is set
            // here to match ResetEnabled and ShouldSerializeEnabled.
            Enabled = true;
        }

        #endregion

        #region Behavioral Properties

        /// <summary>
        /// Gets the collection of items contained in this menu item.
        /// </summary>
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RadialMenuItem.Items", "The collection of items contained in this menu item.")]
        public RadialMenuItemCollection Items
        {
            get { return _items; }
            set
            {
                // Null is refused because ItemsCount and GetItem dereference _items without a
                // check.
                if (value == null)
                    throw new ArgumentNullException("Items cannot be null.");

                // Listeners subscribed to the previous collection's CollectionChanged stay on that
                // instance.
                _items = value;
            }
        }

        /// <summary>
        /// Occurs when this menu item is clicked.
        /// </summary>
        [C1Description("RadialMenuItem.Click", "Occurs when this menu item is clicked.")]
        public event EventHandler Click
        {
            add { _clickEvent += value; }
            remove { _clickEvent -= value; }
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected void OnClick(EventArgs e)
        {
            // No-op when no handler is attached.
            if (_clickEvent != null)
                _clickEvent(this, e);
        }

        /// <summary>
        /// Gets the parent of this menu item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.Parent", "The parent of this menu item.")]
        public object Parent 
        {
            // Typed as object; returns whatever IMenuProvider was assigned as parent, or null.
            get { return ParentMenu; } 
        }

        #endregion

        #region Public Properties

        string _name = string.Empty;
        /// <summary>
        /// Gets or sets the name of this menu item.
        /// </summary>
        public override string Name
        {
            get
            {
                // While sited, the site's name wins and overwrites the cached value, keeping the
                // two in step.
                if (Site != null)
                    _name = Site.Name;
                // Never returns null; a null site name is normalized to empty.
                if (_name == null)
                    _name = string.Empty;
                return _name;
            }
            set
            {
                // Assigning the current value again does nothing. Otherwise null becomes empty and
                // spaces become underscores, so "File Open" is stored as "File_Open".
                if (_name != value)
                {
                    // Null must become empty first because Replace is called on the result.
                    _name = value ?? string.Empty;
                    // cannot have spaces in item name - control names don't allow spaces
                    _name = _name.Replace(" ", "_");
                    // Pushes the cleaned name to the site so that both report the same name.
                    if(Site != null)
                    {
                        Site.Name = _name;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Name"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeName()
        {
            // Empty is the default, so only a non-empty name is persisted.
            return !string.IsNullOrEmpty(Name);
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuItemBase.Name"/> property to its default value.
        /// </summary>
        protected override void ResetName()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// Gets or sets the text associated with the menu item.
        /// </summary>
        public override string Text  { get; set; }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Text"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeText()
        {
            // Null and empty text both count as the default.
            return !string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// Resets the <see cref="Text"/> property to its default value.
        /// </summary>
        protected override void ResetText()
        {
            Text = null;
        }

        /// <summary>
        /// Gets or sets the tooltip associated with the menu item.
        /// </summary>
        public override string ToolTip { get; set; }

        /// <summary>
        /// Returns a value indicating whether the <see cref="ToolTip"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeToolTip()
        {
            return !string.IsNullOrEmpty(ToolTip);
        }

        /// <summary>
        /// Resets the <see cref="ToolTip"/> property to its default value.
        /// </summary>
        protected override void ResetToolTip()
        {
            ToolTip = null;
        }

        /// <summary>
        /// Gets or sets the image associated with the menu item.
        /// </summary>
        public override Image Image { get; set; }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Image"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeImage()
        {
            return Image != null;
        }

        /// <summary>
        /// Resets the <see cref="Image"/> property to its default value.
        /// </summary>
        protected override void ResetImage()
        {
            Image = null;
        }

        /// <summary>
        /// Gets or sets whether the menu item is checked.
        /// </summary>
        public override bool Checked { get; set; }

        /// <summary>
        /// Returns a value indicating whether the <see cref="RadialMenuItemBase.Checked"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeChecked()
        {
            return Checked;
        }

        /// <summary>
        /// Resets the <see cref="RadialMenuItemBase.Checked"/> property to its default value.
        /// </summary>
        protected override void ResetChecked()
        {
            Checked = false;
        }

        /// <summary>
        /// Gets or sets whether the menu item is enabled.
        /// </summary>
        public override bool Enabled { get; set; }

        /// <summary>
        /// Returns a value indicating whether the <see cref="Enabled"/> property value 
        /// has changed and should be persisted at design-time.
        /// </summary>
        protected override bool ShouldSerializeEnabled()
        {
            // The default is true, so only false is persisted.
            return !Enabled;
        }

        /// <summary>
        /// Resets the <see cref="Enabled"/> property to its default value.
        /// </summary>
        protected override void ResetEnabled()
        {
            Enabled = true;
        }

        Color _backColor = Color.Empty;
        /// <summary>
        /// Gets or sets the background color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Description("RadialMenuItem.BackColor", "The background color of this menu item.")]
        [C1Category("Appearance")]
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        Color _highlightColor = Color.Empty;
        /// <summary>
        /// Gets or sets the highlight color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Description("RadialMenuItem.HighlightColor", "The highlight color of this menu item.")]
        [C1Category("Appearance")]
        public Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; }
        }

        Color _checkColor = Color.Empty;
        /// <summary>
        /// Gets or sets the check mark color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Description("RadialMenuItem.CheckColor", "The check mark color of this menu item.")]
        [C1Category("Appearance")]
        public Color CheckColor
        {
            get { return _checkColor; }
            set { _checkColor = value; }
        }

        Color _borderColor = Color.Empty;
        /// <summary>
        /// Gets or sets the non-expandable border color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Description("RadialMenuItem.BorderColor", "The non-expandable border color of this menu item.")]
        [C1Category("Appearance")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        Color _hotExpandableBorderColor = Color.Empty;
        /// <summary>
        /// Gets or sets the hot expandable border color of this menu item.
        /// </summary>
        [DefaultValue(typeof(Color), "")]
        [C1Description("RadialMenuItem.HotExpandableBorderColor", "The hot expandable border color of this menu item.")]
        [C1Category("Appearance")]
        public Color HotExpandableBorderColor
        {
            get { return _hotExpandableBorderColor; }
            set { _hotExpandableBorderColor = value; }
        }

        /// <summary>
        /// Gets or sets a arbitrary object that can be associated with this menu item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RadialMenuItem.UserData", "Arbitrary object that can be associated with this menu item.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        #endregion

        #region Internal

        private RadialMenuItemCollection _items = new RadialMenuItemCollection();
        /// <summary>
        /// Children come from this item's own collection; a non-zero count means the item has a
        /// submenu.
        /// </summary>
        internal override int ItemsCount
        {
            get { return _items.Count; }
        }

        internal override IMenuProvider GetItem(int index)
        {
            // The collection indexer throws ArgumentOutOfRangeException for an index at or past
            // Count.
            return _items[index];
        }

        internal override bool CanHandleClick
        {
            get
            {
                // Clickable only while at least one Click handler is attached.
                return _clickEvent != null;
            }
        }

        internal override void HandleClick()
        {
            OnClick(EventArgs.Empty);
        }

        internal override XItemStyle MergeStyle(XItemStyle menuItemStyle)
        {
            // With no custom colors, the menu's style object is returned as-is, and no brushes are
            // created.
            if (BackColor.IsEmpty && BorderColor.IsEmpty && HotExpandableBorderColor.IsEmpty && 
                HighlightColor.IsEmpty && CheckColor.IsEmpty)
                return base.MergeStyle(menuItemStyle);

            // An empty color yields null instead of a brush.
            Func<Color, Brush> forSolidBrush = c => { return c.IsEmpty ? null : new SolidBrush(c); };
            Func<Color, ThemeBrushHelper> forThemeBrush = c => 
                { 
                    return c.IsEmpty ? null : 
                        new ThemeBrushHelper()
                        {
                            ThemeBrush = new ThemeSolidBrush() { Color = c }
                        }; 
                };
            // Starts from a style built from the menu's style, then assigns every slot from this
            // item's colors.
            XItemStyle mis = XItemStyle.MakeItemStyle(menuItemStyle);
            mis.TbhBackground = forThemeBrush(BackColor);
            mis.TbhBorder = forThemeBrush(BorderColor);
            // BorderColor feeds both the plain and the expandable border; only the hot expandable
            // border has its own color.
            mis.TbhExpandableBorder = forThemeBrush(BorderColor);
            mis.TbhHotExpandableBorder = forThemeBrush(HotExpandableBorderColor);
            // Highlight and check mark take plain solid brushes, while background and borders use
            // theme brush wrappers.
            mis.Highlight = forSolidBrush(HighlightColor);
            mis.CheckMarkBrush = forSolidBrush(CheckColor);
            return mis;
        }
        #endregion
    }
}
