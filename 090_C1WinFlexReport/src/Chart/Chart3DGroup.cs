/*
 * Represents one named group of a 3D chart: a chart type plus five sub-objects (data, bar,
 * contour, elevation and surface) that Init creates once and never replaces. Each sub-object's
 * PropertyChanged is raised again on the group under that sub-object's own name, so one listener
 * on the group sees any nested change. IsDefault, AssignFrom and the static props table all walk
 * the same five sub-objects together with the chart type. When saving, a sub-object is written
 * only if it is not default. When loading, data is read into the existing instance, which keeps
 * the Init subscriptions attached.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

#region ** Requires C1.Win.C1Chart3D.4.dll

using C1.Win.C1Chart3D;

#endregion

namespace C1.Win.FlexReport.Chart
{
  ///<exclude/>
  public class Chart3DGroup : ChartObject
  {
    #region Fields

    private const string c_ChartType = "ChartType";
    private const string c_ChartData = "ChartData";
    private const string c_Bar = "Bar";
    private const string c_Contour = "Contour";
    private const string c_Elevation = "Elevation";
    private const string c_Surface = "Surface";

    /// <summary>
    /// The DefaultValue attribute, IsDefault and the serializer all use this constant, and it
    /// matches the initializer of _chartType.
    /// </summary>
    private const Chart3DType c_DefChartType = Chart3DType.Surface;
    private Chart3DData _chartData;
    private Chart3DBar _bar;
    private Chart3DContour _contour;
    private Chart3DElevation _elevation;
    private Chart3DSurface _surface;
    private Chart3DGroups _groups;

    /// <summary>
    /// Set only by the constructor; there is no setter.
    /// </summary>
    private string _name = string.Empty;
    private Chart3DType _chartType = Chart3DType.Surface;

    #endregion //Fields

    #region ** Ctors/Init

    internal Chart3DGroup(Chart3DGroups groups, string name)
    {
      // _groups must be assigned before Init, because Chart3DData is built from _groups.Chart; a
      // null groups argument makes Init fail there.
      _groups = groups;
      _name = name;
      Init();
    }

    private void Init()
    {
      _chartData = new Chart3DData(_groups.Chart, this);
      _bar = new Chart3DBar(this);
      _contour = new Chart3DContour(this);
      _elevation = new Chart3DElevation(this);
      _surface = new Chart3DSurface(this);

      // Each handler ignores the nested property name and raises only the sub-object's name, e.g.
      // any Bar change arrives on the group as "Bar".
      _chartData.PropertyChanged += (s, e) => OnPropertyChanged(c_ChartData);
      _bar.PropertyChanged += (s, e) => OnPropertyChanged(c_Bar);
      _contour.PropertyChanged += (s, e) => OnPropertyChanged(c_Contour);
      _elevation.PropertyChanged += (s, e) => OnPropertyChanged(c_Elevation);
      _surface.PropertyChanged += (s, e) => OnPropertyChanged(c_Surface);
    }

    #endregion //** Ctors/Init

    #region ** internal Properties

    internal Chart3DGroups Groups
    {
      get { return _groups; }
    }

    internal string Name
    {
      get { return _name; }
    }

    #endregion //** internal Properties

    #region ** public Properties

    [C1Description("Chart3DGroup.ChartType", "The type of chart to be displayed.")]
    [NotifyParentProperty(true)]
    [DefaultValue(c_DefChartType)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DType ChartType
    {
      get { return _chartType; }
      set
      {
        // Equal values return early, so no "ChartType" notification is raised.
        if (_chartType == value)
        {
          return;
        }

        _chartType = value;
        OnPropertyChanged(c_ChartType);
      }
    }

    [C1Description("Chart3DGroup.ChartData", "The data for the chart.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DData ChartData
    {
      get { return _chartData; }
    }

    [OverrideCodeDOM]
    private bool ShouldSerializeChartData()
    {
      // Each ShouldSerialize method lets the designer and the writer skip a sub-object still in
      // its default state.
      return !_chartData.IsDefault;
    }

    [C1Description("Chart3DGroup.Bar", "The object that controls the appearance of a bar chart.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DBar Bar
    {
      get { return _bar; }
    }

    [OverrideCodeDOM]
    private bool ShouldSerializeBar()
    {
      return !_bar.IsDefault;
    }

    [C1Description("Chart3DGroup.Contour", "The type of contouring to be used.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DContour Contour
    {
      get { return _contour; }
    }

    [OverrideCodeDOM]
    private bool ShouldSerializeContour()
    {
      return !_contour.IsDefault;
    }

    [C1Description("Chart3DGroup.Elevation", "The object that controls the three-dimensional appearance of the chart.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DElevation Elevation
    {
      get { return _elevation; }
    }

    [OverrideCodeDOM]
    private bool ShouldSerializeElevation()
    {
      return !_elevation.IsDefault;
    }

    [C1Description("Chart3DGroup.Surface", "The object that controls the appearance of a surface format chart.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DSurface Surface
    {
      get { return _surface; }
    }

    [OverrideCodeDOM]
    private bool ShouldSerializeSurface()
    {
      return !_surface.IsDefault;
    }

    private static readonly PropsTable s_PropsTable = new PropsTable();

    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    #endregion //** public Properties

    #region ** IDefaultValue

    internal override bool IsDefault
    {
      get
      {
        // True only for a Surface chart type with base state and all five sub-objects default; any
        // one change makes the group non-default.
        return
          base.IsDefault && _chartType == c_DefChartType &&
            _chartData.IsDefault && _bar.IsDefault && _contour.IsDefault && _elevation.IsDefault && _surface.IsDefault;
      }
    }

    #endregion //** IDefaultValue

    #region ** IC1Cloneable

    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);

      Chart3DGroup g = source as Chart3DGroup;
      // A source that is not a Chart3DGroup gets only the base state copied.
      if (g == null)
      {
        return;
      }

      // Writes the field directly instead of using the ChartType setter, so this line raises no
      // "ChartType" change.
      _chartType = g._chartType;
      // Each sub-object copies from its counterpart in place, which keeps the event wiring from
      // Init.
      _chartData.AssignFrom(g._chartData);
      _bar.AssignFrom(g._bar);
      _contour.AssignFrom(g._contour);
      _elevation.AssignFrom(g._elevation);
      _surface.AssignFrom(g._surface);
    }

    #endregion //** IC1Cloneable

    #region ** IC1Serializable (imp in props table)

    private class PropsTable : C1PropsTable<Chart3DGroup>
    {
      public PropsTable()
      {
        // The reader also sets the field directly, so loading a chart type raises no "ChartType"
        // change.
        RegisterProp(c_ChartType,
          (w, o) => w.WriteEnum(c_ChartType, o._chartType, c_DefChartType),
          (r, o) => o._chartType = r.ReadEnum<Chart3DType>());

        // ReadObject fills the existing _chartData instead of creating a new one; a new instance
        // would lose the PropertyChanged subscription made in Init.
        RegisterProp(c_ChartData,
          (w, o) =>
          {
            if (o.ShouldSerializeChartData())
            {
              w.WriteObject(c_ChartData, o._chartData);
            }
          },
          (r, o) => r.ReadObject(o._chartData, null));

        // Bar, Contour, Elevation and Surface follow the same pattern: write only when
        // non-default, read into the existing instance.
        RegisterProp(c_Bar,
          (w, o) =>
          {
            if (o.ShouldSerializeBar())
            {
              w.WriteObject(c_Bar, o._bar);
            }
          },
          (r, o) => r.ReadObject(o._bar, null));

        RegisterProp(c_Contour,
          (w, o) =>
          {
            if (o.ShouldSerializeContour())
            {
              w.WriteObject(c_Contour, o._contour);
            }
          },
          (r, o) => r.ReadObject(o._contour, null));

        RegisterProp(c_Elevation,
          (w, o) =>
          {
            if (o.ShouldSerializeElevation())
            {
              w.WriteObject(c_Elevation, o._elevation);
            }
          },
          (r, o) => r.ReadObject(o._elevation, null));

        // When no Surface entry is written, the sub-object keeps its current values on load.
        RegisterProp(c_Surface,
          (w, o) =>
          {
            if (o.ShouldSerializeSurface())
            {
              w.WriteObject(c_Surface, o._surface);
            }
          },
          (r, o) => r.ReadObject(o._surface, null));
      }
    }

    #endregion //** IC1Serializable (imp in props table)
  }
}
