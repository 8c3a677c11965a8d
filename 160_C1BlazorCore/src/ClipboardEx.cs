/*
 * Reads and writes text on the browser clipboard through JavaScript interop with
 * navigator.clipboard, turning interop failures into quiet results; HasText is built on GetText.
 */
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace C1.Blazor.Core
{
    internal static class ClipboardEx
    {
        /// <summary>
        /// Checks, whether clipboard contains text.
        /// </summary>
        public static async Task<bool> HasText(IJSRuntime jSRuntime)
        {
            var text = await GetText(jSRuntime);
            return !String.IsNullOrEmpty(text);
        }
        /// <summary>
        /// Gets text from clipboard.
        /// </summary>
        public static async Task<String> GetText(IJSRuntime jSRuntime)
        {
            String text = null;
            // Any exception from the call, such as a refused permission, is swallowed and null is
            // returned, so HasText then reports false.
            try
            {
            text = await jSRuntime.InvokeAsync<string>("navigator.clipboard.readText");
            }
            catch
            {
            }
            return text;
        }
        /// <summary>
        /// Sets text to clipboard.
        /// </summary>
        public static async Task SetText(IJSRuntime jSRuntime, String text)
        {
            try
            {
                // Failures are swallowed here too, so callers cannot tell whether the write
                // happened.
                await jSRuntime.InvokeVoidAsync("navigator.clipboard.writeText", text);
            }
            catch
            {
            }
        }
    }
}
