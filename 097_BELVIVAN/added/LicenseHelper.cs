// The WPF controls' licence call (a helper of the WPF core, which no part holds); runs the shared
// licensing check (infra/C1.Util.Licensing), which answers "not licensed" here.
using System;

namespace C1.Util.Licensing
{
    internal static class LicenseHelper
    {
        internal static void License(Type type, object instance)
        {
            ProviderInfo.Validate(type, instance);
        }
    }
}
