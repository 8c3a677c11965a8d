using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BELVIVAN.ImportServices.ReportExecutionWPF;
using BELVIVAN.Ssrs;
using ReportServer.StandIn;
using Xunit;
using ReportSession = C1.Win.Ssrs.ReportSession;

namespace WinSsrs.Tests
{
    // C1.Win.Ssrs.ReportSession against the report-server stand-in (stubs/ReportServer) on this machine.
    public class ReportSessionTests : IDisposable
    {
        readonly StandInReportServer _server = new StandInReportServer(new Random().Next(10000, 20000));
        readonly ReportSession _s = new ReportSession();

        public ReportSessionTests()
        {
            var r = new Report { Path = "/Sales/Summary", LinesPerPage = 2 };
            r.Lines.AddRange(new[] { "b Sales for {Year}", "c North", "a South", "d Totals" });
            r.Parameters["Year"] = "2024";
            r.Bookmarks["totals"] = 3;
            r.Toggles.Add("c North");
            _server.Add(r);
            Connect();
            _s.Open(new ReportAddress("Sales/Summary"), CancellationToken.None);
        }

        public void Dispose() { _s.Dispose(); _server.Dispose(); }

        // Mono's WCF closes a channel factory once one of its channels is aborted (every call ends so), so the
        // session's factories are rebuilt before each call.
        void Connect()
        {
            _s.SetConnectionOptions(_server.Url, new ConnectionOptions { AuthenticationType = AuthenticationType.Basic, Timeout = 20000 });
        }

        string Page(int index, ReportSession.ReportFormat format = null)
        {
            Connect();
            return Encoding.UTF8.GetString(_s.GetContent(index, 1, format ?? ReportSession.ReportFormat.Rpl, null, null, null, CancellationToken.None));
        }

        [Fact]
        public void Open_reads_the_execution_parameters_and_page_layout_and_reopens_by_session()
        {
            Assert.Equal("/Sales/Summary", _s.ReportPath);
            Assert.Equal("2024", _s.Parameters.Single(p => p.Name == "Year").DefaultValues.Single());
            Assert.Equal(215.9, _s.DefaultPageLayout.PageWidth);
            Assert.Equal(1, _s.DefaultPageLayout.Columns);

            var id = _s.ExecutionID;
            var other = new ReportSession();
            other.SetConnectionOptions(_server.Url, new ConnectionOptions { AuthenticationType = AuthenticationType.Basic });
            other.Open(new SessionReportAddress(id), CancellationToken.None);
            Assert.Equal(id, other.ExecutionID);
            Assert.Equal("/Sales/Summary", other.ReportPath);
            other.Dispose();
        }

        [Fact]
        public void GetContent_renders_one_page_or_the_whole_report()
        {
            Assert.Equal("a South\nd Totals", Page(1));
            Connect();
            Assert.Throws<ArgumentException>(() => _s.GetContent(0, 2, ReportSession.ReportFormat.Rpl, null, null, null, CancellationToken.None));
            Connect();
            var all = Encoding.UTF8.GetString(_s.GetContent(0, 0, ReportSession.ReportFormat.Pdf, null, null, null, CancellationToken.None));
            Assert.Equal(4, all.Split('\n').Length);
        }

        [Fact]
        public void ApplyParameterValues_changes_what_the_report_shows()
        {
            Connect();
            _s.Language = new System.Globalization.CultureInfo("fr-FR");
            _s.ApplyParameterValues(new[] { new ParameterValue { Name = "Year", Value = "2025" } }, CancellationToken.None);
            Assert.Equal("SetExecutionParameters|fr-FR", _server.Requests.Last());
            Assert.Equal("2025", _s.Parameters.Single().DefaultValues.Single());
            Assert.StartsWith("b Sales for 2025", Page(0));
        }

        [Fact]
        public void RefreshParameters_merges_the_servers_answer_into_the_known_parameters()
        {
            Connect();
            _s.RefreshParameters(new List<ParameterValue> { new ParameterValue { Name = "year", Value = "" } }, CancellationToken.None);
            var p = _s.Parameters.Single();
            Assert.Equal("", p.DefaultValues.Single());
            Assert.Equal(ParameterStateEnum.MissingValidValue, p.State);
        }

        [Fact]
        public void GetPageCount_counts_pages_for_formats_that_support_it()
        {
            Connect();
            Assert.Equal(2, _s.GetPageCount(ReportSession.ReportFormat.Rgdi, null, CancellationToken.None));
            Assert.Throws<NotSupportedException>(() => _s.GetPageCount(ReportSession.ReportFormat.Emf, null, CancellationToken.None));
        }

        [Fact]
        public void GetDocumentMap_returns_the_map_root()
        {
            Connect();
            Assert.NotNull(_s.GetDocumentMap(CancellationToken.None));
        }

        [Fact]
        public void ToggleItem_hides_a_known_item_and_reports_an_unknown_one()
        {
            Connect();
            Assert.True(_s.ToggleItem("c North", CancellationToken.None));
            Assert.Equal("b Sales for 2024\na South", Page(0));
            Connect();
            Assert.False(_s.ToggleItem("nothing", CancellationToken.None));
        }

        [Fact]
        public void Sort_reorders_the_report_and_returns_a_zero_based_position()
        {
            Connect();
            var pos = _s.Sort("sort1", SortDirectionEnum.Descending, true, CancellationToken.None);
            Assert.Equal("sort1", pos.ReportItemID);
            Assert.Equal(0, pos.PageIndex);
            Assert.Equal("d Totals\nc North", Page(0));
        }

        [Fact]
        public void Bookmark_and_document_map_navigation_give_zero_based_pages()
        {
            Connect();
            var b = _s.NavigateBookmark("totals", CancellationToken.None);
            Assert.Equal("totals", b.ReportItemID);
            Assert.Equal(1, b.PageIndex);
            Connect();
            var d = _s.NavigateDocumentMap("totals", CancellationToken.None);
            Assert.Equal("totals", d.ReportItemID);
            Assert.Equal(1, d.PageIndex);
        }

        [Fact]
        public void A_disposed_session_cancels_its_calls_and_a_bad_path_fails_and_clears_the_session()
        {
            Connect();
            Assert.ThrowsAny<Exception>(() => _s.Open(new ReportAddress("/Missing"), CancellationToken.None));
            Assert.Null(_s.ExecutionID);
            _s.Dispose();
            Assert.Throws<OperationCanceledException>(() => _s.ToggleItem("c North", CancellationToken.None));
            Assert.Equal("/Sales", ReportSession.CheckReportPath("Sales"));
        }
    }
}
