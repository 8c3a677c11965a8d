/*
 * Holds the settings shared by every export format and manages where exported output goes. A
 * caller sets FileName or Stream plus options such as Range, Preview and DocumentInfo, optionally
 * round-trips them through ShowOptionsDialog, and then calls Export. Export runs the subclass's
 * InternalExport and always finishes with EndExport. While exporting, subclasses write their
 * primary output through GetMainStream and any extra files through GetStream, which either packs
 * them as entries of one zip archive or writes them beside the main file. Every file created on
 * disk this way is recorded in OutputFiles, and ShowPreview opens the first of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Zip;
using SmartAssembly.Attributes;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// 文档在网页或文件中显示时需要继承的基本类。
    /// </summary>
    public abstract class ExportFilter : IDisposable
    {
        /// <summary>
        /// Defaults to all pages; the Range setter rejects null, so it stays non-null when set
        /// through the property.
        /// </summary>
        private OutputRange _range = OutputRange.All;

        private DocumentInfo _documentInfo;

        private bool _preview;

        private bool _showOptions;
        /// <summary>
        /// When true, GetStream puts every auxiliary file into one zip archive instead of separate
        /// files.
        /// </summary>
        private bool _useZipForMultipleFiles;
        /// <summary>
        /// Optional upper bound on exported page numbers; null means no limit. The HTML filter
        /// checks it before writing outline links.
        /// </summary>
        private int? _maxPageNumber;
        
        /// <summary>
        /// Paths of files created on disk by GetMainStream and GetStream, in creation order;
        /// ShowPreview opens the first entry.
        /// </summary>
        private List<string> _outputFiles = new List<string>();

        /// <summary>
        /// Reported through the read-only MultiFile property, so only subclasses can change it.
        /// </summary>
        protected bool m_MultiFile = false;

        private string _fileName;
        /// <summary>
        /// Created lazily by GetStream on the first auxiliary file in zip mode and closed by
        /// EndExport.
        /// </summary>
        private C1ZipFile _zipFile;
        /// <summary>
        /// Caller-supplied output target; when set, GetMainStream returns it instead of creating a
        /// file at FileName.
        /// </summary>
        private Stream _stream;
        /// <summary>
        /// Stream this filter opened itself, either the main file or the zip file on disk;
        /// EndExport disposes it.
        /// </summary>
        private Stream _mainStream;

        private C1DocumentSource _documentSource;

        #region Some hack around old implementation details

        /// <summary>
        /// Format-specific export body; Export wraps it so that EndExport runs even when it throws.
        /// </summary>
        internal abstract void InternalExport(IExecutionContext context);

        /// <summary>
        /// Tells whether output is split into pages; the HTML filter uses it to choose paged or
        /// flowing markup and which range types are allowed.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal abstract bool IsPaginated();

        #endregion

        /// <summary>
        /// Gets provider of this filter.
        /// </summary>
        public abstract ExportProvider ExportProvider { get; }

        /// <summary>
        /// Runs only if Dispose was not called, passing false so overrides can tell finalization
        /// from explicit disposal.
        /// </summary>
        ~ExportFilter()
        {
            Dispose(false);
        }

        /// <summary>
        /// Fills the options form before it is shown. Preview appears checked only when the stored
        /// flag is set and the file type can be previewed. DocumentInfo is handed over as a clone,
        /// so edits made in a cancelled dialog never reach the filter.
        /// </summary>
        protected virtual void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            f.MaxPageNumber = MaxPageNumber;

            f.Preview = _preview && CanShowPreview;

            if (_range != null)
            {
                f.Range = _range;
            }

            if (_documentInfo != null)
            {
                f.DocumentInfo = _documentInfo.Clone();
            }
        }

        /// <summary>
        /// Reads the options back after the user pressed OK. An existing DocumentInfo is updated in
        /// place with AssignFrom, so other holders of that same instance see the change; a clone is
        /// stored only when none exists. A null range from the form keeps the current range.
        /// </summary>
        protected virtual void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            _preview = f.Preview;

            if (f.DocumentInfo != null)
            {
                if (_documentInfo != null)
                {
                    _documentInfo.AssignFrom(f.DocumentInfo);
                }
                else
                {
                    _documentInfo = f.DocumentInfo.Clone();
                }
            }

            if (f.Range != null)
            {
                _range = f.Range;
            }
        }

        /// <summary>
        /// Hook called by the DocumentSource setter after the source actually changes; empty by
        /// default.
        /// </summary>
        internal virtual void OnDocumentSourceChanged()
        {
        }

        /// <summary>
        /// True only when FileName is set and the file type can be opened. The answer is cached per
        /// provider DefaultExtension in a static dictionary shared by all filters, so the check
        /// runs once per extension per process. If the check throws, false is cached.
        /// </summary>
        internal bool CanShowPreview
        {
            get
            {
                var fileName = _fileName;
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }
                if (!_canPreviews.ContainsKey(ExportProvider.DefaultExtension))
                {
                    try
                    {
                        var result = CanPreviewFile(fileName);
                        _canPreviews.Add(ExportProvider.DefaultExtension, result);
                        return result;
                    }
                    catch
                    {
                        _canPreviews.Add(ExportProvider.DefaultExtension, false);
                    }
                }
                return _canPreviews[ExportProvider.DefaultExtension];
            }
        }

        /// <summary>
        /// Keyed by DefaultExtension, for example "html"; entries are never removed.
        /// </summary>
        private static Dictionary<string, bool> _canPreviews = new Dictionary<string, bool>();

        /// <summary>
        /// Opens only the first recorded output file and does nothing when none was recorded, for
        /// example when output went only to Stream.
        /// </summary>
        internal void ShowPreview()
        {
            if (OutputFiles.Count > 0)
            {
                PreviewFile(OutputFiles[0]);
            }
        }

        /// <summary>
        /// Asks the shell through AssocQueryString whether the extension of FileName has an "open"
        /// association, and treats a return value of 1 as success. Any exception counts as
        /// previewable.
        /// </summary>
        internal virtual bool CanPreviewFile(string fileName)
        {
            try
            {
                uint length = 0;
                return C1.Util.Win.Win32.AssocQueryString(4, 2, Path.GetExtension(FileName), "open", null, ref length) == 1;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Opens the file with its associated application via the shell.
        /// </summary>
        internal virtual void PreviewFile(string fileName)
        {
            Process.Start(new ProcessStartInfo() {FileName = fileName, UseShellExecute = true});
        }

        /// <summary>
        /// Returns the caller's Stream when one is set. Otherwise it creates or overwrites the file
        /// at FileName, records it in OutputFiles and keeps it, so that EndExport can dispose it.
        /// </summary>
        internal Stream GetMainStream()
        {
            if (_stream != null)
            {
                return _stream;
            }
            _mainStream = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            _outputFiles.Add(_fileName);

            return _mainStream;
        }

        /// <summary>
        /// Opens a writable stream for one auxiliary output file named fileName.
        /// </summary>
        internal Stream GetStream(string fileName)
        {
            // Zip mode is used when it is requested or when no FileName is set. The archive is
            // created on the first call: over the caller's Stream if there is one, otherwise as a
            // new file at FileName, which is then recorded. Each call adds one entry named
            // fileName.
            if (_useZipForMultipleFiles || string.IsNullOrEmpty(_fileName))
            {
                if (_zipFile == null)
                {
                    if (_stream != null)
                    {
                        _zipFile = new C1ZipFile(_stream, true);
                    }
                    else
                    {
                        _outputFiles.Add(_fileName);
                        _mainStream = new FileStream(_fileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                        _zipFile = new C1ZipFile(_mainStream, true);
                    }
                }

                return _zipFile.Entries.OpenWriter(fileName, true);
            }
            else
            {
                // In separate-file mode a rooted name is used as given, and a name equal to the
                // main file's name (ignoring case) maps to FileName itself. Any other name is
                // prefixed with the main file's name: FileName C:\out\report.html and "img1.png"
                // give C:\out\report_img1.png.
                string actualFileName;

                if (string.IsNullOrEmpty(_fileName))
                {
                    actualFileName = fileName;
                }
                else if (Path.IsPathRooted(fileName))
                {
                    actualFileName = fileName;
                }
                else if (string.Compare(Path.GetFileName(_fileName), fileName, true) == 0)
                {
                    actualFileName = _fileName;
                }
                else
                {
                    actualFileName = Path.Combine(Path.GetDirectoryName(_fileName), string.Format(@"{0}_{1}", Path.GetFileNameWithoutExtension(_fileName), fileName));
                }

                // Unlike the zip entries and the main stream, this FileStream is not tracked, so
                // the caller owns it and must dispose it.
                _outputFiles.Add(actualFileName);

                return new FileStream(actualFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
            }
        }

        /// <summary>
        /// Closes the zip archive before the main stream because the archive writes into that
        /// stream. Both fields are reset to null, so a second call does nothing.
        /// </summary>
        internal void EndExport()
        {
            if (_zipFile != null)
            {
                _zipFile.Close();
                _zipFile = null;
            }

            if (_mainStream != null)
            {
                _mainStream.Dispose();
                _mainStream = null;
            }
        }

        /// <summary>
        /// The finally guarantees that the zip archive and the main file are closed even when
        /// export fails or is cancelled.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void Export(IExecutionContext context)
        {
            try
            {
                InternalExport(context);
            }
            finally
            {
                EndExport();
            }
        }

        #region Document

        /// <summary>
        /// Must be set before Export; the HTML subclass reads its outlines and measurement units.
        /// </summary>
        internal C1Document Document
        {
            [Obfuscation(Exclude = true), DoNotObfuscate]
            get
            {
                return _document;
            }

            [Obfuscation(Exclude = true), DoNotObfuscate]
            set
            {
                _document = value;
            }
        }
        private C1Document _document;

        /// <summary>
        /// Pages available for export, indexed from 0; the 1-based page numbers in Range map to
        /// Pages[pageNo - 1].
        /// </summary>
        internal IList<C1Page> Pages
        {
            [Obfuscation(Exclude = true), DoNotObfuscate]
            get
            {
                return _pages;
            }
            [Obfuscation(Exclude = true), DoNotObfuscate]
            set
            {
                _pages = value;
            }
        }
        private IList<C1Page> _pages;

        #endregion

        #region Settings specific to graphic export formats

        internal int? MaxPageNumber
        {
            [Obfuscation(Exclude = true), DoNotObfuscate]
            get
            {
                return _maxPageNumber;
            }
            [Obfuscation(Exclude = true), DoNotObfuscate]
            set
            {
                _maxPageNumber = value;
            }
        }

        #endregion

        /// <summary>
        /// Setting the same source again is ignored; only a real change calls
        /// OnDocumentSourceChanged.
        /// </summary>
        internal C1DocumentSource DocumentSource
        {
            [Obfuscation(Exclude = true), DoNotObfuscate]
            get
            {
                return _documentSource;
            }
            [Obfuscation(Exclude = true), DoNotObfuscate]
            set
            {
                if (_documentSource == value)
                {
                    return;
                }

                _documentSource = value;
                OnDocumentSourceChanged();
            }
        }

        /// <summary>
        /// Checks if the specific range of pages can be exported by a custom filter instance.
        /// </summary>
        /// <param name="rangeType">The type of range to check.</param>
        /// <returns>True if range supported or false otherwise.</returns>
        public virtual bool CanExportRange(OutputRangeType rangeType)
        {
            // Base filters accept only the All range; subclasses widen this.
            return rangeType == OutputRangeType.All;
        }

        /// <summary>
        /// Free all resources allocated by the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty in the base class. Overrides release their own resources, and disposing is false
        /// when the call comes from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #region Options dialog

        /// <summary>
        /// Shows filter specific options form with a modal dialog.
        /// </summary>
        /// <returns>True if the user pressed the OK button or false if the user pressed the Cancel button.</returns>
        public virtual bool ShowOptionsDialog()
        {
            // A format without an options form returns false at once, the same as a cancelled
            // dialog.
            if (!ExportProvider.CanShowOptions)
            {
                return false;
            }

            // The form is created for the provider's form type and disposed when the block ends,
            // whether or not OK was pressed.
            using (ExportOptionsFormBase f = ExportOptionsFormBase.CreateForm(this,  ExportProvider.OptionsFormClass, null))
            {
                CopyPropertiesToOptionsForm(f);

                // Runs after the properties are copied, so the form sees the copied values.
                f.Init();

                // Cancel leaves every filter property unchanged, because values are copied back
                // only after OK.
                if (f.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                CopyPropertiesFromOptionsForm(f);

                return true;
            }
        }

        #endregion

        #region Common properties moved from filters

        /// <summary>
        /// Gets or save a flag that indicates whether generated document automatically open in the native viewer.
        /// </summary>
        public bool Preview
        {
            get
            {
                return _preview;
            }
            set
            {
                _preview = value;
            }
        }

        /// <summary>
        /// Gets or save a flag that indicates whether the export options dialog should be shown.
        /// </summary>
        public bool ShowOptions
        {
            get
            {
                return _showOptions;
            }
            set
            {
                _showOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets page settings.
        /// </summary>
        public C1PageSettings PageSettings
        {
            get
            {
                return _pageSettings;
            }
            set
            {
                _pageSettings = value;
            }
        }

        private C1PageSettings _pageSettings;

        /// <summary>
        /// Gets or sets a file name of the generated document.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// Gets or sets a stream of the generated document.
        /// </summary>
        public Stream Stream
        {
            get
            {
                return _stream;
            }
            set
            {
                _stream = value;
            }
        }

        /// <summary>
        /// Gets a flag that indicates whether an exported document contains multiple files.
        /// </summary>
        public bool MultiFile
        {
            get
            {
                return m_MultiFile;
            }
        }

        /// <summary>
        /// Gets or sets a flag that an exported document should copy all files in a single zip archive.
        /// </summary>
        public bool UseZipForMultipleFiles
        {
            get
            {
                return _useZipForMultipleFiles;
            }
            set
            {
                _useZipForMultipleFiles = value;
            }
        }

        /// <summary>
        /// Gets output files names.
        /// </summary>
        public List<string> OutputFiles
        {
            get
            {
                return _outputFiles;
            }
        }

        /// <summary>
        /// Gets or sets page range.
        /// </summary>
        public OutputRange Range
        {
            get
            {
                return _range;
            }
            set
            {
                // Null is rejected so that _range stays non-null and exporters can call its
                // methods.
                if (value == null)
                {
                    throw new ArgumentException();
                }

                _range = value;
            }
        }

        /// <summary>
        /// Gets or sets document info.
        /// </summary>
        public DocumentInfo DocumentInfo
        {
            get
            {
                return _documentInfo;
            }
            set
            {
                _documentInfo = value;
            }
        }

        #endregion
    }
}
