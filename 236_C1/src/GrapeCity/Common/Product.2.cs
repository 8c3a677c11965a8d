/*
 * Serves as the base for Guid-identified products: two Product objects are equal exactly when
 * their Guids match, and the hash comes from the Guid, so all instances of one product type hash
 * alike.
 */
using System;
namespace GrapeCity.Common
{
    internal abstract class Product
    {
        public abstract Guid Guid { get; }
        public abstract string Name { get; }

        public abstract Version Version { get; }

        public virtual bool AllowLicenseInLibrary
        {
            get { return false; }
        }

        public override bool Equals(object obj)
        {
            var p = obj as Product;
            return p != null && this.Guid == p.Guid;
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }
    }
}
