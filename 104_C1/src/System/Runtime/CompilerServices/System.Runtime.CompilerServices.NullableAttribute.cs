/*
 * Records nullability flags as a byte array on the listed targets, at most one per target, and not
 * inherited.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field |
        AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Wraps the single byte in a one-element array, so NullableFlags is an array with either
        /// constructor.
        /// </summary>
        public NullableAttribute(byte b)
        {
            NullableFlags = new[] { b };
        }

        /// <summary>
        /// Stores the caller's array itself, so later edits to it show through.
        /// </summary>
        public NullableAttribute(byte[] b)
        {
            NullableFlags = b;
        }
    }
}
