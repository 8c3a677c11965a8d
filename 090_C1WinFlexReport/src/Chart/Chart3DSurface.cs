/*
 * Holds a chart group's 3D surface mesh settings: whether row and column mesh lines show, and two
 * integer filters for how often they are drawn. Setters store a value and raise OnPropertyChanged
 * only when it changes. IsDefault, AssignFrom and the shared static PropsTable all cover the same
 * four fields, so a new property must be added to each of them and to the name and default
 * constants.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// A strong-typed class holding properties of the 3D chart surface.
  /// </summary>
  public class Chart3DSurface : ChartObject
  {
    #region Constructor
    /// <summary>
    /// Internal, so only code in this assembly creates instances, each bound to the Chart3DGroup
    /// passed in, which AssignFrom never replaces.
    /// </summary>
    internal Chart3DSurface(Chart3DGroup group)
    {
      _group = group;
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Gets the group object owning this instance.
    /// </summary>
    internal Chart3DGroup Group
    {
      get { return _group; }
    }

    #endregion

    #region Public ChartObject Properties

    /// <summary>
    /// Gets or sets the frequency with which column mesh lines are drawn.
    /// </summary>
    [C1Description("Chart3DSurface.ColumnMeshFilter", "The frequency with which column mesh lines are drawn.")]
    [DefaultValue(c_DefColumnMeshFilter)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public int ColumnMeshFilter
    {
      get { return _columnMeshFilter; }
      set
      {
        // Any int is accepted here, including the default 0 and negative values; the setter
        // enforces no range.
        if (_columnMeshFilter == value) return;
        _columnMeshFilter = value;
        OnPropertyChanged(c_ColumnMeshFilter);
      }
    }

    /// <summary>
    /// Gets or sets whether the column mesh lines should appear.
    /// </summary>
    [C1Description("Chart3DSurface.IsColumnMeshShowing", "Indicates whether the column mesh lines should appear.")]
    [DefaultValue(c_DefIsColumnMeshShowing)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool IsColumnMeshShowing
    {
      get { return _isColumnMeshShowing; }
      set
      {
        if (_isColumnMeshShowing == value) return;
        _isColumnMeshShowing = value;
        OnPropertyChanged(c_IsColumnMeshShowing);
      }
    }

    /// <summary>
    /// Gets or sets whether the row mesh lines should appear.
    /// </summary>
    [C1Description("Chart3DSurface.IsRowMeshShowing", "Indicates whether the row mesh lines should appear.")]
    [DefaultValue(c_DefIsRowMeshShowing)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool IsRowMeshShowing
    {
      get { return _isRowMeshShowing; }
      set
      {
        if (_isRowMeshShowing == value) return;
        _isRowMeshShowing = value;
        OnPropertyChanged(c_IsRowMeshShowing);
      }
    }

    /// <summary>
    /// Gets or sets the frequency with which row mesh lines are drawn.
    /// </summary>
    [C1Description("Chart3DSurface.RowMeshFilter", "The frequency with which row mesh lines are drawn.")]
    [DefaultValue(c_DefRowMeshFilter)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public int RowMeshFilter
    {
      get { return _rowMeshFilter; }
      set
      {
        if (_rowMeshFilter == value) return;
        _rowMeshFilter = value;
        OnPropertyChanged(c_RowMeshFilter);
      }
    }

    #endregion

    #region Privates

    // default values:
    private const int c_DefColumnMeshFilter = 0;
    /// <summary>
    /// All four defaults are const, so the DefaultValue attributes use them directly and no
    /// ShouldSerialize or Reset pairs are needed, unlike the color properties of Chart3DElevation.
    /// </summary>
    private const bool c_DefIsColumnMeshShowing = true;
    private const bool c_DefIsRowMeshShowing = true;
    private const int c_DefRowMeshFilter = 0;

    // fields:
    private int _columnMeshFilter;
    private int _rowMeshFilter;
    private Chart3DGroup _group;
    private bool _isColumnMeshShowing = c_DefIsColumnMeshShowing;
    private bool _isRowMeshShowing = c_DefIsRowMeshShowing;

    // properties:
    internal override bool IsDefault
    {
      get
      {
        // True only when the base state and all four values equal their defaults; setting
        // RowMeshFilter to 2 alone makes it false.
        return base.IsDefault &&
          _columnMeshFilter == c_DefColumnMeshFilter &&
          _isColumnMeshShowing == c_DefIsColumnMeshShowing &&
          _isRowMeshShowing == c_DefIsRowMeshShowing &&
          _rowMeshFilter == c_DefRowMeshFilter;
      }
    }

    // serialization:
    private const string c_ColumnMeshFilter = "ColumnMeshFilter";
    private const string c_IsColumnMeshShowing = "IsColumnMeshShowing";
    private const string c_IsRowMeshShowing = "IsRowMeshShowing";
    private const string c_RowMeshFilter = "RowMeshFilter";
    // This is how we optimize the serialized code.
    private static readonly PropsTable s_PropsTable = new PropsTable();
    private class PropsTable : C1PropsTable<Chart3DSurface>
    {
        public PropsTable()
        {
            // Readers write the fields directly, so loading raises no OnPropertyChanged. Each
            // writer receives the field value together with its default constant.
            RegisterProp(c_IsColumnMeshShowing,
                    (w, o) => w.WriteBool(c_IsColumnMeshShowing, o._isColumnMeshShowing, c_DefIsColumnMeshShowing),
                    (r, o) => o._isColumnMeshShowing = r.ReadBool());

            RegisterProp(c_IsRowMeshShowing,
                    (w, o) => w.WriteBool(c_IsRowMeshShowing, o._isRowMeshShowing, c_DefIsRowMeshShowing),
                    (r, o) => o._isRowMeshShowing = r.ReadBool());

            RegisterProp(c_ColumnMeshFilter,
                    (w, o) => w.WriteInt(c_ColumnMeshFilter, o._columnMeshFilter, c_DefColumnMeshFilter),
                    (r, o) => o._columnMeshFilter = r.ReadInt());

            RegisterProp(c_RowMeshFilter,
                    (w, o) => w.WriteInt(c_RowMeshFilter, o._rowMeshFilter, c_DefRowMeshFilter),
                    (r, o) => o._rowMeshFilter = r.ReadInt());

        }
    }

    /// <summary>
    /// Assigns values from another object.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(ChartObject source)
    {
      // If source is not a Chart3DSurface, only the base values are copied. The mesh fields are
      // then assigned without notifications, and _group is never copied.
      base.AssignFrom(source);
      Chart3DSurface e = source as Chart3DSurface;
      if (e == null) return;
      _columnMeshFilter = e._columnMeshFilter;
      _isColumnMeshShowing = e._isColumnMeshShowing;
      _isRowMeshShowing = e._isRowMeshShowing;
      _rowMeshFilter = e._rowMeshFilter;
    }

    /// <summary>
    /// Every instance returns the same static table, so all surfaces serialize through one set of
    /// registrations.
    /// </summary>
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #endregion
  }
}
