using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines the distance scale of the map.
  /// </summary>
  public class MapDistanceScale : MapSubItem
  {
    private const int DefBarWidth = 2;
    private const bool DefShowMetric = true;
    private const bool DefShowImperial = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="MapDistanceScale"/> class.
    /// </summary>
    internal MapDistanceScale(C1Map map)
    {
      _parentMap = map;
      // Subscribes to the style so that edits to the bar style are passed up through this scale.
      _barStyle.SetNotify(this);
    }

    private readonly C1Map _parentMap;
    private Style _barStyle = new Style();
    private int _barWidth = DefBarWidth;
    private bool _showMetric = DefShowMetric;
    private bool _showImperial = DefShowImperial;

    /// <summary>
    /// Gets or sets the style of the scale bar.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapDistanceScale.BarStyle", "Gets or sets the style of the scale bar.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style BarStyle
    {
      get { return _barStyle; }
      set
      {
        // Null is rejected, so the later null checks on _barStyle always find a value.
        if (value == null) throw new System.ArgumentNullException();
        // The old style is unlinked first, so its later edits no longer notify this scale.
        if (_barStyle != null) _barStyle.SetNotify(null);
        _barStyle = value;
        if (_barStyle != null) _barStyle.SetNotify(this);
        NotifyChanges();
      }
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeBarStyle()
    {
      // Depends only on the style's own state, so a style that equals its defaults is not
      // serialized.
      return _barStyle.ShouldSerialize();
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetBarStyle()
    {
      // The style is reset in place rather than replaced, so its notification link stays.
      _barStyle.Reset();
      NotifyChanges();
    }


    /// <summary>
    /// Gets or sets the width of the scale bar.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapDistanceScale.BarWidth", "Gets or sets the width of the scale bar.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefBarWidth)]
    public int BarWidth
    {
      get { return _barWidth; }
      set
      {
        // BarWidth has no range check; zero or negative values are stored as given.
        if (_barWidth == value) return;
        _barWidth = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether show the scale bar which has imperial unit.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapDistanceScale.ShowImperial", "Gets or sets a value indicating whether show the scale bar which has imperial unit.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefShowImperial)]
    public bool ShowImperial
    {
      get { return _showImperial; }
      set
      {
        if (_showImperial == value) return;
        _showImperial = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether show the scale bar which has metric unit.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapDistanceScale.ShowMetric", "Gets or sets a value indicating whether show the scale bar which has metric unit.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefShowMetric)]
    public bool ShowMetric
    {
      get { return _showMetric; }
      set
      {
        if (_showMetric == value) return;
        _showMetric = value;
        NotifyChanges();
      }
    }

    //serialization
    internal override bool ShouldSerialize()
    {
      // Any single non-default value causes the whole scale to be serialized.
      return base.ShouldSerialize() ||
        _barWidth != DefBarWidth ||
        _showImperial != DefShowImperial ||
        _showMetric != DefShowMetric ||
        _barStyle.ShouldSerialize();
    }

    internal override void Reset()
    {
      base.Reset();
      // Fields are set directly, so these resets raise no notification of their own; ResetBarStyle
      // raises one at the end.
      _barWidth = DefBarWidth;
      _showImperial = DefShowImperial;
      _showMetric = DefShowMetric;
      ResetBarStyle();
    }
  }
}
