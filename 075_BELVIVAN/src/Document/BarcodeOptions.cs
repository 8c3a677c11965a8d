/*
 * Holds the settings that shape a barcode: a few scalar values such as checksum, caption grouping,
 * alignment and direction, plus one owned option object per symbology and one for sizing. Every
 * setter that changes a value calls OnPropertyChanged, which forwards to the INotify sink held in
 * Notify. Each child option object is given this instance through SetNotify, and ChangeValue calls
 * that reach this instance are forwarded upward the same way. Persistence goes through static
 * property tables that map a key to a writer delegate and a reader delegate, with a small wrapper
 * serializer per child type. ShouldSerialize, Reset, AssignFrom and the property tables each walk
 * the same set of fields, so a new setting has to be added to every one of them.
 */
using C1.BarCode;
using BELVIVAN.Document.Serialization;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SmartAssembly.Attributes;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Owns its child option objects. The constructor creates them, and the typed setters swap them
    /// while moving the notification link from the old object to the new one.
    /// </summary>
    public class BarcodeOptions : ICloneable, INotify, IC1Serializable
    {
        #region Defaults

        private const double c_DefNarrowBarWidth = 15d;
        /// <summary>
        /// These constants are used in several places at once: the field initialisers or Reset, the
        /// DefaultValue attributes on the properties, the default argument passed to the writer in
        /// PropsTable, and the comparisons in ShouldSerialize. Changing one therefore changes what
        /// counts as the default everywhere.
        /// </summary>
        private const TextAlignment c_DefTextAlign = TextAlignment.Center;
        private const BarCodeDirection c_DefBarcodeDirection = BarCodeDirection.LeftToRight;
        private const BarCodeCaptionPosition c_DefCaptionPosition = BarCodeCaptionPosition.None;
        private const bool c_DefCaptionGrouping = true;
        private const bool c_DefCheckSumEnabled = true;

        #endregion Defaults

        #region Fields

        /// <summary>
        /// These three fields start from their default constants here, and Reset writes the same
        /// constants back.
        /// </summary>
        private bool _checkSumEnabled = c_DefCheckSumEnabled;
        private bool _captionGrouping = c_DefCaptionGrouping;
        private TextAlignment _textAlign = c_DefTextAlign;
        /// <summary>
        /// Starts empty rather than null. ShouldSerializeSupplementNumber treats both as unset, and
        /// the setter can still store null.
        /// </summary>
        private string _supplementNumber = string.Empty;
        private BarCodeDirection _barcodeDirection;
        private BarCodeCaptionPosition _captionPosition;
        /// <summary>
        /// After the constructor, child option objects are never null. Every typed setter rejects
        /// null with ArgumentNullException, so ShouldSerialize, Reset and AssignFrom call into them
        /// without checks.
        /// </summary>
        private BarcodeSizeOptions _sizeOptions;
        private QRCodeOptions _qrCodeOptions;
        private Code49Options _code49Options;
        private PDF417Options _pdf417Options;
        private MicroPDF417Options _microPDF417Options;
        private GS1CompositeOptions _gs1CompositeOptions;
        private RssExpandedStackedOptions _rssExpandedStackedOptions;
        private DataMatrixOptions _dataMatrixOptions;
        /// <summary>
        /// Parent sink set through Notify. It may be null, in which case OnPropertyChanged does
        /// nothing.
        /// </summary>
        private INotify _notify;

        #endregion Fields

        /// <summary>
        /// Creates each child and registers this instance as its sink, so that the child can report
        /// its own changes through INotify.ChangeValue below.
        /// </summary>
        public BarcodeOptions()
        {
            // Each child is linked immediately after it is created, so no child of this instance
            // exists without this instance as its sink.
            _sizeOptions = new BarcodeSizeOptions();
            _sizeOptions.SetNotify(this);

            _qrCodeOptions = new QRCodeOptions();
            _qrCodeOptions.SetNotify(this);
            _code49Options = new Code49Options();
            _code49Options.SetNotify(this);
            _pdf417Options = new PDF417Options();
            _pdf417Options.SetNotify(this);
            _microPDF417Options = new MicroPDF417Options();
            _microPDF417Options.SetNotify(this);
            _gs1CompositeOptions = new GS1CompositeOptions();
            _gs1CompositeOptions.SetNotify(this);
            _rssExpandedStackedOptions = new RssExpandedStackedOptions();
            _rssExpandedStackedOptions.SetNotify(this);
            _dataMatrixOptions = new DataMatrixOptions();
            _dataMatrixOptions.SetNotify(this);
        }

        #region Serializer types

        #region IC1Serializable

        /// <summary>
        /// One table is shared by all BarcodeOptions instances. It holds only delegates that
        /// receive the target object as a parameter, so no per-instance state lives in it.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Each RegisterProp call pairs a stored key with a writer delegate (w, o) and a reader
        /// delegate (r, o), where o is the BarcodeOptions being saved or loaded. The string
        /// constants are the persisted keys, so changing their text changes the stored format.
        /// </summary>
        internal class PropsTable : C1PropsTable<BarcodeOptions>
        {
            private const string c_CheckSumEnabled = "CheckSumEnabled";
            private const string c_CaptionGrouping = "CaptionGrouping";
            private const string c_TextAlign = "TextAlign";
            private const string c_SupplementNumber = "SupplementNumber";
            private const string c_BarCodeDirection = "BarCodeDirection";
            private const string c_CaptionPosition = "CaptionPosition";
            private const string c_SizeOptions = "SizeOptions";
            private const string c_Code49 = "Code49";
            private const string c_PDF417 = "PDF417";
            private const string c_QRCode = "QRCode";
            private const string c_RssExpandedStacked = "RssExpandedStacked";
            private const string c_DataMatrix = "DataMatrix";
            private const string c_MicroPDF417 = "MicroPDF417";
            private const string c_GS1Composite = "GS1Composite";

            /// <summary>
            /// Runs when the static s_PropsTable field is initialised, not once per BarcodeOptions
            /// instance.
            /// </summary>
            public PropsTable()
            {
                // Scalar writers receive the same default constant that ShouldSerialize compares
                // with. Readers assign through the public setters, so each loaded value that
                // differs from the current one raises OnPropertyChanged.
                RegisterProp(
                    c_CheckSumEnabled,
                    (w, o) => { w.WriteBool(c_CheckSumEnabled, o.CheckSumEnabled, c_DefCheckSumEnabled); },
                    (r, o) => { o.CheckSumEnabled = r.ReadBool(); }
                );
                RegisterProp(
                    c_CaptionGrouping,
                    (w, o) => { w.WriteBool(c_CaptionGrouping, o.CaptionGrouping, c_DefCaptionGrouping); },
                    (r, o) => { o.CaptionGrouping = r.ReadBool(); }
                );
                // TextAlignment is the WPF enum from System.Windows. It is stored through the
                // generic enum write and read calls.
                RegisterProp(
                    c_TextAlign, 
                    (w, o) => { w.WriteEnum(c_TextAlign, o.TextAlign, c_DefTextAlign); },
                    (r, o) => { o.TextAlign = r.ReadEnum<TextAlignment>(); }
                );
                // Uses WriteIfNotNullOrEmpty instead of a default constant. The unset state for
                // this field is null or empty, as ShouldSerializeSupplementNumber shows.
                RegisterProp(
                    c_SupplementNumber,
                    (w, o) => { w.WriteIfNotNullOrEmpty(c_SupplementNumber, o.SupplementNumber); },
                    (r, o) => { o.SupplementNumber = r.ReadString(); }
                );
                RegisterProp(
                    c_BarCodeDirection,
                    (w, o) => { w.WriteEnum(c_BarCodeDirection, o.BarCodeDirection, c_DefBarcodeDirection); },
                    (r, o) => { o.BarCodeDirection = r.ReadEnum<BarCodeDirection>(); }
                );
                RegisterProp(
                    c_CaptionPosition,
                    (w, o) => { w.WriteEnum(c_CaptionPosition, o.CaptionPosition, c_DefCaptionPosition); },
                    (r, o) => { o.CaptionPosition = r.ReadEnum<BarCodeCaptionPosition>(); }
                );
                // A child object is written as a nested object only when its own ShouldSerialize
                // reports a non-default value. On reading, the wrapper is built around the
                // existing o.SizeOptions, so values are filled into the object this instance
                // already owns. Its SetNotify link therefore stays in place, and no setter
                // replaces the child.
                RegisterProp(
                    c_SizeOptions,
                    (w, o) => { if (o.SizeOptions.ShouldSerialize()) w.WriteObject(c_SizeOptions, new BarcodeSizeOptionsSerializer(o.SizeOptions)); },
                    (r, o) => { r.ReadObject(new BarcodeSizeOptionsSerializer(o.SizeOptions)); }
                );
                // Every symbology child below follows the same pattern: a wrapper built around the
                // live child object, written only when that child reports non-default values and
                // read back into the same object.
                RegisterProp(
                    c_Code49,
                    (w, o) => { if (o.Code49.ShouldSerialize()) w.WriteObject(c_Code49, new Code49OptionsSerializer(o.Code49)); },
                    (r, o) => { r.ReadObject(new Code49OptionsSerializer(o.Code49)); }
                );
                RegisterProp(
                    c_PDF417,
                    (w, o) => { if (o.PDF417.ShouldSerialize()) w.WriteObject(c_PDF417, new PDF417OptionsSerializer(o.PDF417)); },
                    (r, o) => { r.ReadObject(new PDF417OptionsSerializer(o.PDF417)); }
                );
                RegisterProp(
                    c_QRCode,
                    (w, o) => { if (o.QRCode.ShouldSerialize()) w.WriteObject(c_QRCode, new QRCodeOptionsSerializer(o.QRCode)); },
                    (r, o) => { r.ReadObject(new QRCodeOptionsSerializer(o.QRCode)); }
                );
                RegisterProp(
                    c_RssExpandedStacked,
                    (w, o) => { if (o.RssExpandedStacked.ShouldSerialize()) w.WriteObject(c_RssExpandedStacked, new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked)); },
                    (r, o) => { r.ReadObject(new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked)); }
                );
                RegisterProp(
                    c_DataMatrix,
                    (w, o) => { if (o.DataMatrix.ShouldSerialize()) w.WriteObject(c_DataMatrix, new DataMatrixOptionsSerializer(o.DataMatrix)); },
                    (r, o) => { r.ReadObject(new DataMatrixOptionsSerializer(o.DataMatrix)); }
                );
                RegisterProp(
                    c_MicroPDF417,
                    (w, o) => { if (o.MicroPDF417.ShouldSerialize()) w.WriteObject(c_MicroPDF417, new MicroPDF417OptionsSerializer(o.MicroPDF417)); },
                    (r, o) => { r.ReadObject(new MicroPDF417OptionsSerializer(o.MicroPDF417)); }
                );
                RegisterProp(
                    c_GS1Composite,
                    (w, o) => { if (o.GS1Composite.ShouldSerialize()) w.WriteObject(c_GS1Composite, new GS1CompositeOptionsSerializer(o.GS1Composite)); },
                    (r, o) => { r.ReadObject(new GS1CompositeOptionsSerializer(o.GS1Composite)); }
                );
            }
        }

        /// <summary>
        /// Virtual so that a derived options type can return its own table. Serialize and
        /// Deserialize both go through this call rather than using s_PropsTable directly.
        /// </summary>
        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Hands this instance to the table returned by GetPropsTable, whose registered writer
        /// delegates produce the actual output.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        /// <summary>
        /// Reads into this existing instance rather than creating a new one. The nested wrappers
        /// registered in PropsTable fill the child objects in place.
        /// </summary>
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        /// <summary>
        /// Empty. Property reading for this type is done by the reader delegates registered in
        /// PropsTable, reached through Deserialize.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        #endregion IC1Serializable

        /// <summary>
        /// Base for the per-child wrappers. It stores the child as BarCodeOptionsBase, and each
        /// derived wrapper exposes a typed Options view over it and overrides GetPropsTable with a
        /// table of that child's properties.
        /// </summary>
        private class BarCodeOptionsBaseSerializer : IC1Serializable
        {
            /// <summary>
            /// Set only by the one-argument constructor. It stays null when the parameterless
            /// constructor is used.
            /// </summary>
            public BarCodeOptionsBase Options;

            public BarCodeOptionsBaseSerializer(BarCodeOptionsBase options)
            {
                Options = options;
            }

            /// <summary>
            /// Leaves Options null. The derived typed Options getters then substitute a new child
            /// object that is not linked to any BarcodeOptions.
            /// </summary>
            public BarCodeOptionsBaseSerializer()
            {
            }

            #region IC1Serializable

            /// <summary>
            /// The nested PropsTable&lt;T&gt; declares no properties of its own. The useful keys
            /// come from the derived wrappers' tables, returned by their GetPropsTable overrides.
            /// </summary>
            private static readonly PropsTable<BarCodeOptionsBaseSerializer> s_PropsTable = new PropsTable<BarCodeOptionsBaseSerializer>();

            internal class PropsTable<T> : C1PropsTable<T>
                where T : BarCodeOptionsBaseSerializer
            {
            }

            /// <summary>
            /// Overridden by each derived wrapper. The explicit Serialize and Deserialize below
            /// make a virtual call, so the derived table is the one actually used.
            /// </summary>
            internal virtual IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            void IC1Serializable.Serialize(C1WriterBase writer)
            {
                GetPropsTable().Serialize(writer, this);
            }

            void IC1Serializable.Deserialize(C1ReaderBase reader)
            {
                GetPropsTable().Deserialize(reader, this);
            }

            void IC1Serializable.ReadProp(C1ReaderBase reader)
            {
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Wraps the BarcodeSizeOptions owned by a BarcodeOptions so that it can be nested under
        /// the SizeOptions key.
        /// </summary>
        private class BarcodeSizeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public BarcodeSizeOptionsSerializer(BarcodeSizeOptions options)
                : base(options)
            {
            }

            public BarcodeSizeOptionsSerializer()
            {
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            private BarcodeSizeOptions _options;
            /// <summary>
            /// Hides the base field with a typed view. The first call casts base.Options and caches
            /// it in _options. If the wrapper was built without an object, a fresh
            /// BarcodeSizeOptions is created and cached instead, so the reader and writer delegates
            /// never see null.
            /// </summary>
            public BarcodeSizeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    // base.Options reaches the base-class field that this property hides by name.
                    // The cast can only fail if that field holds another options type, which the
                    // typed constructor rules out.
                    _options = (BarcodeSizeOptions)base.Options;
                    // Reached only when the wrapper was built with the parameterless constructor
                    // or a null argument. The object created here is not linked to any
                    // BarcodeOptions.
                    if (_options == null)
                        _options = new BarcodeSizeOptions();
                    return _options;
                }
            }

            /// <summary>
            /// Returns the size table so that the inherited IC1Serializable methods, which call
            /// GetPropsTable, pick up the properties registered here.
            /// </summary>
            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            /// <summary>
            /// Keys and delegates for the size child. Unlike the symbology tables below, each
            /// writer here also passes a default value as its third argument.
            /// </summary>
            private new class PropsTable : C1PropsTable<BarcodeSizeOptionsSerializer>
            {
                private const string c_ModuleSize = "ModuleSize";
                private const string c_NarrowWideRatio = "NarrowWideRatio";
                private const string c_SizeMode = "SizeMode";
                private const string c_BarHeight = "BarHeight";
                private const string c_SupplementSpacing = "SupplementSpacing";

                public PropsTable()
                {
                    // Readers assign through o.Options, that is, straight into the live child when
                    // the wrapper was built around one.
                    RegisterProp(
                        c_ModuleSize, 
                        (w, o) => { w.WriteDouble(c_ModuleSize, o.Options.ModuleSize, 0d); },
                        (r, o) => { o.Options.ModuleSize = r.ReadDouble(); }
                    );
                    RegisterProp(
                        c_NarrowWideRatio,
                        (w, o) => { w.WriteDouble(c_NarrowWideRatio, o.Options.NarrowWideRatio, 2d); },
                        (r, o) => { o.Options.NarrowWideRatio = r.ReadDouble(); }
                    );
                    RegisterProp(
                        c_SizeMode,
                        (w, o) => { w.WriteEnum(c_SizeMode, o.Options.SizeMode, BarcodeSizeMode.Normal); },
                        (r, o) => { o.Options.SizeMode = r.ReadEnum<BarcodeSizeMode>(); }
                    );
                    RegisterProp(
                        c_BarHeight,
                        (w, o) => { w.WriteDouble(c_BarHeight, o.Options.BarHeight, 720d); },
                        (r, o) => { o.Options.BarHeight = r.ReadDouble(); }
                    );
                    RegisterProp(
                        c_SupplementSpacing,
                        (w, o) => { w.WriteDouble(c_SupplementSpacing, o.Options.SupplementSpacing, 150d); },
                        (r, o) => { o.Options.SupplementSpacing = r.ReadDouble(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Wraps Code49Options for nesting under the Code49 key. Its Options getter follows the
        /// same cast, cache or create pattern as the size wrapper.
        /// </summary>
        private class Code49OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public Code49OptionsSerializer(Code49Options options)
                : base(options)
            {
            }

            public Code49OptionsSerializer()
            {
            }

            private Code49Options _options;

            public Code49Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (Code49Options)base.Options;
                    if (_options == null)
                        _options = new Code49Options();
                    return _options;
                }
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            /// <summary>
            /// Registers only Grouping and Group, and these writers pass no default value, unlike
            /// the scalar writers of the outer table.
            /// </summary>
            private new class PropsTable : C1PropsTable<Code49OptionsSerializer>
            {
                private const string c_Grouping = "Grouping";
                private const string c_Group = "Group";
                private const string c_SizeMode = "SizeMode";
                private const string c_BarHeight = "BarHeight";
                private const string c_SupplementSpacing = "SupplementSpacing";

                public PropsTable()
                {
                    RegisterProp(
                        c_Grouping,
                        (w, o) => { w.WriteBool(c_Grouping, o.Options.Grouping); },
                        (r, o) => { o.Options.Grouping = r.ReadBool(); }
                    );
                    RegisterProp(
                        c_Group,
                        (w, o) => { w.WriteInt(c_Group, o.Options.Group); },
                        (r, o) => { o.Options.Group = r.ReadInt(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Persists Column, Row, ErrorLevel and Type of the PDF417 child. ErrorLevel is stored as
        /// an int here, whereas the QR code table stores its ErrorLevel through the enum calls.
        /// </summary>
        private class PDF417OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public PDF417OptionsSerializer(PDF417Options options)
                : base(options)
            {
            }

            public PDF417OptionsSerializer()
            {
            }
            
            private PDF417Options _options;

            /// <summary>
            /// The same lazy typed view as the other wrappers. The first access fixes the object
            /// used for the rest of the wrapper's lifetime.
            /// </summary>
            public PDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (PDF417Options)base.Options;
                    if (_options == null)
                        _options = new PDF417Options();
                    return _options;
                }
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private new class PropsTable : C1PropsTable<PDF417OptionsSerializer>
            {
                private const string c_Column = "Column";
                private const string c_Row = "Row";
                private const string c_ErrorLevel = "ErrorLevel";
                private const string c_Type = "Type";

                public PropsTable()
                {
                    RegisterProp(
                        c_Column,
                        (w, o) => { w.WriteInt(c_Column, o.Options.Column); },
                        (r, o) => { o.Options.Column = r.ReadInt(); }
                    );
                    RegisterProp(
                        c_Row,
                        (w, o) => { w.WriteInt(c_Row, o.Options.Row); },
                        (r, o) => { o.Options.Row = r.ReadInt(); }
                    );
                    RegisterProp(
                        c_ErrorLevel,
                        (w, o) => { w.WriteInt(c_ErrorLevel, o.Options.ErrorLevel); },
                        (r, o) => { o.Options.ErrorLevel = r.ReadInt(); }
                    );
                    // ReadEnum<PDF417Type> names the target enum type on reading, so the stored
                    // value is read back as exactly that enum.
                    RegisterProp(
                        c_Type,
                        (w, o) => { w.WriteEnum(c_Type, o.Options.Type); },
                        (r, o) => { o.Options.Type = r.ReadEnum<PDF417Type>(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Persists seven QR code settings. The text Encoding is stored through the dedicated
        /// WriteEncoding and ReadEncoding calls rather than as a plain string.
        /// </summary>
        private class QRCodeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public QRCodeOptionsSerializer(QRCodeOptions options)
                : base(options)
            {
            }

            public QRCodeOptionsSerializer()
            {
            }

            private QRCodeOptions _options;

            public QRCodeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (QRCodeOptions)base.Options;
                    if (_options == null)
                        _options = new QRCodeOptions();
                    return _options;
                }
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private new class PropsTable : C1PropsTable<QRCodeOptionsSerializer>
            {
                private const string c_Model = "Model";
                private const string c_ErrorLevel = "ErrorLevel";
                private const string c_Version = "Version";
                private const string c_Mask = "Mask";
                private const string c_Connection = "Connection";
                private const string c_ConnectionNumber = "ConnectionNumber";
                private const string c_Encoding = "Encoding";

                public PropsTable()
                {
                    RegisterProp(
                        c_Model,
                        (w, o) => { w.WriteEnum(c_Model, o.Options.Model); },
                        (r, o) => { o.Options.Model = r.ReadEnum<QRCodeModel>(); }
                    );
                    RegisterProp(
                        c_ErrorLevel,
                        (w, o) => { w.WriteEnum(c_ErrorLevel, o.Options.ErrorLevel); },
                        (r, o) => { o.Options.ErrorLevel = r.ReadEnum<QRCodeErrorLevel>(); }
                    );
                    // Version is stored as an integer, while Model, ErrorLevel and Mask use the
                    // enum calls.
                    RegisterProp(
                        c_Version,
                        (w, o) => { w.WriteInt(c_Version, o.Options.Version); },
                        (r, o) => { o.Options.Version = r.ReadInt(); }
                    );
                    RegisterProp(
                        c_Mask,
                        (w, o) => { w.WriteEnum(c_Mask, o.Options.Mask); },
                        (r, o) => { o.Options.Mask = r.ReadEnum<QRCodeMask>(); }
                    );
                    RegisterProp(
                        c_Connection,
                        (w, o) => { w.WriteBool(c_Connection, o.Options.Connection); },
                        (r, o) => { o.Options.Connection = r.ReadBool(); }
                    );
                    // ConnectionNumber has its own key. The delegate calls WriteInt for it
                    // regardless of what Connection holds.
                    RegisterProp(
                        c_ConnectionNumber,
                        (w, o) => { w.WriteInt(c_ConnectionNumber, o.Options.ConnectionNumber); },
                        (r, o) => { o.Options.ConnectionNumber = r.ReadInt(); }
                    );
                    RegisterProp(
                        c_Encoding,
                        (w, o) => { w.WriteEncoding(c_Encoding, o.Options.Encoding); },
                        (r, o) => { o.Options.Encoding = r.ReadEncoding(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Wraps the RSS expanded stacked child, whose table registers a single value, RowCount.
        /// </summary>
        private class RssExpandedStackedOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public RssExpandedStackedOptionsSerializer(RssExpandedStackedOptions options)
                : base(options)
            {
            }

            public RssExpandedStackedOptionsSerializer()
            {
            }

            private RssExpandedStackedOptions _options;

            public RssExpandedStackedOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (RssExpandedStackedOptions)base.Options;
                    if (_options == null)
                        _options = new RssExpandedStackedOptions();
                    return _options;
                }
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private new class PropsTable : C1PropsTable<RssExpandedStackedOptionsSerializer>
            {
                private const string c_RowCount = "RowCount";

                public PropsTable()
                {
                    RegisterProp(
                        c_RowCount,
                        (w, o) => { w.WriteInt(c_RowCount, o.Options.RowCount); },
                        (r, o) => { o.Options.RowCount = r.ReadInt(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Persists the ECC mode, the symbol sizes for both ECC families, the encoding mode and the
        /// structured-append settings of the Data Matrix child.
        /// </summary>
        private class DataMatrixOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public DataMatrixOptionsSerializer(DataMatrixOptions options)
                : base(options)
            {
            }

            public DataMatrixOptionsSerializer()
            {
            }

            private DataMatrixOptions _options;

            public DataMatrixOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (DataMatrixOptions)base.Options;
                    if (_options == null)
                        _options = new DataMatrixOptions();
                    return _options;
                }
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private new class PropsTable : C1PropsTable<DataMatrixOptionsSerializer>
            {
                private const string c_EccMode = "EccMode";
                private const string c_Ecc200SymbolSize = "Ecc200SymbolSize";
                private const string c_Ecc200EncodingMode = "Ecc200EncodingMode";
                private const string c_Ecc000_140SymbolSize = "Ecc000_140SymbolSize";
                private const string c_StructuredAppend = "StructuredAppend";
                private const string c_StructureNumber = "StructureNumber";
                private const string c_FileIdentifier = "FileIdentifier";

                public PropsTable()
                {
                    // Both symbol-size values are written and read whatever EccMode is set to,
                    // because these delegates never look at EccMode.
                    RegisterProp(
                        c_EccMode,
                        (w, o) => { w.WriteEnum(c_EccMode, o.Options.EccMode); },
                        (r, o) => { o.Options.EccMode = r.ReadEnum<DataMatrixEccMode>(); }
                    );
                    RegisterProp(
                        c_Ecc200SymbolSize,
                        (w, o) => { w.WriteEnum(c_Ecc200SymbolSize, o.Options.Ecc200SymbolSize); },
                        (r, o) => { o.Options.Ecc200SymbolSize = r.ReadEnum<DataMatrixEcc200SymbolSize>(); }
                    );
                    RegisterProp(
                        c_Ecc200EncodingMode,
                        (w, o) => { w.WriteEnum(c_Ecc200EncodingMode, o.Options.Ecc200EncodingMode); },
                        (r, o) => { o.Options.Ecc200EncodingMode = r.ReadEnum<DataMatrixEcc200EncodingMode>(); }
                    );
                    RegisterProp(
                        c_Ecc000_140SymbolSize,
                        (w, o) => { w.WriteEnum(c_Ecc000_140SymbolSize, o.Options.Ecc000_140SymbolSize); },
                        (r, o) => { o.Options.Ecc000_140SymbolSize = r.ReadEnum<DataMatrixEcc000_140SymbolSize>(); }
                    );
                    RegisterProp(
                        c_StructuredAppend,
                        (w, o) => { w.WriteBool(c_StructuredAppend, o.Options.StructuredAppend); },
                        (r, o) => { o.Options.StructuredAppend = r.ReadBool(); }
                    );
                    RegisterProp(
                        c_StructureNumber,
                        (w, o) => { w.WriteInt(c_StructureNumber, o.Options.StructureNumber); },
                        (r, o) => { o.Options.StructureNumber = r.ReadInt(); }
                    );
                    // Written and read with the byte-sized calls, unlike StructureNumber above,
                    // which uses the int calls.
                    RegisterProp(
                        c_FileIdentifier,
                        (w, o) => { w.WriteByte(c_FileIdentifier, o.Options.FileIdentifier); },
                        (r, o) => { o.Options.FileIdentifier = r.ReadByte(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Persists the compaction mode, the version and the three segment values FileID,
        /// SegmentCount and SegmentIndex of the MicroPDF417 child.
        /// </summary>
        private class MicroPDF417OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public MicroPDF417OptionsSerializer(MicroPDF417Options options)
                : base(options)
            {
            }

            public MicroPDF417OptionsSerializer()
            {
            }

            private MicroPDF417Options _options;

            public MicroPDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (MicroPDF417Options)base.Options;
                    if (_options == null)
                        _options = new MicroPDF417Options();
                    return _options;
                }
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private new class PropsTable : C1PropsTable<MicroPDF417OptionsSerializer>
            {
                private const string c_CompactionMode = "CompactionMode";
                private const string c_FileID = "FileID";
                private const string c_SegmentCount = "SegmentCount";
                private const string c_SegmentIndex = "SegmentIndex";
                private const string c_Version = "Version";

                public PropsTable()
                {
                    RegisterProp(
                        c_CompactionMode,
                        (w, o) => { w.WriteEnum(c_CompactionMode, o.Options.CompactionMode); },
                        (r, o) => { o.Options.CompactionMode = r.ReadEnum<MicroPDF417SymbolCompactionMode>(); }
                    );
                    RegisterProp(
                        c_FileID,
                        (w, o) => { w.WriteInt(c_FileID, o.Options.FileID); },
                        (r, o) => { o.Options.FileID = r.ReadInt(); }
                    );
                    // SegmentCount and SegmentIndex are stored as independent integers. No
                    // relation between them is checked here.
                    RegisterProp(
                        c_SegmentCount,
                        (w, o) => { w.WriteInt(c_SegmentCount, o.Options.SegmentCount); },
                        (r, o) => { o.Options.SegmentCount = r.ReadInt(); }
                    );
                    RegisterProp(
                        c_SegmentIndex,
                        (w, o) => { w.WriteInt(c_SegmentIndex, o.Options.SegmentIndex); },
                        (r, o) => { o.Options.SegmentIndex = r.ReadInt(); }
                    );
                    RegisterProp(
                        c_Version,
                        (w, o) => { w.WriteEnum(c_Version, o.Options.Version); },
                        (r, o) => { o.Options.Version = r.ReadEnum<MicroPDF417SymbolVersion>(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        /// <summary>
        /// Persists the composite Type and the Value string of the GS1 composite child. Value goes
        /// through WriteString, not the null-or-empty variant used for SupplementNumber.
        /// </summary>
        private class GS1CompositeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public GS1CompositeOptionsSerializer(GS1CompositeOptions options)
                : base(options)
            {
            }

            public GS1CompositeOptionsSerializer()
            {
            }

            private GS1CompositeOptions _options;

            public GS1CompositeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;
                    _options = (GS1CompositeOptions)base.Options;
                    if (_options == null)
                        _options = new GS1CompositeOptions();
                    return _options;
                }
            }

            #region IC1Serializable

            private static readonly PropsTable s_PropsTable = new PropsTable();

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            private new class PropsTable : C1PropsTable<GS1CompositeOptionsSerializer>
            {
                private const string c_Type = "Type";
                private const string c_Value = "Value";

                public PropsTable()
                {
                    RegisterProp(
                        c_Type,
                        (w, o) => { w.WriteEnum(c_Type, o.Options.Type); },
                        (r, o) => { o.Options.Type = r.ReadEnum<GS1CompositeType>(); }
                    );
                    RegisterProp(
                        c_Value,
                        (w, o) => { w.WriteString(c_Value, o.Options.Value); },
                        (r, o) => { o.Options.Value = r.ReadString(); }
                    );
                }
            }

            #endregion IC1Serializable
        }

        #endregion Serializer types

        /// <summary>
        /// Recomputed from BarCodeDirection on every read. TopToBottom or BottomToTop gives true,
        /// while LeftToRight or any other direction value gives false.
        /// </summary>
        internal bool IsVertical
        {
            get
            {
                return BarCodeDirection == BarCodeDirection.BottomToTop ||
                       BarCodeDirection == BarCodeDirection.TopToBottom;
            }
        }

        #region ShouldSerialize/Reset

        /// <summary>
        /// Reports whether anything differs from the defaults, checking the scalars first and then
        /// each child through its own ShouldSerialize. Evaluation stops at the first difference.
        /// For example, with CheckSumEnabled true and CaptionGrouping false, the second test
        /// already returns true and no child is asked.
        /// </summary>
        public bool ShouldSerialize()
        {
            return !_checkSumEnabled ||
                   !_captionGrouping ||
                   _textAlign != c_DefTextAlign ||
                   ShouldSerializeSupplementNumber() ||
                   _barcodeDirection != c_DefBarcodeDirection ||
                   _captionPosition != c_DefCaptionPosition ||
                   _sizeOptions.ShouldSerialize() ||
                   _qrCodeOptions.ShouldSerialize() ||
                   _code49Options.ShouldSerialize() ||
                   _pdf417Options.ShouldSerialize() ||
                   _microPDF417Options.ShouldSerialize() ||
                   _gs1CompositeOptions.ShouldSerialize() ||
                   _rssExpandedStackedOptions.ShouldSerialize() ||
                   _dataMatrixOptions.ShouldSerialize()
                ;
        }

        /// <summary>
        /// These private methods are reached by name. The component model's reflection lookup pairs
        /// ShouldSerializeX and ResetX with a property X, here SupplementNumber. Renaming the
        /// method or the property breaks the pairing without any compile error.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSupplementNumber()
        {
            // Null and empty both count as unset, so a SupplementNumber set to null is treated as
            // not needing to be persisted.
            return !string.IsNullOrEmpty(_supplementNumber);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetSupplementNumber()
        {
            // Assigns the field directly, so no change notification is raised, unlike assigning an
            // empty string through the property.
            _supplementNumber = string.Empty;
        }

        /// <summary>
        /// Leaves the default test to the child itself. It is paired by name with the SizeOptions
        /// property, just as the methods below pair with Code49, QRCode, PDF417, MicroPDF417,
        /// GS1Composite, RssExpandedStacked and DataMatrix.
        /// </summary>
        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private bool ShouldSerializeSizeOptions()
        {
            return _sizeOptions.ShouldSerialize();
        }

        /// <summary>
        /// Resets the owned child in place rather than replacing it, so the child keeps its
        /// SetNotify link to this instance.
        /// </summary>
        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private void ResetSizeOptions()
        {
            _sizeOptions.Reset();
        }
        
        /// <summary>
        /// The name must match the Code49 property, not the _code49Options field, for the
        /// reflection lookup to find it.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeCode49()
        {
            return _code49Options.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private void ResetCode49()
        {
            _code49Options.Reset();
        }

        /// <summary>
        /// Matched to the QRCode property. The decision rests entirely with the child's own
        /// ShouldSerialize.
        /// </summary>
        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private bool ShouldSerializeQRCode()
        {
            return _qrCodeOptions.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private void ResetQRCode()
        {
            _qrCodeOptions.Reset();
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializePDF417()
        {
            return _pdf417Options.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private void ResetPDF417()
        {
            _pdf417Options.Reset();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private bool ShouldSerializeMicroPDF417()
        {
            return _microPDF417Options.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private void ResetMicroPDF417()
        {
            _microPDF417Options.Reset();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private bool ShouldSerializeGS1Composite()
        {
            return _gs1CompositeOptions.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetGS1Composite()
        {
            _gs1CompositeOptions.Reset();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private bool ShouldSerializeRssExpandedStacked()
        {
            return _rssExpandedStackedOptions.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private void ResetRssExpandedStacked()
        {
            _rssExpandedStackedOptions.Reset();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private bool ShouldSerializeDataMatrix()
        {
            return _dataMatrixOptions.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)] 
        [DoNotObfuscate]
        private void ResetDataMatrix()
        {
            _dataMatrixOptions.Reset();
        }

        #endregion ShouldSerialize/Reset

        /// <summary>
        /// Returns every scalar field to its default constant and resets each child in place.
        /// Fields are assigned directly, so this method raises no OnPropertyChanged itself. Any
        /// notification can only come from the children's own Reset calls.
        /// </summary>
        public void Reset()
        {
            _checkSumEnabled = c_DefCheckSumEnabled;
            _captionGrouping = c_DefCaptionGrouping;
            _textAlign = c_DefTextAlign;
            ResetSupplementNumber();
            _barcodeDirection = c_DefBarcodeDirection;
            _captionPosition = c_DefCaptionPosition;
            _sizeOptions.Reset();
            _qrCodeOptions.Reset();
            _code49Options.Reset();
            _pdf417Options.Reset();
            _microPDF417Options.Reset();
            _gs1CompositeOptions.Reset();
            _rssExpandedStackedOptions.Reset();
            _dataMatrixOptions.Reset();
        }

        /// <summary>
        /// Uses the runtime type, so this class gives "(BarcodeOptions)" and a derived class gives
        /// its own name. No setting values are included.
        /// </summary>
        public override string ToString()
        {
            return "(" + GetType().Name + ")";
        }

        /// <summary>
        /// Single exit point for change reports. It passes this instance to the parent sink, not
        /// the child that changed, and does nothing while Notify is null.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (_notify != null)
                _notify.ChangeValue(this);
        }

        /// <summary>
        /// Copies values, not child objects. Scalars are copied into fields, and each child copies
        /// from its counterpart through its own AssignFrom, so this instance keeps its own children
        /// and their notify links. Scalar copies bypass the setters and raise no notification here.
        /// A null source throws NullReferenceException at the first field access, and the Notify
        /// sink is not copied.
        /// </summary>
        public void AssignFrom(BarcodeOptions source)
        {
            _checkSumEnabled = source._checkSumEnabled;
            _captionGrouping = source._captionGrouping;
            _textAlign = source._textAlign;
            // Strings are immutable, so sharing the reference with source is equivalent to copying
            // the value.
            _supplementNumber = source._supplementNumber;
            _barcodeDirection = source._barcodeDirection;
            _captionPosition = source._captionPosition;
            _sizeOptions.AssignFrom(source._sizeOptions);
            _qrCodeOptions.AssignFrom(source._qrCodeOptions);
            _code49Options.AssignFrom(source._code49Options);
            _pdf417Options.AssignFrom(source._pdf417Options);
            _microPDF417Options.AssignFrom(source._microPDF417Options);
            _gs1CompositeOptions.AssignFrom(source._gs1CompositeOptions);
            _rssExpandedStackedOptions.AssignFrom(source._rssExpandedStackedOptions);
            _dataMatrixOptions.AssignFrom(source._dataMatrixOptions);
        }

        /// <summary>
        /// Hidden from code completion by EditorBrowsable(Never). The setter stores the sink
        /// without raising a change and does not touch the children, which report to this instance
        /// rather than to Notify.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public INotify Notify
        {
            get { return _notify; }
            set { _notify = value; }
        }

        /// <summary>
        /// Null is rejected and assigning the same reference does nothing. Otherwise the old child
        /// is detached with SetNotify(null) so its later changes no longer reach this instance, the
        /// new one is attached, and a single change is reported. The new object is stored as given,
        /// not copied, so the caller still holds a live reference to it.
        /// </summary>
        public BarcodeSizeOptions SizeOptions
        {
            get { return _sizeOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                if (_sizeOptions == value)
                    return;
                _sizeOptions.SetNotify(null);
                _sizeOptions = value;
                _sizeOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether caption needs to be group.
        /// </summary>
        [DefaultValue(c_DefCaptionGrouping)]
        public bool CaptionGrouping
        {
            get { return _captionGrouping; }
            set
            {
                // The equality guard stops repeated assignments of the same value, such as those
                // made during deserialization, from raising change notifications.
                if (value == _captionGrouping)
                    return;
                _captionGrouping = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the position of the caption.
        /// </summary>
        [DefaultValue(c_DefCaptionPosition)]
        public BarCodeCaptionPosition CaptionPosition
        {
            get { return _captionPosition; }
            set
            {
                if (_captionPosition == value)
                    return;
                _captionPosition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the check sum needs to be generated.
        /// </summary>
        [DefaultValue(c_DefCheckSumEnabled)]
        public bool CheckSumEnabled
        {
            get { return _checkSumEnabled; }
            set
            {
                if (_checkSumEnabled == value)
                    return;
                _checkSumEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a supplement number for supplementary encodation in EAN, UPC codes.
        /// </summary>
        public string SupplementNumber
        {
            get { return _supplementNumber; }
            set
            {
                // String == compares by value, so assigning an equal but separate string raises
                // nothing. Null is accepted and stored as it is.
                if (_supplementNumber == value)
                    return;
                _supplementNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal alignment of the barcode content.
        /// </summary>
        [DefaultValue(c_DefTextAlign)]
        public TextAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                if (_textAlign == value)
                    return;
                _textAlign = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the direction of the barcode.
        /// </summary>
        [DefaultValue(c_DefBarcodeDirection)]
        public BarCodeDirection BarCodeDirection
        {
            get { return _barcodeDirection; }
            set
            {
                // IsVertical is derived from this value on each read, so no cached state needs
                // updating here.
                if (_barcodeDirection == value)
                    return;
                _barcodeDirection = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the settings of the code 49 barcode.
        /// </summary>
        public Code49Options Code49
        {
            // Follows the same swap-and-relink sequence as SizeOptions. The detach must happen
            // before the field is overwritten, because afterwards the old child is no longer
            // reachable from here. The symbology setters below repeat this pattern exactly.
            get { return _code49Options; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (_code49Options == value)
                    return;
                _code49Options.SetNotify(null);
                _code49Options = value;
                _code49Options.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="QRCodeOptions"/> object.
        /// </summary>
        public QRCodeOptions QRCode
        {
            get { return _qrCodeOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (_qrCodeOptions == value)
                    return;
                _qrCodeOptions.SetNotify(null);
                _qrCodeOptions = value;
                _qrCodeOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PDF417Options"/> object.
        /// </summary>
        public PDF417Options PDF417
        {
            get { return _pdf417Options; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (_pdf417Options == value)
                    return;
                _pdf417Options.SetNotify(null);
                _pdf417Options = value;
                _pdf417Options.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="MicroPDF417Options"/> object.
        /// </summary>
        public MicroPDF417Options MicroPDF417
        {
            get { return _microPDF417Options; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (_microPDF417Options == value)
                    return;
                _microPDF417Options.SetNotify(null);
                _microPDF417Options = value;
                _microPDF417Options.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="GS1CompositeOptions"/> object.
        /// </summary>
        public GS1CompositeOptions GS1Composite
        {
            get { return _gs1CompositeOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (_gs1CompositeOptions == value)
                    return;
                _gs1CompositeOptions.SetNotify(null);
                _gs1CompositeOptions = value;
                _gs1CompositeOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="RssExpandedStackedOptions"/> object.
        /// </summary>
        public RssExpandedStackedOptions RssExpandedStacked
        {
            get { return _rssExpandedStackedOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (_rssExpandedStackedOptions == value)
                    return;
                _rssExpandedStackedOptions.SetNotify(null);
                _rssExpandedStackedOptions = value;
                _rssExpandedStackedOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataMatrixOptions"/> object.
        /// </summary>
        public DataMatrixOptions DataMatrix
        {
            get { return _dataMatrixOptions; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (_dataMatrixOptions == value)
                    return;
                _dataMatrixOptions.SetNotify(null);
                _dataMatrixOptions = value;
                _dataMatrixOptions.SetNotify(this);
                OnPropertyChanged();
            }
        }

        #region ICloneable

        /// <summary>
        /// The clone gets distinct child objects, because its constructor creates its own children
        /// linked to itself and AssignFrom then copies the values into them. Notify is not copied,
        /// so the clone reports changes to no one until a sink is set.
        /// </summary>
        public object Clone()
        {
            BarcodeOptions barcodeOptions = new BarcodeOptions();
            barcodeOptions.AssignFrom(this);
            return barcodeOptions;
        }

        #endregion ICloneable

        #region INotify

        /// <summary>
        /// Receives reports from objects that hold this instance as their sink, such as the
        /// children after SetNotify(this). The sender is ignored and the report is passed upward
        /// with this instance as sender, so a parent sees one BarcodeOptions change whichever child
        /// changed.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscate]
        void INotify.ChangeValue(object sender)
        {
            OnPropertyChanged();
        }

        #endregion INotify
    }
}
