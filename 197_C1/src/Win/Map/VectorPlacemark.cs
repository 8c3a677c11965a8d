/*
 * A vector item drawn as a marker with an optional label. It owns a Marker and a label Style, both
 * replaceable, and keeps the current ones wired through SetNotify so their changes reach this
 * placemark. Swapping either one detaches the old object first. It adds a label width and a
 * level-of-detail value to the base item's state, and extends ShouldSerialize and Reset to cover
 * them.
 */
using System;
using System.ComponentModel;
using C1.FlexMap;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
  /// <summary>
  /// Provides a placemark (balloon-image) element to be added to the <see cref="VectorLayer"/>.
  /// </summary>
  public class VectorPlacemark : VectorItem
  {
    private LOD _lod;
    private int _labelWidth;
    private Marker _marker = new Marker();
    private Style _labelStyle = new Style();

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorPlacemark"/> class.
    /// </summary>
    public VectorPlacemark()
    {
      // Wires the marker and label style so their changes propagate to this placemark.
      _marker.SetNotify(this);
      _labelStyle.SetNotify(this);
    }

    /// <summary>
    /// Gets the type of this vector element.
    /// </summary>        
    public override VectorType Type
    {
      get { return VectorType.Placemark; }
    }

    /// <summary>
    /// Gets or sets the maximum width of the label. Zero or negative value to auto determing.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("VectorPlacemark.LabelWidth", "Gets or sets the maximum width of the label. Zero or negative value to auto determing.")]
    [NotifyParentProperty(true)]
    [DefaultValue(0)]
    public int LabelWidth
    {
      get { return _labelWidth; }
      set
      {
        if (_labelWidth == value)
        {
          return;
        }
        _labelWidth = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the style for label.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("VectorPlacemark.LabelStyle", "Gets or sets the style for label.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style LabelStyle
    {
      get { return _labelStyle; }
      set
      {
        // Reference comparison; assigning the same instance does nothing.
        if (_labelStyle == value)
        {
          return;
        }
        // The old style is detached so it stops notifying this placemark even if it is still used
        // elsewhere.
        if (_labelStyle != null)
        {
          _labelStyle.SetNotify(null);
        }

        _labelStyle = value;

        // Null is accepted; the serialization and reset helpers below skip a null style.
        if (_labelStyle != null)
        {
          _labelStyle.SetNotify(this);
        }
        NotifyChanges();
      }
    }


    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeLabelStyle()
    {
      return (_labelStyle != null && _labelStyle.ShouldSerialize());
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetLabelStyle()
    {
      // Resets the existing style in place rather than replacing it; with a null style nothing
      // happens and no notification is raised.
      if (_labelStyle != null)
      {
        _labelStyle.Reset();
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the marker for this placemark.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("VectorPlacemark.Marker", "Gets or sets the marker for this placemark.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Marker Marker
    {
      get { return _marker; }
      set
      {
        if (_marker == value)
        {
          return;
        }
        // Same swap order as LabelStyle: detach the old marker, store the new one, attach it if it
        // is not null, then notify.
        if (_marker != null)
        {
          _marker.SetNotify(null);
        }

        _marker = value;

        if (_marker != null)
        {
          _marker.SetNotify(this);
        }
        NotifyChanges();
      }
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeMarker()
    {
      // A null marker is never serialized.
      return (_marker != null && _marker.ShouldSerialize());
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetMarker()
    {
      if (_marker != null)
      {
        _marker.Reset();
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the level of details of this placemark.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("VectorPlacemark.Lod", "Gets or sets the level of details of this placemark.")]
    [NotifyParentProperty(true)]
    public LOD Lod
    {
      get { return _lod; }
      set
      {
        // Value comparison through Equals, so assigning an equal LOD raises no notification.
        if (_lod.Equals(value))
        {
          return;
        }
        _lod = value;
        NotifyChanges();
      }
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeLod()
    {
      return (!_lod.IsDefault);
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetLod()
    {
      // Goes through the setter, so a notification fires only if the current value differs from a
      // freshly constructed LOD.
      Lod = new LOD();
    }

    internal override bool ShouldSerialize()
    {
      // Adds the placemark's own state to the base item's check; a label width of 0 counts as the
      // default.
      return (base.ShouldSerialize() ||
          _labelWidth != 0 ||
          ShouldSerializeLabelStyle() ||
          ShouldSerializeMarker() ||
          ShouldSerializeLod());
    }

    internal override void Reset()
    {
      // The base reset runs first; the label width is then cleared without notification, while the
      // style, marker and LOD resets may each notify.
      base.Reset();
      _labelWidth = 0;
      ResetLabelStyle();
      ResetMarker();
      ResetLod();
    }
  }
}
