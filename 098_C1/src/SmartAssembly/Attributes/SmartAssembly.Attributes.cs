using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Allowed on the assembly, modules, types, methods, properties, fields and delegates. It is
    /// not allowed on constructors, events, parameters or return values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : Attribute
    {
    }

    /// <summary>
    /// The type-only form, allowed on classes, structs, enums and interfaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    internal sealed class DoNotPruneAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotPruneTypeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotSealTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Applies to methods only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    internal sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// The new name is not kept in a field. It remains only as the constructor argument
        /// recorded with the attribute.
        /// </summary>
        public ObfuscateToAttribute(string newName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        public ObfuscateNamespaceToAttribute(string newName)
        {
        }
    }

    /// <summary>
    /// Unlike EncodeStringsAttribute, this one may also be placed on the assembly or a module.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotEncodeStringsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : Attribute
    {
    }

    /// <summary>
    /// Uses the same targets as DoNotEncodeStringsAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
    }
}
