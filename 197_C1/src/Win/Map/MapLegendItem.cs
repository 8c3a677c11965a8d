/*
 * Describes one legend entry: its graphic kind, its marker shape or custom shape, and its label,
 * size and style. Each setter ignores a value equal to the current one and otherwise notifies the
 * container. The style and any custom shape are hooked to notify this item, so their own edits
 * propagate as well. Inside a MapLegendItemsCollection the container is that collection, which
 * forwards changes on to the legend.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using C1.FlexMap;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines the item shows in legend.
  /// </summary>
  public class MapLegendItem : NotifyObject, ICustomShapeHolder
  {
    private const MapLegendItemKind DefKind = MapLegendItemKind.None;
    /// <summary>
    /// SizeF cannot be a const, so the default is static readonly and Size has no DefaultValue
    /// attribute; ShouldSerializeSize and ResetSize take its place for the designer.
    /// </summary>
    private static readonly SizeF DefSize = new SizeF(10, 10);
    private const MarkerShape DefShape = MarkerShape.None;

    private MapLegendItemKind _kind = DefKind;
    private MarkerShape _shape = DefShape;
    private CustomShape _customShape;
    private string _label = string.Empty;
    private SizeF _size = DefSize;
    private readonly Style _style = new Style();
    /// <summary>
    /// Initializes a new instance of the <see cref="MapLegendItem"/> class.
    /// </summary>
    public MapLegendItem()
    {
      // The style is readonly and is hooked only here, so its edits notify this item for the whole
      // life of the item.
      _style.SetNotify(this);
    }

    /// <summary>
    /// Gets the style for this legend item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapLegendItem.Style", "Gets the style for this legend item.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style Style
    {
      get { return _style; }
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeStyle()
    {
      return _style.ShouldSerialize();
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetStyle()
    {
      _style.Reset();
      NotifyChanges();
    }

    /// <summary>
    /// Gets or sets the graphic kind of this legend item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapLegendItem.Kind", "Gets or sets the graphic kind of this legend item.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefKind)]
    public MapLegendItemKind Kind
    {
      get { return _kind; }
      set
      {
        if (_kind == value) return;
        _kind = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the caption of this legend item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapLegendItem.Label", "Gets or sets the caption of this legend item.")]
    [NotifyParentProperty(true)]
    [DefaultValue("")]
    public string Label
    {
      get { return _label; }
      set
      {
        // Strings are compared by value, but null and the empty string differ, so setting null on
        // an empty label still notifies.
        if (_label == value) return;
        _label = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the shape for marker legend item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapLegendItem.Shape", "Gets or sets the shape for marker legend item.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefShape)]
    public MarkerShape Shape
    {
      get { return _shape; }
      set
      {
        if (_shape == value) return;
        _shape = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the custom shape if <see cref="Shape"/> property is <see cref="MarkerShape.Custom"/>.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapLegendItem.CustomShape", "Gets or sets the custom shape if Shape property is Custom.")]
    [NotifyParentProperty(true)]
    [TypeConverter(typeof(CustomShapeConverter))]
    public CustomShape CustomShape
    {
      get { return _customShape; }
      set
      {
        if (_customShape == value) return;
        // The old shape is unhooked before it is replaced, so a discarded shape no longer notifies
        // this item.
        if (_customShape != null)
          _customShape.SetNotify(null);
        _customShape = value;
        if (_customShape != null)
          _customShape.SetNotify(this);
        // A change is reported only while Shape is Custom. For example, with Shape None, assigning
        // a MarkerImageShape stores and hooks it but raises nothing. Later setting Shape to Custom
        // notifies through the Shape setter.
        if (_shape == MarkerShape.Custom)
          NotifyChanges();
      }
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeCustomShape()
    {
      // Any non-null custom shape is saved, whatever Shape is set to.
      return _customShape != null;
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetCustomShape()
    {
      // This goes through the setter, so the old shape is unhooked as well as cleared.
      CustomShape = null;
    }

    /// <summary>
    /// Gets or sets the size of this legend item.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapLegendItem.Size", "Gets or sets the size of this legend item.")]
    [NotifyParentProperty(true)]
    public SizeF Size
    {
      get { return _size; }
      set
      {
        if (_size == value) return;
        _size = value;
        NotifyChanges();
      }
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeSize()
    {
      // Width and height are compared separately, so only exactly (10, 10) is left unsaved.
      return _size != DefSize;
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetSize()
    {
      Size = DefSize;
    }


    internal virtual bool ShouldSerialize()
    {
      // This is true when any property differs from its default, including any change inside the
      // style.
      return _kind != DefKind || _shape != DefShape || !string.IsNullOrEmpty(_label) || ShouldSerializeCustomShape() || ShouldSerializeSize() || ShouldSerializeStyle();
    }

    internal virtual void Reset()
    {
      // Kind, Shape and Label are written straight to fields, so none of them raises a
      // notification of its own.
      _kind = DefKind;
      _shape = DefShape;
      _label = string.Empty;
      // Shape was already set to None above, so the CustomShape setter sees a non-Custom shape and
      // unhooks the old shape without notifying.
      ResetCustomShape();
      // This notifies only when the size was not already (10, 10), while ResetStyle always
      // notifies.
      ResetSize();
      ResetStyle();
    }
  }
}
