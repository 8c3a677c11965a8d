/*
 * Drawing modes for a background picture, with fixed values 0 to 3 that stay tied to each member.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum BackgroundPictureDrawModeEnum
    {
        Center = 0,
        Stretch = 1,
        Tile = 2,
        Fill = 3
    }
}
