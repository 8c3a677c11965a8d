using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Marks a UI control as a member of a product where a valid license 
    /// is required for distribution.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal sealed class C1LicensedControlAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of "this" class.
        /// </summary>
        public C1LicensedControlAttribute() { }
    }
}
