/*
 * Holds toolkit-wide zoom, alpha, pixel-size and scroll constants, plus mutable DPI state that
 * stays at the 96-DPI baseline until SetDpi overwrites it.
 */
namespace BELVIVAN.DxToolkit
{
  internal static class DxConst
  {
    internal const float DefaultMaxZoomFactor = 10.0f; // 10 times
    internal const float DefaultMinZoomFactor = 0.05f; // 5%    
    
    internal const float MinAlpha = 0.003f;
    internal const float MinPixelSize = 0.5f;

    internal static float DpiK = 1.0f;
    internal static float InvDpiK = 1.0f;
    internal static float DpiX = 96;
    internal static float DpiY = 96;

    internal const float SmallHScrollChange = -80;
    internal const float SmallVScrollChange = -80;
    internal const double ScrollAnimationDuration = 8000000;
    internal const double ScrollTm = 0.2;
    internal const double ScrollPower = 0.5;
    internal static void SetDpi(float dpiX, float dpiY)
    {
      // Averages both axes against the 96 baseline: at 144×144 DPI the sum is 288, so DpiK = 1.5
      // and InvDpiK ≈ 0.667; a zero sum makes InvDpiK infinite.
      DpiK = (dpiX + dpiY) / 192.0f;
      InvDpiK = 192.0f / (dpiX + dpiY);
      DpiX = dpiX;
      DpiY = dpiY;
    }
  }
}
