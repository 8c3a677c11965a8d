/*
 * Holds a print document's state (body, outlines, dictionary, tags, style, page layouts and a set
 * of option flags) and saves it through either a field-based serializer or a native serializer
 * that writes id-tagged properties. Measurement uses two graphics holders. One is static, shared
 * by all documents and mostly handled under a lock on the class type. The other is per document
 * (the creation graphics) and is built lazily, either from the shared device settings or from the
 * device and printer name read back from a saved file. When no printer is named, both ask
 * PrinterUtil for the best printer; lazy paths fall back to the screen, while the setters throw
 * for a printer that cannot be opened. Creation properties may only change while BusyState is
 * Ready, and Save sets Saving for its duration and restores Ready even when it fails.
 */
#pragma warning disable 0169, 0414, 1591, 414

using System;
using System.ComponentModel;
using System.Security;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.Util;
using C1.Zip;
using C1.Win;
using C1.TalreNex;
using C1.TalreNex.Serialization;
using C1.TalreNex.Scripting;
using C1.TalreNex.NativeSerialization;
using C1.Util.Win;
namespace C1.TalreNex
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal partial class C1PrintDocument : IDisposable, IStyleOwner, ICollectionOwner, IDocumentLocation, IC1FormatVersionProvider, IC1NativeSerializable
    {
        #region ** fields

        #region ** constants

        internal const string c_SubstituteValueString = "???";
        /// <summary>
        /// Document format version; paired with c_AssemblyVersion, it builds s_FormatVersion, which
        /// FormatVersion and DocumentFormatVersion expose.
        /// </summary>
        internal const string c_DocumentVersion = "2.7";
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public const string c_AssemblyVersion = "6.0.20223.584";
        static C1FormatVersion s_FormatVersion = new C1FormatVersion(c_DocumentVersion, c_AssemblyVersion);

        /// <summary>
        /// Bit masks for _flags, read and written through GetFlag and SetFlag. Each is a distinct
        /// single bit, so options combine with bitwise OR: Reflowable plus ClipPage is 4 | 32 = 36.
        /// </summary>
        internal const int c_flgThrowExceptionOnError = 1;
        internal const int c_flgAllowNonReflowableDocs = 2;
        internal const int c_flgReflowable = 4;
        internal const int c_flgDisableUserReflow = 16;
        internal const int c_flgClipPage = 32;
        internal const int c_flgDoEvents = 64;
        internal const int c_flgUseGdiPlusTextRendering = 128;
        internal const int c_flgAddWarningsWhenErrorInScript = 256;
        internal const int c_flgShowTagsInputDialog = 512;

        /// <summary>
        /// Default values; most are applied by SetPropertiesToDefault and reused as the default
        /// arguments passed to the native writer and in DefaultValue attributes.
        /// </summary>
        internal const bool c_DefUseGdiPlusTextRendering = false;
        internal const DocumentOriginEnum c_DefOrigin = DocumentOriginEnum.C1PrintDocument;
        internal const string c_DefTagOpenParen = "[";
        internal const string c_DefTagCloseParen = "]";
        internal const string c_DefTagEscapeString = @"\";
        internal const EmfType c_DefEmfType = EmfType.EmfPlusOnly;
        internal const StackingRulesEnum c_DefStacking = StackingRulesEnum.BlockTopToBottom;
        internal const UnitTypeEnum c_DefDefaultUnit = UnitTypeEnum.Inch;
        internal const UnitTypeEnum c_DefResolvedUnit = UnitTypeEnum.Document;
        internal const int c_DefMaxPages = -1;

        internal const double c_ProgressStep = 0.009;

        #endregion ** constants

        #region ** private data fields

        /// <summary>
        /// Types whose instances count toward serializer progress; the static constructor sets it
        /// to RenderObject alone, matching the render-object count that CreateSerializer uses as
        /// ProgressMax.
        /// </summary>
        private static Type[] s_SerializeProgressTypes;

        /// <summary>
        /// The XML attribute sits on the field itself, while the native writer stores the same
        /// value under c_pidOrigin.
        /// </summary>
        [XmlAttribute("Origin"), DefaultValue(DocumentOriginEnum.C1PrintDocument)]
        private DocumentOriginEnum _origin = DocumentOriginEnum.C1PrintDocument;
        [XmlAttribute("PageNumberingChange")]
        private PageNumberingChange _pageNumberingChange = null;

        /// <summary>
        /// Shared measurement state used by every document: device kind, printer name and graphics
        /// holder, read and changed mostly under a lock on typeof(C1PrintDocument).
        /// </summary>
        private static string s_MeasurementPrinterName;
        private static MeasurementDeviceEnum s_MeasurementDevice = MeasurementDeviceEnum.Printer;
        private static GraphicsHolder s_MeasurementGraphicsHolder;
        private static bool s_UsePrinterForDefaultPageSettings = true;
        private static bool s_BuildSerializerLog = false;

        /// <summary>
        /// Stays 0 for a new document (SetPropertiesToDefault zeroes it) and is set when a saved
        /// creation DPI is read back. A positive value tells InitCreationGraphics to keep the
        /// loaded creation device and printer name instead of copying the shared ones.
        /// </summary>
        private float _deserializedCreationDpi;
        /// <summary>
        /// _creationDevice and _creationPrinterName are what the document asks for and saves. The
        /// _actual pair records what the creation graphics were really built from, which differs
        /// when a best printer is picked, the screen is used instead, or a Graphics is supplied
        /// directly.
        /// </summary>
        private MeasurementDeviceEnum _creationDevice = MeasurementDeviceEnum.Printer;
        private string _creationPrinterName;
        /// <summary>
        /// Set only by the CreationDevice and CreationPrinterName setters and cleared by
        /// ResetCreationDevice; both ShouldSerialize methods for the creation properties return it.
        /// </summary>
        private bool _creationPropertiesChanged;
        /// <summary>
        /// Per-document measurement graphics, created lazily by InitCreationGraphics.
        /// CreationDevice, CreationPrinterName, CreationGraphics and ResetCreationDevice dispose
        /// the previous holder before replacing it, and Dispose releases it.
        /// </summary>
        private GraphicsHolder _creationGraphicsHolder;
        private MeasurementDeviceEnum _actualCreationDevice;
        private string _actualCreationPrinterName;

        /// <summary>
        /// Filled only while Save runs (and nulled in its finally block) or when read back from a
        /// file; NS_Serialize writes its own fresh instance instead of this one.
        /// </summary>
        [XmlElement("SystemInfo"), C1TypeSerialization(C1TypeSerializationEnum.None)]
        private SystemInfo _systemInfo = null;
        private DocumentBody _body;
        private OutlineNodeCollection _outlines;
        private UnitTypeEnum _resolvedUnit;
        private Dictionary _dictionary;
        private DocumentInfo _documentInfo;
        private DocumentPageLayouts _pageLayouts;
        private StackingRulesEnum _stacking;
        private UnitTypeEnum _defaultUnit;
        private TagCollection _tags;
        private Style _style;
        private string _tagOpenParen;
        private string _tagCloseParent;
        private string _tagEscapeString;
        private EmfType _emfType;
        /// <summary>
        /// Bit set of the c_flg options; after SetPropertiesToDefault it holds only
        /// c_flgReflowable, value 4.
        /// </summary>
        private int _flags;
        /// <summary>
        /// Current operation state, changed through SetBusyState; CheckCreationPropertyChange reads
        /// it to block creation-property changes while busy.
        /// </summary>
        private BusyStateEnum _busyState;
        /// <summary>
        /// Holds a Type object; TagsInputDialogClass exposes it directly and
        /// TagsInputDialogClassName exposes it as a full type name.
        /// </summary>
        private Type _tagsInputDialogClassName;

        [XmlAttribute("CreationMode"), DefaultValue(DocumentCreationMode.Unknown)]
        private DocumentCreationMode _creationMode = DocumentCreationMode.Unknown;

        private int _maxPages = c_DefMaxPages;

        #region ** events

        /// <summary>
        /// Backing delegates for the public events, combined and removed by the custom event
        /// accessors near the end of the class; each On method checks its delegate for null before
        /// raising.
        /// </summary>
        private LongOperationEventHandler _longOperation = null;
        private EventHandler _busyStateChanged = null;
        private EventHandler _resolvedUnitChanged = null;
        private EventHandler _defaultUnitChanged = null;

        #endregion ** events

        #endregion ** private data fields

        #endregion ** fields

        #region ** native serialization

        /// <summary>
        /// Property ids for the native format, counted from c_pidFirst (1). NS_DeserializeProp
        /// matches saved ids against these values, so an id already written to files must keep its
        /// number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;
        /// <summary>
        /// The 24 ids written by NS_Serialize are exactly the 24 that NS_DeserializeProp handles,
        /// from SystemInfo (1) up to CreationPrinterName (43).
        /// </summary>
        private const int
            c_pidSystemInfo = c_pidFirst + 0,
            c_pidCreationDpi = c_pidFirst + 1,
            c_pidDocumentFonts = c_pidFirst + 2,
            c_pidEmbeddedFonts = c_pidFirst + 3,
            c_pidOrigin = c_pidFirst + 4,
            c_pidPageNumberingChange = c_pidFirst + 5,
            c_pidBody = c_pidFirst + 6,
            c_pidOutlines = c_pidFirst + 7,
            c_pidDictionary = c_pidFirst + 8,
            c_pidDocumentInfo = c_pidFirst + 9,
            c_pidPageLayouts = c_pidFirst + 10,
            c_pidStacking = c_pidFirst + 11,
            c_pidDefaultUnit = c_pidFirst + 12,
            c_pidResolvedUnit = c_pidFirst + 13,
            c_pidTags = c_pidFirst + 14,
            c_pidFontHandlig = c_pidFirst + 15,
            c_pidStyle = c_pidFirst + 16,
            c_pidTagOpenParen = c_pidFirst + 17,
            c_pidTagCloseParent = c_pidFirst + 18,
            c_pidEscapeString = c_pidFirst + 19,
            c_pidEmfType = c_pidFirst + 20,
            c_pidFlags = c_pidFirst + 21,
            c_pidMaxPages = c_pidFirst + 22,
            c_pidTagsInputDialogClassName = c_pidFirst + 23,
            c_pidCreationMode = c_pidFirst + 24,
            c_pidAdditionalObjects = c_pidFirst + 25,
            c_pidUsageInfo = c_pidFirst + 26,
            c_pidDocumentStartingScript = c_pidFirst + 27,
            c_pidDocumentEndedScript = c_pidFirst + 28,
            c_pidPageConfigureScript = c_pidFirst + 29,
            c_pidErrorScript = c_pidFirst + 30,
            c_pidUserData = c_pidFirst + 31,
            c_pidPages = c_pidFirst + 32,
            c_pidDataSchema = c_pidFirst + 33,
            c_pidScriptingOptions = c_pidFirst + 34,
            c_pidCompatibilityOptions = c_pidFirst + 35,
            c_pidFormsKeyActionTab = c_pidFirst + 36,
            c_pidFormsKeyActionEnter = c_pidFirst + 37,
            c_pidFormsStyle = c_pidFirst + 38,
            c_pidDocumentFragments = c_pidFirst + 39,
            c_pidFontProcessingOptions = c_pidFirst + 40,
            c_pidCreationDevice = c_pidFirst + 41,
            c_pidCreationPrinterName = c_pidFirst + 42;

        /// <summary>
        /// Writes the document as id-tagged properties. The creation DPI comes from the creation
        /// graphics, so InitCreationGraphics runs first and may open a printer or screen context
        /// during the save. Where a write call has a third argument, that argument is the
        /// property's default, such as BlockTopToBottom for Stacking. The tag strings and the
        /// dialog type go through their ShouldSerialize checks, so values still at their defaults
        /// are left out.
        /// </summary>
        internal virtual void NS_Serialize(C1.TalreNex.NativeSerialization.C1WriterBase writer)
        {
            // SystemInfo is built here from the current environment rather than taken from
            // _systemInfo, which is only filled inside Save.
            var si = new C1.TalreNex.SystemInfo();
            si.Initialize();
            writer.WriteObjectProp(c_pidSystemInfo, si, false, false);

            InitCreationGraphics();
            // Saved as the horizontal DPI of the creation graphics; on load it lands in
            // _deserializedCreationDpi, which marks the document as loaded.
            writer.WriteFloatProp(c_pidCreationDpi, _creationGraphicsHolder.DpiX);

            // Device and printer name are saved next to the DPI so that a loaded document can
            // rebuild its creation graphics on the same device.
            writer.WriteEnumProp(c_pidCreationDevice, (int)_creationDevice);
            writer.WriteStringProp(c_pidCreationPrinterName, _creationPrinterName);

            writer.WriteStylePropIfNotEmpty(c_pidStyle, _style);
            writer.WriteListPropIfNotEmpty(c_pidDictionary, _dictionary, C1.TalreNex.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, false);

            writer.WriteEnumProp(c_pidOrigin, (int)_origin, (int)DocumentOriginEnum.C1PrintDocument);
            writer.WriteObjectPropIfNotNull(c_pidPageNumberingChange, _pageNumberingChange, false, false);
            writer.WriteObjectPropIfNotNull(c_pidBody, _body, false, false);
            writer.WriteListPropIfNotEmpty(c_pidOutlines, _outlines, C1.TalreNex.NativeSerialization.OwnedCollectionBaseSerializer.Instance, false);
            writer.WriteObjectPropIfNotNull(c_pidDocumentInfo, _documentInfo, false, false);
            writer.WriteObjectPropIfNotNull(c_pidPageLayouts, _pageLayouts, false, false);
            writer.WriteEnumProp(c_pidStacking, (int)_stacking, (int)StackingRulesEnum.BlockTopToBottom);
            writer.WriteEnumProp(c_pidDefaultUnit, (int)_defaultUnit, (int)UnitTypeEnum.Inch);
            writer.WriteEnumProp(c_pidResolvedUnit, (int)_resolvedUnit, (int)UnitTypeEnum.Document);
            writer.WriteListPropIfNotEmpty(c_pidTags, _tags, C1.TalreNex.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, false);
            if (ShouldSerializeTagOpenParen())
                writer.WriteStringProp(c_pidTagOpenParen, _tagOpenParen);
            if (ShouldSerializeTagCloseParen())
                writer.WriteStringProp(c_pidTagCloseParent, _tagCloseParent);
            if (ShouldSerializeTagEscapeString())
                writer.WriteStringProp(c_pidEscapeString, _tagEscapeString);
            writer.WriteEnumProp(c_pidEmfType, (int)_emfType, (int)EmfType.EmfPlusOnly);
            // One integer carries every boolean option, so this single property restores
            // ThrowExceptionOnError, ClipPage, DoEvents and the rest together.
            writer.WriteIntProp(c_pidFlags, _flags);
            writer.WriteIntProp(c_pidMaxPages, _maxPages, c_DefMaxPages);
            if (ShouldSerializeTagsInputDialogClassName())
                writer.WriteTypeProp(c_pidTagsInputDialogClassName, _tagsInputDialogClassName);

            writer.WriteEnumProp(c_pidCreationMode, (int)_creationMode);
        }
        /// <summary>
        /// Reads properties until the reader reports none remain, handing each one to
        /// NS_DeserializeProp; since each id is handled on its own, the order in the stream does
        /// not matter here.
        /// </summary>
        internal virtual void NS_Deserialize(C1.TalreNex.NativeSerialization.C1ReaderBase reader)
        {
            while (reader.ReadProp()) NS_DeserializeProp(reader);
        }

        /// <summary>
        /// Ids without a case here pass through the switch with no effect. SystemInfo and
        /// PageNumberingChange take the object the reader returns. Body, outlines, dictionary,
        /// document info, page layouts, tags and style are read into the instances InitDocument
        /// already created, so those instances stay in place.
        /// </summary>
        internal virtual void NS_DeserializeProp(C1.TalreNex.NativeSerialization.C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidSystemInfo:
                    _systemInfo = (SystemInfo)reader.ReadObject(_systemInfo, null, typeof(SystemInfo));
                    break;
                case c_pidCreationDpi:
                    // Any positive value here makes the next InitCreationGraphics keep the device
                    // and printer name read alongside it.
                    _deserializedCreationDpi = reader.ReadFloat();
                    break;
                case c_pidCreationDevice:
                    _creationDevice = (MeasurementDeviceEnum)(int)reader.ReadEnum();
                    break;
                case c_pidCreationPrinterName:
                    _creationPrinterName = reader.ReadString();
                    break;
                case c_pidOrigin:
                    _origin = (DocumentOriginEnum)(int)reader.ReadEnum();
                    break;
                case c_pidPageNumberingChange:
                    _pageNumberingChange = (PageNumberingChange)reader.ReadObject(_pageNumberingChange, null, typeof(PageNumberingChange));
                    break;
                // The returned object is ignored because the reader fills the existing body.
                case c_pidBody:
                    reader.ReadObject(_body, null, null);
                    break;
                case c_pidOutlines:
                    reader.ReadObject(_outlines, C1.TalreNex.NativeSerialization.OwnedCollectionBaseSerializer.Instance, null);
                    break;
                case c_pidDictionary:
                    reader.ReadObject(_dictionary, C1.TalreNex.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, null);
                    break;
                case c_pidDocumentInfo:
                    reader.ReadObject(_documentInfo, null, null);
                    break;
                case c_pidPageLayouts:
                    reader.ReadObject(_pageLayouts, null, null);
                    break;
                case c_pidStacking:
                    _stacking = (StackingRulesEnum)(int)reader.ReadEnum();
                    break;
                case c_pidDefaultUnit:
                    _defaultUnit = (UnitTypeEnum)(int)reader.ReadEnum();
                    break;
                case c_pidResolvedUnit:
                    _resolvedUnit = (UnitTypeEnum)(int)reader.ReadEnum();
                    break;
                case c_pidTags:
                    reader.ReadObject(_tags, C1.TalreNex.NativeSerialization.OwnedCollectionBaseItemsNoReferencedSerializer.Instance, null);
                    break;
                case c_pidStyle:
                    reader.ReadStyle(_style);
                    break;
                case c_pidTagOpenParen:
                    _tagOpenParen = reader.ReadString();
                    break;
                case c_pidTagCloseParent:
                    _tagCloseParent = reader.ReadString();
                    break;
                case c_pidEscapeString:
                    _tagEscapeString = reader.ReadString();
                    break;
                case c_pidEmfType:
                    // EmfType is cast straight from the reader's result, while the other enums go
                    // through an int cast first.
                    _emfType = (EmfType)reader.ReadEnum();
                    break;
                case c_pidFlags:
                    _flags = reader.ReadInt();
                    break;
                case c_pidMaxPages:
                    _maxPages = reader.ReadInt();
                    break;
                case c_pidTagsInputDialogClassName:
                    _tagsInputDialogClassName = reader.ReadType();
                    break;
                case c_pidCreationMode:
                    _creationMode = (DocumentCreationMode)(int)reader.ReadEnum();
                    break;
            }
        }

        #endregion ** native serialization

        #region ** Legacy properties

        /// <summary>
        /// XML-only view of the Reflowable bit; DefaultValue(true) matches the bit that
        /// SetPropertiesToDefault turns on.
        /// </summary>
        [XmlAttribute("Reflowable"), DefaultValue(true)]
        private bool SerializeReflowable
        {
            get { return GetFlag(c_flgReflowable); }
            set
            {
                SetFlag(c_flgReflowable, value);
            }
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        protected bool ShouldSerializeAutoEmbedFonts()
        {
            return false;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        protected bool ShouldSerializeStyle()
        {
            // Style is written only when it exists and reports content of its own to serialize.
            return _style != null && _style.ShouldSerialize();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        protected bool ShouldSerializeTagOpenParen()
        {
            // The tag strings count as changed when they differ by value from the defaults "[",
            // "]" and the backslash; string != in C# compares contents.
            return _tagOpenParen != c_DefTagOpenParen;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        protected bool ShouldSerializeTagCloseParen()
        {
            return _tagCloseParent != c_DefTagCloseParen;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        protected bool ShouldSerializeTagEscapeString()
        {
            return _tagEscapeString != c_DefTagEscapeString;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        protected bool ShouldSerializeTagsInputDialogClassName()
        {
            return _tagsInputDialogClassName != null;
        }


        /// <summary>
        /// The getter builds the creation graphics if needed and reports their horizontal DPI. The
        /// setter only records the value, so any positive DPI read from XML makes
        /// InitCreationGraphics keep the loaded device and printer name.
        /// </summary>
        [XmlAttribute("CreationDpi")]
        private float SerializeCreationDpi
        {
            get
            {
                InitCreationGraphics();
                return _creationGraphicsHolder.DpiX;
            }
            set
            {
                _deserializedCreationDpi = value;
            }
        }
        /// <summary>
        /// Getters force InitCreationGraphics so the saved value is the resolved one. Setters
        /// assign the field directly without rebuilding any graphics context.
        /// </summary>
        [XmlAttribute("C1dCreationDevice")]
        private MeasurementDeviceEnum SerializeCreationDevice
        {
            get
            {
                InitCreationGraphics();
                return _creationDevice;
            }
            set
            {
                _creationDevice = value;
            }
        }
        [XmlAttribute("C1dCreationPrinterName")]
        private string SerializeCreationPrinterName
        {
            get
            {
                InitCreationGraphics();
                return _creationPrinterName;
            }
            set
            {
                _creationPrinterName = value;
            }
        }

        #endregion ** Legacy properties

        /// <summary>
        /// True only after CreationDevice or CreationPrinterName was changed through its setter; a
        /// value copied from the shared measurement device counts as not set.
        /// </summary>
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeCreationDevice()
        {
            return _creationPropertiesChanged;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetCreationDevice()
        {
            _creationPropertiesChanged = false;
            if (_creationGraphicsHolder != null)
            {
                _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = null;
            }
            InitCreationGraphics();
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeCreationPrinterName()
        {
            return _creationPropertiesChanged;
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal void ResetCreationPrinterName()
        {
            ResetCreationDevice();
        }

        /// <summary>
        /// Any BusyState other than Ready, such as Saving during Save, makes a creation-property
        /// change throw.
        /// </summary>
        private void CheckCreationPropertyChange()
        {
            if (BusyState != BusyStateEnum.Ready)
                throw new Exception("CreationDpi, CreationPrinterName, CreationDevice, CreationGraphics properties cannot be changed during generating of the document.");
        }

        /// <summary>
        /// Builds the creation graphics once: later calls return at the first check until
        /// ResetCreationDevice or Dispose has disposed and nulled the holder. The shared device is
        /// created first so that its kind and printer name are valid to copy.
        /// </summary>
        private void InitCreationGraphics()
        {
            if (_creationGraphicsHolder != null)
                return;

            EnsureMeasurementDeviceCreated();

            // A new document takes its creation device and printer name from the shared measurement
            // device; a loaded one (its creation DPI read back) keeps those it was saved with.
            if (_deserializedCreationDpi <= 0)
            {
                _creationDevice = s_MeasurementDevice;
                _creationPrinterName = s_MeasurementPrinterName;
            }
            _actualCreationDevice = _creationDevice;
            _actualCreationPrinterName = _creationPrinterName;

            // A Printer without a name takes the best printer, or the screen when none is found,
            // and writes that choice back as the requested device and name. A named printer that
            // cannot be opened switches the requested device to Screen as well, but leaves
            // _creationPrinterName unchanged, and returns early.
            switch (_creationDevice)
            {
                case MeasurementDeviceEnum.Printer:
                    if (string.IsNullOrEmpty(_creationPrinterName))
                    {
                        SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out _creationGraphicsHolder);
                        _creationDevice = _actualCreationDevice;
                        _creationPrinterName = _actualCreationPrinterName;
                    }
                    else
                    {
                        var dc = PrinterUtil.CreatePrinterIC(_actualCreationPrinterName);
                        if (dc == IntPtr.Zero)
                        {
                            // No such printer
                            _creationGraphicsHolder = GraphicsHolder.FromScreen();
                            _actualCreationDevice = MeasurementDeviceEnum.Screen;
                            _creationDevice = MeasurementDeviceEnum.Screen;
                            _actualCreationPrinterName = null;
                            return;
                        }
                        _creationGraphicsHolder = GraphicsHolder.FromDC(dc);
                    }
                    break;
                case MeasurementDeviceEnum.Screen:
                    _creationGraphicsHolder = GraphicsHolder.FromScreen();
                    break;
            }
        }

        /// <summary>
        /// Asks PrinterUtil.FindBestPrinter for a printer. A null or empty name back means none was
        /// found, so a screen holder is returned; otherwise the printer context it returned is
        /// wrapped. The holder passed out is new, and the caller becomes its owner.
        /// </summary>
        private static void SelectBestMeasurementDevice(bool showWarning, out MeasurementDeviceEnum measurementDevice, out string measurementPrinterName, out GraphicsHolder measurementGraphicsHolder)
        {
            float cdpx;
            IntPtr dc;
            PrinterUtil.FindBestPrinter(300f, out cdpx, out dc, out measurementPrinterName);
            if (string.IsNullOrEmpty(measurementPrinterName))
            {
                measurementDevice = MeasurementDeviceEnum.Screen;
                measurementGraphicsHolder = GraphicsHolder.FromScreen();
            }
            else
            {
                measurementDevice = MeasurementDeviceEnum.Printer;
                measurementGraphicsHolder = GraphicsHolder.FromDC(dc);
            }
        }
        /// <summary>
        /// Rejects a printer context when GetDeviceCaps index 38 lacks its lowest bit, or when the
        /// DPI is not square or is below 300 horizontally: 600x600 passes, while 600x1200 and
        /// 200x200 fail. A rejected context is deleted here, so the caller must not use it after
        /// false. With throwException set, the method throws instead of returning. An accepted
        /// context is left open for the caller.
        /// </summary>
        private static bool CheckPrinterDc(IntPtr dc, string printerName, bool throwException)
        {
            if ((Win32.GetDeviceCaps(dc, 38) & 1) == 0)
            {
                Win32.DeleteDC(dc);
                if (throwException)
                    throw new Exception(String.Format("Printer [{0}] cannot be used as measurement device.", printerName));
                return false;
            }
            var printerDpi = PrinterUtil.GetDcDpi(dc);
            if (printerDpi.X != printerDpi.Y || printerDpi.X < 300f)
            {
                Win32.DeleteDC(dc);
                if (throwException)
                    throw new Exception(String.Format("Printer [{0}] cannot be used as measurement device.", printerName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Direct access to the per-document holder; unlike CreationGraphics it neither creates the
        /// holder on first use nor disposes one it replaces.
        /// </summary>
        internal GraphicsHolder CreationGraphicsHolder
        {
            get { return _creationGraphicsHolder; }
            set { _creationGraphicsHolder = value; }
        }
        /// <summary>
        /// Returns a new holder built from the shared device settings rather than the shared holder
        /// itself, so the caller owns it. A printer context that cannot be opened falls back to the
        /// screen, and an unknown device kind throws.
        /// </summary>
        internal static GraphicsHolder CloneMeasurementGraphics()
        {
            // This creates the shared measurement holder only if it does not exist yet.
            EnsureMeasurementDeviceCreated();
            lock (typeof(C1PrintDocument))
            {
                switch (s_MeasurementDevice)
                {
                    case MeasurementDeviceEnum.Printer:
                        var dc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
                        if (dc == IntPtr.Zero)
                            return GraphicsHolder.FromScreen();
                        return GraphicsHolder.FromDC(dc);
                    case MeasurementDeviceEnum.Screen:
                        return GraphicsHolder.FromScreen();
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        [Obfuscation(Exclude = true), DoNotObfuscate]
        internal static void InitMeasurementDevice()
        {
            lock (typeof(C1PrintDocument))
            {
                if (s_MeasurementGraphicsHolder != null)
                    s_MeasurementGraphicsHolder.Dispose();
                switch (s_MeasurementDevice)
                {
                    case MeasurementDeviceEnum.Printer:
                        if (string.IsNullOrEmpty(s_MeasurementPrinterName))
                        {
                            SelectBestMeasurementDevice(s_MeasurementGraphicsHolder == null, out s_MeasurementDevice, out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
                        }
                        else
                        {
                            var dc = PrinterUtil.CreatePrinterIC(s_MeasurementPrinterName);
                            if (dc == IntPtr.Zero)
                                throw new Exception(string.Format("The printer [{0}] cannot be used.", s_MeasurementPrinterName));
                            C1PrintDocument.CheckPrinterDc(dc, s_MeasurementPrinterName, true);
                            s_MeasurementGraphicsHolder = GraphicsHolder.FromDC(dc);
                        }
                        break;
                    case MeasurementDeviceEnum.Screen:
                        s_MeasurementGraphicsHolder = GraphicsHolder.FromScreen();
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        /// <summary>
        /// Creates the shared holder on first use only. Creation goes through
        /// SelectBestMeasurementDevice, which overwrites s_MeasurementDevice and
        /// s_MeasurementPrinterName with the chosen device. Monitor locks are reentrant, so the
        /// nested locks here and in the static properties that call this method do not deadlock.
        /// </summary>
        internal static void EnsureMeasurementDeviceCreated()
        {
            lock (typeof(C1PrintDocument))
            {
                if (s_MeasurementGraphicsHolder != null)
                    return;
                SelectBestMeasurementDevice();
            }
        }

        /// <summary>
        /// The getter resolves the creation graphics first, so a new document reports the device
        /// copied from the shared settings or chosen by InitCreationGraphics. The setter builds the
        /// new holder before disposing the old one, so a printer that fails to open throws and
        /// leaves the previous graphics in use.
        /// </summary>
        [XmlIgnore, Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), RefreshProperties(RefreshProperties.All)]
        public MeasurementDeviceEnum CreationDevice
        {
            get
            {
                InitCreationGraphics();
                return _creationDevice;
            }
            set
            {
                if (_creationDevice == value)
                    return;
                CheckCreationPropertyChange();
                EnsureMeasurementDeviceCreated();
                GraphicsHolder cgh = null;
                switch (value)
                {
                    // Printer with no name: the chosen printer is recorded only in the _actual
                    // fields, and _creationDevice is still set to Printer below even if the choice
                    // fell back to the screen.
                    case MeasurementDeviceEnum.Printer:
                        if (string.IsNullOrEmpty(_creationPrinterName))
                        {
                            SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out cgh);
                        }
                        else
                        {
                            var dc = PrinterUtil.CreatePrinterIC(_creationPrinterName);
                            if (dc == IntPtr.Zero)
                                throw new Exception(string.Format("The printer [{0}] cannot be used.", _creationPrinterName));
                            cgh = GraphicsHolder.FromDC(dc);
                        }
                        break;
                    case MeasurementDeviceEnum.Screen:
                        cgh = GraphicsHolder.FromScreen();
                        _actualCreationDevice = MeasurementDeviceEnum.Screen;
                        _actualCreationPrinterName = null;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                if (_creationGraphicsHolder != null)
                    _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = cgh;
                _creationDevice = value;
                // Marks the creation properties as set explicitly, so both ShouldSerialize methods
                // for them now return true.
                _creationPropertiesChanged = true;
            }
        }
        [XmlIgnore, Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), RefreshProperties(RefreshProperties.All)]
        public string CreationPrinterName
        {
            get
            {
                InitCreationGraphics();
                return _creationPrinterName;
            }
            // While the document measures on a printer, the holder is rebuilt for the new name,
            // and an empty name picks the best printer. On the screen, the name is only checked: a
            // printer context is opened to prove the printer exists, deleted straight away, and
            // the screen graphics stay in use.
            set
            {
                if (_creationPrinterName == value)
                    return;
                CheckCreationPropertyChange();
                EnsureMeasurementDeviceCreated();
                if (_creationDevice == MeasurementDeviceEnum.Printer)
                {
                    GraphicsHolder cgh = null;
                    if (string.IsNullOrEmpty(value))
                    {
                        SelectBestMeasurementDevice(false, out _actualCreationDevice, out _actualCreationPrinterName, out cgh);
                    }
                    else
                    {
                        var dc = PrinterUtil.CreatePrinterIC(value);
                        if (dc == IntPtr.Zero)
                            throw new Exception(string.Format("The printer [{0}] cannot be used.", value));
                        cgh = GraphicsHolder.FromDC(dc);
                    }
                    if (_creationGraphicsHolder != null)
                        _creationGraphicsHolder.Dispose();
                    _creationGraphicsHolder = cgh;
                }
                else
                {
                    var dc = PrinterUtil.CreatePrinterIC(value);
                    if (dc == IntPtr.Zero)
                        throw new Exception(string.Format("The printer [{0}] cannot be used.", value));

                    Win32.DeleteDC(dc);
                }
                _creationPrinterName = value;
                _creationPropertiesChanged = true;
            }
        }
        /// <summary>
        /// Horizontal DPI of the creation graphics, which are resolved on first access.
        /// </summary>
        [XmlIgnore, Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float CreationDpi
        {
            get
            {
                InitCreationGraphics();
                return _creationGraphicsHolder.DpiX;
            }
        }
        [XmlIgnore, Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Graphics CreationGraphics
        {
            get
            {
                InitCreationGraphics();
                return _creationGraphicsHolder.Graphics;
            }
            set
            {
                if (value == null)
                    throw new ArgumentException();
                if (_creationGraphicsHolder != null)
                    _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = GraphicsHolder.FromGraphics(value);
                _actualCreationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationPrinterName = null;
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MeasurementDeviceEnum ActualCreationDevice
        {
            get
            {
                InitCreationGraphics();
                return _actualCreationDevice;
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActualCreationPrinterName
        {
            get
            {
                InitCreationGraphics();
                return _actualCreationPrinterName;
            }
        }

        /// <summary>
        /// Replaces the shared holder with a fresh best-printer choice, discarding any device or
        /// printer name set earlier; the old holder is disposed before the new one is assigned.
        /// </summary>
        public static void SelectBestMeasurementDevice()
        {
            lock (typeof(C1PrintDocument))
            {
                if (s_MeasurementGraphicsHolder != null)
                    s_MeasurementGraphicsHolder.Dispose();
                SelectBestMeasurementDevice(s_MeasurementGraphicsHolder == null, out s_MeasurementDevice, out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
            }
        }

        public static bool UsePrinterForDefaultPageSettings
        {
            get { return s_UsePrinterForDefaultPageSettings; }
            set { s_UsePrinterForDefaultPageSettings = value; }
        }
        /// <summary>
        /// Horizontal DPI of the shared holder, which is created first if needed.
        /// </summary>
        public static float MeasurementDpi
        {
            get
            {
                lock (typeof(C1PrintDocument))
                {
                    EnsureMeasurementDeviceCreated();
                    return s_MeasurementGraphicsHolder.DpiX;
                }
            }
        }
        /// <summary>
        /// Returns the Graphics of the shared holder. That holder is disposed and replaced whenever
        /// the shared device is rebuilt, while CloneMeasurementGraphics yields a separate holder.
        /// </summary>
        public static System.Drawing.Graphics MeasurementGraphics
        {
            get
            {
                lock (typeof(C1PrintDocument))
                {
                    EnsureMeasurementDeviceCreated();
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
                    // A null stored name is reported as an empty string.
                    return s_MeasurementPrinterName == null ? string.Empty : s_MeasurementPrinterName;
                }
            }
            // Setting the same name does nothing. A new name rebuilds the shared holder only while
            // the device is Printer; otherwise it is only stored until the device is switched to
            // Printer.
            set
            {
                lock (typeof(C1PrintDocument))
                {
                    if (value == s_MeasurementPrinterName)
                        return;
                    s_MeasurementPrinterName = value;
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
            // Changing the device rebuilds the shared holder at once; a switch to Printer uses the
            // stored printer name, or the best printer when none is stored.
            set
            {
                lock (typeof(C1PrintDocument))
                {
                    if (value == s_MeasurementDevice)
                        return;
                    s_MeasurementDevice = value;
                    InitMeasurementDevice();
                }
            }
        }
        #region ** constructor/destructor/initing

        /// <summary>
        /// InitDocument creates all parts; the creation graphics are not built here but on first
        /// use.
        /// </summary>
        public C1PrintDocument()
            : base()
        {
            InitDocument();
        }
        /// <summary>
        /// The finalizer releases the creation graphics through Dispose.
        /// </summary>
        ~C1PrintDocument()
        {
            Dispose();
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
        /// <summary>
        /// Reports progress and returns whether work may continue. With the DoEvents option set,
        /// pending window messages are pumped first. A handler that sets Cancel yields false; an
        /// exception thrown by a handler is swallowed and treated as continue; with no subscribers
        /// the result is true.
        /// </summary>
        protected internal virtual bool OnLongOperation(double complete, bool canCancel)
        {
            if (DoEvents)
            {
                Application.DoEvents();
            }

            if (_longOperation != null)
            {
                try
                {
                    var e = new LongOperationEventArgs(complete, canCancel);
                    _longOperation(this, e);
                    return !e.Cancel;
                }
                catch
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates the parts, passing this document to all of them except DocumentInfo, then
        /// applies defaults. NS_DeserializeProp and Clear later work on these same instances, apart
        /// from DocumentInfo, which Clear replaces.
        /// </summary>
        protected virtual void InitDocument()
        {
            _style = Style.CreateInlineStyle(this);
            _pageLayouts = new DocumentPageLayouts(this);
            _body = new DocumentBody(this);
            _documentInfo = new DocumentInfo();
            _tags = new TagCollection(this);
            _outlines = new OutlineNodeCollection(this);
            _dictionary = new Dictionary(this);
            SetPropertiesToDefault();
        }

        /// <summary>
        /// Raises BusyStateChanged only when the value actually changes, so repeated calls with the
        /// same state stay silent.
        /// </summary>
        internal void SetBusyState(BusyStateEnum value)
        {
            if (_busyState == value)
                return;
            _busyState = value;
            OnBusyStateChanged();
        }

        #endregion ** constructor/destructor/initing

        #region ** methods

        /// <summary>
        /// Builds the alias table that CreateSerializerStatic registers on every serializer; each
        /// entry maps a type to a short name and a fixed numeric id. The document itself uses
        /// c_pidFirst as its id, and the ids are not contiguous.
        /// </summary>
        static C1PrintDocument()
        {
            s_SerializeProgressTypes = new Type[] { typeof(RenderObject) };
            s_Aliases = new SerializerBase.Alias[] {
                new SerializerBase.Alias(typeof(C1PrintDocument),"C1PrintDocument",c_pidFirst),
                new SerializerBase.Alias(typeof(LineDef),"LD",2),
                new SerializerBase.Alias(typeof(Style.BoolPropSerializer),"BoolPropSerializer",3),
                new SerializerBase.Alias(typeof(Style.IntPropSerializer),"IntPropSerializer",4),
                new SerializerBase.Alias(typeof(Style.FloatPropSerializer),"FloatPropSerializer",5),
                new SerializerBase.Alias(typeof(Style.LengthBasePropSerializer),"LengthBasePropSerializer",6),
                new SerializerBase.Alias(typeof(Style.LineDefPropSerializer),"LineDefPropSerializer",7),
                new SerializerBase.Alias(typeof(Style.ImageAlignHorzEnumPropSerializer),"ImageAlignHorzEnumPropSerializer",8),
                new SerializerBase.Alias(typeof(Style.ImageAlignVertEnumPropSerializer),"ImageAlignVertEnumPropSerializer",9),
                new SerializerBase.Alias(typeof(Style.StringPropSerializer),"StringPropSerializer",10),
                new SerializerBase.Alias(typeof(Style.DictionaryImageLinkPropSerializer),"DictionaryImageLinkPropSerializer",11),
                new SerializerBase.Alias(typeof(Style.FontPropSerializer),"FontPropSerializer",12),
                new SerializerBase.Alias(typeof(Style.AlignHorzEnumPropSerializer),"AlignHorzEnumPropSerializer",13),
                new SerializerBase.Alias(typeof(Style.AlignVertEnumPropSerializer),"AlignVertEnumPropSerializer",14),
                new SerializerBase.Alias(typeof(Style.TextPositionEnumPropSerializer),"TextPositionEnumPropSerializer",15),
                new SerializerBase.Alias(typeof(Style.C1HyperlinkTextAttrsPropSerializer),"C1HyperlinkTextAttrsPropSerializer",16),
                new SerializerBase.Alias(typeof(Style.FlowAlignEnumPropSerializer),"FlowAlignEnumPropSerializer",17),
                new SerializerBase.Alias(typeof(Style.WordWrapModePropSerializer),"WordWrapModePropSerializer",18),
                new SerializerBase.Alias(typeof(Style.BrushPropSerializer),"BrushPropSerializer",19),
                new SerializerBase.Alias(typeof(Style.ColorPropSerializer),"ColorPropSerializer",20),
                new SerializerBase.Alias(typeof(SystemInfo),"SystemInfo",21),
                new SerializerBase.Alias(typeof(C1.TalreNex.Serialization.StringDictionarySerilizer),"StringDictionarySerilizer",22),
                new SerializerBase.Alias(typeof(C1.TalreNex.Serialization.StringDictionarySerilizerItem),"StringDictionarySerilizerItem",23),
                new SerializerBase.Alias(typeof(PageLayout),"PageLayout",24),
                new SerializerBase.Alias(typeof(C1PageSettings),"PageSettings",25),
                new SerializerBase.Alias(typeof(PageColumnDef),"ColDef",26),
                new SerializerBase.Alias(typeof(Style),"Style",27),
                new SerializerBase.Alias(typeof(Tag),"Tag",28),
                new SerializerBase.Alias(typeof(UnitPoint),"UnitPoint",29),
                new SerializerBase.Alias(typeof(TabPosition),"TabPosition",30),
                new SerializerBase.Alias(typeof(RenderEmpty),"RenderEmpty",31),
                new SerializerBase.Alias(typeof(RenderImage),"RenderImage",32),
                new SerializerBase.Alias(typeof(RenderArea),"RenderArea",33),
                new SerializerBase.Alias(typeof(RenderText),"RenderText",34),
                new SerializerBase.Alias(typeof(RenderParagraph),"RenderParagraph",35),
                new SerializerBase.Alias(typeof(RenderTable),"RenderTable",36),
                new SerializerBase.Alias(typeof(RenderRichText),"RenderRichText",37),
                new SerializerBase.Alias(typeof(RenderLine),"RenderLine",38),
                new SerializerBase.Alias(typeof(RenderPolygon),"RenderPolygon",39),
                new SerializerBase.Alias(typeof(RenderRectangle),"RenderRectangle",40),
                new SerializerBase.Alias(typeof(RenderEllipse),"RenderEllipse",41),
                new SerializerBase.Alias(typeof(RenderArc),"RenderArc",42),
                new SerializerBase.Alias(typeof(RenderPie),"RenderPie",43),
                new SerializerBase.Alias(typeof(RenderRoundRectangle),"RenderRoundRectangle",44),
                new SerializerBase.Alias(typeof(RenderGraphics),"RenderGraphics",45),
                new SerializerBase.Alias(typeof(RenderToc),"RenderToc",46),
                new SerializerBase.Alias(typeof(RenderTocItem),"RenderTocItem",47),
                new SerializerBase.Alias(typeof(ParagraphText),"ParagraphText",48),
                new SerializerBase.Alias(typeof(ParagraphImage),"ParagraphImage",49),
                new SerializerBase.Alias(typeof(TableCol),"TableCol",67),
                new SerializerBase.Alias(typeof(TableRow),"TableRow",68),
                new SerializerBase.Alias(typeof(TableVectorGroup),"TableVectorGroup",69),
                new SerializerBase.Alias(typeof(TableCell),"TableCell",70),
                new SerializerBase.Alias(typeof(UserCellGroup),"UserCellGroup",71),
                new SerializerBase.Alias(typeof(LayoutChangeNewPage),"LayoutChangeNewPage",107),
                new SerializerBase.Alias(typeof(LayoutChangeNewColumn),"LayoutChangeNewColumn",108),
                new SerializerBase.Alias(typeof(LayoutChangeNewLine),"LayoutChangeNewLine",109),
                new SerializerBase.Alias(typeof(LayoutChangeNoBreak),"LayoutChangeNoBreak",110),
                new SerializerBase.Alias(typeof(OutlineNode),"OutlineNode",111),
                new SerializerBase.Alias(typeof(DictionaryIcon),"DictionaryIcon",112),
                new SerializerBase.Alias(typeof(DictionaryImage),"DictionaryImage",113),
                new SerializerBase.Alias(typeof(C1Anchor),"C1Anchor",114),
                new SerializerBase.Alias(typeof(C1AnchorText),"C1AnchorText",115),
                new SerializerBase.Alias(typeof(C1Hyperlink),"C1Hyperlink",116),
                new SerializerBase.Alias(typeof(C1HyperlinkTextAttrs),"C1HyperlinkTextAttrs",117),
                new SerializerBase.Alias(typeof(C1LinkTargetUser),"C1LinkTargetUser",118),
                new SerializerBase.Alias(typeof(C1LinkTargetAnchor),"C1LinkTargetAnchor",119),
                new SerializerBase.Alias(typeof(C1LinkTargetExternalAnchor),"C1LinkTargetExternalAnchor",120),
                new SerializerBase.Alias(typeof(C1LinkTargetFile),"C1LinkTargetFile",121),
                new SerializerBase.Alias(typeof(C1LinkTargetPage),"C1LinkTargetPage",122),
                new SerializerBase.Alias(typeof(C1LinkTargetDocumentLocation),"C1LinkTargetDocumentLocation",123),
                new SerializerBase.Alias(typeof(TagListInputParams),"TagListInputParams",127),
                new SerializerBase.Alias(typeof(TagBoolInputParams),"TagBoolInputParams",128),
                new SerializerBase.Alias(typeof(TagDateTimeInputParams),"TagDateTimeInputParams",129),
                new SerializerBase.Alias(typeof(TagNumericInputParams),"TagNumericInputParams",130),
                new SerializerBase.Alias(typeof(TagStringInputParams),"TagStringInputParams",131),
                new SerializerBase.Alias(typeof(TagListInputParamsItem),"TagListInputParamsItem",132),
                new SerializerBase.Alias(typeof(DocumentInfo),"DocumentInfo",147),
                new SerializerBase.Alias(typeof(DictionaryImageLink),"DictionaryImageLink",148),
                new SerializerBase.Alias(typeof(DictionaryIconLink),"DictionaryIconLink",149),
            };
        }

        /// <summary>
        /// Turns the serializer's progress events into OnLongOperation calls, so DoEvents and the
        /// document's LongOperation subscribers see save progress.
        /// </summary>
        private void SerializeLongOperation(object sender, LongOperationEventArgs e)
        {
            OnLongOperation(e.Complete, e.CanCancel);
        }

        /// <summary>
        /// Progress is wired only when a handler is given. ProgressMax is the page-layout
        /// render-object count plus, for each top-level body child, one for the child and one per
        /// object it reports owning. For example, 3 layout objects and two children owning 4 and 0
        /// objects give 3 + 5 + 1 = 9.
        /// </summary>
        internal SerializerBase CreateSerializer(C1DocumentFormatEnum documentFormat, LongOperationEventHandler loeh, params object[] magicInfo)
        {
            var serializer = CreateSerializerStatic(documentFormat, magicInfo);
            if (loeh != null)
            {
                int pc = _pageLayouts.GetRenderObjectCount();
                if (_body.HasChildren)
                {
                    foreach (RenderObject ro in _body.Children)
                        pc += 1 + ro.GetOwnedObjectCount();
                }

                serializer.ProgressMax = pc;
                serializer.ProgressTypes = s_SerializeProgressTypes;
                serializer.LongOperation += loeh;
            }
            return serializer;
        }

        internal SerializerBase CreateSerializer(C1DocumentFormatEnum documentFormat)
        {
            // An adapter is passed only while LongOperation has subscribers, so saves with no
            // listeners skip the progress count.
            return CreateSerializer(documentFormat, _longOperation == null ? null : new LongOperationEventHandler(SerializeLongOperation));
        }

        #region ** unique fonts
        /// <summary>
        /// Collects distinct fonts by family: a Hashtable maps each Font.Name to an ArrayList of
        /// fonts, and lookups use the name as an exact, case-sensitive key.
        /// </summary>
        internal class UniqueFonts
        {
            /// <summary>
            /// Same search with underline and strikeout requested as off.
            /// </summary>
            public Font FindFont(string fontName, float fontSize, bool bold, bool italic)
            {
                return FindFont(fontName, fontSize, bold, italic, false, false);
            }

            /// <summary>
            /// Among fonts of the family with the requested bold and italic, each is scored by its
            /// size difference plus 0.3 when underline or strikeout differ. The lowest score below
            /// 0.6 wins, and ties keep the first found. Asking for 10pt bold underlined, a 10.2pt
            /// bold plain font scores 0.5 and a 10.4pt bold underlined one scores 0.4, so the
            /// latter wins; a 10.4pt plain one scores 0.7 and is never chosen. Returns null when
            /// nothing qualifies or the name is unknown.
            /// </summary>
            public Font FindFont(string fontName, float fontSize, bool bold, bool italic, bool underline, bool strikeout)
            {
                if (!_fonts.Contains(fontName)) return null;
                ArrayList fonts = (ArrayList)_fonts[fontName];
                float bestDiff = float.MaxValue;
                Font bestFont = null;
                foreach (Font f in fonts)
                {
                    // best font matches bold/italic and font size (+/-0.6 should be ok...
                    float fs = Math.Abs(f.Size - fontSize);
                    if (bold == f.Bold && italic == f.Italic)
                    {
                        // if we don't find a match on underline/strikeout, still 
                        // could use (size could be a better match), but favor
                        // matches with underline/strikeout more...
                        if (underline != f.Underline || strikeout != f.Strikeout)
                            fs += 0.3f;

                        if (bestDiff > fs && fs < 0.6f)
                        {
                            bestFont = f;
                            bestDiff = fs;
                        }
                    }
                }
                return bestFont;
            }

            /// <summary>
            /// Adds a font unless an equal one is already listed under its name. Any exception is
            /// swallowed, so a null font, whose Name access throws, is simply skipped; this covers
            /// GetUniqueFonts passing a default value that is not a Font.
            /// </summary>
            public void AddFont(Font font)
            {
                try
                {
                    if (_fonts.Contains(font.Name))
                    {
                        ArrayList fonts = (ArrayList)_fonts[font.Name];
                        if (!fonts.Contains(font))
                            fonts.Add(font);
                    }
                    else
                    {

                        ArrayList fonts = new ArrayList();
                        fonts.Add(font);
                        _fonts.Add(font.Name, fonts);
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Takes only a font set directly on the style, with no default lookup, then walks the
            /// child styles recursively.
            /// </summary>
            public void AddStyle(Style style)
            {
                var font = style.GetPropValueNoDef(Style.c_pidFont, null) as Font;
                if (font != null)
                {
                    AddFont(font);
                }
                if (style.HasChildren)
                    foreach (Style s in style.Children) AddStyle(s);
            }

            /// <summary>
            /// The render object reports its own fonts back into this collection through its
            /// GetFonts method.
            /// </summary>
            public void AddRenderObject(RenderObject ro)
            {
                ro.GetFonts(this);
            }

            public void AddRenderObjectCollection(RenderObjectCollection roc)
            {
                foreach (RenderObject ro in roc)
                {
                    AddRenderObject(ro);
                }
            }

            /// <summary>
            /// Collects fonts from a layout's header, overlay, footer and watermark, skipping any
            /// that are null.
            /// </summary>
            public void AddPageLayout(PageLayout pageLayout)
            {
                if (pageLayout.PageHeader != null) AddRenderObject(pageLayout.PageHeader);
                if (pageLayout.Overlay != null) AddRenderObject(pageLayout.Overlay);
                if (pageLayout.PageFooter != null) AddRenderObject(pageLayout.PageFooter);
                if (pageLayout.Watermark != null) AddRenderObject(pageLayout.Watermark);
            }

            /// <summary>
            /// Flattens all families into one array; the order follows Hashtable enumeration and is
            /// not defined.
            /// </summary>
            public Font[] GetFonts()
            {
                ArrayList fonts = new ArrayList();
                foreach (ArrayList f in _fonts.Values)
                {
                    fonts.AddRange(f);
                }
                return (Font[])fonts.ToArray(typeof(Font));
            }

            private Hashtable _fonts = new Hashtable();
        }

        /// <summary>
        /// Gathers fonts in this order: the style system's default font, the document style tree,
        /// the default, first-page, odd and even page layouts, and then the body's top-level
        /// children.
        /// </summary>
        internal UniqueFonts GetUniqueFonts()
        {
            var uniqueFnts = new UniqueFonts();

            uniqueFnts.AddFont(this.Style.GetDefaultPropValue(Style.c_pidFont) as Font);
            if (_style != null) uniqueFnts.AddStyle(_style);

            if (_pageLayouts.Default != null) uniqueFnts.AddPageLayout(_pageLayouts.Default);

            if (_pageLayouts.FirstPage != null) uniqueFnts.AddPageLayout(_pageLayouts.FirstPage);
            if (_pageLayouts.OddPages != null) uniqueFnts.AddPageLayout(_pageLayouts.OddPages);
            if (_pageLayouts.EvenPages != null) uniqueFnts.AddPageLayout(_pageLayouts.EvenPages);

            if (_body.HasChildren)
            {
                uniqueFnts.AddRenderObjectCollection(_body.Children);
            }

            return uniqueFnts;
        }
        internal Font[] GetFonts()
        {
            return GetUniqueFonts().GetFonts();
        }
        #endregion ** unique fonts


        /// <summary>
        /// Fixed at DefaultCompression; nothing in this class changes it.
        /// </summary>
        internal C1.Zip.CompressionLevelEnum ImageCompressionLevel
        {
            get
            {
                return C1.Zip.CompressionLevelEnum.DefaultCompression;
            }
        }

        #endregion ** methods

        internal DocumentOriginEnum Origin { get { return _origin; } set { _origin = value; } }

        #region ** static serialization stuff

        internal static SerializerBase.Alias[] s_Aliases;

        /// <summary>
        /// C1d gets the field-based Serializer and C1db the NativeSerializer. magicInfo is a flat
        /// list of Type and string pairs: typeof(A), "x", typeof(B), "" registers only A, because
        /// pairs with a null or empty string are skipped. Every alias from the static table is then
        /// registered, so both formats share the same type names and ids.
        /// </summary>
        internal static SerializerBase CreateSerializerStatic(C1DocumentFormatEnum documentFormat, params object[] magicInfo)
        {
            SerializerBase serializer = null;

            switch (documentFormat)
            {
                case C1DocumentFormatEnum.C1d:
                    serializer = new C1.TalreNex.Serialization.Serializer();
                    break;
                case C1DocumentFormatEnum.C1db:
                    serializer = new C1.TalreNex.NativeSerialization.NativeSerializer();
                    break;
            }

            if (magicInfo.Length != 0)
            {
                for (int i = 0; i < magicInfo.Length; i = i + 2)
                {
                    if (!string.IsNullOrEmpty((string)magicInfo[i + 1]))
                        serializer.RegisterMagicInfo((Type)magicInfo[i], (string)magicInfo[i + 1]);
                }
            }

            for (int i = 0; i < s_Aliases.Length; i++)
            {
                serializer.RegisterTypeAlias(s_Aliases[i].Type, s_Aliases[i].Name, s_Aliases[i].Id);
            }

            return serializer;
        }


        #endregion ** static serialization stuff

        #region IDisposable Members

        /// <summary>
        /// Releases only the creation graphics, and a second call does nothing because the field is
        /// nulled. Owned parts and the shared holder are left alone.
        /// </summary>
        public void Dispose()
        {
            if (_creationGraphicsHolder != null)
            {
                _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = null;
            }
        }

        #endregion

        #region Public_Methods

        public bool Generate()
        {
            return true;
        }
        /// <summary>
        /// Restores default settings and empties the parts in place, replacing only DocumentInfo.
        /// The creation graphics holder is kept, so measurement goes on using the current device.
        /// </summary>
        public void Clear()
        {
            SetPropertiesToDefault();
            _documentInfo = new DocumentInfo();
            _style.Clear();
            _body.Clear();
            _outlines.Clear();
            _dictionary.Clear();
            _tags.Clear();
            _pageLayouts.Clear();
        }

        public void Save(string fileName)
        {
            // The format is chosen from the file name by SerializerBase.GetFormat.
            Save(fileName, SerializerBase.GetFormat(fileName));
        }
        /// <summary>
        /// Sets Saving for the whole write, which blocks creation-property changes, and fills
        /// _systemInfo for the field-based serializer. The finally block clears it again and
        /// returns to Ready even if serialization throws.
        /// </summary>
        public void Save(string fileName, C1DocumentFormatEnum documentFormat)
        {
            SetBusyState(BusyStateEnum.Saving);
            try
            {
                _systemInfo = new SystemInfo();
                _systemInfo.Initialize();
                var serializer = CreateSerializer(documentFormat);
                serializer.Serialize(fileName, this, documentFormat);
            }
            finally
            {
                _systemInfo = null;
                SetBusyState(BusyStateEnum.Ready);
            }
        }
        public void Save(Stream stream)
        {
            // A stream has no file name to infer the format from, so this overload always uses
            // C1d.
            Save(stream, C1DocumentFormatEnum.C1d);
        }
        public void Save(Stream stream, C1DocumentFormatEnum documentFormat)
        {
            SetBusyState(BusyStateEnum.Saving);
            try
            {
                _systemInfo = new SystemInfo();
                _systemInfo.Initialize();
                var serializer = CreateSerializer(documentFormat);
                serializer.Serialize(stream, this, documentFormat);
            }
            finally
            {
                _systemInfo = null;
                SetBusyState(BusyStateEnum.Ready);
            }
        }

        #endregion

        #region ** Public_Properties

        /// <summary>
        /// Gets or sets the <see cref="PageNumberingChange"/> object which contain numbering change info for document.
        /// </summary>
        [XmlIgnore, Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageNumberingChange PageNumberingChange
        {
            get { return _pageNumberingChange; }
            set { _pageNumberingChange = value; }
        }

        [XmlAttribute("MaxPages"), DefaultValue(c_DefMaxPages)]
        public int MaxPages
        {
            get { return _maxPages; }
            set { _maxPages = value; }
        }

        [Browsable(false), XmlIgnore]
        public DocumentCreationMode CreationMode { get { return _creationMode; } }

        [Browsable(false), XmlIgnore]
        public BusyStateEnum BusyState { get { return _busyState; } }

        [Browsable(true), XmlAttribute("EmfType"), DefaultValue(c_DefEmfType)]
        public EmfType EmfType
        {
            get { return _emfType; }
            set { _emfType = value; }
        }

        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1OpenXmlSerialization("documentinfo.xml")]
        public DocumentInfo DocumentInfo { get { return _documentInfo; } set { _documentInfo = value; } }

        /// <summary>
        /// Raises ResolvedUnitChanged only on a real change; SetPropertiesToDefault sets the field
        /// through SetResolvedUnit without raising it.
        /// </summary>
        [XmlAttribute("ResolvedUnit"), DefaultValue(UnitTypeEnum.Document)]
        public UnitTypeEnum ResolvedUnit
        {
            get { return _resolvedUnit; }
            set
            {
                if (_resolvedUnit == value)
                    return;
                SetResolvedUnit(value);
                OnResolvedUnitChanged();
            }
        }

        private void SetResolvedUnit(UnitTypeEnum value)
        {
            _resolvedUnit = value;
        }

        /// <summary>
        /// Shortcut to the default layout in PageLayouts; it is XmlIgnore, while PageLayouts
        /// carries the serialization attributes.
        /// </summary>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)), XmlIgnore, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageLayout PageLayout
        {
            get { return _pageLayouts.Default; }
            set { _pageLayouts.Default = value; }
        }

        [Browsable(true), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
        C1OpenXmlSerialization("documentpagelayouts.xml"), C1TypeSerialization(C1TypeSerializationEnum.Content), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DocumentPageLayouts PageLayouts { get { return _pageLayouts; } }

        [XmlAttribute("Stacking"), DefaultValue(c_DefStacking)]
        public StackingRulesEnum Stacking { get { return _stacking; } set { _stacking = value; } }

        [XmlAttribute("DefaultUnit"), DefaultValue(c_DefDefaultUnit)]
        public UnitTypeEnum DefaultUnit
        {
            get { return _defaultUnit; }
            // The equality test runs before the Default check, so setting the current value never
            // throws.
            set
            {
                if (_defaultUnit == value)
                    return;
                if (value == UnitTypeEnum.Default)
                    throw new ArgumentException("UnitTypeEnum.Default can't be specified as DefaultUnit for C1PrintDocument");
                _defaultUnit = value;
                OnDefaultUnitChanged();
            }
        }

        [Browsable(false)]
        [C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("Body")]
        public DocumentBody Body { get { return _body; } }


        [Browsable(true), C1OpenXmlSerialization("tags.xml"), C1TypeSerialization(C1TypeSerializationEnum.Content), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XmlElement("Tags")]
        public TagCollection Tags { get { return _tags; } }

        /// <summary>
        /// Null or empty throws; a non-default value is written by NS_Serialize through
        /// ShouldSerializeTagOpenParen, and the same holds for the close and escape strings below.
        /// </summary>
        [Browsable(true), XmlAttribute("TagOpenParen")]
        public string TagOpenParen
        {
            get { return _tagOpenParen; }
            set
            {
                if (value == null || value.Length == 0)
                    throw new Exception("String identifying the start or end of tag can't be null or empty.");
                _tagOpenParen = value;
            }
        }

        [Browsable(true), XmlAttribute("TagCloseParen")]
        public string TagCloseParen
        {
            get { return _tagCloseParent; }
            set
            {
                if (value == null || value.Length == 0)
                    throw new Exception("String identifying the start or end of tag can't be null or empty.");
                _tagCloseParent = value;
            }
        }

        [Browsable(true), XmlAttribute("TagEscapeString")]
        public string TagEscapeString
        {
            get { return _tagEscapeString; }
            set
            {
                if (value == null || value.Length == 0)
                    throw new Exception("The tag escape string cannot be empty.");
                _tagEscapeString = value;
            }
        }

        /// <summary>
        /// Each boolean option from here on maps to one bit of _flags through GetFlag and SetFlag,
        /// so they are saved and restored together under c_pidFlags.
        /// </summary>
        [XmlAttribute("ThrowExceptionOnError"), DefaultValue(false)]
        public bool ThrowExceptionOnError
        {
            get { return GetFlag(c_flgThrowExceptionOnError); }
            set { SetFlag(c_flgThrowExceptionOnError, value); }
        }

        [XmlAttribute("AllowNonReflowableDocs"), DefaultValue(false)]
        public bool AllowNonReflowableDocs
        {
            get { return GetFlag(c_flgAllowNonReflowableDocs); }
            set { SetFlag(c_flgAllowNonReflowableDocs, value); }
        }

        [XmlAttribute("ClipPage"), DefaultValue(false)]
        public bool ClipPage
        {
            get { return GetFlag(c_flgClipPage); }
            set { SetFlag(c_flgClipPage, value); }
        }

        [XmlAttribute("DisableUserReflow"), DefaultValue(false)]
        public bool DisableUserReflow
        {
            get { return GetFlag(c_flgDisableUserReflow); }
            set { SetFlag(c_flgDisableUserReflow, value); }
        }

        [XmlAttribute("UseGdiPlusTextRendering"), DefaultValue(false)]
        public bool UseGdiPlusTextRendering
        {
            get { return GetFlag(c_flgUseGdiPlusTextRendering); }
            set { SetFlag(c_flgUseGdiPlusTextRendering, value); }
        }

        /// <summary>
        /// When set, OnLongOperation pumps window messages on each progress report.
        /// </summary>
        [XmlAttribute("DoEvents"), DefaultValue(false)]
        public bool DoEvents
        {
            get { return GetFlag(c_flgDoEvents); }
            set { SetFlag(c_flgDoEvents, value); }
        }

        [Browsable(false), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("Style"), C1ReferenceDest]
        public Style Style { get { return _style; } }

        [Browsable(false), C1OpenXmlSerialization("outlines.xml"), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("Outlines"), C1CollectionSerialization(false, true)]
        public OutlineNodeCollection Outlines { get { return _outlines; } }

        [Browsable(false), C1OpenXmlSerialization("dictionary.xml"), C1TypeSerialization(C1TypeSerializationEnum.Content), XmlElement("Dictionary")]
        public Dictionary Dictionary { get { return _dictionary; } }

        [XmlAttribute("AddWarningsWhenErrorInScript"), DefaultValue(false)]
        public bool AddWarningsWhenErrorInScript
        {
            get { return GetFlag(c_flgAddWarningsWhenErrorInScript); }
            set { SetFlag(c_flgAddWarningsWhenErrorInScript, value); }
        }

        [XmlAttribute("ShowTagsInputDialog"), DefaultValue(false)]
        public bool ShowTagsInputDialog
        {
            get { return GetFlag(c_flgShowTagsInputDialog); }
            set { SetFlag(c_flgShowTagsInputDialog, value); }
        }

        [XmlIgnore, Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type TagsInputDialogClass { get { return _tagsInputDialogClassName; } set { _tagsInputDialogClassName = value; } }
        /// <summary>
        /// Null or empty clears the type; otherwise the name is resolved with Utils.FindType. The
        /// getter returns the full type name, or an empty string when no type is set.
        /// </summary>
        [XmlAttribute("TagsInputDialogClassName")]
        [Browsable(true)]
        public string TagsInputDialogClassName
        {
            get { return _tagsInputDialogClassName == null ? string.Empty : _tagsInputDialogClassName.FullName; }
            set
            {
                if (value == null || value.Length <= 0)
                {
                    _tagsInputDialogClassName = null;
                    return;
                }
                _tagsInputDialogClassName = Utils.FindType(value);
            }
        }

        #endregion ** Properties

        #region ** flags processing

        /// <summary>
        /// True when any bit of the mask is set; every mask passed in this class is a single bit.
        /// </summary>
        private bool GetFlag(int flagMask)
        {
            return (_flags & flagMask) != 0;
        }
        /// <summary>
        /// ORs the mask in, or clears it with AND NOT: flags 4 with ClipPage set become 4 | 32 =
        /// 36, and clearing it gives 36 &amp; ~32 = 4.
        /// </summary>
        private void SetFlag(int flagMask, bool value)
        {
            _flags = value ? _flags | flagMask : _flags & ~flagMask;
        }

        /// <summary>
        /// Resets scalar settings only and leaves the parts alone; the flags become Reflowable
        /// alone. Zeroing _deserializedCreationDpi makes the next InitCreationGraphics that runs
        /// treat the document as new.
        /// </summary>
        private void SetPropertiesToDefault()
        {
            _origin = c_DefOrigin;
            _stacking = c_DefStacking;
            _defaultUnit = c_DefDefaultUnit;
            SetResolvedUnit(c_DefResolvedUnit);
            _flags = 0;
            SetFlag(c_flgReflowable, true);

            _tagOpenParen = c_DefTagOpenParen;
            _tagCloseParent = c_DefTagCloseParen;
            _tagEscapeString = c_DefTagEscapeString;
            _emfType = c_DefEmfType;
            _creationMode = DocumentCreationMode.Unknown;
            _deserializedCreationDpi = 0;
            _maxPages = c_DefMaxPages;
        }
        #endregion ** flags processing


        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static bool BuildSerializerLog { get { return s_BuildSerializerLog; } set { s_BuildSerializerLog = value; } }

        #region ** events

        public event EventHandler DefaultUnitChanged { add { _defaultUnitChanged += value; } remove { _defaultUnitChanged -= value; } }
        public event EventHandler ResolvedUnitChanged { add { _resolvedUnitChanged += value; } remove { _resolvedUnitChanged -= value; } }
        public event LongOperationEventHandler LongOperation { add { _longOperation += value; } remove { _longOperation -= value; } }
        public event EventHandler BusyStateChanged { add { _busyStateChanged += value; } remove { _busyStateChanged -= value; } }
        #endregion ** events

        #region ** interface implementation
        #region IStyleOwner Members
        /// <summary>
        /// As a style owner, the document supplies no property values and no ambient parent, so the
        /// three lookups return null; only its own Style is exposed.
        /// </summary>
        object IStyleOwner.GetProp(int propKey, IScriptContext context)
        {
            return null;
        }
        object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }
        object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }
        IStyleOwner IStyleOwner.AmbientParent { get { return null; } }
        bool IStyleOwner.HasStyle { get { return _style != null; } }
        Style IStyleOwner.Style { get { return _style; } }
        #endregion

        #region ICollectionOwner Members
        /// <summary>
        /// Collection change notifications are accepted and ignored.
        /// </summary>
        void ICollectionOwner.OnClear(object sender) { }
        void ICollectionOwner.OnClearComplete(object sender) { }
        void ICollectionOwner.OnInsert(object sender, int index, object item) { }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item) { }
        void ICollectionOwner.OnRemove(object sender, int index, object item) { }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item) { }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue) { }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue) { }
        #endregion

        #region ** IC1FormatVersionProvider interface implementation

        /// <summary>
        /// Reports the static format version built from c_DocumentVersion and c_AssemblyVersion.
        /// </summary>
        C1FormatVersion IC1FormatVersionProvider.GetFormatVersion()
        {
            return FormatVersion;
        }

        #endregion ** IC1FormatVersionProvider interface implementation

        #region ** IC1NativeSerializable

        /// <summary>
        /// The native serialization entry points forward to the virtual NS_ methods, so a subclass
        /// can override what is written and read.
        /// </summary>
        void IC1NativeSerializable.Serialize(C1.TalreNex.NativeSerialization.C1WriterBase writer)
        {
            NS_Serialize(writer);
        }
        void IC1NativeSerializable.Deserialize(C1.TalreNex.NativeSerialization.C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

        #endregion ** IC1NativeSerializable

        #endregion ** interface implementation
        /// <summary>
        /// String form of the format-version part of s_FormatVersion.
        /// </summary>
        public static string DocumentFormatVersion { get { return s_FormatVersion.FormatVersion.ToString(); } }

        public static C1FormatVersion FormatVersion { get { return s_FormatVersion; } }
    }
}
