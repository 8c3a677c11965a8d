// The stand-in's RPL renderer: writes a small RPL stream (the report server's binary page format) from the pages'
// text lines, in the structure 127's RPL reader reads (the records in 095_C1/added/Ssrs/RplRecords.cs): version 10.6,
// the report's properties, then per page its layout and one report section of text boxes, one a line, and the
// offsets of the pages. The first line of the report is the text box "Title"; the other lines are instances of the
// text box "Line", whose definition's properties are written once and then referenced by offset. The lines in
// Report.Toggles are instances of the text box "ToggledLine", which the title shows and hides (its ToggleItem).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ReportServer.StandIn
{
    static class RplRendering
    {
        public static byte[] Render(Report report, IList<List<string>> pages, int firstLineIndex)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.Unicode);
            w.Write("RPLIF");
            w.Write((byte)10); w.Write((byte)6); w.Write(0);
            w.Write((byte)0x00);                          // report
            w.Write((byte)0x02);                          // report properties
            w.Write((byte)15); w.Write(report.Path);      // report name
            w.Write((byte)12); w.Write(DateTime.Now.Ticks); // execution time
            w.Write((byte)0xFF);

            var pageOffsets = new List<long>();
            var sharedOffsets = new Dictionary<string, long>();
            int lineIndex = firstLineIndex;
            float width = (float)report.PageWidth, height = (float)report.PageHeight, margin = (float)report.Margin;
            float lineHeight = (height - 2 * margin) / report.LinesPerPage;
            foreach (var page in pages)
            {
                pageOffsets.Add(ms.Position);
                w.Write((byte)0x13);                      // page content
                w.Write((byte)0x03);                      // page layout
                w.Write((byte)0x10); w.Write(height);
                w.Write((byte)0x11); w.Write(width);
                w.Write((byte)0x12); w.Write(margin);
                w.Write((byte)0x13); w.Write(margin);
                w.Write((byte)0x14); w.Write(margin);
                w.Write((byte)0x15); w.Write(margin);
                w.Write((byte)0xFF);
                w.Write((byte)0x14);                      // report section
                for (int k = 0; k < page.Count; k++, lineIndex++)
                {
                    w.Write((byte)0x07);                  // text box
                    if (lineIndex == 0)
                    {
                        w.Write((byte)0x02);              // its own properties
                        w.Write((byte)0x02); w.Write("Title");
                        w.Write((byte)0x00); w.Write("Title");
                        w.Write((byte)0x1B); w.Write(page[k]);
                        w.Write((byte)0xFF);
                    }
                    else
                    {
                        // The lines the title shows and hides are instances of another definition, "ToggledLine".
                        var definition = report.Toggles.Contains(page[k]) ? "ToggledLine" : "Line";
                        long shared;
                        if (!sharedOffsets.TryGetValue(definition, out shared))
                        {
                            w.Write((byte)0x00);          // shared properties, inline
                            sharedOffsets[definition] = ms.Position;
                            w.Write((byte)0x02); w.Write(definition);
                            if (definition == "ToggledLine")
                            {
                                w.Write((byte)0x08); w.Write("Title");
                            }
                            w.Write((byte)0xFF);
                        }
                        else
                        {
                            w.Write((byte)0x01);          // shared properties, by offset
                            w.Write(shared);
                        }
                        w.Write((byte)0x02);
                        w.Write((byte)0x00); w.Write("Line_" + lineIndex);
                        w.Write((byte)0x1B); w.Write(page[k]);
                        w.Write((byte)0xFF);
                    }
                    w.Write((byte)0x10);                  // measurements
                    w.Write(margin); w.Write(margin + k * lineHeight); w.Write(width - 2 * margin); w.Write(lineHeight);
                    w.Write((byte)0xFE);
                }
                w.Write((byte)0xFE);                      // end of the section
                w.Write((byte)0xFE);                      // end of the page
            }

            w.Write((byte)0x12);                          // offsets of the pages
            w.Write(0L);
            w.Write(pageOffsets.Count);
            foreach (var offset in pageOffsets)
                w.Write(offset);
            w.Write((byte)0xFE);
            w.Flush();
            return ms.ToArray();
        }
    }
}
