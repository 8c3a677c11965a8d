namespace C1.Win.Input
{
    using System;

    /// <summary>
    /// Configures InheritProperties property that speciefies which properties of ParseInfo object
    /// will be inherited from GaldaZo control ParseInfo object instance.
    /// </summary>
    [Flags]
    public enum ParseInfoInheritProperties
    {
        /// <summary>
        /// Not inherited.
        /// </summary>
        None = 0x00,
        /// <summary>
        /// Each flag is a single bit, so flags can be combined. EmptyAsNull (0x10) and ErrorMessage
        /// (0x20) use the same bits as in the other inherit enums.
        /// </summary>
        CaseSensitive = 0x01,
        FormatType = 0x02,
        CustomFormat = 0x04,
        NullText = 0x08,
        EmptyAsNull = 0x10,
        ErrorMessage = 0x20,
        TrimStart = 0x40,
        TrimEnd = 0x80,
        /// <summary>
        /// All equals 0xFF, because every bit from 0x01 through 0x80 is set.
        /// </summary>
        All = CaseSensitive | FormatType | CustomFormat | NullText | EmptyAsNull | ErrorMessage | TrimStart | TrimEnd,
    }
}
