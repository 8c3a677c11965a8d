namespace C1.Win.Input.Pickers.FontPicker {
  /// <summary>
  /// Enumeration of FontPickerEditor mode that distinguishes what type of fonts
  /// should be rendered.
  /// </summary>
  internal enum FontDirection {
    /// <summary>
    /// 
    /// Normal.
    /// </summary>
    Normal,
    /// <summary>
    /// 
    /// Vertical. Vertical fonts - fonts that have above named in the end of font name.
    /// </summary>
    Vertical,
  }
  /// <summary>
  /// Enumeration of installed font types.
  /// </summary>
  internal enum FontType {
    /// <summary>
    /// 
    /// Raster fonts were designed for early monitors and printers. Users of 
    /// Windows NT and Windows 2000 should be cautious with raster fonts, as 
    /// not all drivers support rotation and scaling.
    /// </summary>
    Raster,
    /// <summary>
    /// 
    /// TrueType fonts are scalable and can be displayed and printed in any size.
    /// </summary>
    TrueType,
    /// <summary>
    /// 
    /// OpenType fonts are scalable and can be displayed and printed in any size.
    /// OpenType fonts use one universal font file format for Windows and Macintosh,
    /// a format in which PostScript and TrueType font data can be embedded.
    /// </summary>
    OpenType,
  }
}
