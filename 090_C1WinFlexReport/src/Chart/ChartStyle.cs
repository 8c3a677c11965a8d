namespace C1.Win.FlexReport.Chart
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using C1.Win.Document.Serialization;
  using C1.Win.FlexReport.Serialization;

  /// <summary>
  /// Describes chart styles.
  /// </summary>
  public class ChartStyle : ChartPropertyBagObject
  {
    #region Private stuff
    private ChartStyle _baseStyle;

    private readonly Color c_DefBackColor = C1.Win.Interop.C1Colors.Transparent;
    private static readonly Color c_DefBackColor2 = C1.Win.Interop.C1Colors.Transparent;
    private static readonly Color c_DefForeColor = C1.Win.Interop.C1Colors.Black;

    private FontHolder _font = new FontHolder(null, null); // Font

    private readonly ChartBorder _border = new ChartBorder();

    // Property constants
    private const string c_Autowrap = "Autowrap";
    private const string c_BackColor = "BackColor";
    private const string c_BackColor2 = "BackColor2";
    private const string c_Border = "Border";
    private const string c_Font = "Font";
    private const string c_ForeColor = "ForeColor";
    private const string c_GradientStyle = "GradientStyle";
    private const string c_HatchStyle = "HatchStyle";
    private const string c_HorizontalAlignment = "HorizontalAlignment";
    private const string c_ImageAlignment = "ImageAlignment";
    private const string c_Opaque = "Opaque";
    private const string c_Rotation = "Rotation";
    private const string c_VerticalAlignment = "VerticalAlignment";
    private const string c_VerticalText = "VerticalText";

    // Default values
    private const bool c_DefAutowrap = true;
    private const ChartGradientStyle c_DefGradientStyle = ChartGradientStyle.None;
    private const ChartHatchStyle c_DefHatchStyle = ChartHatchStyle.None;
    private const ChartAlignHorz c_DefHorizontalAlignment = ChartAlignHorz.Center;
    private const ChartAlignVert c_DefVerticalAlignment = ChartAlignVert.Center;
    private const ChartAlignImage c_DefImageAlignment = ChartAlignImage.Center;
    private const bool c_DefOpaque = true;
    private const ChartRotation c_DefRotation = ChartRotation.Rotate0;
    private const bool c_DefVerticalText = false;
    #endregion

    #region Ctor
    /// <summary>
    /// Initializes a new instance of the ChartStyle class.
    /// </summary>
    public ChartStyle()
    {
      Init();
    }
    #endregion

    #region Implementation
    private void Init()
    {
      // Changes inside the border or font holder are reported as a change of this style's Border
      // or Font property. Without these handlers, editing a nested border or font value would
      // raise no notification from the style, so parents relying on NotifyParentProperty would not
      // refresh.
      _border.PropertyChanged += new PropertyChangedEventHandler((sender, e) => OnPropertyChanged(c_Border));
      _font.PropertyChanged += new PropertyChangedEventHandler((sender, e) => OnPropertyChanged(c_Font));
    }
    #endregion

    #region Internal
    /// <summary>
    /// Sets the style that supplies every value not set locally here. Getters walk this chain on
    /// each read, so a chain that loops back on itself would recurse without end.
    /// </summary>
    internal void SetBaseStyle(ChartStyle style)
    {
      _baseStyle = style;
      // Both the border and the font holder get their own parent link, because they inherit
      // separately from the style's property bag. Passing null detaches them and sends them back
      // to their own defaults. The test uses style while the next line tests _baseStyle; they
      // agree only because _baseStyle was assigned just above.
      _border.SetBaseBorder(style == null ? null : _baseStyle.Border);
      _font.Parent = _baseStyle == null ? null : _baseStyle.Font;
    }
    #endregion

    #region Public
    /// <summary>
    /// Indicates whether text automatically wraps.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.Autowrap", "Indicates whether text automatically wraps.")]
    [NotifyParentProperty(true)]
    public bool Autowrap
    {
      // An unset value falls back to the base style, and to true when there is no base. The
      // expression `_baseStyle == null || _baseStyle.Autowrap` gives true for a null base, so
      // c_DefAutowrap is never read.
      get { return (bool)GetProperty(c_Autowrap, _baseStyle == null || _baseStyle.Autowrap); }
      set { SetProperty(c_Autowrap, value); }
    }

    /// <summary>
    /// Determines whether the Autowrap property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the Autowrap should be serialized</returns>
    public bool ShouldSerializeAutowrap()
    {
      // Only a locally stored value counts, so a value inherited from the base style is never
      // written. On load it stays inherited from whatever base style is attached.
      return HasProperty(c_Autowrap);
    }

    /// <summary>
    /// Sets the property Autowrap to its default value.
    /// </summary>
    public void ResetAutowrap()
    {
      // Removing the local entry makes the getter inherit again from the base style. It does not
      // store the default value.
      RemoveProperty(c_Autowrap);
    }

    /// <summary>
    /// The background color.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.BackColor", "The background color.")]
    [NotifyParentProperty(true)]
    public Color BackColor
    {
      // Unset values chain to the base style's BackColor, which may itself be inherited. Only when
      // no base exists is the transparent default used.
      get { return (Color)GetProperty(c_BackColor, _baseStyle == null ? c_DefBackColor : _baseStyle.BackColor); }
      set { SetProperty(c_BackColor, value); }
    }

    /// <summary>
    /// Determines whether the BackColor property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the BackColor should be serialized</returns>
    public bool ShouldSerializeBackColor()
    {
      return HasProperty(c_BackColor);
    }

    /// <summary>
    /// Sets the property BackColor to its default value.
    /// </summary>
    public void ResetBackColor()
    {
      RemoveProperty(c_BackColor);
    }

    /// <summary>
    /// The second background color for gradient or hatch background.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.BackColor2", "The second background color for gradient or hatch background.")]
    [NotifyParentProperty(true)]
    public Color BackColor2
    {
      get { return (Color)GetProperty(c_BackColor2, _baseStyle == null ? c_DefBackColor2 : _baseStyle.BackColor2); }
      set { SetProperty(c_BackColor2, value); }
    }

    /// <summary>
    /// Determines whether the BackColor2 property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the BackColor2 should be serialized</returns>
    public bool ShouldSerializeBackColor2()
    {
      return HasProperty(c_BackColor2);
    }

    /// <summary>
    /// Sets the property BackColor2 to its default value.
    /// </summary>
    public void ResetBackColor2()
    {
      RemoveProperty(c_BackColor2);
    }

    /// <summary>
    /// The chart border.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.Border", "The chart border.")]
    [NotifyParentProperty(true)]
    public ChartBorder Border
    {
      get { return _border; }
    }

    public bool ShouldSerializeBorder()
    {
      // The border is owned by this style and is always present, so serialization depends only on
      // whether it differs from its defaults.
      return !_border.IsDefault;
    }

    public void ResetBorder()
    {
      // The border's own reset may already notify through the handler from Init. This explicit
      // call makes sure a Border change is reported either way.
      _border.ResetProperties();
      OnPropertyChanged(c_Border);
    }

    /// <summary>
    /// The chart font.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.Font", "The chart font.")]
    [NotifyParentProperty(true)]
    public FontHolder Font
    {
      get { return _font; }
      set
      {
        // Assigns only the inner Font into the existing holder, so the holder's Parent link and
        // the PropertyChanged handler attached in Init stay in place. Replacing _font itself would
        // leave them on an object nobody reads, and a null value throws here because value.Font is
        // read without a check.
        _font.Font = value.Font; // keep _font object
        OnPropertyChanged(c_Font);
      }
    }

    public bool ShouldSerializeFont()
    {
      return _font.ShouldSerialize();
    }

    public void ResetFont()
    {
      // Clears the local font so it inherits from the Parent font again, if one is set. The
      // notification follows for the same reason as in ResetBorder.
      _font.Reset();
      OnPropertyChanged(c_Font);
    }

    /// <summary>
    /// The foreground color.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.ForeColor", "The foreground color.")]
    [NotifyParentProperty(true)]
    public Color ForeColor
    {
      get { return (Color)GetProperty(c_ForeColor, _baseStyle == null ? c_DefForeColor : _baseStyle.ForeColor); }
      set { SetProperty(c_ForeColor, value); }
    }

    /// <summary>
    /// Determines whether the ForeColor property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the ForeColor should be serialized</returns>
    public bool ShouldSerializeForeColor()
    {
      return HasProperty(c_ForeColor);
    }

    /// <summary>
    /// Sets the property ForeColor to its default value.
    /// </summary>
    public void ResetForeColor()
    {
      RemoveProperty(c_ForeColor);
    }

    /// <summary>
    /// The style of gradient background filling.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.GradientStyle", "The style of gradient background filling.")]
    [NotifyParentProperty(true)]
    public ChartGradientStyle GradientStyle
    {
      get { return (ChartGradientStyle)GetProperty(c_GradientStyle, _baseStyle == null ? ChartGradientStyle.None : _baseStyle.GradientStyle); }
      set { SetProperty(c_GradientStyle, value); }
    }

    /// <summary>
    /// Determines whether the GradientStyle property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the GradientStyle should be serialized</returns>
    public bool ShouldSerializeGradientStyle()
    {
      return HasProperty(c_GradientStyle);
    }

    /// <summary>
    /// Sets the property GradientStyle to its default value.
    /// </summary>
    public void ResetGradientStyle()
    {
      RemoveProperty(c_GradientStyle);
    }

    /// <summary>
    /// The style of gradient background filling.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.HatchStyle", "The style of gradient background filling.")]
    [NotifyParentProperty(true)]
    public ChartHatchStyle HatchStyle
    {
      get { return (ChartHatchStyle)GetProperty(c_HatchStyle, _baseStyle == null ? ChartHatchStyle.None : _baseStyle.HatchStyle); }
      set { SetProperty(c_HatchStyle, value); }
    }

    /// <summary>
    /// Determines whether the HatchStyle property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the HatchStyle should be serialized</returns>
    public bool ShouldSerializeHatchStyle()
    {
      return HasProperty(c_HatchStyle);
    }

    /// <summary>
    /// Sets the property HatchStyle to its default value.
    /// </summary>
    public void ResetHatchStyle()
    {
      RemoveProperty(c_HatchStyle);
    }

    /// <summary>
    /// The text horizontal alignment.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.HorizontalAlignment", "The text horizontal alignment.")]
    [NotifyParentProperty(true)]
    public ChartAlignHorz HorizontalAlignment
    {
      get { return (ChartAlignHorz)GetProperty(c_HorizontalAlignment, _baseStyle == null ? ChartAlignHorz.Center : _baseStyle.HorizontalAlignment); }
      set { SetProperty(c_HorizontalAlignment, value); }
    }

    /// <summary>
    /// Determines whether the HorizontalAlignment property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the HorizontalAlignment should be serialized</returns>
    public bool ShouldSerializeHorizontalAlignment()
    {
      return HasProperty(c_HorizontalAlignment);
    }

    /// <summary>
    /// Sets the property HorizontalAlignment to its default value.
    /// </summary>
    public void ResetHorizontalAlignment()
    {
      RemoveProperty(c_HorizontalAlignment);
    }

    /// <summary>
    /// The image alignment.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.ImageAlignment", "The image alignment.")]
    [NotifyParentProperty(true)]
    public ChartAlignImage ImageAlignment
    {
      get { return (ChartAlignImage)GetProperty(c_ImageAlignment, _baseStyle == null ? ChartAlignImage.Center : _baseStyle.ImageAlignment); }
      set { SetProperty(c_ImageAlignment, value); }
    }

    /// <summary>
    /// Determines whether the ImageAlignment property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the ImageAlignment should be serialized</returns>
    public bool ShouldSerializeImageAlignment()
    {
      return HasProperty(c_ImageAlignment);
    }

    /// <summary>
    /// Sets the property ImageAlignment to its default value.
    /// </summary>
    public void ResetImageAlignment()
    {
      RemoveProperty(c_ImageAlignment);
    }

    /// <summary>
    /// Indicates whether the background is opaque.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.Opaque", "Indicates whether the background is opaque.")]
    [NotifyParentProperty(true)]
    public bool Opaque
    {
      // An unset Opaque falls back to the base style's value, and to true when there is no base,
      // matching c_DefOpaque.
      get { return (bool)GetProperty(c_Opaque, _baseStyle == null || _baseStyle.Opaque); }
      set { SetProperty(c_Opaque, value); }
    }

    /// <summary>
    /// Determines whether the Opaque property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the Opaque should be serialized</returns>
    public bool ShouldSerializeOpaque()
    {
      return HasProperty(c_Opaque);
    }

    /// <summary>
    /// Sets the property Opaque to its default value.
    /// </summary>
    public void ResetOpaque()
    {
      RemoveProperty(c_Opaque);
    }

    /// <summary>
    /// The text rotation.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.Rotation", "The text rotation.")]
    [NotifyParentProperty(true)]
    public ChartRotation Rotation
    {
      get { return (ChartRotation)GetProperty(c_Rotation, _baseStyle == null ? ChartRotation.Rotate0 : _baseStyle.Rotation); }
      set { SetProperty(c_Rotation, value); }
    }

    /// <summary>
    /// Determines whether the Rotation property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the Rotation should be serialized</returns>
    public bool ShouldSerializeRotation()
    {
      return HasProperty(c_Rotation);
    }

    /// <summary>
    /// Sets the property Rotation to its default value.
    /// </summary>
    public void ResetRotation()
    {
      RemoveProperty(c_Rotation);
    }

    /// <summary>
    /// The text vertical alignment.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.VerticalAlignment", "The text vertical alignment.")]
    [NotifyParentProperty(true)]
    public ChartAlignVert VerticalAlignment
    {
      get { return (ChartAlignVert)GetProperty(c_VerticalAlignment, _baseStyle == null ? ChartAlignVert.Center : _baseStyle.VerticalAlignment); }
      set { SetProperty(c_VerticalAlignment, value); }
    }

    /// <summary>
    /// Determines whether the VerticalAlignment property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the VerticalAlignment should be serialized</returns>
    public bool ShouldSerializeVerticalAlignment()
    {
      return HasProperty(c_VerticalAlignment);
    }

    /// <summary>
    /// Sets the property VerticalAlignment to its default value.
    /// </summary>
    public void ResetVerticalAlignment()
    {
      RemoveProperty(c_VerticalAlignment);
    }

    /// <summary>
    /// Indicates whether text is displayed vertically.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("ChartStyle.VerticalText", "Indicates whether text is displayed vertically.")]
    [NotifyParentProperty(true)]
    public bool VerticalText
    {
      // With no base style this falls back to false, matching c_DefVerticalText. Otherwise the
      // base style's value is used.
      get { return (bool)GetProperty(c_VerticalText, _baseStyle != null && _baseStyle.VerticalText); }
      set { SetProperty(c_VerticalText, value); }
    }

    /// <summary>
    /// Determines whether the VerticalText property should be serialized.
    /// This method is called by the Visual Studio designer and is not intended
    /// for use in your code.
    /// </summary>
    /// <returns>True if the VerticalText should be serialized</returns>
    public bool ShouldSerializeVerticalText()
    {
      return HasProperty(c_VerticalText);
    }

    /// <summary>
    /// Sets the property VerticalText to its default value.
    /// </summary>
    public void ResetVerticalText()
    {
      RemoveProperty(c_VerticalText);
    }

    /// <summary>
    /// Assigns from another object.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(ChartObject source)
    {
      // The base copies the property bag. The border and font live outside that bag, so they are
      // copied separately, and only when the source is also a ChartStyle.
      base.AssignFrom(source);
      var style = source as ChartStyle;
      if (style == null) return;
      // Copying into the existing objects keeps their base links and change handlers; the
      // references are not replaced.
      _border.AssignFrom(style._border);
      _font.AssignFrom(style._font);
    }

    internal override bool IsDefault
    {
      // The style counts as default only when the bag, the font and the border all hold no local
      // values. Serialization can then skip the whole style.
      get { return base.IsDefault && !_font.ShouldSerialize() && _border.IsDefault; }
    }

    internal override void ResetProperties()
    {
      // Clears the bag first and then the nested border and font, so that after a reset nothing
      // local remains anywhere.
      base.ResetProperties();
      _border.ResetProperties();
      _font.Reset();
    }
    #endregion

    #region Serialization
    /// <summary>
    /// One static table is shared by all instances. It maps each saved property name to a writer
    /// and a reader.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    private class PropsTable : C1PropsTable<ChartStyle>
    {
      public PropsTable()
      {
        // Each writer checks ShouldSerialize first, so only locally set values are saved. Each
        // reader assigns through the setter, which stores the value locally again, so a save and
        // load keeps the same set/unset state.
        RegisterProp(c_Autowrap,
          (w, o) => { if (o.ShouldSerializeAutowrap()) w.WriteBool(c_Autowrap, o.Autowrap); },
          (r, o) => { o.Autowrap = r.ReadBool(); });
        RegisterProp(c_BackColor,
          (w, o) => { if (o.ShouldSerializeBackColor()) w.WriteColor(c_BackColor, o.BackColor); },
          (r, o) => { o.BackColor = r.ReadColor(); });
        RegisterProp(c_BackColor2,
          (w, o) => { if (o.ShouldSerializeBackColor2()) w.WriteColor(c_BackColor2, o.BackColor2); },
          (r, o) => { o.BackColor2 = r.ReadColor(); });
        RegisterProp(c_ForeColor,
          (w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
          (r, o) => { o.ForeColor = r.ReadColor(); });
        RegisterProp(c_Opaque,
          (w, o) => { if (o.ShouldSerializeOpaque()) w.WriteBool(c_Opaque, o.Opaque); },
          (r, o) => { o.Opaque = r.ReadBool(); });
        RegisterProp(c_VerticalText,
          (w, o) => { if (o.ShouldSerializeVerticalText()) w.WriteBool(c_VerticalText, o.VerticalText); },
          (r, o) => { o.VerticalText = r.ReadBool(); });

        // Enums
        RegisterProp(c_GradientStyle,
          (w, o) => { if (o.ShouldSerializeGradientStyle()) w.WriteEnum(c_GradientStyle, o.GradientStyle); },
          (r, o) => { o.GradientStyle = r.ReadEnum<ChartGradientStyle>(); });
        RegisterProp(c_HatchStyle,
          (w, o) => { if (o.ShouldSerializeHatchStyle()) w.WriteEnum(c_HatchStyle, o.HatchStyle); },
          (r, o) => { o.HatchStyle = r.ReadEnum<ChartHatchStyle>(); });
        RegisterProp(c_HorizontalAlignment,
          (w, o) => { if (o.ShouldSerializeHorizontalAlignment()) w.WriteEnum(c_HorizontalAlignment, o.HorizontalAlignment); },
          (r, o) => { o.HorizontalAlignment = r.ReadEnum<ChartAlignHorz>(); });
        RegisterProp(c_VerticalAlignment,
          (w, o) => { if (o.ShouldSerializeVerticalAlignment()) w.WriteEnum(c_VerticalAlignment, o.VerticalAlignment); },
          (r, o) => { o.VerticalAlignment = r.ReadEnum<ChartAlignVert>(); });
        RegisterProp(c_ImageAlignment,
          (w, o) => { if (o.ShouldSerializeImageAlignment()) w.WriteEnum(c_ImageAlignment, o.ImageAlignment); },
          (r, o) => { o.ImageAlignment = r.ReadEnum<ChartAlignImage>(); });
        RegisterProp(c_Rotation,
          (w, o) => { if (o.ShouldSerializeRotation()) w.WriteEnum(c_Rotation, o.Rotation); },
          (r, o) => { o.Rotation = r.ReadEnum<ChartRotation>(); });

        // Object
        RegisterProp(c_Font,
          (w, o) => { if (o.ShouldSerializeFont()) w.WriteFont(c_Font, o._font); },
          (r, o) => { r.ReadFont(o._font); });
        // Border is written as a nested object with the two flags set to false, and is read back
        // into the owned _border instance.
        RegisterProp(c_Border,
          (w, o) => { if (o.ShouldSerializeBorder()) w.WriteObject(c_Border, o._border, false, false); },
          (r, o) => { r.ReadObject(o._border, null); });
      }
    }
    #endregion
  }
}
