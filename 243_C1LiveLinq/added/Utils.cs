// Written for the build: small types the files name and no part holds.
using System.Security;

namespace C1.LiveLinq.Metadata
{
    /// <summary>
    /// Marks a property descriptor, property collection or item-property list that is already in the form
    /// the library exposes to data binding, so it is not wrapped again.
    /// </summary>
    internal interface IPreparedForExposion
    {
    }
}

namespace C1.LiveLinq.Indexing
{
    /// <summary>
    /// How a key of another type is brought to an index's key type.
    /// </summary>
    internal enum TypeCoercionMode
    {
        /// <summary>Only keys of the index's key type are accepted.</summary>
        None,
        /// <summary>Keys are converted to the index's key type.</summary>
        Convert
    }
}

namespace C1.LiveLinq.Utils
{
    /// <summary>
    /// Whether the code runs with the permissions that generating types at run time needs.
    /// </summary>
    internal static class SecurityHelper
    {
        public static bool IsFullyTrusted
        {
            get { return typeof(SecurityHelper).Assembly.IsFullyTrusted; }
        }
    }
}
