/*
 * Declares an empty internal marker attribute that can be placed once on a method and on no other
 * kind of target. It stores nothing beyond its presence.
 */
using System;

#pragma warning disable 1591

namespace SmartAssembly.Attributes
{
    [global::System.AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = false)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGenerated]
    internal sealed class ReportExceptionAttribute : global::System.Attribute
    {
        public ReportExceptionAttribute()
        {
        }
    }
}
