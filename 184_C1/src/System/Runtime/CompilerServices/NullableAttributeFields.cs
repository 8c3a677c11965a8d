namespace System.Runtime.CompilerServices
{
#pragma warning disable CS0436
    // The flags the constructors in PopulateSystem.Runtime.CompilerServices.cs store.
    internal sealed partial class NullableAttribute
    {
        public readonly byte[] NullableFlags;
    }

    internal sealed partial class NullableContextAttribute
    {
        public readonly byte Flag;
    }
#pragma warning restore CS0436
}
