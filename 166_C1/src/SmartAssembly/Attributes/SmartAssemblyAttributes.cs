/*
 * Declares four empty, sealed marker attributes. ReportException may only be placed on methods;
 * the other three may be placed on classes, structs, constructors and methods. They have no
 * members, so any effect comes only from code that looks them up by type.
 */
namespace SmartAssembly.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Constructor | System.AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Constructor | System.AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Constructor | System.AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : System.Attribute
    {
    }
}
