/*
 * Reports platform, device family, orientation and screen metrics for the WinUI target. Static
 * members read system state directly, while ForContext wraps an element so that ScreenPPI can
 * follow that element's scaling.
 */
using System;
using Microsoft.UI.Xaml;
using Windows.System.Profile;

namespace C1.WinUI.Core
{
    /// <summary>
    /// The context element is stored; only ScreenPPI reads it.
    /// </summary>
    internal class DeviceEx
    {
        #region variables

        /// <summary>
        /// Platform names; RuntimePlatform always returns the WinUI one.
        /// </summary>
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string WinUI = "WinUI";
        public const string WPF = "WPF";
        public const string BLAZOR = "BLAZOR";

        FrameworkElement _context;

        #endregion

        private DeviceEx(FrameworkElement context)
        {
            _context = context;
        }

        public static String RuntimePlatform
        {
            get
            {
                return WinUI;
            }
        }

        public static DeviceEx ForContext(FrameworkElement context)
        {
            // Returns a new wrapper on every call; nothing is cached.
            return new DeviceEx(context);
        }

        public static DeviceType DeviceType
        {
            get
            {
                // Maps the OS device family string: "Windows.Mobile" becomes Phone,
                // "Windows.Desktop" becomes Desktop, and anything else becomes Other.
                var deviceFamily = AnalyticsInfo.VersionInfo.DeviceFamily;
                if (deviceFamily == "Windows.Mobile")
                {
                    return DeviceType.Phone;
                }
                else if (deviceFamily == "Windows.Desktop")
                {
                    return DeviceType.Desktop;
                }
                return DeviceType.Other;
            }
        }

        public static DeviceOrientation DeviceOrientation
        {
            get
            {
                var bounds = Microsoft.UI.Windowing.DisplayArea.Primary.OuterBounds;
                // Uses the primary display's outer bounds, not the app window; a square area
                // counts as Portrait.
                if (bounds.Width > bounds.Height)
                {
                    return DeviceOrientation.Landscape;
                }
                else
                {
                    return DeviceOrientation.Portrait;
                }
            }
        }

        public Double ScreenDensity
        {
            get
            {
                // Fixed at 1 whatever the display scaling; ScreenPPI carries the scale instead.
                return 1;
            }
        }

        /// <summary>
        /// With no context element or no XamlRoot, the scale defaults to 1, giving 96; a scale of
        /// 1.5 gives 144.
        /// </summary>
        public float ScreenPPI
        {
            get
            {
                // Logical DPI of the context element's view, e.g. 96 at 100% scaling.
                return (float)((_context?.XamlRoot?.RasterizationScale ?? 1.0) * 96);
            }
        }
    }
}
