using System;
using System.Windows.Media;

namespace BELVIVAN.Bitmap
{
  /// <summary>
  /// Packs a WPF Color into one 32-bit AARRGGBB value and back, the layout PaletteColor.Value holds
  /// (WPF's Color has no ToArgb or FromArgb(int) of its own).
  /// </summary>
  internal static class ColorArgb
  {
    internal static int ToArgb(this Color color)
    {
      return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
    }

    internal static Color FromArgb(int argb)
    {
      return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }
  }
}
