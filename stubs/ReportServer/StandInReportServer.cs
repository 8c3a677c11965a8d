// Stand-in for an SSRS report server (ReportService2005.asmx and ReportExecution2005.asmx): an HttpListener on
// 127.0.0.1 that answers the SOAP calls a report session makes, from reports held in memory. It has no real renderer:
// a rendered page is the page's text lines, with "{Name}" replaced by the parameter's value, as UTF-8 bytes (or, for a
// report with RenderRpl, in the RPL format: RplRendering.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ReportServer.StandIn
{
    public class Report
    {
        public string Path;
        public double PageWidth = 215.9, PageHeight = 279.4, Margin = 10; // millimetres
        public int LinesPerPage = 2;
        public List<string> Lines = new List<string>();
        public Dictionary<string, string> Parameters = new Dictionary<string, string>();  // name -> default value
        public Dictionary<string, int> Bookmarks = new Dictionary<string, int>();          // id -> line index (also the document map)
        public HashSet<string> Toggles = new HashSet<string>();
        public bool RenderRpl;  // the RPL format renders the binary page format (RplRendering.cs), not the text lines
        internal int NumPages { get { return Math.Max(1, (Lines.Count + LinesPerPage - 1) / LinesPerPage); } }
    }

    public class StandInReportServer : IDisposable
    {
        const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        static readonly XNamespace X = Ns;

        class Execution
        {
            public Report Report;
            public Dictionary<string, string> Values;
            public List<string> Lines;
            public HashSet<string> Toggled = new HashSet<string>();
        }

        readonly HttpListener _listener = new HttpListener();
        readonly Dictionary<string, Report> _reports = new Dictionary<string, Report>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Execution> _executions = new Dictionary<string, Execution>();

        /// <summary>Each request as "action|Accept-Language".</summary>
        public readonly List<string> Requests = new List<string>();

        public StandInReportServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/ReportServer";
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public void Add(Report report) { lock (_reports) _reports[report.Path] = report; }

        public void Dispose() { _listener.Close(); }

        void Serve()
        {
            try
            {
                while (true)
                {
                    var ctx = _listener.GetContext();
                    string reply;
                    int status = 200;
                    try
                    {
                        var env = XDocument.Load(ctx.Request.InputStream);
                        var body = env.Root.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
                        var header = env.Root.Elements().FirstOrDefault(e => e.Name.LocalName == "Header");
                        var id = header == null ? null : header.Descendants().Where(e => e.Name.LocalName == "ExecutionID").Select(e => e.Value).FirstOrDefault();
                        lock (Requests) Requests.Add(body.Name.LocalName + "|" + ctx.Request.Headers["Accept-Language"]);
                        lock (_reports) reply = Handle(body.Name.LocalName, body, id);
                        reply = "<" + body.Name.LocalName + "Response xmlns=\"" + Ns + "\">" + reply + "</" + body.Name.LocalName + "Response>";
                    }
                    catch (Exception ex)
                    {
                        status = 500;
                        reply = "<s:Fault><faultcode>s:Server</faultcode><faultstring>" + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></s:Fault>";
                    }
                    var bytes = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" + reply + "</s:Body></s:Envelope>");
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }

        static string Arg(XElement body, string name)
        {
            var e = body.Element(X + name);
            return e == null ? null : e.Value;
        }

        static Dictionary<string, string> Values(XElement list)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (list != null)
                foreach (var v in list.Elements(X + "ParameterValue"))
                    d[(string)v.Element(X + "Name")] = (string)v.Element(X + "Value");
            return d;
        }

        Report Find(string path)
        {
            Report r;
            if (!_reports.TryGetValue(path, out r)) throw new FileNotFoundException("The item '" + path + "' cannot be found.");
            return r;
        }

        string Handle(string action, XElement body, string id)
        {
            Execution ex = null;
            if (action != "LoadReport" && action != "GetReportParameters" && !_executions.TryGetValue(id ?? "", out ex))
                throw new InvalidOperationException("The report execution " + id + " has expired or cannot be found.");
            switch (action)
            {
                case "LoadReport":
                    var r = Find(Arg(body, "Report"));
                    ex = new Execution { Report = r, Values = new Dictionary<string, string>(r.Parameters, StringComparer.OrdinalIgnoreCase), Lines = r.Lines.ToList() };
                    id = Guid.NewGuid().ToString("N");
                    _executions[id] = ex;
                    return Info("executionInfo", id, ex);
                case "GetExecutionInfo":
                    return Info("executionInfo", id, ex);
                case "SetExecutionParameters":
                    foreach (var kv in Values(body.Element(X + "Parameters")))
                        ex.Values[kv.Key] = kv.Value;
                    return Info("executionInfo", id, ex);
                case "GetReportParameters":
                    var given = Values(body.Element(X + "Values"));
                    var rep = Find(Arg(body, "Report"));
                    return "<Parameters>" + string.Concat(rep.Parameters.Select(p => Parameter(p.Key, given.ContainsKey(p.Key) ? given[p.Key] : p.Value))) + "</Parameters>";
                case "Render":
                    var dev = XElement.Parse(Arg(body, "DeviceInfo"));
                    int start = (int?)dev.Element("StartPage") ?? 0, end = (int?)dev.Element("EndPage") ?? 0;
                    if (start == 0) { start = 1; end = ex.Report.NumPages; }
                    var lines = ex.Lines.Where(l => !ex.Toggled.Contains(l)).Skip((start - 1) * ex.Report.LinesPerPage).Take((end - start + 1) * ex.Report.LinesPerPage)
                        .Select(l => ex.Values.Aggregate(l, (s, v) => s.Replace("{" + v.Key + "}", v.Value)));
                    if (ex.Report.RenderRpl && Arg(body, "Format") == "RPL")
                    {
                        var pages = lines.Select((l, i) => new { l, i }).GroupBy(x => x.i / ex.Report.LinesPerPage, x => x.l).Select(g => g.ToList()).ToList();
                        return "<Result>" + Convert.ToBase64String(RplRendering.Render(ex.Report, pages, (start - 1) * ex.Report.LinesPerPage)) + "</Result>";
                    }
                    return "<Result>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join("\n", lines))) + "</Result>";
                case "GetDocumentMap":
                    return "<result><Label>" + ex.Report.Path + "</Label></result>";
                case "ToggleItem":
                    var t = Arg(body, "ToggleID");
                    if (!ex.Report.Toggles.Contains(t)) return "<Found>false</Found>";
                    if (!ex.Toggled.Remove(t)) ex.Toggled.Add(t);
                    return "<Found>true</Found>";
                case "Sort":
                    var desc = Arg(body, "Direction") == "Descending";
                    ex.Lines = (desc ? ex.Lines.OrderByDescending(l => l) : ex.Lines.OrderBy(l => l)).ToList();
                    return "<PageNumber>1</PageNumber><ReportItem>" + Arg(body, "SortItem") + "</ReportItem>";
                case "NavigateBookmark":
                    var b = Arg(body, "BookmarkID");
                    return "<PageNumber>" + Page(ex, b) + "</PageNumber><UniqueName>" + b + "</UniqueName>";
                case "NavigateDocumentMap":
                    return "<PageNumber>" + Page(ex, Arg(body, "DocMapID")) + "</PageNumber>";
            }
            throw new NotSupportedException(action);
        }

        static int Page(Execution ex, string bookmark)
        {
            int line;
            return ex.Report.Bookmarks.TryGetValue(bookmark, out line) ? line / ex.Report.LinesPerPage + 1 : 0;
        }

        static string Parameter(string name, string value)
        {
            return "<ReportParameter><Name>" + name + "</Name><Type>String</Type><AllowBlank>false</AllowBlank><DefaultValues><Value>" + value
                + "</Value></DefaultValues><State>" + (string.IsNullOrEmpty(value) ? "MissingValidValue" : "HasValidValue") + "</State></ReportParameter>";
        }

        static string Info(string element, string id, Execution ex)
        {
            var r = ex.Report;
            return "<" + element + "><NumPages>" + r.NumPages + "</NumPages><Parameters>"
                + string.Concat(ex.Values.Select(v => Parameter(v.Key, v.Value))) + "</Parameters><ExecutionID>" + id + "</ExecutionID><ReportPath>" + r.Path
                + "</ReportPath><ReportPageSettings><PaperSize><Height>" + F(r.PageHeight) + "</Height><Width>" + F(r.PageWidth) + "</Width></PaperSize><Margins><Top>"
                + F(r.Margin) + "</Top><Bottom>" + F(r.Margin) + "</Bottom><Left>" + F(r.Margin) + "</Left><Right>" + F(r.Margin) + "</Right></Margins></ReportPageSettings></" + element + ">";
        }

        static string F(double mm)
        {
            return mm.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
