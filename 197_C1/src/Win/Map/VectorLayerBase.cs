using System.ComponentModel;
using System.Linq;
using C1.FlexMap;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
  /// <summary>
  /// Provides a base class for defining new vector layers.
  /// </summary>
  public abstract class VectorLayerBase : MapLayer
  {
    private const LabelVisibility DefLabelVisibility = LabelVisibility.Hidden;
    private const double DefOpacity = 1d;
    private const bool DefTrack = true;

    /// <summary>
    /// A single flag, not a counter. Nested BeginUpdate calls are ended by the first EndUpdate.
    /// </summary>
    private bool _updating;

    private LabelVisibility _labelVisibility = LabelVisibility.Hidden;
    private double _opacity = DefOpacity;
    private bool _track = DefTrack;

    private readonly Style _style = new Style();
    private readonly Style _labelStyle = new Style();
    private readonly VectorItemsCollection _items = new VectorItemsCollection();

    /// <summary>
    /// Initialize a new instance of <see cref="VectorLayerBase"/> class.
    /// </summary>
    protected VectorLayerBase()
    {
      // The layer registers itself with its styles and item collection, so edits to them reach
      // this layer's notification.
      _style.SetNotify(this);
      _labelStyle.SetNotify(this);
      // The collection keeps a back-reference to its owning layer.
      _items.Layer = this;
      _items.SetNotify(this);
    }

    /// <summary>
    /// Gets the collection of vector items displayed in this layer.
    /// </summary>
    internal VectorItemsCollection InternalItems
    {
      get { return _items; }
    }

    /// <summary>
    /// Gets or sets the opacity of the layer, from 1 (opaque; default) to 0 (transparent).
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("VectorLayerBase.Opacity", "Gets or sets the opacity of the layer, from 1 (opaque; default) to 0 (transparent).")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefOpacity)]
    public double Opacity
    {
      get { return _opacity; }
      set
      {
        if (_opacity == value)
        {
          return;
        }
        _opacity = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets a value indicates whether should be used to auto center and zoom.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("VectorLayerBase.Track", "Gets or sets a value indicates whether should be used to auto center and zoom.")]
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
    /// Gets or sets the visibility of the placemark labels.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("VectorLayerBase.LabelVisibility", "Gets or sets the visibility of the placemark labels.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefLabelVisibility)]
    public LabelVisibility LabelVisibility
    {
      get { return _labelVisibility; }
      set
      {
        if (_labelVisibility == value)
        {
          return;
        }
        _labelVisibility = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets the default style for this vector layer items.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("VectorLayerBase.Style", "Gets the default style for this vector layer items.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style Style
    {
      get { return _style;}
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeStyle()
    {
      return _style.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetStyle()
    {
      _style.Reset();
      NotifyChanges();
    }

    /// <summary>
    /// Gets the default style for labels in this vector layer items.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("VectorLayerBase.LabelStyle", "Gets the default style for labels in this vector layer items.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style LabelStyle
    {
      get { return _labelStyle; }
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeLabelStyle()
    {
      return _labelStyle.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetLabelStyle()
    {
      _labelStyle.Reset();
      NotifyChanges();
    }

    #region Updating

    /// <summary>
    /// Notifies this control that a form or field initialization is beginning and updates should be suspended.
    /// </summary>
    public void BeginUpdate()
    {
      // While the flag is set, every change notification from this layer is dropped, not queued.
      _updating = true;
    }

    /// <summary>
    /// Notifies this control that a form or field initialization is ending and updates should be resumed.
    /// </summary>
    public void EndUpdate()
    {
      _updating = false;
      // Raises one notification to cover all changes made during the update.
      NotifyChanges();
    }

    #endregion

    protected override void NotifyChanges()
    {
      // Suppressing the notification here also covers notifications from styles and items, because
      // they report through this layer.
      if (_updating)
      {
        return;
      }
      base.NotifyChanges();
    }

    /// <summary>
    /// Any single non-default setting makes the layer serializable. The defaults for track,
    /// visibility and opacity are compared directly.
    /// </summary>
    internal override bool ShouldSerialize()
    {
      return (base.ShouldSerialize() ||
        !_track ||
        _labelVisibility != DefLabelVisibility ||
        _opacity != DefOpacity ||
        ShouldSerializeStyle() ||
        ShouldSerializeLabelStyle());
    }

    /// <summary>
    /// Fields are assigned directly to avoid one notification each. The style resets that follow
    /// still notify.
    /// </summary>
    internal override void Reset()
    {
      base.Reset();
      _track = DefTrack;
      _labelVisibility = DefLabelVisibility;
      _opacity = DefOpacity;
      ResetStyle();
      ResetLabelStyle();
    }
  }
}
