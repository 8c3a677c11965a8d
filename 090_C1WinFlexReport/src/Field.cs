/*
 * Defines a report field that turns its text, picture, shape, barcode, checkbox, RTF or subreport
 * settings into one render brick. Value is computed lazily by CalculateValue, which evaluates the
 * text as an expression when Calculated is set, adds running sums and tracks duplicates through
 * _lastValue. GetContent picks one content type by a fixed priority, and InternalBuildBrick and
 * GetContentAutoSize switch on that type to build or measure a brick. All builders share one
 * cached style, which is rebuilt when the content type or the derived alignment changes.
 * Properties are saved and loaded through a static table of writer and reader delegates, while
 * Import reads an older XML layout.
 */
extern alias BarCode156; // 156's barcode names (see added/BarCode.cs)
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;

using C1.BarCode;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Document.Util;
using C1.Win.Interop;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a value or a field in the band's cell.
    /// </summary>
    public partial class Field : FieldBase, IC1ReportOwner, INotify
    {
        #region Fields

        // flags
        const int c_flgCalculated = 0x02,
                  c_flgIsValueCalculated = 0x04,
                  c_flgRtf = 0x08,
                  c_flgHideDuplicates = 0x10,
                  c_flgWordWrap = 0x20;

        /// <summary>
        /// Default text color: the constructor applies it, the ForeColor writer receives it as the
        /// default, and Import falls back to it when the attribute is absent.
        /// </summary>
        static readonly Color c_DefForeColor = C1Colors.Black;

        // defaults
        private const CheckBoxEnum c_DefCheckBox = CheckBoxEnum.NoCheckBox;
        /// <summary>
        /// These defaults are handed to the writer delegates along with each current value. Several
        /// of them name the same values Import uses when a legacy attribute is missing.
        /// </summary>
        private const BarCodeEnum c_DefBarCode = BarCodeEnum.None;
        private const FieldAlignEnum c_DefAlign = FieldAlignEnum.General;
        private const PictureAlignEnum c_DefPictureAlign = PictureAlignEnum.LeftTop;
        private const PictureScaleEnum c_DefPictureScale = PictureScaleEnum.Clip;
        private const RunningSumEnum c_DefRunningSum = RunningSumEnum.NoRunningSum;
        private const string c_DefForeColorStr = "Black";
        private const float c_DefTextAngle = 0f;
        /// <summary>
        /// Percent value meaning normal spacing. GetTextSize divides LineSpacing by it, so a
        /// LineSpacing of 150 becomes a 1.5 line factor for the measurement layout.
        /// </summary>
        internal const double c_DefLineSpacing = 100;
        private const bool c_DefHideDuplicates = false;
        private const bool c_DefWordWrap = true;
        private const bool c_DefCalculated = false;
        private const bool c_DefRtf = false;

        // some const
        private const string CHKSTR_CHECKED = "\xf0fe";
        /// <summary>
        /// ValueToString returns these strings for checkbox fields. CheckBoxStyleKey sets its own
        /// font name, so they are drawn in that font rather than in the field's font.
        /// </summary>
        private const string CHKSTR_CROSSED = "\xf0fd";
        private const string CHKSTR_UNCHECKED = "\xf0a8";
        private const string CHKSTR_RADIOON = "\xf0a4";
        private const string CHKSTR_RADIOOFF = "\xf0a1";

        /// <summary>
        /// Picture.
        /// </summary>
        private PictureHolder _picture;
        /// <summary>
        /// Picture alignment and scaling feed ImageField.ImageStyleKey in InitImageStyle, and
        /// alignment also goes into the barcode style key. Both setters drop the cached style.
        /// </summary>
        private PictureAlignEnum _pictureAlign;
        private PictureScaleEnum _pictureScale;

        /// <summary>
        /// ValueToString applies this only when Calculated is set. Text bricks also receive it
        /// through SetValue, and SecondPassRenderer reads it back from the render object.
        /// </summary>
        private string _format;
        /// <summary>
        /// Goes into the text, checkbox and barcode style keys and is built into the RTF string;
        /// shape styles do not use it.
        /// </summary>
        private Color _foreColor;

        /// <summary>
        /// Font-related fields
        /// </summary>
        private FontHolder _font;
        /// <summary>
        /// Rotation in degrees. Import maps the legacy TextDirection Up to 90 and Down to 270.
        /// </summary>
        private float _textAngle;

        /// <summary>
        /// InitTextStyle converts this per value through Utils.FieldAlignEnumToDocAlign. It is also
        /// passed to RTF generation and RTF measuring.
        /// </summary>
        private FieldAlignEnum _align = FieldAlignEnum.General;
        private double _lineSpacing = c_DefLineSpacing;

        // the text (caption) of field
        private const WritingMode c_DefWritingMode = WritingMode.Horizontal;
        /// <summary>
        /// Source of Value: CalculateValue returns it unchanged unless Calculated is set and the
        /// script context parses it as an expression.
        /// </summary>
        private string _text;

        // if checkbox property is set then we use that as content
        private CheckBoxEnum _checkBox;

        // if barCode property is set then we use barcode control to draw the text
        private BarCodeEnum _barCode;

        /// <summary>
        /// Any setting other than NoRunningSum makes CalculateValue add the numeric value to the
        /// previous total in _lastValue. ResetSumOverGroupFields also clears SumOverGroup totals.
        /// </summary>
        private RunningSumEnum _runningSum;

        // if Shape property is set then we use the shape to draw the row/cell
        private ShapeBase _shape;

        // if Subreport property is set then a subreport is rendered
        private C1FlexReport _subreport;

        /// <summary>
        /// Created lazily by the BarcodeOptions getter or by the reader delegate. In both cases
        /// Notify points back at this field, so edits to the options raise PropertyChanged through
        /// INotify.ChangeValue.
        /// </summary>
        private BarcodeOptions _barcodeOptions;

        // text writing mode
        private WritingMode _writingMode;

        // the calculated value of the field
        private object _value;

        #endregion

        #region Construction

        /// <summary>
        /// </summary>
        public Field()
        {
            // Each flag starts at the value its c_Def constant names, which is also the default
            // the writer delegates receive.
            SetFlag(c_flgHideDuplicates, false);
            SetFlag(c_flgWordWrap, true);
            SetFlag(c_flgCalculated, false);
            SetFlag(c_flgRtf, false);
            _foreColor = c_DefForeColor;

            // The cast selects the overload that takes a parent FontHolder and passes null; the
            // ParentReport setter later links the report's font. Subscribing here means every font
            // edit goes through FontChanged, which raises a change and drops the cached style.
            _font = new FontHolder((FontHolder)null);
            _font.PropertyChanged += FontChanged;
        }

        /// <summary>
        /// The component-model designer finds ShouldSerializeFont and ResetFont by name through
        /// reflection. The Font writer delegate also calls ShouldSerializeFont to decide whether to
        /// write the font.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        public void ResetFont()
        {
            _font.Reset();
        }

        /// <summary>
        /// A shape is persisted whenever one is set. ResetShape goes through the Shape setter, so
        /// the PropertyChanged subscription is removed and a change is raised.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeShape()
        {
            return _shape != null;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetShape()
        {
            Shape = null;
        }

        /// <summary>
        /// Barcode options are persisted only while BarCode is set and the options report something
        /// to serialize. Options left on a field whose BarCode went back to None are therefore not
        /// written.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBarcodeOptions()
        {
            return BarCode != BarCodeEnum.None && _barcodeOptions != null && _barcodeOptions.ShouldSerialize();
        }

        /// <summary>
        /// Resets the existing options in place instead of dropping the instance, so the Notify
        /// link set when they were created remains.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetBarcodeOptions()
        {
            if (_barcodeOptions != null)
                _barcodeOptions.Reset();
        }
        #endregion

        #region C1SerializationProperties

        /// <summary>
        /// Every instance returns the one static table held in s_PropsTable.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Registers one writer delegate and one reader delegate for each property name. Readers
        /// assign backing fields or flag bits directly and bypass the public setters, so loading
        /// raises no PropertyChanged and calls neither ResetStyle nor ResetValue.
        /// </summary>
        private class PropsTable : PropsTable<Field>
        {
            #region Property names

            /// <summary>
            /// The reader and writer delegates are registered under these names.
            /// </summary>
            private const string c_Text = "Text";
            private const string c_Format = "Format";
            private const string c_CheckBox = "CheckBox";
            private const string c_BarCode = "BarCode";
            private const string c_Align = "Align";
            private const string c_ForeColor = "ForeColor";
            private const string c_Rtf = "Rtf";
            private const string c_HideDuplicates = "HideDuplicates";
            private const string c_WordWrap = "WordWrap";
            private const string c_Picture = "Picture";
            private const string c_PictureAlign = "PictureAlign";
            private const string c_PictureScale = "PictureScale";
            private const string c_RunningSum = "RunningSum";
            private const string c_LineSpacing = "LineSpacing";
            private const string c_Font = "Font";
            private const string c_TextAngle = "TextAngle";
            private const string c_Shape = "Shape";
            private const string c_Subreport = "Subreport";
            private const string c_Calculated = "Calculated";
            private const string c_WritingMode = "WritingMode";

            private const string c_CustomProperties = "CustomProperties";
            private const string c_BarcodeOptions = "BarcodeOptions";

            #endregion

            public PropsTable()
            {
                // Text is written only when it is non-empty. On read it goes into _text without
                // touching _value or IsValueCalculated, so CalculateValue produces the value
                // later.
                RegisterProp(c_Text,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteIfNotNullOrEmpty(c_Text, o._text);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._text = r.ReadString();
                    }
                );

                // Boolean properties are written from their getters but read with ReadFlag
                // straight into the bits of _flags.
                RegisterProp(c_Calculated,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteBool(c_Calculated, o.Calculated, c_DefCalculated);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        r.ReadFlag(ref o._flags, c_flgCalculated);
                    }
                );

                // Format is written only when it is non-empty.
                RegisterProp(c_Format,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteIfNotNullOrEmpty(c_Format, o._format);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._format = r.ReadString();
                    }
                );

                // Enum properties are written with their c_Def default and read back with ReadEnum
                // into the backing field.
                RegisterProp(c_CheckBox,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteEnum(c_CheckBox, o._checkBox, c_DefCheckBox);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._checkBox = r.ReadEnum<CheckBoxEnum>();
                    }
                );

                RegisterProp(c_BarCode,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteEnum(c_BarCode, o._barCode, c_DefBarCode);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._barCode = r.ReadEnum<BarCodeEnum>();
                    }
                );

                RegisterProp(c_Align,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteEnum(c_Align, o._align, c_DefAlign);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._align = r.ReadEnum<FieldAlignEnum>();
                    }
                );

                RegisterProp(c_ForeColor,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._foreColor = r.ReadColor();
                    }
                );

                RegisterProp(c_Rtf,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteBool(c_Rtf, o.RTF, c_DefRtf);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        r.ReadFlag(ref o._flags, Field.c_flgRtf);
                    }
                );

                RegisterProp(c_HideDuplicates,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteBool(c_HideDuplicates, o.HideDuplicates, c_DefHideDuplicates);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        r.ReadFlag(ref o._flags, Field.c_flgHideDuplicates);
                    }
                );

                RegisterProp(c_WordWrap,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteBool(c_WordWrap, o.WordWrap, c_DefWordWrap);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        r.ReadFlag(ref o._flags, Field.c_flgWordWrap);
                    }
                );

                RegisterProp(c_PictureAlign,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteEnum(c_PictureAlign, o._pictureAlign, c_DefPictureAlign);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._pictureAlign = r.ReadEnum<PictureAlignEnum>();
                    }
                );

                RegisterProp(c_PictureScale,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteEnum(c_PictureScale, o._pictureScale, c_DefPictureScale);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._pictureScale = r.ReadEnum<PictureScaleEnum>();
                    }
                );

                RegisterProp(c_RunningSum,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteEnum(c_RunningSum, o._runningSum, c_DefRunningSum);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._runningSum = r.ReadEnum<RunningSumEnum>();
                    }
                );

                // Stored in percent, the same unit the LineSpacing property exposes.
                RegisterProp(c_LineSpacing,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteDouble(c_LineSpacing, o._lineSpacing, c_DefLineSpacing);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._lineSpacing = r.ReadDouble();
                    }
                );

                // The font is written only when ShouldSerializeFont reports something to save.
                // Reading fills the existing holder, so its FontChanged subscription and parent
                // link are kept.
                RegisterProp(c_Font,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        if (o.ShouldSerializeFont())
                            w.WriteFont(c_Font, o._font);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        r.ReadFont(o._font);
                    }
                );

                RegisterProp(c_TextAngle,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteFloat(c_TextAngle, o._textAngle, c_DefTextAngle);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._textAngle = r.ReadFloat();
                    }
                );

                // The reader goes through SetShape so the PropertyChanged subscription follows the
                // loaded shape. An object that is not a ShapeBase becomes null through the as
                // cast.
                RegisterProp(c_Shape,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        if (o.ShouldSerializeShape())
                            w.WriteObject(c_Shape, o._shape, false, true);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o.SetShape(r.ReadObject(null, null) as ShapeBase);
                    }
                );

                RegisterProp(c_Subreport,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteSubreport(c_Subreport, o._subreport);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        // The subreport goes through the reader's and writer's own subreport
                        // methods rather than through ReadObject and WriteObject.
                        o._subreport = r.ReadSubreport();
                    }
                );

                // Written only when a picture holder exists. Reading always creates a fresh
                // holder, replacing any previous one, and lets the reader fill it.
                RegisterProp(c_Picture,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        if (o._picture != null)
                            w.WriteObject(c_Picture, o._picture, false, false);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._picture = new PictureHolder();
                        r.ReadObject(o._picture, null);
                    }
                );

                RegisterProp(c_WritingMode,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        w.WriteEnum<WritingMode>(c_WritingMode, o._writingMode, c_DefWritingMode);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o._writingMode = r.ReadEnum<WritingMode>();
                    }
                );

                // Delegates to WriteCustomProperties and ReadCustomProperties, which do something
                // only for derived classes and XML storage.
                RegisterProp(c_CustomProperties,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        o.WriteCustomProperties(w);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        o.ReadCustomProperties(r);
                    }
                );

                // On read, the options object is created if it is missing and given this field as
                // Notify, the same wiring the BarcodeOptions getter does. It is then filled in
                // place.
                RegisterProp(c_BarcodeOptions,
                    delegate(C1.Win.Document.Serialization.C1WriterBase w, Field o)
                    {
                        if (o.ShouldSerializeBarcodeOptions())
                            w.WriteObject(c_BarcodeOptions, o._barcodeOptions, false, false);
                    },
                    delegate(C1.Win.Document.Serialization.C1ReaderBase r, Field o)
                    {
                        if (o._barcodeOptions == null)
                        {
                            o._barcodeOptions = new BarcodeOptions();
                            o._barcodeOptions.Notify = o as INotify;
                        }

                        r.ReadObject(o._barcodeOptions, null);
                    }
                );
            }
        }
        /// <summary>
        /// Built once when the type is initialized and returned by GetPropsTable for every
        /// instance.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Writes a CustomProperties element that holds C1FlexReport.SaveCustomProperties output
        /// for this field, followed by whatever the virtual Save adds. Writers that are not
        /// C1XmlWriter get nothing.
        /// </summary>
        private void WriteCustomProperties(C1.Win.Document.Serialization.C1WriterBase writer)
        {
            // custom properties are written only for derived classes
            if (GetType() == typeof(Field))
                return;

            var xmlWriter = writer as C1.Win.Document.Serialization.C1XmlWriter;
            if (xmlWriter == null)
                return;

            xmlWriter.XmlWriter.WriteStartElement("CustomProperties");
            C1FlexReport.SaveCustomProperties(this, xmlWriter.XmlWriter);
            Save(xmlWriter.XmlWriter);
            xmlWriter.XmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Mirrors WriteCustomProperties: LoadCustomProperties reads the current element, and the
        /// virtual Load then receives its child nodes. It stops early when the reader is not a
        /// C1XmlNodeReader, has no current element, or the element is not an XmlNodeWrapper; in
        /// each of these cases Load is skipped.
        /// </summary>
        private void ReadCustomProperties(C1.Win.Document.Serialization.C1ReaderBase reader)
        {
            // custom properties are read only for derived classes
            if (GetType() == typeof(Field))
                return;

            var xmlReader = reader as C1.Win.Document.Serialization.C1XmlNodeReader;
            if (xmlReader == null)
                return;

            var node = xmlReader.CurrentXmlElement;
            if (node == null)
                return;

            C1FlexReport.LoadCustomProperties(this, node);

            var xmlNode = node as C1.Win.Document.Serialization.XmlNodeWrapper;
            if (xmlNode == null)
                return;

            Load(xmlNode.Node.ChildNodes);
        }

        #endregion

        #region Layout support

        /// <summary>
        /// Sets the shape's value and transfers events to report
        /// </summary>
        /// <param name="value"></param>
        private void SetShape(ShapeBase value)
        {
            // Unhooks the old shape first, so a replaced shape no longer raises changes on this
            // field.
            if (_shape != null)
                _shape.PropertyChanged -= ShapePropertyChanged;
            _shape = value;
            if (_shape != null)
                _shape.PropertyChanged += ShapePropertyChanged;
        }

        /// <summary>
        /// Only a calculated field drops its cached value, unless <paramref name="always"/> is set.
        /// A literal field's _value is kept in step with _text by the Text setter instead.
        /// </summary>
        private void ResetValue(bool always = false)
        {
            if (always || Calculated)
            {
                _value = null;
                IsValueCalculated = false;
                // CalculateValue only ever sets _valueExpression and never clears it. This method
                // and AfterRender are where it is dropped; a stale one would make
                // InternalBuildBrick register a second-pass renderer.
                _valueExpression = null;
            }
        }

        /// <summary>
        /// Edits to the shape's own properties surface as a change of this field.
        /// </summary>
        private void ShapePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
        }

        #endregion

        #region Render support

        /// <summary>
        /// Font edits change text metrics and the style key. Besides raising a change, the cached
        /// style is dropped so the next brick rebuilds it.
        /// </summary>
        private void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
            ResetStyle();
        }

        /// <summary>
        /// Runs deferred evaluation for values whose expression depends on two-pass identifiers.
        /// InternalBuildBrick registers one instance per text brick with the master report, which
        /// later calls Render to overwrite the first-pass value and text.
        /// </summary>
        private class SecondPassRenderer : ISecondPassRenderer
        {
            public Expression Expression;
            public RenderValueFragment RenderFragment;
            public string TagsString;

            #region ISecondPassRenderer Members

            public void Render(C1FlexReport masterReport)
            {
                object value;
                // If evaluation fails, the brick keeps the value and text written during the first
                // pass.
                if (!masterReport.ScriptContext.Evaluate(Expression, null, out value))
                    return;

                // Formats with the Format stored on the render object and the master report's
                // ActualCulture, then replaces both the value and the text on that render object.
                var text = C1.Win.Document.Utils.FormatValueC1Report(RenderFragment.RenderObject.Format, masterReport.ActualCulture, value);
                RenderFragment.RenderObject.SetValue(value, text, RenderFragment.RenderObject.Format);

                // Tags returned by PrepareForSecondPass are attached as page-numbering info. A
                // null or empty tag string attaches nothing.
                if (!string.IsNullOrEmpty(TagsString))
                {
                    RenderFragment.RenderObject.SpecialInfo = new PageNumberingInfo { FormatString = TagsString };
                }
            }

            #endregion        
        }

        #endregion

        #region Style support

        /// <summary>
        /// The barcode key takes the shared parts from BuildStyleKey, then the picture alignment,
        /// font and color. The built style is stored in m_StyleCache, where BuildBarCodeBrick and
        /// RefreshBarCodeBrick pick it up.
        /// </summary>
        private void InitBarCodeStyle()
        {
            var key = new BarCodeField.BarCodeStyleKey();
            BuildStyleKey(key);
            key.Align = PictureAlign;
            key.Font = Font.Font;
            key.ForeColor = ForeColor;
            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// Style key for checkbox content and the base of TextStyleKey. It carries alignment,
        /// color, font style, size, charset, angle and writing mode, but no font name, because
        /// BuildStyle sets the checkbox font name itself.
        /// </summary>
        private class CheckBoxStyleKey : StyleKey
        {
            /// <summary>
            /// Document-model alignment that InitTextStyle derives from Align for the current
            /// value.
            /// </summary>
            public AlignHorzEnum HorzAlign;
            public AlignVertEnum VertAlign;
            public Color ForeColor;
            public FontStyle FontStyle;
            public float FontSize;
            public byte FontGdiCharset;
            public float TextAngle;
            public WritingMode WritingMode;

            public override void BuildStyle(C1.Win.Document.Style style)
            {
                // The base settings are applied first, so the assignments below take effect after
                // them.
                base.BuildStyle(style);

                style.TextAlignHorz = HorzAlign;
                style.TextAlignVert = VertAlign;
                style.ForeColor = ForeColor;

                // work-around to make sure checkboxes look OK, this is a different font and therefore needs different metric
                style.FontName = "WingDings";

                // The FontStyle flags are split into the document model's separate style, weight
                // and decoration settings.
                style.FontStyle = Utils.ConvertFontStyle(FontStyle);
                style.FontWeight = Utils.ConvertFontWeight(FontStyle);
                style.TextDecoration = Utils.ConvertTextDecoration(FontStyle);
                style.FontSize = FontSize;

                style.WritingMode = WritingMode;
                style.TextAngle = TextAngle;
            }

            /// <summary>
            /// Equal keys let m_StyleCache reuse one built style. Colors are compared with
            /// C1Colors.AreColorsEqual, and the other fields by value.
            /// </summary>
            public override bool Equals(object obj)
            {
                CheckBoxStyleKey key = obj as CheckBoxStyleKey;
                if (key == null)
                    return false;

                return base.Equals(obj) &&
                      HorzAlign == key.HorzAlign &&
                      VertAlign == key.VertAlign &&
                      C1Colors.AreColorsEqual(ForeColor, key.ForeColor) &&
                      FontStyle == key.FontStyle &&
                      FontSize == key.FontSize &&
                      FontGdiCharset == key.FontGdiCharset &&
                      TextAngle == key.TextAngle &&
                      WritingMode == key.WritingMode;
            }

            /// <summary>
            /// The fields are combined with XOR. Float fields are truncated to int first, so font
            /// sizes 10.2 and 10.8 both contribute 10 while Equals still tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode() ^
                       (int)HorzAlign ^
                       (int)VertAlign ^
                       ForeColor.ToArgb() ^
                       (int)FontStyle ^
                       (int)FontSize ^
                       (int)FontGdiCharset ^
                       (int)TextAngle ^
                       (int)WritingMode;
            }
        }

        /// <summary>
        /// Adds the font name, line spacing and word wrap that plain text needs. BuildStyle runs
        /// the checkbox version first and then overwrites its fixed font name with the field's own.
        /// </summary>
        private class TextStyleKey : CheckBoxStyleKey
        {
            public string FontName;
            public double LineSpacing;
            public bool WordWrap;

            public override void BuildStyle(C1.Win.Document.Style style)
            {
                base.BuildStyle(style);

                style.FontName = FontName;
                // The percent value is passed through unscaled and only narrowed to float.
                // GetTextSize, by contrast, divides it by c_DefLineSpacing for its layout.
                style.LineSpacing = (float)LineSpacing;
                style.WordWrap = WordWrap;
            }

            public override bool Equals(object obj)
            {
                var key = obj as TextStyleKey;
                if (key == null)
                    return false;

                // Font names are compared without regard to case.
                return base.Equals(obj) &&
                      String.Compare(FontName, key.FontName, true) == 0 &&
                      LineSpacing == key.LineSpacing &&
                      WordWrap == key.WordWrap;
            }

            public override int GetHashCode()
            {
                // WordWrap contributes 0 when true and 1 when false. LineSpacing is truncated, so
                // 150.5 and 150 contribute the same value.
                return base.GetHashCode() ^
                       FontName.GetHashCode() ^
                       (int)LineSpacing ^
                       (WordWrap ? 0 : 1);
            }
        }

        #endregion

        #region Brick support

        /// <summary>
        /// Reuses an existing barcode brick. The style is rebuilt and attached only if the cache
        /// was reset, while the text, barcode type and options are always reapplied from the
        /// current value.
        /// </summary>
        private void RefreshBarCodeBrick(BarCodeBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitBarCodeStyle();
                // The style is attached only when it was rebuilt; otherwise the brick still points
                // at the cached style it got when it was built.
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

            // The barcode encodes the string form of Value, so a calculated field has Format
            // applied first.
            brick.RenderObject.Text = ValueToString(this.Value);
            brick.RenderObject.BarCodeType = this.BarCode;
            brick.RenderObject.Options.AssignFrom(BarcodeOptions);
        }

        /// <summary>
        /// Links the new render object and fragment into the subsection's parallel child lists,
        /// then attaches the cached style. Vertical splitting is set to Never, while horizontal
        /// splitting follows the field.
        /// </summary>
        private BarCodeBrick BuildBarCodeBrick(SubSectionBrick subSectionBrick)
        {
            BarCodeBrick brick = new BarCodeBrick(this);
            brick.RenderObject = new RenderBarCode();
            brick.RenderFragment = new RenderBarCodeFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            if (m_StyleCache.Style == null)
            {
                InitBarCodeStyle();
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            brick.SplitHorzBehavior = this.SplitHorzBehavior;
            brick.SplitVertBehavior = SplitBehavior.Never;

            return brick;
        }

        /// <summary>
        /// A hidden-duplicate brick uses only the shared style parts from BuildStyleKey, since no
        /// value is ever set on it.
        /// </summary>
        private void RefreshHideDuplicatesBrick(HideDuplicatesBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitHideDuplicatesStyle(brick);
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        private void InitHideDuplicatesStyle(HideDuplicatesBrick brick)
        {
            var key = new StyleKey();
            BuildStyleKey(key);

            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// Creates a RenderValue in the subsection but sets no value or text on it, so the cell
        /// takes the field's bounds and shows no content.
        /// </summary>
        private HideDuplicatesBrick BuildHideDuplicateBrick(SubSectionBrick subSectionBrick)
        {
            var brick = new HideDuplicatesBrick(this);
            brick.RenderObject = new RenderValue();
            brick.RenderFragment = new RenderValueFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.SplitHorzBehavior = this.SplitHorzBehavior;
            brick.SplitVertBehavior = this.SplitVertBehavior;

            if (m_StyleCache.Style == null)
                InitHideDuplicatesStyle(brick);
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            return brick;
        }

        /// <summary>
        /// Writes Value and its string form into the existing brick, then lets InitTextStyle
        /// rebuild the style if the alignment or the cache changed. Because buildBrick is false, an
        /// unchanged cached style is not reattached.
        /// </summary>
        private void RefreshTextBrick(TextBrick brick)
        {
            var value = Value;
            var text = ValueToString(value);

            brick.RenderObject.SetValue(value, text, this.Format);

            InitTextStyle(brick, value, false, _checkBox != CheckBoxEnum.NoCheckBox);
        }

        /// <summary>
        /// Builds the text or checkbox style for a brick. Alignment is derived per value, so it is
        /// compared with the last derived pair and the cache is dropped when the pair differs. The
        /// style is attached whenever it is rebuilt, and also for a new brick when buildBrick is
        /// set.
        /// </summary>
        private void InitTextStyle(TextBrick brick, object value, bool buildBrick, bool checkbox)
        {
            Utils.FieldAlignEnumToDocAlign(Align, value, out var horzAlign, out var vertAlign);

            // the style is rebuilt when the text alignment changes
            if (horzAlign != _lastHorzAlign || vertAlign != _lastVertAlign)
            {
                _lastHorzAlign = horzAlign;
                _lastVertAlign = vertAlign;
                m_StyleCache.ResetStyle();
            }

            if (m_StyleCache.Style == null)
            {
                Font font = Font.Font;

                // A checkbox key leaves out font name, line spacing and word wrap; a text key sets
                // them here. The shared fields below are filled for both kinds.
                CheckBoxStyleKey key;
                if (checkbox)
                    key = new CheckBoxStyleKey();
                else
                    key = new TextStyleKey
                    {
                        FontName = font.Name, 
                        LineSpacing = this.LineSpacing,
                        WordWrap = this.WordWrap
                    };

                // BuildStyleKey fills the parts common to all keys, and the text-specific fields
                // are set after it.
                BuildStyleKey(key);
                key.HorzAlign = horzAlign;
                key.VertAlign = vertAlign;
                key.ForeColor = ForeColor;
                key.FontStyle = font.Style;
                key.FontSize = font.Size;
                key.FontGdiCharset = font.GdiCharSet;
                key.TextAngle = TextAngle;
                key.WritingMode = WritingMode;

                m_StyleCache.BuildStyle(key);
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
            else if (buildBrick)
            {
                // A newly built brick takes the cached style; a refreshed one already has it.
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        private TextBrick BuildTextBrick(SubSectionBrick subSectionBrick, object value, string text, bool checkbox)
        {
            TextBrick brick = new TextBrick(this);
            brick.RenderObject = new RenderValue();
            brick.RenderFragment = new RenderValueFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            // How a split is handled depends on the alignment, on whether width and height were
            // auto-calculated, and on the writing mode.
            brick.SetHSplitAsImage(this.Align, m_WidthAutoCalculated, WritingMode);
            brick.SetVSplitAsImage(this.Align, m_HeightAutoCalculated, WritingMode);

            brick.RenderObject.SetValue(value, text, this.Format);

            InitTextStyle(brick, value, true, checkbox);
            return brick;
        }

        /// <summary>
        /// RTF bricks take only the shared style parts, because BuildRtfBrick puts font, color and
        /// alignment into the RTF string itself.
        /// </summary>
        private void InitRtfStyle()
        {
            var key = new StyleKey();
            BuildStyleKey(key);

            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// Picks one border side as the shape's outline: the first of left, top and right whose
        /// ActualWidth does not compare equal to 0 under FC.EQ, otherwise the bottom side whatever
        /// its width. For example, a left width of 0 and a top width of 15 make the top line the
        /// outline. The field's background becomes the fill.
        /// </summary>
        private void InitShapeStyle()
        {
            var key = new ShapeStyleKey();

            if (!C1.Win.FlexReport.Rendering.FC.EQ(this.Border.Left.ActualWidth, 0))
            {
                key.Line = Border.Left;
            }
            else if (!C1.Win.FlexReport.Rendering.FC.EQ(this.Border.Top.ActualWidth, 0))
            {
                key.Line = Border.Top;
            }
            else if (!C1.Win.FlexReport.Rendering.FC.EQ(this.Border.Right.ActualWidth, 0))
            {
                key.Line = Border.Right;
            }
            else
            {
                key.Line = Border.Bottom;
            }

            key.Background = Background;

            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// GetContent reports Shape only when a shape is set, so Shape is non-null here. The brick
        /// gets Shape.Clone() rather than the field's instance, and RefreshShapeBrick later pushes
        /// the field's current settings into it with AssignFrom.
        /// </summary>
        private ShapeBrick BuildShapeBrick(SubSectionBrick subSectionBrick)
        {
            ShapeBrick brick = new ShapeBrick(this);
            brick.RenderObject = new RenderShape();
            brick.RenderFragment = new RenderShapeFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            if (m_StyleCache.Style == null)
            {
                InitShapeStyle();
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            brick.RenderObject.Shape = Shape.Clone();

            return brick;
        }

        private void RefreshShapeBrick(ShapeBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitShapeStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

            brick.RenderObject.Shape.AssignFrom(this.Shape);
        }

        /// <summary>
        /// Only the style is refreshed; the brick keeps the image it was built with.
        /// </summary>
        private void RefreshImageBrick(ImageBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitImageStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        /// <summary>
        /// The image style depends on PictureAlign and PictureScale, and both setters drop the
        /// cached style.
        /// </summary>
        private void InitImageStyle()
        {
            var key = new ImageField.ImageStyleKey();
            key.PictureAlign = PictureAlign;
            key.PictureScale = PictureScale;

            BuildStyleKey(key);
            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// A loaded image is wrapped in a C1Image; otherwise the brick refers to the picture by
        /// name. When disposeImage is set, the source image is disposed after it has been wrapped.
        /// </summary>
        private ImageBrick BuildImageBrick(SubSectionBrick subSectionBrick, Image image, string imageName, bool disposeImage)
        {
            ImageBrick brick = new ImageBrick(this);
            brick.RenderObject = new RenderImage();
            brick.RenderFragment = new RenderImageFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            if (m_StyleCache.Style == null)
            {
                InitImageStyle();
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            if (image != null)
                brick.RenderObject.Image = new C1Image(image);
            else
                brick.RenderObject.ImageName = imageName;

            if (disposeImage)
                image.Dispose();

            return brick;
        }

        private void RefreshSubreportBrick(SubreportBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitSubreportStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        private void InitSubreportStyle()
        {
            var key = new StyleKey();
            BuildStyleKey(key);
            m_StyleCache.BuildStyle(key);
        }

        /// <summary>
        /// Reuses the brick prepared by the parameterless BuildSubreportBrick during CalculateValue
        /// instead of creating one. The brick is linked into the subsection, styled, and given the
        /// content width from m_RenderBounds.
        /// </summary>
        private SubreportBrick BuildSubreportBrick(SubSectionBrick subSectionBrick)
        {
            subSectionBrick.RenderObject.ChildObjects.Add(_subreportBrick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(_subreportBrick.RenderFragment);

            _subreportBrick.SplitHorzBehavior = SplitHorzBehavior;
            _subreportBrick.SplitVertBehavior = SplitVertBehavior;

            if (m_StyleCache.Style == null)
            {
                InitSubreportStyle();
            }
            _subreportBrick.RenderObject.Style.Parents = m_StyleCache.Style;

            // The subreport content is sized to the field's render width as known when the brick
            // is built.
            _subreportBrick.UpdateContentWidth(m_RenderBounds.Width);

            return _subreportBrick;
        }

        #endregion

        #region Content decoding

        /// <summary>
        /// Converts value to string based on its type an data type of the field.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ValueToString(object value)
        {
            // Checkbox fields come first. The value is read as a number: a nonzero result yields
            // CHKSTR_CHECKED, CHKSTR_CROSSED or CHKSTR_RADIOON depending on the kind, and zero
            // yields the matching off string. For example, 2.5 with RadioButton yields
            // CHKSTR_RADIOON, while a value TryToDbl cannot convert yields null.
            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                // try to convert value to numeric
                double d;
                if (!ParentReport.ScriptContext.TryToDbl(value, false, out d))
                {
                    return null;
                }
                else
                {
                    bool b = d != 0;
                    switch (_checkBox)
                    {
                        case CheckBoxEnum.CheckBox:
                            return (b) ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;

                        case CheckBoxEnum.CrossBox:
                            return (b) ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;

                        case CheckBoxEnum.RadioButton:
                            return (b) ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
                    }
                }
                // A CheckBoxEnum value without a case above also yields null.
                return null;
            }
            else if (Calculated)
            {
                // Only calculated fields apply Format here, using the report's ActualCulture.
                // Literal values are converted by the script context without it.
                return C1.Win.Document.Utils.FormatValueC1Report(_format, ParentReport.ActualCulture, value);
            }
            else if (!C1.Win.Document.Utils.IsNull(value))
            {
                // convert value as is
                return ParentReport.ScriptContext.ValueToString(value);
            }
            else
            {
                // null value - return empty string
                return string.Empty;
            }
        }


        /// <summary>
        /// Determines the field's content type and content.
        /// </summary>
        private void GetContent(out FieldContentType contentType, out object value, out string text,
            out bool disposeValue, out string imageName)
        {
            // The outputs start empty so every early return leaves them defined; value and text
            // are filled only on the paths that need them.
            value = null;
            text = string.Empty;
            imageName = null;
            disposeValue = false;

            // Check Subreport first
            if (_subreport != null)
            {
                // A subreport outranks every other kind of content. Its brick stands in for the
                // value and may still be null, in which case InternalBuildBrick calculates the
                // value before building.
                value = _subreportBrick;
                contentType = FieldContentType.SubReport;
                return;
            }

            // Check shape next
            if (_shape != null)
            {
                // A shape comes next and takes precedence over text, picture and value.
                value = _shape;
                contentType = FieldContentType.Shape;
                return;
            }

            // Get image
            Image img = null;
            if (_picture != null)
            {
                // A picture name wins over a loaded image; when both are present, only the name is
                // kept.
                if (!string.IsNullOrEmpty(_picture.ImageName))
                {
                    imageName = _picture.ImageName;
                }
                else if (_picture.Image != null)
                {
                    img = _picture.Image;
                }
            }

            // Get value next value
            if (img == null && string.IsNullOrEmpty(imageName))
            {
                // Value is read only when there is no picture. A field with a picture does not
                // call CalculateValue through this path, and its text stays empty.
                value = Value;
                text = ValueToString(value);
            }

            // convert text through render expressions, optionally using image if text is empty/null
            GetRenderContent(ref text, ref img, ref disposeValue, false);

            if (img == null && string.IsNullOrEmpty(imageName))
            {
                // Duplicate hiding applies only when there is no image and relies on
                // _isValueSameAsPrevious from the last CalculateValue. It is checked before
                // barcode, checkbox and RTF, so repeated values of those kinds are hidden too.
                if (HideDuplicates && _isValueSameAsPrevious)
                {
                    contentType = FieldContentType.HideDuplicate;
                    return;
                }
            }
            else
            {
                // When GetRenderContent supplies an image, a name taken from the picture is
                // dropped so the image is used instead.
                if (img != null)
                    imageName = null;
            }

            // Check barcode
            if (BarCode != BarCodeEnum.None)
            {
                // A barcode outranks image, checkbox and RTF. Its text is whatever was computed
                // above, which is empty when a picture is present.
                contentType = FieldContentType.BarCode;
                return;
            }

            // Check image
            if (img != null || !string.IsNullOrEmpty(imageName))
            {
                // For image content, value becomes the Image, which is null when only imageName is
                // set.
                value = img;
                contentType = FieldContentType.Image;
                return;
            }

            // Check checkbox next
            if (_checkBox != CheckBoxEnum.NoCheckBox)
            {
                contentType = FieldContentType.CheckBox;
                return;
            }

            // Check Rtf
            if (RTF)
            {
                contentType = FieldContentType.RTF;
                return;
            }

            // Plain text is the fallback when no other kind applies.
            contentType = FieldContentType.Value;
        }

        #endregion

        #region Measurement

        /// <summary>
        /// Calculates sizes.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="autoWidth"></param>
        /// <param name="autoHeight"></param>
        private void GetTextSize(string text, object value, double? width, double? height, out double autoWidth, out double autoHeight)
        {
            // Empty text measures as zero on any open axis, while a fixed axis keeps its given
            // size.
            if (string.IsNullOrEmpty(text))
            {
                autoWidth = width ?? 0;
                autoHeight = height ?? 0;
                return;
            }

            // Measurement uses the report's shared text layout, which works in pixels.
            C1DXTextMeasurementContext doc = ParentReport.MeasureContext;
            C1TextLayout layout = doc.TextLayout;
            // The shared layout is cleared first so text left from a previous measurement does not
            // add to this one.
            layout.Clear();

            // Sizes are converted from the report's twips to measurement pixels. A null limit leaves
            // that axis unbounded for auto-sizing.
            layout.MaxWidth = width.HasValue ? doc.ToPixelsX(width.Value, UnitTypeEnum.Twip) : (double?)null;
            layout.MaxHeight = height.HasValue ? doc.ToPixelsY(height.Value, UnitTypeEnum.Twip) : (double?)null;

            // Alignment is forced to top-left because only the extent is needed here; the field's
            // own alignment reaches the output through the text style.
            layout.GdiCompatible = false;
            layout.WordWrap = WordWrap;
            layout.RightToLeft = ActualRightToLeft;
            layout.NewParagraph = true;
            layout.JustifyLastLine = false;
            layout.LinesAlign = AlignVertEnum.Top;
            // Converts percent to a factor: a LineSpacing of 150 gives 1.5.
            layout.LineSpacing = LineSpacing / c_DefLineSpacing;
            layout.TextAlign = AlignHorzEnum.Left;
            layout.TextAngle = TextAngle;
            layout.TextIndent = 0;
            layout.WritingMode = WritingMode;

            layout.AddText(text, GetMeasurementTextFormat(Font));

            layout.MeasureAutoSize();

            // A fixed axis passes through unchanged. Only the open axis takes the measured size,
            // converted back to the report's twips.
            autoWidth = width ?? doc.FromPixelsX(layout.Width, UnitTypeEnum.Twip);
            autoHeight = height ?? doc.FromPixelsY(layout.Height, UnitTypeEnum.Twip);
        }

        /// <summary>
        /// Calculates barcode size only.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="autoWidth"></param>
        /// <param name="autoHeight"></param>
        private void GetBarcodeSize(string text, double? width, double? height, out double autoWidth, out double autoHeight)
        {
            // Barcode size is measured from the evaluated text passed in.
            GetBarcodeAutoSize(text, this.BarCode, GetMeasurementTextFormat(Font), this.BarcodeOptions, width, height, out autoWidth, out autoHeight);
        }

        private double GetRtfHeight(string text, double width)
        {
            // Delegates to RtfField with the report's measurement graphics and this field's font,
            // color and alignment.
            return RtfField.GetRtfHeight(text, width, ParentReport.MeasureGraphics, true, Font.Font, ForeColor, Align);
        }

        /// <summary>
        /// Measures whatever GetContent selects. A non-null width or height is a fixed value that
        /// most cases return unchanged, while null marks the axis to be sized.
        /// </summary>
        private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            // get content information
            object value;
            string text;
            bool disposeImage;
            FieldContentType contentType;
            string imageName;
            GetContent(out contentType, out value, out text, out disposeImage, out imageName);

            // get size info depending on the field type
            switch (contentType)
            {
                case FieldContentType.BarCode:
                    // Barcode measuring uses the string form of the value, not the raw value.
                    GetBarcodeSize(text, width, height, out autoWidth, out autoHeight);
                    break;

                case FieldContentType.RTF:
                    // RTF width defaults to the client width, and the height is measured by
                    // RtfField at that width.
                    autoWidth = width ?? GetClientWidth();

                    if (height.HasValue)
                        autoHeight = height.Value;
                    else
                        autoHeight = GetRtfHeight(text, autoWidth);
                    break;

                case FieldContentType.SubReport:
                    // Without a fixed width, the subreport takes the field width less its offsets.
                    // Its height is the total that IC1ReportOwner.AddBrick accumulated while the
                    // subreport rendered.
                    Thickness offs = GetOffsets();
                    autoWidth = width ?? _width - offs.Left - offs.Right;

                    if (height.HasValue)
                        autoHeight = height.Value;
                    else
                        autoHeight = _subreportBrick.Height;

                    break;

                case FieldContentType.CheckBox:
                case FieldContentType.Value:
                    // Checkbox strings are measured the same way as ordinary text.
                    GetTextSize(text, value, width, height, out autoWidth, out autoHeight);
                    break;

                case FieldContentType.Shape:
                    // Shapes always fill the field's client area; any width or height passed in is
                    // ignored.
                    offs = GetOffsets();
                    autoWidth = _width - offs.Left - offs.Right;
                    autoHeight = _height - offs.Top - offs.Bottom;
                    break;

                case FieldContentType.Image:
                    // The image's pixel size is read only when at least one axis is open. A
                    // name-only picture has no Image here, so the holder's own Image is tried; if
                    // there is none, the open axis gets 0.
                    Image img = value as Image;

                    C1.Win.Interop.Size imgSize = C1.Win.Document.Utils.ZeroSize;
                    if (img != null)
                    {
                        if (!width.HasValue || !height.HasValue)
                            imgSize = Utils.GetImageSize(img);
                    }
                    else
                    {
                        if (!width.HasValue || !height.HasValue)
                        {
                            if (_picture.Image != null)
                                imgSize = Utils.GetImageSize(_picture.Image);
                        }
                    }

                    autoWidth = width ?? imgSize.Width;
                    autoHeight = height ?? imgSize.Height;

                    // The measured image is disposed when GetContent marked it as owned by the
                    // caller.
                    if (disposeImage)
                        img.Dispose();
                    break;

                case FieldContentType.HideDuplicate:
                    // Hidden duplicates keep the client size, so the blank cell still takes its
                    // space.
                    autoWidth = width ?? GetClientWidth();
                    autoHeight = height ?? GetClientHeight();
                    break;

                default:
                    // Every content type GetContent currently returns has a case above; any other
                    // value is rejected here.
                    throw new InvalidOperationException();
            }
        }

        #endregion

        #region Drawing support


        /// <summary>
        /// Creates a fresh subreport brick on each value calculation and, when the field is
        /// visible, renders the subreport into it. While rendering, the subreport's Owner is this
        /// field, so each section brick arrives through IC1ReportOwner.AddBrick and grows the
        /// brick's height. The finally block detaches the owner even if rendering throws. The
        /// field's value is passed only when it is a string.
        /// </summary>
        private void BuildSubreportBrick()
        {
            _subreportBrick = SubreportBrick.Create(this);

            if (!Visible)
                return;

            try
            {
                _subreport.Owner = this;
                _subreport.InternalRenderSubreport(null, _value as string, null);
            }
            finally
            {
                _subreport.Owner = null;
            }
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Retrieves opaque state from the element that can be used to restore element's state later.
        /// </summary>
        /// <returns></returns>
        internal override object GetState()
        {
            // for sum over group feature we need to keep: 
            //  -total sum over group
            return _lastValue;
        }

        /// <summary>
        /// Accepts opaque state object previously retrieved with GetState and uses it to restore element's state.
        /// <para>Changes to element properties in state can be ignored by elements that do not support state restoration.</para>
        /// </summary>
        /// <param name="state"></param>
        internal override void SetState(object state)
        {
            // for sum over group feature we have at least this value in the state
            //  -total sum over group
            _lastValue = state;
        }

        /// <summary>
        /// Each render starts with no previous value, so running sums restart from 0 and the first
        /// record is not treated as a duplicate. Setting the content type to Empty makes the first
        /// brick built reset the style cache.
        /// </summary>
        internal override void BeforeRender()
        {
            base.BeforeRender();

            _lastValue = null;
            _lastContentType = FieldContentType.Empty;
            _isValueSameAsPrevious = false;
        }

        /// <summary>
        /// Releases per-render state: the picture holder is told the render ended, and the
        /// subreport brick and any pending two-pass expression are dropped.
        /// </summary>
        internal override void AfterRender()
        {
            base.AfterRender();

            if (_picture != null)
                _picture.AfterRender();

            _subreportBrick = null;

            _valueExpression = null;
        }

        /// <summary>
        /// Called without updating running values, so no sum is added and _lastValue changes only
        /// for HideDuplicates. IsValueCalculated is still set, so a later Value read returns this
        /// result instead of recalculating.
        /// </summary>
        internal override void PrecalculateValues()
        {
            CalculateValue(false);
        }

        /// <summary>
        /// Only SumOverGroup totals restart when this is called; other running-sum modes keep their
        /// accumulated _lastValue.
        /// </summary>
        internal override void ResetSumOverGroupFields()
        {
            if (RunningSum == RunningSumEnum.SumOverGroup)
            {
                _lastValue = null;
            }
        }

        internal override void ResetStyle()
        {
            base.ResetStyle();
        }

        /// <summary>
        /// ResetValue is called without always, so only a calculated field forgets its value; a
        /// literal field keeps its copy of the text.
        /// </summary>
        internal override void ResetState()
        {
            base.ResetState();

            // The subreport brick is dropped, so the next build calculates the value again and
            // re-renders the subreport.
            _subreportBrick = null;
            ResetValue();

            // The picture holder also forgets its calculated value.
            if (_picture != null)
                _picture.ResetValue();
        }

        #endregion

        /// <summary>
        /// Computes _value from _text and updates duplicate and running-sum tracking. The flag is
        /// set before evaluation, so an expression that reads this field's Value meanwhile gets the
        /// current _value instead of recursing. The picture value and the subreport brick are
        /// produced here as well.
        /// </summary>
        internal void CalculateValue(bool updateRunningValue)
        {
            IsValueCalculated = true;
            _value = null;

            if (Calculated && !string.IsNullOrEmpty(_text))
            {
                // parse string first to see if this is a expression engine string or
                // a way to reference more complex expression
                var info = ParentReport.ScriptContext.Parse(_text);
                // Parse returns null for text that is not an expression, and that text is then
                // used literally.
                if (info == null)
                {
                    _value = _text;
                }
                else
                {
                    ParentReport.ScriptContext.Evaluate(info.Expression, _text, out _value);
                    // An expression that needs values from the second pass is kept, so
                    // InternalBuildBrick can register a SecondPassRenderer for the brick.
                    if (info.DependOnTwoPassIdentifiers)
                        _valueExpression = info.Expression;
                }
            }
            else
            {
                // Literal fields, and calculated fields with empty text, take the text itself,
                // which may be null.
                _value = _text;
            }

            // test to see if this is a running sum field
            double val;
            // Running sum: a numeric value is added to the previous total, both read with the
            // current culture. For values 5, 3 and 7 in successive calculations, the field yields
            // 5, 8 and 15. If the previous total is set but not numeric, the value is left
            // unsummed; a non-numeric value is kept as it is.
            if (RunningSum != RunningSumEnum.NoRunningSum &&
                updateRunningValue &&
                C1.Win.Document.Utils.TryObjectAsDouble(_value, CultureInfo.CurrentCulture, out val))
            {
                double prevVal = 0;
                if (C1.Win.Document.Utils.IsNull(_lastValue) || C1.Win.Document.Utils.TryObjectAsDouble(_lastValue, CultureInfo.CurrentCulture, out prevVal))
                    _value = val + prevVal;
            }

            // Compared before _lastValue is replaced, so it tells whether this calculation repeats
            // the last one. With a running sum, the comparison is between totals.
            _isValueSameAsPrevious = C1.Win.Document.Utils.AreObjectsEqual(_lastValue, _value);
            if ((RunningSum != RunningSumEnum.NoRunningSum && updateRunningValue) || HideDuplicates)
            {
                // The previous value is kept only where something uses it: running sums during an
                // updating calculation, or duplicate hiding.
                _lastValue = _value;
            }

            // The picture holder computes its own value against the report and its render
            // document's dictionary.
            if (_picture != null)
                _picture.CalculateValue(ParentReport, ParentReport.RenderDocument.Dictionary);

            // A subreport is rendered here, when the value is calculated, rather than when the
            // brick is built.
            if (_subreport != null)
                BuildSubreportBrick();
        }



        #region custom properties (serialization)


        /// <summary>
        /// Reads custom properties from the given XML nodes.
        /// </summary>
        /// <param name="properties"></param>
        protected internal virtual void Load(System.Xml.XmlNodeList properties)
        {
        }

        /// <summary>
        /// Writes custom properties using the given writer.
        /// </summary>
        /// <param name="writer"></param>
        protected internal virtual void Save(System.Xml.XmlWriter writer)
        {
        }

        #endregion

        ///<exclude/>
        protected virtual void GetRenderContent(ref string value, ref Image img, ref bool disposeImage, bool designTime)
        {
        }

        /// <summary>
        /// Calls the same GetRenderContent hook that rendering uses, but passes designTime as true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void GetDesignerRenderContent(ref string text, ref Image image, ref bool disposeImage)
        {
            GetRenderContent(ref text, ref image, ref disposeImage, true);
        }


        /// <summary>
        /// Stored as a bit in _flags. While it is false, the Value getter runs
        /// CalculateValue(true); ResetValue, AssignFrom and the Calculated setter clear it.
        /// </summary>
        internal bool IsValueCalculated
        {
            get { return GetFlag(c_flgIsValueCalculated); }
            set { SetFlag(c_flgIsValueCalculated, value); }
        }

        /// <summary>
        /// Assigns everything from the source to our properties
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            // Copies the field settings after the base copy. The shape is cloned, while the
            // subreport reference is simply assigned, so both fields point at the same report.
            Field s = source as Field;
            if (s != null)
            {
                // assign this object properties from another an assert if property is null
                _text = s._text;
                _format = s._format;
                _checkBox = s._checkBox;
                _barCode = s._barCode;
                _align = s._align;
                _foreColor = s._foreColor;
                // PictureHolder.Assign updates this field's holder reference from the source's
                // holder.
                PictureHolder.Assign(ref _picture, s._picture);
                _pictureAlign = s._pictureAlign;
                _pictureScale = s._pictureScale;
                _runningSum = s._runningSum;
                _lineSpacing = s._lineSpacing;
                _textAngle = s._textAngle;
                _subreport = s._subreport;
                // The font is assigned into the existing holder, so the FontChanged subscription
                // stays attached.
                _font.AssignFrom(s._font);
                _writingMode = s._writingMode;

                if (s._shape == null)
                    _shape = null;
                else
                    _shape = s._shape.Clone();

                // The computed value is dropped, so the copy recalculates from its own text on the
                // next access.
                IsValueCalculated = false;
                _value = null;
            }
        }

        /// <summary>
        /// Gets the report that contains the field.
        /// </summary>
        public override C1FlexReport ParentReport
        {
            get
            {
                return base.ParentReport;
            }
            internal set
            {
                base.ParentReport = value;
                // Links the font holder to the report's font, or clears the link when the report
                // is null.
                _font.Parent = value == null ? null : value.Font;
            }
        }

        #region ** properties

        /// <summary>
        /// Gets or sets the text writing mode.
        /// </summary>
        [DefaultValue(WritingMode.Horizontal), C1Category("Layout"), C1Description("Field.WritingMode", "The text writing mode.")]
        public WritingMode WritingMode
        {
            get
            {
                return _writingMode;
            }
            set
            {
                if (_writingMode != value)
                {
                    _writingMode = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the field.
        /// <para>The value is calculated only once in the OnRender event of the report; if you do not
        /// set this property yourself then it's calculated before OnRender. This allows
        /// you to use running sums inside the OnRender event while using their correct values.</para>
        /// </summary>
        [Browsable(false)]
        public object Value
        {
            // Calculates lazily with running sums enabled, so the first read after a reset
            // accumulates the total and later reads return the cached result.
            get
            {
                if (!IsValueCalculated)
                    CalculateValue(true);
                return _value;
            }
            set
            {
                // The new value is stored through Text as its string, so for a calculated field it
                // will be parsed as an expression. A null value throws NullReferenceException at
                // ToString.
                Text = value.ToString();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the string expression used to calculate the field value.
        /// <para>This is usually a simple expression or constant, a more complex
        /// expression, or inline script. There are also few special strings
        /// that you can use, the full list:</para>
        /// <para>"CURRENT_PAGE" - prints current page number.<br/>
        /// "PAGE_COUNT" - to print total page count. (Note: page count is not available before rendering process has finished, which means you will be unable to use this value in OnRender.)<br/>
        /// {...text in brackets...} - to indicate that the field contains RTF text.<br/>
        /// {=...expression in brackets...} - to use expression inside RTF fields.<br/>
        /// "Field[n]" - to reference single field in multi-field.<br/>
        /// "Param[n]" - to reference n-th parameter in grouping.</para>
        /// </summary>
        [DefaultValue(null), C1Category("Data"), C1Description("Field.Text", "Specifies the field's text.")]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;

                    if (Calculated)
                    {
                        ResetValue();
                    }
                    else
                    {
                        _value = _text;
                    }

                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Specifies another C1FlexReport object to be rendered within this field.
        /// </summary>
        [DefaultValue(null), C1Category("Special"), C1Description("SubreportField.Subreport", "Specifies another C1FlexReport object to be rendered within this field.")]
        public C1FlexReport Subreport
        {
            get
            {
                return _subreport;
            }
            set
            {
                if (_subreport != value)
                {
                    _subreport = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Returns true if the subreport has any data available to be rendered.
        /// </summary>
        [Browsable(false)]
        public bool SubreportHasData
        {
            get
            {
                if (_subreport == null)
                    return false;
                // Reading Value here can run CalculateValue, which renders the subreport into a
                // new brick before the data check.
                return _subreport.InternalGetSubReportHasData(Value as string, null);
            }
        }

        /// <summary>
        /// Indicates whether the Text property should be interpreted as a literal value or as a calculated expression.<br/>
        /// Default value is false.
        /// </summary>
        [DefaultValue(false), C1Category("Data"), C1Description("Field.Calculated", "Indicates whether the Text property should be interpreted as a literal value or as a calculated expression.")]
        public bool Calculated
        {
            get
            {
                return GetFlag(c_flgCalculated);
            }
            set
            {
                if (Calculated != value)
                {
                    SetFlag(c_flgCalculated, value);
                    // Switching between literal and calculated discards a cached calculated value,
                    // either way: an evaluated value is not the text.
                    ResetValue(true);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Specifies whether duplicate values in consecutive records should be suppressed.<br/>
        /// Default value is false.
        /// </summary>
        [DefaultValue(false), C1Category("Data"), C1Description("Field.HideDuplicates", "Specifies whether duplicate values in consecutive records should be suppressed.")]
        public bool HideDuplicates
        {
            get
            {
                return GetFlag(c_flgHideDuplicates);
            }
            set
            {
                if (HideDuplicates != value)
                {
                    SetFlag(c_flgHideDuplicates, value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Specifies whether to show a running sum for the field.<br/>
        /// Default value is NoRunningSum.
        /// </summary>
        [DefaultValue(RunningSumEnum.NoRunningSum), C1Category("Data"), C1Description("Field.RunningSum", "Specifies whether to show a running sum for the field.")]
        public RunningSumEnum RunningSum
        {
            get
            {
                return _runningSum;
            }
            set
            {
                // Changing RunningSum leaves _lastValue alone; an accumulated total remains until
                // BeforeRender or ResetSumOverGroupFields clears it.
                if (_runningSum != value)
                {
                    _runningSum = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether automatic word wrapping is on.
        /// </summary>
        [DefaultValue(true), C1Category("Appearance"), C1Description("Field.WordWrap", "Indicates whether automatic word wrapping is on.")]
        public bool WordWrap
        {
            get
            {
                return GetFlag(c_flgWordWrap);
            }
            set
            {
                if (WordWrap != value)
                {
                    SetFlag(c_flgWordWrap, value);
                    // Setters that affect the style drop the cached style so the next brick
                    // rebuilds it. Setters for the content kind, such as CheckBox, BarCode and
                    // RTF, do not, because InternalBuildBrick resets the cache when the content
                    // type changes.
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The line spacing, in percent. The default (100) corresponds to normal line spacing.
        /// </summary>
        [DefaultValue(c_DefLineSpacing), C1Category("Appearance"), C1Description("Field.LineSpacing", "The line spacing, in percent. The default (100) corresponds to normal line spacing.")]
        public double LineSpacing
        {
            get
            {
                return _lineSpacing;
            }
            set
            {
                if (_lineSpacing != value)
                {
                    _lineSpacing = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the field's font.
        /// </summary>
        [C1Category("Appearance"), C1Description("Field.Font", "The field's font.")]
        public FontHolder Font
        {
            get
            {
                return _font;
            }
            set
            {
                // AssignFrom's result decides whether anything changed, so assigning an equal font
                // raises no change.
                if (_font.AssignFrom(value))
                {
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text angle. This is the text rotation angle, 0 means it's rendered as regular text, and 90 rotates it counterclockwise.
        /// </summary>
        [DefaultValue(c_DefTextAngle), C1Category("Appearance"), C1Description("Field.TextAngle", "The text rotation angle.")]
        public float TextAngle
        {
            get
            {
                return _textAngle;
            }
            set
            {
                if (_textAngle != value)
                {
                    _textAngle = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the field can grow.
        /// </summary>
        [DefaultValue(false)]
        [Obsolete("Use AutoHeight instead.")]
        [C1Category("Layout")]
        public bool CanGrow
        {
            // Maps onto the CanGrow bit of AutoHeight; setting or clearing it leaves the other
            // bits untouched.
            get { return (AutoHeight & AutoSizeBehavior.CanGrow) != 0; }
            set
            {
                if (value)
                    AutoHeight |= AutoSizeBehavior.CanGrow;
                else
                    AutoHeight &= ~AutoSizeBehavior.CanGrow;
            }
        }

        /// <summary>
        /// Gets or sets whether the field can shrink.
        /// </summary>
        [DefaultValue(false)]
        [Obsolete("Use AutoHeight instead.")]
        [C1Category("Layout")]
        public bool CanShrink
        {
            // Same bit mapping as CanGrow, for the CanShrink bit.
            get { return (AutoHeight & AutoSizeBehavior.CanShrink) != 0; }
            set
            {
                if (value)
                    AutoHeight |= AutoSizeBehavior.CanShrink;
                else
                    AutoHeight &= ~AutoSizeBehavior.CanShrink;
            }
        }

        /// <summary>
        /// Determines the size of the field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF Size
        {
            // Width and height are narrowed from double to float.
            get { return new SizeF((float)Width, (float)Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// Determines the location of the field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PointF Location
        {
            get { return new PointF((float)Left, (float)Top); }
            set
            {
                Left = value.X;
                Top = value.Y;
            }
        }

        /// <summary>
        /// The field's foreground color.
        /// </summary>
        [DefaultValue(typeof(Color), "Black"), C1Category("Appearance"), C1Description("Field.ForeColor", "The field's foreground color.")]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                if (_foreColor != value)
                {
                    _foreColor = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Specifies a string used to format the field value.<br/>
        /// Field can be formatted as a currency, numeric value, date or time.<br/>
        /// Simply use the Format property with a string like "c" (currency), "p" (percent) OR custom format like '{0:,0.00;(#0.00)}' or '#,#.00;(#,#.00)'<br/>
        /// To format the field as a date set the Format property to string like 'MM:dd:yyyy' or 'd' for short date.<br/>
        /// To format fields as time:  'h:mm:ss' or 't' for short time.<br/>
        /// For Date-DateTime format string or custom format, see remarks.
        /// </summary>
        [DefaultValue(null), C1Category("Appearance"), C1Description("Field.Format", "Specifies a string used to format the field value.")]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The text alignment within the field.
        /// </summary>
        [DefaultValue(FieldAlignEnum.General), C1Category("Appearance"), C1Description("Field.Align", "The text alignment within the field.")]
        public FieldAlignEnum Align
        {
            get
            {
                return _align;
            }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that represents the style of the field's border.
        /// </summary>
        [DefaultValue(BorderStyleEnum.None)]
        [Obsolete("Use Border instead.")]
        public BorderStyleEnum BorderStyle
        {
            get
            {
                // Border.Style is nullable, and an unset style reads as None.
                var style = Border.Style;
                return style.HasValue ? style.Value : BorderStyleEnum.None;
            }
            set
            {
                Border.Style = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the field's border.
        /// </summary>
        [DefaultValue(typeof(Color), "Black")]
        [Obsolete("Use Border instead.")]
        public Color BorderColor
        {
            get
            {
                return Border.Color;
            }
            set
            {
                Border.Color = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the field's border.
        /// </summary>
        [DefaultValue(0.0), TypeConverter(typeof(C1.Win.FlexReport.Design.PageUnitConverter))]
        [Obsolete("Use Border instead.")]
        public double LineWidth
        {
            get
            {
                var w = Border.Width;
                // An unset border width reads as 0.
                return w.HasValue ? w.Value : 0;
            }
            set
            {
                Border.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the picture to display in the field.<br/>
        /// It is possible to bind this property to a field, or to an external file.
        /// </summary>
        [DefaultValue(null), C1Category("Image"), C1Description("Field.Picture", "The static or databound picture to display in the field.")]
        public object Picture
        {
            get
            {
                return _picture;
            }
            set
            {
                // IsSameAs skips the rebuild when the new value matches the current picture.
                // FromObject turns the assigned object into a holder using the report's base path.
                if (!PictureHolder.IsSameAs(_picture, value))
                {
                    _picture = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(ParentReport));
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines how image is aligned within the field.
        /// </summary>
        [DefaultValue(c_DefPictureAlign), C1Category("Image"), C1Description("Field.PictureAlign", "Determines how image is aligned within the field.")]
        public PictureAlignEnum PictureAlign
        {
            get
            {
                return _pictureAlign;
            }
            set
            {
                if (_pictureAlign != value)
                {
                    _pictureAlign = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Determines how image is scaled within the field.
        /// </summary>
        [DefaultValue(c_DefPictureScale), C1Category("Image"), C1Description("Field.PictureScale", "Determines how image is scaled within the field.")]
        public PictureScaleEnum PictureScale
        {
            get
            {
                return _pictureScale;
            }
            set
            {
                if (_pictureScale != value)
                {
                    _pictureScale = value;
                    ResetStyle();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether the field should be displayed as a checkbox of a particular type.<br/>
        /// The checkbox types are as follows:<br/>
        /// CheckBox (CheckBoxEnum.CheckBox): This box can be checked or unchecked.<br/>
        /// CrossBox (CheckBoxEnum.CrossBox): This box can be crossed or uncrossed.<br/>
        /// RadioButton (CheckBoxEnum.RadioButton): This radio button can be pressed or unpressed.
        /// </summary>
        [DefaultValue(c_DefCheckBox), C1Category("Special"), C1Description("Field.CheckBox", "Indicates whether the field should be displayed as a checkbox of a particular type.")]
        public CheckBoxEnum CheckBox
        {
            get
            {
                return _checkBox;
            }
            set
            {
                // Changing the checkbox kind changes what ValueToString returns;
                // InternalBuildBrick sees the new content type and resets the style.
                if (_checkBox != value)
                {
                    _checkBox = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether strings enclosed in curly brackets should render as RTF.<br/>
        /// The RTF string must start at the beginning of the string and end at its end; if it's not the case,
        /// then curly brackets are not removed and the string is rendered as is. Also note that curly brackets inside the RTF text
        /// must be properly escaped using the backslash character, as in the following example: <br/>
        /// \{ -> \\\{<br/>
        /// \} -> \\\}<br/>
        /// </summary>
        [DefaultValue(c_DefRtf), C1Category("Special"), C1Description("Field.RTF", "Indicates whether strings enclosed in curly brackets should render as RTF.")]
        public bool RTF
        {
            get
            {
                return GetFlag(c_flgRtf);
            }
            set
            {
                if (RTF != value)
                {
                    SetFlag(c_flgRtf, value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Indicates whether the field should render as barcode.
        /// </summary>
        [DefaultValue(c_DefBarCode), C1Category("Special"), C1Description("Field.BarCode", "Indicates whether the field should render as barcode.")]
        public BarCodeEnum BarCode
        {
            get
            {
                return _barCode;
            }
            set
            {
                // Once BarCode is set, the next read of BarcodeOptions creates the options if none
                // exist.
                if (_barCode != value)
                {
                    _barCode = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Additional barcode-related options (for barcodes only).
        /// </summary>
        [C1Category("Special"), C1Description("Field.BarcodeOptions", "Additional barcode-related options (for barcodes only)."), TypeConverter(typeof(ExpandableObjectConverter))]
        public BarcodeOptions BarcodeOptions
        {
            get
            {
                // Options are created on first read only while BarCode is set, so the getter
                // returns null for non-barcode fields. Notify ties later edits to
                // INotify.ChangeValue.
                if (_barcodeOptions == null && BarCode != BarCodeEnum.None)
                {
                    _barcodeOptions = new BarcodeOptions();
                    _barcodeOptions.Notify = this;
                }
                return _barcodeOptions;
            }
        }

        /// <summary>
        /// Gets or sets the field's shape type.
        /// </summary>
        [Browsable(false)]
        public ShapeType ShapeType
        {
            get
            {
                if (_shape != null)
                    return _shape.ShapeType;

                // A field without a shape reports Rectangle.
                return ShapeType.Rectangle;
            }
            set
            {
                // Because the getter reports Rectangle when no shape is set, setting Rectangle on
                // a field without a shape creates none.
                if (ShapeType != value)
                {
                    // A new shape of the requested type from ShapeBase.CreateShape replaces the
                    // old one and its settings.
                    Shape = ShapeBase.CreateShape(value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Specifies the geometric properties of the shape drawn by this field.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Special"), C1Description("Field.Shape", "Specifies the geometric properties of the shape drawn by this field.")]
        public ShapeBase Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                // Compared by reference; SetShape moves the PropertyChanged subscription to the
                // new shape.
                if (_shape != value)
                {
                    SetShape(value);
                    OnPropertyChanged();
                }
            }
        }

        #endregion


        #region Extra stuff for subreport

        /// <summary>
        /// Built by the parameterless BuildSubreportBrick during CalculateValue and filled through
        /// the IC1ReportOwner members while the subreport renders. ResetState and AfterRender clear
        /// it.
        /// </summary>
        private SubreportBrick _subreportBrick;

        /// <summary>
        /// Implementation of IC1ReportOwner - need to expose subreport object's ParentReport
        /// </summary>
        C1FlexReport IC1ReportOwner.ParentReport
        {
            get { return ParentReport; }
        }

        /// <summary>
        /// Implementation of IC1ReportOwner - always return our ActualRightToLeft
        /// </summary>
        bool IC1ReportOwner.RightToLeft
        {
            get { return ActualRightToLeft; }
        }

        /// <summary>
        /// Implementation of IC1ReportOwner - add brick rendered for a field from inside the report.
        /// </summary>
        /// <param name="sectionBrick"></param>
        void IC1ReportOwner.AddBrick(BrickBase sectionBrick)
        {
            // Called for each section brick while the subreport renders, with _subreportBrick
            // already created. Each brick is placed at the content brick's current height, and
            // then both the content brick and the subreport brick grow by its height. Two sections
            // 300 and 200 high land at 0 and 300, and each container grows by 500.
            var parentSubreport = _subreportBrick;
            var parentBrick = parentSubreport.ContentBrick;
            parentBrick.Bricks.Add(sectionBrick);
            sectionBrick.Parent = parentBrick;
            parentSubreport.OutlinesBuilder.AddBrickOutlines(sectionBrick);

            // adjust bounds
            sectionBrick.Bounds = new Rect(0, parentBrick.Height, 0, sectionBrick.Height);
            parentBrick.Height += sectionBrick.Height;
            parentSubreport.Height += sectionBrick.Height;

            // add to the render object corresponding to the subsection
            parentBrick.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
            parentBrick.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
        }

        /// <summary>
        /// Implementation of IC1ReportOwner - push outline info for a field from inside the report.
        /// </summary>
        /// <param name="outline"></param>
        void IC1ReportOwner.PushOutline(OutlineInfo outline)
        {
            // Outline pushes and pops from the subreport go to the subreport brick's outline
            // builder; both need _subreportBrick to exist, as it does during BuildSubreportBrick.
            _subreportBrick.OutlinesBuilder.PushOutline(outline, null);
        }

        void IC1ReportOwner.PopOutline()
        {
            _subreportBrick.OutlinesBuilder.PopOutline();
        }
        #endregion

        #region INotify

        void INotify.ChangeValue(object sender)
        {
            // Barcode options report their edits here, because this field is their Notify target.
            OnPropertyChanged();
        }

        #endregion

        /// <summary>
        /// The content type of the most recently built brick.
        /// </summary>
        private FieldContentType _lastContentType;

        /// <summary>
        /// Holds the previous value for duplicate checks, or the running total. GetState and
        /// SetState carry it across passes.
        /// </summary>
        private object _lastValue;

        /// <summary>
        /// The alignment pair that the current cached text style was built for; InitTextStyle drops
        /// the cache when a value derives a different pair.
        /// </summary>
        private AlignHorzEnum _lastHorzAlign;
        private AlignVertEnum _lastVertAlign;
        /// <summary>
        /// Set by CalculateValue when the expression needs a second pass; ResetValue and
        /// AfterRender clear it.
        /// </summary>
        private Expression _valueExpression;

        /// <summary>
        /// Whether the last CalculateValue produced the same value as _lastValue; GetContent reads
        /// it for HideDuplicates.
        /// </summary>
        private bool _isValueSameAsPrevious;

        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            // determine content
            object value;
            string text;
            bool disposeValue;
            FieldContentType contentType;
            string imageName;
            GetContent(out contentType, out value, out text, out disposeValue, out imageName);

            // Each content type builds a different kind of style key, so the shared style cache is
            // dropped whenever this build's type differs from the previous one.
            if (contentType != _lastContentType)
            {
                m_StyleCache.ResetStyle();
                _lastContentType = contentType;
            }

            FieldBrickBase brick;
            switch (contentType)
            {
                case FieldContentType.SubReport:
                    // The subreport brick is missing when no value has been calculated since the
                    // last reset; calculating now renders the subreport first.
                    if (_subreportBrick == null)
                        CalculateValue(false);

                    brick = BuildSubreportBrick(subSectionBrick);
                    break;

                case FieldContentType.CheckBox:
                case FieldContentType.Value:
                    brick = BuildTextBrick(subSectionBrick, value, text, contentType == FieldContentType.CheckBox);

                    string tags;
                    // Only value and checkbox bricks take part in second-pass evaluation. The
                    // renderer is registered with the master report, which later runs
                    // SecondPassRenderer.Render.
                    if (_valueExpression != null &&
                        ParentReport.ScriptContext.PrepareForSecondPass(_valueExpression, new ReportFirstPassPosition(brick.RenderFragment, ParentReport.CurrentGroupPageInfo), ParentReport.MasterReport.ScriptEngine, out tags))
                    {
                        // The fragment is cast to RenderValueFragment because BuildTextBrick
                        // creates one for every value and checkbox brick.
                        var item = new SecondPassRenderer
                        {
                            Expression = _valueExpression,
                            RenderFragment = brick.RenderFragment as RenderValueFragment,
                            TagsString = tags
                        };
                        ParentReport.MasterReport.AddSecondPassRenderer(item);
                    }
                    break;

                case FieldContentType.Image:
                    // value holds the Image chosen by GetContent, or null when only a name is set.
                    brick = BuildImageBrick(subSectionBrick, (Image)value, imageName, disposeValue);
                    break;

                case FieldContentType.BarCode:
                    brick = BuildBarCodeBrick(subSectionBrick);
                    break;

                case FieldContentType.Shape:
                    brick = BuildShapeBrick(subSectionBrick);
                    break;

                case FieldContentType.RTF:
                    brick = BuildRtfBrick(subSectionBrick, text);
                    break;

                case FieldContentType.HideDuplicate:
                    brick = BuildHideDuplicateBrick(subSectionBrick);
                    break;

                default:
                    throw new NotImplementedException();
            }

            // set bounds
            brick.Bounds = m_RenderBounds;
            return brick;
        }

        /// <summary>
        /// The RTF string is built from the text together with the field's font, color and
        /// alignment, so those settings travel in the content rather than in the style.
        /// </summary>
        private RtfBrick BuildRtfBrick(SubSectionBrick subSectionBrick, string text)
        {
            RtfBrick brick = new RtfBrick(this);
            brick.RenderObject = new RenderRtf();
            brick.RenderFragment = new RenderRtfFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            if (m_StyleCache.Style == null)
            {
                InitRtfStyle();
            }
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            brick.RenderObject.Rtf = RtfField.GetRichTextString(text, Font.Font, ForeColor, this.Align);

            return brick;
        }

        /// <summary>
        /// Dispatches on the brick's runtime type, tested in the order shown; the first match wins
        /// and any other type throws.
        /// </summary>
        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            TextBrick tb = brick as TextBrick;
            if (tb != null)
            {
                RefreshTextBrick(tb);
                return;
            }

            ImageBrick ib = brick as ImageBrick;
            if (ib != null)
            {
                RefreshImageBrick(ib);
                return;
            }

            BarCodeBrick bb = brick as BarCodeBrick;
            if (bb != null)
            {
                RefreshBarCodeBrick(bb);
                return;
            }

            SubreportBrick sb = brick as SubreportBrick;
            if (sb != null)
            {
                RefreshSubreportBrick(sb);
                return;
            }

            ShapeBrick shape = brick as ShapeBrick;
            if (shape != null)
            {
                RefreshShapeBrick(shape);
                return;
            }

            var rtf = brick as RtfBrick;
            if (rtf != null)
            {
                RefreshRtfBrick(rtf);
                return;
            }

            var dup = brick as HideDuplicatesBrick;
            if (dup != null)
            {
                RefreshHideDuplicatesBrick(dup);
                return;
            }

            throw new InvalidOperationException();
        }

        private void RefreshRtfBrick(RtfBrick brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitRtfStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        /// <summary>
        /// The width is fixed and only the height is measured.
        /// </summary>
        internal override double GetContentAutoHeight(double width)
        {
            double h, w;
            GetContentAutoSize(width, null, out w, out h);
            return h;
        }

        /// <summary>
        /// The height is fixed and only the width is measured.
        /// </summary>
        internal override double GetContentAutoWidth(double height)
        {
            double h, w;
            GetContentAutoSize(null, height, out w, out h);
            return w;
        }

        /// <summary>
        /// Both axes are open, so the content's natural size is measured.
        /// </summary>
        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }

        #region ** Load and Save

        /// <summary>
        /// Copies legacy barcode settings from XML into the given options. Most reads fall back to
        /// the option's current value when the attribute is absent, and each sub-block is imported
        /// only when its child node exists.
        /// </summary>
        private void ImportBarcodeOptions(C1.Win.Document.Serialization.XmlNodeWrapperBase node, BarcodeOptions bco)
        {
            // set notification to null temporarily, otherwise each change will trigger
            // change notification and repaint
            bco.Notify = null;

            // Legacy names can differ from the property names; for example, BarDirection feeds
            // BarCodeDirection.
            bco.BarCodeDirection = Legacy.Utils.ReadEnum<C1.BarCode.BarCodeDirection>(node, "BarDirection", bco.BarCodeDirection);
            bco.CaptionGrouping = Legacy.Utils.ReadBool(node, "CaptionGrouping", bco.CaptionGrouping);
            bco.CaptionPosition = Legacy.Utils.ReadEnum<C1.BarCode.BarCodeCaptionPosition>(node, "CaptionPosition", bco.CaptionPosition);
            bco.CheckSumEnabled = Legacy.Utils.ReadBool(node, "CheckSumEnabled", bco.CheckSumEnabled);
            bco.TextAlign = Legacy.Utils.ReadEnum<C1.BarCode.TextAlignment>(node, "TextAlign", bco.TextAlign);
            bco.SupplementNumber = Legacy.Utils.ReadString(node, "SupplementNumber");

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_size = node.SelectSingleNode("SizeOptions");
            if (bco_size != null)
            {
                ImportBarcodeSizeOptions(bco_size, bco.SizeOptions);
            }

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_code49 = node.SelectSingleNode("Code49");
            if (bco_code49 != null)
            {
                ImportBarcodeCode49(bco_code49, bco.Code49);
            }

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_pdf417 = node.SelectSingleNode("PDF417");
            if (bco_pdf417 != null)
            {
                ImportBarcodePdf417(bco_pdf417, bco.PDF417);
            }

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_qrcode = node.SelectSingleNode("QRCode");
            if (bco_qrcode != null)
            {
                ImportBarcodeQRCode(bco_qrcode, bco.QRCode);
            }

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_rss = node.SelectSingleNode("RssExpandedStacked");
            if (bco_rss != null)
            {
                ImportBarcodeRssExpandedStacked(bco_rss, bco.RssExpandedStacked);
            }

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_dmtx = node.SelectSingleNode("DataMatrix");
            if (bco_dmtx != null)
            {
                ImportBarcodeDataMatrix(bco_dmtx, bco.DataMatrix);
            }

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_mpdf = node.SelectSingleNode("MicroPDF417");
            if (bco_mpdf != null)
            {
                ImportBarcodeMicroPDF417(bco_mpdf, bco.MicroPDF417);
            }

            C1.Win.Document.Serialization.XmlNodeWrapperBase bco_gs1 = node.SelectSingleNode("GS1Composite");
            if (bco_gs1 != null)
            {
                ImportBarcodeGS1Composite(bco_gs1, bco.GS1Composite);
            }

            // restore change notification
            bco.Notify = this;
        }

        /// <summary>
        /// Each size setting keeps its current value when its legacy attribute is missing.
        /// </summary>
        private void ImportBarcodeSizeOptions(C1.Win.Document.Serialization.XmlNodeWrapperBase node, C1.Win.Document.BarcodeSizeOptions bso)
        {
            bso.ModuleSize = Legacy.Utils.ReadDouble(node, "ModuleSize", bso.ModuleSize);
            bso.NarrowWideRatio = Legacy.Utils.ReadDouble(node, "NarrowWideRatio", bso.NarrowWideRatio);
            bso.SizeMode = Legacy.Utils.ReadEnum<C1.Win.Document.BarcodeSizeMode>(node, "SizeMode", bso.SizeMode);
            bso.BarHeight = Legacy.Utils.ReadDouble(node, "BarHeight", bso.BarHeight);
            bso.SupplementSpacing = Legacy.Utils.ReadDouble(node, "SupplementSpacing", bso.SupplementSpacing);
        }

        private void ImportBarcodeCode49(C1.Win.Document.Serialization.XmlNodeWrapperBase node, Code49Options code49)
        {
            code49.Grouping = Legacy.Utils.ReadBool(node, "Grouping", code49.Grouping);
            code49.Group = Legacy.Utils.ReadInt(node, "Group", code49.Group);
        }

        private void ImportBarcodePdf417(C1.Win.Document.Serialization.XmlNodeWrapperBase node, PDF417Options pdf417)
        {
            pdf417.Column = Legacy.Utils.ReadInt(node, "Column", pdf417.Column);
            pdf417.Row = Legacy.Utils.ReadInt(node, "Row", pdf417.Row);
            pdf417.ErrorLevel = Legacy.Utils.ReadInt(node, "ErrorLevel", pdf417.ErrorLevel);
            pdf417.Type = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.PDF417Type>(node, "Type", pdf417.Type);
        }

        private void ImportBarcodeQRCode(C1.Win.Document.Serialization.XmlNodeWrapperBase node, QRCodeOptions qrcode)
        {
            qrcode.Model = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.QRCodeModel>(node, "Model", qrcode.Model);
            qrcode.ErrorLevel = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.QRCodeErrorLevel>(node, "ErrorLevel", qrcode.ErrorLevel);
            qrcode.Version = Legacy.Utils.ReadInt(node, "Version", qrcode.Version);
            qrcode.Mask = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.QRCodeMask>(node, "Mask", qrcode.Mask);
            qrcode.Connection = Legacy.Utils.ReadBool(node, "Connection", qrcode.Connection);
            qrcode.ConnectionNumber = Legacy.Utils.ReadInt(node, "ConnectionNumber", qrcode.ConnectionNumber);
        }

        private void ImportBarcodeRssExpandedStacked(C1.Win.Document.Serialization.XmlNodeWrapperBase node, RssExpandedStackedOptions rssExpandedStacked)
        {
            rssExpandedStacked.RowCount = Legacy.Utils.ReadInt(node, "RowCount", rssExpandedStacked.RowCount);
        }

        private void ImportBarcodeDataMatrix(C1.Win.Document.Serialization.XmlNodeWrapperBase node, DataMatrixOptions dataMatrix)
        {
            dataMatrix.EccMode = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.DataMatrixEccMode>(node, "EccMode", dataMatrix.EccMode);
            dataMatrix.Ecc200SymbolSize = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.DataMatrixEcc200SymbolSize>(node, "Ecc200SymbolSize", dataMatrix.Ecc200SymbolSize);
            dataMatrix.Ecc200EncodingMode = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.DataMatrixEcc200EncodingMode>(node, "Ecc200EncodingMode", dataMatrix.Ecc200EncodingMode);
            dataMatrix.Ecc000_140SymbolSize = Legacy.Utils.ReadEnum<BarCode156::C1.BarCode.DataMatrixEcc000_140SymbolSize>(node, "Ecc000_140SymbolSize", dataMatrix.Ecc000_140SymbolSize);
            dataMatrix.StructuredAppend = Legacy.Utils.ReadBool(node, "StructuredAppend", dataMatrix.StructuredAppend);
            dataMatrix.StructureNumber = Legacy.Utils.ReadInt(node, "StructureNumber", dataMatrix.StructureNumber);
            dataMatrix.FileIdentifier = Legacy.Utils.ReadByte(node, "FileIdentifier", dataMatrix.FileIdentifier);
        }

        private void ImportBarcodeMicroPDF417(C1.Win.Document.Serialization.XmlNodeWrapperBase node, MicroPDF417Options microPdf417)
        {
            microPdf417.CompactionMode = Legacy.Utils.ReadEnum<MicroPDF417SymbolCompactionMode>(node, "CompactionMode", microPdf417.CompactionMode);
            microPdf417.FileID = Legacy.Utils.ReadInt(node, "FileID", microPdf417.FileID);
            microPdf417.SegmentCount = Legacy.Utils.ReadInt(node, "SegmentCount", microPdf417.SegmentCount);
            microPdf417.SegmentIndex = Legacy.Utils.ReadInt(node, "SegmentIndex", microPdf417.SegmentIndex);
            microPdf417.Version = Legacy.Utils.ReadEnum<MicroPDF417SymbolVersion>(node, "Version", microPdf417.Version);
        }

        private void ImportBarcodeGS1Composite(C1.Win.Document.Serialization.XmlNodeWrapperBase node, GS1CompositeOptions gs1Composite)
        {
            gs1Composite.Type = Legacy.Utils.ReadEnum<GS1CompositeType>(node, "Type", gs1Composite.Type);
            gs1Composite.Value = Legacy.Utils.ReadString(node, "Value", gs1Composite.Value);
        }

        /// <summary>
        /// Only arc, line and pie shapes carry extra legacy settings. Ellipse, rectangle, rounded
        /// rectangle and any other type are left as created.
        /// </summary>
        private static void ImportShape(C1.Win.Document.Serialization.XmlNodeWrapperBase node, ShapeBase shape)
        {
            switch (shape.ShapeType)
            {
                case ShapeType.Arc:
                    {
                        ArcShape arc = (ArcShape)shape;
                        arc.Closed = Legacy.Utils.ReadBool(node, "Closed", arc.Closed);
                        arc.StartAngle = Legacy.Utils.ReadFloat(node, "StartAngle", arc.StartAngle);
                        arc.SweepAngle = Legacy.Utils.ReadFloat(node, "SweepAngle", arc.SweepAngle);
                        break;
                    }
                case ShapeType.Line:
                    {
                        LineShape line = (LineShape)shape;
                        line.LineSlant = Legacy.Utils.ReadEnum<LineSlantEnum>(node, "LineSlant", line.LineSlant);
                        break;
                    }
                case ShapeType.Pie:
                    {
                        PieShape pie = (PieShape)shape;
                        pie.StartAngle = Legacy.Utils.ReadFloat(node, "StartAngle", pie.StartAngle);
                        pie.SweepAngle = Legacy.Utils.ReadFloat(node, "SweepAngle", pie.SweepAngle);
                        break;
                    }
                case ShapeType.Ellipse:
                case ShapeType.Rectangle:
                case ShapeType.RoundRect:
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the older XML layout straight into the backing fields, bypassing the setters, so
        /// no change notifications or style resets occur. Missing attributes fall back to the
        /// default passed to each read.
        /// </summary>
        internal override void Import(C1.Win.Document.Serialization.XmlNodeWrapperBase node)
        {
            // base class
            base.Import(node);

            // read text
            _text = Legacy.Utils.ReadString(node, "Text");
            Legacy.Utils.ReadFlag(ref _flags, c_flgCalculated, node, "Calculated", false);

            // data
            _format = Legacy.Utils.ReadString(node, "Format");

            // Absent enum settings fall back to the same values the c_Def constants name.
            _barCode = Legacy.Utils.ReadEnum<BarCodeEnum>(node, "BarCode", BarCodeEnum.None);
            _checkBox = Legacy.Utils.ReadEnum<CheckBoxEnum>(node, "CheckBox", CheckBoxEnum.NoCheckBox);

            Legacy.Utils.ReadFlag(ref _flags, c_flgRtf, node, "RTF", false);

            _align = Legacy.Utils.ReadEnum<FieldAlignEnum>(node, "Align", FieldAlignEnum.General);

            _foreColor = Legacy.Utils.ReadColor(node, "ForeColor", c_DefForeColor);
            // A legacy LineSlant other than None turns the field into a line shape. An existing
            // LineShape is reused; otherwise one is created. A later Shape node can still replace
            // it.
            var lineSlant = Legacy.Utils.ReadEnum<LineSlantEnum>(node, "LineSlant", LineSlantEnum.None);
            if (lineSlant != LineSlantEnum.None)
            {
                var lineShape = _shape as LineShape;
                if (lineShape == null || lineShape.LineSlant != lineSlant)
                {
                    if (lineShape == null)
                    {
                        lineShape = new LineShape();
                        _shape = lineShape;
                    }
                    lineShape.LineSlant = lineSlant;
                }
            }

            // font-related
            Legacy.Utils.ReadFont(_font, node, "Font");

            // Picture
            _picture = Legacy.Utils.ReadPictureHolder(node, "Picture", ParentReport, null);

            _pictureAlign = Legacy.Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", PictureAlignEnum.LeftTop);
            _pictureScale = Legacy.Utils.ReadEnum<PictureScaleEnum>(node, "PictureScale", PictureScaleEnum.Clip);

            // additional options
            Legacy.Utils.ReadFlag(ref _flags, c_flgHideDuplicates, node, "HideDuplicates", false);

            _runningSum = Legacy.Utils.ReadEnum<RunningSumEnum>(node, "RunningSum", RunningSumEnum.NoRunningSum);
            // WordWrap defaults to true when absent, while the other imported flags default to
            // false.
            Legacy.Utils.ReadFlag(ref _flags, c_flgWordWrap, node, "WordWrap", true);
            _lineSpacing = Legacy.Utils.ReadDouble(node, "LineSpacing", c_DefLineSpacing);

            // TextDirection takes precedence over TextAngle when present: Up gives 90, Down gives
            // 270 and any other direction gives 0.
            if (node.SelectSingleNode("TextDirection") != null)
            {
                var direction = Legacy.Utils.ReadEnum<TextDirectionEnum>(node, "TextDirection", TextDirectionEnum.Normal);
                switch (direction)
                {
                    case TextDirectionEnum.Up:
                        _textAngle = 90;
                        break;
                    case TextDirectionEnum.Down:
                        _textAngle = 270;
                        break;
                    default:
                        _textAngle = 0;
                        break;
                }
            }
            else
                _textAngle = Legacy.Utils.ReadFloat(node, "TextAngle", c_DefTextAngle);

            // Subreport
            var subnode = node.SelectSingleNode("Subreport");
            // A nested Report node is imported in place. Otherwise the node's inner text names a
            // report to load from the same document, and empty text leaves the new report unloaded
            // but still assigned.
            if (subnode != null)
            {
                C1FlexReport subreport = new C1FlexReport();

                // nested report
                var reportnode = subnode.SelectSingleNode("Report");
                if (reportnode != null)
                {
                    subreport.ImportLegacy(reportnode);
                }
                // FlexReportSource
                else
                {
                    string subreportValue = subnode.GetInnerText();
                    if (!string.IsNullOrEmpty(subreportValue))
                    {
                        bool loadResult;
                        subreport.Load(subnode.GetOwnerDocument(), subreportValue, out loadResult);
                    }
                }

                _subreport = subreport;
                this.AutoHeight = AutoSizeBehavior.GrowAndShrink; // in C1 reports auto size was the default behavior
                this.Anchor = AnchorEnum.Top; // this is how C1 report engine works
            }

            // Shape
            var sn = node.SelectSingleNode("Shape");
            if (sn != null)
            {
                // The shape type comes from the Type attribute, matched case-sensitively by
                // Enum.TryParse. A missing or unparseable name leaves the current shape, including
                // one created from LineSlant.
                String s = sn.GetAttr("Type");
                ShapeType shapeType;
                if (!string.IsNullOrEmpty(s) && Enum.TryParse(s, out shapeType))
                {
                    var shape = ShapeBase.CreateShape(shapeType);
                    ImportShape(sn, shape);
                    _shape = shape;
                }
            }

            // BarcodeOptions
            var bn = node.SelectSingleNode("BarcodeOptions");
            if (bn != null && this.BarcodeOptions != null)
            {
                // Reading BarcodeOptions creates the options only if BarCode is already set;
                // a non-barcode field skips this import.
                ImportBarcodeOptions(bn, this.BarcodeOptions);
            }
        }

        #endregion

    }
}
