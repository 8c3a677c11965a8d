namespace System.Runtime.CompilerServices
{
    // The fields the constructors of these compiler attributes set (src/System/Runtime/CompilerServices).
    internal sealed partial class NullableAttribute
    {
        public readonly byte[] NullableFlags;
    }

    internal sealed partial class NullableContextAttribute
    {
        public readonly byte Flag;
    }
}
