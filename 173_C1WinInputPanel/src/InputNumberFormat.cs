using System;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the number format.
    /// </summary>
    public enum InputNumberFormat
    {
        /// <summary>
        /// Currency number format.
        /// </summary>
        Currency,
        /// <summary>
        /// Decimal number format.
        /// </summary>
        Decimal,
        /// <summary>
        /// Scientific notation number format.
        /// </summary>
        Scientific,
        /// <summary>
        /// Fixed point number format.
        /// </summary>
        FixedPoint,
        /// <summary>
        /// General number format.
        /// </summary>
        General,
        /// <summary>
        /// Number format.
        /// </summary>
        Number,
        /// <summary>
        /// Percent number format.
        /// </summary>
        Percent,
        /// <summary>
        /// Hexadecimal integer number format.
        /// </summary>
        Hexadecimal,
        /// <summary>
        /// Custom numeric format.
        /// </summary>
        Custom
    }
}
