/*
 * Builds a product descriptor with an empty GUID and empty name, taking its version from the
 * executing assembly.
 */
using System;
using System.Reflection;

namespace GrapeCity.Common
{
    #region internal classes

    internal class C1Product : Product
    {
        #region overrides properties

        public override Guid Guid
        {
            get { return Guid.Empty; }
        }

        public override string Name
        {
            get { return String.Empty; }
        }

        public override Version Version
        {
            // This reads the assembly that contains this code, not the caller's assembly.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        #endregion .overrides properties
        /// <summary>
        /// Returns null here; derived classes may override it.
        /// </summary>
        public virtual string C1Code { get { return null; } }
    }

    #endregion
}
