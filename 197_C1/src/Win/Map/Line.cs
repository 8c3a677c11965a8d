using System.ComponentModel;
using C1.Win.Map.Localization;
using Cl = System.Drawing.Color;


namespace C1.Win.Map
{
  /// <summary>
  /// Provides properties to configure a line.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Line : StyleObject
  {
    private const DashStyle DefStyle = DashStyle.Solid;
    private const float DefWidth = 0f;
    private static readonly Cl DefColor = Cl.Black;
    /// <summary>
    /// Shared root of every line's inheritance chain. It is the only instance that stores all three
    /// attributes, so it supplies the defaults when nothing closer sets them.
    /// </summary>
    private static readonly Line _baseLine;

    static Line()
    {
      // Built with no base and no parent because it is the end of the chain. The three defaults
      // are then stored on it explicitly.
      _baseLine = new Line(null, null);
      _baseLine.SetAttribute("LineStyle", DefStyle);
      _baseLine.SetAttribute("LineColor", DefColor);
      _baseLine.SetAttribute("LineWidth", DefWidth);
    }

    /// <summary>
    /// Initialize a new instance of <see cref="Line"/> class.
    /// </summary>
    /// <param name="parentLine">The parent line object.</param>
    public Line(Line parentLine) 
      :this(_baseLine, parentLine)
    {
    }

    /// <summary>
    /// A null base falls back to the shared default line, so the defaults are always reachable.
    /// </summary>
    internal Line(Line baseLine, Line parentLine)
      :base(baseLine ?? _baseLine, parentLine)
    {
    }

    /// <summary>
    /// Gets or sets the style of the dashed line.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Line.Style", "Gets or sets the style of the dashed line.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefStyle)]
    public DashStyle Style
    {
      // The cast assumes "LineStyle" holds a DashStyle. Only values of that type are ever stored
      // under this key here.
      get { return (DashStyle)GetAttribute("LineStyle"); }
      set { SetAttribute("LineStyle", value); }
    }

    /// <summary>
    /// Returns a value indicating whether or not the <see cref="Style"/> property should be serialized at design time.
    /// </summary>
    /// <returns>True if the <see cref="Style"/> property should be serialized, otherwise false.</returns>
    public bool ShouldSerializeStyle()
    {
      // True only when the value was set on this object itself. A value that merely comes through
      // the chain is not written to designer code.
      return (HasAttribute("LineStyle"));
    }

    /// <summary>
    /// Resets the <see cref="Style"/> property.
    /// </summary>
    public void ResetStyle()
    {
      // Removing the local value lets the getter fall back to the chain again, rather than pinning
      // the default.
      RemoveAttribute("LineStyle");
    }

    /// <summary>
    /// Gets or sets the width of the line.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Line.Width", "Gets or sets the width of the line.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefWidth)]
    public float Width
    {
      get { return (float)GetAttribute("LineWidth"); }
      set { SetAttribute("LineWidth", value); }
    }

    /// <summary>
    /// Returns a value indicating whether or not the <see cref="Width"/> property should be serialized at design time.
    /// </summary>
    /// <returns>True if the <see cref="Width"/> property should be serialized, otherwise false.</returns>
    public bool ShouldSerializeWidth()
    {
      return (HasAttribute("LineWidth"));
    }

    /// <summary>
    /// Resets the <see cref="Width"/> property.
    /// </summary>
    public void ResetWidth()
    {
      RemoveAttribute("LineWidth");
    }

    /// <summary>
    /// Gets or sets the color of the line.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Line.Color", "Gets or sets the color of the line.")]
    [NotifyParentProperty(true)]
    public Cl Color
    {
      // There is no DefaultValue attribute because Color is not a compile-time constant.
      // ShouldSerializeColor and ResetColor take its place for the designer.
      get { return (Cl)GetAttribute("LineColor"); }
      set { SetAttribute("LineColor", value); }
    }

    /// <summary>
    /// Returns a value indicating whether or not the <see cref="Color"/> property should be serialized at design time.
    /// </summary>
    /// <returns>True if the <see cref="Color"/> property should be serialized, otherwise false.</returns>
    public bool ShouldSerializeColor()
    {
      return (HasAttribute("LineColor"));
    }

    /// <summary>
    /// Resets the <see cref="Color"/> property.
    /// </summary>
    public void ResetColor()
    {
      RemoveAttribute("LineColor");
    }
  }
}
