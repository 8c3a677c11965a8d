/*
 * Enumerations for the tile control; the selector enums pair Default and Unbound with numbered
 * slots, and the rest cover layout, scrolling, resizing and transitions.
 */
namespace C1.Win.Tile
{
  internal enum AutoScrollPart
  {
    None,
    LowerArrow,
    LowerTrack,
    UpperTrack,
    UpperArrow,
    Pane
  }

  /// <summary>
  /// Default is 0 and Unbound is 1, so BackColor1 is 2 and slot n has the value n+1.
  /// </summary>
  public enum BackColorSelector
  {
    Default,
    Unbound,
    BackColor1,
    BackColor2,
    BackColor3,
    BackColor4,
    BackColor5
  }

  public enum BackImageLayout
  {
    Clip,
    Tile,
    Stretch,
    Zoom
  }

  public enum ForeColorSelector
  {
    Default,
    Unbound,
    ForeColor1,
    ForeColor2,
    ForeColor3,
    ForeColor4,
    ForeColor5
  }

  public enum ForeImageLayout
  {
    Clip,
    ClipNoPadding,
    Stretch,
    ScaleInner,
    ScaleOuter,
    Tile,
    TileStretch,
    /// <summary>
    /// Not drawn; a panel sizes the element by its fixed size only.
    /// </summary>
    None
  }

  /// <summary>
  /// Symbol, number and star sources come before the numbered slots, so Image1 is 10 and Image5 is
  /// 14.
  /// </summary>
  public enum ImageSelector
  {
    Default,
    Unbound,
    Symbol,
    UnboundSymbol,
    ImageOrSymbol,
    Number,
    Stars,
    CommonImage1,
    CommonImage2,
    CommonImage3,
    Image1,
    Image2,
    Image3,
    Image4,
    Image5
  }

  public enum IntValueSelector
  {
    Default,
    Unbound,
    IntValue1,
    IntValue2,
    IntValue3,
    IntValue4,
    IntValue5
  }

  public enum LayoutOrientation
  {
    Horizontal,
    Vertical
  }

  /// <summary>
  /// The eight positions on the top, middle and bottom rows take values 1 through 8, and Moving is
  /// 9.
  /// </summary>
  internal enum ResizingDirection
  {
    None,
    TopLeft,
    TopUp,
    TopRight,
    MiddleLeft,
    MiddleRight,
    BottomLeft,
    BottomDown,
    BottomRight,
    Moving
  }

  public enum ScrollBarStyle
  {
    Default,
    System
  }

  public enum SlideTransition
  {
    None,
    PushFromBottom,
    PushFromTop,
    PushFromLeft,
    PushFromRight,
    Fade
  }

  public enum SymbolSize
  {
    Image16x16,
    Image24x24,
    Image32x32,
    Image40x40,
    Image48x48,
    Image56x56,
    Image64x64,
    Image80x80,
    Image96x96
  }

  /// <summary>
  /// Text1 is 2 and Text9 is 10, giving nine text slots against five for colors and values.
  /// </summary>
  public enum TextSelector
  {
    Default,
    Unbound,
    Text1,
    Text2,
    Text3,
    Text4,
    Text5,
    Text6,
    Text7,
    Text8,
    Text9
  }

  public enum TextTrimming
  {
    None,
    EndEllipsis,
    WordEllipsis,
    PathEllipsis
  }

  /// <summary>
  /// Default is 0, so a zero-initialized value reads Default rather than True or False.
  /// </summary>
  public enum ThreeStateBoolean
  {
    Default,
    True,
    False
  }
}
