using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// <para>Indicate that exceptions in this method should be reported.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
    }
}
