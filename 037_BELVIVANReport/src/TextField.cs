/*
 * Defines a report text field whose content is a script value that can be a literal or an
 * expression, formatted with an optional format string. During generation, InternalBuildBrick
 * reads and formats the value, creates a render value and fragment under the parent subsection,
 * and applies a cached text style. If the expression depends on identifiers that are only known
 * after the first pass, it registers a renderer that evaluates and formats it again later.
 * Auto-size methods measure the formatted text with the report's measure context. Import reads a
 * legacy XML layout, including border corners and a gradient background computed from an angle.
 */
using System;
using System.ComponentModel;
using BELVIVAN.Document;
using System.Windows;
using System.Windows.Media;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Document.Serialization;
using ColorEx = BELVIVAN.Core.ColorEx;
using CornerRadius = BELVIVAN.Document.CornerRadius;
using DashStyle = BELVIVAN.Document.DashStyle;
using Expression = BELVIVAN.Report.ScriptEngine.Expression;
using BELVIVAN.Core;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Static text label.
    /// </summary>
    public partial class TextField : TextFieldBase
    {
        /// <summary>
        /// Shared by every TextField; it maps the serialized property names to read and write
        /// delegates.
        /// </summary>
        static PropsTable s_PropsTable = new PropsTable();
        /// <summary>
        /// Holds either a literal value or an expression. It is created in the parameterless
        /// constructor, which every other constructor chains to, so it is never null.
        /// </summary>
        ScriptObjectValue _text;
        string _format;

        /// <summary>
        /// Last alignment resolved by InitStyle; a change in either value forces the cached style
        /// to be rebuilt.
        /// </summary>
        private AlignHorzEnum _lastHorzAlign;
        private AlignVertEnum _lastVertAlign;

        /// <summary>
        /// Create an empty instance of TextField. 
        /// </summary>
        public TextField() : base()
        {
            // The owner link ties the script value to this field.
            _text = new ScriptObjectValue() { Owner = this };
        }
        /// <summary>
        /// Create the instance of TextField with initialized Text when adding field to the report.
        /// </summary>
        /// <param name="text">The text for the field</param>
        public TextField(string text) : this()
        {
            _text.Value = text;
        }
        /// <summary>
        /// Create the instance of TextField with initialized name and text when adding field to the report. 
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="text">The text of the field.</param>
        public TextField(string name, string text) : this()
        {
            Name = name;
            _text.Value = text;
        }

        /// <summary>
        /// Create the instance of TextField with initialized name, text and size when adding field to the report. 
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <param name="text">The text of the field.</param>
        /// <param name="left">The left coordinate of the object.</param>
        /// <param name="top">The top coordinate of the object.</param>
        /// <param name="width">The width of the object.</param>
        /// <param name="height">The height of the object.</param>
        public TextField(string name, string text, double left, double top, double width, double height) : this(name, text)
        {
            // Coordinates and size are assigned after the name and text, which the chained
            // constructor sets.
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Called after Report has been generated.
        /// </summary>
        /// <remarks>
        /// Resets script values subscription.
        /// </remarks>
        internal override void AfterRender()
        {
            // Clears the expression's script subscriptions once the report has been generated.
            base.AfterRender();
            _text.Deinit();
        }

        internal override void ResetState()
        {
            base.ResetState();
            // Clears the computed value so the next generation starts without the previous result.
            _text.ResetValue();
        }

        internal override void PrecalculateValues()
        {
            // Only expressions are calculated ahead of rendering; literal values are left as they
            // are.
            if (_text.IsExpression)
            {
                _text.Calculate();
             }
        }

        /// <summary>
        /// Create new instance of this type.
        /// </summary>
        /// <returns>The created instance.</returns>
        protected internal override ReportObject CreateSame()
        {
            return new TextField();
        }

        /// <summary>
        /// Shared by brick building, brick refresh and auto-sizing, so all three format the value
        /// the same way, using Format and the report's actual culture.
        /// </summary>
        internal void GetText(out string text, out object value)
        {
            value = _text.Value;
            text = Document.Utils.FormatValueC1Report(Format, ParentReport.ActualCulture, value);
        }

        /// <summary>
        /// Resolves the field's Align and the value into horizontal and vertical document
        /// alignment, then builds a text style key from those and the colour and font when the
        /// cache is empty. The new style is always set as the brick's parent style. A cached style
        /// is set only when buildBrick is true, which happens when a new brick is built; a refresh
        /// leaves the style the brick already has.
        /// </summary>
        private void InitStyle(TextBrick brick, object value, bool buildBrick)
        {
            AlignHorzEnum horzAlign;
            AlignVertEnum vertAlign;
            Utils.FieldAlignEnumToDocAlign(Align, value, out horzAlign, out vertAlign);

            // fix for bug when align was changed and style cached
            if (horzAlign != _lastHorzAlign || vertAlign != _lastVertAlign)
            {
                _lastHorzAlign = horzAlign;
                _lastVertAlign = vertAlign;
                m_StyleCache.ResetStyle();
            }

            if (m_StyleCache.Style == null)
            {
                TextStyleKey key = new TextStyleKey();
                BuildStyleKey(key);
                key.HorzAlign = horzAlign;
                key.VertAlign = vertAlign;
                key.ForeColor = ForeColor;
                key.Font = Font.Font;
                // Reading the font name tests whether the font can be used. If that throws, the
                // key falls back to the parent's font, or else to Arial at the same size.
                try { var name = key.Font.Name; }
                catch
                {
                    if (Font.Parent != null)
                        key.Font = Font.Parent.Font;
                    else
                        key.Font = new Font("Arial", Font.Size);
                }
                m_StyleCache.BuildStyle(key);
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
            else if (buildBrick)
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
        }

        /// <summary>
        /// Creates the text brick and adds its render object and fragment to the child lists of the
        /// parent subsection. It copies the split behaviour, sets the value and text, and then
        /// applies the style. Split-as-image is set from the alignment, from whether width or
        /// height was auto-calculated, and from the writing mode.
        /// </summary>
        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            TextBrick brick = new TextBrick(this);

            // create render object
            brick.RenderObject = new RenderValue();
            brick.RenderFragment = new RenderValueFragment(brick.RenderObject);
            subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
            brick.SplitHorzBehavior = SplitHorzBehavior;
            brick.SplitVertBehavior = SplitVertBehavior;

            brick.SetHSplitAsImage(Align, m_WidthAutoCalculated, WritingMode);
            brick.SetVSplitAsImage(Align, m_HeightAutoCalculated, WritingMode);

            //-----

            // get value
            object value;
            string text;
            GetText(out text, out value);
            // The value is set before InitStyle runs, because the alignment passed to the style
            // also depends on this value.
            brick.RenderObject.SetValue(value, text, Format);

            // create style if needed
            InitStyle(brick, value, true);

            //-----

            brick.Bounds = m_RenderBounds;

            // script for second pass calculation
            string tags;
            // Registers a second-pass renderer only when the expression depends on second-pass
            // identifiers and the script context accepts the fragment's first-pass position. The
            // tags returned by that call are kept for page numbering.
            if (_text.DependOnTwoPassIdentifiers && ParentReport.ScriptContext.PrepareForSecondPass(_text.CompiledExpression, new ReportFirstPassPosition(brick.RenderFragment, ParentReport.CurrentGroupPageInfo), ParentReport.MasterReport.ScriptEngine, out tags))
                ParentReport.MasterReport.AddSecondPassRenderer(new SecondPassRenderer
                {
                    Expression = _text.CompiledExpression,
                    RenderFragment =  (RenderValueFragment)brick.RenderFragment,
                    TagsString = tags,
                });

            return brick;
        }

        /// <summary>
        /// Runs after the first pass. It evaluates the stored expression again and writes the new
        /// value and text into the same render fragment, using the format already stored on the
        /// render object.
        /// </summary>
        class SecondPassRenderer : ISecondPassRenderer
        {
            public Expression Expression;
            public RenderValueFragment RenderFragment;
            public string TagsString;

            public void Render(FlexReport masterReport)
            {
                object value;
                // If evaluation fails, the fragment keeps the value from the first pass.
                if (!masterReport.ScriptContext.Evaluate(Expression, null, out value))
                    return;
                string text = Document.Utils.FormatValueC1Report(RenderFragment.RenderObject.Format, masterReport.ActualCulture, value);

                RenderFragment.RenderObject.SetValue(value, text, RenderFragment.RenderObject.Format);
                // Non-empty tags attach page numbering info, with the tags as its format string.
                if (!string.IsNullOrEmpty(TagsString))
                    RenderFragment.RenderObject.SpecialInfo = new PageNumberingInfo {FormatString = TagsString};
            }
        }

        /// <summary>
        /// Updates the value and text of an existing brick. It passes false so that a cache hit
        /// does not set the style parent again.
        /// </summary>
        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            object value;
            string text;
            GetText(out text, out value);
            brick.RenderObject.SetValue(value, text, Format);

            InitStyle((TextBrick)brick, value, false);
        }

        /// <summary>
        /// Each dimension passed in is treated as a fixed constraint and returned unchanged. Only
        /// null dimensions are measured. For example, GetContentAutoHeight(w) fixes the width at w
        /// and measures the height.
        /// </summary>
        void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            string text;
            object value;
            GetText(out text, out value);

            if (string.IsNullOrEmpty(text))
            {
                // With empty text, a dimension that was not given comes out as 0.
                autoWidth = width.HasValue ? width.Value : 0d;
                autoHeight = height.HasValue ? height.Value : 0d;
                return;
            }

            var tc = ParentReport.MeasureContext;
            var tl = tc.TextLayout;
            tl.Clear();

            // Limits are converted to pixels because the text layout measures in pixels; the
            // results are converted back to document units below.
            tl.MaxWidth = width.HasValue ? tc.ToPixelsX(width.Value, UnitTypeEnum.Document) : (double?) null;
            tl.MaxHeight = height.HasValue ? tc.ToPixelsY(height.Value, UnitTypeEnum.Document) : (double?) null;

            tl.GdiCompatible = false;
            tl.WordWrap = WordWrap;
            tl.RightToLeft = ActualRightToLeft;
            tl.NewParagraph = true;
            tl.JustifyLastLine = false;
            // Measuring uses top and left alignment with no indent, so only the text, wrapping,
            // spacing, angle and writing mode affect the size.
            tl.LinesAlign = AlignVertEnum.Top;
            // LineSpacing is a percentage; for example, 150 gives a factor of 1.5.
            tl.LineSpacing = LineSpacing / 100d;
            tl.TextAlign = AlignHorzEnum.Left;
            tl.TextAngle = TextAngle;
            tl.TextIndent = 0;
            tl.WritingMode = WritingMode;

            tl.AddText(text, GetMeasurementTextFormat(Font));

            tl.MeasureAutoSize();

            autoWidth = width.HasValue ? width.Value : tc.FromPixelsX(tl.Width, UnitTypeEnum.Document);
            autoHeight = height.HasValue ? height.Value : tc.FromPixelsY(tl.Height, UnitTypeEnum.Document);
        }

        internal override double GetContentAutoHeight(double width)
        {
            GetAutoSize(width, null, out _, out var height);
            return height;
        }

        internal override double GetContentAutoWidth(double height)
        {
            GetAutoSize(null, height, out var width, out _);
            return width;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetAutoSize(null, null, out autoWidth, out autoHeight);
        }

        /// <summary>
        /// Gets or sets the text of the TextBox.
        /// </summary>
        public ScriptObjectValue Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Assigning the same instance does nothing. Otherwise SetProp copies the incoming
                // value into the existing _text, and the change is raised only when SetProp
                // reports true.
                if (_text == value)
                    return;

                if (_text.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets text equivalent of <see cref="Text"/> property. 
        /// </summary>
        /// <remarks>
        /// Setting not text property delays update until scope of evaluated script is changed.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public object Value
        {
            get
            {
                return _text.Value;
            }
            set
            {
                // Writes straight into the existing script value and does not raise a property
                // change.
                _text.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the string format to convert data to text.
        /// </summary>
        [DefaultValue(null)]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                if (_format == value)
                    return;
                _format = value;
                // A new format resets the cached style and raises a property change.
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copy an object from another instance.
        /// </summary>
        /// <remarks>
        /// This method is used during project serialization for object loading.
        /// </remarks>
        /// <param name="source">The instance of this type to copy from.</param>
        /// <param name="assignName">Indicate if an object's name should be copied.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            TextField field = source as TextField;
            if (field != null)
            {
                // Copies the text into this field's own script value, so the two fields do not
                // share one instance.
                _text.SetProp(field.Text);
                _format = field._format;
            }
        }

        /// <summary>
        /// Parses a legacy corner radius string. Braces are stripped, the text is split on commas,
        /// each part keeps whatever follows '=', and any part that cannot be parsed becomes 0. Only
        /// an 11-part result is used, with parts 3 to 10 passed to the constructor. An empty string
        /// gives CornerRadius.Default, and any other count gives a default-constructed value.
        /// </summary>
        private static CornerRadius ReadCornerRadius(XmlNodeWrapperBase node)
        {
            string cornerRadius = Legacy.Utils.ReadString(node, "CornerRadius");
            if (string.IsNullOrEmpty(cornerRadius))
                return CornerRadius.Default;
            cornerRadius = cornerRadius.TrimStart('{').TrimEnd('}');
            string[] radiusStrArray = cornerRadius.Split(',');

            int[] radiusArray = new int[radiusStrArray.Length];
            for (int i = 0; i < radiusArray.Length; i++)
            {
                string radiusStr = radiusStrArray[i].Trim();
                string[] keyValueStrings = radiusStr.Split('=');
                if (keyValueStrings.Length == 2)
                    radiusStr = keyValueStrings[1];

                int outVal = 0;
                Int32.TryParse(radiusStr, out outVal);
                radiusArray[i] = outVal;
            }

            if (radiusArray.Length == 11)
                return new CornerRadius(radiusArray[3], radiusArray[4], radiusArray[5], radiusArray[6],
                    radiusArray[7], radiusArray[8], radiusArray[9], radiusArray[10]);
            return new CornerRadius();
        }

        /// <summary>
        /// Builds a transform that rotates by the given angle about the origin, then translates so
        /// the rotated rect location lands on the corner chosen for the angle's quadrant, then
        /// scales about that corner. At angle 0, d = atan2(h, w) and diag = sqrt(w²+h²), so sPer =
        /// diag·cos(d)/w = 1. The translations are also 0, so the result is the identity.
        /// </summary>
        private static Matrix GetMatrix(Rect rect, int angle)
        {
            // Normalizes the angle: for example, -90 becomes 270, and 450 becomes 90. -360 becomes
            // 360, which falls in the last quadrant branch.
            if (angle < 0)
                angle = (angle % 360) + 360;
            else
                angle = angle % 360;

            Matrix matrix = new Matrix();

            double cosRot = Math.Cos(angle * Math.PI / 180);
            double sinRot = Math.Sin(angle * Math.PI / 180);
            double x0 = rect.X * cosRot - rect.Y * sinRot;
            double y0 = rect.X * sinRot + rect.Y * cosRot;

            matrix.Rotate(angle);

            double angleDiff = 0;
            Point referPt = new Point(0, 0);
            var d = Math.Atan2(rect.Height, rect.Width);
            double diag = rect.Height / (Math.Sin(d));
            double rot = angle * Math.PI / 180;

            if (angle >= 0 && angle <= 90)
            {
                angleDiff = d - rot;
                referPt = rect.Location;
            }
            else if (angle > 90 && angle <= 180)
            {
                angleDiff = Math.PI - d - rot;
                referPt = new Point(rect.Right, rect.Y);
            }
            else if (angle > 180 && angle <= 270)
            {
                angleDiff = rot - Math.PI - d;
                referPt = new Point(rect.Right, rect.Bottom);
            }
            else if (angle > 270 && angle <= 360)
            {
                angleDiff = (2 * Math.PI) - d - rot;
                referPt = new Point(rect.X, rect.Bottom);
            }
            float left = (float)(referPt.X - x0);
            float top = (float)(referPt.Y - y0);
            matrix.Translate(left, top);

            float sPer = (float)(diag * Math.Cos(angleDiff) / rect.Width);
            matrix.Scale(sPer, sPer);
            // This translation cancels the scaling's shift of the reference corner, so the scale
            // is effectively applied about referPt.
            matrix.Translate((1 - sPer) * (float)referPt.X, (1 - sPer) * (float)referPt.Y);

            return matrix;
        }

        internal void ImportCommonProperties(XmlNodeWrapperBase node)
        {
            // Imports only what the base class reads, without the text, font and custom-field
            // handling in Import.
            base.Import(node);
        }

        internal override void Import(XmlNodeWrapperBase node)
        {
            base.Import(node);

            XmlNodeWrapperBase nodeCustomField = node.SelectSingleNode("CustomField");
            // Without a CustomField node, only the base properties are imported.
            if (nodeCustomField == null)
                return;
            // The Calculated flag decides whether Text is loaded as an expression or as a literal
            // value.
            if (Legacy.Utils.ReadBool(node, "Calculated", false))
                _text.Expression = Legacy.Utils.ReadString(node, "Text");
            else
                _text.Value = Legacy.Utils.ReadString(node, "Text");
            Legacy.Utils.ReadFont(Font, node, "Font");
            _align = _align = Legacy.Utils.ReadEnum<FieldAlignEnum>(node, "Align", FieldAlignEnum.General);
            _foreColor = Legacy.Utils.ReadColor(node, "ForeColor", c_DefForeColor);

            // Border adjustments apply only when both width and style are set.
            double? width = Border.Width;
            DashStyle? style = Border.Style;
            if (width != null && style != null)
            {
                
                // In the old format, a bordered field with NoDash meant a solid border with
                // rounded corners; a CornerRadius value replaces any BorderRadius value.
                if (style.Value == DashStyle.NoDash)
                {
                    Border.Style = DashStyle.Solid;
                    if (nodeCustomField.SelectSingleNode("BorderRadius") != null && string.IsNullOrEmpty(Legacy.Utils.ReadString(nodeCustomField, "CornerRadius")))
                        Border.CornerRadius = new CornerRadius(Legacy.Utils.ReadInt(nodeCustomField, "BorderRadius"));
                    else
                        Border.CornerRadius = ReadCornerRadius(nodeCustomField);
                }
            }

            // Missing colours default to blue and white. The gradient is built only if at least
            // one of the two colours is visible.
            Color colorFrom = Legacy.Utils.ReadColor(nodeCustomField, "ColorFrom", ColorEx.Blue);
            Color colorTo = Legacy.Utils.ReadColor(nodeCustomField, "ColorTo", ColorEx.White);

            if (ColorEx.IsVisible(colorFrom) || ColorEx.IsVisible(colorTo))
            {
                int angle = Legacy.Utils.ReadInt(nodeCustomField, "Angle");
                C1LinearBrush linearBrush = new C1LinearBrush();
                linearBrush.StartColor = colorFrom;
                linearBrush.EndColor = colorTo;

                Matrix matrixFill = GetMatrix(Bounds, angle);
                // The top-left and top-right corners of Bounds are transformed. Their offsets,
                // divided by the bounds size, become relative start and end points, with 0 to 1
                // spanning the field.
                Point[] pointFil = new Point[] { new Point(Bounds.X, Bounds.Y), new Point(Bounds.Right, Bounds.Y) };

                matrixFill.Transform(pointFil);

                double startPointX = (pointFil[0].X - Bounds.X) / Bounds.Width;
                double startPointY = (pointFil[0].Y - Bounds.Y) / Bounds.Height;
                linearBrush.StartPoint = new Point(startPointX, startPointY);

                double endPointX = (pointFil[1].X - Bounds.X) / Bounds.Width;
                double endPointY = (pointFil[1].Y - Bounds.Y) / Bounds.Height;
                linearBrush.EndPoint = new Point(endPointX, endPointY);

                this.Background = linearBrush;
            }
        }

        class PropsTable : PropsTable<TextField>
        {
            private const string c_Text = "Text";
            private const string c_Format = "Format";

            public PropsTable()
            {
                // Text is written only when its script value reports that it should be serialized.
                // It is read back into the existing _text instance.
                RegisterProp(c_Text, (w, o) => { if (o._text.ShouldSerialize()) w.WriteObject(c_Text, o._text); }, (r, o) => r.ReadObject(o._text));
                // Format is skipped when it is null or empty, so it reads back as null, which
                // matches its default.
                RegisterProp(c_Format, (w, o) => w.WriteIfNotNullOrEmpty(c_Format, o._format), (r, o) => o._format = r.ReadString());
            }
        }
    }
}
