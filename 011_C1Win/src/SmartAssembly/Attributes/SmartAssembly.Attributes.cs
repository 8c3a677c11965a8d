/*
 * Declares internal, sealed marker attributes that hold no state: every constructor body is empty,
 * so an attribute matters only through where it is applied. Each AttributeUsage sets the element
 * kinds it may go on. None sets AllowMultiple or Inherited, so the defaults hold: one instance per
 * element, inherited by derived classes and overriding members.
 */
using System;
using SmartAssembly.Attributes;

namespace SmartAssembly.Attributes;

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
internal sealed class DoNotObfuscateAttribute : Attribute
{
    /// <summary>
    /// Its usage allows assemblies, modules, types, methods, properties, fields, interfaces and
    /// delegates, but not constructors, events or parameters.
    /// </summary>
    public DoNotObfuscateAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
internal sealed class DoNotObfuscateTypeAttribute : Attribute
{
    /// <summary>
    /// Limited to type declarations: classes, structs, enums and interfaces.
    /// </summary>
    public DoNotObfuscateTypeAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface
    | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]
internal sealed class DoNotPruneAttribute : Attribute
{
    /// <summary>
    /// Has the widest usage of these attributes, also covering constructors, events and parameters.
    /// </summary>
    public DoNotPruneAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
internal sealed class DoNotPruneTypeAttribute : Attribute
{
    public DoNotPruneTypeAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
internal sealed class DoNotSealTypeAttribute : Attribute
{
    /// <summary>
    /// Allowed on classes, structs, enums and interfaces.
    /// </summary>
    public DoNotSealTypeAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Method)]
internal sealed class ReportExceptionAttribute : Attribute
{
    /// <summary>
    /// The only attribute here whose usage is limited to methods alone.
    /// </summary>
    public ReportExceptionAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
internal sealed class ObfuscateControlFlowAttribute : Attribute
{
    public ObfuscateControlFlowAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
{
    public DoNotObfuscateControlFlowAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum
    | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
internal sealed class ObfuscateToAttribute : Attribute
{
    /// <summary>
    /// Each use must pass newName as a compile-time constant string, as attribute arguments
    /// require.
    /// </summary>
    public ObfuscateToAttribute(string newName)
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
internal sealed class ObfuscateNamespaceToAttribute : Attribute
{
    /// <summary>
    /// Also takes a constant string argument, and goes only on classes, structs, enums and
    /// interfaces.
    /// </summary>
    public ObfuscateNamespaceToAttribute(string newName)
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
internal sealed class DoNotEncodeStringsAttribute : Attribute
{
    /// <summary>
    /// Allowed on assemblies, modules, classes, structs, constructors and methods.
    /// </summary>
    public DoNotEncodeStringsAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
internal sealed class EncodeStringsAttribute : Attribute
{
    /// <summary>
    /// Narrower than DoNotEncodeStringsAttribute, with no assembly or module targets.
    /// </summary>
    public EncodeStringsAttribute()
    {

    }
}

//------------------------------------------------------------------------------------

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
{
    /// <summary>
    /// Same targets as DoNotEncodeStringsAttribute: assemblies, modules, classes, structs,
    /// constructors and methods.
    /// </summary>
    public ExcludeFromMemberRefsProxyAttribute()
    {

    }
}
