using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Threading;
using ItemTypeEnum = BELVIVAN.ImportServices.ReportingServiceWPF.ItemTypeEnum;
using BELVIVAN.ImportServices.ReportExecutionWPF;
using System.Collections.Generic;
using BELVIVAN.Ssrs;
using Xunit;

namespace Ssrs.Tests
{
    public class SsrsTests
    {
        // ReaderBase and ConnectionBase are abstract; these are their smallest concrete forms.
        class Reader : ReaderBase
        {
            public Reader(Stream s) : base(s, null) { }
            protected override void Init() { }
        }
        class Connection : ConnectionBase { }

        static byte[] RplString(string s, params byte[] lengthPrefix)
        {
            return lengthPrefix.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
        }

        [Fact]
        public void Reader_reads_strings_with_7bit_length_prefix_and_values()
        {
            var longText = new string('a', 65); // 130 bytes: prefix 0x82 0x01
            var data = RplString(longText, 0x82, 0x01)
                .Concat(RplString("RPLIF", 0x0A))
                .Concat(BitConverter.GetBytes(0x01020304))
                .Concat(new byte[] { 0x13 }).ToArray();
            using (var r = new Reader(new MemoryStream(data)))
            {
                Assert.Equal(longText, r.ReadString());
                Assert.Equal("RPLIF", r.ReadString());
                Assert.Equal(0x01020304, r.ReadInt32());
                Assert.False(r.Eof);
                Assert.Equal(0x13, r.ReadByte());
                Assert.True(r.Eof);
            }
        }

        [Fact]
        public void Reader_rejects_a_stream_that_cannot_seek()
        {
            var pipe = new System.IO.Pipes.AnonymousPipeServerStream();
            Assert.Throws<ArgumentException>(() => new Reader(pipe));
            pipe.Dispose();
        }

        [Fact]
        public void ConnectInfo_round_trips_credential_and_bad_text_clears_it()
        {
            var o = new ConnectionOptions(new NetworkCredential("user", "pw", "dom"));
            Assert.True(o.ShouldSerialize());
            var back = new ConnectionOptions { ConnectInfo = o.ConnectInfo };
            Assert.Equal("user", back.Credential.UserName);
            Assert.Equal("pw", back.Credential.Password);
            Assert.Equal("dom", back.Credential.Domain);

            back.ConnectInfo = "not base64!";
            Assert.Null(back.Credential);
            Assert.False(new ConnectionOptions().ShouldSerialize());
            Assert.Equal("dom\\user", new ConnectionOptions.NetworkCredentialTypeConverter().ConvertTo(o.Credential, typeof(string)));
        }

        [Fact]
        public void Binding_follows_scheme_authentication_and_timeout()
        {
            var c = new Connection();
            c.SetConnectionOptions("http://127.0.0.1/ReportServer", new ConnectionOptions { Timeout = 1500 });
            var b = (BasicHttpBinding)c.CreateBinding(c.ReportServer);
            Assert.Equal(BasicHttpSecurityMode.TransportCredentialOnly, b.Security.Mode);
            Assert.Equal(HttpClientCredentialType.Ntlm, b.Security.Transport.ClientCredentialType);
            Assert.Equal(TimeSpan.FromMilliseconds(1500), b.ReceiveTimeout);

            c.SetConnectionOptions("HTTPS://127.0.0.1/ReportServer", new ConnectionOptions { AuthenticationType = AuthenticationType.Basic });
            b = (BasicHttpBinding)c.CreateBinding(c.ReportServer);
            Assert.Equal(BasicHttpSecurityMode.Transport, b.Security.Mode);
            Assert.Equal(HttpClientCredentialType.None, b.Security.Transport.ClientCredentialType);

            c.SetConnectionOptions(c.ReportServer, new ConnectionOptions(new NetworkCredential("user", "pw", "dom")) { AuthenticationType = AuthenticationType.Basic });
            b = (BasicHttpBinding)c.CreateBinding(c.ReportServer);
            Assert.Equal(HttpClientCredentialType.Basic, b.Security.Transport.ClientCredentialType);
            var cred = new ClientCredentials();
            c.SetupClientCredentials(cred);
            Assert.Equal("dom\\user", cred.UserName.UserName);
            Assert.Equal("pw", cred.UserName.Password);
        }

        [Fact]
        public void Parameter_values_round_trip_in_the_connection_language()
        {
            var c = new Connection { Language = new CultureInfo("de-DE") };
            Assert.Equal("1,5", c.ParameterValueToString(1.5));
            Assert.Equal("true", c.ParameterValueToString(true));
            object v;
            Assert.True(c.TryParameterValueFromString("1,5", ParameterTypeEnum.Float, out v));
            Assert.Equal(1.5, v);
            Assert.True(c.TryParameterValueFromString("TRUE", ParameterTypeEnum.Boolean, out v));
            Assert.Equal(true, v);
            Assert.False(c.TryParameterValueFromString("3000000000", ParameterTypeEnum.Integer, out v));
            Assert.Null(v);
            Assert.Equal("http://s/ReportServer/ReportService2005.asmx", ConnectionBase.Combine("http://s/ReportServer/", "/ReportService2005.asmx"));
        }
    
        [Fact]
        public void ServerConnection_asks_the_configured_server_for_an_item_type()
        {
            // A local listener stands in for the report server; the connection is pointed at it by its own setting.
            var port = new Random().Next(20000, 40000);
            var requests = new List<string>();
            using (Serve(port, new Dictionary<string, string> { ["GetItemType"] = "<Type>Report</Type>" }, requests))
            {
                var c = new ServerConnection { Language = new CultureInfo("fr-FR") };
                c.SetConnectionOptions("http://127.0.0.1:" + port + "/ReportServer", new ConnectionOptions { AuthenticationType = AuthenticationType.Basic, Timeout = 20000 });
                Assert.Equal(ItemTypeEnum.Report, c.GetItemType("/Sales/Summary", CancellationToken.None));
                Assert.StartsWith("GetItemType|/ReportServer/ReportService2005.asmx|fr-FR|", requests[0]);
                Assert.Contains("<Item>/Sales/Summary</Item>", requests[0]);

                // A disposed connection has no channel: calls end as cancelled.
                c.Dispose();
                Assert.Throws<OperationCanceledException>(() => c.GetItemType("/Sales/Summary", CancellationToken.None));
            }
        }

        const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";

        // Answers each SOAP call by its action with the given body; records "action|path|language|body" of every request.
        static HttpListener Serve(int port, Dictionary<string, string> replies, List<string> requests)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = listener.GetContext();
                        var action = ctx.Request.Headers["SOAPAction"].Trim('"').Substring(Ns.Length + 1);
                        lock (requests) requests.Add(action + "|" + ctx.Request.Url.AbsolutePath + "|" + ctx.Request.Headers["Accept-Language"] + "|" + new StreamReader(ctx.Request.InputStream).ReadToEnd());
                        var reply = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><"
                            + action + "Response xmlns=\"" + Ns + "\">" + replies[action] + "</" + action + "Response></s:Body></s:Envelope>");
                        ctx.Response.ContentType = "text/xml; charset=utf-8";
                        ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                        ctx.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void ReportSession_opens_a_report_renders_a_page_and_sorts()
        {
            var port = new Random().Next(40001, 60000);
            var requests = new List<string>();
            var replies = new Dictionary<string, string>
            {
                ["LoadReport"] = "<executionInfo><NumPages>3</NumPages><Parameters><ReportParameter><Name>Year</Name><Type>Integer</Type>"
                    + "<DefaultValues><Value>2024</Value></DefaultValues></ReportParameter></Parameters><ExecutionID>ex1</ExecutionID>"
                    + "<ReportPath>/Sales/Summary</ReportPath><ReportPageSettings><PaperSize><Height>279.4</Height><Width>215.9</Width></PaperSize>"
                    + "<Margins><Top>10</Top><Bottom>12</Bottom><Left>8</Left><Right>9</Right></Margins></ReportPageSettings></executionInfo>",
                ["Render"] = "<Result>AQID</Result>",
                ["Sort"] = "<PageNumber>2</PageNumber><ReportItem>tb1</ReportItem>",
            };
            using (Serve(port, replies, requests))
            {
                var s = new ReportSession();
                var options = new ConnectionOptions { AuthenticationType = AuthenticationType.Basic, Timeout = 20000 };
                // Mono's WCF closes a channel factory when one of its channels is aborted (as every call here ends),
                // so the session's factories are rebuilt with the same settings before each later call.
                Action reconnect = () => s.SetConnectionOptions("http://127.0.0.1:" + port + "/ReportServer", options);
                reconnect();
                s.Open(new ReportAddress("Sales/Summary"), CancellationToken.None);
                Assert.Equal("ex1", s.ExecutionID);
                Assert.Equal("/Sales/Summary", s.ReportPath);
                Assert.Equal(ParameterTypeEnum.Integer, s.Parameters.Single().Type);
                Assert.Equal("2024", s.Parameters[0].DefaultValues.Single());
                Assert.Equal(215.9, s.DefaultPageLayout.PageWidth);
                Assert.Equal(12, s.DefaultPageLayout.MarginBottom);

                reconnect();
                Assert.Equal(new byte[] { 1, 2, 3 }, s.GetContent(1, 1, ReportSession.ReportFormat.Rpl, null, null, null, CancellationToken.None));
                reconnect();
                Assert.Throws<ArgumentException>(() => s.GetContent(1, 2, ReportSession.ReportFormat.Rpl, null, null, null, CancellationToken.None));

                reconnect();
                var p = s.Sort("sort1", SortDirectionEnum.Descending, true, CancellationToken.None);
                Assert.Equal("tb1", p.ReportItemID);
                Assert.Equal(1, p.PageIndex);

                Assert.Contains("<Report>/Sales/Summary</Report>", requests[0]);
                Assert.StartsWith("Render|/ReportServer/ReportExecution2005.asmx|", requests[1]);
                Assert.Contains(">ex1</ExecutionID></ExecutionHeader></s:Header>", requests[1]);
                Assert.Contains("<Format>RPL</Format>", requests[1]);
                Assert.Contains("&lt;StartPage&gt;2&lt;/StartPage&gt;&lt;EndPage&gt;2&lt;/EndPage&gt;", requests[1]);
                // The caller's clear flag reaches the server.
                Assert.Contains("<Direction>Descending</Direction><Clear>true</Clear>", requests[2]);
            }
        }
    }
}
