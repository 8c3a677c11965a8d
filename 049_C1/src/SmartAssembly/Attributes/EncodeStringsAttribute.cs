using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// <para>Indicate that all strings within this scope should be encoded.</para>
    /// </summary>
    /// <remarks>
    /// This scope could be a class or a method e.g. if the attribute is specified on a class
    /// then all strings belonging to the methods, properties or events of that class will be encoded.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Constructor)]
    internal sealed class EncodeStringsAttribute : Attribute
    {
    }
}
