/*
 * Holds the grid-line settings of a 2D chart on top of the common line style: automatic spacing, a
 * fixed spacing in data units, and visibility. The internal constructor gives grid lines their own
 * default color and dash pattern. Setters raise OnPropertyChanged only on a real change.
 * IsDefault, AssignFrom and the static PropsTable each cover the same three fields, so a new field
 * has to be added to all three.
 */
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using Reports = C1.Win.FlexReport.Design.Strings;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Specifies the appearance of Gridline.
  /// </summary>
  public class Chart2DGridStyle : ChartLineStyle
  {
    /// <summary>
    /// One table is shared by every instance, and GetPropsTable returns it, so serialization of the
    /// three grid fields does not build a table per object.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    /// <summary>
    /// Specifies whether gridline spacing is calculated automatically.
    /// </summary>
    [C1Description("Chart2DGridStyle.AutoSpacing", "Specifies whether gridline spacing is calculated automatically.")]
    [DefaultValue(true)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool AutoSpacing
    {
      get
      {
        return _autoSpacing;
      }

      set
      {
        // An equal value returns early, so assigning the current value raises no
        // OnPropertyChanged; every setter here follows the same pattern.
        if (_autoSpacing == value)
          return;
        _autoSpacing = value;
        OnPropertyChanged(c_AutoSpacing);
      }
    }

    /// <summary>
    /// Gridline spacing in data coordinate units.
    /// </summary>
    [C1Description("Chart2DGridStyle.Spacing", "Gridline spacing in data coordinate units.")]
    [DefaultValue(0d)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public double Spacing
    {
      get
      {
        return _spacing;
      }

      set
      {
        if (_spacing == value)
          return;
        _spacing = value;
        OnPropertyChanged(c_Spacing);
      }
    }

    /// <summary>
    /// Grid line visibility.
    /// </summary>
    [C1Description("Chart2DGridStyle.Visible", "Grid line visibility.")]
    [DefaultValue(false)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool Visible
    {
      get
      {
        return _visible;
      }

      set
      {
        if (_visible == value)
          return;
        _visible = value;
        OnPropertyChanged(c_Visible);
      }
    }

    #region Internal

    internal Chart2DGridStyle()
    {
      // Grid lines start from their own line defaults rather than the base style's: the given
      // color and a dashed pattern, applied through the base SetDef methods.
      Init();
    }

    private void Init()
    {
      SetDefColor(C1Colors.FromRgb(211, 211, 211));
      SetDefPattern(ChartLinePattern.Dash);
    }

    #endregion // Internal

    /// <override/>
    internal override bool IsDefault
    {
      get
      {
        // True only when the base line style is default and all three grid fields equal their
        // defaults; these literals must stay in step with c_DefAutoSpacing, c_DefSpacing,
        // c_DefVisible and the field initializers.
        return base.IsDefault && _autoSpacing &&
          _spacing == 0d && !_visible;
      }
    }

    /// <override/>
    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);
      Chart2DGridStyle cs = source as Chart2DGridStyle;
      // A source of another ChartObject type gets only its base line settings copied.
      if (cs == null)
        return;
      // Fields are copied directly, bypassing the setters, so no property-change notifications
      // fire for them.
      _autoSpacing = cs._autoSpacing;
      _spacing = cs._spacing;
      _visible = cs._visible;
    }

    /// <override/>
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    private class PropsTable : PropsTable<Chart2DGridStyle>
    {
      public PropsTable()
      {
        // Each writer passes the default constant together with the value; each reader assigns the
        // field directly, so loading raises no change notifications.
        RegisterProp(c_AutoSpacing, (w, o) => w.WriteBool(c_AutoSpacing, o._autoSpacing, c_DefAutoSpacing)
        , (r, o) => o._autoSpacing = r.ReadBool());
        RegisterProp(c_Visible, (w, o) => w.WriteBool(c_Visible, o._visible, c_DefVisible)
        , (r, o) => o._visible = r.ReadBool());
        RegisterProp(c_Spacing, (w, o) => w.WriteDouble(c_Spacing, o._spacing, c_DefSpacing)
        , (r, o) => o._spacing = r.ReadDouble());
      }
    }

    #region Constants

    private const string c_AutoSpacing = "AutoSpacing";
    private const string c_Spacing = "Spacing";
    private const string c_Visible = "Visible";
    private const bool c_DefAutoSpacing = true;
    private const double c_DefSpacing = 0d;
    private const bool c_DefVisible = false;

    #endregion

    #region Fields

    private bool _autoSpacing = true;
    private double _spacing = 0d;
    private bool _visible = false;

    #endregion
  }
}
