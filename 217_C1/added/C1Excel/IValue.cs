// Written from the callers in this folder: a cell value wrapped together with a link.
namespace C1.C1Excel
{
  /// <summary>
  /// A cell value that carries more than the plain value (a hyperlink, a formula).
  /// </summary>
  internal interface IValue
  {
    object Value { get; set; }
    string Link { get; set; }
  }

  /// <summary>
  /// A plain value with a hyperlink.
  /// </summary>
  internal class XLLink : IValue, System.ICloneable
  {
    public object Value { get; set; }
    public string Link { get; set; }
    public object Clone() { return MemberwiseClone(); }
  }

  /// <summary>
  /// A drawing placed in a cell; such cells write no value.
  /// </summary>
  internal class XLShape
  {
  }
}
