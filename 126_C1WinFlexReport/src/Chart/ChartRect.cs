using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using WindowsRect = System.Drawing.Rectangle;
using ComPoint = C1.Win.Interop.Point;
using ComSize = C1.Win.Interop.Size;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// The ChartRect class extends the ChartObject class by adding positioning parameters.
  /// </summary>
  public class ChartRect : ChartObject
  {
    #region Fields

    /// <summary>
    /// The default the visibility is compared with to decide whether it is saved; SetDefaultVisible
    /// changes it, so an element hidden by default saves nothing while hidden.
    /// </summary>
    private bool _defVisible = true;
    private bool _visible = true;
    private ComPoint _location = c_DefLocation;
    private ComSize _size = c_DefSize;

    /// <summary>
    /// (-1, -1) means no explicit position, so the element is autopositioned until a non-negative
    /// location is set.
    /// </summary>
    private static readonly ComPoint c_DefLocation = new ComPoint(-1, -1);
    private static readonly ComSize c_DefSize = new ComSize(-1, -1);

    #endregion Fields

    #region Serialization

    /// <summary>
    /// One table is shared by all instances; GetPropsTable returns it so the serializer writes and
    /// reads the properties registered here.
    /// </summary>
    private static readonly PropsTable<ChartRect> s_PropsTable = new PropsTable<ChartRect>();
    private const string c_Visible = "Visible";
    private const string c_Location = "Location";
    private const string c_Size = "Size";
    private const string c_Left = "Left";
    private const string c_Top = "Top";
    private const string c_Width = "Width";
    private const string c_Height = "Height";

    internal class PropsTable<T> : C1PropsTable<T>
      where T : ChartRect
    {
      public PropsTable()
      {
        // Visible is written only when it differs from the current default, so on load a missing
        // entry leaves whatever default the owner set before reading.
        RegisterProp( c_Visible,
          delegate( C1WriterBase w, T o ) { if ( o.ShouldSerializeVisible() ) w.WriteBool( c_Visible, o._visible ); },
          delegate( C1ReaderBase r, T o ) { o._visible = r.ReadBool(); } );

        // Location and size are saved as four separate numbers, each skipped when it equals its -1
        // default; a loaded file can therefore set X without Y, leaving Y at -1.
        RegisterProp( c_Left,
          delegate( C1WriterBase w, T o ) { w.WriteDouble( c_Left, o._location.X, c_DefLocation.X ); },
          delegate( C1ReaderBase r, T o ) { o._location.X = r.ReadDouble(); } );

        RegisterProp( c_Top,
          delegate( C1WriterBase w, T o ) { w.WriteDouble( c_Top, o._location.Y, c_DefLocation.Y ); },
          delegate( C1ReaderBase r, T o ) { o._location.Y = r.ReadDouble(); } );

        RegisterProp( c_Width,
          delegate( C1WriterBase w, T o ) { w.WriteDouble( c_Width, o._size.Width, c_DefSize.Width ); },
          delegate( C1ReaderBase r, T o ) { o._size.Width = r.ReadDouble(); } );

        RegisterProp( c_Height,
          delegate( C1WriterBase w, T o ) { w.WriteDouble( c_Height, o._size.Height, c_DefSize.Height ); },
          delegate( C1ReaderBase r, T o ) { o._size.Height = r.ReadDouble(); } );
      }
    }

    #endregion Serialization

    #region Inner Props

    /// <summary>
    /// Determines whether to reset the <see cref="Visible"/> property.
    /// </summary>
    /// <returns>True if the <see cref="Visible"/> property has been changed and needs archiving, false otherwise.</returns>
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeVisible()
    {
      // Compares with the per-instance default, not with true, so a hidden-by-default element
      // counts as unchanged while hidden.
      return _visible != _defVisible;
    }


    // Used at design-time only.
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    void ResetVisible()
    {
      Visible = _defVisible;
    }

    /// <summary>
    /// Determines whether to reset the <see cref="Location"/> property.
    /// </summary>
    /// <returns>True if the <see cref="Location"/> property has been changed and needs archiving, false otherwise.</returns>
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeLocation()
    {
      return _location != c_DefLocation;
    }

    // Used at design-time only.
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    void ResetLocation()
    {
      Location = c_DefLocation;
    }

    /// <summary>
    /// Determines whether to reset the <see cref="Size"/> property.
    /// </summary>
    /// <returns>True if the <see cref="Size"/> property has been changed and needs archiving, false otherwise.</returns>
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal bool ShouldSerializeSize()
    {
      return _size != c_DefSize;
    }

    // Used at design-time only.
    [System.Reflection.Obfuscation( Exclude = true )]
    [SmartAssembly.Attributes.DoNotObfuscate]
    void ResetSize()
    {
      Size = c_DefSize;
    }

    #endregion Inner Props

    #region Visible property

    /// <summary>
    /// Gets or sets the visibility of the element.
    /// </summary>
    [C1Description( "ChartRect.Visible", "The visibility of the element." )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    public bool Visible
    {
      get
      {
        return _visible;
      }
      set
      {
        // Setting the same value raises no PropertyChanged, so listeners see only real changes.
        if ( _visible == value )
          return;
        _visible = value;
        OnPropertyChanged( c_Visible );
      }
    }

    /// <summary>
    /// Sets the default visibility value to the specified one.
    /// It is intended to serve mainly for the internal chart elements.
    /// </summary>
    /// <param name="visible">The new default visibility.</param>
    internal void SetDefaultVisible( bool visible )
    {
      // Sets the current value too, so the element stays in its default state and
      // ShouldSerializeVisible returns false right after this call.
      _visible = _defVisible = visible;
    }

    #endregion Visible property

    #region Location and Size properties

    /// <summary>
    /// Gets or sets the location of the element.
    /// </summary>
    /// <remarks>
    /// Non-negative values indicate explicit position in chart client coordinates.<br/>
    /// Negative values allow autopositioning.
    /// </remarks>
    [C1Description( "ChartRect.Location", "The location of the element. Non-negative values indicate explicit position in chart client coordinates. Negative values allow autopositioning." )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    [TypeConverter( typeof( PointConverter ) )]
    public virtual ComPoint Location
    {
      get
      {
        return _location;
      }
      set
      {
        if ( _location == value )
          return;
        _location = value;
        OnPropertyChanged( c_Location );
      }
    }

    /// <summary>
    /// Gets or sets the size of the element.
    /// </summary>
    /// <remarks>
    /// Non-negative values indicate explicit width and height in chart client coordinates.<br/>
    /// Negative values allow autopositioning.
    /// </remarks>
    [C1Description( "ChartRect.Size", "The size of the element. Non-negative values indicate explicit width and height in chart client coordinates. Negative values allow autopositioning." )]
    [NotifyParentProperty( true )]
    [RefreshProperties( RefreshProperties.All )]
    [TypeConverter( typeof( SizeConverter ) )]
    public ComSize Size
    {
      get
      {
        return _size;
      }
      set
      {
        if ( _size == value )
          return;
        _size = value;
        OnPropertyChanged( c_Size );
      }
    }

    #endregion Location and Size properties

    #region Internal

    /// <summary>
    /// True only when nothing here or in the base differs from the defaults, so an untouched
    /// element can be left out entirely.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        return base.IsDefault &&
          !ShouldSerializeVisible() &&
          !ShouldSerializeLocation() &&
          !ShouldSerializeSize();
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
      // The base part is copied even when the source is not a ChartRect; the position fields then
      // keep their own values.
      base.AssignFrom( source );
      ChartRect rect = source as ChartRect;
      if ( rect == null )
        return;

      // Fields are assigned directly, so no PropertyChanged is raised during the copy.
      _visible = rect._visible;
      _location = rect._location;
      _size = rect._size;

      // The default is copied as well, so the copy decides what to save the same way the source
      // does.
      _defVisible = rect._defVisible;
    }

    #endregion Public

    #region Old Serialization

    // Used by the Serialization mechanism.
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #endregion Old Serialization
  }
}
