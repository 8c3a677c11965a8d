/*
 * Declares four internal, sealed attributes with no members and no data; ReportExceptionAttribute
 * can only be applied to methods, while the other three can be applied to classes, structs,
 * constructors and methods. Each has only an empty public constructor, so applying one adds
 * nothing but its presence in the metadata.
 */
using System;

namespace SmartAssembly.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : System.Attribute
    {
        public ReportExceptionAttribute()
        {
        }
        
    }

    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Struct)]
    internal sealed class ObfuscateControlFlowAttribute : System.Attribute
    {
        public ObfuscateControlFlowAttribute()
        {
        }
        
    }

    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Struct)]
    internal sealed class DoNotObfuscateControlFlowAttribute : System.Attribute
    {
        public DoNotObfuscateControlFlowAttribute()
        {
        }
        
    }
    
    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Struct)]
    internal sealed class EncodeStringsAttribute : System.Attribute
    {
        public EncodeStringsAttribute()
        {
        }
        
    }
}
