using System;
using System.ComponentModel;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Defined internally so code built with nullable annotations compiles against a runtime that
    /// does not supply this attribute.
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Struct |
    AttributeTargets.Method |
    AttributeTargets.Interface |
    AttributeTargets.Delegate,
    AllowMultiple = false,
    Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// A single nullability flag that applies to a whole scope.
        /// </summary>
        public readonly byte Flag;
        public NullableContextAttribute(byte c) => Flag = c;
    }

    /// <summary>
    /// Internal copy of the per-symbol nullability attribute, for the same reason as the context
    /// attribute above.
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Property |
    AttributeTargets.Field |
    AttributeTargets.Event |
    AttributeTargets.Parameter |
    AttributeTargets.ReturnValue |
    AttributeTargets.GenericParameter,
    AllowMultiple = false,
    Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;
        /// <summary>
        /// The single-byte form stores the flag as a one-element array, so readers handle one
        /// shape.
        /// </summary>
        public NullableAttribute(byte c) => NullableFlags = new byte[] { c };
        public NullableAttribute(byte[] c) => NullableFlags = c;
    }
}

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Marks the attributes above as embedded in this assembly only.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}

namespace C1.Util.Licensing
{
    /// <summary>
    /// Constants related to components versions.
    /// </summary>
    internal static class VersionConst
    {
        private const string _build = ".20223.584";
        /// <summary>
        /// The version strings combine the major and minor part with the build part, so both must
        /// change together.
        /// </summary>
        private const string _majorMinor = "6.0";
        /// <summary>
        /// A string representation of the control's version number. Usually contains
        /// internal software version number which can be slightly different from
        /// official product release.
        /// </summary>
        internal const string VerString = _majorMinor + _build;
        /// <summary>
        /// A string representation of the control's version number. Contains official product release version.
        /// </summary>
        internal const string VersionStr = _majorMinor + _build;
    }

    /// <summary>
    /// Constants related to DLL assembly names.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal static class AssemblyNames
    {
        /// <summary>
        /// A title of the assembly.
        /// </summary>
        public const string Title = "C1.Win.FinancialChart";

        /// <summary>
        /// A description of the assembly.
        /// </summary>
        public const string Desc = "FinancialChart for .NET";
    }
}
