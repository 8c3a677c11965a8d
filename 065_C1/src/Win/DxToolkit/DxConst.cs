/*
 * Holds zoom, alpha, pixel and scroll constants plus DPI values; the DPI fields are mutable
 * statics that SetDpi overwrites, so every reader sees the latest setting.
 */
namespace C1.Win.DxToolkit
{
	internal static class DxConst
	{
		internal const float DefaultMaxZoomFactor = 10f;
		internal const float DefaultMinZoomFactor = 0.05f;
		internal const float MinAlpha = 0.003f;
		internal const float MinPixelSize = 0.5f;

		internal const float SmallHScrollChange = -80f;
		internal const float SmallVScrollChange = -80f;

		internal const double ScrollAnimationDuration = 8000000;
		internal const double ScrollTm = 0.2;
		internal const double ScrollPower = 0.5;

		internal static float DpiK = 1f;
		internal static float DpiX = 96f;
		internal static float DpiY = 96f;

		internal static void SetDpi(float dpiX, float dpiY)
		{
			// DpiK averages both axes relative to 96; 120 and 144 give 264/192 = 1.375.
			DxConst.DpiK = (dpiX + dpiY) / (96f * 2);
            DpiX = dpiX;
            DpiY = dpiY;
		}
	}
}
