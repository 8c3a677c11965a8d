using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BELVIVAN.Ssrs;
using BELVIVAN.Ssrs.RplReader;
using BELVIVAN.Ssrs.RplReader.Recs;
using ReportServer.StandIn;
using Xunit;

namespace Ssrs.Tests
{
    // 127's RPL reader on pages the report-server stand-in renders in the RPL format.
    public class RplReaderTests
    {
        [Fact]
        public void Reads_a_page_rendered_by_the_report_server()
        {
            using (var server = new StandInReportServer(new Random().Next(20001, 30000)))
            {
                var r = new Report { Path = "/Sales/Summary", LinesPerPage = 4, RenderRpl = true };
                r.Lines.AddRange(new[] { "Sales for {Year}", "North", "South", "West", "Totals" });
                r.Parameters["Year"] = "2024";
                r.Toggles.Add("South");
                server.Add(r);
                var s = new ReportSession();
                System.Action connect = () => s.SetConnectionOptions(server.Url, new ConnectionOptions { AuthenticationType = AuthenticationType.Basic, Timeout = 20000 });
                connect();
                s.Open(new ReportAddress("Sales/Summary"), CancellationToken.None);
                connect();
                var rpl = s.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, CancellationToken.None);

                using (var reader = new RplReader(new MemoryStream(rpl), null))
                {
                    var page = (PageContent)reader.ReadPage();
                    Assert.Equal(215.9f, page.PageLayout.PageWidth);
                    var boxes = Items(page).Cast<RichTextBox>().ToList();
                    Assert.Equal(new[] { "Sales for 2024", "North", "South", "West" }, boxes.Select(b => b.Text));
                    // The detail lines' definition: its shared properties are inline on "North", by offset on "West".
                    Assert.Equal("Line", boxes[3].Properties.Name);
                    Assert.Same(boxes[1].Properties.Shared, boxes[3].Properties.Shared);
                    Assert.Equal(10f + 3 * (279.4f - 20f) / 4, boxes[3].Measurement.Top, 3);
                    // "South" is shown and hidden by the title.
                    Assert.Equal("Title", boxes[2].Properties.ToggleItem);
                    Assert.True(((RichTextBox)reader.ReportItems["Title"]).IsToggle);
                    Assert.Equal(new[] { "Title", "Line", "ToggledLine" }, reader.ReportItems.Select(i => i.Properties.Name));
                    Assert.Null(reader.ReadPage());
                }
                s.Dispose();
            }
        }

        // The items of a page: those of each section of its body area.
        static ReportItem[] Items(PageContentBase page)
        {
            var body = (BodyAreaElement)page.Children.FindByRecType(PageContent.c_BodyArea);
            return body.Children.Cast<BodyElement>().SelectMany(section => section.Children.Cast<ReportItem>()).ToArray();
        }

        static byte[] Stream(byte major, byte minor, params byte[] rest)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.Unicode);
            w.Write("RPLIF");
            w.Write(major); w.Write(minor); w.Write(0);
            w.Write(new byte[] { 0x00, 0x02, 0xFF });
            w.Write(rest);
            return ms.ToArray();
        }

        [Fact]
        public void An_image_s_data_reads_its_path_and_answers_no_path_when_it_has_none()
        {
            // A page with an image whose inline data has a name and a path, the path code being one of the WPF edition's
            // importer (the record model, 095's, is compiled into 127 by its build step).
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.Unicode);
            w.Write(Stream(10, 3, 0x13, 0x03, 0xFF, 0x09, 0x03, 0x00));
            w.Write(InlineSharedImageDataProperties.c_Name); w.Write("logo");
            w.Write(InlineSharedImageDataProperties.c_Path); w.Write("/Images/logo.png");
            w.Write(new byte[] { 0xFF, 0xFE, 0x09, 0x03, 0x02, 0xFF, 0xFE, 0xFE, 0x12 });
            var reader = new RplReader(new MemoryStream(ms.ToArray()), null);
            var items = Items(reader.ReadPage());
            var data = (ImageDataProperties)((Image)items[0]).Children.FindByRecType(ReportItem.c_ImageData);
            Assert.Equal(ImageDataProperties.ImageType.InlineSharedImageDataProperties, data.ImagePropertiesType);
            Assert.Equal("logo", data.InlineSharedImageDataProperties.GetValue<string>(InlineSharedImageDataProperties.c_Name));
            Assert.Equal("/Images/logo.png", data.InlineSharedImageDataProperties.GetValue<string>(InlineSharedImageDataProperties.c_Path));
            // The second image's non-shared data has none.
            var other = (ImageDataProperties)((Image)items[1]).Children.FindByRecType(ReportItem.c_ImageData);
            Assert.Null(other.NonSharedImageDataProperties.GetValue<string>(InlineSharedImageDataProperties.c_Path));
        }

        [Fact]
        public void A_version_other_than_10_3_or_10_6_is_refused()
        {
            var reader = new RplReader(new MemoryStream(Stream(10, 4, 0x13)), null);
            var e = Assert.Throws<RplParsingException>(() => reader.ReadPage());
            Assert.Equal("Version of this format (0x4) isn't supported. version = 0xa,0x4", e.Message);
        }

        [Fact]
        public void A_value_of_another_type_than_asked_is_refused()
        {
            // A page with a text box whose unique name is an empty string, asked for as a number.
            var reader = new RplReader(new MemoryStream(Stream(10, 3,
                0x13, 0x03, 0xFF, 0x07, 0x02, 0x00, 0x00, 0xFF, 0xFE, 0xFE, 0x12)), null);
            var properties = Items(reader.ReadPage())[0].Properties;
            Assert.Equal("", properties.UniqueName);
            var e = Assert.Throws<RplParsingException>(() => properties.GetValue<int>(ElementProperties.c_UniqueName));
            Assert.Equal("Int32 value doesn't exists at the 0 offset in the ElementProperties", e.Message);
            Assert.Null(reader.ReadPage());
        }
    }
}
