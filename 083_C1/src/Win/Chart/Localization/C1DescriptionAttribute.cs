using System;

namespace C1.Win.Chart.Localization
{
    /// <summary>
    /// Specifies a description of the member and its localization key.
    /// </summary>
    [global::System.Diagnostics.Conditional("WINFORMS")]
    internal sealed class C1DescriptionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="key">The localization key in the format: Class.Member</param>
        /// <param name="name">The English member name.</param>
        public C1DescriptionAttribute(string key, string name) { }
    }
}
