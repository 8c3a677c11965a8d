/*
 * Bit flags for touch manipulations that can be combined with bitwise OR.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Touch
{
  /// <summary>
  /// Translate is 3 and All is 15; Zoom equals Scale, so testing either one matches the value 4.
  /// </summary>
  [Flags]
  internal enum Manipulations
  {
    None = 0,
    TranslateX = 0x00000001,
    TranslateY = 0x00000002,
    Translate = TranslateX | TranslateY,
    Scale = 0x00000004,
    Zoom = Scale, // the name DxControl (065) uses
    Rotate = 0x00000008,
    All = Translate | Scale | Rotate
  }
}
