namespace C1.Win.Input
{
    using System;

    /// <summary>
    /// Specifies accepted keys in a numeric editor control.
    /// </summary>
    [Flags]
    public enum NumericInputKeys : int
    {
        /// <summary>
        /// No extra key is accepted.
        /// Only digits and navigation keys are accepted.
        /// </summary>
        None = 0,
        /// <summary>
        /// Same as Ctrl+C.
        /// </summary>
        F2 = 1,
        /// <summary>
        /// Same as Ctrl+V.
        /// </summary>
        F3 = 2,
        /// <summary>
        /// Same as Ctrl+X.
        /// </summary>
        F4 = 4,
        /// <summary>
        /// The F9 key inverts the sign of a numeric value.
        /// </summary>
        F9 = 8,
        /// <summary>
        /// The minus key (VK_SUBTRACT) sets a number (positive or negative) to its negative representation.
        /// </summary>
        Minus = 16,
        /// <summary>
        /// The plus key (VK_ADD) sets a number (positive or negative) to its positive representation.
        /// </summary>
        Plus = 32,
        /// <summary>
        /// The decimal key (VK_DECIMAL) emulates pressing the decimal sign key on the Numpad
        /// (which under some keyboard localizations may differ from the Decimal Point key on the keyboard).
        /// </summary>
        Decimal = 64,
        /// <summary>
        /// Not for user's applications.
        /// </summary>
        X = 128,
        /// <summary>
        /// F9, Minus, Plus, Decimal and X.
        /// </summary>
        Standard = F9 | Minus | Plus | Decimal | X,
        /// <summary>
        /// All keys.
        /// </summary>
        All = None | F2 | F3 | F4 | F9 | Minus | Plus | Decimal | X
    }
}
