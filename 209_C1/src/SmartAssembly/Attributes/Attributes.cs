using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Do not obfuscate assemblies and/or types and methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : Attribute { }

    /// <summary>
    /// Do not obfuscate types and their methods. This attribute cannot be applied to assemblies or modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : Attribute { }

    /// <summary>
    /// Do not prune assemblies and/or types and methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    internal sealed class DoNotPruneAttribute : Attribute { }

    /// <summary>
    /// Do not prune types and their methods. This attribute cannot be applied to assemblies or modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotPruneTypeAttribute : Attribute { }

    /// <summary>
    /// Do not seal types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotSealTypeAttribute : Attribute { }

    /// <summary>
    /// Report exceptions that occur in this method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute { }

    /// <summary>
    /// Obfuscate Control Flow of methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : Attribute { }

    /// <summary>
    /// Do not obfuscate Control Flow of methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute { }

    /// <summary>
    /// Rename the member to newName when obfuscated. Cannot be applied to assemblies and modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    internal sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// The argument is accepted but never stored, so the attribute carries the name only as
        /// metadata on the member it decorates.
        /// </summary>
        public ObfuscateToAttribute(string newName) { }
    }

    /// <summary>
    /// Rename the namespace to newName when obfuscated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        public ObfuscateNamespaceToAttribute(string newName) { }
    }

    /// <summary>
    /// Do not encode strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotEncodeStringsAttribute : Attribute { }

    /// <summary>
    /// Encode all strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : Attribute { }

    /// <summary>
    /// Do not obfuscate references that are used in proxy methods for external members references.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute { }
}
