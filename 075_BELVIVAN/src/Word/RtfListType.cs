namespace BELVIVAN.Word {
    /// <summary>
    /// Specifies number styles of bullets or numbers in bulleted lists.
    /// </summary>
    internal enum RtfListType {
        /// <summary>
        /// The arabic numeral.
        /// </summary>
        ArabicNumeral,
        /// <summary>
        /// The upper roman numeral.
        /// </summary>
        UpperRomanNumeral,
        /// <summary>
        /// The lower roman numeral.
        /// </summary>
        LowerRomanNumeral,
        /// <summary>
        /// The upper letter.
        /// </summary>
        UpperLetter,
        /// <summary>
        /// The lower letter.
        /// </summary>
        LowerLetter,
        /// <summary>
        /// The ordinal number.
        /// </summary>
        OrdinalNumber,
        /// <summary>
        /// The cardinal text number.
        /// </summary>
        CardinalTextNumber,
        /// <summary>
        /// The ordinal text number.
        /// </summary>
        OrdinalTextNumber,

        /// <summary>
        /// The enclosed circle.
        /// </summary>
        EnclosedCircle=18,
        /// <summary>
        /// The full width bullet.
        /// </summary>
        FullWidthBullet=20,
        /// <summary>
        /// The zero arabic numeral.
        /// </summary>
        ZeroArabicNumeral=22,
        /// <summary>
        /// The bullet.
        /// </summary>
        Bullet=23,
        /// <summary>
        /// The zero2 arabic numeral.
        /// </summary>
        Zero2ArabicNumeral=62,
        /// <summary>
        /// The zero3 arabic numeral.
        /// </summary>
        Zero3ArabicNumeral=63,
        /// <summary>
        /// The zero4 arabic numeral.
        /// </summary>
        Zero4ArabicNumeral=64,
        /// <summary>
        /// The none.
        /// </summary>
        None=255,
    }
}
