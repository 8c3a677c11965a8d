using System;
using System.Linq;
using System.Text;
using System.Threading;
using BELVIVAN.ImportServices.ReportExecutionWPF;
using BELVIVAN.Ssrs;
using ReportSession = C1.Win.Ssrs.ReportSession;
using ReportServer.StandIn;

// Opens a report on a report server through C1.Win.Ssrs.ReportSession, sets its parameter, counts and renders
// its pages and jumps to a bookmark.
// Usage: SsrsExample [serverUrl reportPath]. Without arguments the report-server stand-in (stubs/ReportServer)
// is started on 127.0.0.1 with a small sales report.
static class Program
{
    static void Main(string[] args)
    {
        StandInReportServer standIn = null;
        string url, path;
        if (args.Length >= 2) { url = args[0]; path = args[1]; }
        else
        {
            standIn = new StandInReportServer(new Random().Next(10000, 20000));
            var r = new Report { Path = "/Sales/Summary" };
            r.Lines.AddRange(new[] { "Sales for {Year}", "North: 120", "South: 95", "Total: 215" });
            r.Parameters["Year"] = "2024";
            r.Bookmarks["total"] = 3;
            standIn.Add(r);
            url = standIn.Url; path = "Sales/Summary";
        }
        var session = new ReportSession();
        // Mono's WCF closes a channel factory once one of its channels is aborted, so the connection is set again before each call.
        Action connect = () => session.SetConnectionOptions(url, new ConnectionOptions { AuthenticationType = AuthenticationType.Basic });

        connect();
        session.Open(new ReportAddress(path), CancellationToken.None);
        Console.WriteLine("Opened " + session.ReportPath + " (execution " + session.ExecutionID + "), page " + session.DefaultPageLayout.PageWidth + " x " + session.DefaultPageLayout.PageHeight + " mm");
        foreach (var p in session.Parameters)
            Console.WriteLine("Parameter " + p.Name + " = " + string.Join(", ", p.DefaultValues ?? new string[0]));

        connect();
        session.ApplyParameterValues(new[] { new ParameterValue { Name = session.Parameters[0].Name, Value = "2025" } }, CancellationToken.None);
        connect();
        int pages = session.GetPageCount(ReportSession.ReportFormat.Rpl, null, CancellationToken.None);
        Console.WriteLine("Pages: " + pages);
        for (int i = 0; i < pages; i++)
        {
            connect();
            var bytes = session.GetContent(i, 1, ReportSession.ReportFormat.Rpl, null, null, null, CancellationToken.None);
            Console.WriteLine("Page " + (i + 1) + ": " + (standIn != null ? Encoding.UTF8.GetString(bytes).Replace("\n", " | ") : bytes.Length + " bytes"));
        }
        if (standIn != null)
        {
            connect();
            var pos = session.NavigateBookmark("total", CancellationToken.None);
            Console.WriteLine("Bookmark " + pos.ReportItemID + " is on page " + (pos.PageIndex + 1));
        }
        session.Dispose();
        if (standIn != null) standIn.Dispose();
    }
}
