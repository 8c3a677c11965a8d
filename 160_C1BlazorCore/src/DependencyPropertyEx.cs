/*
 * Builds a DependencyProperty from strongly typed callbacks, wrapping each in an untyped delegate
 * that casts owner, old and new values to C and P; a null callback becomes a wrapper that does
 * nothing.
 */
using System;

namespace C1.Blazor.Core
{
    internal static partial class DependencyPropertyEx
    {
        public static DependencyProperty Register<C, P>(string propertyName, P defaultValue,
            Action<C, P, P> propertyChanging = null, Action<C, P, P> propertyChanged = null, bool effectsLayout = false)
            where C : IDependencyObject =>
            new DependencyProperty(defaultValue,
                (b, o, n) => propertyChanging?.Invoke((C)b, (P)o, (P)n),
                (b, o, n) => propertyChanged?.Invoke((C)b, (P)o, (P)n));
    }
}
