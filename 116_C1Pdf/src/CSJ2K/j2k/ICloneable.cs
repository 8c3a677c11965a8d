using System;

namespace CSJ2K.j2k
{
	/// <summary>
	/// Summary description for ICloneable.
	/// </summary>
    public interface ICloneable {
        /// <summary>
        /// Returns a copy of the object.
        /// </summary>
        /// <returns>a copy of the object.
        /// </returns>
        Object Clone();
    }
}
