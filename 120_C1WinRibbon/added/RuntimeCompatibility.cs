using System;

namespace C1.Framework
{
    /// <summary>
    /// Marks a member that overrides a base member of the element framework; this edition's files name it
    /// <c>[Override]</c> (<c>using Override = C1.Framework.RuntimeCompatibility;</c>). It carries no behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false)]
    internal sealed class RuntimeCompatibility : Attribute
    {
    }
}
