using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Collections;

using C1.FenleVel.Export;
using System.Drawing.Imaging;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;

using C1.FenleVel.Forms;
using C1.FenleVel.Localization;
using C1.Win;
using C1.Util.Win;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Abstract base class for exporters. 
    /// </summary>
    public abstract class Exporter
    {
        #region Static fields

        /// <summary>
        /// Shared across all exporters and keyed by provider default extension, so the association
        /// lookup runs once per extension per process. Access is not synchronized.
        /// </summary>
        static Dictionary<string, bool> _canPreviews = new Dictionary<string, bool>();
		#endregion Static fields

        #region Private fields

        // All exporters use these properties:
        //		
        private bool _showOptions = true;
        /// <summary>
        /// The default range exports every page; Clear restores it.
        /// </summary>
        private OutputRange _range = OutputRange.All;
        private List<string> _outputFiles = new List<string>();
        private DocumentInfo _documentInfo;

        // Client side settings
        private object _document;
        /// <summary>
        /// Off by default; the options dialog or the Preview property turns it on.
        /// </summary>
        private bool _preview = false;
        
        //
        //Will be set only in Export(String)
        private string _outputFileName;
        //
        //Will be set only in Export(Stream)
        private Stream _outputStream;
        /// <summary>
        /// Set only by OnDocumentChanged; null when the document is not a C1PrintDocument.
        /// </summary>
        [CLSCompliant(false)]
        protected C1PrintDocument _printDocument = null;
        //
        //If a C1* options form is used, we don't want a user to click "OK" in the base		
        // form, to go to the options form. In order to do this, the C1* exporter must have
        // possibility to pass the specific type of the options form to the base Exporter.
        private Type _optionsFormClass;

        // Being be used in Options Form :
        Type _documentInfoFormClass;
        /// <summary>
        /// Only accepted when null or derived from OutputRangeForm.
        /// </summary>
        Type _rangeFormClass;

        /// <summary>
        /// Passed to the EMF conversion when ConvertEmfPlusToEmfOnly is true; null after Clear.
        /// </summary>
        private System.Drawing.Graphics _referenceGraphics;

        
        // The maps are used to estimate whether a page bookmark exists:
        private Dictionary<string, int> _bookmarks = new Dictionary<string, int>();

        // LongOperation handler
        private LongOperationEventHandler _longOperation;
        /// <summary>
        /// Counts processed pages as a double so the progress fraction divides without integer
        /// truncation.
        /// </summary>
        private double _progressPageIdx;
        #endregion Private fields

       

        #region Constructors

        /// <summary>
        /// Creates new instance of <b>Exporter</b> class.
        /// </summary>
		public Exporter()
		{
		}
		#endregion Constructors

        #region Methods

        /// <summary>
        /// Without an output file name, as in a stream export, there is nothing to open, so the
        /// answer is false and nothing is cached.
        /// </summary>
        internal bool CanPreview
        {
            get
            {
                if (string.IsNullOrEmpty(OutputFileName))
                {
                    return false;
                }
                // The first result for an extension, or false if the check throws, is cached and
                // reused for every later exporter with the same extension.
                if(!_canPreviews.ContainsKey(this.ExportProvider.DefaultExtension))
                {
                    try
                    {
                        // An override that throws records false for this extension permanently.
                        bool result = CanPreviewOutputFile();
                        _canPreviews.Add(this.ExportProvider.DefaultExtension, result);
                        return result;
                    }
                    catch
                    {
                        _canPreviews.Add(this.ExportProvider.DefaultExtension, false);
                    }
                }
                return _canPreviews[this.ExportProvider.DefaultExtension];
            }
        }
        

        /// <summary>
        /// Determines whether results of export can be previewed.
        /// </summary>
        /// <returns>
        /// <c>true</c> if results of export can be previewed, <c>false</c> if you can not preview results of export.
        /// </returns>
        protected virtual bool CanPreviewOutputFile()
        {
            try
            {
                // Asks the shell for the executable associated with the output extension's open
                // verb; with a null buffer the call only reports the required size.
                const uint ASSOCF_INIT_DEFAULTTOSTAR = 0x00000004;
                const uint ASSOCSTR_EXECUTABLE = 2;
                uint size = 0;
                // Returns length of the associated executable path (and doesn't need StringBuilder)
                return Win32.AssocQueryString(ASSOCF_INIT_DEFAULTTOSTAR, ASSOCSTR_EXECUTABLE, 
                    Path.GetExtension(OutputFileName), "open", null, ref size) == 1;
            }
            catch
            {
                // If the lookup itself fails, preview is still allowed rather than blocked.
                return true;
            }

        }
        /// <summary>
        /// Previews results of an export.
        /// </summary>
        protected virtual void PreviewOutputFile()
        {
            // Opens only the first output file through the shell; extra per-page files are not
            // opened.
            Process.Start(new ProcessStartInfo { FileName = OutputFiles[0], UseShellExecute = true });
        }

        /// <summary>
        /// Hands one page to ProcessPage and reports progress; a null metafile is skipped without
        /// reporting progress or touching cancel.
        /// </summary>
        void ExportPage(Metafile pageMetafile, int logicalPageNo, int pageCount,
            bool firstPage, out bool cancel)
        {
            cancel = false;
            if (pageMetafile == null)
            {
                return;
            }
            Metafile newMetafile;
            // Providers that cannot read EMF+ get a converted copy; the converted copy is disposed
            // here, while the caller keeps ownership of the original.
            if (ConvertEmfPlusToEmfOnly())
            {
                newMetafile = GraphicsUtils.ConvertToEmf(pageMetafile, _referenceGraphics);
            }
            else
            {
                newMetafile = pageMetafile;
            }
            C1MetafileInfo info;
            using (C1MetafileInfoReader reader = new C1MetafileInfoReader())
            {
                info = reader.ReadMetafileInfo(newMetafile);
            }
            ProcessPage(newMetafile, info, logicalPageNo, firstPage);

            if (pageMetafile != newMetafile)
            {
                newMetafile.Dispose();
            }

            // LongOperation : First _progressPageIdx = 0 + 1/pageCount...
            if (_longOperation != null)
            {
                // Progress is the fraction of pages done; with 4 pages the events report 0.25,
                // 0.5, 0.75 and 1.0. A zero pageCount gives Infinity or NaN, but then no page is
                // processed.
                LongOperationEventArgs args = new LongOperationEventArgs((++_progressPageIdx) / pageCount, true);
                _longOperation(this, args);
                cancel = args.Cancel;
            }
        }


        /// <summary>
        /// Gets a full path of an extra export file, which is wroten for an export providers,
        /// that create extra files in addition to the main one.
        /// </summary>
        /// <param name="pageNo">
        /// An <see cref="Int32"/> that specifies logical page number 
        /// of a document, for which full path of the extra export file is gotten.
        /// </param>
        /// <returns>
        /// A <see cref="System.String"/>, specifying the full path of the extra export file.
        /// </returns>
        protected string GetPageFileName(
            int pageNo)
        {
            // Builds a sibling file name such as "out_page3.rtf" from "out.rtf" and page 3,
            // keeping the output folder when one is given.
            string folder = Path.GetDirectoryName(OutputFileName);
            string pageStr = "page";
            // A bare file name has an empty directory, so no separator is added in front.
            if (folder.Length == 0)
            {
                return string.Format("{0}_{1}{2}{3}", Path.GetFileNameWithoutExtension(OutputFileName), pageStr, pageNo, Path.GetExtension(OutputFileName));
            }
            else
            {
                return string.Format(@"{0}\{1}_{2}{3}{4}", folder, Path.GetFileNameWithoutExtension(OutputFileName), pageStr, pageNo, Path.GetExtension(OutputFileName));
            }
        }

        /// <summary>
        /// Resets all changeable properties of the exporter to default values.
        /// </summary>
        protected virtual void Reset()
        {
            // Called at the start of every Export so output files and progress from a previous run
            // do not carry over.
            OutputFiles.Clear();
            _progressPageIdx = 0;
        }

        /// <summary>
        /// Completely resets the exporter to default values and clears all property values,
        /// </summary>
        protected virtual void Clear()
        {
            // Clear extends Reset; document, options, form types, bookmarks and progress handlers
            // are all dropped.
            Reset();

            this.DocumentInfo = null;
            Document = null;
            this._preview = false;
            _showOptions = true;
            this.Range = OutputRange.All;
            _referenceGraphics = null;
            this._optionsFormClass = null;
            OptionsFormClassName = String.Empty;
            _documentInfoFormClass = null;
            _rangeFormClass = null;
            _bookmarks.Clear();
            _longOperation = null;
        }

        /// <summary>
        /// A callback function notifies an exporter that the document has been changed.
        /// </summary>
        /// <remarks>
        /// The <see cref="_printDocument"/> property must be set at the 
        /// function exit, and the DocumentProperties field, if needed.
        /// </remarks>
        protected virtual void OnDocumentChanged()
        {
            // Any document that is not a C1PrintDocument leaves _printDocument null, which
            // disables the C1PrintDocument-specific paths.
            if (Utils.IsC1PrintDocument(_document))
            {
                _printDocument = Utils.AsC1PrintDocument(_document);
            }
            else
            {
                _printDocument = null;
            }

            // A DocumentInfo the caller already set is kept; only a missing one is filled from a
            // clone of the document's own info.
            if (_documentInfo == null && _printDocument != null && _printDocument.DocumentInfo != null)
                _documentInfo = _printDocument.DocumentInfo.Clone() as DocumentInfo;
        }


        /// <summary>
        /// The whole-document path is used only for All ranges on C1 documents; every other
        /// combination goes page by page through the range.
        /// </summary>
        protected void EnumeratePages()
        {
            // Other document types and explicit page lists or ranges go through the range path,
            // which resolves pages by logical number.
            if (_range.Type == OutputRangeTypeEnum.All && Utils.IsC1Document(_document))
            {
                _enumeratePagesAll();
            }
            else
            {
                _enumeratePagesInRange();
            }
        }

        /// <summary>
        /// Prepares page draw params for an exporter.
        /// </summary>
        /// <remarks>
        /// The function is called by the <see cref="EnumeratePages()">EnumeratePages()</see> function.	
        /// </remarks>
        protected virtual void PreparePageDrawParams(ref PageDrawParams pdp)
        {
            // Default draw parameters; derived exporters override to change EMF type, smoothing or
            // line drawing.
            pdp.EmfType = null;
            pdp.RenderInputControls = true;
            pdp.SmoothingMode = SmoothingMode.Default;
            pdp.UseGdiToDrawLinesWhenPossible = false;
            pdp.Whiten = true;
            pdp.WriteMetafileComments = true;
        }

        private void _enumeratePagesAll()
        {
            // The inverted flag exports pages last to first, and firstPage is true for whichever
            // page is exported first.
            IC1Document objDoc = Utils.AsC1Document(_document);
            
            // Cancel is checked after each page is written, so a cancel request stops this loop.
            bool cancel;
            if (objDoc != null)
            {
                // LongOperation : Total pages count
                int pageCount = objDoc.PageCount;

                PageDrawParams pdp = new PageDrawParams();
                PreparePageDrawParams(ref pdp);

                int n = 0;
                if (!_range.Inverted)
                {
                    // Page indices here are zero-based, while ExportPage receives the logical
                    // number from GetPageNo.
                    for (n = 0; n < pageCount; n++)
                    {
                        using (Metafile pageMetafile = ExportUtil.GetPageMetafile(objDoc, n, pdp))
                        {
                            ExportPage(pageMetafile, objDoc.GetPageNo(n), pageCount, n == 0, out cancel);
                            if (cancel)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    for (n = pageCount - 1; n >= 0; n--)
                    {
                        using (Metafile pageMetafile = ExportUtil.GetPageMetafile(objDoc, n, pdp))
                        {
                            ExportPage(pageMetafile, objDoc.GetPageNo(n), pageCount, n == pageCount - 1, out cancel);
                            if (cancel)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// MaxPageNumber is set so enumerating the range yields only existing pages, then restored
        /// to Int32.MaxValue so the range stays reusable on other documents.
        /// </summary>
        private void _enumeratePagesInRange()
        {
            int pageCount;
            // pages is null for C1 documents, which render each page on demand; otherwise it holds
            // prebuilt metafiles.
            IList pages = ExportUtil.GetPages(_document, out pageCount);
            //
            bool firstPage = true;

            // get real range:
            _range.MaxPageNumber = pageCount;

            PageDrawParams pdp = new PageDrawParams();
            PreparePageDrawParams(ref pdp);

            bool cancel = false;
            foreach (int logicalPageNo in _range)
            {
                 // Pages rendered on demand are owned here and disposed below; metafiles from the
                 // pages list belong to that list and are left alone.
                 Metafile pageMetafile = ExportUtil.GetPageMetafile(logicalPageNo, pages, _document, pdp);
                ExportPage(pageMetafile, logicalPageNo, pageCount, firstPage, out cancel);
                if (pages == null)
                {
                    // Cancel is checked only after the current page is written, so the page that
                    // triggered the cancel is still exported.
                    pageMetafile.Dispose();
                }
                if (cancel)
                {
                    break;
                }
                firstPage = false;
            }
            _range.MaxPageNumber = Int32.MaxValue;
        }

        /// <summary>
        /// Indicates that export provider only works with metafile and can't process emf+ metafile.
        /// </summary>
        protected virtual bool ConvertEmfPlusToEmfOnly()
        {
            // Defaults to passing EMF+ metafiles through unchanged.
            return false;
        }


        /// <summary>
        /// Callback method used to ensure that document is completely generated.
        /// </summary>
        protected void EnsureGeneratedDocument()
        {
            // Without a C1PrintDocument, only an empty C1MultiDocument is generated.
            if (_printDocument == null)
            {
                if (this.Document is C1MultiDocument && ((C1MultiDocument)this.Document).PageCount == 0)
                {
                    ((C1MultiDocument)this.Document).Generate();
                }
            }
            else if (_printDocument.Pages.Count <= 1 && !(_printDocument.Pages.Count == 1 && _printDocument.Pages[0].HasFragments) )
            {
                // Generates when there are no pages, or a single page without fragments, which are
                // treated as not yet generated.
                _printDocument.Generate();
            }
        }


        /// <summary>
        /// The method must be overriden in derived class, if description of 
        /// specific options is provided there. Form must be derived from the
        /// <see cref="ExportOptionsFormBase"/> base class.
        /// This method can be overriden for the additional initialization of options form.
        /// </summary>
        protected virtual void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            // The checkbox starts checked only if preview is requested and the output type can
            // actually be opened.
            f.Preview = _preview && CanPreview;

            // Set up the Document Output Range : use clone...
            if (_range != null)
            {
                // The form edits clones, so cancelling the dialog leaves the exporter's range and
                // document info unchanged.
                f.Range = (OutputRange)_range.Clone();
            }
            // Document Info :
            if (_documentInfo != null)
            {
                f.DocumentInfo = _documentInfo.Clone();
            }
        }

        /// <summary>
        /// The method must be overriden in derived class, if you provide description of 
        /// specific options. 
        /// This method can be overriden for the additional finalization of options form.
        /// </summary>
        protected virtual void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            // Only called after OK; the range is replaced with a clone, and document info is
            // merged into the existing object so external references to it see the edits.
            _preview = f.Preview;

            // Make a Copy!
            if (f.DocumentInfo != null)
            {
                if(_documentInfo != null)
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
                _range = (OutputRange)f.Range.Clone();
            }
        }
        #endregion Methods

        #region Internal methods


        /// <summary>
        /// Processes a single page of the document.
        /// </summary>
        protected abstract void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage);

        /// <summary>
        /// Exports the document. Must be reimplemented for each exporter.
        /// </summary>
        protected abstract void InternalExport();

        #endregion Internal methods

        #region Protected properties

        /// <summary>
        /// Gets the name of the output file set by clients.
        /// </summary>
        protected string OutputFileName
        {
            // Non-null only while Export(string) is running; cleared in its finally block.
            get { return _outputFileName; }
        }

        /// <summary>
        /// Gets the output stream set by clients.
        /// </summary>
        protected Stream OutputStream
        {
            // Non-null only while Export(Stream) is running; cleared in its finally block.
            get { return _outputStream; }
        }


        /// <summary>
        /// Gets the LongOperation handle.
        /// </summary>
        // Need for Design Time code!
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LongOperationEventHandler m_LongOperation
        {
            get { return _longOperation; }
        }

        #endregion Protected properties

        #region Protected methods

        #region Bookmarks methods support
//        In PDF exporter pages' bookmarks aren't linked to any page in PDF
//                export result; due to this each page on which bookmark 
//                refer is changed in result to closest which exists.
//                To solve this issue, additional bookmarks have been 
//                introduced. If there is pageNo, corresponding to 
//                non-exist logical page number,  <pageNo>_<pageIndex> bookmark is used.

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected string GetExistPageBookmark(int pageNo, int pageIdx)
        {
            // The first request for a page number claims the plain "pageN" name for its index;
            // later requests with another index get "pageN_idx". Example: page 3 at index 2 then
            // index 5 gives "page3", then "page3_5".
            string bookmarkName = String.Format("page{0}", pageNo);
            if(!_bookmarks.ContainsKey(bookmarkName))
            {
                _bookmarks.Add(bookmarkName, pageIdx);
                return bookmarkName;
            }
            // A negative index always gets the plain name.
            if (pageIdx >= 0)
            {
                if (_bookmarks[bookmarkName] != pageIdx)
                {
                    return String.Format("page{0}_{1}", pageNo, pageIdx);
                }
            }
            return bookmarkName;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected string GetNewPageBookmark(int pageNo, int pageIdx)
        {
            // Unlike the method above, this checks the conflicting case first and registers the
            // plain name only when it is free.
            string bookmarkName = String.Format("page{0}", pageNo);

            if (pageIdx >= 0 && _bookmarks.ContainsKey(bookmarkName) && 
                _bookmarks[bookmarkName] != pageIdx)
            {
                return String.Format("page{0}_{1}", pageNo, pageIdx);
            }
            if (!_bookmarks.ContainsKey(bookmarkName))
            {
                _bookmarks.Add(bookmarkName, pageIdx);
            }
            return bookmarkName;
        }
        #endregion Bookmarks methods support

        #region UI displaying methods

        private bool _testShowOptionsDialog()
        {
            // Without an interactive user the dialog is skipped and export continues with the
            // current settings.
            if (!C1PrintDocument.IsUserInteractive)
            {
                return true;
            }
            // Skipping the options dialog counts as success; only a cancelled dialog aborts the
            // export.
            if (!this.ExportProvider.CanShowOptions || !this.ShowOptions)
            {
                return true;
            }
            if (!ShowOptionsDialog())
            {
                return false;
            }
            // Edited document info is pushed back into the print document only when the provider
            // supports at least one info field.
            if (_printDocument != null && _documentInfo != null && this.ExportProvider.SupportedDocumentInfoFields != 0)
            {
                _printDocument.DocumentInfo = this._documentInfo.Clone();
            }
            return true;
        }
        #endregion UI displaying methods

        #endregion Protected methods

        #region Public methods

        /// <summary>
        /// Starts the exporting to the file. 
        /// </summary>
        /// <param name="fileName">
        /// A <see cref="System.String"/> that represents the full path where the file is saved.
        /// </param>
        public void Export(string fileName) 
        {
            // Reset and the zero-progress event come before generation and the dialog, so
            // listeners see the start even if the user then cancels.
            Reset();
            if (_longOperation != null)
            {
                _longOperation(this, new LongOperationEventArgs(0, false));
            }
            if (this.ExportProvider.ShouldEnsureGeneratedDocument)
            {
                EnsureGeneratedDocument();
            }
            _outputFileName = fileName;
            _outputStream = null;

            // If the user cancels the dialog, the method returns before the try block, so the
            // completion event is not raised and the file name stays set until the next export.
            if (!_testShowOptionsDialog())
            {
                return;
            }
            try
            {
                InternalExport();

                // Opens the result only when requested, supported, interactive, and the first
                // output file was actually written.
                if (this._preview && CanPreview
                    && C1PrintDocument.IsUserInteractive
                    && OutputFiles.Count > 0 && File.Exists(OutputFiles[0]))
                {
                    PreviewOutputFile();
                }
            }
            finally
            {
                // The completion event is raised even when InternalExport throws.
                if (_longOperation != null)
                {
                    _longOperation(this, new LongOperationEventArgs(1, false));
                }
                _outputFileName = null;
            }
        }

        /// <summary>
        /// Starts the exporting to the specified stream.
        /// </summary>
        /// <param name="stream">
        /// A <see cref="Stream"/> to write the export data to.
        /// </param>
        public void Export(Stream stream) 
        {
            Reset();
            if (_longOperation != null)
            {
                _longOperation(this, new LongOperationEventArgs(0, false));
            }
            if (this.ExportProvider.ShouldEnsureGeneratedDocument)
            {
                EnsureGeneratedDocument();
            }
            // Stream exports clear the file name, which also makes CanPreview false, so no file is
            // opened.
            _outputFileName = null;
            _outputStream = stream;

            if (!_testShowOptionsDialog())
            {
                return;
            }
            try
            {
                InternalExport();
            }
            finally
            {
                if (_longOperation != null)
                {
                    _longOperation(this, new LongOperationEventArgs(1, false));
                }
                _outputStream = null;
            }
        }


        /// <summary>
        /// Opens modal dialog box and assigns user-specified values to 
        /// properties of the exporter. Only UI editable properties are called.
        /// You must call assign values from the <see cref="Exporter"/> 
        /// to dialog box fields before displaying a dialog box.
        /// </summary>
        /// <returns>
        /// <c>true</c> if user click OK button, otherwise <c>false</c>.
        /// </returns>
        public virtual bool ShowOptionsDialog()
        {
            if (!this.ExportProvider.CanShowOptions)
            {
                return false;
            }

            // Uses the exporter's own form class if set, otherwise the provider default.
            using (ExportOptionsFormBase frm = ExportOptionsFormBase.CreateForm(this, _optionsFormClass,
                this.ExportProvider.DefaultOptionsFormClass))
            {
                CopyPropertiesToOptionsForm(frm);
                // Anything other than OK leaves the exporter's properties as they were.
                if (frm.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                CopyPropertiesFromOptionsForm(frm);
                return true;
            }
        }
        #endregion Public methods

        #region Public properties

        /// <summary>
        /// Long operation event. Occurs when the long operation is performed.
        /// </summary>
        public event LongOperationEventHandler LongOperation
        {
            // Subscribers are called synchronously on the exporting thread, once per page plus at
            // start and end.
            add { _longOperation += value; }
            remove { _longOperation -= value; }
        }


        /// <summary>
        /// Gets the export provider that describes the format of this exporter.
        /// </summary>
        public abstract ExportProvider ExportProvider
        {
            get;
        }


        /// <summary>
        /// List of generated files as a result of the export operation.
        /// </summary>
        public List<string> OutputFiles
        {
            get 
            { 
                // The same list instance is returned each time; Reset clears it at the start of
                // each export.
                return _outputFiles; 
            }
        }
        /// <summary>
        /// Current document information. This property is used include a value of
        /// the <see cref="C1PrintDocument.DocumentInfo"/> property,
        /// if any, in a document to be exported.
        /// Also, <see cref="DocumentInfo"/> property is edited via the document 
        /// info form.
        /// </summary>
        public C1.FenleVel.DocumentInfo DocumentInfo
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
        
        /// <summary>
        /// Document instance to be exported.
        /// </summary>
        public object Document
        {
            set 
            {
                _document = value;
                // Setting the document immediately refreshes _printDocument and may fill
                // DocumentInfo from it.
                this.OnDocumentChanged();
            }
            get 
            { 
                return _document; 
            }
        }

        /// <summary>
        /// Specifies whether exported file to be displayed after export.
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
        /// Specifies whether to show options dialog when exporting the file.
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
        /// Specifies the range of the document which must be exported.
        /// </summary>
        public OutputRange Range
        {
            get 
            { 
                return _range; 
            }
            set 
            { 
                _range = value; 
            }
        }

        /// <summary>
        /// Gets or sets the reference graphics.
        /// </summary>
        public Graphics ReferenceGraphics
        {
            get
            {
                return _referenceGraphics;
            }
            set
            {
                _referenceGraphics = value;
            }
        }

        /// <summary>
        /// Type of the class to be used for a options form.
        /// </summary>
        public Type OptionsFormClass
        {
            get
            {
                return _optionsFormClass;
            }
            set
            {
                // Null clears the custom form; any other type must derive from the provider's
                // default form class or an exception is thrown.
                if (value != null && !this.ExportProvider.DefaultOptionsFormClass.IsAssignableFrom(value))
                {
                    throw new Exception(string.Format(Strings.InvalidClass, value, this.ExportProvider.DefaultOptionsFormClass));
                }

                _optionsFormClass = value;
            }
        }

        /// <summary>
        /// Type name of the class to be used for a options form;
        /// is provided for design time access.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string OptionsFormClassName
        {
            get
            {
                if (_optionsFormClass == null)
                {
                    return string.Empty;
                }
                // Returns the short type name, which Utils.FindType must be able to resolve again
                // in the setter.
                return _optionsFormClass.Name;
            }

            set
            {
                // Null or empty clears the custom form without type validation.
                if (value == null || value.Length == 0)
                {
                    _optionsFormClass = null;
                    return;
                }

                // Goes through OptionsFormClass so a name that resolves to an unsuitable type is
                // rejected in the same way.
                OptionsFormClass = Utils.FindType(value);
            }
        }

        /// <summary>
        /// Type of the class to be used for a document info form.
        /// </summary>
        public Type DocumentInfoFormClass
        {
            get
            {
                return _documentInfoFormClass;
            }
            set
            {
                // Null is allowed; any other type must derive from DocumentInfoForm.
                if (value != null && !typeof(DocumentInfoForm).IsAssignableFrom(value))
                {
                    throw new Exception(string.Format(Strings.InvalidClass, value, typeof(DocumentInfoForm)));
                }

                _documentInfoFormClass = value;
            }
        }

        /// <summary>
        /// Type of the class to be used for a document range form.
        /// </summary>
        public Type RangeFormClass
        {
            get
            {
                return _rangeFormClass;
            }
            set
            {
                // Null is allowed; any other type must derive from OutputRangeForm.
                if (value != null && !typeof(OutputRangeForm).IsAssignableFrom(value))
                {
                    throw new Exception(string.Format(Strings.InvalidClass, value, typeof(OutputRangeForm)));
                }

                _rangeFormClass = value;
            }
        }

		#endregion Public properties
    }
}
