/*
 * Chart2DValueLabel adds five display settings to a chart value label: appearance, background
 * color, color, a grid line flag and marker size. Each setter returns early when the value is
 * unchanged and otherwise raises OnPropertyChanged with the name constant declared for that
 * property. The same constants key the entries in a single static props table, whose writers are
 * given the default values. IsDefault and AssignFrom each chain to ChartValueLabel first, so Value
 * and Text always go along with the fields declared here.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Chart {
  /// <summary>
  /// Represents the value label on the <see cref="Chart2DAxis"/> property.
  /// </summary>
  public class Chart2DValueLabel : ChartValueLabel {
    /// <summary>
    /// Each name serves both as the change notification name and as the serialization key.
    /// </summary>
    private const string c_Appearance = "Appearance";
    private const string c_BackColor = "BackColor";
    private const string c_Color = "Color";
    private const string c_GridLine = "GridLine";
    private const string c_MarkerSize = "MarkerSize";

    private const ChartValueLabelAppearance c_DefAppearancne = ChartValueLabelAppearance.Label;
    /// <summary>
    /// Color cannot be a DefaultValue attribute argument, so the two color defaults are static
    /// readonly fields and use ShouldSerialize and Reset methods in place of the attribute.
    /// </summary>
    private static readonly Color c_DefBackColor = C1Colors.Transparent;
    private static readonly Color c_DefColor = C1Colors.Transparent;
    private const bool c_DefGridLine = false;
    /// <summary>
    /// The MarkerSize summary gives twips: 120 twips is one twelfth of an inch at 1440 twips per
    /// inch.
    /// </summary>
    private const double c_DefMarkerSize = 120;

    private ChartValueLabelAppearance _appearance;
    /// <summary>
    /// The appearance of ChartValueLabel.
    /// </summary>
    #region
    [C1Description("Chart2DValueLabel.Appearance", "The appearance of Chart2DValueLabel.")]
    [DefaultValue(c_DefAppearancne)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartValueLabelAppearance Appearance {
      get { return _appearance; }
      set {
        if (_appearance == value) return;
        _appearance = value;
        OnPropertyChanged(c_Appearance);
      }
    }
    #endregion Appearance

    private Color _backColor = c_DefBackColor;
    /// <summary>
    /// The background color of ChartValueLabel.
    /// </summary>
    #region
    [C1Description("Chart2DValueLabel.BackColor", "The background color of Chart2DValueLabel.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color BackColor {
      get { return _backColor; }
      set {
        // Colors are compared through C1Colors.AreColorsEqual rather than Color equality, both
        // here and in IsDefault and ShouldSerializeBackColor.
        if (C1Colors.AreColorsEqual(_backColor, value)) return;
        _backColor = value;
        OnPropertyChanged(c_BackColor);
      }
    }

    /// <summary>
    /// ShouldSerializeBackColor and ResetBackColor follow the component model naming pattern, which
    /// is found by reflection from the property name, so renaming either one breaks designer
    /// serialization and reset.
    /// </summary>
    [Obfuscation(Exclude = true)]
    private bool ShouldSerializeBackColor() { return !C1Colors.AreColorsEqual(_backColor, c_DefBackColor); }
    [Obfuscation(Exclude = true)]
    private void ResetBackColor() { BackColor = c_DefBackColor; }
    #endregion BackColor

    private Color _color = c_DefColor;
    /// <summary>
    /// The color of ChartValueLabel.
    /// </summary>
    #region
    [C1Description("Chart2DValueLabel.Color", "The color of Chart2DValueLabel.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color Color {
      get { return _color; }
      set {
        if (C1Colors.AreColorsEqual(_color, value)) return;
        _color = value;
        OnPropertyChanged(c_Color);
      }
    }

    /// <summary>
    /// Same naming pattern as for BackColor, bound to the Color property.
    /// </summary>
    [Obfuscation(Exclude = true)]
    private bool ShouldSerializeColor() { return !C1Colors.AreColorsEqual(_color, c_DefColor); }
    [Obfuscation(Exclude = true)]
    private void ResetColor() { Color = c_DefColor; }
    #endregion Color

    private bool _gridLine = c_DefGridLine;
    /// <summary>
    /// Specifies whether a grid line is drawn at the ChartValueLabel.
    /// </summary>
    #region
    [C1Description("Chart2DValueLabel.GridLine", "Specifies whether a grid line is drawn at the Chart2DValueLabel.")]
    [DefaultValue(c_DefGridLine)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool GridLine {
      get { return _gridLine; }
      set {
        if (_gridLine == value) return;
        _gridLine = value;
        OnPropertyChanged(c_GridLine);
      }
    }
    #endregion GridLine

    private double _markerSize = c_DefMarkerSize;
    /// <summary>
    /// The marker size of ChartValueLabel, in twips.
    /// </summary>
    #region
    [C1Description("Chart2DValueLabel.MarkerSize", "The marker size of Chart2DValueLabel, in twips.")]
    [DefaultValue(c_DefMarkerSize)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    [TypeConverter(typeof(Design.PageUnitConverter))]
    public double MarkerSize {
      get { return _markerSize; }
      set {
        if (_markerSize == value) return;
        _markerSize = value;
        OnPropertyChanged(c_MarkerSize);
      }
    }
    #endregion MarkerSize

    internal override bool IsDefault {
      get {
        // True only when Value and Text from the base class and all five local fields still equal
        // their defaults.
        return base.IsDefault
              && _appearance == c_DefAppearancne
              && C1Colors.AreColorsEqual(_backColor, c_DefBackColor)
              && C1Colors.AreColorsEqual(_color, c_DefColor)
              && _gridLine == c_DefGridLine
              && _markerSize == c_DefMarkerSize;
      }
    }

    /// <summary>
    /// Copies all properties values from <paramref name="source"/>.
    /// </summary>
    /// <param name="source">The source to copy.</param>
    public override void AssignFrom(ChartObject source) {
      // Fields are copied directly rather than through the setters, so no change notifications are
      // raised for them. A source that is not a Chart2DValueLabel copies only the base class
      // state.
      base.AssignFrom(source);
      Chart2DValueLabel vl = source as Chart2DValueLabel;
      if (vl == null) return;
      _appearance = vl._appearance;
      _backColor = vl._backColor;
      _color = vl._color;
      _gridLine = vl._gridLine;
      _markerSize = vl._markerSize;
    }

    /// <summary>
    /// A single table is shared by every instance because it holds delegates that take the object
    /// as an argument, not per-object state.
    /// </summary>
    static readonly PropsTable s_PropsTable = new PropsTable();

    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable() {
      return s_PropsTable;
    }
    
    /// <summary>
    /// The base PropsTable constructor runs first and registers Value and Text, so this table
    /// carries both the base class entries and the entries registered below.
    /// </summary>
    private class PropsTable : PropsTable<Chart2DValueLabel> {
      public PropsTable() {
        RegisterProp(c_Appearance,
            (w, o) => w.WriteEnum(c_Appearance, o._appearance, c_DefAppearancne),
            (r, o) => o._appearance = r.ReadEnum<ChartValueLabelAppearance>()
        );
        // Readers assign the field directly, so loading a value raises no change notification.
        RegisterProp(c_BackColor,
            (w, o) => w.WriteColor(c_BackColor, o._backColor, c_DefBackColor),
            (r, o) => o._backColor = r.ReadColor()
        );
        RegisterProp(c_Color,
            (w, o) => w.WriteColor(c_Color, o._color, c_DefColor),
            (r, o) => o._color = r.ReadColor()
        );
        RegisterProp(c_MarkerSize,
            (w, o) => w.WriteDouble(c_MarkerSize, o._markerSize, c_DefMarkerSize),
            (r, o) => o._markerSize = r.ReadDouble()
        );
        RegisterProp(c_GridLine,
            (w, o) => w.WriteBool(c_GridLine, o._gridLine, c_DefGridLine),
            (r, o) => o._gridLine = r.ReadBool()
        );
      }
    }
  } // class Chart2DValueLabel
} // namespace C1.Win.FlexReport.Chart
