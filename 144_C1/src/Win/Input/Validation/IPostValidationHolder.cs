/*
 * Case sensitivity, culture and an error message for post-validation.
 */
using System.Globalization;

namespace C1.Win.Input.Validation
{
    internal interface IPostValidationHolder
    {
        bool CaseSensitive { get; }
        CultureInfo CultureInfo { get; }
        string GetErrorMessage();
    }
}
