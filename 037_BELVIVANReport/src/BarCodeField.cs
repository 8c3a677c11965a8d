/*
 * A report field that draws a barcode for text that can be a fixed value or a script expression.
 * It holds the symbology, barcode options, text, picture alignment, font and fore color, and its
 * setters raise property-change notifications. The setters for alignment, font and color also
 * reset the cached style. At render time InternalBuildBrick creates a barcode brick, attaches it
 * to the subsection and parents its style to a cached style built from a BarCodeStyleKey, and
 * InternalRefreshBrick then pushes text, symbology and options into the render object. One shared
 * PropsTable writes and reads the properties, and Import maps a legacy XML layout onto the same
 * fields.
 */
namespace BELVIVAN.Report
{
    using System;
    using System.ComponentModel;
    using System.Windows.Media;
    using C1.BarCode;
    using BELVIVAN.Core;
    using BELVIVAN.Document;
    using BELVIVAN.Document.Serialization;
    using BELVIVAN.Report.Rendering;
    using BELVIVAN.Report.Serialization;

    /// <summary>
    /// Represents a bar code rendered as a vector image of the barcode encapsulating additional barcode properties.
    /// </summary>
    public class BarCodeField : FieldBase, INotify
    {
        static readonly Color c_DefForeColor = ColorEx.Black;
        const BarCodeEnum c_DefBarCode = BarCodeEnum.Code128;
        const PictureAlignEnum c_DefAlign = PictureAlignEnum.LeftTop;
        /// <summary>
        /// Mirrors c_DefForeColor as a string because an attribute argument must be a compile-time
        /// constant, and a Color value held in a static readonly field cannot be one.
        /// </summary>
        const string c_DefForeColorStr = "Black";
        /// <summary>
        /// One static instance serves every BarCodeField, and GetPropsTable returns it.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// c_DefBarCode is also the default passed to WriteEnum for the BarCodeType entry in
        /// PropsTable.
        /// </summary>
        BarCodeEnum _barCode = c_DefBarCode;
        BarcodeOptions _barcodeOptions;
        private ScriptStringValue _text;
        private PictureAlignEnum _align;
        private FontHolder _font;
        private Color _foreColor;

        /// <summary>
        /// Initializes new instance of the <see cref="BarCodeField"/> class. 
        /// </summary>
        public BarCodeField()
        {
            _barcodeOptions = new BarcodeOptions();
            // Makes this field the options' INotify target, so a change reported by the options
            // arrives in INotify.ChangeValue and becomes a property change of the field.
            _barcodeOptions.Notify = this;
            // Owner is set here once, and the PropsTable reader fills this same instance, so the
            // owner link survives deserialization.
            _text = new ScriptStringValue { Owner = this };
            _foreColor = c_DefForeColor;
            // The font holder starts with no parent. The ParentReport setter later links it to the
            // report's font.
            _font = new FontHolder(null);
            // Subscribing catches edits made directly on the holder, not only replacement through
            // the Font setter.
            _font.PropertyChanged += new PropertyChangedEventHandler(FontChanged);
        }

        /// <summary>
        /// ShouldSerializeFont/ResetFont and ShouldSerializeBarcodeOptions/ResetBarcodeOptions
        /// follow the System.ComponentModel naming pattern that property descriptors look up by
        /// reflection for Font and BarcodeOptions. The Font entry of PropsTable also calls
        /// ShouldSerializeFont.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetFont()
        {
            _font.Reset();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBarcodeOptions()
        {
            return _barcodeOptions.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetBarcodeOptions()
        {
            _barcodeOptions.Reset();
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Handles in-place font changes the same way the Font setter does: it raises a change and
        /// resets the style.
        /// </summary>
        private void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged();
            ResetStyle();
        }

        /// <summary>
        /// Fills a style key with the base field settings plus alignment, font and color, then lets
        /// the style cache build the style. Callers invoke it only when m_StyleCache.Style is null.
        /// </summary>
        private void InitStyle()
        {
            BarCodeStyleKey styleKey = new BarCodeStyleKey();
            BuildStyleKey(styleKey);
            styleKey.Align = Align;
            styleKey.Font = Font.Font;
            styleKey.ForeColor = ForeColor;
            m_StyleCache.BuildStyle(styleKey);
        }

        #region Utility Functions

        /// <summary>
        /// Creates the brick, its render object and its fragment, and appends the object and the
        /// fragment to the subsection's child lists so both trees stay parallel. Symbology and
        /// options are not set here; InternalRefreshBrick copies them into the render object.
        /// </summary>
        internal override Rendering.FieldBrickBase InternalBuildBrick(Rendering.SubSectionBrick subSectionBrick)
        {
            Rendering.BarCodeBrick brick = new Rendering.BarCodeBrick(this);
            brick.RenderObject = new Document.RenderBarCode();
            brick.RenderFragment = new RenderBarCodeFragment(brick.RenderObject);

            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

            // By now, style and link style can't be resolved (section brcks is not yet assembled),
            // therefore we setting style artifical hights.
            brick.SplitHorzBehavior = SplitBehavior.Never;
            brick.SplitVertBehavior = SplitBehavior.Never;

            // Takes the text's current value, so what is encoded depends on the state _text is in
            // at build time.
            brick.RenderObject.Text = _text.Value;

            if (m_StyleCache.Style == null)
                InitStyle();

            // The render object's style inherits from the shared cached style instead of holding
            // its own copy of alignment, font and color.
            brick.RenderObject.Style.Parents = m_StyleCache.Style;

            // 31302: we init bounds here because Brick assembles shared bricks that
            // can not be done if a brick's size is not predefined
            brick.Bounds = this.m_RenderBounds;

            return brick;
        }

        internal override void InternalRefreshBrick(Rendering.FieldBrickBase brick)
        {
            // Rebuilds the style and reattaches it when the cache was cleared after the brick was
            // built, for example by a change of Align, Font or ForeColor.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

            RenderBarCode rb = (RenderBarCode)brick.RenderObject;

            rb.Text = _text.Value;
            rb.BarCodeType = this.BarCode;

            // Copies the field's options into the render object's own options object instead of
            // sharing the instance.
            rb.Options.AssignFrom(this.BarcodeOptions);
        }

        internal override void BeforeRender()
        {
            base.BeforeRender();
        }

        internal override void AfterRender()
        {
            base.AfterRender();
            // Text state is released only after the base class has finished its after-render work.
            _text.Deinit();
        }

        internal override void ResetState()
        {
            base.ResetState();
            // Clears the evaluated text value along with the base state.
            _text.ResetValue();
        }
        #endregion Utility Functions

        /// <summary>
        /// Fixes the width, leaves the height open (null) and returns only the computed height.
        /// </summary>
        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(width, null, out autoWidth, out autoHeight);
            return autoHeight;
        }

        /// <summary>
        /// The mirror case: the height is fixed, the width is open, and only the width is returned.
        /// </summary>
        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(null, height, out autoWidth, out autoHeight);
            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            // Both dimensions are open, so the barcode's natural size is measured.
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }

        void GetContentAutoSize(double? width, double? height, out double autoWidth,
           out double autoHeight)
        {
            // Every auto-size query ends here. The measurement uses the current text value,
            // symbology, a text format derived from the font, and the options.
            GetBarcodeAutoSize(Text.Value, BarCode, GetMeasurementTextFormat(Font), BarcodeOptions, width, height, out autoWidth, out autoHeight);
        }

        /// <summary>
        /// Gets the report that owns this field.
        /// </summary>
        public override FlexReport ParentReport
        {
            get
            {
                return base.ParentReport;
            }
            internal set
            {
                base.ParentReport = value;
                // Links the font holder to the report's font holder, and clears the link when the
                // field is detached (value is null).
                _font.Parent = value == null ? null : value.Font;
            }
        }

        /// <summary>
        /// Gets or sets the property type value of this object for the barcode images.
        /// </summary>
        [DefaultValue(BarCodeEnum.Code39)]
        public BarCodeEnum BarCode
        {
            get
            {
                return _barCode;
            }
            // BarCode does not call ResetStyle because the symbology is not part of
            // BarCodeStyleKey; it reaches the render object in InternalRefreshBrick.
            set
            {
                if (_barCode == value)
                    return;
                _barCode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a reference to an instance of the class with properties like <see cref="BarcodeSizeOptions"/>, <see cref="BarcodeQROptions"/> etc.
        /// </summary>
        public BarcodeOptions BarcodeOptions
        {
            get
            {
                return _barcodeOptions;
            }
        }

        /// <summary>
        /// Gets or sets the text to encode in a barcode.
        /// </summary>
        public ScriptStringValue Text
        {
            get
            {
                return _text;
            }
            set
            {
                // A reference-equality check returns early for the same instance. Otherwise
                // SetProp decides whether anything changed, and a notification is raised only when
                // it returns true.
                if (_text == value)
                    return;
                if (_text.SetProp(value))
                    OnPropertyChanged();
            }
        }


        /// <summary>
        /// Gets or sets the value specifying the alignment of a picture 
        /// in the control relative to a four by four matrix. 
        /// This property has an impact on the <see cref="BELVIVAN.Report.BarCodeField"/> only. 
        /// </summary>
        [DefaultValue(PictureAlignEnum.LeftTop)]
        public PictureAlignEnum Align
        {
            get
            {
                return _align;
            }
            set
            {
                if (_align == value)
                    return;
                _align = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a reference to an instance of the class designating the font settings: font family, size, style.
        /// </summary>
        public FontHolder Font
        {
            get
            {
                return _font;
            }
            set
            {
                // AssignFrom copies into the existing holder, so the subscription to FontChanged
                // stays valid. A false result means nothing changed, and no style reset or
                // notification follows.
                if (!_font.AssignFrom(value))
                    return;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the field text.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefForeColorStr)]
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                if (_foreColor == value)
                    return;
                _foreColor = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copies the <see cref="BarCodeField"/> content from the specified source.
        /// </summary>
        /// <param name="source"><see cref="BarCodeField"/> to copy from.</param>
        /// <param name="assignName">Indicates whether name should be copied.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The base part is copied for any source. The barcode-specific fields are copied only
            // when the source is a BarCodeField.
            base.AssignFrom(source, assignName);

            BarCodeField bf = source as BarCodeField;
            if (bf == null)
                return;

            // Fields are written directly here, so these assignments raise no change notification
            // and make no ResetStyle call.
            _barCode = bf._barCode;

            _foreColor = bf._foreColor;

            _align = bf._align;
            _font.AssignFrom(bf._font);
            _barcodeOptions.AssignFrom(bf._barcodeOptions);
            _text.SetProp(bf._text);
        }

        #region INotify

        void INotify.ChangeValue(object sender)
        {
            OnPropertyChanged();
        }

        #endregion INotify

        #region Import from legacy

        /// <summary>
        /// Imports XML data from legacy report.
        /// </summary>
        /// <param name="node">Wrapped node containing XML data from legacy report.</param>
        internal override void Import(XmlNodeWrapperBase node)
        {
            base.Import(node);

            // Barcode settings live in a CustomField child node, while Text, Calculated and
            // PictureAlign are read from the field node itself. Without that child node only the
            // base import applies.
            XmlNodeWrapperBase n = node.SelectSingleNode("CustomField");
            if (n == null)
                return;

            // Every imported legacy bar code field gets QRCode, the two-dimensional code whose
            // version and error level are read below. The symbology is not read from the layout.
            _barCode = BarCodeEnum.QRCode;

            // When Calculated is true, the legacy text is stored as a script expression; otherwise
            // it is stored as a literal value.
            if (Legacy.Utils.ReadBool(node, "Calculated", default(bool)))
                _text.Expression = Legacy.Utils.ReadString(node, "Text", null);
            else
                _text.Value = Legacy.Utils.ReadString(node, "Text", null);

            _align = Legacy.Utils.ReadEnum<PictureAlignEnum>(node, "PictureAlign", PictureAlignEnum.CenterMiddle);

            int symbolSize = Legacy.Utils.ReadInt(n, "SymbolSize", 3);
            // The legacy symbol size, 3 when absent, is converted from document units to
            // millimetres and used as the module size.
            _barcodeOptions.SizeOptions.ModuleSize = Document.Unit.Convert(symbolSize, UnitTypeEnum.Document, UnitTypeEnum.Mm);

            // NOTE: 0 means auto, otherwise version is set
            int codeVersion = Legacy.Utils.ReadInt(n, "CodeVersion", 0);
            // Example: CodeVersion 0 or absent gives -1, while 7 stays 7.
            _barcodeOptions.QRCode.Version = codeVersion == 0 ? -1 : codeVersion;

            // The legacy integer is cast straight to the enum, with 0 when absent.
            _barcodeOptions.QRCode.ErrorLevel = (QRCodeErrorLevel)Legacy.Utils.ReadInt(n, "ErrorCorrectionLevel", 0);
        }
        #endregion Import from legacy

        /// <summary>
        /// Each RegisterProp pairs a property name with a writer and a reader delegate that act on
        /// a given BarCodeField.
        /// </summary>
        private class PropsTable : PropsTable<BarCodeField>
        {
            const string c_Text = "Text";
            const string c_BarCodeType = "BarCodeType";
            const string c_BarcodeOptions = "BarcodeOptions";
            const string c_Align = "Align";
            const string c_Font = "Font";
            const string c_ForeColor = "ForeColor";

            public PropsTable()
                : base()
            {
                RegisterProp(
                    c_Text,
                    delegate (C1WriterBase w, BarCodeField o)
                    {
                        // Text, BarcodeOptions and Font are written only when their own
                        // ShouldSerialize check passes. On reading, the data goes into the field's
                        // existing instances.
                        if (o._text.ShouldSerialize(null))
                            w.WriteObject(c_Text, o._text, false, false);
                    },
                    delegate (C1ReaderBase r, BarCodeField o)
                    {
                        r.ReadObject(o._text);
                    }
                    );
                RegisterProp(c_BarCodeType,
                    delegate (C1WriterBase w, BarCodeField o)
                    {
                        // The enum and color entries are always handed to the writer together with
                        // their default constant. The readers assign the raw fields directly,
                        // bypassing the setters.
                        w.WriteEnum(c_BarCodeType, o._barCode, c_DefBarCode);
                    },
                    delegate (C1ReaderBase r, BarCodeField o)
                    {
                        o._barCode = r.ReadEnum<BarCodeEnum>();
                    }
                );
                RegisterProp(c_BarcodeOptions,
                    delegate (C1WriterBase w, BarCodeField o)
                    {
                        if (o._barcodeOptions.ShouldSerialize())
                            w.WriteObject(c_BarcodeOptions, o._barcodeOptions, false, false);
                    },
                   delegate (C1ReaderBase r, BarCodeField o)
                   {
                       r.ReadObject(o._barcodeOptions);
                   }
                );
                RegisterProp(c_Align,
                    delegate (C1WriterBase w, BarCodeField o)
                    {
                        w.WriteEnum(c_Align, o._align, c_DefAlign);
                    },
                    delegate (C1ReaderBase r, BarCodeField o)
                    {
                        o._align = r.ReadEnum<PictureAlignEnum>();
                    }
                );
                RegisterProp(c_Font,
                    delegate (C1WriterBase w, BarCodeField o)
                    {
                        if (o.ShouldSerializeFont())
                            C1WriterReaderExt.WriteFont(w, c_Font, o._font);
                    },
                    delegate (C1ReaderBase r, BarCodeField o)
                    {
                        C1WriterReaderExt.ReadFont(r, o._font);
                    }
                );
                RegisterProp(c_ForeColor,
                    delegate (C1WriterBase w, BarCodeField o)
                    {
                        w.WriteColor(c_ForeColor, o._foreColor, c_DefForeColor);
                    },
                    delegate (C1ReaderBase r, BarCodeField o)
                    {
                        o._foreColor = r.ReadColor();
                    }
                );
            }
        }

        /// <summary>
        /// A style key holds alignment, font and color on top of the base field key. BuildStyle
        /// applies these values to a document style.
        /// </summary>
        internal class BarCodeStyleKey : FieldBase.StyleKey
        {
            public PictureAlignEnum Align;
            public BELVIVAN.Document.Util.Font Font;
            public Color ForeColor;

            public override void BuildStyle(Document.Style style)
            {
                base.BuildStyle(style);

                ImageAlignHorzEnum alignHorz;
                ImageAlignVertEnum alignVert;
                Report.Utils.PictureAlignToDocAlign(this.Align, out alignHorz, out alignVert);
                // The picture alignment is split into separate horizontal and vertical document
                // alignments. All flags are false.
                style.ImageAlign = new ImageAlign(alignHorz, alignVert, false, false, false, false, false);

                style.ForeColor = this.ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }

            public override bool Equals(object obj)
            {
                BarCodeStyleKey rhs = obj as BarCodeStyleKey;
                if (rhs == null)
                    return false;
                // Compares the same values that BuildStyle applies, and uses AreColorsEqual for
                // the color.
                return base.Equals(obj)
                  && Align == rhs.Align
                  && Font.Equals(rhs.Font)
                  && ColorEx.AreColorsEqual(ForeColor, rhs.ForeColor);
            }

            public override int GetHashCode()
            {
                // XORs the base hash, the font hash, the alignment as an int and the color's ARGB.
                // Keys that are equal under Equals therefore produce equal hashes.
                return base.GetHashCode() ^ Font.GetHashCode() ^ (int)Align ^ ColorEx.ToArgb(ForeColor);
            }
        }
    }
}
