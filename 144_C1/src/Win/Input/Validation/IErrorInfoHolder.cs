/*
 * Exposes a single CultureInfo for error-info consumers.
 */
using System.Globalization;

namespace C1.Win.Input.Validation
{
    internal interface IErrorInfoHolder
    {
        CultureInfo CultureInfo { get; }
    }
}
