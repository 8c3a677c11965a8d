/*
 * Ways to draw a background picture, with implicit values from Center at zero to Fill at three.
 */
using System.Reflection;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundPictureDrawModeEnum
    {
        Center,
        Stretch,
        Tile,
        Fill,
    }
}
