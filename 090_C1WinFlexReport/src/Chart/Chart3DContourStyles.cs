/*
 * Holds the contour colors for a 3D chart owned by a Chart3DGroups instance, as a ColorSet choice
 * plus a custom color list. Both live in one Chart3DColorsCollection, and changes to either are
 * raised as property changes named "ColorSet" or "Colors". Serialization goes through one static
 * props table shared by all instances. ColorSet is written as an enum. Colors is written only for
 * a non-default Custom list, as a comma-separated string of color names that is parsed back on
 * read.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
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
  public class Chart3DContourStyles : ChartObject
  {
    #region Fields

    private const string c_Colors = "Colors";
    private const string c_ColorSet = "ColorSet";
    private const ChartColorSet c_DefColorSet = ChartColorSet.Custom;

    private Chart3DColorsCollection _colors;

    private Chart3DGroups _groups;

    #endregion //Fields

    #region ** Ctors/Init

    internal Chart3DContourStyles(Chart3DGroups groups)
    {
      _groups = groups;
      Init();
    }

    private void Init()
    {
      _colors = new Chart3DColorsCollection(this);
      // Any edit to the collection is raised as a "Colors" change on this object, so listeners on
      // the parent see it.
      _colors.ColorsChanged += (s, e) => OnPropertyChanged(c_Colors);
    }

    #endregion //** Ctors/Init

    #region ** internal Properties

    internal Chart3DGroups Groups
    {
      get { return _groups; }
    }

    #endregion //** internal Properties

    #region ** public Properties

    [C1Description("Chart3DContourStyles.ColorSet", "Predefined color collections for contour styles.")]
    [NotifyParentProperty(true)]
    [DefaultValue(c_DefColorSet)]
    [RefreshProperties(RefreshProperties.All)]
    public ChartColorSet ColorSet
    {
      // There is no separate field: ColorSet is read from and stored in the colors collection.
      get { return _colors.ColorSet; }
      set
      {
        // Assigning the current value returns early, so no "ColorSet" notification is raised.
        if (_colors.ColorSet == value)
        {
          return;
        }
        _colors.ColorSet = value;
        OnPropertyChanged(c_ColorSet);
      }
    }

    [C1Description("Chart3DContourStyles.Colors", "The collection of colors which is used when Chart3DContourStyles.ColorSet property is set to Custom.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Chart3DColorsCollection Colors
    {
      get { return _colors; }
    }

    [OverrideCodeDOM]
    internal bool ShouldSerializeColors()
    {
      // With a predefined ColorSet the custom list is never written, even if it holds colors.
      return ColorSet == ChartColorSet.Custom && !_colors.IsDefault();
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
        // True only when the set is Custom and the custom list is default, because under Custom
        // the second test reduces to the list being default.
        return
          base.IsDefault && ColorSet == ChartColorSet.Custom && !ShouldSerializeColors();
      }
    }

    #endregion //** IDefaultValue

    #region ** IC1Cloneable

    public override void AssignFrom(ChartObject source)
    {
      base.AssignFrom(source);

      Chart3DContourStyles c = source as Chart3DContourStyles;
      // A source of another ChartObject type gets only the base state copied.
      if (c == null)
      {
        return;
      }

      _colors.AssignFrom(c._colors);
    }

    #endregion //** IC1Cloneable

    #region ** private

    private string GetColorsString()
    {
      // Joins the Color items with ", ", so two colors give "X, Y"; items that are not Color are
      // skipped by OfType.
      return string.Join(", ", _colors.OfType<Color>().Select(C1Colors.ColorToString));
    }

    private void SetColorsString(string s)
    {
      // OnChanging is raised around the clear-and-refill and lowered afterwards, the same bracket
      // the ColorSet reader uses.
      _colors.OnChanging = true;
      _colors.Clear();
      Color c;
      // A null or empty string leaves the collection empty.
      if (!string.IsNullOrEmpty(s))
      {
        foreach (var cs in s.Split(','))
        {
          // Trim removes the space that GetColorsString puts after each comma; parts that don't
          // parse as a color are dropped silently.
          if (C1Colors.TryColorFromString(cs.Trim(), out c))
          {
            _colors.Add(c);
          }
        }
      }
      _colors.OnChanging = false;
    }

    #endregion //** private

    #region ** IC1Serializable (imp in props table)

    private class PropsTable : C1PropsTable<Chart3DContourStyles>
    {
      public PropsTable()
      {
        // The reader goes through the ColorSet property, so a loaded value that differs raises a
        // "ColorSet" change.
        RegisterProp(c_ColorSet,
          (w, o) => w.WriteEnum(c_ColorSet, o.ColorSet, c_DefColorSet),
          (r, o) =>
          {
            //this prevents from touching the Colors collection, if they differ
            o._colors.OnChanging = true;
            o.ColorSet = r.ReadEnum<ChartColorSet>();
            o._colors.OnChanging = false;
          });

        // The writer emits nothing unless ShouldSerializeColors holds; the reader replaces the
        // whole list with the parsed colors.
        RegisterProp(c_Colors,
          (w, o) =>
        {
          if (o.ShouldSerializeColors())
          {
            w.WriteString(c_Colors, o.GetColorsString());
          }
        },
          (r, o) => o.SetColorsString(r.ReadString()));
      }
    }

    #endregion //** IC1Serializable (imp in props table)
  }
}
