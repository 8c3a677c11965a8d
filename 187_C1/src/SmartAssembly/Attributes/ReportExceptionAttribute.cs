using System;

namespace SmartAssembly.Attributes
{
    // ReportExceptionAttribute
    // This attribute indicates that the decorated method is a void method
    // that will be called when an unhandled exception occurs.
    // The method of the decorated attribute takes no parameters.
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : System.Attribute
    {
        /// <summary>
        /// Marker attribute with no state. AttributeUsage limits it to methods. It has an effect
        /// only where something reads it through reflection.
        /// </summary>
        public ReportExceptionAttribute()
        {
        }
    }

    // ObfuscateControlFlowAttribute
    // This attribute indicates that the decorated method will have its control flow obfuscated
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : System.Attribute
    {
        /// <summary>
        /// Parameterless, so the attribute can be applied without arguments.
        /// </summary>
        public ObfuscateControlFlowAttribute()
        {
        }
    }

    // DoNotObfuscateControlFlowAttribute
    // This attribute indicates that the decorated method will not be obfuscated for the control flow
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : System.Attribute
    {
        /// <summary>
        /// Allowed on classes, structs, constructors and methods, the same targets as the attribute
        /// above.
        /// </summary>
        public DoNotObfuscateControlFlowAttribute()
        {
        }
    }

    // EncodeStringsAttribute
    // This attribute indicates that the decorated method will have its strings obfuscated
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : System.Attribute
    {
        /// <summary>
        /// Internal, so only this assembly can apply these markers.
        /// </summary>
        public EncodeStringsAttribute()
        {
        }
    }
}
