using System.ComponentModel;
using C1.Win.Map.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines a layer in <see cref="C1Map"/> control.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class MapLayer : NotifyObject
  {
    /// <summary>
    /// Zoom limits range from 0 to 20 by default, and MinZoom is kept at or below MaxZoom.
    /// </summary>
    private const double DefMinZoom = 0;
    private const double DefMaxZoom = 20;
    private const bool DefVisible = true;
    private C1Map _parentMap;
    private string _name = string.Empty;
    private bool _visible = DefVisible;
    private double _minZoom = DefMinZoom;
    private double _maxZoom = DefMaxZoom;
    /// <summary>
    /// Gets or sets the parent map which contains this layer.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("MapLayer.ParentMap", "Gets or sets the parent map which contains this layer.")]
    [NotifyParentProperty(false)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1Map ParentMap
    {
      get { return _parentMap; }
      // Set by MapLayersCollection when the layer is added or removed; it raises no notification.
      set { _parentMap = value; }
    }

    /// <summary>
    /// Gets or sets the visibility of this layer.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapLayer.Visible", "Gets or sets the visibility of this layer.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefVisible)]
    public bool Visible
    {
      get { return _visible; }
      set
      {
        if (_visible == value) return;
        _visible = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the minimum zoom which can show this layer.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapLayer.MinZoom", "Gets or sets the minimum zoom which can show this layer.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefMinZoom)]
    public double MinZoom
    {
      get { return _minZoom; }
      set
      {
        if (_minZoom == value) return;
        // A minimum above the current maximum is clamped to the maximum. With MaxZoom 20, setting
        // 25 stores 20.
        if (value > _maxZoom)
          value = _maxZoom;
        _minZoom = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the maximum zoom which can show this layer.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MapLayer.MaxZoom", "Gets or sets the maximum zoom which can show this layer.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefMaxZoom)]
    public double MaxZoom
    {
      get { return _maxZoom; }
      set
      {
        if (_maxZoom == value) return;
        // A maximum below the current minimum is clamped up to it, so MinZoom never exceeds
        // MaxZoom.
        if (value < _minZoom)
          value = _minZoom;
        _maxZoom = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the name of this layer.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("MapLayer.Name", "Gets or sets the name of this layer.")]
    [NotifyParentProperty(true)]
    [DefaultValue("")]
    public string Name
    {
      get { return _name; }
      // Renaming does not notify, because the name has no effect on drawing.
      set { _name = value; }
    }
    internal virtual bool ShouldSerialize()
    {
      return !_visible || _maxZoom != DefMaxZoom || _minZoom != DefMinZoom || !string.IsNullOrEmpty(_name);
    }

    internal virtual void Reset()
    {
      _visible = DefVisible;
      // Fields are written directly, so the clamping rules are skipped and no notification is
      // raised.
      _maxZoom = DefMaxZoom;
      _minZoom = DefMinZoom;
      _name = string.Empty;
    }
  }
}
