/*
 * Reads and writes plain text on the system clipboard through the WinRT DataTransfer API.
 */
using System;
using System.Linq;
using Windows.ApplicationModel.DataTransfer;

namespace C1.WinUI.Core
{
    internal static partial class ClipboardEx
    {
        public static bool HasText()
        {
            return Clipboard.GetContent().AvailableFormats.Contains(StandardDataFormats.Text);
        }

        /// <summary>
        /// Errors from Flush are ignored so the read still goes ahead; the async text read is then
        /// waited on synchronously, which blocks the calling thread until it completes.
        /// </summary>
        public static string GetText()
        {
            try
            {
                Clipboard.Flush();
            }
            catch
            {
            }
            return Clipboard.GetContent().GetTextAsync().AsTask().GetAwaiter().GetResult();
        }

        public static void SetText(string text)
        {
            var dp = new DataPackage();
            dp.SetText(text);
            Clipboard.SetContent(dp);
        }
    }
}
