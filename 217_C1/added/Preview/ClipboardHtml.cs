using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace C1.FenleVel.Export
{
    // The HTML the preview pane puts on the clipboard beside the plain text of a selection, in no part:
    // written from its caller (FenleVelPane.CopySelectionToClipboard: the selected lines of each page to an HTML
    // stream, then the HTML wrapped in the clipboard's HTML format).

    /// <summary>Writes lines of text, page by page, as an HTML document (a paragraph a line, a rule between pages).</summary>
    public class EmfTextToHtmlExporter
    {
        private readonly IList<string[]> _pages;

        public EmfTextToHtmlExporter(IList<string[]> pages)
        {
            _pages = pages ?? new List<string[]>();
        }

        /// <summary>Writes the HTML (UTF-8) to the stream, leaving the stream at its end.</summary>
        public void Export(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<html><body>");
            for (int p = 0; p < _pages.Count; p++)
            {
                if (p > 0)
                    sb.Append("<hr>");
                foreach (string line in _pages[p] ?? new string[0])
                    sb.Append("<p>").Append(Encode(line)).Append("</p>");
            }
            sb.Append("</body></html>");
            byte[] bytes = new UTF8Encoding(false).GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The text with the characters HTML reserves escaped (other characters stay as they are: the HTML is UTF-8).</summary>
        private static string Encode(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                switch (c)
                {
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '&': sb.Append("&amp;"); break;
                    case '"': sb.Append("&quot;"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>The clipboard's HTML format ("HTML Format"): a header of byte offsets before the HTML.</summary>
    public static class ClipboardFormatter
    {
        private const string StartFragment = "<!--StartFragment-->";
        private const string EndFragment = "<!--EndFragment-->";

        /// <summary>
        /// Wraps an HTML document for the clipboard: the header gives the UTF-8 byte offsets of the HTML and of the
        /// fragment (the body's content, marked by StartFragment/EndFragment comments).
        /// </summary>
        public static string HtmlToClipboard(string html)
        {
            html = html ?? string.Empty;
            int bodyOpen = html.IndexOf("<body>", System.StringComparison.OrdinalIgnoreCase);
            int bodyClose = html.LastIndexOf("</body>", System.StringComparison.OrdinalIgnoreCase);
            if (bodyOpen >= 0 && bodyClose > bodyOpen)
                html = html.Substring(0, bodyOpen + 6) + StartFragment + html.Substring(bodyOpen + 6, bodyClose - bodyOpen - 6) + EndFragment + html.Substring(bodyClose);
            else
                html = StartFragment + html + EndFragment;

            const string headerFormat = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
            int headerLength = string.Format(CultureInfo.InvariantCulture, headerFormat, 0, 0, 0, 0).Length;
            Encoding utf8 = new UTF8Encoding(false);
            int startHtml = headerLength;
            int endHtml = startHtml + utf8.GetByteCount(html);
            int startFragment = startHtml + utf8.GetByteCount(html.Substring(0, html.IndexOf(StartFragment) + StartFragment.Length));
            int endFragment = startHtml + utf8.GetByteCount(html.Substring(0, html.IndexOf(EndFragment)));
            return string.Format(CultureInfo.InvariantCulture, headerFormat, startHtml, endHtml, startFragment, endFragment) + html;
        }
    }
}
