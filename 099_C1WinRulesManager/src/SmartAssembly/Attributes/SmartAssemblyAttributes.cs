/*
 * Declares marker attributes that carry no data: every one is internal and sealed with an empty
 * constructor, so applying one only records its presence, plus any string argument, in the
 * metadata of the target it is placed on. The AttributeUsage on each limits where it may be
 * placed, and none sets AllowMultiple, so each may appear at most once per target.
 */
namespace SmartAssembly.Attributes
{
    using System;

    /// <summary>
    /// Allowed on the assembly, modules, types, methods, properties, fields and delegates, but not
    /// on constructors, events or parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : Attribute
    {
        public DoNotObfuscateAttribute()
        {
        }
    }

    /// <summary>
    /// Restricted to type declarations: classes, structs, enums and interfaces, not delegates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : Attribute
    {
        public DoNotObfuscateTypeAttribute()
        {
        }
    }

    /// <summary>
    /// Widest target list here, adding constructors, events and parameters to the first attribute's
    /// set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    internal sealed class DoNotPruneAttribute : Attribute
    {
        public DoNotPruneAttribute()
        {
        }
    }

    /// <summary>
    /// Same class, struct, enum and interface targets as the second attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotPruneTypeAttribute : Attribute
    {
        public DoNotPruneTypeAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotSealTypeAttribute : Attribute
    {
        public DoNotSealTypeAttribute()
        {
        }
    }

    /// <summary>
    /// Only methods may carry this one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
        public ReportExceptionAttribute()
        {
        }
    }

    /// <summary>
    /// Applies to classes, structs, constructors and methods; the next attribute allows exactly the
    /// same targets.
    /// </summary>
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

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    internal sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// The name argument is accepted but not stored, so it survives only in the metadata where
        /// the attribute is applied.
        /// </summary>
        public ObfuscateToAttribute(string newName)
        {
        }
    }

    /// <summary>
    /// Type-level only; its string argument is likewise not kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        public ObfuscateNamespaceToAttribute(string newName)
        {
        }
    }

    /// <summary>
    /// Allowed at assembly and module level as well as on classes, structs, constructors and
    /// methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotEncodeStringsAttribute : Attribute
    {
        public DoNotEncodeStringsAttribute()
        {
        }
    }

    /// <summary>
    /// Same targets as the one above, minus assembly and module level.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : Attribute
    {
        public EncodeStringsAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
        public ExcludeFromMemberRefsProxyAttribute()
        {
        }
    }
}
