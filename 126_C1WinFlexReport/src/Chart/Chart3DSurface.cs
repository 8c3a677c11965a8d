/*
 * Holds the mesh-line settings of a 3D chart surface that belongs to a Chart3DGroup. Two flags say
 * whether row and column mesh lines appear, and two integers set how often each kind of line is
 * drawn. Setters raise PropertyChanged only on a real change. IsDefault and the property table use
 * the same default constants. The owning group is fixed at construction; it is neither copied by
 * AssignFrom nor serialized.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Represents chart 3D surface – grid lines, ranges etc.
  /// </summary>
  public class Chart3DSurface : ChartObject
  {
    private const string c_ColumnMeshFilter = "ColumnMeshFilter";
    private const string c_IsColumnMeshShowing = "IsColumnMeshShowing";
    private const string c_IsRowMeshShowing = "IsRowMeshShowing";
    private const string c_RowMeshFilter = "RowMeshFilter";

    /// <summary>
    /// These constants must match the field initial values. The filter fields rely on the CLR zero
    /// default, while the flags are initialized explicitly to true. They also feed the DefaultValue
    /// attributes, IsDefault and the serialization defaults, so all of these change together.
    /// </summary>
    private const int c_DefColumnMeshFilter = 0;
    private const bool c_DefIsColumnMeshShowing = true;
    private const bool c_DefIsRowMeshShowing = true;
    private const int c_DefRowMeshFilter = 0;

    private int _columnMeshFilter;
    private int _rowMeshFilter;
    private Chart3DGroup _group;
    private Boolean _isColumnMeshShowing = c_DefIsColumnMeshShowing;
    private Boolean _isRowMeshShowing = c_DefIsRowMeshShowing;

    /// <summary>
    /// Internal, so only code in this assembly creates a surface, handing it the group that owns
    /// it.
    /// </summary>
    internal Chart3DSurface(Chart3DGroup group)
    {
      _group = group;
    }

    /// <summary>
    /// No setter, so a surface stays tied to the group it was created with.
    /// </summary>
    internal Chart3DGroup Group
    {
      get { return _group; }
    }

    #region IRIeModel Members
    /// <summary>
    /// The frequency with which column mesh lines are drawn.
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
        // Equal values return early and raise nothing. Other values, including zero and negatives,
        // are stored unchecked.
        if (_columnMeshFilter == value)
          return;

        _columnMeshFilter = value;

        OnPropertyChanged(c_ColumnMeshFilter);
      }
    }

    /// <summary>
    /// Indicates whether the column mesh lines should appear.
    /// </summary>
    [C1Description("Chart3DSurface.IsColumnMeshShowing", "Indicates whether the column mesh lines should appear.")]
    [DefaultValue(c_DefIsColumnMeshShowing)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Boolean IsColumnMeshShowing
    {
      get { return _isColumnMeshShowing; }
      set
      {
        // Avoids redundant notifications when the designer reassigns the same flag.
        if (_isColumnMeshShowing == value)
          return;

        _isColumnMeshShowing = value;

        OnPropertyChanged(c_IsColumnMeshShowing);
      }
    }

    /// <summary>
    /// Indicates whether the row mesh lines should appear.
    /// </summary>
    [C1Description("Chart3DSurface.IsRowMeshShowing", "Indicates whether the row mesh lines should appear.")]
    [DefaultValue(c_DefIsRowMeshShowing)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Boolean IsRowMeshShowing
    {
      get { return _isRowMeshShowing; }
      set
      {
        // Same early-return rule as the column flag, so PropertyChanged fires only when the row
        // mesh visibility actually flips.
        if (_isRowMeshShowing == value)
          return;

        _isRowMeshShowing = value;

        OnPropertyChanged(c_IsRowMeshShowing);
      }
    }

    /// <summary>
    /// The frequency with which row mesh lines are drawn.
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
        // No range check is applied; whatever int is given becomes the row filter.
        if (_rowMeshFilter == value)
          return;

        _rowMeshFilter = value;

        OnPropertyChanged(c_RowMeshFilter);
      }
    }

    #endregion

    internal override bool IsDefault
    {
      get
      {
        // True only when the base state is default and all four settings equal their constants.
        // For example, turning IsRowMeshShowing off makes this false.
        return base.IsDefault &&
                _columnMeshFilter == c_DefColumnMeshFilter &&
                _isColumnMeshShowing == c_DefIsColumnMeshShowing &&
                _isRowMeshShowing == c_DefIsRowMeshShowing &&
                _rowMeshFilter == c_DefRowMeshFilter;
      }
    }

    /// <summary>
    /// Assigns from from given object.
    /// </summary>
    /// <param name="source"></param>
    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);
      // A source of another ChartObject type only gets the base copy, and the method returns
      // early.
      Chart3DSurface s = source as Chart3DSurface;
      if (s == null)
        return;

      // Fields are copied without the setters, so no PropertyChanged is raised. The group
      // reference stays as it was.
      _columnMeshFilter = s._columnMeshFilter;
      _isColumnMeshShowing = s._isColumnMeshShowing;
      _isRowMeshShowing = s._isRowMeshShowing;
      _rowMeshFilter = s._rowMeshFilter;
    }

    #region IC1Serializable Members

    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }


    /// <summary>
    /// Built once and shared by every surface; GetPropsTable hands out this single instance.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : C1PropsTable<Chart3DSurface>
    {

      public PropsTable()
      {
        // Each registration pairs a writer, which passes the default beside the value, with a
        // reader that sets the field directly and skips change notification.
        RegisterProp(c_IsColumnMeshShowing,                      // For public serialization
         (w, o) => w.WriteBool(c_IsColumnMeshShowing, o._isColumnMeshShowing, c_DefIsColumnMeshShowing),
         (r, o) => o._isColumnMeshShowing = r.ReadBool());

        RegisterProp(c_IsRowMeshShowing,                         // For public serialization
         (w, o) => w.WriteBool(c_IsRowMeshShowing, o._isRowMeshShowing, c_DefIsRowMeshShowing),
         (r, o) => o._isRowMeshShowing = r.ReadBool());

        RegisterProp(c_ColumnMeshFilter,                      // For public serialization
         (w, o) => w.WriteInt(c_ColumnMeshFilter, o._columnMeshFilter, c_DefColumnMeshFilter),
         (r, o) => o._columnMeshFilter = r.ReadInt());

        // The row filter is read back as a plain int, with the same lack of range checking as its
        // setter.
        RegisterProp(c_RowMeshFilter,                         // For public serialization
         (w, o) => w.WriteInt(c_RowMeshFilter, o._rowMeshFilter, c_DefRowMeshFilter),
         (r, o) => o._rowMeshFilter = r.ReadInt());
      }
    }
    #endregion
  }
}
