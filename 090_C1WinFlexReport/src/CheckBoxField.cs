/*
 * Renders a boolean value in a report as a check mark, drawn either as an image or as a single
 * font symbol, with optional text beside, above, below or on top of it. The check state comes from
 * the Value expression through the report's script context. That state picks the symbol or image
 * both when the field is measured for auto size and when it is rendered. Rendering runs between
 * BeforeRender, which creates two style caches on the render document, and AfterRender, which
 * drops those caches, the resolved images and the evaluated values. InternalBuildBrick builds an
 * area brick, splits its inner rectangle between mark and text with GetBounds, and adds a text
 * child and a mark child.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Document.Serialization;
using System.Collections.Generic;
using C1.Win.Document;
using C1.Win.FlexReport.Rendering;
using C1.Win.Converters;
using C1.Win.Document.Script;
using C1.Win.Script.Util;
using C1.Win.Document.Util;
using SmartAssembly.Attributes;
using DrawAPI = C1.Win.Interop;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a report field of the boolean (checkbox) data type.
    /// The field shows a check mark and an optional text.
    /// </summary>
    [DoNotObfuscate]
    public class CheckBoxField : TextFieldBase
    {
        #region Props Serialization

        /// <summary>
        /// Maps each persisted property name to a writer and a reader delegate; one static instance
        /// serves every CheckBoxField through GetPropsTable. Value, Text and CheckMark are written
        /// only when their ShouldSerialize checks pass. ThreeState is written every time, and
        /// CheckAlign is written together with its default.
        /// </summary>
        private class PropsTable : PropsTable<CheckBoxField>
        {
            // Data
            private const string c_Value = "Value";
            private const string c_ThreeState = "ThreeState";
            // Appearance
            private const string c_Text = "Text";
            private const string c_CheckMark = "CheckMark";
            private const string c_CheckAlign = "CheckAlign";
            //

            public PropsTable()
            {
                // Data
                RegisterProp(c_Value,
                    delegate(C1WriterBase w, CheckBoxField o)
                    {
                        // Value is skipped when it matches the null default. On read, the reader
                        // fills the existing _value instance, so the Owner set in the constructor
                        // is kept.
                        if (o.ShouldSerializeValue())
                            w.WriteObject(c_Value, o._value);
                    },
                    delegate(C1ReaderBase r, CheckBoxField o)
                    {
                        r.ReadObject(o._value);
                    });
                RegisterProp(c_Text,
                    delegate(C1WriterBase w, CheckBoxField o)
                    {
                        // Text is skipped when it matches the empty-string default used by
                        // ShouldSerializeText.
                        if (o.ShouldSerializeText())
                            w.WriteObject(c_Text, o._text);
                    },
                    delegate(C1ReaderBase r, CheckBoxField o)
                    {
                        r.ReadObject(o._text);
                    });
                RegisterProp(c_ThreeState,
                    delegate(C1WriterBase w, CheckBoxField o)
                    {
                        // No default check here, so ThreeState appears in every serialized field.
                        w.WriteBool(c_ThreeState, o._threeState);
                    },
                    delegate(C1ReaderBase r, CheckBoxField o)
                    {
                        o._threeState = r.ReadBool();
                    });
                // Appearance
                RegisterProp(c_CheckMark,
                    delegate(C1WriterBase w, CheckBoxField o)
                    {
                        // The reader fills the CheckMark object created in the constructor instead
                        // of replacing it, which keeps its link to this field.
                        if (o._checkMark.ShouldSerialize())
                            w.WriteObject(c_CheckMark, o._checkMark);
                    },
                    delegate(C1ReaderBase r, CheckBoxField o)
                    {
                        r.ReadObject(o._checkMark);
                    });
                RegisterProp(c_CheckAlign,
                    delegate(C1WriterBase w, CheckBoxField o)
                    {
                        // The default LeftMiddle is handed to the writer along with the current
                        // value.
                        w.WriteEnum<PictureAlignEnum>(c_CheckAlign, o._checkAlign, c_DefCheckAlign);
                    },
                    delegate(C1ReaderBase r, CheckBoxField o)
                    {
                        o._checkAlign = r.ReadEnum<PictureAlignEnum>();
                    });
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Loads the three embedded PNG images once per type. Every field whose CheckMark style is
        /// Standard shares them, and each resource name also serves as the image's dictionary key.
        /// </summary>
        static CheckBoxField()
        {
            s_CheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxChecked.png");
            s_UncheckedStandardPicture = GetStandardCheckMarkImage("CheckBoxUnchecked.png");
            s_IndeterminateStandardPicture = GetStandardCheckMarkImage("CheckBoxIndeterminate.png");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckBoxField"/> class.
        /// </summary>
        public CheckBoxField()
        {
            // Each script value is created with this field as Owner. Setters, readers and
            // AssignFrom later change these same instances rather than replacing them.
            _value = new ScriptObjectValue() {Owner = this};
            _threeState = c_DefThreeState;
            _text = new ScriptStringValue() {Owner = this};
            _checkMark = new CheckMark(this);
            _checkAlign = c_DefCheckAlign;
        }

        #endregion

        #region Static

        /// <summary>
        /// Shared by all instances and returned from GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        /// <summary>
        /// Gap between the check mark and the text, in twips, used by both auto size and layout: 36
        /// twips is 1/40 inch, since an inch is 1440 twips.
        /// </summary>
        internal const double c_Spacing = 36;

        /// <summary>
        /// Single-character symbols drawn with CheckMark.Font for the built-in symbol styles;
        /// GetCheckMarkSymbol chooses among them by style and state.
        /// </summary>
        private const string CHKSTR_CHECKED = "\uF0FE";
        private const string CHKSTR_CROSSED = "\uF0FD";
        private const string CHKSTR_UNCHECKED = "\uF0A8";
        private const string CHKSTR_RADIOON = "\uF0A4";
        private const string CHKSTR_RADIOOFF = "\uF0A1";

        /// <summary>
        /// Indeterminate is produced only when ThreeState is on and Value does not convert to a
        /// number.
        /// </summary>
        internal const int CHECKSTATE_INDETERMINATE = -1;
        internal const int CHECKSTATE_UNCHECKED = 0;
        internal const int CHECKSTATE_CHECKED = 1;

        private const string c_DefForeColorStr = "Black";
        private const bool c_DefThreeState = false;
        private const PictureAlignEnum c_DefCheckAlign = PictureAlignEnum.LeftMiddle;

        /// <summary>
        /// Standard images filled by the static constructor and shared by all instances.
        /// </summary>
        private static ResImage s_CheckedStandardPicture;
        private static ResImage s_UncheckedStandardPicture;
        private static ResImage s_IndeterminateStandardPicture;

        #endregion

        #region Fields
        //Data

        private ScriptObjectValue _value;
        private bool _threeState;

        //Appearance
        private ScriptStringValue _text;
        private CheckMark _checkMark;
        private PictureAlignEnum _checkAlign;

        /// <summary>
        /// Style caches that exist only during a render: BeforeRender creates them and AfterRender
        /// sets them to null, so ResetStyle and ResetCheckMarkStyleCache check for null. The
        /// check-mark cache is shared by the image and symbol builders.
        /// </summary>
        private C1.Win.FlexReport.Rendering.StyleCache m_StyleCacheCheckMark;
        private C1.Win.FlexReport.Rendering.StyleCache m_StyleCacheText;

        /// <summary>
        /// Per-instance images resolved lazily by GetCheckMarkImage, one for each check state. They
        /// are cleared by AfterRender and by the Reset*Image methods, so the next lookup resolves
        /// them again.
        /// </summary>
        private ResImage _checkedImage;
        private ResImage _uncheckedImage;
        private ResImage _indeterminateImage;

        #endregion

        #region Props

        #region Data Props

        /// <summary>
        /// Text or expression yielding the checked value of the checkbox.
        /// </summary>
        [C1Category("Data")]
        [C1Description("CheckBoxField.Value", "Text or expression yielding the checked value of the checkbox.")]
        public ScriptObjectValue Value
        {
            get
            {
                return _value;
            }
            set
            {
                // SetProp copies the new content into the existing instance; the change
                // notification is raised only when SetProp reports true.
                if (_value.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Indicates whether the checkbox will allow three check states rather than two.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("CheckBoxField.ThreeState", "Indicates whether the checkbox will allow three check states rather than two.")]
        [DefaultValue(c_DefThreeState)]
        public bool ThreeState
        {
            get
            {
                return _threeState;
            }
            set
            {
                // Returning early on an equal value keeps OnPropertyChanged from firing when
                // nothing changed.
                if (_threeState == value)
                    return;
                _threeState = value;

                OnPropertyChanged();
            }
        }

        #endregion

        #region Appearance Props

        /// <summary>
        /// Text shown in the field.
        /// </summary>
        [C1Category("Data")]
        [C1Description("CheckBoxField.Text", "Text or expression yielding the text shown in the field.")]
        [DefaultValue(null)]
        public ScriptStringValue Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Same pattern as Value: the instance is kept and the notification depends on
                // SetProp's result.
                if (_text.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines the look of the check mark.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CheckBoxField.CheckMark", "Determines the look of the check mark.")]
        public CheckMark CheckMark
        {
            get
            {
                // Read-only; the check mark's look is changed through the returned object's own
                // members.
                return _checkMark;
            }
        }

        /// <summary>
        /// The horizontal and vertical alignment of the check mark within the field area.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("CheckBoxField.CheckAlign", "The horizntal and vertical alignment of the check mark within the field area.")]
        [DefaultValue(c_DefCheckAlign)]
        public PictureAlignEnum CheckAlign
        {
            get
            {
                return _checkAlign;
            }
            set
            {
                // Alignment is part of both check-mark style keys and of the auto-size and layout
                // math. An unchanged value returns before the caches are touched.
                if (_checkAlign == value)
                    return;
                _checkAlign = value;

                // Caches
                ResetStyle();

                OnPropertyChanged();
            }
        }

        #endregion
        #region ShouldSerialize/Reset

        /// <summary>
        /// Paired with ResetValue under the ShouldSerialize/Reset naming pattern that .NET
        /// component model property descriptors find by reflection; null is the default compared
        /// against.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeValue()
        {
            return _value.ShouldSerialize(null);
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetValue()
        {
            _value.Clear();
        }

        /// <summary>
        /// Text counts as default when it matches the empty string, so an empty text is not
        /// persisted.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeText()
        {
            return _text.ShouldSerialize(string.Empty);
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        public void ResetText()
        {
            _text.Clear();
        }

        /// <summary>
        /// Both CheckMark checks hand off to the CheckMark object, which tracks its own defaults.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeCheckMark()
        {
            return _checkMark.ShouldSerialize();
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        public void ResetCheckMark()
        {
            _checkMark.Reset();
        }

        #endregion

        #endregion

        #region Serialization

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Converts the evaluated Value to a double through the script context of ParentReport, so
        /// the field must belong to a report. Any nonzero number means checked, for example 2.5.
        /// Zero means unchecked. A value that does not convert gives indeterminate when ThreeState
        /// is on and unchecked otherwise.
        /// </summary>
        internal int CheckState
        {
            get
            {
                var result = CHECKSTATE_UNCHECKED;
                double value;
                if (!ParentReport.ScriptContext.TryToDbl(Value.Value, false, out value))
                    result = _threeState ? CHECKSTATE_INDETERMINATE : CHECKSTATE_UNCHECKED;
                else
                    result = (value == 0) ? CHECKSTATE_UNCHECKED : CHECKSTATE_CHECKED;
                return result;
            }
        }

        #region GetContentAutoSize

        /// <summary>
        /// Measures the mark and the text, then combines them according to CheckAlign, all in
        /// twips. A width or height passed in is returned unchanged, and only the free dimension
        /// comes from the measurement. For example, take a mark of 200x200 and text of 1000x240.
        /// LeftMiddle gives 1236x240 (200+1000+36 wide). CenterTop gives 1000x476 (200+240+36
        /// high). CenterMiddle gives 1000x240.
        /// </summary>
        private void GetContentAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            DrawAPI.Size checkMarkSize = C1.Win.Document.Utils.ZeroSize;
            DrawAPI.Size textSize = C1.Win.Document.Utils.ZeroSize;

            C1.Win.Document.Util.C1DXTextMeasurementContext context = ParentReport.MeasureContext;
            // The width and height limits are passed on, and image styles return those limits in
            // place of the image's own size.
            GetCheckMarkSize(context, CheckState, width, height, ParentReport.RenderDocument.Dictionary, ref checkMarkSize);
            double? textWidth = width;
            // Side alignments place the text beside the mark. Example: width 1500 with a 200-wide
            // mark leaves 1500-200-36 = 1264 for wrapping. A mark of 2000 is clamped to 1500, and
            // Math.Max turns 1500-1500-36 into 0. Center alignments wrap the text in the full
            // width.
            if (width != null && _checkAlign != PictureAlignEnum.CenterTop && _checkAlign != PictureAlignEnum.CenterMiddle && _checkAlign != PictureAlignEnum.CenterBottom)
            {
                // Side alignments render the text beside the mark, so it wraps in the remaining width.
                DrawAPI.Size markSize = C1.Win.Document.Utils.ZeroSize;
                // Measured without limits so that the mark's natural width is subtracted rather
                // than the width passed in.
                GetCheckMarkSize(context, CheckState, null, null, ParentReport.RenderDocument.Dictionary, ref markSize);
                textWidth = Math.Max(0, (double)width - Math.Min(markSize.Width, (double)width) - c_Spacing);
            }
            GetTextSize(context, textWidth, height, ref textSize, TextAngle, LineSpacing);

            DrawAPI.Size size = C1.Win.Document.Utils.ZeroSize;

            switch (_checkAlign)
            {
                case PictureAlignEnum.LeftTop:
                case PictureAlignEnum.RightTop:
                case PictureAlignEnum.LeftBottom:
                case PictureAlignEnum.RightBottom:
                case PictureAlignEnum.LeftMiddle:
                case PictureAlignEnum.RightMiddle:
                    size.Width = checkMarkSize.Width + textSize.Width + c_Spacing;
                    size.Height = Math.Max(checkMarkSize.Height, textSize.Height);
                    break;
                case PictureAlignEnum.CenterTop:
                case PictureAlignEnum.CenterBottom:
                    size.Width = Math.Max(checkMarkSize.Width, textSize.Width);
                    size.Height = checkMarkSize.Height + textSize.Height + c_Spacing;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    size.Width = Math.Max(checkMarkSize.Width, textSize.Width);
                    size.Height = Math.Max(checkMarkSize.Height, textSize.Height);
                    break;
            }

            autoWidth = (width != null) ? (double)width : size.Width;
            autoHeight = (height != null) ? (double)height : size.Height;
        }

        /// <summary>
        /// Measures a string with the given font on the text layout of the measurement context.
        /// Limits are converted to pixels, and the result is converted back to twips. A dimension
        /// that was given is returned as it is, so only an unconstrained dimension is measured.
        /// </summary>
        private void GetTextSize(IC1TextMeasurementContext textMeasurementContext, string text, FontHolder font, double? width,
           double? height, ref DrawAPI.Size size, float textAngle, double lineSpacing)
        {
            C1TextLayout context = textMeasurementContext.TextLayout;
            // The layout is taken from the measurement context on each call, so it is cleared
            // first to remove text and settings from an earlier measurement.
            context.Clear();
            // Limits are converted from the report's twips to pixels for the layout engine, and the
            // result is converted back below.
            context.MaxWidth = (width != null) ? (double?)textMeasurementContext.ToPixelsX((double)width, UnitTypeEnum.Twip) : null;
            context.MaxHeight = (height != null) ? (double?)textMeasurementContext.ToPixelsY((double)height, UnitTypeEnum.Twip) : null;
            context.GdiCompatible = false;
            context.WordWrap = WordWrap;
            context.RightToLeft = ActualRightToLeft;
            context.NewParagraph = true;
            context.JustifyLastLine = false;
            context.LinesAlign = AlignVertEnum.Top;
            // LineSpacing is a percentage and the layout takes a factor: 100 becomes 1.0, and 150
            // becomes 1.5.
            context.LineSpacing = lineSpacing / 100;
            // Measurement uses left alignment, top line alignment and no indent, whatever the
            // field's Align is.
            context.TextAlign = AlignHorzEnum.Left;
            context.TextAngle = textAngle;
            context.TextIndent = 0;
            context.WritingMode = WritingMode;
            context.AddText(text, GetMeasurementTextFormat(font));

            context.MeasureAutoSize();
            // The ?? operator returns the caller's limit as the size whenever one was given.
            size.Width = width ?? textMeasurementContext.FromPixelsX(context.Width, UnitTypeEnum.Twip);
            size.Height = height ?? textMeasurementContext.FromPixelsY(context.Height, UnitTypeEnum.Twip);
        }

        private void GetTextSize(IC1TextMeasurementContext textMeasurementContext, double? width,
           double? height, ref DrawAPI.Size size, float textAngle, double lineSpacing)
        {
            // Measures the field's own Text with the field's Font, rotation and line spacing.
            GetTextSize(textMeasurementContext, Text.Value, Font, width, height, ref size, textAngle, lineSpacing);
        }

        private void GetCheckMarkSymbolSize(IC1TextMeasurementContext measurementContext, int checkState, double? width,
            double? height, ref DrawAPI.Size size)
        {
            // The symbol is measured with CheckMark.Font at rotation 0 and 100 percent spacing, so
            // the field's TextAngle and LineSpacing do not affect the mark's size.
            string s = GetCheckMarkSymbol(checkState);
            GetTextSize(measurementContext, s, _checkMark.Font, width, height, ref size, 0, 100);
        }

        private void GetCheckMarkImageSize(int checkState, double? width, double? height, C1.Win.Document.Dictionary dictionary,
            ref DrawAPI.Size size)
        {
            // The image can be null, for example when the style is CustomImage with no picture
            // holder. In that case the natural size stays zero.
            ResImage img = GetCheckMarkImage(checkState, dictionary);

            DrawAPI.Size imgSize = C1.Win.Document.Utils.ZeroSize;
            if (img != null)
                imgSize = img.Size;

            size.Width = (width != null) ? (double)width : imgSize.Width;
            size.Height = (height != null) ? (double)height : imgSize.Height;
        }

        #endregion
        #region Render

        /// <summary>
        /// Creates an image brick under the owner area for Standard and CustomImage marks. The
        /// style is built once per render from the alignment and then reused. The resolved image is
        /// registered in the render document dictionary, and the render object refers to it only by
        /// name.
        /// </summary>
        private ImageBrick BuildImageCheckMarkBrick(CheckBoxBrick ownerBrick)
        {
            ImageBrick imageBrick = new ImageBrick(this);
            imageBrick.RenderObject = new Document.RenderImage();
            imageBrick.RenderFragment = new Document.RenderImageFragment(imageBrick.RenderObject);
            ((Document.RenderObject)ownerBrick.RenderObject).ChildObjects.Add(imageBrick.RenderObject);
            ((Document.RenderFragment)ownerBrick.RenderFragment).ChildFragments.Add(imageBrick.RenderFragment);
            imageBrick.SplitHorzBehavior = SplitBehavior.Never;
            imageBrick.SplitVertBehavior = SplitBehavior.Never;
            //
            if (m_StyleCacheCheckMark.Style == null)
            {
                CheckBoxCheckMarkImageStyleKey key = new CheckBoxCheckMarkImageStyleKey();
                key.PictureAlign = CheckAlign;
                m_StyleCacheCheckMark.BuildStyle(key);
            }
            imageBrick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;

            ResImage img = GetCheckMarkImage(CheckState, ParentReport.RenderDocument.Dictionary);
            if (img != null)
            {
                // Adding only when the name is absent keeps one dictionary entry per name, since
                // the standard images are shared by every field.
                if (ParentReport.RenderDocument.Dictionary[img.ImageName] == null)
                    ParentReport.RenderDocument.Dictionary.Add(new Document.DictionaryImage(img.ImageName, img.Image));

                imageBrick.RenderObject.ImageName = img.ImageName;
            }

            // These bounds are provisional; InternalBuildBrick overwrites them with the check-mark
            // rectangle from GetBounds.
            imageBrick.Bounds = m_RenderBounds;

            return imageBrick;
        }
        /// <summary>
        /// Resolves an image lazily into the cache field passed by reference. Standard uses the
        /// shared static image and registers it in the dictionary when one is given. CustomImage
        /// evaluates the picture holder against the report and wraps the result. Any other style,
        /// or CustomImage without a holder, leaves the cache null. Once it is set, the cached image
        /// is returned until it is cleared.
        /// </summary>
        private ResImage GetCheckMarkImage(ResImage standardImage, PictureHolder customImagePictureHolder,
            C1.Win.Document.Dictionary dictionary, ref ResImage image)
        {
            if (image == null)
            {
                if (_checkMark.Style == CheckMarkStyle.Standard)
                {
                    image = standardImage;
                    if (dictionary != null && dictionary[standardImage.ImageName] == null)
                        dictionary.Add(new Document.DictionaryImage(standardImage.ImageName, standardImage.Image));
                }
                else if (_checkMark.Style == CheckMarkStyle.CustomImage && customImagePictureHolder != null)
                {
                    // Calculate the image
                    customImagePictureHolder.CalculateValue(this.ParentReport, dictionary);
                    // The name, image and size are all taken from the holder after CalculateValue
                    // has evaluated it.
                    image = new ResImage()
                    {
                        ImageName = customImagePictureHolder.ImageName,
                        Image = new C1.Win.Document.C1Image(customImagePictureHolder.Image),
                        Size = C1.Win.FlexReport.Utils.GetImageSize(customImagePictureHolder.Image)
                    };
                }
            }
            return image;
        }

        /// <summary>
        /// Creates a text brick that shows the check-mark symbol. Its style uses the alignment
        /// mapped from CheckAlign, the field's ForeColor and CheckMark's font. The style is built
        /// once per render in the same cache that the image builder uses.
        /// </summary>
        private TextBrick BuildTextCheckMarkBrick(CheckBoxBrick ownerBrick)
        {
            TextBrick textBrick = new TextBrick(this);
            textBrick.RenderObject = new Document.RenderValue();
            textBrick.RenderFragment = new Document.RenderValueFragment((Document.RenderValue)textBrick.RenderObject);
            ((Document.RenderObject)ownerBrick.RenderObject).ChildObjects.Add(textBrick.RenderObject);
            ((Document.RenderFragment)ownerBrick.RenderFragment).ChildFragments.Add(textBrick.RenderFragment);
            //
            if (m_StyleCacheCheckMark.Style == null)
            {
                CheckBoxCheckMarkTextStyleKey key = new CheckBoxCheckMarkTextStyleKey();
                key.CheckMarkAlign = CheckAlign;
                key.ForeColor = ForeColor;
                key.Font = CheckMark.Font.Font;
                m_StyleCacheCheckMark.BuildStyle(key);

            }
            textBrick.RenderObject.Style.Parents = m_StyleCacheCheckMark.Style;
            textBrick.SplitHorzBehavior = SplitBehavior.Never;
            textBrick.SplitVertBehavior = SplitBehavior.Never;
            //
            string s = GetCheckMarkSymbol(CheckState);
            textBrick.RenderObject.SetValue(null, s, string.Empty);

            return textBrick;
        }

        /// <summary>
        /// Image styles get an image brick and symbol styles get a text brick; any other style
        /// value returns null.
        /// </summary>
        private BrickBase BuildCheckMarkBrick(CheckBoxBrick ownerBrick)
        {
            switch (_checkMark.Style)
            {
                case CheckMarkStyle.Standard:
                case CheckMarkStyle.CustomImage:
                    return BuildImageCheckMarkBrick(ownerBrick);
                case CheckMarkStyle.CheckBox:
                case CheckMarkStyle.CrossBox:
                case CheckMarkStyle.RadioButton:
                case CheckMarkStyle.CustomSymbol:
                    return BuildTextCheckMarkBrick(ownerBrick);
            }

            return null;
        }

        /// <summary>
        /// Creates the brick for the field's Text. Its style is built once per render from the
        /// field's own alignment, color, font, rotation, spacing, wrapping, writing mode and fit
        /// mode.
        /// </summary>
        private TextBrick BuildTextBrick(CheckBoxBrick ownerBrick)
        {
            // Create
            TextBrick textBrick = new TextBrick(this);
            textBrick.RenderObject = new Document.RenderValue();
            textBrick.RenderFragment = new Document.RenderValueFragment((Document.RenderValue)textBrick.RenderObject);
            ((Document.RenderObject)ownerBrick.RenderObject).ChildObjects.Add(textBrick.RenderObject);
            ((Document.RenderFragment)ownerBrick.RenderFragment).ChildFragments.Add(textBrick.RenderFragment);
            // Style
            if (m_StyleCacheText.Style == null)
            {
                CheckBoxTextStyleKey key = new CheckBoxTextStyleKey();
                key.Align = Align;
                key.ForeColor = ForeColor;
                key.Font = this.Font.Font;
                key.TextAngle = TextAngle;
                key.LineSpacing = LineSpacing;
                key.WordWrap = WordWrap;
                key.WritingMode = WritingMode;
                key.TextFitMode = TextFitMode;
                m_StyleCacheText.BuildStyle(key);
            }
            textBrick.RenderObject.Style.Parents = m_StyleCacheText.Style;
            //
            textBrick.SplitHorzBehavior = SplitBehavior.Never;
            textBrick.SplitVertBehavior = SplitBehavior.Never;
            //
            textBrick.RenderObject.SetValue(null, this.Text.Value, string.Empty);
            //
            return textBrick;
        }

        /// <summary>
        /// CheckBox, CrossBox and RadioButton have only two symbols, so any state other than
        /// checked, indeterminate included, shows the unchecked or off symbol. CustomSymbol picks
        /// one character per state, and '\0' means no symbol. Standard and CustomImage always give
        /// an empty string.
        /// </summary>
        internal string GetCheckMarkSymbol(int checkState)
        {
            string res = string.Empty;
            switch (_checkMark.Style)
            {
                case CheckMarkStyle.CheckBox:
                    res = (checkState == CHECKSTATE_CHECKED) ? CHKSTR_CHECKED : CHKSTR_UNCHECKED;
                    break;
                case CheckMarkStyle.CrossBox:
                    res = (checkState == CHECKSTATE_CHECKED) ? CHKSTR_CROSSED : CHKSTR_UNCHECKED;
                    break;
                case CheckMarkStyle.RadioButton:
                    res = (checkState == CHECKSTATE_CHECKED) ? CHKSTR_RADIOON : CHKSTR_RADIOOFF;
                    break;
                case CheckMarkStyle.CustomSymbol:
                    char ssym = '\0';
                    switch (checkState)
                    {
                        case CHECKSTATE_INDETERMINATE:
                            ssym = _checkMark.IndeterminateSymbol;
                            break;
                        case CHECKSTATE_UNCHECKED:
                            ssym = _checkMark.UncheckedSymbol;
                            break;
                        case CHECKSTATE_CHECKED:
                            ssym = _checkMark.CheckedSymbol;
                            break;
                    }
                    // A '\0' character means no symbol was set for that state, so the result stays
                    // empty.
                    if (ssym != '\0')
                        res = ssym.ToString();
                    break;
            }
            return res;
        }

        /// <summary>
        /// Dispatches to symbol or image measurement by CheckMark style. The size is reset to zero
        /// first, so a style outside both groups measures as zero.
        /// </summary>
        internal void GetCheckMarkSize(C1.Win.Document.Util.IC1TextMeasurementContext measurementContext,
            int checkState, double? width, double? height, C1.Win.Document.Dictionary dictionary, ref DrawAPI.Size size)
        {
            size = C1.Win.Document.Utils.ZeroSize;
            switch (_checkMark.Style)
            {
                case CheckMarkStyle.CheckBox:
                case CheckMarkStyle.CrossBox:
                case CheckMarkStyle.RadioButton:
                case CheckMarkStyle.CustomSymbol:
                    GetCheckMarkSymbolSize(measurementContext, checkState, width, height, ref size);
                    break;
                case CheckMarkStyle.Standard:
                case CheckMarkStyle.CustomImage:
                    GetCheckMarkImageSize(checkState, width, height, dictionary, ref size);
                    break;
            }
        }

        /// <summary>
        /// The loaded image is disposed by the using block once the ResImage has been built from
        /// it. The resource name becomes the ImageName, which is the dictionary key.
        /// </summary>
        private static ResImage GetStandardCheckMarkImage(string resourceName)
        {
            using (System.Drawing.Image img = C1.Win.FlexReport.Utils.GetImageEmbeddedResource(resourceName))
            {
                return new ResImage()
                {
                    Image = new C1.Win.Document.C1Image(img),
                    Size = C1.Win.FlexReport.Utils.GetImageSize(img),
                    ImageName = resourceName
                };
            }
        }

        /// <summary>
        /// Maps the state to its shared standard image, the matching custom picture and the
        /// matching cache field. A custom picture that is not a PictureHolder is treated as absent,
        /// and a state outside the three constants returns null.
        /// </summary>
        internal ResImage GetCheckMarkImage(int checkState, C1.Win.Document.Dictionary dictionary)
        {
            switch (checkState)
            {
                case CHECKSTATE_CHECKED:
                    return GetCheckMarkImage(s_CheckedStandardPicture, _checkMark.CheckedImage as PictureHolder, dictionary,
                        ref _checkedImage);
                case CHECKSTATE_UNCHECKED:
                    return GetCheckMarkImage(s_UncheckedStandardPicture, _checkMark.UncheckedImage as PictureHolder, dictionary,
                        ref _uncheckedImage);
                case CHECKSTATE_INDETERMINATE:
                    return GetCheckMarkImage(s_IndeterminateStandardPicture, _checkMark.IndeterminateImage as PictureHolder,
                        dictionary, ref _indeterminateImage);
            }
            return null;
        }

        #endregion
        #region BeforeRender/AfterRender

        /// <summary>
        /// Runs the base preparation first, then creates fresh caches on the current render
        /// document's child styles so that styles from an earlier document are not reused.
        /// </summary>
        internal override void BeforeRender()
        {
            base.BeforeRender();

            //
            m_StyleCacheCheckMark = new C1.Win.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
            m_StyleCacheText = new C1.Win.FlexReport.Rendering.StyleCache(ParentReport.RenderDocument.Style.Children);
        }


        /// <summary>
        /// Clears the per-render state so that the next render rebuilds its styles and resolves the
        /// images and script values again.
        /// </summary>
        internal override void AfterRender()
        {
            base.AfterRender();
            //
            m_StyleCacheCheckMark = null;
            m_StyleCacheText = null;
            _checkMark.AfterRender();
            _checkedImage = null;
            _uncheckedImage = null;
            _indeterminateImage = null;
            _text.Deinit();
            _value.Deinit();
        }

        #endregion
        #region Reset/Init members

        /// <summary>
        /// Besides the base reset, this clears the two local caches, which exist only during a
        /// render.
        /// </summary>
        internal override void ResetStyle()
        {
            base.ResetStyle();
            ResetCheckMarkStyleCache();
            // Additionally reset "Text" cache
            if (m_StyleCacheText != null)
                m_StyleCacheText.ResetStyle();
        }

        /// <summary>
        /// The next GetCheckMarkImage call for the checked state resolves the image again; the
        /// unchecked and indeterminate resets below work the same way.
        /// </summary>
        internal void ResetCheckedImage()
        {
            _checkedImage = null;
        }

        internal void ResetUncheckedImage()
        {
            _uncheckedImage = null;
        }

        internal void ResetIndeterminateImage()
        {
            _indeterminateImage = null;
        }

        /// <summary>
        /// Only the shared check-mark cache is reset, so the image and symbol styles are rebuilt
        /// while the text style is kept.
        /// </summary>
        internal void ResetCheckMarkStyleCache()
        {
            if (m_StyleCacheCheckMark != null)
                m_StyleCacheCheckMark.ResetStyle();
        }

        /// <summary>
        /// A check box is never split across pages by default, in either direction.
        /// </summary>
        internal override SplitBehavior GetDefSplitHorzBehavior()
        {
            return SplitBehavior.Never;
        }

        internal override SplitBehavior GetDefSplitVertBehavior()
        {
            return SplitBehavior.Never;
        }

        #endregion
        #region Internal build/refresh

        /// <summary>
        /// Builds the style of the outer area from the background, border, margins and
        /// right-to-left flag, using the cache held by the base class.
        /// </summary>
        private void InitStyle()
        {
            FieldBase.StyleKey styleKey = new FieldBase.StyleKey();
            styleKey.Background = this.Background;
            styleKey.Border = this.Border;
            styleKey.MarginLeft = this.MarginLeft;
            styleKey.MarginTop = this.MarginTop;
            styleKey.MarginRight = this.MarginRight;
            styleKey.MarginBottom = this.MarginBottom;
            styleKey.RightToLeft = ActualRightToLeft;
            m_StyleCache.BuildStyle(styleKey);
        }

        /// <summary>
        /// Builds the outer area brick, then measures the mark at its natural size and shrinks the
        /// render bounds by half of each border width plus the margin. GetBounds then divides the
        /// result between text and mark. Both child bricks are added in that order, and each takes
        /// its rectangle after creation.
        /// </summary>
        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            CheckBoxBrick brick = new CheckBoxBrick(this);

            brick.RenderObject = new Document.RenderArea();
            brick.RenderFragment = new Document.RenderAreaFragment(brick.RenderObject);
            ((Document.RenderObject)subSectionBrick.RenderObject).ChildObjects.Add(brick.RenderObject);
            ((Document.RenderFragment)subSectionBrick.RenderFragment).ChildFragments.Add(brick.RenderFragment);
            brick.SplitHorzBehavior = SplitBehavior.Never;
            brick.SplitVertBehavior = SplitBehavior.Never;
            if (m_StyleCache.Style == null)
                InitStyle();
            brick.RenderObject.Style.Parents = m_StyleCache.Style;
            brick.Bounds = m_RenderBounds;

            DrawAPI.Size checkMarkSize = C1.Win.Document.Utils.ZeroSize;
            GetCheckMarkSize(this.ParentReport.MeasureContext, CheckState, null, null, ParentReport.RenderDocument.Dictionary,
                ref checkMarkSize);
            DrawAPI.Rect checkMarkBounds = new DrawAPI.Rect();
            DrawAPI.Rect textBounds = new DrawAPI.Rect();
            DrawAPI.Rect bounds = m_RenderBounds;
            // Example: render bounds of 2000x400, borders of 20 and margins of 40 on every side.
            // Each side moves in by 10+40 = 50, leaving 1900x300.
            bounds.Inflate(-Border.Left.ActualWidth / 2 - MarginLeft, -Border.Top.ActualWidth / 2 - MarginTop,
                -Border.Right.ActualWidth / 2 - MarginRight, -Border.Bottom.ActualWidth / 2 - MarginBottom);
            // The rectangle starts at the origin with the inner size, so the returned rectangles
            // are offsets inside the area rather than report coordinates.
            GetBounds(checkMarkSize, new DrawAPI.Rect(0, 0, bounds.Width, bounds.Height), c_Spacing,
                ref checkMarkBounds, ref textBounds);

            TextBrick textBrick = BuildTextBrick(brick);
            textBrick.Bounds = textBounds;
            brick.Children.Add(textBrick);

            BrickBase checkMarkBrick = BuildCheckMarkBrick(brick);
            checkMarkBrick.Bounds = checkMarkBounds;
            brick.Children.Add(checkMarkBrick);

            return brick;
        }

        /// <summary>
        /// Rebuilds and relinks only the outer style, and only after it was reset; the child bricks
        /// are left unchanged.
        /// </summary>
        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        /// <summary>
        /// Clears the evaluated results of Text, Value and CheckMark after the base state reset.
        /// </summary>
        internal override void ResetState()
        {
            base.ResetState();
            this._text.ResetValue();
            this._value.ResetValue();
            this._checkMark.ResetValue();
        }

        #endregion
        #region Auto size

        /// <summary>
        /// All three auto-size entry points call the one private GetContentAutoSize with the fixed
        /// dimension, or with none, and return the part that was asked for.
        /// </summary>
        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(width, null, out autoWidth, out autoHeight);
            return autoHeight;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth, autoHeight;
            GetContentAutoSize(null, height, out autoWidth, out autoHeight);
            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetContentAutoSize(null, null, out autoWidth, out autoHeight);
        }

        #endregion

        /// <summary>
        /// Divides a rectangle between mark and text after clamping the mark size to it; in
        /// right-to-left mode the left and right alignments are mirrored. Example: LeftMiddle with
        /// a 1900x300 area and a 200x200 mark gives the mark (0,0,200,300) and the text
        /// (236,0,1664,300). CenterMiddle gives both the whole area.
        /// </summary>
        internal void GetBounds(DrawAPI.Size checkMarkSize, DrawAPI.Rect bounds, double spacing, ref DrawAPI.Rect checkMarkBounds,
            ref DrawAPI.Rect textBounds)
        {
            checkMarkSize = new DrawAPI.Size(Math.Min(checkMarkSize.Width, bounds.Width), Math.Min(checkMarkSize.Height,
                bounds.Height));
            checkMarkBounds = C1.Win.Document.Utils.ZeroRect;
            textBounds = C1.Win.Document.Utils.ZeroRect;

            PictureAlignEnum checkAlign = _checkAlign;

            // Mirror the check mark position when RTL mode is enabled.
            if (ActualRightToLeft)
            {
                 // Only the six side alignments swap; the Center alignments have no horizontal
                 // side to mirror.
                 switch (checkAlign)
                 {
                     case PictureAlignEnum.LeftTop:
                         checkAlign = PictureAlignEnum.RightTop;
                         break;
                     case PictureAlignEnum.LeftBottom:
                         checkAlign = PictureAlignEnum.RightBottom;
                         break;
                     case PictureAlignEnum.LeftMiddle:
                         checkAlign = PictureAlignEnum.RightMiddle;
                         break;
                     case PictureAlignEnum.RightTop:
                         checkAlign = PictureAlignEnum.LeftTop;
                         break;
                     case PictureAlignEnum.RightBottom:
                         checkAlign = PictureAlignEnum.LeftBottom;
                         break;
                     case PictureAlignEnum.RightMiddle:
                         checkAlign = PictureAlignEnum.LeftMiddle;
                         break;
                 }
            }

            switch (checkAlign)
            {
                case PictureAlignEnum.LeftTop:
                case PictureAlignEnum.LeftBottom:
                case PictureAlignEnum.LeftMiddle:
                    checkMarkBounds.X = bounds.X;
                    checkMarkBounds.Y = bounds.Y;
                    checkMarkBounds.Width = checkMarkSize.Width;
                    // The mark box takes the full height, and its vertical position within that
                    // box comes from the alignment in its style.
                    checkMarkBounds.Height = bounds.Height;
                    textBounds.X = bounds.X + checkMarkSize.Width + spacing;
                    textBounds.Y = bounds.Y;
                    textBounds.Width = bounds.Width - checkMarkSize.Width - spacing;
                    textBounds.Height = bounds.Height;
                    break;
                case PictureAlignEnum.CenterTop:
                    checkMarkBounds.X = bounds.X;
                    checkMarkBounds.Y = bounds.Y;
                    checkMarkBounds.Width = bounds.Width;
                    checkMarkBounds.Height = checkMarkSize.Height;
                    textBounds.X = bounds.X;
                    // With a 200-high mark and a 300-high area, the text starts at 236 and gets
                    // 64.
                    textBounds.Y = bounds.Y + checkMarkSize.Height + spacing;
                    textBounds.Width = bounds.Width;
                    textBounds.Height = bounds.Height - checkMarkSize.Height - spacing;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    checkMarkBounds = textBounds = bounds;
                    break;
                case PictureAlignEnum.CenterBottom:
                    checkMarkBounds.X = bounds.X;
                    // The mark sits against the bottom edge, and the text gets the space above it,
                    // less the spacing.
                    checkMarkBounds.Y = bounds.Bottom - checkMarkSize.Height;
                    checkMarkBounds.Width = bounds.Width;
                    checkMarkBounds.Height = checkMarkSize.Height;
                    textBounds.X = bounds.X;
                    textBounds.Y = bounds.Y;
                    textBounds.Width = bounds.Width;
                    textBounds.Height = bounds.Height - checkMarkSize.Height - spacing;
                    break;
                case PictureAlignEnum.RightTop:
                case PictureAlignEnum.RightBottom:
                case PictureAlignEnum.RightMiddle:
                    // The mark is pushed against the right edge, and the text keeps the left part.
                    checkMarkBounds.X = bounds.Right - checkMarkSize.Width;
                    checkMarkBounds.Y = bounds.Y;
                    checkMarkBounds.Width = checkMarkSize.Width;
                    checkMarkBounds.Height = bounds.Height;
                    textBounds.X = bounds.X;
                    textBounds.Y = bounds.Y;
                    textBounds.Width = bounds.Width - checkMarkSize.Width - spacing;
                    textBounds.Height = bounds.Height;
                    break;
            }
            // Negative sizes are clamped: a 100-wide area with a 200-wide mark clamps the mark to
            // 100, so the text width of 100-100-36 = -36 becomes 0.
            textBounds.Width = textBounds.Width < 0 ? 0 : textBounds.Width;
            textBounds.Height = textBounds.Height < 0 ? 0 : textBounds.Height;
        }

        #region AssignFrom

        /// <summary>
        /// Make this field looks like the source but does not assign the Owner property.
        /// </summary>
        /// <param name="source">The source to assign from.</param>
        /// <param name="assignName">Whether or not the field's name is assigned.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The base properties are copied first. A source that is not a CheckBoxField stops
            // here. Otherwise the script values and CheckMark are copied into this field's
            // existing instances, while caches and resolved images are left as they are.
            base.AssignFrom(source, assignName);
            CheckBoxField cbx = source as CheckBoxField;
            if (cbx == null)
                return;
            _value.AssignFrom(cbx._value);
            _threeState = cbx._threeState;
            _text.AssignFrom(cbx._text);
            _checkMark.AssignFrom(cbx._checkMark);
            _checkAlign = cbx._checkAlign;
        }

        #endregion

        #endregion

        #region StyleKey

        /// <summary>
        /// Captures every setting of the text brick style. Equals compares all of them, including
        /// the base part, while GetHashCode XORs them together. TextAngle and LineSpacing are
        /// truncated to int in the hash, so values that differ only in their fraction share a hash,
        /// but Equals still tells them apart.
        /// </summary>
        private class CheckBoxTextStyleKey : StyleKeyBase
        {
            public FieldAlignEnum Align;
            public float TextAngle;
            public double LineSpacing;
            public bool WordWrap;
            public C1.Win.Document.WritingMode WritingMode;
            public C1.Win.Document.TextFitMode TextFitMode;
            //
            public System.Drawing.Color ForeColor;
            public System.Drawing.Font Font;
            //
            public override void BuildStyle(C1.Win.Document.Style style)
            {
                Document.AlignHorzEnum htextAlign;
                Document.AlignVertEnum vtextAlign;
                // The field's combined alignment value is split into separate horizontal and
                // vertical document alignments.
                C1.Win.FlexReport.Utils.FieldAlignEnumToDocAlign(Align, null, out htextAlign, out vtextAlign);
                style.TextAlignHorz = htextAlign;
                style.TextAlignVert = vtextAlign;
                style.TextAngle = TextAngle;
                style.LineSpacing = (float)LineSpacing;
                style.WordWrap = WordWrap;
                style.WritingMode = WritingMode;
                style.TextFitMode = TextFitMode;
                style.ForeColor = ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }
            public override bool Equals(object obj)
            {
                CheckBoxTextStyleKey ski = obj as CheckBoxTextStyleKey;
                if (ski == null)
                    return false;
                return
                    base.Equals(obj) &&
                    this.Align == ski.Align &&
                    this.TextAngle == ski.TextAngle &&
                    this.LineSpacing == ski.LineSpacing &&
                    this.WordWrap == ski.WordWrap &&
                    this.WritingMode == ski.WritingMode &&
                    this.TextFitMode == ski.TextFitMode &&
                    C1.Win.Interop.C1Colors.AreColorsEqual(this.ForeColor, ski.ForeColor) &&
                    this.Font.Equals(ski.Font);
            }
            public override int GetHashCode()
            {
                return (int)this.Align ^
                    (int)this.TextAngle ^
                    (int)this.LineSpacing ^
                    (WordWrap ? 1 : 0) ^
                    (int)WritingMode ^
                    (int)TextFitMode ^
                    ForeColor.ToArgb() ^
                    this.Font.GetHashCode();
            }
        }

        /// <summary>
        /// Style key for symbol check marks: the nine PictureAlign values are mapped to horizontal
        /// and vertical text alignment, so the symbol sits within its box as the CheckAlign setting
        /// says. For example, RightMiddle becomes Right and Center.
        /// </summary>
        private class CheckBoxCheckMarkTextStyleKey : StyleKeyBase
        {
            public PictureAlignEnum CheckMarkAlign;
            public System.Drawing.Color ForeColor;
            public System.Drawing.Font Font;
            public override void BuildStyle(C1.Win.Document.Style style)
            {
                // An alignment outside the switch keeps these Left and Top defaults.
                Document.AlignHorzEnum htextAlign = C1.Win.Document.AlignHorzEnum.Left;
                Document.AlignVertEnum vtextAlign = C1.Win.Document.AlignVertEnum.Top;
                switch (CheckMarkAlign)
                {
                    case PictureAlignEnum.CenterBottom:
                        htextAlign = Document.AlignHorzEnum.Center; vtextAlign = Document.AlignVertEnum.Bottom;
                        break;
                    case PictureAlignEnum.CenterMiddle:
                        htextAlign = Document.AlignHorzEnum.Center; vtextAlign = Document.AlignVertEnum.Center;
                        break;
                    case PictureAlignEnum.CenterTop:
                        htextAlign = Document.AlignHorzEnum.Center; vtextAlign = Document.AlignVertEnum.Top;
                        break;
                    case PictureAlignEnum.LeftBottom:
                        htextAlign = Document.AlignHorzEnum.Left; vtextAlign = Document.AlignVertEnum.Bottom;
                        break;
                    case PictureAlignEnum.LeftMiddle:
                        htextAlign = Document.AlignHorzEnum.Left; vtextAlign = Document.AlignVertEnum.Center;
                        break;
                    case PictureAlignEnum.LeftTop:
                        htextAlign = Document.AlignHorzEnum.Left; vtextAlign = Document.AlignVertEnum.Top;
                        break;
                    case PictureAlignEnum.RightBottom:
                        htextAlign = Document.AlignHorzEnum.Right; vtextAlign = Document.AlignVertEnum.Bottom;
                        break;
                    case PictureAlignEnum.RightMiddle:
                        htextAlign = Document.AlignHorzEnum.Right; vtextAlign = Document.AlignVertEnum.Center;
                        break;
                    case PictureAlignEnum.RightTop:
                        htextAlign = Document.AlignHorzEnum.Right; vtextAlign = Document.AlignVertEnum.Top;
                        break;
                }
                style.TextAlignHorz = htextAlign;
                style.TextAlignVert = vtextAlign;
                style.ForeColor = ForeColor;
                StyleKeyBase.ApplyFont(Font, style);
            }
            public override bool Equals(object obj)
            {
                CheckBoxCheckMarkTextStyleKey ski = obj as CheckBoxCheckMarkTextStyleKey;
                if (ski == null)
                    return false;
                return
                    base.Equals(obj) &&
                    this.CheckMarkAlign == ski.CheckMarkAlign &&
                    C1.Win.Interop.C1Colors.AreColorsEqual(this.ForeColor, ski.ForeColor) &&
                    this.Font.Equals(ski.Font);
            }
            public override int GetHashCode()
            {
                return (int)this.CheckMarkAlign ^
                    this.ForeColor.ToArgb() ^
                    this.Font.GetHashCode();
            }
        }

        /// <summary>
        /// Style key for image check marks: the image is placed with Clip scaling at the chosen
        /// alignment, and only that alignment takes part in equality and the hash.
        /// </summary>
        private class CheckBoxCheckMarkImageStyleKey : StyleKeyBase
        {
            public PictureAlignEnum PictureAlign;
            public override void BuildStyle(C1.Win.Document.Style style)
            {
                Document.ImageAlign align = C1.Win.FlexReport.Utils.PicturePropsToImageAlign(PictureScaleEnum.Clip, PictureAlign);
                style.ImageAlign = align;
            }
            public override bool Equals(object obj)
            {
                CheckBoxCheckMarkImageStyleKey ski = obj as CheckBoxCheckMarkImageStyleKey;
                if (ski == null)
                    return false;
                return
                    base.Equals(obj) &&
                    PictureAlign == ski.PictureAlign;
            }
            public override int GetHashCode()
            {
                return (int)PictureAlign;
            }
        }

        /// <summary>
        /// Holds a resolved check-mark image together with its size and the name under which it is
        /// stored in the render document dictionary.
        /// </summary>
        internal class ResImage
        {
            public DrawAPI.Size Size { get; set; }
            public string ImageName { get; set; }
            public C1.Win.Document.C1Image Image { get; set; }
        }

        #endregion
    }
}
