/*
 * Declares four internal sealed attributes with no members or logic; each is a marker whose only
 * effect is its presence and the targets its AttributeUsage allows.
 */
using System;
#pragma warning disable 1591

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Allowed only on methods, unlike the other three, which also accept classes, structs and
    /// constructors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
        // Methods
        public ReportExceptionAttribute()
        {
        }
    }

    /// <summary>
    /// Has the same targets as the next attribute; nothing in these types stops both being applied
    /// together.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
        // Methods
        public ObfuscateControlFlowAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        // Methods
        public DoNotObfuscateControlFlowAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : Attribute
    {
        // Methods
        public EncodeStringsAttribute()
        {
        }
    }
}
