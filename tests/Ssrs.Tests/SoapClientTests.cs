using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Xml.Linq;
using BELVIVAN.ImportServices.ReportExecutionWPF;
using ReportServer.StandIn;
using Xunit;
using ReportingService2005SoapClient = BELVIVAN.ImportServices.ReportingServiceWPF.ReportingService2005SoapClient;
using GetReportParametersRequest = BELVIVAN.ImportServices.ReportingServiceWPF.GetReportParametersRequest;
using ParameterValue = BELVIVAN.ImportServices.ReportingServiceWPF.ParameterValue;

namespace Ssrs.Tests
{
    // 127's generated SOAP clients against the report-server stand-in.
    public class SoapClientTests : IDisposable
    {
        readonly StandInReportServer _server = new StandInReportServer(new Random().Next(30001, 40000));

        public SoapClientTests()
        {
            var r = new Report { Path = "/Sales/Summary", LinesPerPage = 2 };
            r.Lines.AddRange(new[] { "Sales for {Year}", "North", "South" });
            r.Parameters["Year"] = "2024";
            _server.Add(r);
        }

        public void Dispose() { _server.Dispose(); }

        [Fact]
        public void Execution_client_loads_a_report_and_renders_it()
        {
            var client = new ReportExecutionServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(_server.Url + "/ReportExecution2005.asmx"));
            ServerInfoHeader serverInfo;
            ExecutionInfo info;
            client.LoadReport(null, "/Sales/Summary", null, out serverInfo, out info);
            Assert.Equal(2, info.NumPages);

            byte[] result;
            string extension, mimeType, encoding;
            Warning[] warnings;
            string[] streamIds;
            client.Render(new ExecutionHeader { ExecutionID = info.ExecutionID }, null, "PDF", "<DeviceInfo/>",
                out result, out extension, out mimeType, out encoding, out warnings, out streamIds);
            Assert.Equal("Sales for 2024\nNorth\nSouth", Encoding.UTF8.GetString(result));
            client.Abort();
        }

        [Fact]
        public void Catalog_client_reads_a_report_s_parameters()
        {
            var client = new ReportingService2005SoapClient(new BasicHttpBinding(), new EndpointAddress(_server.Url + "/ReportService2005.asmx"));
            BELVIVAN.ImportServices.ReportingServiceWPF.ReportParameter[] parameters;
            client.GetReportParameters("/Sales/Summary", null, false, null, null, out parameters);
            Assert.Equal("Year", parameters[0].Name);
            Assert.Equal("2024", parameters[0].DefaultValues[0]);
            client.Abort();
        }

        [Fact]
        public void Catalog_client_sends_the_parameter_request_in_the_service_s_order()
        {
            // GetReportParameters' body is Report, HistoryID, ForRendering, Values; HistoryID and ForRendering once shared a place.
            var converter = TypedMessageConverter.Create(typeof(GetReportParametersRequest), "GetReportParameters", new XmlSerializerFormatAttribute());
            var message = converter.ToMessage(new GetReportParametersRequest { Report = "/Sales/Summary", HistoryID = "1", ForRendering = true, Values = new ParameterValue[0] });
            var body = XElement.Load(message.GetReaderAtBodyContents());
            Assert.Equal(new[] { "Report", "HistoryID", "ForRendering", "Values" }, body.Elements().Select(e => e.Name.LocalName).ToArray());
        }
    }
}
