/*
 * Pairs a highlighted range with the colors to draw it in. C1HighlightAttrs is a value type
 * holding a background and a foreground color. C1FragmentHighlight stores an arbitrary range
 * object together with a copy of the attributes, and both are fixed once the constructor has run.
 */
using System;
using BELVIVAN.Core;

namespace BELVIVAN.Document
{
  /// <summary>
  /// Specifies attributes of highlighted text.
  /// </summary>
  public struct C1HighlightAttrs
  {
    /// <summary>
    /// A default-constructed struct leaves both colors at default(Color), with all four channels
    /// zero.
    /// </summary>
    private System.Windows.Media.Color _backColor;
    private System.Windows.Media.Color _foreColor;

    /// <summary>
    /// Gets or sets background color of highlighted text.
    /// </summary>
    public System.Windows.Media.Color BackColor
    {
      get { return _backColor; }
      set { _backColor = value; }
    }
    /// <summary>
    /// Gets or sets foreground (text) color of highlighted text.
    /// </summary>
    public System.Windows.Media.Color ForeColor
    {
      get { return _foreColor; }
      set { _foreColor = value; }
    }
  }
  /// <summary>
  /// Represents a fragment highlight object.
  /// </summary>
  public class C1FragmentHighlight
  {
    /// <summary>
    /// The range is kept as a plain object and never inspected here, so any value, null included,
    /// is accepted.
    /// </summary>
    private Object _range;
    private C1HighlightAttrs _attrs;
    /// <summary>
    /// Initializes a new instance of the <see cref="C1FragmentHighlight"/> class.
    /// </summary>
    /// <param name="range">The range to be highlighted.</param>
    /// <param name="attrs">The attributes of the highlight.</param>
    public C1FragmentHighlight(Object range, C1HighlightAttrs attrs)
    {
      _range = range;
      // The attributes are a struct, so the highlight keeps its own copy; later changes to the
      // caller's variable do not reach it.
      _attrs = attrs;
    }
    /// <summary>
    /// Returns object that defined a highlighting range.
    /// </summary>
    public Object Range
    {
      get { return _range; }
    }

    /// <summary>
    /// Returns attributes of highlighting.
    /// </summary>
    public C1HighlightAttrs Attrs
    {
      // The getter also returns a copy, so setting BackColor or ForeColor on the result leaves the
      // stored attributes unchanged.
      get { return _attrs; }
    }
  }

}
