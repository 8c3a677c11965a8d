/*
 * Holds two static read-only version strings, a minimum and a current one, and has no logic of its
 * own.
 */
using System.Reflection;

using SmartAssembly.Attributes;

namespace C1.Win.Themes
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class ControlThemeVersion
    {
        public static readonly string Min = "1.0 5.0.20133.12";
        public static readonly string Current = "1.1 5.0.20141.20";
    }
}
