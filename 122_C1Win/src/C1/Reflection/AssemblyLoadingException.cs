using System;

namespace C1.Reflection
{
    /// <summary>
    /// General assembly loading exception.
    /// </summary>
    public sealed class AssemblyLoadingException : Exception
    {
        internal AssemblyLoadingException(string message, AssemblyLoader loader)
            : base(message)
        {
            // Records the loader's assembly name at the time of the failure. The name is null if
            // no assembly had loaded.
            Assembly = loader.AssemblyName;
        }

        internal AssemblyLoadingException(string message, AssemblyLoader loader, Exception innerException)
            : base(message, innerException)
        {
            Assembly = loader.AssemblyName;
        }

        /// <summary>
        /// Gets assembly name, where the loading or creation were attempted, but failed.
        /// </summary>
        public string Assembly { get; private set; }
    }
}
