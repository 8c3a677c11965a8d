/*
 * Case sensitivity, culture and an error message for pre-validation, plus trim flags and an Update
 * call.
 */
using System.Globalization;

namespace C1.Win.Input.Validation
{
    internal interface IPreValidationHolder
    {
        bool CaseSensitive { get; }
        CultureInfo CultureInfo { get; }
        string GetErrorMessage();
        bool TrimEnd { get; }
        bool TrimStart { get; }
        void Update();
    }
}
