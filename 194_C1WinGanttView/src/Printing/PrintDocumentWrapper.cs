/*
 * Wraps a print-document component from a printing engine that is reached entirely through
 * reflection. The engine's types are copied once from C1PrintingHelper into static fields, and the
 * C1PrintDocument property creates the document lazily. Loading, generating, printing, tags, page
 * settings and body content all call engine members by name. The engine's starting and ended
 * events are forwarded to this wrapper's own events, and its long-operation event drives an
 * optional progress form. Public operations other than Dispose return quietly, or with null or
 * false, when no document can be obtained.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using System.Collections.Specialized;
using C1.Win.GanttView.Printing;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView.Printing
{
    /// <summary>
    /// Holds one engine document per wrapper and exposes it to the property grid as an expandable
    /// object; its static type fields are shared by every instance.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PrintDocumentWrapper : IDisposable
    {
        /// <summary>
        /// Engine types are cached statically by Loaded, so all wrappers in the process share them
        /// once any one has loaded them.
        /// </summary>
        private static Type _tagCollectionType;
        private static Type _documentType;
        private static Type _documentBodyType;
        private static Type _renderObjectCollectionType;
        private static Type _documentFormatEnum;
        private static Type _refreshModeEnum;
        private static Type _c1PageSettingsType;
        private static Type _pageLayoutType;
        private static Type _documentInfoType;
        private static Type _scriptingOptionsType;

        /// <summary>
        /// The engine document itself, typed only as Component because its class is known only at
        /// run time.
        /// </summary>
        private Component _document;
        private PrintInfo _printInfo;
        /// <summary>
        /// Delegates are created once and kept, so Unsubscribe removes the exact instances
        /// Subscribe attached.
        /// </summary>
        private Delegate _docStartingDelegate;
        private Delegate _docEndedDelegate;
        private Delegate _longOperationDelegate;
        /// <summary>
        /// Non-null only while a progress form is showing; DisposeProgressForm resets it so the
        /// next activation builds a new one.
        /// </summary>
        private PrintProgressForm _progressForm;
        /// <summary>
        /// Found lazily from the owner control and cached; it is used to keep the progress form in
        /// front.
        /// </summary>
        private Form _mainForm;

        internal static Type _tagType;
        internal static Type _tagInputParamsType;
        internal static Type _tagStringInputParamsType;
        internal static Type _tagDateTimeInputParamsType;
        internal static Type _tagListInputParamsType;
        internal static Type _tagBoolInputParamsType;
        internal static Type _tagNumericInputParamsType;
        internal static Type _tagListInputParamsItemType;

        /// <summary>
        /// Binds the private forwarding handlers by name, so renaming
        /// c1PrintDocument1_DocumentStarting or c1PrintDocument1_DocumentEnded breaks event
        /// forwarding. With throwOnBindFailure set to false, CreateDelegate yields null instead of
        /// throwing when binding fails.
        /// </summary>
        internal PrintDocumentWrapper(PrintInfo printInfo)
        {
            _printInfo = printInfo;
            MethodInfo mInfo = GetType().GetMethod("c1PrintDocument1_DocumentStarting", BindingFlags.Instance | BindingFlags.NonPublic);
            _docStartingDelegate = Delegate.CreateDelegate(typeof(EventHandler), this, mInfo, false);
            mInfo = GetType().GetMethod("c1PrintDocument1_DocumentEnded", BindingFlags.Instance | BindingFlags.NonPublic);
            _docEndedDelegate = Delegate.CreateDelegate(typeof(EventHandler), this, mInfo, false);
        }
        
        /// <summary>
        /// Copies every engine type from the helper singleton into the static fields. Once the
        /// document type is non-null, later calls return true at once without copying again. If the
        /// helper has no document type, the copy is repeated on each call and the result is false.
        /// </summary>
        internal bool Loaded
        {
            get
            {
                if (_documentType != null)
                    return true;
                _tagType = C1PrintingHelper.Instance._tagType;
                _tagInputParamsType = C1PrintingHelper.Instance._tagInputParamsType;
                _tagStringInputParamsType = C1PrintingHelper.Instance._tagStringInputParamsType;
                _tagDateTimeInputParamsType = C1PrintingHelper.Instance._tagDateTimeInputParamsType;
                _tagListInputParamsType = C1PrintingHelper.Instance._tagListInputParamsType;
                _tagBoolInputParamsType = C1PrintingHelper.Instance._tagBoolInputParamsType;
                _tagNumericInputParamsType = C1PrintingHelper.Instance._tagNumericInputParamsType;
                _tagListInputParamsItemType = C1PrintingHelper.Instance._tagListInputParamsItemType;
                _tagCollectionType = C1PrintingHelper.Instance._tagCollectionType;
                _documentType = C1PrintingHelper.Instance._documentType;
                _documentFormatEnum = C1PrintingHelper.Instance._documentFormatEnum;
                _refreshModeEnum = C1PrintingHelper.Instance._refreshModeEnum;
                _c1PageSettingsType = C1PrintingHelper.Instance._c1PageSettingsType;
                _pageLayoutType = C1PrintingHelper.Instance._pageLayoutType;
                _documentInfoType = C1PrintingHelper.Instance._documentInfoType;
                _scriptingOptionsType = C1PrintingHelper.Instance._scriptingOptionsType;
                _documentBodyType = C1PrintingHelper.Instance._documentBodyType;
                _renderObjectCollectionType = C1PrintingHelper.Instance._renderObjectCollectionType;
                return _documentType != null;
            }
        }

        // fired when printing is starting
        internal event EventHandler DocumentStarting;
        // fired when printing is done
        internal event EventHandler DocumentEnded;
        [DefaultValue(null)]
        [C1Description("Printing.C1PrintDocument", "C1.FenleVel.C1PrintDocument component.")]
        public Component C1PrintDocument
        {
            // In design mode, or with no owner, the getter only returns what was assigned and
            // never creates an engine instance. At run time it first evaluates Loaded, which fills
            // the static types, and then creates and subscribes a document when none exists yet.
            get
            {
                if (_printInfo.Owner != null && !_printInfo.Owner.IsDesignMode)
                {
                    // Loaded is evaluated before the null test, so any read of this property also
                    // fills the static types that other methods use.
                    if (Loaded && _document == null)
                    {
                        // Subscribe reads this property again, but _document is already set by
                        // then, so that read does not create a second instance.
                        _document = (Component)Activator.CreateInstance(_documentType);
                        if (_document != null)
                            Subscribe();
                    }
                    return _document;
                }
                return _document;
            }
            set
            {
                // Assigning the same instance again is ignored, so handlers are never attached
                // twice to one document.
                if (_document != value)
                {
                    // Handlers are detached while _document still refers to the old instance, and
                    // before the field is overwritten.
                    if (_document != null)
                        Unsubscribe();
                    _document = value;
                    if (_document != null)
                        Subscribe();
                }
            }
        }
        /// <summary>
        /// Attaches forwarding handlers to the current document. The guard reads C1PrintDocument,
        /// which also ensures _documentType is loaded before GetEvent is called. Each event is
        /// attached only if the engine type declares it.
        /// </summary>
        private void Subscribe()
        {
            if (C1PrintDocument == null || _printInfo.Owner == null || _printInfo.Owner.IsDesignMode)
                return;
            EventInfo eInfo = _documentType.GetEvent("DocumentStarting");
            if (eInfo != null)
                eInfo.AddEventHandler(_document, _docStartingDelegate);
            eInfo = _documentType.GetEvent("DocumentEnded");
            if (eInfo != null)
                eInfo.AddEventHandler(_document, _docEndedDelegate);
            // The long-operation delegate is built once per wrapper and reused across document
            // changes.
            if (_longOperationDelegate == null)
            {
                MethodInfo mInfo = GetType().GetMethod("c1PrintDocument1_LongOperation", BindingFlags.Instance | BindingFlags.NonPublic);
                _longOperationDelegate = Delegate.CreateDelegate(typeof(LongOperationEventHandler), this, mInfo, false);
            }
            if (_longOperationDelegate != null)
            {
                eInfo = _documentType.GetEvent("LongOperation");
                // The engine's event has its own delegate type: attached through a forwarder of that type.
                if (eInfo != null)
                    LongOperationBridge.AddHandler(eInfo, _document, _longOperationDelegate);
            }
        }

        /// <summary>
        /// Mirrors Subscribe with the same delegate instances. In design mode or without an owner
        /// it does nothing, matching Subscribe's own guard.
        /// </summary>
        private void Unsubscribe()
        {
            if (C1PrintDocument == null || _printInfo.Owner == null || _printInfo.Owner.IsDesignMode)
                return;
            EventInfo eInfo = _documentType.GetEvent("DocumentStarting");
            if (eInfo != null)
                eInfo.RemoveEventHandler(_document, _docStartingDelegate);
            eInfo = _documentType.GetEvent("DocumentEnded");
            if (eInfo != null)
                eInfo.RemoveEventHandler(_document, _docEndedDelegate);
            if (_longOperationDelegate != null)
            {
                eInfo = _documentType.GetEvent("LongOperation");
                if (eInfo != null)
                    LongOperationBridge.RemoveHandler(eInfo, _document, _longOperationDelegate);
            }
        }

        #region EventHandlers
        // pass events to subscribers:
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void c1PrintDocument1_DocumentStarting(object sender, EventArgs e)
        {
            // Re-raises with the engine document as sender, so subscribers see the engine object
            // and not this wrapper.
            if (DocumentStarting != null)
                DocumentStarting(sender, e);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void c1PrintDocument1_DocumentEnded(object sender, EventArgs e)
        {
            if (DocumentEnded != null)
                DocumentEnded(sender, e);
        }        
        #endregion

        /// <summary>
        /// Walks Body, then Children, then Clear by reflection. Unlike the public methods, this
        /// does not go through C1PrintDocument, so the document and the static types must already
        /// exist.
        /// </summary>
        internal void ClearBody()
        {
            object body = _documentType.GetProperty("Body").GetValue(_document, null);
            object childrenCollection = _documentBodyType.GetProperty("Children").GetValue(body, null);
            _renderObjectCollectionType.GetMethod("Clear").Invoke(childrenCollection, null);
        }

        /// <summary>
        /// Appends a render object to the body's children. The Add overload is chosen by the
        /// helper's render-object type, so renderObject must be an instance of that engine type.
        /// </summary>
        internal void AddROToBody(object renderObject)
        {
            object body = _documentType.GetProperty("Body").GetValue(_document, null);
            object childrenCollection = _documentBodyType.GetProperty("Children").GetValue(body, null);
            _renderObjectCollectionType.GetMethod("Add", new Type[] { C1PrintingHelper.Instance._renderObjectType }).Invoke(childrenCollection, new object[] { renderObject });
        }

        /// <summary>
        /// Sets any public document property by name; the name must exist on the engine document
        /// type, or GetProperty returns null and the call fails.
        /// </summary>
        internal void SetValueToProperty(string propertyName, object value)
        {
            _documentType.GetProperty(propertyName).SetValue(_document, value, null);
        }

        #region LongOperationEvent
        // support LongOperationEvent
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void c1PrintDocument1_LongOperation(object sender, LongOperationEventArgs e)
        {
            // Pumps the message loop on each engine progress callback, so the progress form
            // repaints and its cancel button can be clicked.
            Application.DoEvents();
            if (_progressForm == null)
                return;
            // e.Complete is passed straight to the form; any scaling is left to PrintProgressForm.
            _progressForm.Progress = e.Complete;
            // Cancellation is requested only when the engine reports the current operation as
            // cancellable; otherwise a click on cancel is ignored here.
            if (_progressForm.CancelClicked && e.CanCancel)
                e.Cancel = true;
        }
        #endregion
        #region show/hide progress
        /// <summary>
        /// Returns true only when this call created the form. Print calls it first, so the call
        /// inside Generate finds the form already created and gets false. Generate's finally block
        /// then leaves the form open for the printing step.
        /// </summary>
        private bool ActivateProgressForm()
        {
            // When ShowProgressForm is off, no form is created, and the progress and cancel
            // handling in the long-operation handler do nothing.
            if (!_printInfo.ShowProgressForm)
                return false;
            bool showDialog = false;
            if (_progressForm == null)
            {
                _progressForm = new PrintProgressForm(_printInfo);
                showDialog = true;
            }
            _progressForm.Show();
            // Lets the newly shown form paint before the synchronous engine work blocks the UI
            // thread.
            Application.DoEvents();

            if (_mainForm == null)
                _mainForm = _printInfo.Owner.FindForm();
            if (_mainForm != null)
                _mainForm.Activated += new EventHandler(frm_Activated);
            return showDialog;
        }

        /// <summary>
        /// Detaches the activation handler from the main form before disposing the progress form.
        /// </summary>
        private void HideProgressForm()
        {
            if (_mainForm != null)
                _mainForm.Activated -= new EventHandler(frm_Activated);
            DisposeProgressForm();
        }

        /// <summary>
        /// Whenever the main form is activated, the progress form is brought back to the front, so
        /// it does not get lost behind its owner during a long job.
        /// </summary>
        private void frm_Activated(object sender, EventArgs e)
        {
            if (_progressForm != null)
                _progressForm.Activate();
        }

        private void DisposeProgressForm()
        {
            if (_progressForm != null)
            {
                // The form is closed, then disposed, and the field is cleared, so
                // ActivateProgressForm will create a fresh form next time.
                _progressForm.Close();
                _progressForm.Dispose();
                _progressForm = null;
            }
        }

        /// <summary>
        /// Updates the progress caption only if a form is showing. An empty string also hides and
        /// disposes the form.
        /// </summary>
        private void SetProgressText(string text)
        {
            if (_progressForm != null)
            {
                _progressForm.TxtPrinting = text;
                Application.DoEvents();
                if (text == "")
                    HideProgressForm();
            }
        }
        #endregion

        internal object Dictionary
        {
            get
            {
                // Returns the engine document's Dictionary object uncast; callers must know its
                // engine type.
                return _documentType.GetProperty("Dictionary").GetValue(_document, null);
            }
        }

        /// <summary>
        /// Reads DocumentInfo and then the named property on it, returned as that value's ToString
        /// text. The result is null if there is no document or no DocumentInfo.
        /// </summary>
        public object GetDocumentInfoProperty(string propertyName)
        {
            if (C1PrintDocument == null)
                return null;
            PropertyInfo pInfo = _documentType.GetProperty("DocumentInfo");
            if (pInfo != null)
            {
                object documentInfo = pInfo.GetValue(_document, null);
                if (documentInfo != null)
                    return _documentInfoType.GetProperty(propertyName).GetValue(documentInfo, null).ToString();
            }
            return null;
        }
        
        /// <summary>
        /// Adds an assembly name to the document's ScriptingOptions.ExternalAssemblies collection.
        /// Contains prevents duplicates, so calling this repeatedly with one name adds it only
        /// once.
        /// </summary>
        public void AddExternalAssembly(string assemblyName)
        {
            if (C1PrintDocument == null)
                return;
            PropertyInfo pInfo = _documentType.GetProperty("ScriptingOptions");
            if (pInfo != null)
            {
                object scriptingOptions = pInfo.GetValue(_document, null);
                if (scriptingOptions != null)
                {
                    pInfo = _scriptingOptionsType.GetProperty("ExternalAssemblies");
                    if (pInfo != null)
                    {
                        StringCollection assemblies = (StringCollection)pInfo.GetValue(scriptingOptions, null);
                        if (assemblies != null && !assemblies.Contains(assemblyName))
                            assemblies.Add(assemblyName);
                    }
                }
            }
        }

        /// <summary>
        /// Every loaded assembly whose full name mentions RenvaLin or C1Schedule is added by its
        /// manifest module file name, so report scripts can reference schedule types.
        /// </summary>
        private void AddGanttViewReference()
        {
            // Only assemblies already loaded into the current AppDomain at this moment are
            // scanned.
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach(Assembly asm in asms)
            {
                if (asm.FullName.Contains("RenvaLin") || asm.FullName.Contains("C1Schedule"))
                    AddExternalAssembly(asm.ManifestModule.Name);
            }

        }

        /// <summary>
        /// Loads a document from a stream and then registers the loaded assemblies that match
        /// AddGanttViewReference's name test as scripting references, so report scripts can resolve
        /// them.
        /// </summary>
        public void Load(Stream stream)
        {
            if (C1PrintDocument == null)
                return;
            MethodInfo mInfo = _documentType.GetMethod("Load", new Type[] { typeof(Stream) });
            if (mInfo == null)
                return;
            mInfo.Invoke(_document, new object[] { stream });
            AddGanttViewReference();
        }

        /// <summary>
        /// The documentFormat argument must be a value of the engine's document format enum; if the
        /// engine does not expose that enum, nothing is loaded.
        /// </summary>
        public void Load(Stream stream, object documentFormat)
        {
            if (C1PrintDocument == null || _documentFormatEnum == null)
                return;
            MethodInfo mInfo = _documentType.GetMethod("Load", new Type[] { typeof(Stream), _documentFormatEnum });
            if (mInfo == null)
                return;
            try
            {
                // Reflection wraps exceptions thrown by the engine in TargetInvocationException,
                // so the catch rethrows the inner exception and callers see the engine's own
                // error.
                mInfo.Invoke(_document, new object[] { stream, documentFormat });
                AddGanttViewReference();
            }
            catch (Exception ex) { throw ex.InnerException; }
        }

        public void Load(string fileName)
        {
            if (C1PrintDocument == null)
                return;
            MethodInfo mInfo = _documentType.GetMethod("Load", new Type[] { typeof(string) });
            if (mInfo == null)
                return;
            try
            {
                mInfo.Invoke(_document, new object[] { fileName });
                AddGanttViewReference();
            }
            catch (Exception ex) { throw ex.InnerException; }
        }

        public void Load(string fileName, object documentFormat)
        {
            if (C1PrintDocument == null || _documentFormatEnum == null)
                return;
            MethodInfo mInfo = _documentType.GetMethod("Load", new Type[] { typeof(string), _documentFormatEnum });
            if (mInfo == null)
                return;
            try
            {
                mInfo.Invoke(_document, new object[] { fileName, documentFormat });
                AddGanttViewReference();
            }
            catch (Exception ex) { throw ex.InnerException; }
        }

        /// <summary>
        /// Runs the common printing sequence: show progress, generate pages, switch the caption to
        /// the printing text, invoke the engine's Print, then hide the form.
        /// </summary>
        public void Print()
        {
            if (C1PrintDocument == null)
                return;
            // The PrinterSettings type is resolved from an assembly-qualified name to select the
            // engine's single-argument Print overload.
            MethodInfo mInfo = _documentType.GetMethod("Print", new Type[] { Type.GetType("System.Drawing.Printing.PrinterSettings, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a") });
            if (mInfo == null)
                return;
            ActivateProgressForm();
            Generate();
            SetProgressText(Strings.Print.Printing);
            // new object[1] passes one argument whose value is null for the printer-settings
            // parameter.
            mInfo.Invoke(_document, new object[1]);
            HideProgressForm();
        }

        public void Print(PrinterSettings printerSettings)
        {
            if (C1PrintDocument == null)
                return;
            MethodInfo mInfo = _documentType.GetMethod("Print", new Type[] { typeof(PrinterSettings) });
            if (mInfo == null)
                return;
            // A null argument is replaced by a new PrinterSettings before it is passed to the
            // engine.
            if (printerSettings == null)
                printerSettings = new PrinterSettings();
            ActivateProgressForm();
            Generate();
            SetProgressText(Strings.Print.Printing);
            mInfo.Invoke(_document, new object[] { printerSettings });
            HideProgressForm();
        }

        /// <summary>
        /// Both arguments go to the engine unchanged, including a null printerSettings.
        /// showProgress affects only the engine; the wrapper's form depends on ShowProgressForm.
        /// </summary>
        public void Print(PrinterSettings printerSettings, bool showProgress)
        {
            if (C1PrintDocument == null)
                return;
            MethodInfo mInfo = _documentType.GetMethod("Print", new Type[] { typeof(PrinterSettings), typeof(bool) });
            if (mInfo == null)
                return;
            ActivateProgressForm();
            Generate();
            SetProgressText(Strings.Print.Printing);
            mInfo.Invoke(_document, new object[] { printerSettings, showProgress });
            HideProgressForm();
        }

        /// <summary>
        /// The same sequence as the other Print overloads, with default page settings passed to the
        /// engine's three-argument Print.
        /// </summary>
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings, bool showProgress)
        {
            if (C1PrintDocument == null)
                return;
            MethodInfo mInfo = _documentType.GetMethod("Print", new Type[] { typeof(PrinterSettings), typeof(PageSettings), typeof(bool) });
            if (mInfo == null)
                return;
            ActivateProgressForm();

            Generate();
            SetProgressText(Strings.Print.Printing);
            mInfo.Invoke(_document, new object[] { printerSettings, defaultPageSettings, showProgress });

            HideProgressForm();
        }

        /// <summary>
        /// Invokes the engine's Generate with the integer 1 for its refresh-mode parameter and
        /// returns the engine's boolean result. The progress form is hidden afterwards only if this
        /// call created it, so a form opened by Print survives into printing.
        /// </summary>
        public bool Generate()
        {
            if (C1PrintDocument == null)
                return false;
            MethodInfo mInfo = _documentType.GetMethod("Generate", new Type[] { _refreshModeEnum });
            if (mInfo == null)
                return false;
            bool progressActivated = false;
            try
            {
                progressActivated = ActivateProgressForm();
                // The return inside try still runs the finally block, so a form created here is
                // hidden on both success and exception.
                return (bool)mInfo.Invoke(_document, new object[] { 1 });
            }
            finally { if (progressActivated) HideProgressForm(); }
        }

        /// <summary>
        /// Merges the engine document's tags into the caller's dictionary by name. A new name is
        /// added. For an existing name of the same type, only the native reference is refreshed,
        /// keeping the caller's TagInfo object. For example, if "Title" is held as a string and the
        /// document also has a string "Title", the entry is refreshed; if the document's "Title" is
        /// a date, the entry is replaced.
        /// </summary>
        internal void ReadTags(ref Dictionary<string, TagInfo> tags)
        {
            if (C1PrintDocument == null)
                return;
            PropertyInfo pInfo = _documentType.GetProperty("Tags");
            if (pInfo != null)
            {
                object tagCollection = pInfo.GetValue(_document, null);
                if (tagCollection != null)
                {
                    int count = (int)_tagCollectionType.GetProperty("Count").GetValue(tagCollection, null);
                    for (int i = 0; i < count; i++)
                    {
                        // Tags are read by integer index through the collection's Item indexer,
                        // from 0 to Count minus one.
                        object internalTag = _tagCollectionType.GetProperty("Item", new Type[] { typeof(int) }).GetValue(tagCollection, new object[] { i });
                        TagInfo tI = new TagInfo(internalTag);
                        if (!tags.ContainsKey(tI.Name))
                            tags.Add(tI.Name, tI);
                        else
                        {
                            if (tags[tI.Name].Type == tI.Type)
                                tags[tI.Name].RefreshNativeTagReference(tI);
                            else
                                tags[tI.Name] = tI;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a tag through the string-keyed indexer. If none is found, it adds a new tag;
        /// otherwise it overwrites only the tag's Value.
        /// </summary>
        public void SetDocumentTag(string name, object value)
        {
            if (C1PrintDocument == null)
                return;
            object tagCollection = _documentType.GetProperty("Tags").GetValue(_document, null);
            object tag = _tagCollectionType.GetProperty("Item", _tagType, new Type[] { typeof(string) }).GetValue(tagCollection, new object[] { name });
            if (tag == null)
            {
                AddDocumentTag(name, value);
                return;
            }
            _tagType.GetProperty("Value").SetValue(tag, value, null);
        }

        public void AddDocumentTag(string name, object value)
        {
            if (C1PrintDocument == null)
                return;
            // The tag's type is taken from value.GetType(), so value must not be null, and a tag
            // of type int cannot later be matched to a string value.
            object tag = Activator.CreateInstance(_tagType, new object[] { name, value, value.GetType() });
            MethodInfo mInfo = _tagCollectionType.GetMethod("Add", new Type[] { _tagType });
            if (mInfo == null)
                return;
            mInfo.Invoke(_documentType.GetProperty("Tags").GetValue(_document, null), new object[] { tag });
        }

        public void RemoveDocumentTag(string name)
        {
            if (C1PrintDocument == null)
                return;
            // Removal takes two steps: resolve the name to an index with IndexByName, then pass
            // that index to RemoveAt.
            MethodInfo mInfo = _tagCollectionType.GetMethod("IndexByName", new Type[] { typeof(string) });
            if (mInfo == null)
                return;
            object index = mInfo.Invoke(_documentType.GetProperty("Tags").GetValue(_document, null), new object[] { name });
            mInfo = _tagCollectionType.GetMethod("RemoveAt", new Type[] { typeof(int) });
            if (mInfo == null)
                return;
            mInfo.Invoke(_documentType.GetProperty("Tags").GetValue(_document, null), new object[] { index });
        }

        public void Clear()
        {
            if (C1PrintDocument == null)
                return;
            // Calls the engine's parameterless Clear on the document; the wrapper's handlers and
            // cached state are left as they are.
            MethodInfo mInfo = _documentType.GetMethod("Clear");
            if (mInfo == null)
                return;
            mInfo.Invoke(_document, null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes only the engine document; the static type cache stays shared, and no finalizer
        /// path does anything.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_document != null)
                {
                    _document.Dispose();
                    _document = null;
                }
            }
        }

        /// <summary>
        /// Wraps the System.Drawing PageSettings in the engine's page-settings type through its
        /// constructor, then assigns it to PageLayout.PageSettings. A null argument leaves the
        /// layout unchanged.
        /// </summary>
        internal void SetPageSettings(PageSettings pageSettings)
        {
            if (C1PrintDocument == null)
                return;
            if (pageSettings == null)
                return;
            object pageLayout = _documentType.GetProperty("PageLayout").GetValue(_document, null);
            _pageLayoutType.GetProperty("PageSettings").SetValue(pageLayout, Activator.CreateInstance(_c1PageSettingsType, new object[] { pageSettings }), null);
        }

        /// <summary>
        /// Converts the layout's engine page settings back with ToPageSettings, passing the
        /// document. The result is null if there is no document, if that method is absent, or if
        /// the result is not a PageSettings.
        /// </summary>
        internal PageSettings GetPageSettings()
        {
            if (C1PrintDocument == null)
                return null;
            object pageLayout = _documentType.GetProperty("PageLayout").GetValue(_document, null);
            object c1PageSettings = _pageLayoutType.GetProperty("PageSettings").GetValue(pageLayout, null);
            MethodInfo mInfo = _c1PageSettingsType.GetMethod("ToPageSettings", new Type[] { _documentType });
            if (mInfo == null)
                return null;
            return mInfo.Invoke(c1PageSettings, new object[] { _document }) as PageSettings;
        }
    }
}
