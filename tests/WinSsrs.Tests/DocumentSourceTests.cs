using System;
using System.ComponentModel;
using System.Text;
using C1.Win.Document;
using ReportServer.StandIn;
using Xunit;

namespace WinSsrs.Tests
{
    // 095's C1SSRSDocumentSource against the report-server stand-in (stubs/ReportServer): the report's RPL pages are
    // read by 127's RPL reader (compiled into 095) and imported as the document's pages.
    public class DocumentSourceTests : IDisposable
    {
        readonly StandInReportServer _server = new StandInReportServer(new Random().Next(20000, 30000));

        public void Dispose() { _server.Dispose(); }

        static C1SSRSDocumentSource CreateSource()
        {
            try { return new C1SSRSDocumentSource(); }
            catch (LicenseException) { return new C1SSRSDocumentSource(); }
        }

        static void AppendText(RenderFragment fragment, StringBuilder text)
        {
            var textFragment = fragment as RenderTextFragment;
            if (textFragment != null)
                text.AppendLine(textFragment.GetText());
            if (fragment.HasChildFragments)
                foreach (RenderFragment child in fragment.ChildFragments)
                    AppendText(child, text);
        }

        static string PageText(C1SSRSDocumentSource source, int pageIndex)
        {
            var text = new StringBuilder();
            foreach (RenderFragment fragment in source.GetPage(pageIndex).Fragments)
                AppendText(fragment, text);
            return text.ToString().Replace(Environment.NewLine, "\n");
        }

        [Fact]
        public void Generate_imports_the_first_page_counts_the_pages_and_loads_a_page_on_demand()
        {
            var r = new Report { Path = "/Sales/Summary", LinesPerPage = 2, RenderRpl = true };
            r.Lines.AddRange(new[] { "Sales", "North", "South", "Totals", "End" });
            _server.Add(r);

            using (var source = CreateSource())
            {
                source.ConnectionOptions.AuthenticationType = BELVIVAN.Ssrs.AuthenticationType.Basic;
                source.DocumentLocation = new SSRSReportLocation(_server.Url, "/Sales/Summary");
                // Mono's WCF closes a channel factory once one of its channels is aborted (every call ends so), so the
                // session is opened here and its factories rebuilt before each of the source's calls: the source
                // reuses an open session for the same report, and reports its progress after each call.
                Action connect = () => source.ReportSession.SetConnectionOptions(_server.Url, source.ConnectionOptions);
                connect();
                source.ReportSession.Open(new BELVIVAN.Ssrs.ReportAddress("/Sales/Summary"), System.Threading.CancellationToken.None);
                connect();
                source.LongOperation += (sender, e) => connect();
                source.Generate();

                Assert.Equal(3, source.PageCount);
                Assert.Equal("Sales\nNorth\n", PageText(source, 0));
                connect();
                Assert.Equal("South\nTotals\n", PageText(source, 1));
            }
        }
    }
}
