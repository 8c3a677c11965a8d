/*
 * Declares four internal, sealed marker attributes with no members, so they carry meaning only
 * through their presence. AttributeUsage decides where each one may appear, and AllowMultiple =
 * false forbids applying any of them twice to the same element.
 */
namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Allowed on methods only, so placing it on a class or constructor is a compile error.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class ReportExceptionAttribute : global::System.Attribute
    {
        public ReportExceptionAttribute() : base()
        {
        }
    }
    /// <summary>
    /// This attribute and the two below it accept classes, structs, constructors and methods.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class ObfuscateControlFlowAttribute : global::System.Attribute
    {
        public ObfuscateControlFlowAttribute() : base()
        {
        }
    }
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
    {
        public DoNotObfuscateControlFlowAttribute() : base()
        {
        }
    }
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class EncodeStringsAttribute : global::System.Attribute
    {
        public EncodeStringsAttribute() : base()
        {
        }
    }
}
