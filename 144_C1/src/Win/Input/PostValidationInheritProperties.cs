namespace C1.Win.Input
{
    using System;

    /// <summary>
    /// Configures InheritProperties property that speciefies which properties of PostValidation object
    /// will be inherited from GaldaZo control PostValidation object instance.
    /// </summary>
    [Flags]
    public enum PostValidationInheritProperties
    {
        /// <summary>
        /// Not inherited.
        /// </summary>
        None = 0x00,
        CaseSensitive = 0x01,
        /// <summary>
        /// This uses bit 0x20, the same as ErrorMessage in the other inherit enums, so All here is
        /// 0x21.
        /// </summary>
        ErrorMessage = 0x20,
        All = CaseSensitive | ErrorMessage
    }
}
