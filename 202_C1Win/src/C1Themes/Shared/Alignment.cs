/*
 * Byte-sized alignment choices; NotSet is zero, the value an unset field of this type holds.
 */
namespace C1.Win.C1Themes.Shared
{
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Alignment : byte
    {
        NotSet = 0,
        Near = 1,
        Far = 2,
        /// <summary>
        /// Numbered 3, unlike AlignHorzEnum where Center is 2, so values do not convert between
        /// them by number.
        /// </summary>
        Center = 3,
        Spread = 4

    }
}
