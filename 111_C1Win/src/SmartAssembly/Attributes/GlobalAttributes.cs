/*
 * Declares internal, sealed marker attributes with parameterless constructors and no state, so
 * they carry nothing beyond their presence. AttributeUsage limits the first to methods and the
 * others to classes, constructors, structs and methods.
 */
using System;

namespace SmartAssembly.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
        public ReportExceptionAttribute()
        {
        }
    }
}

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Neither of these two attributes holds data; they only mark the element they are applied to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Struct | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
        public ObfuscateControlFlowAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Struct | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        public DoNotObfuscateControlFlowAttribute()
        {
        }
    }
}

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// This marker is allowed on the same targets as the two above and also holds no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Struct | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : Attribute
    {
        public EncodeStringsAttribute()
        {
        }
    }
}
