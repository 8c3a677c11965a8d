/*
 * Reports fixed device facts for the Blazor runtime: platform name constants with RuntimePlatform
 * always BLAZOR, a desktop device type, landscape orientation, a screen density of 1 and 96 pixels
 * per inch. The constructor is private, so instances come only from ForContext, while the static
 * members need no instance.
 */
namespace C1.Blazor.Core
{
    internal class DeviceEx
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string WinUI = "WinUI";

        public const string WPF = "WPF";
        public const string BLAZOR = "BLAZOR";

        object _context;
        DeviceEx(object context)
        {
            _context = context;
        }

        public static string RuntimePlatform
        {
            get
            {
                return BLAZOR;
            }
        }
        public static DeviceEx ForContext(object context)
        {
            return new DeviceEx(context);
        }
        public static DeviceType DeviceType
        {
            get
            {
				return DeviceType.Desktop;
            }
        }
        public static DeviceOrientation DeviceOrientation
        {
            get
            {
				return DeviceOrientation.Landscape;
            }
        }
        public double ScreenDensity
        {
            get
            {
				return 1;
            }
        }
        public float ScreenPPI
        {
            get
            {
                return 96f;
            }
        }

    }
}
