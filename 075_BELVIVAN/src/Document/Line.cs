/*
 * Describes a line by its dash style, width and colour, with defaults of no dash, width 0 and
 * black. The property setters raise PropertyChanged only when the value actually changes, while
 * Reset, SetProperties and the AssignFrom methods write the fields directly without notifying.
 * Serialization uses a props table whose defaults come from virtual getters, and ActualWidth
 * reports 0 whenever the style is None.
 */
using System.ComponentModel;
using System.Windows.Media;
using SmartAssembly.Attributes;
using BELVIVAN.Core;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Document
{
  /// <summary>
  /// Defines visual attributes of a line.
  /// </summary>
  public class Line : VisualPrimitive, ILine
  {
    #region object model

    internal const DashStyle c_DefStyle = DashStyle.None;
    internal const double c_DefWidth = 0.0;
    internal static readonly Color c_DefColor = ColorEx.Black;
    /// <summary>
    /// A string form of the default colour is kept for the DefaultValue attribute on Color, because
    /// attribute arguments must be constants.
    /// </summary>
    private const string c_DefColorStr = nameof(Colors.Black);

    private DashStyle _style = c_DefStyle;
    private double _width = c_DefWidth;
    private Color _color = c_DefColor;

    public Line()
    { }

    public Line(double width, Color color, DashStyle style)
    {
      _width = width;
      _color = color;
      _style = style;
    }

    #endregion

    #region serialization

    // IC1Serializable

    internal override IC1PropsTable GetPropsTable()
    { return s_PropsTable; }

    /// <summary>
    /// The defaults passed to the writer come from virtual methods, so a derived table can supply
    /// different defaults.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PropsTable : PropsTable<Line>
    {
      private const string c_Style = nameof(Style);
      private const string c_Width = nameof(Width);
      private const string c_Color = nameof(Color);

      public PropsTable()
      {
        RegisterProp(c_Style,
          (w, o) => w.WriteEnum(c_Style, o._style, GetDefStyle()),
          (r, o) => o._style = r.ReadEnum<DashStyle>());
        RegisterProp(c_Width,
          (w, o) => w.WriteDouble(c_Width, o._width, GetDefWidth()),
          (r, o) => o._width = r.ReadDouble());
        RegisterProp(c_Color,
          (w, o) => w.WriteColor(c_Color, o._color, GetDefColor()),
          (r, o) => o._color = r.ReadColor());
      }

      public virtual DashStyle GetDefStyle() => Line.c_DefStyle;

      public virtual double GetDefWidth() => Line.c_DefWidth;

      public virtual Color GetDefColor() => Line.c_DefColor;
    }

    /// <summary>
    /// A single table instance is shared by every Line.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    public bool ShouldSerialize()
    {
      // Colours are compared with ColorEx.AreColorsEqual rather than ==.
      return _style != c_DefStyle ||
        _width != c_DefWidth ||
        !ColorEx.AreColorsEqual(_color, c_DefColor);
    }

    /// <summary>
    /// Restores all three defaults without raising PropertyChanged.
    /// </summary>
    public void Reset()
    {
      _style = c_DefStyle;
      _width = c_DefWidth;
      _color = c_DefColor;
    }

    #endregion

    #region IDeepCloneable, AssignFrom, Compare

    [DoNotObfuscate]
    internal void AssignFrom(ILine source)
    {
      _style = source.Style;
      _width = source.Width;
      _color = source.Color;
    }

    #endregion

    #region C1VisualPrimitive overrides

    public override int GetHashCodeInt()
    {
      // The width is truncated to an int before the XOR, so widths of 0.5 and 0.9 contribute the
      // same value.
      return (int)_style ^ (int)_width ^ _color.GetHashCode();
    }
    #endregion

    #region 

    #region IC1Line

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetProperties(DashStyle style, double width, Color color)
    {
      _style = style;
      _width = width;
      _color = color;
    }

    public override VisualPrimitive CreateSame()
    { return new Line(); }

    public override void AssignFrom(VisualPrimitive source)
    {
      var src = source as Line;
      // A source that is not a Line is ignored.
      if (src == null) return;
      _style = src._style;
      _width = src._width;
      _color = src._color;
    }

    public override bool Compare(VisualPrimitive v)
    {
      var o = v as Line;
      // Width is compared with exact double equality, and colour with AreColorsEqual.
      return o != null && _style == o._style && _width == o._width && ColorEx.AreColorsEqual(_color, o._color);
    }

    [DefaultValue(c_DefStyle)]
    public DashStyle Style
    {
      get => _style;
      set
      {
        if (_style == value) return;
        _style = value;
        OnPropertyChanged(nameof(Style));
      }
    }

    [DefaultValue(c_DefWidth)]
    public double Width
    {
      get => _width;
      set
      {
        if (_width == value) return;
        _width = value;
        OnPropertyChanged(nameof(Width));
      }
    }

    [DefaultValue(typeof(Color), c_DefColorStr)]
    public Color Color
    {
      get => _color;
      set
      {
        if (_color == value) return;
        _color = value;
        OnPropertyChanged(nameof(Color));
      }
    }

    #endregion

    /// <summary>
    /// Get actual line width: returns 0 for DashStyle.None; otherwise returns Width.
    /// </summary>
    [Browsable(false)]
    public double ActualWidth
    {
      get
      {
        // A line with no dash style draws nothing, so its effective width is 0 whatever Width
        // holds.
        if (_style == DashStyle.None) return 0.0;
        return _width;
      }
    }

    #endregion
  }
}
