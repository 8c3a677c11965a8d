/*
 * Picture positions relative to text, with fixed values 0 to 7, ending with the options for
 * picture only and for text only.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Themes.Shared
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType()]
    internal enum ForegroundPicturePosition
    {
        Near = 0,
        Far = 1,
        LeftOfText = 2,
        RightOfText = 3,
        TopOfText = 4,
        BottomOfText = 5,
        PictureOnly = 6,
        TextOnly = 7
    }
}
