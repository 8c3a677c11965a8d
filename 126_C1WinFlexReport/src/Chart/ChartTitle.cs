using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using WindowsRect = System.Drawing.Rectangle;
using WindowsImage = System.Drawing.Image;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// The ChartTitle class extends the ChartRect class by adding content, style, and compass properties.
  /// </summary>
  public class ChartTitle : ChartRect
  {
    #region Fields

    private readonly ChartField _chart;

    /// <summary>
    /// The style object is created once and never replaced; loading and AssignFrom write into it,
    /// so the change handler hooked in Init stays attached.
    /// </summary>
    private readonly ChartStyle _style = new ChartStyle();
    private string _text = c_DefText;
    private string _rtf = c_DefRtf;
    private PictureHolder _image;

    private ChartCompass _defCompass;
    private ChartCompass _compass;

    /// <summary>
    /// Text and Rtf are both default when empty; the writers skip null or empty strings, so a null
    /// value is not saved and loads back as empty.
    /// </summary>
    private const string c_DefText = "";
    private const string c_DefRtf = "";

    #endregion Fields

    #region Serialization

    private static readonly PropsTable<ChartTitle> s_PropsTable = new PropsTable<ChartTitle>();
    private const string c_Compass = "Compass";
    private const string c_Style = "Style";
    private const string c_Text = "Text";
    private const string c_Rtf = "Rtf";
    private const string c_Image = "Image";

    internal new class PropsTable<T> : ChartRect.PropsTable<T>
      where T : ChartTitle
    {
      public PropsTable()
      {
        // Written only when it differs from the default compass, which must be set with
        // SetDefaultCompass before loading for a missing entry to mean the same placement.
        RegisterProp( c_Compass,
          delegate( C1WriterBase w, T o ) { w.WriteEnum( c_Compass, o._compass, o._defCompass ); },
          delegate( C1ReaderBase r, T o ) { o._compass = r.ReadEnum<ChartCompass>(); } );

        RegisterProp( c_Text,
          delegate( C1WriterBase w, T o ) { w.WriteIfNotNullOrEmpty( c_Text, o._text ); },
          delegate( C1ReaderBase r, T o ) { o._text = r.ReadString(); } );

        RegisterProp( c_Rtf,
          delegate( C1WriterBase w, T o ) { w.WriteIfNotNullOrEmpty( c_Rtf, o._rtf ); },
          delegate( C1ReaderBase r, T o ) { o._rtf =r.ReadString(); } );

        // The style is read into the existing instance rather than replacing it, keeping its base
        // style and event hookup.
        RegisterProp( c_Style,
          delegate( C1WriterBase w, T o ) { if ( o.ShouldSerializeStyle() ) w.WriteObject( c_Style, o._style, false ); },
          delegate( C1ReaderBase r, T o ) { r.ReadObject( o._style ); } );

        // A fresh holder is created on each load and replaces any earlier image; with no Image
        // entry the field stays as it was.
        RegisterProp( c_Image,
          delegate( C1WriterBase w, T o ) { if ( o._image != null ) w.WriteObject( c_Image, o._image, false ); },
          delegate( C1ReaderBase r, T o ) { PictureHolder image = PictureHolder.FromObject( null ); r.ReadObject( image ); o._image = image; } );
      }
    }

    #endregion Serialization

    #region Ctors

    /// <summary>
    /// Creates a new instance of the ChartTitle class that is part of the specified chart field.
    /// </summary>
    /// <param name="chart">The chart field.</param>
    internal ChartTitle( ChartField chart )
    {
      _chart = chart;
      // Needs the chart to exist, since the style takes the chart's default style as its base.
      Init();
    }

    private void Init()
    {
      _style.SetBaseStyle( _chart.DefaultStyle );

      // Any change inside the style is reported as a change of this title's Style property.
      _style.PropertyChanged += delegate( object s, System.ComponentModel.PropertyChangedEventArgs e )
      {
        OnPropertyChanged( c_Style );
      };
    }

    #endregion Ctors

    #region Inner Props

    /// <summary>
    /// Sets the default compass value to the specified one.
    /// </summary>
    /// <param name="compass">The new default compass.</param>
    internal void SetDefaultCompass( ChartCompass compass )
    {
      // Sets the current value too, so the title starts out unchanged and its compass is not
      // saved.
      _compass = _defCompass = compass;
    }

    /// <summary>
    /// Determines whether to reset the <see cref="Compass"/> property.
    /// </summary>
    /// <returns>True if the <see cref="Compass"/> property has been changed and needs archiving, false otherwise.</returns>
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    bool ShouldSerializeCompass()
    {
      return _compass != _defCompass;
    }

    // Used at design-time only.
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    void ResetCompass()
    {
      Compass = _defCompass;
    }

    /// <summary>
    /// Determines whether to reset the <see cref="Style"/> property.
    /// </summary>
    /// <returns>True if the <see cref="Style"/> property has been changed and needs archiving, false otherwise.</returns>
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    bool ShouldSerializeStyle()
    {
      // A style that differs from its base counts as changed even though the Style reference
      // itself never changes.
      return !_style.IsDefault;
    }

    // Used at design-time only.
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    void ResetStyle()
    {
      // Resets the style's own settings in place; the object and its base style are kept.
      _style.ResetProperties();
    }

    #endregion Inner Props

    #region Internal Props
    
    internal ChartField Chart
    {
      get
      {
        return _chart;
      }
    }
    
    #endregion Internal Props

    #region Public Props

    /// <summary>
    /// Gets or sets the general positioning of the title.
    /// </summary>
    [C1Description( "ChartTitle.Compass", "The general positioning of the title." )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    public ChartCompass Compass
    {
      get
      {
        return _compass;
      }
      set
      {
        if ( _compass == value )
          return;
        _compass = value;
        OnPropertyChanged( c_Compass );
      }
    }

    /// <summary>
    /// Gets the style of the title.
    /// </summary>
    [C1Description( "ChartTitle.Style", "The style of the title." )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    public ChartStyle Style
    {
      get
      {
        return _style;
      }
    }

    /// <summary>
    /// Gets or sets the title text.
    /// </summary>
    /// <remarks>
    /// The text is used unless the <see cref="ChartTitle.Rtf"/> property is not empty.
    /// </remarks>
    [C1Description( "ChartTitle.Text", "The title text (used unless the Rtf property is not empty)." )]
    [DefaultValue( c_DefText )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        if ( _text == value )
          return;
        _text = value;
        OnPropertyChanged( c_Text );
      }
    }

    /// <summary>
    /// Gets or sets the RTF title string.
    /// </summary>
    /// <remarks>
    /// The RTF string overrides the <see cref="ChartTitle.Text"/> property if specified.
    /// </remarks>
    [C1Description( "ChartTitle.Rtf", "The RTF title string (if specified, overrides the Text property)." )]
    [DefaultValue( c_DefRtf )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    public string Rtf
    {
      get
      {
        return _rtf;
      }
      set
      {
        if ( _rtf == value )
          return;
        _rtf = value;
        OnPropertyChanged( c_Rtf );
      }
    }

    /// <summary>
    /// Gets or sets the title image.
    /// </summary>
    [C1Description( "ChartTitle.Image", "The title image." )]
    [DefaultValue( null )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    public object Image
    {
      get
      {
        return _image;
      }
      set
      {
        // Leaves the image untouched when the new value refers to the same picture, avoiding a new
        // holder and a change notice.
        if ( PictureHolder.IsSameAs( _image, value ) )
          return;
        // Relative image paths are resolved against the report's base path, so the chart must
        // belong to a report when an image is set.
        _image = PictureHolder.FromObject( value, C1FlexReport.GetActualBasePath( _chart.ParentReport ) );
        OnPropertyChanged( c_Image );
      }
    }

    #endregion Public Props

    #region Internal

    internal override bool IsDefault
    {
      get
      {
        // Image null is the default; any assigned holder, even an empty one, makes the title
        // non-default.
        return base.IsDefault &&
          !ShouldSerializeCompass() &&
          _style.IsDefault &&
          _text == c_DefText &&
          _rtf == c_DefRtf &&
          _image == null;
      }
    }

    #endregion Internal

    #region Public

    /// <summary>
    /// Assigns another chart element to this element.
    /// </summary>
    /// <param name="source">The source object to assign.</param>
    public override void AssignFrom( ChartObject source )
    {
      base.AssignFrom( source );
      ChartTitle chTitle = source as ChartTitle;
      if ( chTitle == null )
        return;

      // Fields are assigned directly, so only the style's own handler may raise notices during the
      // copy.
      _compass = chTitle._compass;
      _text = chTitle._text;
      _rtf = chTitle._rtf;
      // Copies into the existing style rather than sharing the source's instance, so later edits
      // to one do not affect the other.
      _style.AssignFrom( chTitle._style );
      PictureHolder.Assign( ref _image, chTitle._image );

      // The default compass is copied so the copy saves the compass under the same rule as the
      // source.
      _defCompass = chTitle._defCompass;
    }

    #endregion Public

    #region Internal

    // Used by the Serialization mechanism.
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #endregion Internal
  }
}
