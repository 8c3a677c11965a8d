/*
 * Sets a stop-propagation attribute on the builder's open element for each listed event name, all
 * with the same flag.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Core
{
    internal static class RenderTreeBuilderExtensions
    {
        public static void AddEventStopPropagationAttributes(this RenderTreeBuilder builder, int sequence, string[] events, bool value)
        {
            for (int i = 0; i < events.Length; ++i)
            {
                // Every attribute reuses the caller's sequence number rather than incrementing it.
                builder.AddEventStopPropagationAttribute(sequence, events[i], value);
            }
        }
    }
}
