/*
 * Declares internal nullable-metadata attributes in System.Runtime.CompilerServices. Warning
 * CS0436 is suppressed because these types may clash with types of the same name imported from
 * referenced assemblies.
 */
namespace System.Runtime.CompilerServices
{
#pragma warning disable CS0436
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        public NullableAttribute(byte flag)
        {
            // A single flag is stored as a one-element array, so both constructors leave
            // NullableFlags in the same array form.
            NullableFlags = new byte[] { flag };
        }

        public NullableAttribute(byte[] flags)
        {
            // The array is stored as it is passed, without a copy.
            NullableFlags = flags;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte flag)
        {
            // Stores the one flag byte that applies to the whole annotated member or type.
            Flag = flag;
        }
    }
#pragma warning restore CS0436
}
