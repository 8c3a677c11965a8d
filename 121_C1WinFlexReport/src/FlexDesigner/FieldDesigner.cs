/*
 * Supplies design-time behaviour for a report Field: context-menu actions, description text,
 * in-place and script text editing, text-style getters and setters that write straight into the
 * Field's Font, ForeColor and Align, and preview drawing. DrawContent tries the rendering paths in
 * a fixed order (subreport, shape, barcode, image, RTF, check box, then plain text), and the first
 * one that applies draws and returns. The text-based paths share BuildTextLayout and
 * GetTextFormat, so alignment, writing mode, wrapping, line spacing, angle, font and colour all
 * come from the Field. GetDrawingFlags follows the same order as DrawContent, so a subreport field
 * is not treated as a shape.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.Command;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Rendering;

namespace C1.Win.FlexReport.FlexDesigner
{
    /// <summary>
    /// Designer for <see cref="C1.Win.FlexReport.Field" />.
    /// </summary>
    internal class FieldDesigner : FieldBaseDesigner
    {
        /// <summary>
        /// These strings replace Field.Text when CheckBox is Checked, Crossed or Radio.
        /// DrawAsCheckBox draws them with the font name replaced, so they are not meant to be read
        /// as plain text.
        /// </summary>
        private const string CHKSTR_CHECKED = "\uF0FE";
        private const string CHKSTR_CROSSED = "\uF0FD";
        private const string CHKSTR_RADIOON = "\uF0A4";

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDesigner" /> class.
        /// </summary>
        /// <param name="owner">Owner designer.</param>
        /// <param name="field">Object to design.</param>
        public FieldDesigner(C1FlexReportDesigner owner, Field field)
            : base(owner, field)
        {
        }

        #region properties and methods

        /// <summary>
        /// The field being edited.
        /// </summary>
        public Field Field
        {
            // The cast holds because the constructor only accepts a Field and passes it to the
            // base.
            get { return (Field)base.Field; }
        }

        public override ContextActionCollection GetContextActions()
        {
            // Null means no actions are offered; the click handlers below need the subreport
            // design service, so nothing is built without it.
            if (_owner.HostServices == null)
                return null;
            var ss = _owner.HostServices.GetSubreportDesignService();
            if (ss == null)
                return null;

            var acts = new ContextActionCollection();
             
            var eea = MakeEditExpressionAction(Field, "Text");
            acts.Commands.Add(eea);

            // Both subreport actions are added in every case; without a subreport they are
            // disabled and get no Click handlers.
            var isSubreport = Field.Subreport != null;
            var las = MakeLinkSubreportAction();
            var gtss = MakeGoToSubreportAction();
            if (isSubreport)
            {
                // The handlers read Field.Subreport when clicked, not when the menu is built.
                las.Click += delegate {
                    ss.LinkSubreport(Field);
                };
                gtss.Click += delegate {
                    ss.GoToSubreport(Field.Subreport);
                };
            }
            else
            {
                las.Enabled = gtss.Enabled = false;
            }
            acts.Commands.Add(las);
            acts.Commands.Add(gtss);

            return acts;
        }

        /// <summary>
        /// Gets the description of the current FlexReport object.
        /// </summary>
        public override string Description
        {
            get
            {
                var type = Field.GetType();
                // The check matches only the exact Field type; a derived type uses the custom
                // format, which also shows the type name. Both formats receive the Calculated
                // flag.
                if (type == typeof(Field)) return string.Format(Strings.FieldDesigners.Field.DescriptionFmt, Field.Calculated);
                return string.Format(Strings.FieldDesigners.Field.CustomFieldDescriptionFmt, type, Field.Calculated);
            }
        }

        /// <summary>
        /// Provides the <see cref="ScriptEditorForm" /> with information about the item to edit.
        /// </summary>
        /// <returns>Object describing the expression to edit.</returns>
        public override ScriptEditorExpressionInfo GetScriptEditorExpressionInfo()
        {
            // IsExpression mirrors Calculated, so the script editor treats Text as an expression
            // for calculated fields and as literal text otherwise.
            return new ScriptEditorExpressionInfo
            {
                PropertyName = "Text",
                Text = Field.Text,
                IsExpression = Field.Calculated
            };
        }

        /// <summary>
        /// Indicates whether the designer supports editing of the designated visual object's text "in place", 
        /// i.e. by simply typing some text after double-clicking on the object.
        /// </summary>
        public override bool SupportsInPlaceTextEditing { get { return true; } }

        /// <summary>
        /// Sets up a field editor for editing this object "in place".
        /// </summary>
        /// <param name="editor">Editor to set up.</param>
        public override void SetupInPlaceTextEditor(FieldEditor editor)
        {
            // The field's font and colour are passed so the in-place editor looks like the
            // rendered text.
            SetupInPlaceTextEditor(editor, Field.Font, Field.ForeColor);
        }

        /// <summary>
        /// Gets or sets the string of text "in place", i.e. by simply typing it over when invoking in-place text editing.
        /// </summary>
        /// <remarks>This would typically map to a display text of a visual object.</remarks>
        public override string InPlaceText
        {
            get { return Field.Text; }
            set { Field.Text = value; }
        }

        /// <summary>
        /// Gets whether the item being designed is data-bound.
        /// </summary>
        public override bool IsDataBound
        {
            get
            {
                // A calculated field counts as bound without checking its picture. Otherwise only
                // a PictureHolder of type DataBound counts, and a Picture of any other type gives
                // false.
                if (Field.Calculated)
                    return true;

                var p = Field.Picture;
                if (p == null)
                    return false;

                var ph = p as PictureHolder;
                if (ph == null)
                    return false;

                return ph.Type == PictureHolderType.DataBound;
            }
        }

        /// <summary>
        /// User has double-clicked on the Field.
        /// </summary>
        public override void DoDoubleClick()
        {
            GoToSubreport(Field.Subreport);
        }


        /// <summary>
        /// Copies style attributes from the specified object to all currently selected objects.
        /// </summary>
        /// <param name="source">Object to copy the style from.</param>
        public override void CopyStyleFrom(FieldBase source)
        {
            // The base copies the common attributes first. Then the first matching cast (Field,
            // TextFieldBase, RtfField) adds text style and returns. PictureAlign is copied only
            // from a Field, and only Align, Font and ForeColor come from an RtfField. Other source
            // types get only the base copy.
            base.CopyStyleFrom(source);

            var f = source as Field;
            if (f != null)
            {
                Field.Align = f.Align;
                Field.Font = f.Font;
                Field.ForeColor = f.ForeColor;
                Field.TextAngle = f.TextAngle;
                Field.WordWrap = f.WordWrap;
                Field.WritingMode = f.WritingMode;
                Field.PictureAlign = f.PictureAlign;
                Field.LineSpacing = f.LineSpacing;
                return;
            }

            var tf = source as TextFieldBase;
            if (tf != null)
            {
                Field.Align = tf.Align;
                Field.Font = tf.Font;
                Field.ForeColor = tf.ForeColor;
                Field.TextAngle = tf.TextAngle;
                Field.WordWrap = tf.WordWrap;
                Field.WritingMode = tf.WritingMode;
                Field.LineSpacing = tf.LineSpacing;
                return;
            }

            var r = source as RtfField;
            if (r != null)
            {
                Field.Align = r.Align;
                Field.Font = r.Font;
                Field.ForeColor = r.ForeColor;
                return;
            }

        }

        #region text styling

        public override bool CanSetTextStyles { get { return true; } }

        public override void SetFontName(string fontName)
        {
            // This changes the existing Font object in place instead of assigning a new font.
            Field.Font.Name = fontName;
        }

        public override void SetFontSize(float size, bool absolute)
        {
            // In relative mode size is a delta: with a current size of 10 and size -2, the result
            // is 8. No lower bound is applied here.
            if (absolute)
                Field.Font.Size = size;
            else
                Field.Font.Size += size;
        }

        public override void SetFontStyle(bool? bold, bool? italic, bool? underline)
        {
            // A null argument leaves that style unchanged, so a caller can toggle one style at a
            // time.
            if (bold.HasValue)
                Field.Font.Bold = bold.Value;
            if (italic.HasValue)
                Field.Font.Italic = italic.Value;
            if (underline.HasValue)
                Field.Font.Underline = underline.Value;
        }

        public override void SetForeColor(Color foreColor)
        {
            Field.ForeColor = foreColor;
        }

        public override void SetTextAlign(FieldAlignEnum align, bool horizontal, bool vertical)
        {
            // MergeFieldAlign combines the current and requested alignment; the horizontal and
            // vertical flags choose which axes change.
            Field.Align = DesignerUtil.MergeFieldAlign(Field.Align, align, horizontal, vertical);
        }

        public override void SetSubreport(C1FlexReport subreport)
        {
            Field.Subreport = subreport;
        }

        public override string GetFontName()
        {
            return Field.Font.Name;
        }

        public override float? GetFontSize()
        {
            return Field.Font.Size;
        }

        public override void GetFontStyle(out bool? bold, out bool? italic, out bool? underline)
        {
            // A single field always reports definite values here, never null.
            bold = Field.Font.Bold;
            italic = Field.Font.Italic;
            underline = Field.Font.Underline;
        }

        public override Color? GetForeColor()
        {
            return Field.ForeColor;
        }

        public override DesignerUtil.TextAlignHorz? GetTextAlignHorz()
        {
            return DesignerUtil.GetHorzAlign(Field.Align);
        }

        public override C1FlexReport GetSubreport()
        {
            return Field.Subreport;
        }

        #endregion

        #region drawing

        private void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double maxWidthPx, double maxHeightPx)
        {
            // Field.Align is split into separate horizontal and vertical document alignments
            // before the shared layout overload is called with the field's other text settings.
            AlignHorzEnum horz = default;
            AlignVertEnum vert = default;
            Utils.FieldAlignEnumToDocAlign(Field.Align, null, ref horz, ref vert);
            BuildTextLayout(tmc, tl, maxWidthPx, maxHeightPx, horz, vert, Field.WritingMode, Field.ActualRightToLeft, Field.WordWrap, Field.LineSpacing, Field.TextAngle);
        }


        private C1TextFormat GetTextFormat()
        {
            return GetTextFormat(Field.Font, Field.ForeColor);
        }

        private void DrawAsSubreport(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            DrawSubreportContent(graphics, ref vdp, Field.Subreport, Field.Text, null);
        }

        private void DrawAsShape(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            Line borderLine;
            // The first side with a non-zero width, in the order Left, Top, Right, Bottom,
            // supplies the outline colour, width and style. If every side is zero, Bottom is still
            // used.
            if (!FC.EQ(Field.Border.Left.ActualWidth, 0))
                borderLine = Field.Border.Left;
            else if (!FC.EQ(Field.Border.Top.ActualWidth, 0))
                borderLine = Field.Border.Top;
            else if (!FC.EQ(Field.Border.Right.ActualWidth, 0))
                borderLine = Field.Border.Right;
            else
                borderLine = Field.Border.Bottom;

            // The border width is converted from twips to pixels at 96 DPI, so 15 twips becomes 1
            // px.
            Field.Shape.Draw(graphics, vdp.BoundsPx, borderLine.Color, Unit.Convert(borderLine.Width, UnitTypeEnum.Twips, 96D), borderLine.Style, Field.Background);
        }

        private void DrawAsBarCode(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            string txt;
            // A calculated field's Text is an expression, so a valid sample barcode string is
            // drawn in its place; literal text is drawn as it is.
            if (Field.Calculated)
            {
                txt = BarCodeFieldDesigner.GetValidBarCodeText(Field.BarCode);
            }
            else
            {
                txt = Field.Text;
            }
            DrawBarCodeContent(graphics, ref vdp, txt, Field.BarCode, Field.BarcodeOptions, Field.Font, Field.ForeColor, Field.PictureAlign, Field.ActualRightToLeft);
        }

        private void DrawAsImage(C1DXGraphics graphics, ref VisualDrawParams vdp, Image image, PictureHolder pictureHolder)
        {
            DrawImageContent(graphics, ref vdp, image, pictureHolder, Field.PictureScale, Field.PictureAlign, Field.ForeColor);
        }

        private void DrawAsRtf(C1DXGraphics graphics, ref VisualDrawParams vdp, string s)
        {
            // Drawing is clipped to the content bounds. A measurement graphics is created and
            // disposed on each call, and the plain string is turned into rich text using the
            // field's font, colour and alignment.
            using (graphics.SetClip(vdp.ContentBoundsPx))
            {
                using (var gh = C1FlexReport.CreateMeasurementGraphics())
                    graphics.DrawRtf(gh.Graphics,
                        RtfField.GetRichTextString(s, Field.Font.Font, Field.ForeColor, Field.Align),
                        0, -1, vdp.ContentBoundsPx, true, ((VisualReportObject)Field).BackColor);
            }
        }

        private void DrawAsCheckBox(C1DXGraphics graphics, ref VisualDrawParams vdp, string s)
        {
            // Empty text draws nothing.
            if (string.IsNullOrEmpty(s))
                return;

            var tf = GetTextFormat();
            // Only the font name is replaced; size and colour still come from the Field.
            tf.FontName = "WingDings";

            var tl = graphics.TextLayout;
            BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height);
            tl.AddText(s, tf);

            using (graphics.SetClip(vdp.ContentBoundsPx))
            {
                tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
            }
        }

        private void DrawAsText(C1DXGraphics graphics, ref VisualDrawParams vdp, string s)
        {
            if (string.IsNullOrEmpty(s))
                return;

            var tl = graphics.TextLayout;
            BuildTextLayout(graphics, tl, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height);
            tl.AddText(s, GetTextFormat());

            using (graphics.SetClip(vdp.ContentBoundsPx))
            {
                tl.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
            }
        }

        /// <summary>
        /// A shape field with no subreport gets no flags instead of the base flags, matching
        /// DrawContent, where a subreport takes priority over a shape. Any non-null Shape also adds
        /// IgnoreCornerRadius.
        /// </summary>
        protected override DrawFlags GetDrawingFlags()
        {
            DrawFlags flags;
            if (Field.Subreport == null && Field.ShapeType != ShapeType.NoShape)
                flags = DrawFlags.None;
            else
                flags = base.GetDrawingFlags();
            if (Field.Shape != null)
                flags |= DrawFlags.IgnoreCornerRadius;
            return flags;
        }

        protected override void DrawContent(C1DXGraphics graphics, ref VisualDrawParams vdp)
        {
            // The order of these checks sets priority; moving one would change which content wins
            // when several properties are set.
            if (Field.Subreport != null)
            {
                DrawAsSubreport(graphics, ref vdp);
                return;
            }

            if (Field.ShapeType != ShapeType.NoShape)
            {
                DrawAsShape(graphics, ref vdp);
                return;
            }

            if (Field.BarCode != BarCodeEnum.None)
            {
                DrawAsBarCode(graphics, ref vdp);
                return;
            }

            // Text is used only when the PictureHolder gives no image. A set CheckBox value swaps
            // Text for its string constant, and None keeps Text.
            var image = (Image)null;
            var s = string.Empty;
            var ph = Field.Picture as PictureHolder;
            if (ph != null)
                image = ph.Image;
            if (image == null)
            {
                s = Field.Text;
                switch (Field.CheckBox)
                {
                    case CheckBoxEnum.Checked:
                        s = CHKSTR_CHECKED;
                        break;
                    case CheckBoxEnum.Crossed:
                        s = CHKSTR_CROSSED;
                        break;
                    case CheckBoxEnum.Radio:
                        s = CHKSTR_RADIOON;
                        break;
                }
            }

            var dispose = false;
            // GetDesignerRenderContent may replace the text or image; dispose is set when the
            // returned image must be disposed here.
            Field.GetDesignerRenderContent(ref s, ref image, ref dispose);
            // Any PictureHolder sends drawing to the image path, even when no image was obtained.
            if (image != null || ph != null)
            {
                DrawAsImage(graphics, ref vdp, image, ph);
                if (dispose) image.Dispose();
                return;
            }

            if (Field.RTF)
            {
                DrawAsRtf(graphics, ref vdp, s);
                return;
            }

            if (Field.CheckBox != CheckBoxEnum.None)
            {
                DrawAsCheckBox(graphics, ref vdp, s);
                return;
            }

            // Only literal text is formatted with Format and the report culture; calculated text
            // is drawn as its raw expression.
            if (!Field.Calculated)
            {
                s = Utils.FormatValueC1Report(Field.Format, Field.ParentReport.ActualCulture, s);
            }

            DrawAsText(graphics, ref vdp, s);
        }

        #endregion
        #endregion
    }
}
