/*
 * Holds the barcode settings for caption layout, direction, checksum and supplement, together with
 * eight option objects for sizing and specific symbologies, and passes change notices from all of
 * them to one INotify listener. The constructor creates every sub-object and registers this
 * instance with each through SetNotify. A change inside a sub-object reaches INotify.ChangeValue
 * and is forwarded through OnPropertyChanged to the object held in Notify. A static property table
 * maps property names to writer and reader delegates, and nested serializer wrappers carry each
 * sub-object through C1WriterBase and C1ReaderBase with their own tables. ShouldSerialize, Reset,
 * AssignFrom and Clone all cover the same six scalar fields and eight sub-objects, so a new
 * setting must be added to each of them and to the tables.
 */
using C1.BarCode;
using C1.Win.Document.Serialization;
using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.Document
{
    /// <summary>
    /// Provides options for barcode generation and rendering.
    /// </summary>
    public class BarcodeOptions : ICloneable, INotify, IC1Serializable
    {
        #region fields

        /// <summary>
        /// Feeds IsVertical. Only BottomToTop and TopToBottom count as vertical, so the LeftToRight
        /// default gives a horizontal barcode.
        /// </summary>
        BarCodeDirection _barcodeDirection = BarCodeDirection.LeftToRight;
        BarCodeCaptionPosition _captionPosition = BarCodeCaptionPosition.Below;

        const double c_DefNarrowBarWidth = 15.0d;
        /// <summary>
        /// Each default from here down is used in several places: the field initializers, Reset,
        /// the DefaultValue attributes on the properties, and the third argument of the matching
        /// writer calls in PropsTable. ShouldSerialize compares against literal values equal to
        /// these, so a changed default has to be changed there as well.
        /// </summary>
        const TextAlignment c_DefTextAlign = TextAlignment.Center;
        const BarCodeDirection c_DefBarcodeDirection = BarCodeDirection.LeftToRight;
        const BarCodeCaptionPosition c_DefCaptionPosition = BarCodeCaptionPosition.Below;
        const bool c_DefCaptionGrouping = true;
        const bool c_DefCheckSumEnabled = true;

        /// <summary>
        /// The scalar fields start at their defaults. Reset writes them back and AssignFrom copies
        /// them directly, so neither path goes through the property setters.
        /// </summary>
        bool _checkSumEnabled = c_DefCheckSumEnabled;
        bool _captionGrouping = c_DefCaptionGrouping;
        TextAlignment _textAlign = c_DefTextAlign;
        /// <summary>
        /// Starts empty rather than null. The setter accepts null, and
        /// ShouldSerializeSupplementNumber treats null and empty alike as the default, so neither
        /// gets written.
        /// </summary>
        string _supplementNumber = String.Empty;

        /// <summary>
        /// The eight sub-option objects are created in the constructor and are never null
        /// afterwards, because every setter throws ArgumentNullException on null. Each one has this
        /// instance registered with it through SetNotify, and the setters move that registration
        /// when an object is replaced.
        /// </summary>
        BarcodeSizeOptions _sizeOptions;
        QRCodeOptions _qrCodeOptions;
        Code49Options _code49Options;
        PDF417Options _pdf417Options;
        MicroPDF417Options _microPDF417Options;
        GS1CompositeOptions _gs1CompositeOptions;
        RssExpandedStackedOptions _rssExpandedStackedOptions;
        DataMatrixOptions _dataMatrixOptions;

        /// <summary>
        /// The upstream listener that OnPropertyChanged reports to. It is null until Notify is set,
        /// and AssignFrom does not copy it, so a clone starts with no listener.
        /// </summary>
        INotify _notify;

        #endregion

        #region ctor
        /// <summary>
        /// Creates new instance of <see cref="BarcodeOptions"/>.
        /// </summary>
        public BarcodeOptions()
        {
            // Each sub-object is created and then immediately registered with this instance. A new
            // sub-option type needs the same pair of calls here, plus matching lines in
            // ShouldSerialize, Reset, AssignFrom and PropsTable.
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

        #endregion

        #region Serialization
        /// <summary>
        /// One table is shared by every BarcodeOptions instance. It is built once, when the class
        /// is first used, and GetPropsTable hands it to Serialize and Deserialize.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Maps each stored property name to a pair of delegates: a writer that receives the writer
        /// and the instance, and a reader that assigns what it reads back onto the instance.
        /// </summary>
        internal class PropsTable : C1PropsTable<BarcodeOptions>
        {
            const string c_CheckSumEnabled = "CheckSumEnabled";
            const string c_CaptionGrouping = "CaptionGrouping";
            const string c_TextAlign = "TextAlign";
            const string c_SupplementNumber = "SupplementNumber";

            const string c_BarCodeDirection = "BarCodeDirection";
            const string c_CaptionPosition = "CaptionPosition";
            const string c_SizeOptions = "SizeOptions";
            const string c_Code49 = "Code49";
            const string c_PDF417 = "PDF417";
            const string c_QRCode = "QRCode";
            const string c_RssExpandedStacked = "RssExpandedStacked";
            const string c_DataMatrix = "DataMatrix";
            const string c_MicroPDF417 = "MicroPDF417";
            const string c_GS1Composite = "GS1Composite";

            /// <summary>
            /// The name constants double as registry keys and as the names written to the stream.
            /// Renaming one changes the stored format, and documents written under the old name
            /// would no longer map to the same entry.
            /// </summary>
            public PropsTable()
            {
                // Scalar writers pass the current value together with its default constant. Scalar
                // readers assign through the public property, so loading a value raises
                // OnPropertyChanged whenever it differs from the current one.
                RegisterProp(c_CheckSumEnabled, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    w.WriteBool(c_CheckSumEnabled, o.CheckSumEnabled, c_DefCheckSumEnabled);
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    o.CheckSumEnabled = r.ReadBool();
                });
                RegisterProp(c_CaptionGrouping, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    w.WriteBool(c_CaptionGrouping, o.CaptionGrouping, c_DefCaptionGrouping);
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    o.CaptionGrouping = r.ReadBool();
                });
                RegisterProp(c_TextAlign, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    w.WriteEnum(c_TextAlign, o.TextAlign, c_DefTextAlign);
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    o.TextAlign = r.ReadEnum<TextAlignment>();
                });
                // Unlike the other scalars, the supplement is written through
                // WriteIfNotNullOrEmpty with no default argument. This matches the null-or-empty
                // test in ShouldSerializeSupplementNumber.
                RegisterProp(c_SupplementNumber, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    w.WriteIfNotNullOrEmpty(c_SupplementNumber, o.SupplementNumber);
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    o.SupplementNumber = r.ReadString();
                });

                // Direction and caption position are enums written with their default constants,
                // the same values Reset restores.
                RegisterProp(c_BarCodeDirection, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    w.WriteEnum(c_BarCodeDirection, o.BarCodeDirection, c_DefBarcodeDirection);
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    o.BarCodeDirection = r.ReadEnum<BarCodeDirection>();
                });
                RegisterProp(c_CaptionPosition, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    w.WriteEnum(c_CaptionPosition, o.CaptionPosition, c_DefCaptionPosition);
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    o.CaptionPosition = r.ReadEnum<BarCodeCaptionPosition>();
                });
                // Sub-object entries write only when the sub-object's ShouldSerialize returns
                // true, so options left at their defaults add nothing to the output. The object is
                // wrapped in a dedicated serializer that carries its own property table.
                RegisterProp(c_SizeOptions, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.SizeOptions.ShouldSerialize())
                        w.WriteObject(c_SizeOptions, new BarcodeSizeOptionsSerializer(o.SizeOptions));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    // The reader wraps the sub-object this instance already holds and reads into
                    // it in place. The instance stays the same, so the SetNotify link made in the
                    // constructor stays intact, and no setter runs.
                    r.ReadObject(new BarcodeSizeOptionsSerializer(o.SizeOptions), null);
                });
                // The remaining seven sub-object entries follow the same pattern: write guarded by
                // ShouldSerialize, read into the existing instance through a serializer built
                // around it.
                RegisterProp(c_Code49, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.Code49.ShouldSerialize())
                        w.WriteObject(c_Code49, new Code49OptionsSerializer(o.Code49));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    r.ReadObject(new Code49OptionsSerializer(o.Code49), null);
                });
                RegisterProp(c_PDF417, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.PDF417.ShouldSerialize())
                        w.WriteObject(c_PDF417, new PDF417OptionsSerializer(o.PDF417));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    r.ReadObject(new PDF417OptionsSerializer(o.PDF417), null);
                });
                RegisterProp(c_QRCode, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.QRCode.ShouldSerialize())
                        w.WriteObject(c_QRCode, new QRCodeOptionsSerializer(o.QRCode));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    r.ReadObject(new QRCodeOptionsSerializer(o.QRCode), null);
                });
                RegisterProp(c_RssExpandedStacked, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.RssExpandedStacked.ShouldSerialize())
                        w.WriteObject(c_RssExpandedStacked, new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    r.ReadObject(new RssExpandedStackedOptionsSerializer(o.RssExpandedStacked), null);
                });
                RegisterProp(c_DataMatrix, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.DataMatrix.ShouldSerialize())
                        w.WriteObject(c_DataMatrix, new DataMatrixOptionsSerializer(o.DataMatrix));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    r.ReadObject(new DataMatrixOptionsSerializer(o.DataMatrix), null);
                });
                RegisterProp(c_MicroPDF417, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.MicroPDF417.ShouldSerialize())
                        w.WriteObject(c_MicroPDF417, new MicroPDF417OptionsSerializer(o.MicroPDF417));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    r.ReadObject(new MicroPDF417OptionsSerializer(o.MicroPDF417), null);
                });
                RegisterProp(c_GS1Composite, delegate (C1WriterBase w, BarcodeOptions o)
                {
                    if (o.GS1Composite.ShouldSerialize())
                        w.WriteObject(c_GS1Composite, new GS1CompositeOptionsSerializer(o.GS1Composite));
                }, delegate (C1ReaderBase r, BarcodeOptions o)
                {
                    r.ReadObject(new GS1CompositeOptionsSerializer(o.GS1Composite), null);
                });
            }
        }

        /// <summary>
        /// Virtual so that a derived options class can return a table with more entries. Both
        /// IC1Serializable methods go through this call rather than using s_PropsTable directly.
        /// </summary>
        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Writing is driven entirely by the property table, which calls each registered writer
        /// delegate with this instance.
        /// </summary>
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }
        /// <summary>
        /// Reading is driven by the same table, which routes each stored name to its reader
        /// delegate on this instance.
        /// </summary>
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }
        /// <summary>
        /// Has no body. Per-property reading goes through the table in Deserialize instead.
        /// </summary>
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        // serializers
        class BarCodeOptionsBaseSerializer : IC1Serializable
        {
            /// <summary>
            /// The sub-option object being read or written. Derived serializers hide this with a
            /// typed Options property that casts this value.
            /// </summary>
            public BarCodeOptionsBase Options;

            /// <summary>
            /// Keeps a reference to the caller's object, so anything read lands directly in that
            /// object.
            /// </summary>
            public BarCodeOptionsBaseSerializer(BarCodeOptionsBase options)
            {
                Options = options;
            }

            /// <summary>
            /// Leaves Options null. A derived serializer built this way falls back to a freshly
            /// created options object the first time its typed Options is read.
            /// </summary>
            public BarCodeOptionsBaseSerializer()
            {
            }

            /// <summary>
            /// Derived serializers override this to return their own table. This base version
            /// returns an empty generic table.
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

            /// <summary>
            /// Registers no properties, so a serializer that does not override GetPropsTable writes
            /// nothing and reads nothing.
            /// </summary>
            static readonly PropsTable<BarCodeOptionsBaseSerializer> s_PropsTable = new PropsTable<BarCodeOptionsBaseSerializer>();
            internal class PropsTable<T> : C1PropsTable<T> where T : BarCodeOptionsBaseSerializer
            {
                public PropsTable()
                {
                }
            }
        }
        /// <summary>
        /// Moves a BarcodeSizeOptions object through the C1 writer and reader, using five size
        /// properties with their own defaults.
        /// </summary>
        class BarcodeSizeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public BarcodeSizeOptionsSerializer(BarcodeSizeOptions options)
                : base(options)
            {
            }

            public BarcodeSizeOptionsSerializer()
            {
            }

            /// <summary>
            /// Returns this class's table, which hides the base class's empty static table of the
            /// same name.
            /// </summary>
            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            /// <summary>
            /// Caches the typed view of base.Options so that the cast and the fallback run only
            /// once per serializer.
            /// </summary>
            private BarcodeSizeOptions _options;
            public new BarcodeSizeOptions Options
            {
                // Resolves on first access. If base.Options holds a BarcodeSizeOptions, that same
                // object is cached and returned. If it is null or of another type, a new default
                // object is created and cached, and values read then go into that new object,
                // which no BarcodeOptions holds. For example, new
                // BarcodeSizeOptionsSerializer(o.SizeOptions) resolves to o.SizeOptions itself.
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as BarcodeSizeOptions;
                    if (_options == null)
                        _options = new BarcodeSizeOptions();
                    return _options;
                }
            }
            static readonly PropsTable s_PropsTable = new PropsTable();
            /// <summary>
            /// Each entry goes through the typed Options, so reads are assigned to the wrapped size
            /// object's properties.
            /// </summary>
            class PropsTable : C1PropsTable<BarcodeSizeOptionsSerializer>
            {
                const string c_ModuleSize = "ModuleSize";
                const string c_NarrowWideRatio = "NarrowWideRatio";
                const string c_SizeMode = "SizeMode";
                const string c_BarHeight = "BarHeight";
                const string c_SupplementSpacing = "SupplementSpacing";

                public PropsTable()
                {
                    // The third argument of each WriteDouble is that property's default as given
                    // here (0.0, 2.0, 720.0 and 150.0). The SizeMode default is
                    // BarcodeSizeMode.Normal.
                    RegisterProp(c_ModuleSize, delegate (C1WriterBase w, BarcodeSizeOptionsSerializer o)
                    {
                        w.WriteDouble(c_ModuleSize, o.Options.ModuleSize, 0.0d);
                    }, delegate (C1ReaderBase r, BarcodeSizeOptionsSerializer o)
                    {
                        o.Options.ModuleSize = r.ReadDouble();
                    });
                    RegisterProp(c_NarrowWideRatio, delegate (C1WriterBase w, BarcodeSizeOptionsSerializer o)
                    {
                        w.WriteDouble(c_NarrowWideRatio, o.Options.NarrowWideRatio, 2.0);
                    }, delegate (C1ReaderBase r, BarcodeSizeOptionsSerializer o)
                    {
                        o.Options.NarrowWideRatio = r.ReadDouble();
                    });
                    RegisterProp(c_SizeMode, delegate (C1WriterBase w, BarcodeSizeOptionsSerializer o)
                    {
                        w.WriteEnum(c_SizeMode, o.Options.SizeMode, BarcodeSizeMode.Normal);
                    }, delegate (C1ReaderBase r, BarcodeSizeOptionsSerializer o)
                    {
                        o.Options.SizeMode = r.ReadEnum<BarcodeSizeMode>();
                    });
                    RegisterProp(c_BarHeight, delegate (C1WriterBase w, BarcodeSizeOptionsSerializer o)
                    {
                        w.WriteDouble(c_BarHeight, o.Options.BarHeight, 720.0d);
                    }, delegate (C1ReaderBase r, BarcodeSizeOptionsSerializer o)
                    {
                        o.Options.BarHeight = r.ReadDouble();
                    });
                    RegisterProp(c_SupplementSpacing, delegate (C1WriterBase w, BarcodeSizeOptionsSerializer o)
                    {
                        w.WriteDouble(c_SupplementSpacing, o.Options.SupplementSpacing, 150.0d);
                    }, delegate (C1ReaderBase r, BarcodeSizeOptionsSerializer o)
                    {
                        o.Options.SupplementSpacing = r.ReadDouble();
                    });
                }
            }
        }
        /// <summary>
        /// Moves a Code49Options object through the writer and reader. It uses the same lazy typed
        /// Options pattern as the size serializer.
        /// </summary>
        class Code49OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public Code49OptionsSerializer(Code49Options options)
                : base(options)
            {
            }

            public Code49OptionsSerializer()
            {
            }

            private Code49Options _options;
            /// <summary>
            /// Returns the wrapped Code49Options, or a new default one when the serializer was
            /// built without one or base.Options holds another type.
            /// </summary>
            public new Code49Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as Code49Options;
                    if (_options == null)
                        _options = new Code49Options();
                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            static readonly PropsTable s_PropsTable = new PropsTable();
            /// <summary>
            /// Only Grouping and Group are registered. The other name constants in this table have
            /// no entries, so they are neither written nor read.
            /// </summary>
            class PropsTable : C1PropsTable<Code49OptionsSerializer>
            {
                const string c_Grouping = "Grouping";
                const string c_Group = "Group";
                const string c_SizeMode = "SizeMode";
                const string c_BarHeight = "BarHeight";
                const string c_SupplementSpacing = "SupplementSpacing";

                public PropsTable()
                {
                    // Unlike the size table, these writer calls pass no default value.
                    RegisterProp(c_Grouping, delegate (C1WriterBase w, Code49OptionsSerializer o)
                    {
                        w.WriteBool(c_Grouping, o.Options.Grouping);
                    }, delegate (C1ReaderBase r, Code49OptionsSerializer o)
                    {
                        o.Options.Grouping = r.ReadBool();
                    });
                    RegisterProp(c_Group, delegate (C1WriterBase w, Code49OptionsSerializer o)
                    {
                        w.WriteInt(c_Group, o.Options.Group);
                    }, delegate (C1ReaderBase r, Code49OptionsSerializer o)
                    {
                        o.Options.Group = r.ReadInt();
                    });
                }
            }
        }
        /// <summary>
        /// Moves a PDF417Options object through the writer and reader: column, row, error level and
        /// type.
        /// </summary>
        class PDF417OptionsSerializer : BarCodeOptionsBaseSerializer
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
            /// Casts base.Options to PDF417Options once, creating a default object when the cast
            /// yields null.
            /// </summary>
            public new PDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as PDF417Options;
                    if (_options == null)
                        _options = new PDF417Options();
                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            static readonly PropsTable s_PropsTable = new PropsTable();
            class PropsTable : C1PropsTable<PDF417OptionsSerializer>
            {
                const string c_Column = "Column";
                const string c_Row = "Row";
                const string c_ErrorLevel = "ErrorLevel";
                const string c_Type = "Type";

                public PropsTable()
                {
                    // Column, Row and ErrorLevel are stored as integers and Type as a PDF417Type
                    // enum. None of these writers passes a default value.
                    RegisterProp(c_Column, delegate (C1WriterBase w, PDF417OptionsSerializer o)
                    {
                        w.WriteInt(c_Column, o.Options.Column);
                    }, delegate (C1ReaderBase r, PDF417OptionsSerializer o)
                    {
                        o.Options.Column = r.ReadInt();
                    });
                    RegisterProp(c_Row, delegate (C1WriterBase w, PDF417OptionsSerializer o)
                    {
                        w.WriteInt(c_Row, o.Options.Row);
                    }, delegate (C1ReaderBase r, PDF417OptionsSerializer o)
                    {
                        o.Options.Row = r.ReadInt();
                    });
                    RegisterProp(c_ErrorLevel, delegate (C1WriterBase w, PDF417OptionsSerializer o)
                    {
                        w.WriteInt(c_ErrorLevel, o.Options.ErrorLevel);
                    }, delegate (C1ReaderBase r, PDF417OptionsSerializer o)
                    {
                        o.Options.ErrorLevel = r.ReadInt();
                    });
                    RegisterProp(c_Type, delegate (C1WriterBase w, PDF417OptionsSerializer o)
                    {
                        w.WriteEnum(c_Type, o.Options.Type);
                    }, delegate (C1ReaderBase r, PDF417OptionsSerializer o)
                    {
                        o.Options.Type = r.ReadEnum<PDF417Type>();
                    });
                }
            }
        }
        /// <summary>
        /// Moves a QRCodeOptions object through the writer and reader, covering model, error level,
        /// version, mask, connection settings and text encoding.
        /// </summary>
        class QRCodeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public QRCodeOptionsSerializer(QRCodeOptions options)
                : base(options)
            {
            }

            public QRCodeOptionsSerializer()
            {
            }

            private QRCodeOptions _options;
            /// <summary>
            /// Same lazy resolution as the other serializers: the wrapped QRCodeOptions when
            /// present, otherwise a new default one.
            /// </summary>
            public new QRCodeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as QRCodeOptions;
                    if (_options == null)
                        _options = new QRCodeOptions();
                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            static readonly PropsTable s_PropsTable = new PropsTable();
            class PropsTable : C1PropsTable<QRCodeOptionsSerializer>
            {
                const string c_Model = "Model";
                const string c_ErrorLevel = "ErrorLevel";
                const string c_Version = "Version";
                const string c_Mask = "Mask";
                const string c_Connection = "Connection";
                const string c_ConnectionNumber = "ConnectionNumber";
                const string c_Encoding = "Encoding";

                public PropsTable()
                {
                    // ErrorLevel here is an enum, while the PDF417 table stores an ErrorLevel of
                    // the same name as an integer. Names are resolved per table, so the two do not
                    // clash.
                    RegisterProp(c_Model, delegate (C1WriterBase w, QRCodeOptionsSerializer o)
                    {
                        w.WriteEnum(c_Model, o.Options.Model);
                    }, delegate (C1ReaderBase r, QRCodeOptionsSerializer o)
                    {
                        o.Options.Model = r.ReadEnum<QRCodeModel>();
                    });
                    RegisterProp(c_ErrorLevel, delegate (C1WriterBase w, QRCodeOptionsSerializer o)
                    {
                        w.WriteEnum(c_ErrorLevel, o.Options.ErrorLevel);
                    }, delegate (C1ReaderBase r, QRCodeOptionsSerializer o)
                    {
                        o.Options.ErrorLevel = r.ReadEnum<QRCodeErrorLevel>();
                    });
                    RegisterProp(c_Version, delegate (C1WriterBase w, QRCodeOptionsSerializer o)
                    {
                        w.WriteInt(c_Version, o.Options.Version);
                    }, delegate (C1ReaderBase r, QRCodeOptionsSerializer o)
                    {
                        o.Options.Version = r.ReadInt();
                    });
                    RegisterProp(c_Mask, delegate (C1WriterBase w, QRCodeOptionsSerializer o)
                    {
                        w.WriteEnum(c_Mask, o.Options.Mask);
                    }, delegate (C1ReaderBase r, QRCodeOptionsSerializer o)
                    {
                        o.Options.Mask = r.ReadEnum<QRCodeMask>();
                    });
                    RegisterProp(c_Connection, delegate (C1WriterBase w, QRCodeOptionsSerializer o)
                    {
                        w.WriteBool(c_Connection, o.Options.Connection);
                    }, delegate (C1ReaderBase r, QRCodeOptionsSerializer o)
                    {
                        o.Options.Connection = r.ReadBool();
                    });
                    RegisterProp(c_ConnectionNumber, delegate (C1WriterBase w, QRCodeOptionsSerializer o)
                    {
                        w.WriteInt(c_ConnectionNumber, o.Options.ConnectionNumber);
                    }, delegate (C1ReaderBase r, QRCodeOptionsSerializer o)
                    {
                        o.Options.ConnectionNumber = r.ReadInt();
                    });
                    // The text encoding goes through the dedicated WriteEncoding and ReadEncoding
                    // calls rather than as a string or enum.
                    RegisterProp(c_Encoding, delegate (C1WriterBase w, QRCodeOptionsSerializer o)
                    {
                        w.WriteEncoding(c_Encoding, o.Options.Encoding);
                    }, delegate (C1ReaderBase r, QRCodeOptionsSerializer o)
                    {
                        o.Options.Encoding = r.ReadEncoding();
                    });
                }
            }
        }
        /// <summary>
        /// Moves a RssExpandedStackedOptions object through the writer and reader. It has a single
        /// stored property, RowCount.
        /// </summary>
        class RssExpandedStackedOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public RssExpandedStackedOptionsSerializer(RssExpandedStackedOptions options)
                : base(options)
            {
            }

            public RssExpandedStackedOptionsSerializer()
            {
            }

            private RssExpandedStackedOptions _options;
            /// <summary>
            /// Resolves to the wrapped RssExpandedStackedOptions, or a new default one when none of
            /// that type was supplied.
            /// </summary>
            public new RssExpandedStackedOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as RssExpandedStackedOptions;
                    if (_options == null)
                        _options = new RssExpandedStackedOptions();
                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            static readonly PropsTable s_PropsTable = new PropsTable();
            class PropsTable : C1PropsTable<RssExpandedStackedOptionsSerializer>
            {
                const string c_RowCount = "RowCount";

                public PropsTable()
                {
                    RegisterProp(c_RowCount, delegate (C1WriterBase w, RssExpandedStackedOptionsSerializer o)
                    {
                        w.WriteInt(c_RowCount, o.Options.RowCount);
                    }, delegate (C1ReaderBase r, RssExpandedStackedOptionsSerializer o)
                    {
                        o.Options.RowCount = r.ReadInt();
                    });
                }
            }
        }
        /// <summary>
        /// Moves a DataMatrixOptions object through the writer and reader: ECC mode, symbol sizes,
        /// encoding mode and structured-append settings.
        /// </summary>
        class DataMatrixOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public DataMatrixOptionsSerializer(DataMatrixOptions options)
                : base(options)
            {
            }

            public DataMatrixOptionsSerializer()
            {
            }

            private DataMatrixOptions _options;
            /// <summary>
            /// Resolves to the wrapped DataMatrixOptions, or a new default one when none of that
            /// type was supplied.
            /// </summary>
            public new DataMatrixOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as DataMatrixOptions;
                    if (_options == null)
                        _options = new DataMatrixOptions();
                    return _options;
                }
            }
            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }
            static readonly PropsTable s_PropsTable = new PropsTable();
            class PropsTable : C1PropsTable<DataMatrixOptionsSerializer>
            {
                const string c_EccMode = "EccMode";
                const string c_Ecc200SymbolSize = "Ecc200SymbolSize";
                const string c_Ecc200EncodingMode = "Ecc200EncodingMode";
                const string c_Ecc000_140SymbolSize = "Ecc000_140SymbolSize";
                const string c_StructuredAppend = "StructuredAppend";
                const string c_StructureNumber = "StructureNumber";
                const string c_FileIdentifier = "FileIdentifier";

                public PropsTable()
                {
                    // ECC mode and both symbol-size settings are separate enums. All are stored
                    // whatever the current mode is, because the writers here do not depend on each
                    // other.
                    RegisterProp(c_EccMode, delegate (C1WriterBase w, DataMatrixOptionsSerializer o)
                    {
                        w.WriteEnum(c_EccMode, o.Options.EccMode);
                    }, delegate (C1ReaderBase r, DataMatrixOptionsSerializer o)
                    {
                        o.Options.EccMode = r.ReadEnum<DataMatrixEccMode>();
                    });
                    RegisterProp(c_Ecc200SymbolSize, delegate (C1WriterBase w, DataMatrixOptionsSerializer o)
                    {
                        w.WriteEnum(c_Ecc200SymbolSize, o.Options.Ecc200SymbolSize);
                    }, delegate (C1ReaderBase r, DataMatrixOptionsSerializer o)
                    {
                        o.Options.Ecc200SymbolSize = r.ReadEnum<DataMatrixEcc200SymbolSize>();
                    });
                    RegisterProp(c_Ecc200EncodingMode, delegate (C1WriterBase w, DataMatrixOptionsSerializer o)
                    {
                        w.WriteEnum(c_Ecc200EncodingMode, o.Options.Ecc200EncodingMode);
                    }, delegate (C1ReaderBase r, DataMatrixOptionsSerializer o)
                    {
                        o.Options.Ecc200EncodingMode = r.ReadEnum<DataMatrixEcc200EncodingMode>();
                    });
                    RegisterProp(c_Ecc000_140SymbolSize, delegate (C1WriterBase w, DataMatrixOptionsSerializer o)
                    {
                        w.WriteEnum(c_Ecc000_140SymbolSize, o.Options.Ecc000_140SymbolSize);
                    }, delegate (C1ReaderBase r, DataMatrixOptionsSerializer o)
                    {
                        o.Options.Ecc000_140SymbolSize = r.ReadEnum<DataMatrixEcc000_140SymbolSize>();
                    });
                    // StructuredAppend, StructureNumber and FileIdentifier are written and read
                    // independently of one another. No entry makes one depend on another's value.
                    RegisterProp(c_StructuredAppend, delegate (C1WriterBase w, DataMatrixOptionsSerializer o)
                    {
                        w.WriteBool(c_StructuredAppend, o.Options.StructuredAppend);
                    }, delegate (C1ReaderBase r, DataMatrixOptionsSerializer o)
                    {
                        o.Options.StructuredAppend = r.ReadBool();
                    });
                    RegisterProp(c_StructureNumber, delegate (C1WriterBase w, DataMatrixOptionsSerializer o)
                    {
                        w.WriteInt(c_StructureNumber, o.Options.StructureNumber);
                    }, delegate (C1ReaderBase r, DataMatrixOptionsSerializer o)
                    {
                        o.Options.StructureNumber = r.ReadInt();
                    });
                    // FileIdentifier is a byte value and uses the byte-specific writer and reader.
                    RegisterProp(c_FileIdentifier, delegate (C1WriterBase w, DataMatrixOptionsSerializer o)
                    {
                        w.WriteByte(c_FileIdentifier, o.Options.FileIdentifier);
                    }, delegate (C1ReaderBase r, DataMatrixOptionsSerializer o)
                    {
                        o.Options.FileIdentifier = r.ReadByte();
                    });
                }
            }
        }
        /// <summary>
        /// Moves a MicroPDF417Options object through the writer and reader: compaction mode, file
        /// ID, segment count and index, and symbol version.
        /// </summary>
        class MicroPDF417OptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public MicroPDF417OptionsSerializer(MicroPDF417Options options)
                : base(options)
            {
            }

            public MicroPDF417OptionsSerializer()
            {
            }

            private MicroPDF417Options _options;
            /// <summary>
            /// Resolves to the wrapped MicroPDF417Options, or a new default one when none of that
            /// type was supplied.
            /// </summary>
            public new MicroPDF417Options Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as MicroPDF417Options;
                    if (_options == null)
                        _options = new MicroPDF417Options();
                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            static readonly PropsTable s_PropsTable = new PropsTable();
            class PropsTable : C1PropsTable<MicroPDF417OptionsSerializer>
            {
                const string c_CompactionMode = "CompactionMode";
                const string c_FileID = "FileID";
                const string c_SegmentCount = "SegmentCount";
                const string c_SegmentIndex = "SegmentIndex";
                const string c_Version = "Version";

                public PropsTable()
                {
                    RegisterProp(c_CompactionMode, delegate (C1WriterBase w, MicroPDF417OptionsSerializer o)
                    {
                        w.WriteEnum(c_CompactionMode, o.Options.CompactionMode);
                    }, delegate (C1ReaderBase r, MicroPDF417OptionsSerializer o)
                    {
                        o.Options.CompactionMode = r.ReadEnum<MicroPDF417SymbolCompactionMode>();
                    });
                    // FileID, SegmentCount and SegmentIndex are plain integers. This table adds no
                    // check relating the index to the count.
                    RegisterProp(c_FileID, delegate (C1WriterBase w, MicroPDF417OptionsSerializer o)
                    {
                        w.WriteInt(c_FileID, o.Options.FileID);
                    }, delegate (C1ReaderBase r, MicroPDF417OptionsSerializer o)
                    {
                        o.Options.FileID = r.ReadInt();
                    });
                    RegisterProp(c_SegmentCount, delegate (C1WriterBase w, MicroPDF417OptionsSerializer o)
                    {
                        w.WriteInt(c_SegmentCount, o.Options.SegmentCount);
                    }, delegate (C1ReaderBase r, MicroPDF417OptionsSerializer o)
                    {
                        o.Options.SegmentCount = r.ReadInt();
                    });
                    RegisterProp(c_SegmentIndex, delegate (C1WriterBase w, MicroPDF417OptionsSerializer o)
                    {
                        w.WriteInt(c_SegmentIndex, o.Options.SegmentIndex);
                    }, delegate (C1ReaderBase r, MicroPDF417OptionsSerializer o)
                    {
                        o.Options.SegmentIndex = r.ReadInt();
                    });
                    // Version here is an enum of type MicroPDF417SymbolVersion, while the QR table
                    // stores its Version as an integer.
                    RegisterProp(c_Version, delegate (C1WriterBase w, MicroPDF417OptionsSerializer o)
                    {
                        w.WriteEnum(c_Version, o.Options.Version);
                    }, delegate (C1ReaderBase r, MicroPDF417OptionsSerializer o)
                    {
                        o.Options.Version = r.ReadEnum<MicroPDF417SymbolVersion>();
                    });
                }
            }
        }
        /// <summary>
        /// Moves a GS1CompositeOptions object through the writer and reader: the composite type and
        /// its text value.
        /// </summary>
        class GS1CompositeOptionsSerializer : BarCodeOptionsBaseSerializer
        {
            public GS1CompositeOptionsSerializer(GS1CompositeOptions options)
                : base(options)
            {
            }

            public GS1CompositeOptionsSerializer()
            {
            }

            private GS1CompositeOptions _options;
            /// <summary>
            /// Resolves to the wrapped GS1CompositeOptions, or a new default one when none of that
            /// type was supplied.
            /// </summary>
            public new GS1CompositeOptions Options
            {
                get
                {
                    if (_options != null)
                        return _options;

                    _options = base.Options as GS1CompositeOptions;
                    if (_options == null)
                        _options = new GS1CompositeOptions();
                    return _options;
                }
            }

            internal override IC1PropsTable GetPropsTable()
            {
                return s_PropsTable;
            }

            static readonly PropsTable s_PropsTable = new PropsTable();
            class PropsTable : C1PropsTable<GS1CompositeOptionsSerializer>
            {
                const string c_Type = "Type";
                const string c_Value = "Value";

                public PropsTable()
                {
                    RegisterProp(c_Type, delegate (C1WriterBase w, GS1CompositeOptionsSerializer o)
                    {
                        w.WriteEnum(c_Type, o.Options.Type);
                    }, delegate (C1ReaderBase r, GS1CompositeOptionsSerializer o)
                    {
                        o.Options.Type = r.ReadEnum<GS1CompositeType>();
                    });
                    // Value goes through WriteString rather than WriteIfNotNullOrEmpty, unlike
                    // SupplementNumber in the outer table.
                    RegisterProp(c_Value, delegate (C1WriterBase w, GS1CompositeOptionsSerializer o)
                    {
                        w.WriteString(c_Value, o.Options.Value);
                    }, delegate (C1ReaderBase r, GS1CompositeOptionsSerializer o)
                    {
                        o.Options.Value = r.ReadString();
                    });
                }
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Check whether value has been changed for some property.
        /// </summary>
        /// <param name="sender">Extended object.</param>
        [DoNotObfuscate]
        [Obfuscation(ApplyToMembers = true, Exclude = true)]
        void INotify.ChangeValue(object sender)
        {
            // Called by sub-option objects registered through SetNotify. The notice is passed on
            // with this instance as sender, so the listener sees a change to the whole
            // BarcodeOptions rather than to the sub-object.
            OnPropertyChanged();
        }
        #endregion 

        #region Notification

        /// <summary>
        /// Does nothing while no listener is set, for example during construction or on a fresh
        /// clone.
        /// </summary>
        private void OnPropertyChanged()
        {
            if (_notify != null)
                _notify.ChangeValue(this);
        }
        #endregion

        #region serialization helpers internal
        /// <summary>
        /// Follows the ComponentModel naming convention ShouldSerialize&lt;Property&gt;, which the
        /// designer finds by reflection for SupplementNumber. That property has no DefaultValue
        /// attribute, so this test decides whether it counts as changed.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeSupplementNumber()
        {
            return !string.IsNullOrEmpty(_supplementNumber);
        }

        /// <summary>
        /// Reset&lt;Property&gt; counterpart that the designer calls to restore SupplementNumber.
        /// It writes the field directly, so no change notice is raised.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetSupplementNumber()
        {
            _supplementNumber = string.Empty;
        }

        /// <summary>
        /// The designer hooks for each sub-option property delegate to that sub-object's own
        /// ShouldSerialize and Reset, so its defaults are decided inside the sub-object.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeSizeOptions()
        {
            return _sizeOptions.ShouldSerialize();
        }

        /// <summary>
        /// Resets the existing size object in place rather than replacing it, so its SetNotify
        /// registration is kept.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetSizeOptions()
        {
            _sizeOptions.Reset();
        }

        /// <summary>
        /// Code49 designer hooks, same delegation as for SizeOptions.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeCode49()
        {
            return _code49Options.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetCode49()
        {
            _code49Options.Reset();
        }

        /// <summary>
        /// QRCode designer hooks, delegating to the QR options object.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeQRCode()
        {
            return _qrCodeOptions.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetQRCode()
        {
            _qrCodeOptions.Reset();
        }

        /// <summary>
        /// PDF417 designer hooks, delegating to the PDF417 options object.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializePDF417()
        {
            return _pdf417Options.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetPDF417()
        {
            _pdf417Options.Reset();
        }

        /// <summary>
        /// MicroPDF417 designer hooks, delegating to the MicroPDF417 options object.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeMicroPDF417()
        {
            return _microPDF417Options.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetMicroPDF417()
        {
            _microPDF417Options.Reset();
        }

        /// <summary>
        /// GS1Composite designer hooks, delegating to the composite options object.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeGS1Composite()
        {
            return _gs1CompositeOptions.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetGS1Composite()
        {
            _gs1CompositeOptions.Reset();
        }

        /// <summary>
        /// RssExpandedStacked designer hooks, delegating to the RSS expanded stacked options
        /// object.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeRssExpandedStacked()
        {
            return _rssExpandedStackedOptions.ShouldSerialize();
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetRssExpandedStacked()
        {
            _rssExpandedStackedOptions.Reset();
        }
        /// <summary>
        /// DataMatrix designer hooks, delegating to the DataMatrix options object.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private bool ShouldSerializeDataMatrix()
        {
            return _dataMatrixOptions.ShouldSerialize();
        }
        [DoNotObfuscate]
        [Obfuscation(Exclude = true)]
        private void ResetDataMatrix()
        {
            _dataMatrixOptions.Reset();
        }
        #endregion
        #region public methods

        /// <summary>
        /// Indicates whether the barcode is vertical.
        /// </summary>
        internal bool IsVertical
        {
            // True only for the two vertical directions. LeftToRight, the default, and any other
            // value give false.
            get { return (BarCodeDirection == BarCodeDirection.BottomToTop) || (BarCodeDirection == BarCodeDirection.TopToBottom); }
        }

        /// <summary>
        /// Checks whether design serializer should serialize the current object.
        /// </summary>
        /// <returns>Returns true if design serializer should serialize the current object; otherwise, false.</returns>
        public bool ShouldSerialize()
        {
            // True as soon as any one setting differs from its default. For a new instance every
            // test fails and the result is false; setting TextAlign away from Center alone makes
            // it true. The literals here mirror the c_Def constants.
            return !_checkSumEnabled
                || !_captionGrouping
                || _textAlign != TextAlignment.Center
                || this.ShouldSerializeSupplementNumber()
                || _barcodeDirection != BarCodeDirection.LeftToRight
                || this._captionPosition != BarCodeCaptionPosition.Below
                || _sizeOptions.ShouldSerialize()
                || _qrCodeOptions.ShouldSerialize()
                || _code49Options.ShouldSerialize()
                || _pdf417Options.ShouldSerialize()
                || _microPDF417Options.ShouldSerialize()
                || _gs1CompositeOptions.ShouldSerialize()
                || _rssExpandedStackedOptions.ShouldSerialize()
                || _dataMatrixOptions.ShouldSerialize();
        }
        /// <summary>
        /// Resets option to the default values.
        /// </summary>
        public void Reset()
        {
            // Fields are assigned directly, bypassing the setters, so resetting the scalars raises
            // no OnPropertyChanged.
            _checkSumEnabled = c_DefCheckSumEnabled;
            _captionGrouping = c_DefCaptionGrouping;
            _textAlign = c_DefTextAlign;
            this.ResetSupplementNumber();

            this._barcodeDirection = c_DefBarcodeDirection;
            this._captionPosition = c_DefCaptionPosition;
            // Sub-objects are reset in place rather than replaced, so the instances and their
            // SetNotify registrations survive.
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
        /// Returns the string that represents the current object.
        /// </summary>
        /// <returns>A string representation of barcode options.</returns>
        public override string ToString()
        {
            // Gives "(BarcodeOptions)" for this class, or the runtime type name of a derived
            // class. The property grid shows this text for the collapsed expandable property.
            return "(" + this.GetType().Name + ")";
        }
        /// <summary>
        /// Copies all properties from the given BarcodeOptions object.
        /// </summary>
        /// <param name="source">
        /// BarcodeOptions object to copy from.
        /// </param>
        public void AssignFrom(BarcodeOptions source)
        {
            // Copies the scalars field by field without notifications. A null source throws
            // NullReferenceException on this first line, and Notify is not copied.
            _checkSumEnabled = source._checkSumEnabled;
            _captionGrouping = source._captionGrouping;
            _textAlign = source._textAlign;
            _supplementNumber = source._supplementNumber;
            _barcodeDirection = source._barcodeDirection;
            _captionPosition = source._captionPosition;
            // Sub-objects are copied value-wise into this instance's own objects through their
            // AssignFrom, never shared by reference. This keeps the two BarcodeOptions independent
            // and leaves this instance's SetNotify links unchanged.
            _sizeOptions.AssignFrom(source._sizeOptions);
            _qrCodeOptions.AssignFrom(source._qrCodeOptions);
            _code49Options.AssignFrom(source._code49Options);
            _pdf417Options.AssignFrom(source._pdf417Options);
            _microPDF417Options.AssignFrom(source._microPDF417Options);
            _gs1CompositeOptions.AssignFrom(source._gs1CompositeOptions);
            _rssExpandedStackedOptions.AssignFrom(source._rssExpandedStackedOptions);
            _dataMatrixOptions.AssignFrom(source._dataMatrixOptions);
        }
        #endregion public methods

        #region properties
        /// <summary>
        /// Gets or sets object, that will be notified about changes of these options.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public INotify Notify
        {
            // Plain get and set. Changing the listener raises no notification of its own.
            get { return _notify; }
            set { _notify = value; }
        }
        /// <summary>
        /// Gets or sets additional options affecting the size of the barcode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("BarcodeOptions.SizeOptions", "Specifies options affecting the size of the barcode.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BarcodeSizeOptions SizeOptions
        {
            get { return _sizeOptions; }
            set
            {
                // Rejects null, which keeps the rule that every sub-option field is non-null.
                // Unlike the other sub-option setters, this exception carries no parameter name.
                if (value == null)
                    throw new ArgumentNullException();
                // Reassigning the current object is a no-op, so it neither drops the registration
                // nor raises a notice.
                if (_sizeOptions == value)
                    return;
                // Detaches this instance from the outgoing object before adopting the new one, so
                // later edits to the old object no longer reach this instance's listener.
                _sizeOptions.SetNotify(null);

                // The new object is adopted by reference, not copied, so the caller and this
                // instance share it from now on.
                _sizeOptions = value;
                _sizeOptions.SetNotify(this);

                // Raised once for the swap itself, after the new object is registered.
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets whether to split the caption text into groups for barcode types that support it.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(c_DefCaptionGrouping)]
        [C1Description("BarcodeOptions.CaptionGrouping", "Indicates whether to split the caption text into groups for barcode types that support it.")]
        public bool CaptionGrouping
        {
            get { return _captionGrouping; }
            set
            {
                // Like the other scalar setters, it returns early on an equal value so that only
                // real changes raise a notification.
                if (value == _captionGrouping)
                    return;
                _captionGrouping = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Specifies the vertical position of caption relative to barcode.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(c_DefCaptionPosition)]
        [C1Description("BarcodeOptions.CaptionPosition", "Specifies the vertical position of caption relative to barcode.")]
        public BarCodeCaptionPosition CaptionPosition
        {
            get { return _captionPosition; }
            set
            {
                // An equal value leaves the field unchanged and raises nothing.
                if (_captionPosition == value)
                    return;

                _captionPosition = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Specifies whether a checksum of the barcode will be computed and included in
        /// the barcode when applicable.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(c_DefCheckSumEnabled)]
        [C1Description("BarcodeOptions.CheckSumEnabled", "Specifies whether a checksum of the barcode will be computed and included in the barcode when applicable.")]
        public bool CheckSumEnabled
        {
            get { return _checkSumEnabled; }
            set
            {
                // Setting the same value again raises no notification.
                if (_checkSumEnabled == value)
                    return;

                _checkSumEnabled = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Specifies the supplement for the barcode data, supplement is 2/5 digit for EAN/UPC symbologies.
        /// </summary>
        [C1Description("BarcodeOptions.SupplementNumber", "Specifies the supplement for the barcode data, supplement is 2/5 digit for EAN/UPC symbologies.")]
        public string SupplementNumber
        {
            get { return _supplementNumber; }
            set
            {
                // Uses string equality, so null and empty count as different here. Going from
                // empty to null raises a notification even though ShouldSerialize treats both as
                // the default.
                if (_supplementNumber == value)
                    return;

                _supplementNumber = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Specifies the caption text alignment.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(c_DefTextAlign)]
        [C1Description("BarcodeOptions.TextAlign", "Specifies the caption text alignment.")]
        public TextAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                // Returns early on an equal value, so only an actual alignment change is reported.
                if (_textAlign == value)
                    return;

                _textAlign = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies the direction of the barcode.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(c_DefBarcodeDirection)]
        [C1Description("BarcodeOptions.BarCodeDirection", "Specifies the direction of the barcode.")]
        public BarCodeDirection BarCodeDirection
        {
            get { return _barcodeDirection; }
            set
            {
                // Returns early on an equal value. A change here also changes what IsVertical
                // returns.
                if (_barcodeDirection == value)
                    return;

                _barcodeDirection = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// An object with additional options for Code49 barcodes.
        /// </summary>
        [C1Description("BarcodeOptions.Code49", "Additional options for Code49 barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public Code49Options Code49
        {
            get { return _code49Options; }
            set
            {
                // Sub-option setters share one pattern: reject null, ignore the same instance,
                // detach the old object, adopt and register the new one by reference, then notify.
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
        /// An object with additional options for QR barcodes.
        /// </summary>
        [C1Description("BarcodeOptions.QRCode", "Additional options for QR barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public QRCodeOptions QRCode
        {
            get { return _qrCodeOptions; }
            set
            {
                // Same replace-and-reregister pattern for the QR options object.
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
        /// An object with additional options for PDF417 barcodes.
        /// </summary>
        [C1Description("BarcodeOptions.PDF417", "Additional options for PDF417 barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public PDF417Options PDF417
        {
            get { return _pdf417Options; }
            set
            {
                // Same replace-and-reregister pattern for the PDF417 options object.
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
        /// An object with additional options for MicroPDF417 barcodes.
        /// </summary>
        [C1Description("BarcodeOptions.MicroPDF417", "Additional options for MicroPDF417 barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public MicroPDF417Options MicroPDF417
        {
            get { return _microPDF417Options; }
            set
            {
                // Same replace-and-reregister pattern for the MicroPDF417 options object.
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
        /// An object with additional options for composite barcodes.
        /// </summary>
        [C1Description("BarcodeOptions.GS1Composite", "Additional options for composite barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public GS1CompositeOptions GS1Composite
        {
            get { return _gs1CompositeOptions; }
            set
            {
                // Same replace-and-reregister pattern for the GS1 composite options object.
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
        /// An object with additional options for RSS expanded stacked barcodes.
        /// </summary>
        [C1Description("BarcodeOptions.RssExpandedStacked", "Additional options for RSS expanded stacked barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public RssExpandedStackedOptions RssExpandedStacked
        {
            get { return _rssExpandedStackedOptions; }
            set
            {
                // Same replace-and-reregister pattern for the RSS expanded stacked options object.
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
        /// An object with additional options for DataMatrix barcodes.
        /// </summary>
        [C1Description("BarcodeOptions.DataMatrix", "Additional options for DataMatrix barcodes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(true)]
        public DataMatrixOptions DataMatrix
        {
            get
            {
                // Returns the live object, so edits made through it go to this instance and are
                // reported through the SetNotify link.
                return _dataMatrixOptions;
            }
            set
            {
                // Same replace-and-reregister pattern for the DataMatrix options object.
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
        /// <summary>
        /// Creates a new <see cref="BarcodeOptions"/> object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new BarcodeOptions object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // The new instance builds its own eight sub-objects, and AssignFrom then copies values
            // into them. The result shares no sub-object with this one and starts with no
            // listener.
            BarcodeOptions result = new BarcodeOptions();
            result.AssignFrom(this);

            return result;
        }
        #endregion properties
    }
}
