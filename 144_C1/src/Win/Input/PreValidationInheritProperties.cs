namespace C1.Win.Input
{
    using System;

    /// <summary>
    /// Configures InheritProperties property that speciefies which properties of PreValidation object
    /// will be inherited from GaldaZo control PreValidation object instance.
    /// </summary>
    [Flags]
    public enum PreValidationInheritProperties
    {
        /// <summary>
        /// Not inherited.
        /// </summary>
        None = 0,
        /// <summary>
        /// <see cref="Validation.PreValidation.CaseSensitive"/> is inherited from <see cref="C1TextBoxBase.CaseSensitive"/> property.
        /// </summary>
        CaseSensitive = 1,
        /// <summary>
        /// Input control's <see cref="C1TextBoxBase.ErrorInfo.ErrorMessage"/> string is taken unless MaskInfo object
        /// has its own error message assigned.
        /// </summary>
        ErrorMessage = 0x20,
        /// <summary>
        /// TrimStart (0x40) and TrimEnd (0x80) use the same bits as in ParseInfoInheritProperties.
        /// This enum has no EmptyAsNull bit, so All is 0xE1.
        /// </summary>
        TrimStart = 0x40,
        TrimEnd = 0x80,
        /// <summary>
        /// All properties are inherited.
        /// </summary>
        All = CaseSensitive | ErrorMessage | TrimStart | TrimEnd,
    }
}
