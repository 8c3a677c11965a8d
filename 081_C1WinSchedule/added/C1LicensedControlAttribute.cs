// Marker attribute the 053_C1 storage carries; no WinForms part holds it (the Blazor core has its own copy).
using System;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Marks a control as a member of a product where a valid license is required for distribution.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal sealed class C1LicensedControlAttribute : Attribute
    {
    }
}
