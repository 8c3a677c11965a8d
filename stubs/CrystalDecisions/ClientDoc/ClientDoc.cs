// Stand-in for the outside report runtime's client document and engine (CrystalDecisions.ReportAppServer.ClientDoc,
// with the engine's ReportDocument of CrystalDecisions.CrystalReports.Engine and the enums of CrystalDecisions.Shared
// it names): a report definition held as plain objects (layout, data definition, database, summary, print options,
// subreports) that a program builds in code. SaveAs writes it in this stand-in's own form and Load reads that form
// back; the runtime's own report file (.rpt) is the runtime maker's format and is not read: loading one answers
// NotSupportedException. Only the members that 129 (C1.Win.OblaRex) calls, and those a program needs.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;

[assembly: AssemblyVersion("13.0.4000.0")]

namespace CrystalDecisions.ReportAppServer.ClientDoc
{
    /// <summary>The whole definition of a report.</summary>
    [Serializable]
    public class ISCDReportClientDocument
    {
        public ISCDReportClientDocument()
        {
            ReportDefinition = new ISCRReportDefinition();
            DataDefinition = new ISCRDataDefinition();
            Database = new ISCRDatabase();
            SummaryInfo = new ISCRSummaryInfo();
            PrintOutputController = new PrintOutputController();
            SubreportController = new SubreportController();
        }

        public ISCRReportDefinition ReportDefinition { get; private set; }
        public ISCRDataDefinition DataDefinition { get; private set; }
        public ISCRDatabase Database { get; private set; }
        public ISCRSummaryInfo SummaryInfo { get; private set; }
        public PrintOutputController PrintOutputController { get; private set; }
        public SubreportController SubreportController { get; private set; }
    }
}

namespace CrystalDecisions.Shared
{
    public enum PaperSize
    {
        DefaultPaperSize = 0,
        PaperLetter = 1,
        PaperLegal = 5,
        PaperA4 = 9,
    }

    public enum PaperOrientation
    {
        DefaultPaperOrientation = 0,
        Portrait = 1,
        Landscape = 2,
    }

    /// <summary>Margins in twips.</summary>
    public struct PageMargins
    {
        public int leftMargin;
        public int topMargin;
        public int rightMargin;
        public int bottomMargin;

        public PageMargins(int leftMargin, int topMargin, int rightMargin, int bottomMargin)
        {
            this.leftMargin = leftMargin;
            this.topMargin = topMargin;
            this.rightMargin = rightMargin;
            this.bottomMargin = bottomMargin;
        }
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>The engine's view of the report's print options (read from the client document's).</summary>
    public class PrintOptions
    {
        private readonly ReportAppServer.ReportDefModel.PrintOptions _options;

        internal PrintOptions(ReportAppServer.ReportDefModel.PrintOptions options)
        {
            _options = options;
        }

        public int PageContentWidth
        {
            get { return _options.PageContentWidth; }
        }

        public Shared.PaperOrientation PaperOrientation
        {
            get { return (Shared.PaperOrientation)(int)_options.PaperOrientation; }
        }

        public Shared.PaperSize PaperSize
        {
            get { return (Shared.PaperSize)(int)_options.PaperSize; }
        }

        public Shared.PageMargins PageMargins
        {
            get
            {
                var m = _options.PageMargins;
                return new Shared.PageMargins(m.Left, m.Top, m.Right, m.Bottom);
            }
        }
    }

    /// <summary>A report: its client document, loaded from a file or built in code.</summary>
    public class ReportDocument
    {
        // The first line of a definition saved by this stand-in.
        private const string Header = "CrystalDecisions stand-in report definition 1\n";
        // The first bytes of a compound (OLE) file, the container of the runtime's .rpt.
        private static readonly byte[] CompoundFileSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };

        private readonly ReportDocument _parent;

        public ReportDocument()
        {
            ReportClientDocument = new ISCDReportClientDocument();
        }

        private ReportDocument(ReportDocument parent, string name)
        {
            _parent = parent;
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsSubreport
        {
            get { return _parent != null; }
        }

        /// <summary>The definition; null for a subreport, whose definition is its parent's subreport client document.</summary>
        public ISCDReportClientDocument ReportClientDocument { get; private set; }

        public PrintOptions PrintOptions
        {
            get { return new PrintOptions(ReportClientDocument.PrintOutputController.GetPrintOptions()); }
        }

        /// <summary>Reads a definition this stand-in saved. A runtime .rpt (or any other file) answers NotSupportedException.</summary>
        public void Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                var start = new byte[Math.Max(Header.Length, CompoundFileSignature.Length)];
                int read = stream.Read(start, 0, start.Length);
                bool compound = read >= CompoundFileSignature.Length;
                for (int i = 0; compound && i < CompoundFileSignature.Length; i++)
                    compound = start[i] == CompoundFileSignature[i];
                if (compound)
                    throw new NotSupportedException("'" + fileName + "' is a report file of the report runtime; its format is not read by this stand-in.");
                if (read < Header.Length || Encoding.ASCII.GetString(start, 0, Header.Length) != Header)
                    throw new NotSupportedException("'" + fileName + "' is not a report definition saved by this stand-in.");
                stream.Position = Header.Length;
                ReportClientDocument = (ISCDReportClientDocument)new BinaryFormatter().Deserialize(stream);
            }
            Name = Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>Writes the definition in this stand-in's own form (read back by Load).</summary>
        public void SaveAs(string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                var header = Encoding.ASCII.GetBytes(Header);
                stream.Write(header, 0, header.Length);
                new BinaryFormatter().Serialize(stream, ReportClientDocument);
            }
        }

        /// <summary>The subreport of that name; an unknown name throws.</summary>
        public ReportDocument OpenSubreport(string subreportName)
        {
            ReportClientDocument.SubreportController.GetSubreport(subreportName);
            return new ReportDocument(this, subreportName);
        }

        public void Close()
        {
        }
    }
}
