using C1.Win.Chart.Localization;

namespace C1.Chart
{
  /// <summary>
  /// Describes the width or height of a <see cref="AxisLayoutOptions.Row"/> or <see cref="AxisLayoutOptions.Column"/> element.
  /// </summary>
  public class GridLength
  {
    #region Initializers

    /// <summary>
    /// One shared Auto instance; its value is stored as 0 whatever is passed in here.
    /// </summary>
    static readonly GridLength s_auto = new GridLength(1, GridUnitType.Auto);

    /// <summary>
    /// Initializes a new instance of the GridLength structure. Value is measured in pixels.
    /// </summary>
    /// <param name="pixels">Initial, pixel-based value</param>
    public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }

    /// <summary>
    /// Initializes a new instance of the GridLength structure.
    /// </summary>
    /// <param name="value">Initial unit count.</param>
    /// <param name="unit">Initial unit type.</param>
    public GridLength(double value, GridUnitType unit)
    {
      // Auto lengths ignore the given value and always store 0, so every Auto length carries the
      // same value.
      _value = ((int) unit == (int) GridUnitType.Auto) ? 0.0 : value;
      _unitType = unit;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns value part of this GridLength instance.
    /// </summary>
    [C1Description("GridLength.Value", "Returns value part of this GridLength instance.")]
    public double Value { get { return _value; } }

    /// <summary>
    /// Returns unit type of this GridLength instance.
    /// </summary>
    [C1Description("GridLength.UnitType", "Returns unit type of this GridLength instance.")]
    public GridUnitType UnitType { get { return _unitType; } }

    /// <summary>
    /// Returns true if this GridLength instance holds weighted propertion of available space.
    /// </summary>
    [C1Description("GridLength.IsStar", "Returns true if this GridLength instance holds weighted propertion of available space.")]
    public bool IsStar { get { return _unitType == GridUnitType.Star; } }

    /// <summary>
    /// Returns true if this GridLength instance holds an absolute (pixel) value.
    /// </summary>
    [C1Description("GridLength.IsAbsolute", "Returns true if this GridLength instance holds an absolute (pixel) value.")]
    public bool IsAbsolute { get { return _unitType == GridUnitType.Pixel; } }

    /// <summary>
    /// Returns true if this GridLength instance is automatic (not specified).
    /// </summary>
    [C1Description("GridLength.IsAuto", "Returns true if this GridLength instance is automatic (not specified).")]
    public bool IsAuto { get { return _unitType == GridUnitType.Auto; } }

    /// <summary>
    /// Returns initialized Auto GridLength value.
    /// </summary>
    [C1Description("GridLength.Auto", "Returns initialized Auto GridLength value.")]
    public static GridLength Auto
    {
        get { return s_auto;  }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Both fields are set only in the constructor, so an instance never changes after it is built.
    /// </summary>
    private double _value;
    private GridUnitType _unitType;

    #endregion
  }
}
