namespace C1.Win.Input
{
    using System;

    /// <summary>
    /// Configures InheritProperties property that speciefies which properties of MaskInfo object
    /// will be inherited from GaldaZo control MaskInfo object instance.
    /// </summary>
    [Flags()]
    public enum MaskInfoInheritProperties
    {
        /// <summary>
        /// Not inherited.
        /// </summary>
        None = 0,
        /// <summary>
        /// <see cref="Validation.MaskInfo.CaseSensitive"/> is inherited from <see cref="C1TextBoxBase.CaseSensitive"/> property.
        /// </summary>
        CaseSensitive = 1,
        /// <summary>
        /// <see cref="Validation.MaskInfo.EmptyAsNull"/> is inherited from <see cref="C1TextBoxBase.EmptyAsNull"/> property.
        /// </summary>
        EmptyAsNull = 16,
        /// <summary>
        /// Input control's <see cref="C1TextBoxBase.ErrorInfo.ErrorMessage"/> string is taken unless MaskInfo object
        /// has its own error message assigned.
        /// </summary>
        ErrorMessage = 32,
        /// <summary>
        /// All properties are inherited.
        /// </summary>
        All = CaseSensitive | EmptyAsNull | ErrorMessage
    }
}
