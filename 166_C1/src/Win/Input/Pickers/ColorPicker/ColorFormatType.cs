namespace C1.Win.Input.Pickers.ColorPicker {
  /// <summary>
  /// Specifies how text representation of color will be generated when 
  /// <see cref="ColorPicker"/>'s text area is formatted.
  /// </summary>
  public enum ColorFormatType : int {
    /// <summary>
    /// 
    /// Not explicitly defined format type.
    /// </summary>
    Default = 0,
    /// <summary>
    /// 
    /// Predefined color names.
    /// </summary>
    Name = 1,
    /// <summary>
    /// 
    /// RGB.
    /// </summary>
    RGB = 2,
    /// <summary>
    /// 
    /// ARGB.
    /// </summary>
    ARGB = 3,
    /// <summary>
    /// 
    /// Hex code string.
    /// </summary>
    Hex = 4,
  }
}
