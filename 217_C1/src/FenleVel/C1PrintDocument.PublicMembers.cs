/*
 * Manages a print document's creation and measurement devices, its default property values, and
 * whole-document clear, save and load. The creation settings, DPI and graphics, live in one
 * per-document graphics holder that the getters fill on first use. The measurement device, its
 * printer name and its graphics holder are static, so every document shares them, and each access
 * to them locks on the type. InitDocument builds every sub-object and then applies the defaults,
 * and Clear applies the same defaults again. Save and Load set the busy state around a serializer
 * created for the chosen format.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Xml;
using System.Xml.Serialization;
using System.Resources;
using System.Reflection;
using System.Runtime.CompilerServices;

using C1.Util.Licensing;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Export;
using C1.FenleVel.Scripting;
using C1.FenleVel.Design;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;
using C1.Win;
using C1.FenleVel.Localization;

namespace C1.FenleVel
{
    using WinDtImage = System.Drawing.Image;

    public partial class C1PrintDocument : Component,
        IStyleOwner, ICollectionOwner, IDocumentLocation, IC1FormatVersionProvider,
        IC1NativeSerializable, IC1SerializableObject, IScriptContext, IC1Document, ISupportInitialize
    {
        [XmlIgnore()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float CreationDpi
        {
            get
            {
                // The holder is created lazily, so reading the DPI can be the first thing that
                // makes the creation device exist.
                InitCreationGraphics();
                return _creationGraphicsHolder.DpiX;
            }
            set
            {
                // Zero and negative values are rejected before any device state is touched.
                if (value <= 0)
                    throw new Exception(string.Format(Strings.C1PrintDocument.Errors.InvalidDpi, value));

                // The comparison truncates both sides to int, so setting 96.4 while the holder
                // reports 96 changes nothing and returns early.
                if (_creationGraphicsHolder != null && (int)_creationGraphicsHolder.DpiX == (int)value)
                    return;

                CheckCreationPropertyChange();
                // This runs before the comparisons below because they read MeasurementDpi and the
                // screen DPI, which need the static device to exist.
                EnsureMeasurementDeviceCreated();

                GraphicsHolder graphicsHolder = null;
                // With a screen DPI of 96, a requested value of 96.7 truncates to 96 and takes
                // this branch. The screen wins even when the measurement device would also match.
                if ((int)value == (int)GraphicsUtils.ScreenDpiX)
                {
                    graphicsHolder = GraphicsHolder.FromScreen();

                    _creationDevice = MeasurementDeviceEnum.Screen;

                    _actualCreationDevice = MeasurementDeviceEnum.Screen;
                    _actualCreationPrinterName = null;
                }
                else if ((int)value == (int)MeasurementDpi)
                {
                    // When the value matches the shared measurement DPI, the document takes on the
                    // static device choice and printer name rather than searching for one.
                    _creationDevice = s_MeasurementDevice;
                    _creationPrinterName = s_MeasurementPrinterName;

                    _actualCreationDevice = _creationDevice;
                    switch (_actualCreationDevice)
                    {
                        case MeasurementDeviceEnum.Screen:
                            graphicsHolder = GraphicsHolder.FromScreen();
                            _actualCreationPrinterName = null;
                            break;
                        case MeasurementDeviceEnum.Printer:
                            // If no information context can be created for the named printer,
                            // graphicsHolder stays null and the search by DPI below takes over.
                            IntPtr hDC = PrinterUtil.CreatePrinterIC(_creationPrinterName);
                            if (hDC != IntPtr.Zero)
                            {
                                graphicsHolder = GraphicsHolder.FromDC(hDC);
                                _actualCreationPrinterName = _creationPrinterName;
                            }
                            break;
                    }
                }
                // This fallback runs when neither the screen nor the measurement device matched,
                // or when the printer context failed. It searches for any printer whose DPI
                // matches the value and records that printer as both the requested and the actual
                // device.
                if (graphicsHolder == null)
                {
                    string printerName;
                    IntPtr printerDC;
                    PrinterUtil.FindPrinterDc(value, out printerDC, out printerName);
                    if (printerDC != IntPtr.Zero)
                    {
                        graphicsHolder = GraphicsHolder.FromDC(printerDC);
                        _creationDevice = MeasurementDeviceEnum.Printer;
                        _creationPrinterName = printerName;

                        _actualCreationDevice = MeasurementDeviceEnum.Printer;
                        _actualCreationPrinterName = printerName;
                    }
                    else
                    {
                        // Throwing here, before the old holder is disposed, leaves the previous
                        // creation graphics untouched and usable when no device matches.
                        throw new Exception(string.Format(Strings.C1PrintDocument.Errors.CreationGraphicsNotFound, value));
                    }
                }

                // The old holder is released only after a replacement exists, so the field never
                // refers to a disposed holder.
                if (_creationGraphicsHolder != null)
                    _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = graphicsHolder;
            }
        }

        [XmlIgnore()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Graphics CreationGraphics
        {
            get
            {
                InitCreationGraphics();
                return _creationGraphicsHolder.Graphics;
            }
            set
            {
                // A null Graphics is rejected outright. The getters depend on the holder always
                // wrapping a real Graphics.
                if (value == null)
                    throw new ArgumentException();

                if (_creationGraphicsHolder != null)
                    _creationGraphicsHolder.Dispose();
                // The supplied Graphics is wrapped, and the actual device is recorded as Screen
                // whatever the Graphics really targets. _creationDevice and _creationPrinterName
                // are left as they were.
                _creationGraphicsHolder = GraphicsHolder.FromGraphics(value);

                _actualCreationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationPrinterName = null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MeasurementDeviceEnum ActualCreationDevice
        {
            get
            {
                // Calling InitCreationGraphics first makes sure the device reported matches a
                // holder that exists, even if the creation graphics were never read before.
                InitCreationGraphics();
                return _actualCreationDevice;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActualCreationPrinterName
        {
            get
            {
                // Returns null when the creation device is the screen, as the setters above clear
                // the name in those cases.
                InitCreationGraphics();
                return _actualCreationPrinterName;
            }
        }

        public static void SelectBestMeasurementDevice()
        {
            // This lock on the type is shared by every static measurement member, so re-selecting
            // the device cannot interleave with reads of the DPI or graphics.
            lock (typeof(C1PrintDocument))
            {
                // After Dispose the field still refers to the old holder, so the flag passed below
                // is true only when no holder existed before this call.
                if (s_MeasurementGraphicsHolder != null)
                    s_MeasurementGraphicsHolder.Dispose();
                SelectBestMeasurementDevice(s_MeasurementGraphicsHolder == null, out s_MeasurementDevice, out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
            }
        }

        public static bool UsePrinterForDefaultPageSettings
        {
            // Unlike the other static settings, this flag is read and written without the type
            // lock.
            get { return s_UsePrinterForDefaultPageSettings; }
            set { s_UsePrinterForDefaultPageSettings = value; }
        }

        public static float MeasurementDpi
        {
            get
            {
                lock (typeof(C1PrintDocument))
                {
                    // Creates the shared device on first use. After that, every document reads the
                    // same DPI value.
                    EnsureMeasurementDeviceCreated();
                    return s_MeasurementGraphicsHolder.DpiX;
                }
            }
        }

        public static Graphics MeasurementGraphics
        {
            get
            {
                lock (typeof(C1PrintDocument))
                {
                    EnsureMeasurementDeviceCreated();
                    // The returned Graphics belongs to the shared holder.
                    // SelectBestMeasurementDevice or a device change may dispose that holder
                    // later.
                    return s_MeasurementGraphicsHolder.Graphics;
                }
            }
        }

        public static string MeasurementPrinterName
        {
            get
            {
                lock (typeof(C1PrintDocument))
                {
                    EnsureMeasurementDeviceCreated();
                    // A null name is reported as an empty string, so callers never see null even
                    // when the device is the screen.
                    return (s_MeasurementPrinterName == null) ? string.Empty : s_MeasurementPrinterName;
                }
            }
            set
            {
                lock (typeof(C1PrintDocument))
                {
                    // The comparison is by string value, so assigning the current name again does
                    // no device work.
                    if (value == s_MeasurementPrinterName)
                        return;

                    s_MeasurementPrinterName = value;
                    // The shared graphics are rebuilt only while the device is a printer.
                    // Otherwise the name is just stored and takes effect when Printer is selected
                    // later.
                    if (s_MeasurementDevice == MeasurementDeviceEnum.Printer)
                        InitMeasurementDevice();
                }
            }
        }

        public static MeasurementDeviceEnum MeasurementDevice
        {
            get
            {
                lock (typeof(C1PrintDocument))
                {
                    EnsureMeasurementDeviceCreated();
                    return s_MeasurementDevice;
                }
            }
            set
            {
                lock (typeof(C1PrintDocument))
                {
                    if (value == s_MeasurementDevice)
                        return;

                    s_MeasurementDevice = value;
                    // Any real change rebuilds the shared measurement graphics at once, inside the
                    // same lock.
                    InitMeasurementDevice();
                }
            }
        }

        private void SetResolvedUnit(UnitTypeEnum value)
        {
            // Resolved sizes are compared with a tolerance that depends on the unit, and the
            // tolerance is stored in _fc. _fc must therefore exist before this runs.
            _resolvedUnit = value;     
            // Pixel is the only unit whose tolerance depends on the device. It scales the table
            // entry at index 8 by CreationDpi, which may create the creation graphics. Every other
            // unit indexes the table by its own enum value.
            if (_resolvedUnit == UnitTypeEnum.Pixel)
                _fc.ComparePrecision = (Utils.s_comparePrecisions[8] * CreationDpi);
            else
                _fc.ComparePrecision = Utils.s_comparePrecisions[(int)_resolvedUnit];          
        }

        /// <summary>
        /// Shared by InitDocument and Clear. It resets scalar settings only and raises no change
        /// events, so ResolvedUnitChanged and DefaultUnitChanged do not fire here.
        /// </summary>
        private void SetPropertiesToDefault()
        {
            _origin = DocumentOriginEnum.C1PrintDocument;
            _stacking = StackingRulesEnum.BlockTopToBottom;
            _defaultUnit = UnitTypeEnum.Inch;
            // This goes through SetResolvedUnit, not a plain field write, so the comparison
            // tolerance in _fc is refreshed to match.
            SetResolvedUnit(UnitTypeEnum.Document);
            _flags = 4;

            // These defaults satisfy the non-empty rule that the public tag string setters
            // enforce.
            _tagOpenParen = "[";
            _tagCloseParent = "]";
            _tagEscapeString = "\\";

            _emfType = EmfType.EmfPlusOnly;

            _formsKeyActionTab = FormsKeyActionTabEnum.MoveAccrossDocOut;
            _formsKeyActionEnter = FormsKeyActionEnterEnum.None;
            _formsStyle = FormsStyleEnum.Acrobat;

            _creationMode = DocumentCreationMode.Unknown;

            _deserializedCreationDpi = 0;

            // _scriptingOptions must already exist. InitDocument creates it before calling this
            // method.
            _scriptingOptions.Reset();

            _maxPages = -1;
        }

        #region Overrides

        private static void ThrowDeserializeError(SerializerBase s, Exception e, C1DocumentFormatEnum format)
        {
            // A missing format version means the header could not be read. In that case XML, zip
            // and zip-structure errors are reported as an invalid file of the requested format,
            // and other errors get a generic message.
            if (s.FormatVersion == null)
            {
                if (e is XmlException || e is C1Zip.ZipFileException || e is ZipStructureException)
                {
                    switch (format)
                    {
                        case C1DocumentFormatEnum.C1d:
                            throw new Exception(Strings.C1PrintDocument.Errors.InvalidC1DFormat, e);
                        case C1DocumentFormatEnum.C1dx:
                            throw new Exception(Strings.C1PrintDocument.Errors.InvalidC1DXFormat, e);
                        case C1DocumentFormatEnum.C1db:
                            throw new Exception(Strings.C1PrintDocument.Errors.InvalidC1DBFormat, e);
                    }
                }
                // This line is reached when the error is of another type, or when the format has
                // no case in the switch above.
                throw new Exception(string.Format(Strings.C1PrintDocument.Errors.DeserializeError1, e.Message), e);
            }
            else
            {
                // When a version was read, the message includes both the file's format version and
                // its assembly version. Every path through this method throws.
                throw new Exception(string.Format(Strings.C1PrintDocument.Errors.DeserializeError2, e.Message, s.FormatVersion.FormatVersion.ToString(), s.FormatVersion.AssemblyVersion.ToString()), e);
            }
        }
        #endregion

        #region Session & Format Helpers
        #region BitFlags

        private bool GetFlag(int flagMask)
        {
            // _flags packs several boolean settings into one int, and each caller passes the mask
            // of its own bit.
            return Utils.GetFlag(_flags, flagMask);
        }

        private void SetFlag(int flagMask, bool value)
        {
            Utils.SetFlag(ref _flags, flagMask, value);
        }

        #endregion

        private void SerializeLongOperation(object sender, LongOperationEventArgs e)
        {
            // Forwards serializer progress to the document's LongOperation event. The cancel
            // result that OnLongOperation returns is discarded here.
            OnLongOperation(e.Complete, e.CanCancel);
        }

        protected virtual void OnDefaultUnitChanged()
        {
            if (_defaultUnitChanged != null)
                _defaultUnitChanged(this, EventArgs.Empty);
        }

        protected virtual void OnResolvedUnitChanged()
        {
            if (_resolvedUnitChanged != null)
                _resolvedUnitChanged(this, EventArgs.Empty);
        }

        protected virtual void OnBusyStateChanged()
        {
            if (_busyStateChanged != null)
                _busyStateChanged(this, EventArgs.Empty);
        }

        protected internal virtual bool OnLongOperation(double complete, bool canCancel)
        {
            // With DoEvents on, pending window messages are pumped on each progress report, so the
            // UI stays responsive during long work.
            if (DoEvents)
                System.Windows.Forms.Application.DoEvents();

            if (_longOperation != null)
            {
                try
                {
                    LongOperationEventArgs eventArgs = new LongOperationEventArgs(complete, canCancel);
                    _longOperation(this, eventArgs);
                    // Returns false only when a handler set Cancel. A handler that throws is
                    // treated as asking to continue, and so is the case with no handler at all.
                    return !eventArgs.Cancel;
                }
                catch
                {
                    return true;
                }
            }
            return true;
        }

        protected virtual void InitDocument()
        {
            // _fc is created first because SetPropertiesToDefault, called last, stores the compare
            // tolerance in it.
            _fc = new Utils.FC();
            _warnings = new WarningCollection();
            _progressObjs = new ProgressObjectInfoCollection();
            _header = new DocumentHeader(this);
            _footer = new DocumentFooter(this);
            _overlay = new DocumentOverlay(this);   
            _waterMark = new DocumentWatermark(this);
            _pages = new C1PageCollection(this);
            _currentPageLayout = new PageLayout();  
            // Each of the four page layouts gets this document as its owner, so each can resolve
            // document-level settings.
            _currentPageLayout.SetDocument(this);
            _savedCurrentPageLayout = new PageLayout();
            _savedCurrentPageLayout.SetDocument(this);
            _renderObjectPageLayout = new PageLayout();
            _renderObjectPageLayout.SetDocument(this);
            _userPageLayout = new PageLayout();
            _userPageLayout.SetDocument(this);
            _renderObjectPageLayoutsStack = new Hashtable();
            // _scriptingOptions has to exist before SetPropertiesToDefault runs, because that
            // method calls its Reset.
            _scriptingOptions = new ScriptingOptions(this);
            _compatibilityOptions = new CompatibilityOptions();
            _fontProcessingOptions = new FontProcessingOptions();
            _usageInfo = new UsageInfo();
            _systemTags = new SystemTagCollection(this);
            _documentFonts = new DocumentFontCollection(this);
            _embeddedFonts = new EmbeddedFontCollection();
            _style = FenleVel.Style.CreateInlineStyle(this);
            _pageLayouts = new DocumentPageLayouts(this);
            _body = new DocumentBody(this);
            _documentInfo = new DocumentInfo();
            _tags = new TagCollection(this);
            _outlines = new OutlineNodeCollection((ICollectionOwner)this);
            _dictionary = new Dictionary((ICollectionOwner)this);
            _dataSchema = new C1DataSchema(this);

            CreateScriptEngine();

            // Defaults are applied last, once every object they touch has been built.
            SetPropertiesToDefault();
        }
        #endregion

        #region Implementation
        #region Session & Format Helpers

        internal void SetBusyState(BusyStateEnum value)
        {
            // BusyStateChanged fires only on a real transition, so repeated calls with the same
            // state stay silent.
            if (_busyState == value)
                return;
            _busyState = value;
            OnBusyStateChanged();
        }       

        internal SerializerBase CreateSerializer(C1DocumentFormatEnum documentFormat, LongOperationEventHandler loeh, params object[] magicInfo)
        {
            SerializerBase s = CreateSerializerStatic(documentFormat, magicInfo);

            if (loeh != null)
            {
                // The progress maximum is an estimate of how many objects the serializer will
                // visit. It counts the render objects in page layouts, one plus the owned objects
                // for each top-level body child, one per page, and the fragments on each page.
                int progressMax = _pageLayouts.GetRenderObjectCount();
                if (_body.HasChildren)
                {
                    foreach (RenderObject ro in _body.Children)
                        progressMax += 1 + ro.GetOwnedObjectCount();
                }

                progressMax += _pages.Count;
                foreach (C1Page page in _pages)
                {
                    if (page.HasFragments)
                        CalcFragments(page.Fragments, ref progressMax);
                }

                s.ProgressMax = progressMax;
                s.ProgressTypes = s_SerializeProgressTypes;
                // Progress counting and the handler are set up only when a handler is supplied, so
                // saves with no listener skip the object walk.
                s.LongOperation += loeh;
            }
            return s;
        }

        internal SerializerBase CreateSerializer(C1DocumentFormatEnum documentFormat)
        {
            // A handler is attached only when someone has subscribed to LongOperation.
            return CreateSerializer(documentFormat, _longOperation == null ? null : new LongOperationEventHandler(SerializeLongOperation));
        }

        internal Font[] GetFonts()
        {
            return GetUniqueFonts().GetFonts();
        }

        internal UniqueFonts GetUniqueFonts()
        {
            UniqueFonts uniqueFonts = new UniqueFonts();
            // The style's default font is added first, so the set is not empty even when the
            // document has no content.
            uniqueFonts.AddFont(this.Style.GetDefaultPropValue(Style.c_pidFont) as Font);
            if (_style != null)
                uniqueFonts.AddStyle(_style);
            // Each of the four page layout slots is added only when it is set.
            if (_pageLayouts.Default != null)
                uniqueFonts.AddPageLayout(_pageLayouts.Default);
            if (_pageLayouts.FirstPage != null)
                uniqueFonts.AddPageLayout(_pageLayouts.FirstPage);
            if (_pageLayouts.OddPages != null)
                uniqueFonts.AddPageLayout(_pageLayouts.OddPages);
            if (_pageLayouts.EvenPages != null)
                uniqueFonts.AddPageLayout(_pageLayouts.EvenPages);
            if (_body.HasChildren)
                uniqueFonts.AddRenderObjectCollection(_body.Children);
            return uniqueFonts;
        }

        internal C1Zip.CompressionLevelEnum ImageCompressionLevel
        {
            // Always returns this fixed cast value.
            get { return (C1Zip.CompressionLevelEnum)(-1); }
        }

        internal DocumentOriginEnum Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        #endregion

        internal static SerializerBase CreateSerializerStatic(C1DocumentFormatEnum documentFormat, params object[] magicInfo)
        {
            SerializerBase s = null;
            switch (documentFormat)
            {
                // C1d and C1dx share the XML-based Serializer. The serializer itself picks the
                // container from the format passed to Serialize or Deserialize.
                case C1DocumentFormatEnum.C1d:
                case C1DocumentFormatEnum.C1dx:
                    s = new Serializer();
                    break;
                case C1DocumentFormatEnum.C1db:
                    s = new NativeSerializer();
                    break;
            }
            if (magicInfo.Length != 0)
            {
                // magicInfo is read as pairs: a Type at even positions and its string at the odd
                // position after it. A pair whose string is null or empty is skipped, so FromFile
                // with a null info registers nothing.
                for (int i = 0; i < magicInfo.Length; i += 2)
                {
                    if (!string.IsNullOrEmpty((string)magicInfo[i + 1]))
                        s.RegisterMagicInfo((Type)magicInfo[i], (string)magicInfo[i + 1]);
                }
            }
            // Every serializer gets the full alias table, whichever format it handles.
            for (int i = 0; i < s_Aliases.Length; i++)
                s.RegisterTypeAlias(s_Aliases[i].Type, s_Aliases[i].Name, s_Aliases[i].Id);
            return s;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Clears the document - removes all render objects from the document body, 
        /// all tags, page layouts and events scripts, and sets the properties to their default values.
        /// </summary>
        public void Clear()
        {
            // Clearing is refused while the document is generating.
            CheckNotGenerating();

            SetPropertiesToDefault();

            // DocumentInfo is replaced with a new instance rather than emptied. References to it
            // obtained earlier no longer belong to the document.
            _documentInfo = new DocumentInfo();
            _style.Clear();
            _body.Clear();
            _outlines.Clear();
            _dictionary.Clear();
            _tags.Clear();
            _pageLayouts.Clear();
            _scriptingOptions.Reset();
            _compatibilityOptions.Reset();
            _fontProcessingOptions.Reset();
            _pages.Clear();
            _additionalObjects = null;
            _documentStartingScript = null;
            _documentEndedScript = null;
            _pageConfigureScript = null;
            _errorScript = null;
            _dataSchema.Clear();
            _usageInfo.Clear();
            _documentFonts.Clear();
            // Embedded fonts that carry their own font data survive a clear, and only entries
            // without data are removed.
            _embeddedFonts.RemoveFontsWithoutFontData();
        }

        /// <summary>
        /// Saves the current document to the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file to which the document will be saved.</param>
        public void Save(string fileName)
        {
            // The format comes from the file name through SerializerBase.GetFormat.
            Save(fileName, SerializerBase.GetFormat(fileName));
        }

        /// <summary>
        /// Saves the current document to the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file to which the document will be saved.</param>
        /// <param name="documentFormat">Format of the document to save.</param>
        public void Save(string fileName, C1DocumentFormatEnum documentFormat)
        {
            SetBusyState(BusyStateEnum.Saving);
            try
            {
                // System information is gathered fresh for each save. It exists only while the
                // serializer runs and is dropped in the finally block.
                _systemInfo = new SystemInfo();
                _systemInfo.Initialize();

                SerializerBase s = CreateSerializer(documentFormat);
                s.Serialize(fileName, this, documentFormat);

                // LastFileName is updated only after Serialize returns without an exception.
                _usageInfo.LastFileName = fileName;
            }
            finally
            {
                _systemInfo = null;
                // The finally block makes sure the busy state returns to Ready even when
                // serialization throws.
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>
        /// Saves the current document into the specified stream.
        /// </summary>
        /// <param name="stream">A System.IO.Stream into which the document will be saved.</param>
        public void Save(Stream stream)
        {
            // Streams carry no name to infer a format from, so C1d is used.
            Save(stream, C1DocumentFormatEnum.C1d);
        }

        /// <summary>
        /// Saves the current document into the specified stream.
        /// </summary>
        /// <param name="stream">A System.IO.Stream into which the document will be saved.</param>
        /// <param name="documentFormat">Format of the document to save.</param>
        public void Save(Stream stream, C1DocumentFormatEnum documentFormat)
        {
            SetBusyState(BusyStateEnum.Saving);
            try
            {
                _systemInfo = new SystemInfo();
                _systemInfo.Initialize();

                SerializerBase s = CreateSerializer(documentFormat);
                // Unlike the file overload, a stream save leaves LastFileName unchanged.
                s.Serialize(stream, this, documentFormat);
            }
            finally
            {
                _systemInfo = null;
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        public void Load(Stream stream)
        {
            Load(stream, C1DocumentFormatEnum.C1d);
        }

        public void Load(Stream stream, C1DocumentFormatEnum documentFormat)
        {
            SetBusyState(BusyStateEnum.Loading);
            try
            {
                // The document is emptied before reading, so the loaded content does not mix with
                // the old content.
                Clear();
                // The static serializer is used here, so no progress handler is attached while
                // loading.
                SerializerBase s = CreateSerializerStatic(documentFormat);
                try
                {
                    s.Deserialize(stream, this, documentFormat);
                }
                catch (Exception e)
                {
                    // A failed load is cleared a second time, so no partly loaded content stays
                    // behind before the descriptive exception is thrown.
                    Clear();
                    ThrowDeserializeError(s, e, documentFormat);
                }
            }
            finally
            {
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        public void Load(string fileName)
        {
            Load(fileName, SerializerBase.GetFormat(fileName));
        }

        public void Load(string fileName, C1DocumentFormatEnum documentFormat)
        {
            SetBusyState(BusyStateEnum.Loading);
            try
            {
                Clear();
                SerializerBase s = CreateSerializerStatic(documentFormat);
                try
                {
                    s.Deserialize(fileName, this, documentFormat);
                    // LastFileName is recorded only after the file deserialized without error.
                    _usageInfo.LastFileName = fileName;
                }
                catch (Exception e)
                {
                    Clear();
                    ThrowDeserializeError(s, e, documentFormat);
                }
            }
            finally
            {
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>
        /// Creates a C1PrintDocument instance from the specified file.
        /// </summary>
        /// <param name="fileName">The file containing the document.</param>
        /// <returns>A C1PrintDocument instance containing the document.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1PrintDocument FromFile(string fileName, C1DocumentFormatEnum documentFormat, string info)
        {
            // Registers C1PrintDocument with the info string as a type and info pair. A null or
            // empty info is dropped by CreateSerializerStatic.
            SerializerBase s = CreateSerializerStatic(documentFormat, typeof(C1PrintDocument), info);
            try
            {
                // Passing null as the target makes the serializer build the document instance
                // itself, which is then returned.
                return (C1PrintDocument)s.Deserialize(fileName, null, documentFormat);
            }
            catch (Exception e)
            {
                ThrowDeserializeError(s, e, documentFormat);
                // ThrowDeserializeError always throws. This return only satisfies the language
                // rule that every path returns a value.
                return null;
            }
        }

        /// <summary>
        /// Creates a C1PrintDocument instance from the specified file.
        /// </summary>
        /// <param name="fileName">The file containing the document.</param>
        /// <returns>A C1PrintDocument instance containing the document.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1PrintDocument FromFile(string fileName, string info)
        {
            return FromFile(fileName, SerializerBase.GetFormat(fileName), info);
        }

        /// <summary>
        /// Creates a C1PrintDocument instance and loads the document from the specified stream.
        /// </summary>
        /// <param name="stream">The System.IO.Stream from which the document is read.</param>
        /// <returns>A C1PrintDocument instance containing the loaded document.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1PrintDocument FromStream(Stream stream, C1DocumentFormatEnum documentFormat, string info)
        {
            SerializerBase s = CreateSerializerStatic(documentFormat, typeof(C1PrintDocument), info);
            try
            {
                return (C1PrintDocument)s.Deserialize(stream, null, documentFormat);
            }
            catch (Exception e)
            {
                ThrowDeserializeError(s, e, documentFormat);
                return null;
            }
        }

        /// <summary>
        /// Creates a C1PrintDocument instance and loads the document from the specified stream.
        /// </summary>
        /// <param name="stream">The System.IO.Stream from which the document is read.</param>
        /// <returns>A C1PrintDocument instance containing the loaded document.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1PrintDocument FromStream(Stream stream, string info)
        {
            // As with Save(Stream), a stream with no stated format is read as C1d.
            return FromStream(stream, C1DocumentFormatEnum.C1d, info);
        }

        public static C1PrintDocument FromFile(string fileName, C1DocumentFormatEnum documentFormat)
        {
            return FromFile(fileName, documentFormat, null);
        }

        public static C1PrintDocument FromFile(string fileName)
        {
            // The format is inferred from the file name by the overload that takes info.
            return FromFile(fileName, null);
        }

        public static C1PrintDocument FromStream(Stream stream, C1DocumentFormatEnum documentFormat)
        {
            return FromStream(stream, documentFormat, null);
        }

        public static C1PrintDocument FromStream(Stream stream)
        {
            return FromStream(stream, null);
        }
        #endregion

        #region Public Properties

        [XmlIgnore()]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageNumberingChange PageNumberingChange
        {
            get { return _pageNumberingChange; }
            set { _pageNumberingChange = value; }
        }

        /// <summary>
        /// Value limiting the maximum number of pages in the generated document.
        /// </summary>
        [XmlAttribute("MaxPages")]
        [DefaultValue(-1)]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.MaxPages", "A value limiting the maximum number of pages in the generated document.")]
        public int MaxPages
        {
            get { return _maxPages; }
            // The setter stores any value without range checks.
            set { _maxPages = value; }
        }

        [Browsable(false)]
        [XmlIgnore()]
        public DocumentCreationMode CreationMode
        {
            get { return _creationMode; }
        }

        [Browsable(false)]
        [XmlIgnore()]
        public BusyStateEnum BusyState
        {
            get { return _busyState; }
        }

        [XmlAttribute("EmfType")]
        [DefaultValue(EmfType.EmfPlusOnly)]
        [Browsable(true)]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.EmfType", "The type of metafiles created by the current document.")]
        public EmfType EmfType
        {
            get { return _emfType; }
            // Stored without validation. This document's default is EmfPlusOnly, set in
            // SetPropertiesToDefault.
            set { _emfType = value; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1OpenXmlSerialization("documentinfo.xml")]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.DocumentInfo", "The DocumentInfo object containing the information about the current document (such as author, company, and so on).")]
        public DocumentInfo DocumentInfo
        {
            get { return _documentInfo; }
            set { _documentInfo = value; }
        }

        [XmlAttribute("ResolvedUnit")]
        [DefaultValue(UnitTypeEnum.Document)]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.ResolvedUnit", "The UnitTypeEnum value that will be used to specify the resolved sizes of objects within the current document (e.g. the sizes of RenderFragment objects representing the render objects in the document).")]
        public UnitTypeEnum ResolvedUnit
        {
            get { return _resolvedUnit; }
            set
            {
                // The resolved unit drives the fragment sizes and the compare tolerance, so it
                // cannot change during generation.
                if (IsGenerating)
                    throw new Exception(Strings.C1PrintDocument.Errors.ResolvedUnitTypeCanNotBeChanged);

                if (_resolvedUnit == value)
                    return;

                // SetResolvedUnit refreshes the compare tolerance in _fc before listeners are told
                // of the change.
                SetResolvedUnit(value);
                OnResolvedUnitChanged();
            }
        }

        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ExpandableObjectConverter)), Editor(typeof(PageLayoutEditor), typeof(UITypeEditor))]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.PageLayout", "The default page layout for the current document. This property is a shortcut for PageLayouts.Default.")]
        public PageLayout PageLayout
        {
            get { return _pageLayouts.Default; }
            set { _pageLayouts.Default = value; }
        }
        
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Browsable(true)]
        [C1OpenXmlSerialization("documentpagelayouts.xml")]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.PageLayouts", "The collection of page layouts used in the current document.")]
        public DocumentPageLayouts PageLayouts
        {
            get { return _pageLayouts; }
        }

        [XmlAttribute("Stacking")]
        [DefaultValue(StackingRulesEnum.BlockTopToBottom)]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.Stacking", "The top-level stacking rule for the document body.")]
        public StackingRulesEnum Stacking
        {
            get { return _stacking; }
            set { _stacking = value; }
        }

        [XmlAttribute("DefaultUnit")]
        [DefaultValue(UnitTypeEnum.Inch)]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.DefaultUnit", "The default unit of measurement for the current document. This unit is used when sizes or coordinates of objects within the document are set without specifying the unit of measurement explicitly.")]
        public UnitTypeEnum DefaultUnit
        {
            get { return _defaultUnit; }
            set
            {
                // The equality check runs before validation, so assigning the current value is
                // always a silent no-op.
                if (_defaultUnit == value)
                    return;
                // Document is rejected as the default unit, while it is the default for
                // ResolvedUnit.
                if (value == UnitTypeEnum.Document)
                    throw new ArgumentException(Strings.C1PrintDocument.Errors.DefaultCantBeDefaultUnit);
                _defaultUnit = value;
                // DefaultUnitChanged fires only after the new unit is stored and differs from the
                // old one.
                OnDefaultUnitChanged();
            }
        }

        [XmlElement("Body")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [Browsable(false)]
        public DocumentBody Body
        {
            get { return _body; }
        }

        [XmlElement("Tags")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        [C1OpenXmlSerialization("tags.xml")]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.Tags", "The collection of user-defined tags.")]
        public TagCollection Tags
        {
            get { return _tags; }
        }

        [XmlAttribute("TagOpenParen")]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.TagOpenParen", "Specifies the string used as the opening parentheses when including references to tags in texts within the document. To include a TagOpenParen string itself in a text, prepend it with the TagEscapeString string.")]
        [Browsable(true)]
        public string TagOpenParen
        {
            get { return _tagOpenParen; }
            set
            {
                // Null and empty strings are both rejected. This setter and TagCloseParen share
                // the same error message.
                if (value == null || value.Length == 0)
                    throw new Exception(Strings.C1PrintDocument.Errors.TagPrefixString);
                _tagOpenParen = value;
            }
        }

        [XmlAttribute("TagCloseParen")]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.TagCloseParen", "Specifies the string used as the closing parentheses when including references to tags in texts within the document. To include a TagCloseParen string itself in a text, prepend it with the TagEscapeString string.")]
        [Browsable(true)]
        public string TagCloseParen
        {
            get { return _tagCloseParent; }
            set
            {
                // The setter enforces the same non-empty rule as TagOpenParen. The default, set in
                // SetPropertiesToDefault, is "]".
                if (value == null || value.Length == 0)
                    throw new Exception(Strings.C1PrintDocument.Errors.TagPrefixString);
                _tagCloseParent = value;
            }
        }

        [XmlAttribute("TagEscapeString")]
        [C1Category("C1PrintDocument")]
        [C1Description("C1PrintDocument.TagEscapeString", "Specifies the string that can be used to escape TagOpenParen and TagCloseParen. To include a TagEscapeString string itself in a text, duplicate it.")]
        [Browsable(true)]
        public string TagEscapeString
        {
            get { return _tagEscapeString; }
            set
            {
                // An empty escape string is refused, which keeps this setter in line with the
                // non-empty rule for the tag delimiters.
                if (value == null || value.Length == 0)
                    throw new Exception(Strings.C1PrintDocument.Errors.TagEscapeString);
                _tagEscapeString = value;
            }
        }
        #endregion
    }
}
