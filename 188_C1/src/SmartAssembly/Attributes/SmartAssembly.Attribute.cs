/*
 * Declares four internal, sealed marker attributes that have no properties and no logic and only
 * mark the code elements their AttributeUsage allows.
 */
using System;

namespace SmartAssembly.Attributes;

/// <summary>
/// ReportExceptionAttribute can only be placed on methods.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
internal sealed class ReportExceptionAttribute : Attribute
{
    public ReportExceptionAttribute()
    {
    }
}

/// <summary>
/// This attribute and the two after it accept the same targets: classes, constructors, methods and
/// structs.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
internal sealed class ObfuscateControlFlowAttribute : Attribute
{
    public ObfuscateControlFlowAttribute()
    {
    }
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
{
    public DoNotObfuscateControlFlowAttribute()
    {
    }
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
internal sealed class EncodeStringsAttribute : Attribute
{
    public EncodeStringsAttribute()
    {
    }
}
