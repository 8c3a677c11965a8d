namespace GrapeCity.Common
{
    /// <summary>
    /// NoLicense is the zero value, so an unset state reads as no license. Product and trial states
    /// each come as an activated and expired pair.
    /// </summary>
    internal enum ActivationState
    {
        /// <summary>
        /// No license was found.
        /// </summary>
        NoLicense,
        /// <summary>
        /// Specifed license is invalid.
        /// </summary>
        InvalidLicense,

        /// <summary>
        /// The product lincese activated.
        /// </summary>
        ProductActivated,
        /// <summary>
        /// The product license is expired.
        /// </summary>
        ProductExpired,

        /// <summary>
        /// The trial license activated.
        /// </summary>
        TrialActivated,
        /// <summary>
        /// The trial license expired.
        /// </summary>
        TrialExpired
    }
}
