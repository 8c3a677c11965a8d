namespace C1.Blazor.Menu
{
  /// <summary>
  /// Specifies the layout orientation of items.
  /// </summary>
  public enum Orientation
  {
    /// <summary>
    /// Specifies that the page items will be aligned left to right horizontally.
    /// </summary>
    Horizontal,

    /// <summary>
    /// Specifies that the page items will be aligned top to bottom vertically.
    /// </summary>
    Vertical,
  }

  /// <summary>
  /// Specifies when the content will be shown or not.
  /// </summary>
  public enum Visibility : byte
  {
    /// <summary>
    /// The content will be visible, normal mode.
    /// </summary>
    Visible,

    /// <summary>
    /// The content is invisible, but occupies the space in layout.
    /// </summary>
    Hidden,

    /// <summary>
    /// The content is invisible, and does not occupy the space in layout.
    /// </summary>
    Collapsed
  }

  /// <summary>
  /// Describes how text wraps.
  /// </summary>
  public enum TextWrapping
  {
    /// <summary>
    /// Content is wrapped as it flows outside the element, without causing an overflow.
    /// </summary>
    WrapWithOverflow,

    /// <summary>
    /// No wrap takes place. Text lines continue past the boundary of the element if necessary.
    /// </summary>
    NoWrap,

    /// <summary>
    /// Content wraps within its bounding box.
    /// </summary>
    Wrap
  }

  /// <summary>
  ///  Describes how text is horizontally aligned.
  /// </summary>
  public enum TextAlignment
  {
    /// <summary>
    /// Text is left-aligned.
    /// </summary>
    Left,

    /// <summary>
    /// Text is right-aligned.
    /// </summary>
    Right,

    /// <summary>
    /// Text is centered.
    /// </summary>
    Center,

    /// <summary>
    /// Text is aligned to the left and the right margins, creating additional padded spaces as necessary.
    /// </summary>
    Justify
  }
}
