/*
 * Maps language names to fixed numeric codes. After NoLanguage, members are listed alphabetically,
 * not by value. The suppressions only silence code-analysis naming rules and change no value.
 */
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Word {
    /// <summary>
    /// Represents the RTF language
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName")]
    internal enum RtfLanguage {
        /// <summary>
        /// NoLanguage, 1024, is the smallest value. Casting any unlisted number gives an unnamed
        /// value, not an error.
        /// </summary>
        NoLanguage = 1024,
        Albanian = 1052,
        Arabic = 1025,
        Bahasa = 1057,
        BelgianDutch = 2067,
        BelgianFrench = 2060,
        BrazilianPortuguese = 1046,
        Bulgarian = 1026,
        Catalan = 1027,
        CroatoSerbianLatin = 1050,
        Czech = 1029,
        Danish = 1030,
        Dutch = 1043,
        EnglishAustralia = 3081,
        /// <summary>
        /// A regional variant has the same remainder modulo 1024 as its base, for example EnglishUK
        /// 2057 = 1033 + 1024 and EnglishAustralia 3081 = 1033 + 2048.
        /// </summary>
        EnglishUK = 2057,
        EnglishUS = 1033,
        Finnish = 1035,
        French = 1036,
        FrenchCanadian = 3084,
        German = 1031,
        Greek = 1032,
        Hebrew = 1037,
        Hungarian = 1038,
        Icelandic = 1039,
        Italian = 1040,
        Japanese = 1041,
        Korean = 1042,
        NorwegianBokmal = 1044,
        NorwegianNynorsk = 2068,
        Polish = 1045,
        Portuguese = 2070,
        RhaetoRomanic = 1047,
        Romanian = 1048,
        Russian = 1049,
        SerboCroatianCyrillic = 2074,
        SimplifiedChinese = 2052,
        Slovak = 1051,
        SpanishCastilian = 1034,
        SpanishMexican = 2058,
        Swedish = 1053,
        /// <summary>
        /// Likewise, 4108 = French 1036 + 3072.
        /// </summary>
        SwissFrench = 4108,
        SwissGerman = 2055,
        SwissItalian = 2064,
        Thai = 1054,
        TraditionalChinese = 1028,
        Turkish = 1055,
        Urdu = 1056,
    }
}
