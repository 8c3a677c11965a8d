/*
 * Declares internal, sealed attributes that only mark code: none has fields, properties or logic,
 * and nothing here reads them. Each AttributeUsage limits where the attribute may be placed, so
 * putting one elsewhere is a compile error. None sets AllowMultiple, so each may appear at most
 * once per target.
 */
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Allowed on assemblies, modules, types, methods, properties, fields and delegates, but not on
    /// constructors, events or parameters. The page and accordion action lists apply it to their
    /// smart-tag members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : Attribute
    {
    }

    /// <summary>
    /// Counterpart of the attribute above that is limited to classes, structs, enums and
    /// interfaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// The only attribute here that may also be placed on events, constructors and parameters.
    /// </summary>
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
    /// Limited to methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
    }

    /// <summary>
    /// This attribute and the next share the same four targets; nothing stops both being applied to
    /// one method.
    /// </summary>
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
        /// newName is accepted but not stored. The argument stays only in the attribute's metadata
        /// where it is applied.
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
    /// This attribute and EncodeStringsAttribute are opposites by name; only this one may also go
    /// on assemblies and modules.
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
    /// Has the same targets as DoNotEncodeStringsAttribute, including assemblies and modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
    }
}
