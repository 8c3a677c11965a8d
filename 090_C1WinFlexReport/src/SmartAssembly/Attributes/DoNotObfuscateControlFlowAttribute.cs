/*
 * Declares an empty internal marker attribute for a class, struct, constructor or method, allowed
 * once per target. It has no members, so only its presence carries meaning, and it is tagged as
 * non-user and compiler-generated code.
 */
using System;

#pragma warning disable 1591

namespace SmartAssembly.Attributes
{
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method, AllowMultiple = false)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
    {
        public DoNotObfuscateControlFlowAttribute()
        {
        }
    }
}
