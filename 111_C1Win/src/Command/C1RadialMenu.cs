/*
 * Wraps a circular popup menu as a designer component. It keeps appearance and behavior settings
 * plus an item collection, and creates a RadialMenuWindow only when ShowMenu is called. While a
 * window exists, each setting change is forwarded to it and usually followed by Redraw, and
 * changes to the item collection also redraw it; with no window the values are only stored, and
 * the next ShowMenu copies them in. Item clicks come back through IRootMenu.HandleItemClick and
 * are raised as ItemClick, and the window's Closed event is raised as MenuClosed. ThemeChanged
 * reads a theme through a proxy, updates geometry while keeping values the user changed since the
 * last theme pass, and builds a fresh XStyle that is pushed to any open window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.RadialMenu;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    /// <summary>
    /// Represents radial menu's event handler for the ItemClick event.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void RadialMenuItemClickEventHandler(object sender, RadialMenuItemClickEventArgs e);

    /// <summary>
    /// Creates menu with a circular appearance.
    /// </summary>
    [ToolboxItem(false)]
    [C1Description("C1RadialMenu", "Creates menu with a circular appearance.")]
    [DefaultEvent("ItemClick")]
    public class C1RadialMenu : Component, INotifyPropertyChanged, IRootMenu, C1.Win.Themes.Shared.IC1ThemeControl 
    {
        /// <summary>
        /// Null whenever the menu is not shown: ShowMenu creates it and HideMenu clears it. Every
        /// setter checks it before forwarding a change, so the stored fields are what the next
        /// window starts from.
        /// </summary>
        private RadialMenuWindow _window;
        /// <summary>
        /// Backing delegates for the three public events, kept as fields so the add and remove
        /// accessors and the On... raisers share them.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        private EventHandler _menuClosed;
        private RadialMenuItemClickEventHandler _itemClick;
        /// <summary>
        /// Gives other code in the assembly the live window, which is null while the menu is not
        /// shown.
        /// </summary>
        internal RadialMenuWindow Window { get { return _window; } }
        /// <summary>
        /// Created with the component so Items is never null on a new instance; the constructor
        /// subscribes to this instance's CollectionChanged.
        /// </summary>
        private RadialMenuItemCollection _items = new RadialMenuItemCollection();
        /// <summary>
        /// The default constants also feed the DefaultValue attributes, so the designer writes a
        /// property to code only when it differs from its default.
        /// </summary>
        private const int c_DefRadius = 160;
        private int _radius = c_DefRadius;
        private const int c_DefButtonRadius = 28;
        private int _buttonRadius = c_DefButtonRadius;
        /// <summary>
        /// The value -1 means no theme pass has recorded a button radius yet. After each
        /// ThemeChanged pass it holds the radius that pass left, which lets the next pass tell a
        /// user edit from a themed value.
        /// </summary>
        private int _themedButtonRadius = -1;
        private const int c_DefInnerRadius = 70;
        private int _innerRadius = c_DefInnerRadius;
        /// <summary>
        /// Same -1 marker and role as the button radius record, for the inner radius.
        /// </summary>
        private int _themedInnerRadius = -1;
        private const int c_DefBorderWidth = 24;
        private int _borderWidth = c_DefBorderWidth;
        /// <summary>
        /// Same -1 marker and role, for the outer border width.
        /// </summary>
        private int _themedBorderWidth = -1;
        private const TooltipPosition c_DefTooltipPosition = TooltipPosition.Left;
        private TooltipPosition _tooltipPosition = c_DefTooltipPosition;
        private bool _useAnimation = true;
        private System.Drawing.Image _image;
        /// <summary>
        /// Hand is the default, but it is not a compile-time constant, so ShouldSerializeCursor and
        /// ResetCursor take the place of a DefaultValue attribute for this property.
        /// </summary>
        private Cursor _cursor = Cursors.Hand;
        private bool _autoHide = true;
        private bool _enabled = true;
        /// <summary>
        /// Null until a theme pass assigns one. ShowMenu copies it to a new window only when it is
        /// non-null.
        /// </summary>
        private XStyle _xStyle;

        /// <summary>
        /// Constructor for the <see cref="C1RadialMenu"/> component.
        /// </summary>
        public C1RadialMenu()
        {
            // check trial and licensing
            ProviderInfo.Validate(typeof(C1RadialMenu), this);

            // Any change to the collection redraws an open window. Dispose detaches this handler
            // again.
            _items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_items_CollectionChanged);
        }

        /// <summary>
        /// Occurs when a public property on the C1RadialMenu has changed.
        /// </summary>
        [C1Description("C1RadialMenu.PropertyChanged", "Occurs when a public property on the C1RadialMenu has changed.")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Each setter calls this after storing the new field value, so handlers that read the
        /// property see the new value.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Occurs when the menu is closed.
        /// </summary>
        [C1Description("C1RadialMenu.MenuClosed", "Occurs when the menu is closed.")]
        public event EventHandler MenuClosed
        {
            add { _menuClosed += value; }
            remove { _menuClosed -= value; }
        }

        /// <summary>
        /// Returns true only when at least one handler was attached and called.
        /// </summary>
        private bool OnMenuClosed(EventArgs e)
        {
            if (_menuClosed != null)
            {
                _menuClosed(this, e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Occurs when a menu item is clicked.
        /// </summary>
        [C1Description("C1RadialMenu.ItemClick", "Occurs when a menu item is clicked.")]
        public event RadialMenuItemClickEventHandler ItemClick
        {
            add { _itemClick += value; }
            remove { _itemClick -= value; }
        }

        /// <summary>
        /// Receives the user object taken from the menu provider, not the provider itself. Handlers
        /// get it wrapped in RadialMenuItemClickEventArgs.
        /// </summary>
        private void OnItemClick(object item)
        {
            if (_itemClick != null)
                _itemClick.Invoke(this, new RadialMenuItemClickEventArgs(item));
        }

        private void _items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only an open window needs repainting. With no window, the changed items are drawn
            // when ShowMenu next builds one.
            if (_window != null)
            {
                _window.Redraw(null);
            }
        }

        /// <summary>
        /// Specifies the menu radius in the expanded state.
        /// </summary>
        [DefaultValue(c_DefRadius)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.Radius", "Specifies the menu radius in the expanded state.")]
        public int Radius
        {
            get { return _radius; }
            set
            {
                // An equal value returns early, so there is no redraw and no PropertyChanged.
                if (value != _radius)
                {
                    // The range check runs only in design mode; at run time any value is stored
                    // and forwarded. Example: with ButtonRadius 28, setting Radius to 28 in the
                    // designer throws, while 29 is accepted.
                    if (DesignMode)
                    {
                        if (value <= 0 || value <= _buttonRadius)
                            throw new ArgumentOutOfRangeException("Radius", "C1RadialMenu: Radius must be greater than ButtonRadius.");
                    }

                    // The window is updated and redrawn before the field is stored, so the new
                    // size shows at once.
                    if (_window != null)
                    {
                        _window.Radius = value;
                        _window.Redraw(null);
                    }
                    _radius = value;
                    OnPropertyChanged("Radius");
                }
            }
        }

        /// <summary>
        /// Specifies the radius of the central button.
        /// </summary>
        [DefaultValue(c_DefButtonRadius)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.ButtonRadius", "Specifies the radius of the central button.")]
        public int ButtonRadius
        {
            get { return _buttonRadius; }
            set
            {
                if (value != _buttonRadius)
                {
                    // Design-mode check against the current Radius. With Radius 160, the accepted
                    // range is 1 to 159.
                    if (DesignMode)
                    {
                        if (value <= 0 || value >= _radius)
                            throw new ArgumentOutOfRangeException("ButtonRadius", "C1RadialMenu: ButtonRadius must be greater than 0 and less than Radius.");
                    }

                    if (_window != null)

                    {
                        // Same order as Radius: window value, then Redraw, then the field and
                        // PropertyChanged.
                        _window.ButtonRadius = value;
                        _window.Redraw(null);
                    }
                    _buttonRadius = value;
                    OnPropertyChanged("ButtonRadius");
                }
            }
        }

        /// <summary>
        /// Specifies the radius separating the area filled with items' background color on the outside from the inner area filled with radial menu's own background.
        /// </summary>
        [DefaultValue(c_DefInnerRadius)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.InnerRadius", "Specifies the radius separating the area filled with items' background color on the outside from the inner area filled with radial menu's own background.")]
        public int InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                // Unlike Radius and ButtonRadius, no range check is made here, even in design
                // mode.
                if (value != _innerRadius)
                {
                    if (_window != null)
                    {
                        _window.InnerRadius = value;
                        _window.Redraw(null);
                    }
                    _innerRadius = value;
                    OnPropertyChanged("InnerRadius");
                }
            }
        }

        /// <summary>
        /// Specifies the width of the radial menu's outer border.
        /// </summary>
        [DefaultValue(c_DefBorderWidth)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.BorderWidth", "Specifies the width of the radial menu's outer border.")]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                // Negative widths are clamped to zero before the comparison. Setting -5 while the
                // width is already 0 therefore changes nothing and raises no event.
                int new_bw = value < 0 ? 0 : value;
                if (new_bw != _borderWidth)
                {
                    if (_window != null)
                    {
                        _window.BorderWidth = new_bw;
                        _window.Redraw(null);
                    }
                    _borderWidth = new_bw;
                    OnPropertyChanged("BorderWidth");
                }
            }
        }

        /// <summary>
        /// Specifies the position of the tooltip relative to the radial menu.
        /// </summary>
        [DefaultValue(c_DefTooltipPosition)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.TooltipPosition", "Specifies the position of the tooltip relative to the radial menu.")]
        public TooltipPosition TooltipPosition
        {
            get { return _tooltipPosition; }
            set
            {
                if (value != _tooltipPosition)
                {
                    // An open window takes the new position and is redrawn right away.
                    if (_window != null)
                    {
                        _window.TooltipPosition = value;
                        _window.Redraw(null);
                    }
                    _tooltipPosition = value;
                    OnPropertyChanged("TooltipPosition");
                }
            }
        }

        /// <summary>
        /// Specifies whether the menu should use animation effects.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.UseAnimation", "Specifies whether the menu should use animation effects.")]
        public bool UseAnimation
        {
            get { return _useAnimation; }
            set
            {
                if (value != _useAnimation)
                {
                    // Forwarded to an open window without a Redraw, unlike the geometry settings.
                    if (_window != null)
                    {
                        _window.UseAnimation = value;
                    }
                    _useAnimation = value;
                    OnPropertyChanged("UseAnimation");
                }
            }
        }

        /// <summary>
        /// The collection of items contained in this menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Items", "The collection of items contained in this menu.")]
        public RadialMenuItemCollection Items
        {
            get { return _items; }
            set
            {
                // A null collection is rejected, so Items never returns null.
                if (value == null)
                    throw new ArgumentNullException("RadialMenuItems cannot be null.");
                // The new collection replaces the old one on this component; no redraw of an open
                // window is made here.
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// The image shown in the radial menu's center button.
        /// </summary>
        [DefaultValue(null)]
        [C1Category("Appearance")]
        [C1Description("C1RadialMenu.Image", "The image shown in the radial menu's center button.")]
        public System.Drawing.Image Image
        {
            get { return _image; }
            set
            {
                // Stored and announced without an equality check, so assigning the same image
                // still raises PropertyChanged. No open window is updated here.
                _image = value;
                OnPropertyChanged("Image");
            }
        }

        /// <summary>
        /// The cursor used by the radial menu.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Cursor", "The cursor used by the radial menu.")]
        public Cursor Cursor
        {
            get { return _cursor; }
            set
            {
                // Only stored and announced; ShowMenu copies it to the next window.
                if (value != _cursor)
                {
                    _cursor = value;
                    OnPropertyChanged("Cursor");
                }
            }
        }

        /// <summary>
        /// Determines whether this <see cref="P:C1.Win.Command.C1RadialMenu.Cursor" /> property should be serialized to code.
        /// </summary>
        protected bool ShouldSerializeCursor()
        {
            // Serialized only when it is not Hand, which matches the field's initial value.
            return Cursor != Cursors.Hand;
        }

        /// <summary>
        /// Resets the value of this <see cref="P:C1.Win.Command.C1RadialMenu.Cursor" /> property to its default value.
        /// </summary>
        protected void ResetCursor()
        {
            // Goes through the setter, so PropertyChanged is raised when the value was different.
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Indicates whether the radial menu should automatically hide on certain events.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.AutoHide", "Indicates whether the radial menu should automatically hide on certain events.")]
        public bool AutoHide
        {
            get { return _autoHide; }
            set
            {
                if (value != _autoHide)
                {
                    // An open window takes the new flag and is redrawn.
                    if (_window != null)
                    {
                        _window.AutoHide = value;
                        _window.Redraw(null);
                    }
                    _autoHide = value;
                    OnPropertyChanged("AutoHide");
                }
            }
        }

        /// <summary>
        /// Indicates whether the radial menu is enabled.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Enabled", "Indicates whether the radial menu is enabled.")]
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // Only stored and announced; this class does not forward the flag to an open
                // window.
                if (value != _enabled)
                {
                    _enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// Indicates whether the radial menu is currently visible.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Visible", "Indicates whether the radial menu is currently visible.")]
        public bool Visible 
        { 
            get 
            { 
                // True from ShowMenu until HideMenu, since those are the methods in this class
                // that set and clear the window.
                return _window != null; 
            } 
        }

        /// <summary>
        /// Indicates whether the radial menu is currently expanded.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.Expanded", "Indicates whether the radial menu is currently expanded.")]
        public bool Expanded
        {
            get
            {
                // False whenever there is no window; otherwise the window's own expanded state is
                // reported.
                return _window != null && _window.Expanded;
            }
        }

        /// <summary>
        /// Specifies the screen coordinates of the menu's center.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("C1RadialMenu.CenterOnScreen", "Specifies the screen coordinates of the menu's center.")]
        public System.Drawing.Point CenterOnScreen
        {
            get
            {
                // With no window, the center reads as Point.Empty (0,0). That is also a valid
                // screen point, so use Visible to tell the two cases apart.
                if (_window == null) return Point.Empty;
                return _window.CenterOnScreen;
            }
            set
            {
                // Setting the center requires a shown menu; otherwise an ArgumentNullException is
                // thrown.
                if (_window == null) throw new ArgumentNullException("Cannot set menu position when it is not shown.");
                // Only a real move updates the window and raises PropertyChanged.
                if (value != _window.CenterOnScreen)
                {
                    _window.CenterOnScreen = value;
                    OnPropertyChanged("CenterOnScreen");
                }
            }
        }

        /// <summary>
        /// Shows the radial menu.
        /// </summary>
        /// <param name="form">Form to receive clicks outside the radial menu (disregarding the auto hide feature).</param>
        /// <param name="pt">Screen coordinates of the menu's center.</param>
        /// <param name="expand">Indicates whether the menu should be shown expanded immediately (without triggering the expansion event).</param>
        public void ShowMenu(Form form, System.Drawing.Point pt, bool expand = false)
        {
            // Showing while a menu is already up replaces it. The handler is detached first, so a
            // Closed event raised by the old window's Shutdown does not reach MenuClosed.
            if (_window != null)
            {
                _window.Closed -= MenuClosedHandler;
                _window.Shutdown();
                _window = null;
            }

            // The proxy wraps this component as the window's root menu. The window gets the form
            // that receives outside clicks, AutoHide, the center point and Radius at construction.
            var root = new RootMenuProxy(this);
            _window = new RadialMenuWindow(this, root, form, AutoHide, pt, Radius);
            // The remaining settings are copied after construction. Later changes to them reach
            // the window through the property setters.
            _window.ButtonRadius = ButtonRadius;
            _window.BorderWidth = BorderWidth;
            _window.InnerRadius = InnerRadius;
            // Skipped while no theme has set a style, which leaves the window's own default style
            // in place.
            if (XStyle != null) _window.XStyle = XStyle;
            // Closing the window raises MenuClosed on this component through this subscription.
            _window.Closed += MenuClosedHandler;
            _window.TooltipPosition = this.TooltipPosition;
            _window.UseAnimation = UseAnimation;
            _window.Cursor = Cursor;
            // Expanding takes the place of the initial Redraw call; otherwise the collapsed menu
            // is drawn with Redraw.
            if (expand)
            {
                _window.Expanded = true;
            }
            else
            {
                _window.Redraw(null);
            }
        }

        /// <summary>
        /// Hides (closes) the radial menu.
        /// </summary>
        public void HideMenu()
        {
            // Calling this while no menu is shown does nothing.
            if (_window != null)
            {
                // Shutdown runs while the handler is still attached. So, unlike in ShowMenu, a
                // Closed event raised during it reaches MenuClosed.
                _window.Shutdown();
                _window.Closed -= MenuClosedHandler;
                _window = null;
            }
        }

        /// <summary>
        /// Moves the visible menu.
        /// </summary>
        /// <param name="dx">Displacement in the screen x coordinate.</param>
        /// <param name="dy">Displacement in the screen y coordinate.</param>
        public void Move(int dx, int dy)
        {
            if (_window != null)
            {
                // The displacement is relative, and nothing happens without a window. Example:
                // Move(10, -5) shifts the center 10 pixels right and 5 pixels up on screen.
                _window.Move(dx, dy);
            }
        }

        /// <summary>
        /// Explicit interface member called with the provider object. It forwards the provider's
        /// UserItem, so ItemClick handlers see that object rather than the provider.
        /// </summary>
        void IRootMenu.HandleItemClick(IMenuProvider item)
        {
            OnItemClick(item.UserItem);
        }

        /// <summary>
        /// The window's sender and arguments are dropped: MenuClosed always receives this component
        /// and EventArgs.Empty.
        /// </summary>
        private void MenuClosedHandler(object sender, EventArgs e)
        {
            OnMenuClosed(EventArgs.Empty);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Component and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Removes the subscription made in the constructor, so the collection holds no
            // delegate back to this component.
            if (disposing && _items != null)
                _items.CollectionChanged -= _items_CollectionChanged;
            base.Dispose(disposing);
        }

        #region IC1ThemeControl implementation

        /// <summary>
        /// A null theme restores a default XStyle, while ButtonRadius, InnerRadius, BorderWidth and
        /// TooltipPosition keep their current values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            if (newTheme == null)
            {
                this.XStyle = new XStyle();
                return;
            }
            // The proxy answers HasValue and typed getters by path. Each helper below falls back
            // to the given default when the path is missing.
            var tp = new C1.Win.Themes.Shared.C1ThemeProxy(newTheme);
            // Builds a new SolidBrush from the theme color whenever the path exists; otherwise the
            // default brush is returned as is.
            Func<string, Brush, Brush> ThemeBrushHelper = (string propPath, Brush defaultBrush) => 
                { 
                    if (tp.HasValue(propPath)) 
                        return new SolidBrush(tp.GetColor(propPath)); 
                    return defaultBrush; 
                };
            Func<string, Font, Font> ThemeFontHelper = (string propPath, Font defaultFont) => 
                { 
                    return tp.HasValue(propPath) ? tp.GetFont(propPath) : defaultFont; 
                };
            // Example: on the first pass, ButtonRadius 28 with theme value 32 gives 32, which is
            // recorded. If the user then sets 40, the next pass sees 40 != 32 and keeps 40. If it
            // stayed at 32, a new theme's 36 is applied.
            Func<string, int, int, int> ThemeIntHelper = (string propPath, int currentValue, int oldThemedValue) =>
                {
                    if (tp.HasValue(propPath))
                    {
                        int themeValue = tp.GetInt(propPath);
                        // A geometry value the user changed after the last theme pass differs from
                        // the value that pass recorded, so the user's value is kept and the
                        // theme's value is ignored. The -1 starting marker means no theme pass has
                        // run yet, so the first theme pass applies the theme's value.
                        if (oldThemedValue != -1 && currentValue != oldThemedValue) return currentValue;
                        return themeValue;
                    }
                    return currentValue;
                };
            // The nullable helpers leave a missing path at the default, which may itself be null.
            Func<string, int?, int?> NullableThemeInt32Helper = (string propPath, int? defaultValue) => { return tp.HasValue(propPath) ? tp.GetInt(propPath) : defaultValue; };
            Func<string, System.Drawing.Color?, System.Drawing.Color?> NullableThemeColorHelper = (string propPath, System.Drawing.Color? defaultValue) => { return tp.HasValue(propPath) ? tp.GetColor(propPath) : defaultValue; };
            // The theme value is read as a double and narrowed to float.
            Func<string, float?, float?> NullableThemeFloatHelper = (string propPath, float? defaultValue) => { return tp.HasValue(propPath) ? (float)tp.GetDouble(propPath) : defaultValue; };
            // Built new on each pass, so style entries from a previous theme do not carry over
            // into this one.
            var xstyle = new XStyle();

            // assume defaults
            this.ButtonRadius = ThemeIntHelper("CalviNix\\C1RadialMenu\\Geometry\\ButtonRadius", this.ButtonRadius, _themedButtonRadius);
            // Records the value just applied, whether it came from the theme or was kept. The
            // setter call above has already redrawn an open window and raised PropertyChanged. In
            // design mode, it throws if the result is not below Radius.
            _themedButtonRadius = this.ButtonRadius;
            // Same keep-or-apply rule and recording step as ButtonRadius, here for InnerRadius.
            this.InnerRadius = ThemeIntHelper("CalviNix\\C1RadialMenu\\Geometry\\InnerRadius", this.InnerRadius, _themedInnerRadius);
            _themedInnerRadius = this.InnerRadius;
            // BorderWidth goes through its setter, so a negative themed width is clamped to 0
            // before it is recorded.
            this.BorderWidth = ThemeIntHelper("CalviNix\\C1RadialMenu\\Geometry\\BorderWidth", this.BorderWidth, _themedBorderWidth);
            _themedBorderWidth = this.BorderWidth;
            xstyle.Window.OuterPadding = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Geometry\\OuterPadding", xstyle.Window.OuterPadding);
            // A negative themed padding is clamped to 0. A null padding compares false here and
            // stays null.
            if (xstyle.Window.OuterPadding < 0) xstyle.Window.OuterPadding = 0;
            xstyle.Window.InnerPadding = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Geometry\\InnerPadding", xstyle.Window.InnerPadding);
            xstyle.Window.ButtonBorderWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Geometry\\ButtonBorderWidth", xstyle.Window.ButtonBorderWidth);
            xstyle.Window.StartAngle = NullableThemeFloatHelper("CalviNix\\C1RadialMenu\\Geometry\\StartAngle", xstyle.Window.StartAngle);
            xstyle.Window.BorderGapAngle = NullableThemeFloatHelper("CalviNix\\C1RadialMenu\\Geometry\\BorderGapAngle", xstyle.Window.BorderGapAngle);

            // buttons
            xstyle.Button.Collapsed.Normal.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Normal\\Background");
            // Each button state (Collapsed, Top and Nested, each as Normal, Hot, Pressed and
            // Disabled) takes a background, border and image by path. The style helper is given
            // the target property's name as a string.
            xstyle.Button.Collapsed.Normal.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Normal\\BorderColor");
            xstyle.Button.Collapsed.Normal.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Normal\\Image");
            xstyle.Button.Collapsed.Hot.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Hot\\Background");
            xstyle.Button.Collapsed.Hot.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Hot\\BorderColor");
            xstyle.Button.Collapsed.Hot.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Hot\\Image");
            xstyle.Button.Collapsed.Pressed.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Pressed\\Background");
            xstyle.Button.Collapsed.Pressed.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Pressed\\BorderColor");
            xstyle.Button.Collapsed.Pressed.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Pressed\\Image");
            xstyle.Button.Collapsed.Disabled.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Disabled\\Background");
            xstyle.Button.Collapsed.Disabled.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Disabled\\BorderColor");
            xstyle.Button.Collapsed.Disabled.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Collapsed\\Disabled\\Image");
            xstyle.Button.Top.Normal.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Normal\\Background");
            xstyle.Button.Top.Normal.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Normal\\BorderColor");
            xstyle.Button.Top.Normal.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Normal\\Image");
            xstyle.Button.Top.Hot.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Hot\\Background");
            xstyle.Button.Top.Hot.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Hot\\BorderColor");
            xstyle.Button.Top.Hot.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Hot\\Image");
            xstyle.Button.Top.Pressed.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Pressed\\Background");
            xstyle.Button.Top.Pressed.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Pressed\\BorderColor");
            xstyle.Button.Top.Pressed.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Pressed\\Image");
            xstyle.Button.Top.Disabled.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Disabled\\Background");
            xstyle.Button.Top.Disabled.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Disabled\\BorderColor");
            xstyle.Button.Top.Disabled.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Top\\Disabled\\Image");
            xstyle.Button.Nested.Normal.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Normal\\Background");
            xstyle.Button.Nested.Normal.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Normal\\BorderColor");
            xstyle.Button.Nested.Normal.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Normal\\Image");
            xstyle.Button.Nested.Hot.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Hot\\Background");
            xstyle.Button.Nested.Hot.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Hot\\BorderColor");
            xstyle.Button.Nested.Hot.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Hot\\Image");
            xstyle.Button.Nested.Pressed.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Pressed\\Background");
            xstyle.Button.Nested.Pressed.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Pressed\\BorderColor");
            xstyle.Button.Nested.Pressed.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Pressed\\Image");
            xstyle.Button.Nested.Disabled.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Disabled\\Background");
            xstyle.Button.Nested.Disabled.SetSolidBrushProp("Border", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Disabled\\BorderColor");
            xstyle.Button.Nested.Disabled.SetImageProp("Image", tp, "CalviNix\\C1RadialMenu\\Button\\Nested\\Disabled\\Image");

            // window
            xstyle.Window.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Window\\Background");
            // The window background and border are read the same way, as named properties on the
            // new style.
            xstyle.Window.SetThemeBrushHelperProp("TbhBorder", tp, "CalviNix\\C1RadialMenu\\Window\\Border");

            // tooltips
            var pos = tp.GetEnum<TooltipPosition>("CalviNix\\C1RadialMenu\\Tooltips\\TooltipPosition", TooltipPosition.Left);
            // A theme value of Left, or a missing one (which also reads as Left), leaves
            // TooltipPosition unchanged. So a position set by an earlier theme or by the user
            // survives a theme that says Left.
            if (pos != TooltipPosition.Left) this.TooltipPosition = pos;
            // Tooltip font, text and border colors, border width and padding go into the new
            // style, not onto this component.
            xstyle.Tooltip.Font = ThemeFontHelper("CalviNix\\C1RadialMenu\\Tooltips\\Font", xstyle.Tooltip.Font);
            xstyle.Tooltip.SetSolidBrushProp("TextBrush", tp, "CalviNix\\C1RadialMenu\\Tooltips\\TextColor");
            xstyle.Tooltip.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Tooltips\\Background");
            xstyle.Tooltip.BorderWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Tooltips\\BorderWidth", xstyle.Tooltip.BorderWidth);
            xstyle.Tooltip.BorderColor = NullableThemeColorHelper("CalviNix\\C1RadialMenu\\Tooltips\\BorderColor", xstyle.Tooltip.BorderColor);
            xstyle.Tooltip.PaddingHorizontal = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Tooltips\\PaddingHorizontal", xstyle.Tooltip.PaddingHorizontal);
            xstyle.Tooltip.PaddingVertical = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Tooltips\\PaddingVertical", xstyle.Tooltip.PaddingVertical);

            // items
            xstyle.Items.Normal.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Items\\Normal\\Background");
            // Item entries are filled per state. Normal has background, border, expandable border,
            // arrow, font, text, padding and check mark. Hot and Pressed add highlight and
            // hot-expandable entries. Disabled has no highlight.
            xstyle.Items.Normal.SetThemeBrushHelperProp("TbhBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Normal\\Border");
            xstyle.Items.Normal.SetThemeBrushHelperProp("TbhExpandableBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Normal\\ExpandableBorder");
            xstyle.Items.Normal.SubmenuArrowBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Normal\\SubmenuArrowColor", xstyle.Items.Normal.SubmenuArrowBrush);
            xstyle.Items.Normal.Font = ThemeFontHelper("CalviNix\\C1RadialMenu\\Items\\Normal\\Font", xstyle.Items.Normal.Font);
            xstyle.Items.Normal.TextBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Normal\\TextColor", xstyle.Items.Normal.TextBrush);
            xstyle.Items.Normal.TextImagePadding = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Normal\\TextImagePadding", xstyle.Items.Normal.TextImagePadding);
            xstyle.Items.Normal.CheckMarkBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Normal\\CheckMarkColor", xstyle.Items.Normal.CheckMarkBrush);
            xstyle.Items.Normal.CheckMarkWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Normal\\CheckMarkWidth", xstyle.Items.Normal.CheckMarkWidth);

            // The highlight brush and width exist only on the Hot and Pressed item styles.
            xstyle.Items.Hot.Highlight = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Hot\\HighlightColor", xstyle.Items.Hot.Highlight);
            xstyle.Items.Hot.HighlightWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Hot\\HighlightWidth", xstyle.Items.Hot.HighlightWidth);
            xstyle.Items.Hot.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\Background");
            xstyle.Items.Hot.SetThemeBrushHelperProp("TbhBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\Border");
            xstyle.Items.Hot.SetThemeBrushHelperProp("TbhExpandableBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\ExpandableBorder");
            xstyle.Items.Hot.SetThemeBrushHelperProp("TbhHotExpandableBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\HotExpandableBorder");
            xstyle.Items.Hot.SubmenuArrowBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Hot\\SubmenuArrowColor", xstyle.Items.Hot.SubmenuArrowBrush);
            xstyle.Items.Hot.HotSubmenuArrowBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Hot\\HotSubmenuArrowColor", xstyle.Items.Hot.HotSubmenuArrowBrush);
            xstyle.Items.Hot.Font = ThemeFontHelper("CalviNix\\C1RadialMenu\\Items\\Hot\\Font", xstyle.Items.Hot.Font);
            xstyle.Items.Hot.SetSolidBrushProp("TextBrush", tp, "CalviNix\\C1RadialMenu\\Items\\Hot\\TextColor");
            xstyle.Items.Hot.TextImagePadding = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Hot\\TextImagePadding", xstyle.Items.Hot.TextImagePadding);
            xstyle.Items.Hot.CheckMarkBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Hot\\CheckMarkColor", xstyle.Items.Hot.CheckMarkBrush);
            xstyle.Items.Hot.CheckMarkWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Hot\\CheckMarkWidth", xstyle.Items.Hot.CheckMarkWidth);

            xstyle.Items.Pressed.Highlight = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Pressed\\HighlightColor", xstyle.Items.Pressed.Highlight);
            xstyle.Items.Pressed.HighlightWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Pressed\\HighlightWidth", xstyle.Items.Pressed.HighlightWidth);
            xstyle.Items.Pressed.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\Background");
            xstyle.Items.Pressed.SetThemeBrushHelperProp("TbhBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\Border");
            xstyle.Items.Pressed.SetThemeBrushHelperProp("TbhExpandableBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\ExpandableBorder");
            xstyle.Items.Pressed.SetThemeBrushHelperProp("TbhHotExpandableBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Pressed\\HotExpandableBorder");
            xstyle.Items.Pressed.SubmenuArrowBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Pressed\\SubmenuArrowColor", xstyle.Items.Pressed.SubmenuArrowBrush);
            xstyle.Items.Pressed.HotSubmenuArrowBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Pressed\\HotSubmenuArrowColor", xstyle.Items.Pressed.HotSubmenuArrowBrush);
            xstyle.Items.Pressed.Font = ThemeFontHelper("CalviNix\\C1RadialMenu\\Items\\Pressed\\Font", xstyle.Items.Pressed.Font);
            xstyle.Items.Pressed.TextBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Pressed\\TextColor", xstyle.Items.Pressed.TextBrush);
            xstyle.Items.Pressed.TextImagePadding = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Pressed\\TextImagePadding", xstyle.Items.Pressed.TextImagePadding);
            xstyle.Items.Pressed.CheckMarkBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Pressed\\CheckMarkColor", xstyle.Items.Pressed.CheckMarkBrush);
            xstyle.Items.Pressed.CheckMarkWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Pressed\\CheckMarkWidth", xstyle.Items.Pressed.CheckMarkWidth);

            xstyle.Items.Disabled.SetThemeBrushHelperProp("TbhBackground", tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\Background");
            xstyle.Items.Disabled.SetThemeBrushHelperProp("TbhBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\Border");
            xstyle.Items.Disabled.SetThemeBrushHelperProp("TbhExpandableBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\ExpandableBorder");
            xstyle.Items.Disabled.SetThemeBrushHelperProp("TbhHotExpandableBorder", tp, "CalviNix\\C1RadialMenu\\Items\\Disabled\\HotExpandableBorder");
            xstyle.Items.Disabled.SubmenuArrowBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Disabled\\SubmenuArrowColor", xstyle.Items.Disabled.SubmenuArrowBrush);
            xstyle.Items.Disabled.HotSubmenuArrowBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Disabled\\HotSubmenuArrowColor", xstyle.Items.Disabled.HotSubmenuArrowBrush);
            xstyle.Items.Disabled.Font = ThemeFontHelper("CalviNix\\C1RadialMenu\\Items\\Disabled\\Font", xstyle.Items.Disabled.Font);
            xstyle.Items.Disabled.TextBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Disabled\\TextColor", xstyle.Items.Disabled.TextBrush);
            xstyle.Items.Disabled.TextImagePadding = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Disabled\\TextImagePadding", xstyle.Items.Disabled.TextImagePadding);
            xstyle.Items.Disabled.CheckMarkBrush = ThemeBrushHelper("CalviNix\\C1RadialMenu\\Items\\Disabled\\CheckMarkColor", xstyle.Items.Disabled.CheckMarkBrush);
            xstyle.Items.Disabled.CheckMarkWidth = NullableThemeInt32Helper("CalviNix\\C1RadialMenu\\Items\\Disabled\\CheckMarkWidth", xstyle.Items.Disabled.CheckMarkWidth);

            // Assigned last, after every path has been read, so an open window is redrawn once
            // with the complete style.
            this.XStyle = xstyle;
        }

        /// <summary>
        /// Private, so styling reaches the menu only through ThemeChanged. Setting it pushes the
        /// style to an open window and redraws it, and ShowMenu copies it to each new window.
        /// </summary>
        private XStyle XStyle
        {
            get { return _xStyle; }
            set
            {
                _xStyle = value;
                if (_window != null)
                {
                    _window.XStyle = _xStyle;
                    _window.Redraw(null);
                }
            }
        }

        #endregion
    }
}
