/*
 * Holds one byte flag for a class, struct, delegate, method or interface; at most one per target,
 * and not inherited.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate |
        AttributeTargets.Method | AttributeTargets.Interface,
        AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte b)
        {
            Flag = b;
        }
    }
}
