namespace C1.Win.Input.DbNavigator.Items
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using C1.Win.Input.DbNavigator.Events;
  using C1.Win.Input.DbNavigator.Localization;
  using C1.Win.Input.DbNavigator.Model;
  using C1.Win.Input.DbNavigator.Styles;
  using C1.Win.Input.DbNavigator.Util;
  using C1.Win.Input.DbNavigator.View;
  using C1.Framework;

  /// <summary>
  /// Specifies a item for a <see cref="NavControl"/>.
  /// </summary>
  public abstract class NavItem : INotifyPropertyChanged
  {
    private string _text = string.Empty;
    private ContentAlignment _textAlign = ContentAlignment.MiddleCenter;
    private StringTrimming _trimming = StringTrimming.None;
    private C1Icon _icon;
    private ContentAlignment _imageAlign = ContentAlignment.MiddleCenter;
    private ImageScaling _imageScaling = ImageScaling.Auto;
    private ImageList _imageList;
    private Image _image;
    /// <summary>
    /// Starts at 0, while UpdateImage uses -1 for no index.
    /// </summary>
    private int _imageIndex;
    private string _imageKey;
    /// <summary>
    /// Left at the enum's zero value, TextImageRelation.Overlay, which matches the DefaultValue
    /// attribute on the property.
    /// </summary>
    private TextImageRelation _textImageRelation;
    private bool _visible = true;
    private bool _enabled = true;
    /// <summary>
    /// -1 matches the DefaultValue attribute on Size.
    /// </summary>
    private int _size = -1;
    private Cursor _cursor;
    private string _toolTip = string.Empty;

    #region ** events

    /// <summary>
    /// Occurs when the item is clicked.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.Click", "Occurs when the item is clicked.")]
    public event NavItemEventHandler Click;

    /// <summary>
    /// Raises the <see cref="Click"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnClick(NavItemEventArgs e)
    {
      // The null-conditional call does nothing when no handler is attached; the other raise
      // methods follow the same pattern.
      Click?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the item is double clicked.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.DoubleClick", "Occurs when the item is double clicked.")]
    public event NavItemEventHandler DoubleClick;

    /// <summary>
    /// Raises the <see cref="DoubleClick"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnDoubleClick(NavItemEventArgs e)
    {
      DoubleClick?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the mouse pointer enters the item.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.MouseEnter", "Occurs when the mouse pointer enters the item.")]
    public event NavItemEventHandler MouseEnter;

    /// <summary>
    /// Raises the <see cref="MouseEnter"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnMouseEnter(NavItemEventArgs e)
    {
      MouseEnter?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the mouse pointer leaves the item.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.MouseLeave", "Occurs when the mouse pointer leaves the item.")]
    public event NavItemEventHandler MouseLeave;

    /// <summary>
    /// Raises the <see cref="MouseLeave"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnMouseLeave(NavItemEventArgs e)
    {
      MouseLeave?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the mouse pointer is over the item and a mouse button is pressed.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.MouseDown", "Occurs when the mouse pointer is over the item and a mouse button is pressed.")]
    public event NavItemMouseEventHandler MouseDown;

    /// <summary>
    /// Raises the <see cref="MouseDown"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemMouseEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnMouseDown(NavItemMouseEventArgs e)
    {
      MouseDown?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the mouse pointer is over the item and a mouse button is released.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.MouseUp", "Occurs when the mouse pointer is over the item and a mouse button is released.")]
    public event NavItemMouseEventHandler MouseUp;

    /// <summary>
    /// Raises the <see cref="MouseUp"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemMouseEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnMouseUp(NavItemMouseEventArgs e)
    {
      MouseUp?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the mouse pointer is moved over the item.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.MouseMove", "Occurs when the mouse pointer is moved over the item.")]
    public event NavItemMouseEventHandler MouseMove;

    /// <summary>
    /// Raises the <see cref="MouseMove"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemMouseEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnMouseMove(NavItemMouseEventArgs e)
    {
      MouseMove?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the item receives focus.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.GotFocus", "Occurs when the item receives focus.")]
    public event NavItemEventHandler GotFocus;

    /// <summary>
    /// Raises the <see cref="GotFocus"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnGotFocus(NavItemEventArgs e)
    {
      GotFocus?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the item loses focus.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.LostFocus", "Occurs when the item loses focus.")]
    public event NavItemEventHandler LostFocus;

    /// <summary>
    /// Raises the <see cref="LostFocus"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnLostFocus(NavItemEventArgs e)
    {
      LostFocus?.Invoke(this, e);
    }

    /// <summary>
    /// Occurs when the item is redrawn.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.Paint", "Occurs when the item is redrawn.")]
    public event NavItemPaintEventHandler Paint;

    /// <summary>
    /// Raises the <see cref="Paint"/> event.
    /// </summary>
    /// <param name="e">A <see cref="NavItemPaintEventArgs"/> that contains the event data.</param>
    protected internal virtual void OnPaint(NavItemPaintEventArgs e)
    {
      Paint?.Invoke(this, e);
    }


    #endregion

    #region ** object model



    /// <summary>
    /// Gets or sets a value indicating the text associated with this item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Text", "The text associated with this item.")]
    [SettingsBindable(true)]
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        // SetProperty raises PropertyChanged under the name "Text" only when the value actually
        // changes.
        this.SetProperty(ref _text, value);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the Text property should be persisted.
    /// </summary>
    /// <returns><b>true</b> if the Text property should be persisted; otherwise, false.</returns>
    protected virtual bool ShouldSerializeText()
    {
      // The base default is empty. NavEditor overrides both this and ResetText with its own
      // default.
      return !string.IsNullOrEmpty(_text);
    }

    /// <summary>
    /// Resets the value of the Text property to string.Empty.
    /// </summary>
    protected virtual void ResetText()
    {
      // Writes the field directly, so no PropertyChanged is raised for the reset.
      _text = string.Empty;
    }

    /// <summary>
    /// Gets or sets a value indicating the alignment of the text on the item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.TextAlign", "The alignment of the text on the item.")]
    [DefaultValue(ContentAlignment.MiddleCenter)]
    public ContentAlignment TextAlign
    {
      get
      {
        return _textAlign;
      }
      set
      {
        this.SetProperty(ref _textAlign, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating how to trim characters that do not fit in the space available.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Trimming", "A value indicating how to trim characters that do not fit in the space available.")]
    [DefaultValue(StringTrimming.None)]
    public StringTrimming Trimming
    {
      get
      {
        return _trimming;
      }
      set
      {
        this.SetProperty(ref _trimming, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the C1Icon that is displayed on a item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Icon", "The C1Icon that is displayed on a item.")]
    public C1Icon Icon
    {
      get
      {
        // Falls back to DefaultIcon when none has been assigned, so the getter can return non-null
        // even though nothing is stored.
        return _icon ?? DefaultIcon;
      }
      set
      {
        // Goes through SetImageProperty, so Image, ImageList, ImageIndex and ImageKey are brought
        // in line with the new icon before listeners are notified.
        this.SetImageProperty(ref _icon, value);
      }
    }

    internal C1Icon DefaultIcon { get; set; }

    /// <summary>
    /// Gets a value indicating whether the Icon property should be persisted.
    /// </summary>
    /// <returns><b>true</b> if the Icon property should be persisted; otherwise, false.</returns>
    protected virtual bool ShouldSerializeIcon()
    {
      // Checks the field, not the getter, so a DefaultIcon alone is never persisted.
      return _icon != null;
    }

    /// <summary>
    /// Resets the value of the Icon property to null.
    /// </summary>
    protected virtual void ResetIcon()
    {
      // Clears only the field, without UpdateImage or PropertyChanged. Icon then reports
      // DefaultIcon again.
      _icon = null;
    }

    /// <summary>
    /// Gets or sets a value indicating the position of text and image relative to each other.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.TextImageRelation", "The position of text and image relative to each other.")]
    [DefaultValue(TextImageRelation.Overlay)]
    public TextImageRelation TextImageRelation
    {
      get
      {
        return _textImageRelation;
      }
      set
      {
        this.SetProperty(ref _textImageRelation, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the alignment of the image on the item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.ImageAlign", "The alignment of the image on the item.")]
    [DefaultValue(ContentAlignment.MiddleCenter)]
    public ContentAlignment ImageAlign
    {
      get
      {
        return _imageAlign;
      }
      set
      {
        this.SetProperty(ref _imageAlign, value);
      }
    }

    internal ImageScaling ImageScaling
    {
      get
      {
        return _imageScaling;
      }
      set
      {
        this.SetProperty(ref _imageScaling, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the image that is displayed on an item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Image", "The image that is displayed on an item.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image Image
    {
      get
      {
        return _image;
      }
      set
      {
        this.SetImageProperty(ref _image, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the image list index value of the image displayed on the item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Image", "The image list index value of the image displayed on the item.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    [TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
    public int ImageIndex
    {
      get
      {
        return _imageIndex;
      }
      set
      {
        this.SetImageProperty(ref _imageIndex, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the key accessor for the image in the ImageList property.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.ImageKey", "The key accessor for the image in the ImageList property.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
    [RefreshProperties(RefreshProperties.Repaint)]
    [TypeConverter(typeof(System.Windows.Forms.ImageKeyConverter))]
    public string ImageKey
    {
      get
      {
        return _imageKey;
      }
      set
      {
        this.SetImageProperty(ref _imageKey, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the ImageList that contains the Image displayed on an item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.ImageList", "The ImageList that contains the Image displayed on an item.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public ImageList ImageList
    {
      get
      {
        // Falls back to DefaultImageList, which the owning collection supplies. UpdateImage reads
        // through this getter, so the fallback list can supply the image.
        return _imageList ?? DefaultImageList;
      }
      set
      {
        this.SetImageProperty(ref _imageList, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the item is enabled.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Enabled", "Gets or sets whether the item is enabled.")]
    public bool Enabled
    {
      get
      {
        return _enabled;
      }
      set
      {
        this.SetProperty(ref _enabled, value);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the Enabled property should be persisted.
    /// </summary>
    /// <returns><b>true</b> if the Enabled property should be persisted; otherwise, false.</returns>
    protected virtual bool ShouldSerializeEnabled()
    {
      // There is no DefaultValue attribute on Enabled, so this pair makes true the default. Only a
      // disabled item is persisted.
      return !this.Enabled;
    }

    /// <summary>
    /// Resets the value of the Enabled property to true.
    /// </summary>
    protected virtual void ResetEnabled()
    {
      // Goes through the setter, so PropertyChanged is raised if the value changes.
      this.Enabled = true;
    }

    /// <summary>
    /// Gets or sets value indicating the size of the item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Size", "The size of the item.")]
    [DefaultValue(-1)]
    public int Size
    {
      get
      {
        return _size;
      }
      set
      {
        this.SetProperty(ref _size, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the item is visible.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Visible", "Gets or sets whether the item is visible.")]
    [DefaultValue(true)]
    public bool Visible
    {
      get
      {
        return _visible;
      }
      set
      {
        this.SetProperty(ref _visible, value);
      }
    }

    /// <summary>
    /// Gets or sets the cursor that is displayed when the mouse pointer is over the item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.Cursor", "The cursor that is displayed when the mouse pointer is over the item.")]
    [DefaultValue(null)]
    public Cursor Cursor
    {
      get
      {
        return _cursor;
      }
      set
      {
        this.SetProperty(ref _cursor, value);
      }
    }

    /// <summary>
    /// Gets or sets the text that appears as a ToolTip for the item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("NavItem.ToolTip", "The text that appears as a ToolTip for the item.")]
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
    public string ToolTip
    {
      get
      {
        return _toolTip;
      }
      set
      {
        this.SetProperty(ref _toolTip, value);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the ToolTip property should be persisted.
    /// </summary>
    /// <returns><b>true</b> if the ToolTip property should be persisted; otherwise, false.</returns>
    protected virtual bool ShouldSerializeToolTip()
    {
      return !string.IsNullOrEmpty(_toolTip);
    }

    /// <summary>
    /// Resets the value of the ToolTip property to string.Empty.
    /// </summary>
    protected virtual void ResetToolTip()
    {
      // Like the base ResetText, this writes the field directly without raising PropertyChanged.
      _toolTip = string.Empty;
    }

    internal ImageList DefaultImageList { get; set; }

    internal C1Icon DefaultVerticalIcon { get; set; }

    internal C1Icon VerticalIcon
    {
      get
      {
        // The vertical variant is used only when one exists and Icon is still the default one,
        // meaning nothing was assigned or the default itself was assigned. A user-assigned icon is
        // used in both orientations.
        return (DefaultVerticalIcon == null) || (this.Icon != this.DefaultIcon) ? this.Icon : this.DefaultVerticalIcon;
      }
    }

    /// <summary>
    /// Keeps the two image models consistent. Setting Icon derives Image, ImageList, ImageIndex and
    /// ImageKey from it, and setting any of the others rebuilds the icon. Fields are written
    /// directly, not through the setters, so the sync does not recurse or raise extra
    /// notifications. Only the property that triggered it is reported.
    /// </summary>
    private void UpdateImage(string propertyName)
    {
      // Icon here includes DefaultIcon. Setting Icon to null therefore syncs from DefaultIcon when
      // one exists. Without one, it falls to the else branch, which rebuilds _icon from any Image
      // or ImageList still set.
      if (propertyName == "Icon" && Icon != null)
      {
        var icon = this.Icon;

        if (icon is C1BitmapIcon bic)
        {
          // A source list that is not a Windows Forms ImageList becomes null here.
          _imageList = bic.ImageList as ImageList;
          _imageIndex = bic.ImageIndex;
          _imageKey = bic.ImageKey;
          // Read through the getter, so DefaultImageList is used when the icon carries no list.
          // Index wins over key. With no list at all, _image keeps its previous value.
          if (ImageList != null)
          {
            if (ImageIndex > -1)
            {
              _image = ImageList.Images[ImageIndex];
            }
            else if (!string.IsNullOrEmpty(ImageKey))
            {
              _image = ImageList.Images[ImageKey];
            }
            else
            {
              _image = null;
            }
          }
        }
        else
        {
          // A non-bitmap icon is not mirrored as an Image, so the image fields are cleared. Here
          // -1 means no index and empty means no key.
          _imageList = null;
          _imageIndex = -1;
          _imageKey = string.Empty;
          _image = null;
        }
        // An icon without a size gets the default size. This changes the icon object itself, which
        // is DefaultIcon when nothing was assigned.
        if (icon.Size.IsEmpty)
        {
          icon.Size = Constants.DefaultIconSize;
        }
      }
      else
      {
        // An explicit Image wins over ImageList, and within the list ImageIndex wins over
        // ImageKey. Since _imageIndex starts at 0, assigning only an ImageList takes its first
        // image. An image that a list-based Icon left behind is dropped when a list property is set.
        if ((propertyName == nameof(ImageIndex) || propertyName == nameof(ImageKey) || propertyName == nameof(ImageList))
          && !(_icon is C1BitmapIcon shown && shown.Source == _image))
        {
          _image = null;
        }
        if (Image != null)
        {
          this._icon = new C1BitmapIcon { Source = _image, Size = _image.Size };
        }
        else if (ImageList != null)
        {
          var imageList = ImageList;

          if (ImageIndex > -1 && ImageIndex < imageList.Images.Count)
          {
            this._icon = new C1BitmapIcon { ImageList = imageList, ImageIndex = ImageIndex, Source = imageList.Images[ImageIndex], Size = imageList.ImageSize };
          }
          else if (imageList.Images.ContainsKey(ImageKey))
          {
            this._icon = new C1BitmapIcon { ImageList = imageList, ImageKey = ImageKey, Source = imageList.Images[ImageKey], Size = imageList.ImageSize };
          }
          else
          {
            this._icon = null;
          }
        }
        else
        {
          this._icon = null;
        }
      }
    }

    /// <summary>
    /// Creates the default visual representation of the item.
    /// </summary>
    /// <param name="orientation">Used to set the opposite value for the <see cref="NavControl.Orientation">NavControl</see>.</param>
    /// <returns>Returns the default visual representation of the item.</returns>
    protected internal abstract NavElement CreateView(Orientation orientation);

    /// <summary>
    /// Returns null for items without a custom style. NavButton and NavEditor override it.
    /// </summary>
    internal virtual NavBaseCustomStyle GetStyle()
    {
      return null;
    }

    #endregion

    #region ** INotifyPropertyChanged implementation

    /// <summary>
    /// Occurs when the item property is changed.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("NavItem.PropertyChanged", "Occurs when the item property is changed.")]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      PropertyChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Has the handler signature, so a child's PropertyChanged can be re-raised as this item's. The
    /// sender is dropped.
    /// </summary>
    internal void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged(e);
    }

    /// <summary>
    /// Sets the specified property.
    /// </summary>
    /// <typeparam name="T">The type of the field.</typeparam>
    /// <param name="field">A reference to the field to be changed.</param>
    /// <param name="value">The value.</param>
    /// <param name="propertyName">Name of the property.</param>
    protected void SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      // CallerMemberName fills the name when called from a property. An empty name can only come
      // from an explicit argument, and it is rejected.
      if (string.IsNullOrEmpty(propertyName))
      {
        throw new ArgumentException(Strings.Errors.EmptyPropertyName, nameof(propertyName));
      }
      // object.Equals handles null on either side and compares value types by value, so assigning
      // the current value raises nothing.
      if (!object.Equals(field, value))
      {
        field = value;
        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
      }
    }

    private void SetImageProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      if (string.IsNullOrEmpty(propertyName))
      {
        throw new ArgumentException(Strings.Errors.EmptyPropertyName, nameof(propertyName));
      }
      if (!object.Equals(field, value))
      {
        // The field is stored first, then the other image fields are synced, and only then are
        // listeners notified, so handlers see a consistent image state.
        field = value;
        UpdateImage(propertyName);
        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
