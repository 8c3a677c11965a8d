/*
 * A value type holding the fill color used when drawing a shape, plus two ready-made presets.
 * Default fills with ColorEx.Transparent and Whiten fills with ColorEx.White.
 */
using System.ComponentModel;

using BELVIVAN.Document.Serialization;
using BELVIVAN.Core;

namespace BELVIVAN.Document
{
  /// <summary>
  /// A value type defining visible part of a drawing, like fillings and lines.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct DrawAttrs
  {
    /// <summary>
    /// Both new DrawAttrs() and default(DrawAttrs) leave this at default(Color), with every channel
    /// zero, so use the Default preset when the ColorEx transparent color is needed.
    /// </summary>
    System.Windows.Media.Color _fillColor;

    /// <summary>
    /// Gets or sets the color to be used to fill the drawn object.
    /// </summary>
    public System.Windows.Media.Color FillColor
    {
      get { return _fillColor; }
      set { _fillColor = value; }
    }

    /// <summary>
    /// Predefined draw attributes with the <b>FillColor</b> property set to Transparent value. 
    /// </summary>
    public static readonly DrawAttrs Default = new DrawAttrs { FillColor = ColorEx.Transparent };
    /// <summary>
    /// Predefined draw attributes with the <b>FillColor</b> property set to White value. 
    /// </summary>
    public static readonly DrawAttrs Whiten = new DrawAttrs { FillColor = ColorEx.White };
  }
}
