/*
 * Declares an attribute, repeatable on one class, that records a template part's name and type.
 */
using System;

namespace C1.CodeGeneration
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class C1TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }
        public Type Type { get; set; }
    }
}
