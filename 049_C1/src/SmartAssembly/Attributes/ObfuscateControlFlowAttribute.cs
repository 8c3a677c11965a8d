using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// <para>Indicate that control flow obfuscation should occur in this method.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Constructor)]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
    }

    /// <summary>
    /// <para>Indicate that control flow obfuscation should not occur in this method.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Constructor)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
    }
}
