/*
 * Each member has the same name and value as the public DashStyle enum.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation( Exclude = true, ApplyToMembers = true )]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum C1MapDashStyle
{
    Solid = 0,
    Dash = 1,
    Dot = 2,
    DashDot = 3,
    DashDotDot = 4,
};
}
