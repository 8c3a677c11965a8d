using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using BELVIVAN.Core;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// A helper class for identifing same PropertyInfo.
    /// </summary>
    class PropertyComparer : IEqualityComparer<PropertyInfo>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        public bool Equals(PropertyInfo x, PropertyInfo y)
        {
            // Two properties count as the same when their names match, even if they come from
            // different declaring types, so same-named properties from different objects merge
            // into one row.
            return x.Name == y.Name;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        public int GetHashCode(PropertyInfo prop)
        {
            // The hash uses only the name so it stays consistent with Equals; a null PropertyInfo
            // or name throws here.
            return prop.Name.GetHashCode();
        }
    }
}
