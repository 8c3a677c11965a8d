/*
 * Declares four marker attributes that have no members and take no constructor arguments, so all
 * they carry is their type and where they are placed. The first may only be put on methods. The
 * other three may be put on classes, structs, constructors and methods.
 */
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// With AllowMultiple left at its default of false, a method can carry this marker at most
    /// once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
        public ReportExceptionAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
        public ObfuscateControlFlowAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        public DoNotObfuscateControlFlowAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : Attribute
    {
        public EncodeStringsAttribute()
        {
        }
    }
}
