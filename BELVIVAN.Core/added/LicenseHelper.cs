// The WPF edition of the core's licence call (180's LicenseHelper shows the WinUI licence dialog, which WPF has
// not): it runs the shared licensing check (infra/C1.Util.Licensing), which answers "not licensed" here.
// The WPF controls call it by both of its names, Validate and License.
using System;

namespace C1.Util.Licensing
{
    internal static class LicenseHelper
    {
        internal static void Validate(Type type, object instance)
        {
            ProviderInfo.Validate(type, instance);
        }

        internal static void License(Type type, object instance)
        {
            Validate(type, instance);
        }
    }
}
