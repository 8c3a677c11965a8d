/*
 * Holds one color entry for a 3D bar chart: a color plus the row and column it applies to. Setters
 * raise PropertyChanged only when a value really changes. IsDefault, AssignFrom and the static
 * property table all share the same default constants. Chart3DBarColorsCollection sets Parent when
 * the entry is inserted and clears it on remove or clear, so an entry can sit in only one
 * collection at a time.
 */
using C1.Win.C1Document.Serialization;
using C1.Win.Interop;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Bar color.
  /// </summary>
  public class Chart3DBarColor : ChartObject
  {
    private const string c_Color = "Color";
    private const string c_Column = "Column";
    private const string c_Row = "Row";

    /// <summary>
    /// Color is a struct and cannot be a const, so unlike Row and Column it has no DefaultValue
    /// attribute. ShouldSerializeColor and ResetColor give the designer that default information
    /// instead.
    /// </summary>
    private static readonly Color c_DefColor = C1Colors.Transparent;

    private const int c_DefColumn = 0;
    private const int c_DefRow = 0;

    private Color _color = c_DefColor;
    private int _column;
    private int _row;

    /// <summary>
    /// Assigned only by the owning collection. Inserting an entry whose Parent is already non-null
    /// throws ArgumentException.
    /// </summary>
    private Chart3DBarColorsCollection _parent;

    internal Chart3DBarColorsCollection Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }


    #region IRIeModel Members


    /// <summary>
    /// The bar color.
    /// </summary>
    [C1Description("Chart3DBarColor.Color", "The bar color.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color Color
    {
      get { return _color; }
      set
      {
        // An unchanged color returns early, so listeners are not notified for no-op assignments.
        if (C1Colors.AreColorsEqual(_color, value))
          return;

        _color = value;

        OnPropertyChanged(c_Color);
      }
    }


    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscate]
    private bool ShouldSerializeColor()
    {
      // True whenever the color differs from transparent. IsDefault reuses this check, so both
      // agree on what counts as default.
      return !C1Colors.AreColorsEqual(_color, c_DefColor);
    }

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscate]
    private void ResetColor()
    {
      // Goes through the property setter, so resetting a non-transparent color also raises
      // PropertyChanged.
      Color = c_DefColor;
    }
    /// <summary>
    /// The bar row. -1 applies color to all rows.
    /// </summary>
    [C1Description("Chart3DBarColor.Row", "The bar row. -1 applies color to all rows.")]
    [DefaultValue(c_DefRow)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public int Row
    {
      get { return _row; }
      set
      {
        // Any int is stored without a range check. The default is 0, and -1 is the documented "all
        // rows" value.
        if (_row == value)
          return;

        _row = value;

        OnPropertyChanged(c_Row);
      }
    }

    /// <summary>
    /// The bar column. -1 applies color to all columns.
    /// </summary>
    [C1Description("Chart3DBarColor.Column", "The bar column. -1 applies color to all columns.")]
    [DefaultValue(c_DefColumn)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public int Column
    {
      get { return _column; }
      set
      {
        if (_column == value)
          return;

        _column = value;

        OnPropertyChanged(c_Column);
      }
    }
    #endregion

    #region Default
    /// <summary>
    /// Indicates whether current instance has only default values assigned.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        // Every field must match its constant. For example, setting Row to -1 alone makes this
        // false.
        return base.IsDefault &&
          !ShouldSerializeColor() &&
          _row == c_DefRow &&
          _column == c_DefColumn;
      }
    }
    #endregion

    /// <summary>
    /// Assigns from from given object.
    /// </summary>
    /// <param name="source"></param>
    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);

      Chart3DBarColor col = source as Chart3DBarColor;
      if (col == null)
        return;

      // Assigns fields directly, bypassing the setters, so copying raises no PropertyChanged.
      // Parent is not copied. If the source is not a Chart3DBarColor, only the base state is
      // copied.
      _color = col._color;
      _row = col._row;
      _column = col._column;
    }

    #region IC1Serializable Members

    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }


    /// <summary>
    /// Shared by all instances. Each property is registered once, under its name constant, with a
    /// writer and a reader.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : C1PropsTable<Chart3DBarColor>
    {

      public PropsTable()
      {
        // The writer passes the default next to the value. The reader assigns the field directly,
        // so loading raises no change notification.
        RegisterProp(c_Color,                      // For public serialization
         (w, o) => w.WriteColor(c_Color, o._color, c_DefColor),
         (r, o) => o._color = r.ReadColor());

        RegisterProp(c_Row,                      // For public serialization
         (w, o) => w.WriteInt(c_Row, o._row, c_DefRow),
         (r, o) => o._row = r.ReadInt());

        RegisterProp(c_Column,                      // For public serialization
         (w, o) => w.WriteInt(c_Column, o._column, c_DefColumn),
         (r, o) => o._column = r.ReadInt());
      }
    }
    #endregion
  }
}
