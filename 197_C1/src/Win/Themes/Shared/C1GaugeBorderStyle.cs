/*
 * Gauge border line styles with implicit values, from None at zero to DashDotDot at five.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1GaugeBorderStyle
    {
        None,
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
    }
}
