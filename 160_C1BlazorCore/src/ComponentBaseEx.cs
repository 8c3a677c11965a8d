/*
 * Yields nothing for components other than C1View; for a C1View, it forwards to that view's
 * GetChildren with the same flags.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Core
{
    internal static class ComponentBaseEx
    {
        internal static IEnumerable<ComponentBase> GetChildren(
            this ComponentBase view,
            bool includeSelf = true,
            bool recursive = true)
        {
            if (!(view is C1View))
                yield break;

            foreach (var child in (view as C1View).GetChildren(includeSelf, recursive))
                yield return child;
        }
    }
}
