#region Import
using System;
#endregion Import
#pragma warning disable

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Allowed on assemblies, modules, classes, structs, enums, methods, properties, fields,
    /// interfaces and delegates, but not on constructors, events or parameters.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Assembly |
            global::System.AttributeTargets.Module |
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Method |
            global::System.AttributeTargets.Property |
            global::System.AttributeTargets.Field |
            global::System.AttributeTargets.Interface |
            global::System.AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : global::System.Attribute
    {
        /// <summary>
        /// Parameterless, so it is applied by name alone.
        /// </summary>
        public DoNotObfuscateAttribute() { }
    }

    /// <summary>
    /// Same empty marker shape, limited to classes, structs, enums and interfaces.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : global::System.Attribute
    {
        public DoNotObfuscateTypeAttribute() { }
    }

    /// <summary>
    /// The broadest target list in the file: everything the first attribute allows plus
    /// constructors, events and parameters.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Assembly |
            global::System.AttributeTargets.Module |
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Constructor |
            global::System.AttributeTargets.Method |
            global::System.AttributeTargets.Property |
            global::System.AttributeTargets.Field |
            global::System.AttributeTargets.Event |
            global::System.AttributeTargets.Interface |
            global::System.AttributeTargets.Parameter |
            global::System.AttributeTargets.Delegate)]
    internal sealed class DoNotPruneAttribute : global::System.Attribute
    {
        public DoNotPruneAttribute() { }
    }

    /// <summary>
    /// Limited to the same four type kinds as the second attribute.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Interface)]
    internal sealed class DoNotPruneTypeAttribute : global::System.Attribute
    {
        public DoNotPruneTypeAttribute() { }
    }

    /// <summary>
    /// Also limited to classes, structs, enums and interfaces.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Interface)]
    internal sealed class DoNotSealTypeAttribute : global::System.Attribute
    {
        public DoNotSealTypeAttribute() { }
    }

    /// <summary>
    /// The only attribute here that fits methods alone.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : global::System.Attribute
    {
        public ReportExceptionAttribute() { }
    }

    /// <summary>
    /// Accepts classes, structs, constructors and methods, the same list as the next attribute;
    /// nothing stops both being put on one member.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Constructor |
            global::System.AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : global::System.Attribute
    {
        public ObfuscateControlFlowAttribute() { }
    }

    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Constructor |
            global::System.AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
    {
        public DoNotObfuscateControlFlowAttribute() { }
    }
    /// <summary>
    /// Its constructor requires a string, so each use must pass one; with no field or property to
    /// keep it, the value is readable only through CustomAttributeData.ConstructorArguments. Fits
    /// classes, structs, enums, methods, fields and interfaces, but not properties.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Method |
            global::System.AttributeTargets.Field |
            global::System.AttributeTargets.Interface)]
    internal sealed class ObfuscateToAttribute : global::System.Attribute
    {
        public ObfuscateToAttribute(string newName) { }
    }

    /// <summary>
    /// Takes a string the same way, but fits only classes, structs, enums and interfaces.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Enum |
            global::System.AttributeTargets.Interface)]
    internal sealed class ObfuscateNamespaceToAttribute : global::System.Attribute
    {
        public ObfuscateNamespaceToAttribute(string newName) { }
    }

    /// <summary>
    /// Adds assemblies and modules to the class, struct, constructor and method targets that the
    /// following attribute allows.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Assembly |
            global::System.AttributeTargets.Module |
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Constructor |
            global::System.AttributeTargets.Method)]
    internal sealed class DoNotEncodeStringsAttribute : global::System.Attribute
    {
        public DoNotEncodeStringsAttribute() { }
    }

    [global::System.AttributeUsage(
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Constructor |
            global::System.AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : global::System.Attribute
    {
        public EncodeStringsAttribute() { }
    }

    /// <summary>
    /// Same six targets as the attribute two above: assemblies, modules, classes, structs,
    /// constructors and methods.
    /// </summary>
    [global::System.AttributeUsage(
            global::System.AttributeTargets.Assembly |
            global::System.AttributeTargets.Module |
            global::System.AttributeTargets.Class |
            global::System.AttributeTargets.Struct |
            global::System.AttributeTargets.Constructor |
            global::System.AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : global::System.Attribute
    {
        public ExcludeFromMemberRefsProxyAttribute() { }
    }
}
