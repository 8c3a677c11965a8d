/*
 * Base for vector map elements: it holds geometry, visibility, a tracking flag, a user tag and a
 * style, and calls NotifyChanges when they change. Geometry comes either from a GeoGeometry object
 * or from an encoded string that is decoded on assignment. Each of the two setters clears the
 * other source, and the Geometry getter returns whichever one is set. The owned Style reports its
 * changes to this item through SetNotify. ShouldSerialize and Reset let the containing layer test
 * an item against its defaults and restore them.
 */
using System;
using System.ComponentModel;
using C1.FlexMap;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
  /// <summary>
  /// Provides a base class for defining new vector elements.
  /// </summary>
  public abstract class VectorItem : NotifyObject
  {
    private const bool DefVisible = true;
    private const bool DefTrack = true;

    /// <summary>
    /// Holds a directly assigned geometry; _geometryData holds the encoded string and
    /// _geometryDataGeometry its decoded result, and each setter clears the other source.
    /// </summary>
    private GeoGeometry _geometry;
    private string _geometryData;
    private GeoGeometry _geometryDataGeometry;
    private bool _visible = DefVisible;
    private bool _track = DefTrack;
    private object _tag;

    /// <summary>
    /// Each item owns its own Style instance, which is never replaced.
    /// </summary>
    private readonly Style _style = new Style();

    /// <summary>
    /// Initialize a new instance of the <see cref="VectorItem"/> class. 
    /// </summary>
    protected VectorItem()
    {
      // Wires the style so its changes propagate to this item.
      _style.SetNotify(this);
    }

    /// <summary>
    /// Gets or sets arbitrary user-defined data.
    /// </summary>
    [C1Category("Data")]
    [C1Description("VectorItem.Tag", "Gets or sets arbitrary user-defined data.")]
    [NotifyParentProperty(true)]
    [TypeConverter(typeof(StringConverter))]
    [DefaultValue(null)]
    public object Tag
    {
      get { return _tag; }
      set
      {
        // Reference comparison on object, so two equal but separately boxed values still count as
        // a change and notify.
        if (_tag == value)
        {
          return;
        }
        _tag = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets the type of this vector element.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("VectorItem.Type", "Gets the type of this vector element.")]
    [NotifyParentProperty(false)]
    [Browsable(false)]
    public abstract VectorType Type
    {
      get;
    }

    /// <summary>
    /// Gets or sets the geometry for this vector element.
    /// </summary>
    [C1Category("Data")]
    [C1Description("VectorItem.Geometry", "Gets or sets the geometry for this vector element.")]
    [NotifyParentProperty(true)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public GeoGeometry Geometry
    {
      get
      {
        // A directly assigned geometry takes priority; otherwise the geometry decoded from
        // GeometryData is returned, and null when neither is set.
        var geometry = _geometry;
        if (geometry == null)
        {
          geometry = _geometryDataGeometry;
          if (geometry == null)
          {
            geometry = null;
          }
        }
        return geometry;
      }
      set
      {
        // Assigning Geometry discards any encoded string so the two sources cannot disagree; it
        // notifies even when the value is unchanged.
        _geometryData = null;
        _geometryDataGeometry = null;
        _geometry = value;
        NotifyChanges();
      }
    }


    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeGeometry()
    {
      // Only a directly assigned geometry counts here; the item-level ShouldSerialize checks
      // GeometryData instead.
      return (_geometry != null);
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetGeometry()
    {
      Geometry = null;
    }

    /// <summary>
    /// Gets or sets the geometry data as Based-64 encoded string.
    /// </summary>
    [C1Category("Data")]
    [C1Description("VectorItem.GeometryData", "Gets or sets the geometry data as Based-64 encoded string.")]
    [NotifyParentProperty(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter(typeof(GeometryDataConverter))]
    public string GeometryData
    {
      get { return _geometryData; }
      set
      {
        _geometry = null;
        _geometryData = value;
        // A null or empty string clears the decoded geometry; any other string is decoded once
        // here, not on each read of Geometry.
        _geometryDataGeometry = string.IsNullOrEmpty(value) ? null : WkCoder.FromBase64String(value);
        NotifyChanges();
      }
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeGeometryData()
    {
      // An empty string still counts as set, since only null is tested.
      return (_geometryData != null);
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetGeometryData()
    {
      GeometryData = null;
    }

    /// <summary>
    /// Gets or sets the visibility of this vector element.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("VectorItem.Visible", "Gets or sets the visibility of this vector element.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefVisible)]
    public bool Visible
    {
      get { return _visible; }
      set
      {
        if (_visible == value)
        {
          return;
        }
        _visible = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets a value indicates whether should be used to auto center and zoom.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("VectorItem.Track", "Gets or sets a value indicates whether should be used to auto center and zoom.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefTrack)]
    public bool Track
    {
      get { return _track; }
      set
      {
        if (_track == value)
        {
          return;
        }
        _track = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets the style for this vector element.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("VectorItem.Style", "Gets the style for this vector element.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style Style
    {
      get { return _style;}
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeStyle()
    {
      // Serialization of the style depends entirely on the style's own check.
      return _style.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetStyle()
    {
      _style.Reset();
      NotifyChanges();
    }

    internal virtual bool ShouldSerialize()
    {
      // An item needs serializing when it is hidden, untracked, tagged, carries encoded geometry
      // or has a non-default style; a geometry assigned only through Geometry does not count.
      return (!_visible ||
        !_track ||
        _tag != null ||
        ShouldSerializeGeometryData() ||
        ShouldSerializeStyle());
    }

    internal virtual void Reset()
    {
      // These fields are reset without notification; ResetGeometryData and ResetStyle each notify,
      // and ResetGeometryData also clears a directly assigned Geometry.
      _visible = DefVisible;
      _track = DefTrack;
      _tag = null;
      ResetGeometryData();
      ResetStyle();
    }
  }
}
