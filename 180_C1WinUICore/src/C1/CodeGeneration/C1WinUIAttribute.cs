/*
 * Declares internal attributes that only hold settings: class-level flags and visual-state names
 * and conditions, and field-level callback names and options for properties. None of them has
 * behavior of its own; their meaning depends on whatever code reads them by reflection or at build
 * time.
 */
using System;

namespace C1.CodeGeneration
{
    [AttributeUsage(AttributeTargets.Class)]
    sealed internal class C1ControlAttribute : Attribute
    {
        public bool CheckLicense { get; set; }
        public bool SetDefaultStyleKey { get; set; }
        public bool NeedsInitializeStatic { get; set; }
        public bool GenerateCommonApi { get; set; }
        public bool GenerateTheme { get; set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    sealed internal class C1BehaviorAttribute : Attribute
    {
    }
    /// <summary>
    /// AllowMultiple lets one class carry several of these, one per Name within a GroupName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    sealed internal class C1VisualStateAttribute : Attribute
    {
        public string Name { get; set; }
        public string GroupName { get; set; }
        public string Condition { get; set; }
    }
    [AttributeUsage(AttributeTargets.Field)]
    sealed internal partial class C1DependencyPropertyAttribute : Attribute
    {
        /// <summary>
        /// Callbacks are named by string, not by delegate, so renaming the target method is not
        /// checked by the compiler and must be kept in step by hand.
        /// </summary>
        public string OnChangingCallback { get; set; }
        public bool OnChangingNeedsValues { get; set; }
        public string OnChangedCallback { get; set; }
        public bool OnChangedNeedsValues { get; set; }
        public Type StyleTargetType { get; set; }
        public bool OnChangedEvent { get; set; }
        public bool TwoWayBindingByDefault { get; set; }
    }

    /// <summary>
    /// A field-level marker with no settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    sealed internal class C1AttachedPropertyAttribute : Attribute
    {
    }
}
