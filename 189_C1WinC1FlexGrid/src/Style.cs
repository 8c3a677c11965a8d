/*
 * Style and theme layer for the grid's buttons, button panel and group panel. Each BaseStyle wraps
 * a Framework.Style and exposes selected properties, with designer ShouldSerialize and Reset
 * helpers that compare against a DefaultStyle. ApplyTheme reads values from a C1ThemeProxy at
 * paths built from Root, such as Root plus "\\Border", and falls back to the default style's
 * values. BaseTheme keeps named styles in a StyleCollection and subscribes to each style's change
 * events, including those of its state substyles. Those changes are re-raised as PropertyChanged
 * named after the style. BaseThemeProvider owns a default theme and a current theme, pushes the
 * control font into them, and applies a theme proxy to the default one.
 */
using C1.Win.C1FlexGrid.Util;

namespace C1.Win.C1FlexGrid
{
  #region Imports
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Reflection;
  using System.ComponentModel;
  using C1.Util.Win;
  using C1.Win.C1Themes.Shared.Utils;

  using Color = System.Drawing.Color;
  using Padding = System.Windows.Forms.Padding;
  using C1.Win.C1Themes.Shared;
  using C1.Framework;
  using System.Collections.ObjectModel;
  #endregion

  #region Base Style classes
  /// <summary>
  /// The base class for all style classes. 
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public abstract class BaseStyle
  {
    BaseThemeProvider _themeProvider;
    internal BaseThemeProvider ThemeProvider
    {
      get
      {
        return _themeProvider;
      }
      set
      {
        _themeProvider = value;
      }
    }

    /// <summary>
    /// Used to skip serialization when every property still matches its default.
    /// </summary>
    internal abstract bool IsDefault { get; }
    /// <summary>
    /// Path prefix in the theme tree; ApplyTheme appends "\\Border", "\\BorderColor",
    /// "\\Background" or "\\ForeColor" to it.
    /// </summary>
    internal string Root { get; set; }

    internal abstract void Reset();
    internal abstract void Merge(C1.Framework.Style style);

    /// <summary>
    /// All public properties read and write through this wrapped style, so changes show up on the
    /// shared instance.
    /// </summary>
    Framework.Style _style;

    internal BaseStyle(string name)
    {
      _style = new Framework.Style(name);
    }

    internal BaseStyle(Framework.Style style)
    {
      _style = style;
    }

    /// <summary>
    /// Renames the passed-in style instance itself rather than a copy.
    /// </summary>
    internal BaseStyle(Framework.Style style, string name)
    {
      _style = style;
      _style.Name = name;
    }

    [Browsable(false)]
    public string Name
    {
      get { return this._style.Name; }
      internal set { this._style.Name = value; }
    }

    internal Framework.Style Style
    {
      get { return _style; }
      set { this._style = value; }
    }

    internal static Color GetThemedColor(C1ThemeProxy tp, string colorPath, Color defaultColor)
    {
      return tp.GetColor(colorPath, defaultColor);
    }

    /// <summary>
    /// If the theme holds a whole font at the path, that font is used. Otherwise a font is built
    /// from the Size, Name, Bold, Italic, Underline and Strikeout sub-keys, each falling back to
    /// defaultFont. For example, a 9pt regular default with only "\\Italic" set to true yields a
    /// 9pt italic font of the default family.
    /// </summary>
    internal static Font GetThemedFont(C1ThemeProxy tp, string fontPath, Font defaultFont)
    {
      Font result;
      if (tp.HasValue(fontPath) == true)
      {
        result = tp.GetFont(fontPath, defaultFont);
      }
      else
      {
        // With no default font there is nothing to fall back on, so no sub-keys are read.
        if (defaultFont == null)
          return null;

        double defaultSize = tp.GetDouble(fontPath + "\\Size", (double)defaultFont.Size);
        string defaultName = tp.GetString(fontPath + "\\Name", defaultFont.Name);
        FontStyle fontStyle = FontStyle.Regular;

        if (tp.GetBool(fontPath + "\\Bold", defaultFont.Bold))
          fontStyle |= FontStyle.Bold;
        if (tp.GetBool(fontPath + "\\Italic", defaultFont.Italic))
          fontStyle |= FontStyle.Italic;
        if (tp.GetBool(fontPath + "\\Underline", defaultFont.Underline))
          fontStyle |= FontStyle.Underline;
        if (tp.GetBool(fontPath + "\\Strikeout", defaultFont.Strikeout))
          fontStyle |= FontStyle.Strikeout;

        result = new Font(new System.Drawing.FontFamily(defaultName), (float)defaultSize, fontStyle);
      }
      return result;
    }

    internal static Thickness GetThickness(C1ThemeProxy tp, string path, Thickness defaultValue)
    {
      // Thickness is converted to a Padding and back, keeping the order Left, Top, Right, Bottom.
      Padding result = tp.GetThickness(path, new Padding(defaultValue.Left, defaultValue.Top, defaultValue.Right, defaultValue.Bottom));

      return new Thickness(result.Left, result.Top, result.Right, result.Bottom);
    }

    /// <summary>
    /// Maps a theme brush onto the provider. Every provider field is first reset to a neutral value
    /// so nothing from an earlier brush carries over. Then only the fields for the matching brush
    /// kind are set.
    /// </summary>
    internal static void ApplyBrush(BackgroundBrushProvider bbProvider, C1ThemeProxy themeProxy, string path)
    {
      ThemeBrushBase themeBrush = ThemeBrushHelper.CreateThemeBrush(themeProxy, path, null);

      bbProvider.BackColor = Color.Transparent;
      bbProvider.GradientColor = Color.Transparent;
      bbProvider.GradientMode = GradientMode.None;
      bbProvider.InterpolationColors = null;
      bbProvider.Blend = null;
      bbProvider.Center = new Point(50, 50);
      bbProvider.GammaCorrection = true;

      if (themeBrush is ThemeSolidBrush)
      {
        bbProvider.BackColor = ((ThemeSolidBrush)themeBrush).Color;
        return;
      }

      if (themeBrush is ThemeTwoColorLinearBrush)
      {
        var brush = (ThemeTwoColorLinearBrush)themeBrush;
        bbProvider.GradientMode = (GradientMode)brush.Angle.AngleToGradientMode();
        bbProvider.GammaCorrection = brush.GammaCorrection;
        bbProvider.BackColor = brush.StartColor;
        bbProvider.GradientColor = brush.EndColor;
        bbProvider.Blend = brush.Blend;
        return;
      }

      if (themeBrush is ThemeTwoColorRadialBrush)
      {
        var brush = (ThemeTwoColorRadialBrush)themeBrush;
        bbProvider.Center = brush.Center;
        // Both radial brush kinds are marked with GradientMode.HorizontalCenter together with a
        // center point.
        bbProvider.GradientMode = GradientMode.HorizontalCenter;
        bbProvider.BackColor = brush.CenterColor;
        bbProvider.GradientColor = brush.SurroundColor;
        bbProvider.Blend = brush.Blend;
        return;
      }

      if (themeBrush is ThemeMultiColorLinearBrush)
      {
        var brush = (ThemeMultiColorLinearBrush)themeBrush;
        bbProvider.GradientMode = (GradientMode)brush.Angle.AngleToGradientMode();
        bbProvider.GammaCorrection = brush.GammaCorrection;
        bbProvider.InterpolationColors = brush.InterpolationColors;
        return;
      }

      if (themeBrush is ThemeMultiColorRadialBrush)
      {
        var brush = (ThemeMultiColorRadialBrush)themeBrush;
        bbProvider.Center = brush.Center;
        bbProvider.GradientMode = GradientMode.HorizontalCenter;
        bbProvider.InterpolationColors = brush.InterpolationColors;
        return;
      }

      // An unrecognized or missing brush leaves the provider as a plain white background.
      bbProvider.BackColor = Color.White;
    }

    internal abstract void ApplyTheme(C1ThemeProxy tp);
  }

  /// <summary>
  /// The base class for all style classes associated with the Button, ButtonPanel
  /// and GroupPanel classes.
  /// </summary>
  public abstract class BasePropStyle : BaseStyle
  {
    #region Ctor
    internal BasePropStyle(string name) : base(name) { }
    internal BasePropStyle(Framework.Style style) : base(style) { }
    internal BasePropStyle(Framework.Style style, string name) : base(style, name) { }
    #endregion

    /// <summary>
    /// Reference values for the ShouldSerialize and Reset helpers, for IsDefault, and for the
    /// fallbacks in ApplyTheme.
    /// </summary>
    internal abstract BasePropStyle DefaultStyle { get; }

    #region BackColor
    /// <summary>
    /// Gets or sets the 
    /// <see cref="System.Drawing.Color"/> 
    /// used to paint the background.
    /// </summary>
    [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public virtual Color BackColor
    {
      get { return Style.BackColor; }
      set { Style.BackColor = value; }
    }
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeBackColor() { return !BackColor.Equals(DefaultStyle.BackColor); }
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetBackColor() { BackColor = DefaultStyle.BackColor; }
    #endregion

    #region Border
    /// <summary>
    /// The thickness of the border around
    /// the element.
    /// </summary>
    [C1Description("Style.Border", "Gets or sets the thickness of the border around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public virtual Thickness Border
    {
      get { return Style.Border; }
      set { Style.Border = value; }
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeBorder() { return !Border.Equals(DefaultStyle.Border); }
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetBorder() { Border = DefaultStyle.Border; }
    #endregion

    #region BorderColor
    /// <summary>
    /// Gets or sets the 
    /// <see cref="System.Drawing.Color"/> 
    /// used to draw the border around the element.
    /// </summary>
    [C1Description("Style.BorderColor", "Gets or sets the System.Drawing.Color used to draw the border around the element.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public virtual Color BorderColor
    {
      get { return Style.BorderColor; }
      set { Style.BorderColor = value; }
    }
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeBorderColor() { return !BorderColor.Equals(DefaultStyle.BorderColor); }
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetBorderColor() { BorderColor = DefaultStyle.BorderColor; }
    #endregion

    /// <summary>
    /// The whole step is skipped when DefaultStyle is null. The background is applied through the
    /// brush provider, so BackColor isn't read from the theme directly.
    /// </summary>
    internal override void ApplyTheme(C1ThemeProxy tp)
    {
      BasePropStyle defaultStyle = DefaultStyle;
      if (defaultStyle != null)
      {
        Border = GetThickness(tp, Root + "\\Border", defaultStyle.Border);
        BorderColor = tp.GetColor(Root + "\\BorderColor", defaultStyle.BorderColor);
        BaseStyle.ApplyBrush(Style.BackBrushProvider, tp, Root + "\\Background");
      }
    }

    internal override void Merge(Framework.Style style)
    {
      Border = style.Border;
      BackColor = style.BackColor;
      // The brush is copied on the wrapped style because this class exposes no BackBrush property.
      Style.BackBrush = style.BackBrush;
      BorderColor = style.BorderColor;
    }

    internal override bool IsDefault
    {
      get
      {
        return
            !ShouldSerializeBackColor() &&
            !ShouldSerializeBorder() &&
            !ShouldSerializeBorderColor();
      }
    }

    internal override void Reset()
    {
      // Styles with an empty name are left as they are; any other is overwritten with the default
      // style's values through Merge.
      if (Name == "") return;
      Merge(DefaultStyle.Style);
    }
  }

  /// <summary>
  /// The base class for style classes that also define the color used to paint the text.
  /// </summary>
  public abstract class BaseContentStyle : BasePropStyle
  {
    #region Ctor
    internal BaseContentStyle(string name)
      : base(name)
    {
    }
    internal BaseContentStyle(Framework.Style style)
      : base(style)
    {
    }
    internal BaseContentStyle(Framework.Style style, string name)
      : base(style, name)
    {
    }
    #endregion

    #region ForeColor
    /// <summary>
    /// Gets or sets the 
    /// <see cref="System.Drawing.Color"/> used to paint the text.
    /// </summary>
    [C1Description("Style.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public virtual Color ForeColor
    {
      get { return Style.ForeColor; }
      set { Style.ForeColor = value; }
    }
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerializeForeColor() { return !ForeColor.Equals(DefaultContentStyle.ForeColor); }
    [System.Reflection.Obfuscation(Exclude = true)]
    internal void ResetForeColor() { ForeColor = DefaultContentStyle.ForeColor; }
    #endregion

    /// <summary>
    /// Requires DefaultStyle of a content style to be a BaseContentStyle; any other type makes this
    /// cast throw.
    /// </summary>
    BaseContentStyle DefaultContentStyle
    {
      get { return (BaseContentStyle)DefaultStyle; }
    }

    internal override bool IsDefault
    {
      get
      {
        return base.IsDefault &&
            !ShouldSerializeForeColor();
      }
    }

    internal override void Merge(Framework.Style style)
    {
      base.Merge(style);
      ForeColor = style.ForeColor;
    }

    internal override void ApplyTheme(C1ThemeProxy tp)
    {
      // The base call runs first, so Border, BorderColor and the background are set before
      // ForeColor.
      base.ApplyTheme(tp);

      BaseContentStyle defaultStyle = DefaultContentStyle;
      if (defaultStyle != null)
      {
        ForeColor = tp.GetColor(Root + "\\ForeColor", defaultStyle.ForeColor);
      }
    }
  }

  #endregion

  #region Theme classes

  /// <summary>
  /// Holds a theme's named styles and reports any change to them through PropertyChanged. Its copy
  /// constructors rebuild the collection from a prototype through CloneProperties.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public abstract class BaseTheme : IDisposable
  {
    public abstract void Reset();
    internal abstract bool IsDefault { get; }
    internal abstract void ApplyTheme(C1ThemeProxy tp);

    StyleCollection _items;
    BaseThemeProvider _themeProvider;
    /// <summary>
    /// When false, PropertyChanged is not raised, both for style replacement and for changes inside
    /// a stored style.
    /// </summary>
    bool _firesEvent = true;

    public BaseTheme()
    {
      _items = new StyleCollection();
    }
    public BaseTheme(BaseTheme prototype)
    {
      // The provider is taken over from the prototype, and its styles are copied through SetStyle.
      ThemeProvider = prototype.ThemeProvider;
      CloneProperties(prototype);
    }
    internal BaseTheme(BaseThemeProvider provider)
    {
      if (provider == null)
      {
        // A null provider is rejected before any state is created.
        throw new NullReferenceException("ThemeProvider is null!");
      }

      _items = new StyleCollection();
      _themeProvider = provider;
    }
    internal BaseTheme(BaseTheme prototype, BaseThemeProvider provider)
    {
      this.ThemeProvider = provider;
      CloneProperties(prototype);
    }

    internal bool FiresEvent
    {
      get { return _firesEvent; }
      set { _firesEvent = value; }
    }

    internal BaseThemeProvider ThemeProvider
    {
      get { return _themeProvider; }
      set { _themeProvider = value; }
    }

    internal Framework.Style Clone(Framework.Style style)
    {
      // Events are turned off while cloning so that style change notifications raised during the
      // clone don't reach listeners.
      _firesEvent = false;
      Framework.Style cloned = style.Clone();
      _firesEvent = true;

      // The copy starts with no handler from this theme; PrepareStyle subscribes it once it is
      // stored.
      UnsubscribeOnStyleChanged(cloned);
      return cloned;
    }

    internal StyleCollection Items
    {
      get { return _items; }
    }
    
    /// <summary>
    /// Starts from a fresh collection. Because each copy goes through SetStyle, it gets this
    /// theme's change handler and raises PropertyChanged, unless FiresEvent is false.
    /// </summary>
    internal void CloneProperties(BaseTheme prototype)
    {
      _items = new StyleCollection();
      foreach (Framework.Style prototypeStyle in prototype.Items)
      {
        this.SetStyle(Clone(prototypeStyle), prototypeStyle.Name);
      }
    }

    protected Framework.Style GetStyle(string name)
    {
      // A missing name makes the KeyedCollection indexer throw KeyNotFoundException, which is
      // turned into a null result.
      try
      {
        return _items[name];
      }
      catch (KeyNotFoundException)
      {
        return null;
      }
    }
  
    /// <summary>
    /// Sets the style.
    /// </summary>
    /// <param name="value">The style.</param>
    /// <param name="name">The name or key.</param>
    protected void SetStyle(Framework.Style value, string name)
    {
      // A null value is ignored, so SetStyle can't be used to remove a style.
      if (value == null)
        return;

      if (_items.Contains(name))
      {
        Framework.Style oldStyle = _items[name];

        // Assigning the same instance again does nothing; a different one replaces the old style
        // at the same index after its handler is removed.
        if (value != oldStyle)
        {
          UnsubscribeOnStyleChanged(oldStyle);

          // What gets stored is a renamed clone, so the caller's own instance is never subscribed.
          _items.SetItem(_items.IndexOf(oldStyle), PrepareStyle(value, name));
          OnPropertyChanged(this, new PropertyChangedEventArgs(name));
        }
      }
      else
      {
        _items.Add(PrepareStyle(value, name));
        OnPropertyChanged(this, new PropertyChangedEventArgs(name));
      }
    }
  
    Framework.Style PrepareStyle(Framework.Style value, string name)
    {
      Framework.Style style = Clone(value);
      // The name must equal the key because StyleCollection takes each item's key from its Name.
      style.Name = name;
      SubscribeOnStyleChanged(style);
      return style;
    }

    internal virtual void SetFont(Font font) { }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (FiresEvent && PropertyChanged != null)
        PropertyChanged(sender, e);
    }

    /// <summary>
    /// The event's property name is the name of the style that changed, so listeners can tell which
    /// entry fired.
    /// </summary>
    void OnStyleChanged(object sender, EventArgs e)
    {
      if (FiresEvent && this.PropertyChanged != null)
        this.PropertyChanged(sender, new System.ComponentModel.PropertyChangedEventArgs(((Framework.Style)sender).Name));
    }

    /// <summary>
    /// Handlers are attached to the base style and to each non-null Hot, Pressed, HotPressed and
    /// Disabled substyle, so a change in any state is reported. UnsubscribeOnStyleChanged must
    /// mirror this list exactly.
    /// </summary>
    protected virtual void SubscribeOnStyleChanged(Framework.Style item)
    {
      item.StyleChanged += OnStyleChanged;
      if (item.Hot != null)
      {
        item.Hot.StyleChanged += OnStyleChanged;
      }
      if (item.Pressed != null)
      {
        item.Pressed.StyleChanged += OnStyleChanged;
      }
      if (item.HotPressed != null)
      {
        item.HotPressed.StyleChanged += OnStyleChanged;
      }
      if (item.Disabled != null)
      {
        item.Disabled.StyleChanged += OnStyleChanged;
      }
    }
    protected virtual void UnsubscribeOnStyleChanged(Framework.Style item)
    {
      item.StyleChanged -= OnStyleChanged;
      if (item.Hot != null)
      {
        item.Hot.StyleChanged -= OnStyleChanged;
      }
      if (item.Pressed != null)
      {
        item.Pressed.StyleChanged -= OnStyleChanged;
      }
      if (item.HotPressed != null)
      {
        item.HotPressed.StyleChanged -= OnStyleChanged;
      }
      if (item.Disabled != null)
      {
        item.Disabled.StyleChanged -= OnStyleChanged;
      }
    }

    protected virtual string ComponentType { get { return null; } }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only event subscriptions are released; the styles stay in the collection.
        foreach (Framework.Style style in _items)
        {
          UnsubscribeOnStyleChanged(style);
        }
      }
    }

    #region IDisposable Members
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }

  /// <summary>
  /// Styles are keyed by Name. SetItem exposes the protected base method so an entry can be
  /// replaced in place while the key lookup stays current.
  /// </summary>
  internal class StyleCollection : KeyedCollection<String, Framework.Style>
  {
    internal void SetItem(int index, Framework.Style item)
    {
      base.SetItem(index, item);
    }

    protected override string GetKeyForItem(Framework.Style style)
    {
      return style.Name;
    }
  }

  internal abstract class BaseThemeProvider : IDisposable
  {
    public abstract BaseTheme EmptyTheme { get; }

    /// <summary>
    /// EmptyTheme is read from the base constructor, so a derived provider must return a usable
    /// theme before its own constructor body has run.
    /// </summary>
    public BaseThemeProvider()
    {
      _theme = EmptyTheme;
      // Events from this theme are re-raised with the provider as sender.
      _theme.PropertyChanged += OnPropertyChanged;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(String name)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }

    protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, e);
    }
    
    BaseTheme _defaultTheme;
    BaseTheme _theme;
    Font _controlFont;

    public virtual Font ControlFont
    {
      get
      {
        return _controlFont;
      }
      set
      {
        // The font is pushed to the default theme and, when one is set, to the current theme;
        // assigning the same font again does nothing.
        if (_controlFont != value)
        {
          _controlFont = value;
          DefaultTheme.SetFont(_controlFont);
          if (CurrentTheme != null)
            CurrentTheme.SetFont(_controlFont);
        }
      }
    }

    public BaseTheme DefaultTheme
    {
      get {
        // Created on first use from EmptyTheme.
        if (_defaultTheme == null)
        {
          _defaultTheme = EmptyTheme;
        }
        return _defaultTheme;
      }
      protected set { _defaultTheme = value; }
    }

    public virtual BaseTheme CurrentTheme
    {
      get { return _theme; }
      set
      {
        _theme = value;
      }
    }

    public void ApplyTheme(C1ThemeProxy tp)
    {
      // A null proxy only clears the current theme; the default theme is left untouched.
      if (tp == null)
      {
        CurrentTheme = null;
        return;
      }

      // The control font is set on the default theme before the theme's values are read, and the
      // themed default then becomes the current theme.
      DefaultTheme.SetFont(ControlFont);
      DefaultTheme.ApplyTheme(tp);

      CurrentTheme = DefaultTheme;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only the current theme is unsubscribed and disposed.
        if (_theme != null)
        {
          _theme.PropertyChanged -= OnPropertyChanged;
          _theme.Dispose();
        }
      }
    }

    #region IDisposable Members
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
  }
  #endregion
}
