using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using C1.Win;

namespace C1.FenleVel.Export
{
    // The export providers the preview pane (026) lists and its file actions call (issue 22), written from those callers
    // on the internal page export of added/Export (PDF, RTF, XLS): src/FenleVel/Export's own ExportProvider, Exporter and
    // the twenty providers need the engine's metafiles, the document info forms and the other formats' writers, and stay
    // out (their names are the same: they replace these when they build).

    /// <summary>A format a document can be exported to; makes the exporters of that format.</summary>
    public abstract class ExportProvider
    {
        /// <summary>Whether <paramref name="obj"/> can be exported to this format.</summary>
        public abstract bool CanExportObject(object obj);

        /// <summary>Makes a new exporter to this format.</summary>
        public abstract Exporter NewExporter();

        /// <summary>The name of the format, as the save dialog shows it.</summary>
        public abstract string FormatName { get; }

        /// <summary>The key that names the format in saved options.</summary>
        public virtual string FormatKey
        {
            get { return GetType().Name; }
        }

        /// <summary>The default file extension (without the dot).</summary>
        public abstract string DefaultExtension { get; }

        /// <summary>The place of the format in lists of formats (a negative ordinal is never offered).</summary>
        public virtual int PreferredOrdinal
        {
            get { return int.MaxValue; }
        }

        /// <summary>Whether the provider can show an options form. The formats' options forms (PDF, RTF, XLS and the
        /// default form of src/FenleVel/Export) are not built here, so no provider shows one.</summary>
        public virtual bool CanShowOptions
        {
            get { return false; }
        }

        /// <summary>The type of the default options form (a custom form derives from it); null while no options form
        /// class builds.</summary>
        public virtual Type DefaultOptionsFormClass
        {
            get { return null; }
        }

        public override string ToString()
        {
            return FormatName;
        }
    }

    /// <summary>A provider of a format the internal page export writes (its extension names the format).</summary>
    public abstract class PageExportProvider : ExportProvider
    {
        private readonly string _formatName;
        private readonly string _extension;
        private readonly int _ordinal;

        internal PageExportProvider(string formatName, string extension, int ordinal)
        {
            _formatName = formatName;
            _extension = extension;
            _ordinal = ordinal;
        }

        public override bool CanExportObject(object obj)
        {
            return Utils.AsC1PrintDocument(obj) != null;
        }

        public override Exporter NewExporter()
        {
            return new PageExporter(this);
        }

        public override string FormatName
        {
            get { return _formatName; }
        }

        public override string DefaultExtension
        {
            get { return _extension; }
        }

        public override int PreferredOrdinal
        {
            get { return _ordinal; }
        }
    }

    /// <summary>Exports to PDF.</summary>
    public class PdfExportProvider : PageExportProvider
    {
        public PdfExportProvider()
            : base("Adobe PDF", "pdf", 10)
        {
        }
    }

    /// <summary>Exports to RTF.</summary>
    public class RtfExportProvider : PageExportProvider
    {
        public RtfExportProvider()
            : base("RTF", "rtf", 20)
        {
        }
    }

    /// <summary>Exports to an Excel 97 workbook.</summary>
    public class XlsExportProvider : PageExportProvider
    {
        public XlsExportProvider()
            : base("Microsoft Excel 97", "xls", 30)
        {
        }
    }

    /// <summary>The registered export providers.</summary>
    public class ExportProviders : IEnumerable
    {
        private static readonly ExportProviders s_RegisteredProviders = new ExportProviders();
        private readonly List<ExportProvider> _innerList = new List<ExportProvider>();

        static ExportProviders()
        {
            Register(new PdfExportProvider());
            Register(new RtfExportProvider());
            Register(new XlsExportProvider());
        }

        private ExportProviders()
        {
        }

        /// <summary>All providers registered so far.</summary>
        public static ExportProviders RegisteredProviders
        {
            get { return s_RegisteredProviders; }
        }

        /// <summary>Registers a provider (once).</summary>
        public static void Register(ExportProvider exportProvider)
        {
            if (s_RegisteredProviders.IndexOf(exportProvider) == -1)
                s_RegisteredProviders._innerList.Add(exportProvider);
        }

        public int IndexOf(ExportProvider exportProvider)
        {
            return _innerList.IndexOf(exportProvider);
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        public ExportProvider this[int index]
        {
            get { return _innerList[index]; }
        }

        /// <summary>The provider whose FormatKey is <paramref name="formatKey"/>, or null.</summary>
        public ExportProvider FindExportProviderByFormatKey(string formatKey)
        {
            foreach (ExportProvider provider in _innerList)
                if (provider.FormatKey == formatKey)
                    return provider;
            return null;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
    }

    /// <summary>Exports one document to a file.</summary>
    public abstract class Exporter
    {
        private LongOperationEventHandler _longOperation;

        /// <summary>The document to export.</summary>
        public object Document { get; set; }

        /// <summary>The provider that made the exporter.</summary>
        public abstract ExportProvider ExportProvider { get; }

        /// <summary>The options form's class name (this build shows no options form: the options have no form here).</summary>
        public string OptionsFormClassName { get; set; }

        /// <summary>Whether to show the options form before exporting.</summary>
        public bool ShowOptions { get; set; }

        /// <summary>Whether to open the written file afterwards.</summary>
        public bool Preview { get; set; }

        /// <summary>Occurs as the export goes on.</summary>
        public event LongOperationEventHandler LongOperation
        {
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }

        /// <summary>Reports progress; false when a handler cancels.</summary>
        protected bool OnLongOperation(double complete, bool canCancel)
        {
            LongOperationEventHandler handler = _longOperation;
            if (handler == null)
                return true;
            LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
            handler(this, e);
            return !e.Cancel;
        }

        /// <summary>Exports the document to <paramref name="fileName"/> (and opens it when Preview is set).</summary>
        public void Export(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("A file name is required.", "fileName");
            CheckDocument();
            if (!OnLongOperation(0, true))
                return;
            using (FileStream stream = File.Create(fileName))
                InternalExport(stream);
            OnLongOperation(1, false);
            if (Preview)
                System.Diagnostics.Process.Start(fileName);
        }

        /// <summary>Exports the document to <paramref name="stream"/>.</summary>
        public void Export(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            CheckDocument();
            if (!OnLongOperation(0, true))
                return;
            InternalExport(stream);
            OnLongOperation(1, false);
        }

        private void CheckDocument()
        {
            if (Document == null || !ExportProvider.CanExportObject(Document))
                throw new InvalidOperationException(string.Format("The document cannot be exported to {0}.", ExportProvider.FormatName));
        }

        protected abstract void InternalExport(Stream stream);
    }

    /// <summary>Exports a document through the internal page export to the provider's format.</summary>
    public class PageExporter : Exporter
    {
        private readonly PageExportProvider _provider;

        internal PageExporter(PageExportProvider provider)
        {
            _provider = provider;
        }

        public override ExportProvider ExportProvider
        {
            get { return _provider; }
        }

        protected override void InternalExport(Stream stream)
        {
            Utils.AsC1PrintDocument(Document).Export(stream, _provider.DefaultExtension);
        }
    }
}
