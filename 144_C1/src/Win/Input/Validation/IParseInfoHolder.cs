using System.Globalization;

namespace C1.Win.Input.Validation
{
    /// <summary>
    /// Settings the parser reads; call Update to refresh them before a new parse.
    /// </summary>
    internal interface IParseInfoHolder
    {
        /// <summary>
        /// Gets a value determining the current allowed type.
        /// </summary>
        TypeRestriction GetTypeRestriction();
        /// <summary>
        /// Gets a value indicating whether the validation process should be case sensitive.
        /// </summary>
        bool CaseSensitive { get; }
        /// <summary>
        /// Gets a value determining the current format type used by the validation.
        /// </summary>
        FormatType FormatType { get; }
        /// <summary>
        /// Gets a value indicating the current format used by the validation.
        /// </summary>
        string CustomFormat { get; }
        /// <summary>
        /// Gets a value indicating the NULL string representation.
        /// </summary>
        string NullText { get; }
        /// <summary>
        /// Retrieves a value indicating whether an empty string should be
        /// considered as a NULL value.
        /// </summary>
        bool EmptyAsNull { get; }
        /// <summary>
        /// Returns a message to be used when there is a error.
        /// </summary>
        string GetErrorMessage();
        void Update();
        /// <summary>
        /// Retrieves a value indicating the current TrimStart setting.
        /// </summary>
        bool TrimStart { get; }
        /// <summary>
        /// Retrieves a value indicating the current TrimEnd setting.
        /// </summary>
        bool TrimEnd { get; }

        /// <summary>
        /// Culture used when text is parsed.
        /// </summary>
        CultureInfo CultureInfo { get; }
    }
}
