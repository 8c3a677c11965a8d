using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Text;
using System.IO;
using C1.FenleVel.Export;
using System.ComponentModel;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Implementing File New/Open/Save/SaveAs/Print actions.
    /// </summary>
    public class FenleVelFileActions
    {
        object _document;
        ExportOptions _exportOptions;

        LongOperationEventHandler _longOperation;
        /// <summary>
        /// This event fires when a long operation is performed while exporting a document.
        /// </summary>
        public event LongOperationEventHandler LongOperation
        {
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="FenleVelFileActions"/> class.
        /// </summary>
        public FenleVelFileActions() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="FenleVelFileActions"/> class using the specified document and export options.
        /// </summary>
        public FenleVelFileActions(object document, ExportOptions exportOptions)
        {
            _exportOptions = exportOptions;
            _document = document;
        }

        /// <summary>
        /// Gets or sets the document which is opened or saved.
        /// </summary>
        public object Document
        {
            get { return _document; }
            set { _document = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ExportOptions"/> object used when saving files
        /// to keep information about the preferred file format and providers options.
        /// </summary>
        public ExportOptions ExportOptions
        {
            get { return _exportOptions; }
            set { _exportOptions = value; }
        }

        /// <summary>
        /// Returns a value indicating whether a document can be saved.
        /// </summary>
        public bool CanSaveFile
        {
            get { return _document is C1.FenleVel.C1PrintDocument || _document is C1.FenleVel.C1MultiDocument; }
        }

        /// <summary>
        /// Opens a file.
        /// </summary>
        /// <param name="fileName">
        /// Name of a file to load. If null or not existing, the open dialog will be invoked.
        /// </param>
        /// <param name="showErrorMessage">
        /// If true, an error message box shows if file cannot be loaded.
        /// </param>
        /// <returns>
        /// A Document being loaded or null if the user cancels the loading.
        /// </returns>
        public object FileOpen(string fileName, bool showErrorMessage)
        {
            // A missing or empty name falls back to the open dialog; a name that is an existing
            // directory, or a missing file, seeds the dialog's starting folder.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                OpenFileDialog dlg = new OpenFileDialog();
                if (!string.IsNullOrEmpty(fileName))
                    if (Directory.Exists(fileName))
                        dlg.InitialDirectory = fileName;
                    else
                        dlg.InitialDirectory = Path.GetDirectoryName(fileName);
                dlg.Filter = Strings.PreviewFileActions.C1dFileFilter;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return null;
                fileName = dlg.FileName;
            }

            object res = null;
            Exception loadC1DocException1 = null,
                        loadC1DocException2 = null;
            bool extensionC1md = false;

            // A .c1mdx extension is tried as a multi-document first; any other extension, or a
            // failed multi-document load, falls through to the single-document loaders.
            if (Path.GetExtension(fileName).ToLowerInvariant() == Strings.Global.DotC1mdx)
            {
                res = TryLoadC1MultiDoc(fileName, out loadC1DocException1);
                extensionC1md = true;
            }

            if (res == null)
            {
                res = TryLoadC1Doc(fileName, out loadC1DocException2);
                // The first error recorded wins, so for a .c1mdx file the reported error is the
                // multi-document one rather than the later single-document one.
                if (loadC1DocException1 == null)
                    loadC1DocException1 = loadC1DocException2;
            }

            // Files without the .c1mdx extension get a last attempt as a multi-document, so a
            // renamed multi-document still opens; a .c1mdx file is not retried here.
            if (res == null && !extensionC1md)
            {
                res = TryLoadC1MultiDoc(fileName, out loadC1DocException2);
                if (loadC1DocException1 == null)
                    loadC1DocException1 = loadC1DocException2;
            }

            // The loaded document replaces the current one only on success; a failed open leaves
            // the previous document in place.
            if (res != null)
            {
                _document = res;
                return res;
            }

            if (showErrorMessage)
            {
                ShowMessage.Show(loadC1DocException1);
                return null;
            }

            // Reached only when every loader failed and messages are off, so the first recorded
            // error is rethrown to the caller.
            throw loadC1DocException1;
        }

        /// <summary>
        /// Returns null and the exception instead of throwing, so the caller can try other formats
        /// and choose which error to report.
        /// </summary>
        static C1.FenleVel.C1MultiDocument TryLoadC1MultiDoc(string fileName, out Exception error)
        {
            try
            {
                error = null;
                var result = FenleVelPane.NewC1MultiDocument();
                result.Load(fileName);
                return result;
            }
            catch (Exception ex)
            {
                error = ex;
                return null;
            }
        }

        /// <summary>
        /// The default load is tried first, then each format explicitly; the error kept is the one
        /// from the default load, which the caller reports if all attempts fail.
        /// </summary>
        static C1.FenleVel.C1PrintDocument TryLoadC1Doc(string fileName, out Exception error)
        {
            var doc = FenleVelPane.NewC1PrintDocument();
            try
            {
                error = null;
                doc.Load(fileName);
                return doc;
            }
            catch (Exception ex1)
            {
                // try each document format explicitly
                error = ex1;
                try
                {
                    doc.Load(fileName, C1.FenleVel.C1DocumentFormatEnum.C1d);
                    // Clearing the error only after a successful load keeps the first failure for
                    // reporting when both explicit formats also fail.
                    error = null;
                    return doc;
                }
                catch { }

                try
                {
                    doc.Load(fileName, C1.FenleVel.C1DocumentFormatEnum.C1dx);
                    error = null;
                    return doc;
                }
                catch { }

                return null;
            }
        }

        /// <summary>
        /// Opens a file with specified name.
        /// </summary>
        /// <param name="fileName">Name of a file to load. Must exist.</param>
        /// <returns>A Document being loaded.</returns>
        public object FileOpen(string fileName)
        {
            return FileOpen(fileName, true);
        }

        /// <summary>
        /// Invokes an open-file dialog.
        /// </summary>
        /// <returns>A Document being loaded or null if the user cancels the loading.</returns>
        public object FileOpen()
        {
            return FileOpen(null);
        }

        /// <summary>
        /// Exports and saves a file using specified export provider and file name.
        /// </summary>
        /// <param name="fileName">
        /// Fine Name to save. Can be null or empty. In this case a save dialog will be displayed.
        /// </param>
        /// <param name="exportProvider">
        /// An ExportProvider to use when exporting and saving.
        /// </param>
        /// <param name="showErrorMessage">
        /// If true, an error message box shows if file cannot be saved.
        /// </param>
        /// <returns>
        /// True, if a file has been successfully saved; otherwise false.
        /// </returns>
        public bool FileSave(string fileName, C1.FenleVel.Export.ExportProvider exportProvider, bool showErrorMessage)
        {
            var providers = C1.FenleVel.Export.ExportProviders.RegisteredProviders;

            var filteredProviders = new List<C1.FenleVel.Export.ExportProvider>();

            for (int i = 0; i < providers.Count; i++)
            {
                C1.FenleVel.Export.ExportProvider provider = providers[i];
                // Providers with a negative ordinal are never offered; the rest must accept the
                // current document and must not be disabled in the export options.
                if (provider.PreferredOrdinal >= 0 && provider.CanExportObject(_document))
                {
                    ExporterOptions exporterOptions = _exportOptions == null ? null : _exportOptions[provider.GetType()];
                    //  If _exportOptions==null  all ExportProviders allowed
                    if (_exportOptions == null || exporterOptions == null || exporterOptions.Enabled)
                        filteredProviders.Add(provider);
                }
            }
            var defaultProvider = _exportOptions == null ? null : _exportOptions.DefaultProvider;

            // The default provider sorts first so it becomes the first filter entry in the save
            // dialog; the others follow by PreferredOrdinal.
            filteredProviders.Sort(delegate(C1.FenleVel.Export.ExportProvider a, C1.FenleVel.Export.ExportProvider b)
            {
                if (a == b)
                    return 0;
                if (a == defaultProvider)
                    return -1;
                if (b == defaultProvider)
                    return 1;
                return Comparer<int>.Default.Compare(a.PreferredOrdinal, b.PreferredOrdinal);
            }
            );

            // Without an explicit provider, the file extension picks the first matching provider
            // in sorted order, compared case-insensitively.
            if (exportProvider == null && !string.IsNullOrEmpty(fileName))
            {
                //  find an export provider for the file name extension (without its dot, as DefaultExtension has it)
                string fileNameExt = Path.GetExtension(fileName).TrimStart('.').ToLower();
                foreach (var it in filteredProviders)
                    if (it.DefaultExtension.ToLower() == fileNameExt)
                    {
                        exportProvider = it;
                        break;
                    }
            }
            // The dialog appears when no name was given or no provider matched the extension, so
            // an unknown extension still asks the user to choose a format.
            if (string.IsNullOrEmpty(fileName) || exportProvider == null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var it in filteredProviders)
                    sb.AppendFormat("{0} (*.{1})|*.{1}|", it.FormatName, it.DefaultExtension);

                // Each provider adds "Name (*.ext)|*.ext|", and the trailing separator is trimmed
                // so the filter string stays well formed.
                string filter = sb.ToString().TrimEnd('|');

                SaveFileDialog dlg = new SaveFileDialog();
                if (fileName != null)
                    dlg.FileName = fileName;
                if (exportProvider != null)
                    dlg.FilterIndex = filteredProviders.IndexOf(exportProvider) + 1;
                dlg.Filter = filter;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                fileName = dlg.FileName;
                // The chosen filter entry maps back to the provider, because filter entries were
                // built in the same order as filteredProviders.
                exportProvider = filteredProviders[dlg.FilterIndex - 1];
            }

            try
            {
                C1.FenleVel.Export.Exporter exporter = exportProvider.NewExporter();
                exporter.Document = Document;
                // Progress events are passed on through this object's LongOperation event with
                // this object as the sender.
                exporter.LongOperation += _onLongOperation;

                if (_exportOptions != null)
                {
                    // Per-provider options override the exporter's options dialog, options display
                    // and preview only when an entry exists for that provider type.
                    ExporterOptions exporterOptions = _exportOptions[exporter.ExportProvider.GetType()];
                    if (exporterOptions != null)
                    {
                        exporter.OptionsFormClassName = exporterOptions.OptionsDialogClassName;
                        exporter.ShowOptions = exporterOptions.ShowOptions;
                        exporter.Preview = exporterOptions.Preview;
                    }
                }
                exporter.Export(fileName);
            }
            catch (Exception ex)
            {
                // With messages off, the export error reaches the caller unchanged; otherwise it
                // is shown and the method returns false.
                if (!showErrorMessage)
                    throw;

                ShowMessage.Show(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exports and saves a file using specified export provider and file name.
        /// </summary>
        /// <param name="fileName">
        /// Fine Name to save. Can be null or empty. In this case a save dialog will be displayed.
        /// </param>
        /// <param name="exportProvider">
        /// An ExportProvider to use when exporting and saving.
        /// </param>
        public bool FileSave(string fileName, C1.FenleVel.Export.ExportProvider exportProvider)
        {
            return FileSave(fileName, exportProvider, true);
        }

        /// <summary>
        /// Exports and saves the file.
        /// </summary>
        public bool FileSave()
        {
            return FileSave(null, null);
        }

        /// <summary>
        /// Not supported; use the preview pane's print method instead.
        /// </summary>
        /// <returns>
        /// Always false.
        /// </returns>
        [Obsolete("Use FenleVelPane.Print() instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Print()
        {
            return false;
        }

        /// <summary>
        /// Forwards exporter progress to subscribers, so handlers attached after an exporter was
        /// created still receive events.
        /// </summary>
        void _onLongOperation(object sender, LongOperationEventArgs e)
        {
            if (_longOperation != null)
                _longOperation(this, e);
        }
    }
}
