/*
 * Wraps a range in a proxy that implements IStyle, so code written against styles can work on a
 * range's cells directly. Almost every formatting member reads and writes the matching property on
 * the wrapped range, so a change made through the proxy lands on the cells at once.
 */
using GrapeCity.Documents.Excel;

namespace C1.Win.FlexGrid
{
  static class RangeExtension
  {
    public static IStyle GetStyle(this IRange range)
    {
      return new ProxyStyle(range);
    }

    private class ProxyStyle : IStyle
    {
      private IRange _owner;

      public ProxyStyle(IRange range)
      { 
        _owner = range;
      }

      bool IStyle.AddIndent { get => _owner.AddIndent; set => _owner.AddIndent = value; }
      IBorders IStyle.Borders => _owner.Borders;
      /// <summary>
      /// A proxy is never a built-in style.
      /// </summary>
      bool IStyle.BuiltIn => false;

      IFont IStyle.Font => _owner.Font;
      bool IStyle.FormulaHidden { get => _owner.FormulaHidden; set => _owner.FormulaHidden = value; }
      HorizontalAlignment IStyle.HorizontalAlignment { get => _owner.HorizontalAlignment; set => _owner.HorizontalAlignment = value; }
      /// <summary>
      /// The Include flags are plain auto-properties kept only in this proxy. They start false and
      /// are never passed on to the range.
      /// </summary>
      bool IStyle.IncludeAlignment { get; set; }
      bool IStyle.IncludeBorder { get; set; }
      bool IStyle.IncludeFont { get; set; }
      bool IStyle.IncludeNumber { get; set; }
      bool IStyle.IncludePatterns { get; set; }
      bool IStyle.IncludeProtection { get; set; }
      int IStyle.IndentLevel { get => _owner.IndentLevel; set => _owner.IndentLevel = value; }
      IInterior IStyle.Interior => _owner.Interior; 
      bool IStyle.Locked { get => _owner.Locked; set => _owner.Locked = value; }
      /// <summary>
      /// The name comes from this proxy's default hash code, so it belongs to this instance, not to
      /// the range.
      /// </summary>
      string IStyle.Name => GetHashCode().ToString();
      string IStyle.NumberFormat { get => _owner.NumberFormat; set => _owner.NumberFormat = value; }
      int IStyle.Orientation { get => _owner.Orientation; set => _owner.Orientation = value; }

      bool IStyle.ShrinkToFit { get => _owner.ShrinkToFit; set => _owner.ShrinkToFit = value; }
      VerticalAlignment IStyle.VerticalAlignment { get => _owner.VerticalAlignment; set => _owner.VerticalAlignment = value; }
      bool IStyle.WrapText { get => _owner.WrapText; set => _owner.WrapText = value; }

      /// <summary>
      /// There is no separate style object to remove, so this does nothing and reports false.
      /// </summary>
      bool IStyle.Delete()
      {
        return false;
      }

      public void FromJson(string json)
      {
        _owner.FromJson(json);
      }

      public string ToJson()
      {
        return _owner.ToJson();
      }
    }
  }
}
