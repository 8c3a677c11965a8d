/*
 * Shows literal text or the result of a script expression in a report field, formatted with the
 * field's Format string and the report culture. During rendering, InternalBuildBrick creates a
 * render value and fragment under the parent sub-section, fills them through GetText, and applies
 * a cached text style built by InitStyle. InternalRefreshBrick repeats the value and style steps
 * on an existing brick. Expressions that need a second pass are registered as SecondPassRenderer
 * objects, which later re-evaluate and overwrite the fragment's value. Auto-sizing measures the
 * formatted text with the report's shared text layout, and Import reads legacy XML, turning
 * rounded borders and gradient angles into corner radii and linear brush points.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Legacy;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.Interop;

using IC1Serializable = C1.Win.Document.Serialization.IC1Serializable;
using C1LinearBrush = C1.Win.Document.C1LinearBrush;
using C1Colors = C1.Win.Interop.C1Colors;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a field capable to display text functioning in a report.
	/// </summary>
	public class TextField : TextFieldBase
	{
		#region Fields and properties

		/// <summary>
		/// Stores a unique instance of the property list used to support runtime serialization.
		/// </summary>
		private static PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Serialization table that adds the Text and Format entries to those registered by the
		/// base table.
		/// </summary>
		private class PropsTable : TextFieldBase.PropsTable<TextField>
		{
			private const string c_Text = "Text";
			private const string c_Format = "Format";

			public PropsTable()
			{
				// Text is written only when its ShouldSerialize(null) reports a non-default state.
				// On read it is filled into the instance already created by the constructor rather
				// than replaced.
				this.RegisterProp(c_Text, delegate(C1WriterBase w, TextField o) { if (o._text.ShouldSerialize(null)) w.WriteObject(c_Text, o._text, false, false); }, delegate (C1ReaderBase r, TextField o) { r.ReadObject(o._text); });
				// Format is omitted from output when null or empty, so reading a field without it
				// leaves _format at null.
				this.RegisterProp(c_Format, delegate(C1WriterBase w, TextField o) { w.WriteIfNotNullOrEmpty(c_Format, o._format); }, delegate (C1ReaderBase r, TextField o) { o._format = r.ReadString(); });

			}
		}

		/// <summary>
		/// Gets the property list used to support runtime serialization.
		/// </summary>
		internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

		/// <summary>
		/// The text or expression is to display.
		/// </summary>
		private ScriptObjectValue _text;
		/// <summary>
		/// Stores the value of the Format property.
		/// </summary>
		private string _format;
		/// <summary>
		/// Alignment resolved by the most recent InitStyle call; a change from these values
		/// invalidates the cached style.
		/// </summary>
		private AlignHorzEnum _lastHorzAlign;
		private AlignVertEnum _lastVertAlign;
		#endregion

		#region Ctor

		public TextField()
		{
			// Every other constructor chains here, so _text exists, with this field as its owner,
			// before any of them assigns a value.
			_text = new ScriptObjectValue { Owner = this };
		}

		public TextField(string text)
			: this()
		{
			_text.Value = text;
		}

		public TextField(string name, string text)
			: this()
		{
			Name = name;
			_text.Value = text;
		}

		public TextField(string name, string text, double left, double top, double width, double height)
			: this(name, text)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}
		#endregion

		internal override void AfterRender()
		{
			base.AfterRender();
			// Runs after the base cleanup so the text object's per-render state is released last.
			_text.Deinit();
		}

		internal override void ResetState()
		{
			base.ResetState();
			_text.ResetValue();
		}

		internal override void PrecalculateValues()
		{
			// Literal text needs no evaluation; only expressions are computed ahead of rendering.
			if (_text.IsExpression)
				_text.Calculate();
		}

		#region ICloneable

		protected internal override ReportObject CreateSame()
		{
			// Returns a blank field with fresh defaults; none of this instance's values are
			// carried over here.
			return new TextField();
		}

		#endregion

		#region Public methods

		#region GetText

		/// <summary>
		/// The raw value is returned alongside its formatted string, so callers can store both on
		/// the render object.
		/// </summary>
		internal void GetText(out string text, out object value)
		{
			value = _text.Value;
			text = Document.Utils.FormatValueC1Report(Format, ParentReport.ActualCulture, value);
		}
		#endregion

		#region Rendering

		private void InitStyle(TextBrick brick, object value, bool buildBrick)
		{
			AlignHorzEnum alignHorz;
			AlignVertEnum alignVert;
			// The resolved alignment depends on the value as well as Align, so it can differ from
			// one rendered value to the next.
			Utils.FieldAlignEnumToDocAlign(Align, value, out alignHorz, out alignVert);

			// A changed alignment makes the cached style stale, so it is dropped and rebuilt
			// below.
			if ((alignHorz != _lastHorzAlign) || (alignVert != _lastVertAlign))
			{
				_lastHorzAlign = alignHorz;
				_lastVertAlign = alignVert;
				m_StyleCache.ResetStyle();
			}

			// The key is only assembled when no cached style exists, so repeated renders with
			// unchanged alignment reuse one style.
			if (m_StyleCache.Style == null)
			{
				TextStyleKey key = new TextStyleKey();
				BuildStyleKey(key);

				key.HorzAlign = alignHorz;
				key.VertAlign = alignVert;
				key.ForeColor = this.ForeColor;
				key.Font = this.Font.Font;
				try
				{
					// Reading the name serves as a probe of the font; if it throws, the key falls
					// back to the parent font or to a new Arial font of the same size.
					string fontName = key.Font.Name;
				}
				catch
				{
					if (this.Font.Parent != null)
						key.Font = this.Font.Parent.Font;
					else
						key.Font = new System.Drawing.Font("Arial", (float)this.Font.Size);
				}

				m_StyleCache.BuildStyle(key);
				// The new style is always attached here, whether the brick is new or being
				// refreshed.
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
			}
			else if (buildBrick)
				brick.RenderObject.Style.Parents = m_StyleCache.Style;
		}

		/// <summary>
		/// Style key that extends the base key with text colour and font. Two keys are equal only
		/// when the base parts, colours and fonts all match.
		/// </summary>
		internal class TextStyleKey : TextFieldBase.TextStyleKeyBase
		{
			public Color ForeColor;
			public System.Drawing.Font Font;
			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);
				style.ForeColor = this.ForeColor;
				Rendering.StyleKeyBase.ApplyFont(this.Font, style);
			}

			public override bool Equals(object obj)
			{
				TextStyleKey t = obj as TextStyleKey;
				if (t == null) return false;
				return base.Equals(obj) && C1Colors.AreColorsEqual(ForeColor, t.ForeColor) && Font.Equals(t.Font);
			}

			public override int GetHashCode()
			{
				// Combines the base hash with the colour's ARGB value and the font hash by XOR,
				// drawing on the same members that Equals compares.
				return base.GetHashCode() ^ ForeColor.ToArgb() ^ Font.GetHashCode();
			}
		}

		internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
		{
			TextBrick brick = new TextBrick(this);

			brick.RenderObject = new RenderValue();
			brick.RenderFragment = new RenderValueFragment((RenderValue)brick.RenderObject);

			// The render object and its fragment are added to the parent sub-section's lists in
			// matching order.
			subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
			subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

			brick.SplitHorzBehavior = this.SplitHorzBehavior;
			brick.SplitVertBehavior = this.SplitVertBehavior;
			// Whether a split is rendered as an image depends on the alignment, on whether width
			// or height was auto-calculated, and on the writing mode.
			brick.SetHSplitAsImage(this.Align, m_WidthAutoCalculated, WritingMode);
			brick.SetVSplitAsImage(this.Align, m_HeightAutoCalculated, WritingMode);

			object value;
			string s;
			this.GetText(out s, out value);

			(brick.RenderObject as RenderValue).SetValue(value, s, Format);

			InitStyle(brick, value, true);

			brick.Bounds = this.m_RenderBounds;

			string tags;
			// A second-pass renderer is queued only when the expression uses identifiers resolved
			// in a second pass and the script context accepts the fragment's first-pass position.
			// The tags it returns are kept for the renderer.
			if (_text.DependOnTwoPassIdentifiers && ParentReport.ScriptContext.PrepareForSecondPass(_text.CompiledExpression, 
				new ReportFirstPassPosition(brick.RenderFragment, this.ParentReport.CurrentGroupPageInfo), this.ParentReport.MasterReport.ScriptEngine, out tags))
			{
				ParentReport.MasterReport.AddSecondPassRenderer(new SecondPassRenderer()
				{
					Expression = _text.CompiledExpression,
					RenderFragment = brick.RenderFragment as RenderValueFragment,
					TagsString = tags
				});
			}

			return brick;
		}

		internal override void InternalRefreshBrick(FieldBrickBase brick)
		{
			object value;
			string s;
			this.GetText(out s, out value);

			(brick.RenderObject as RenderValue).SetValue(value, s, Format);

			// Passing false means an existing brick gets the style reattached only if InitStyle
			// had to rebuild it.
			InitStyle(brick as TextBrick, value, false);
		}

		/// <summary>
		/// Deferred update for one rendered fragment: it re-evaluates the expression once the whole
		/// report has been processed.
		/// </summary>
		private class SecondPassRenderer : ISecondPassRenderer
		{
			public ScriptEngine.Expression Expression;
			public RenderValueFragment RenderFragment;
			public String TagsString;

			#region ISecondPassRenderer Members

			public void Render(C1FlexReport masterReport)
			{
				object value;
				// If evaluation fails, the fragment keeps the value written during the first pass.
				if (!masterReport.ScriptContext.Evaluate(Expression, null, out value))
					return;

				// Uses the Format stored on the render object when the brick was built, not the
				// field's current Format.
				String text = Document.Utils.FormatValueC1Report(RenderFragment.RenderObject.Format, masterReport.ActualCulture, value);
				RenderFragment.RenderObject.SetValue(value, text, RenderFragment.RenderObject.Format);

				if (!String.IsNullOrEmpty(TagsString))
				{
					// Non-empty tags are attached as page-numbering info, with the tags as its
					// format string.
					RenderFragment.RenderObject.SpecialInfo = new C1.Win.Document.PageNumberingInfo() { FormatString = TagsString };
				}
			}

			#endregion
		}

		/// <summary>
		/// Each dimension that is given is returned unchanged; only the missing ones are measured.
		/// Inputs and outputs are in twips.
		/// </summary>
		private void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
		{
			string text;
			object value;
			GetText(out text, out value);

			if (string.IsNullOrEmpty(text))
			{
				// Empty text measures as zero in any dimension that was not supplied.
				autoWidth = width.HasValue ? width.Value : 0;
				autoHeight = height.HasValue ? height.Value : 0;
				return;
			}

			C1DXTextMeasurementContext context = ParentReport.MeasureContext;
			C1TextLayout textLayout = context.TextLayout;
			// The layout comes from the report's measurement context and is shared, so it is
			// cleared before each measurement.
			textLayout.Clear();
			// A null limit leaves that direction unconstrained, so the text grows freely along it.
			textLayout.MaxWidth = width.HasValue ? context.ToPixelsX(width.Value, UnitTypeEnum.Twip) : default(double?);
			textLayout.MaxHeight = height.HasValue ? context.ToPixelsY(height.Value, UnitTypeEnum.Twip) : default(double?);
			textLayout.GdiCompatible = false;
			textLayout.WordWrap = WordWrap;
			textLayout.RightToLeft = ActualRightToLeft;
			textLayout.NewParagraph = true;
			textLayout.JustifyLastLine = false;
			textLayout.LinesAlign = AlignVertEnum.Top;
			// LineSpacing is a percentage; for example 150 becomes a factor of 1.5.
			textLayout.LineSpacing = LineSpacing / 100d;
			// Alignment is fixed at top-left because only the extent of the text matters here, not
			// its placement.
			textLayout.TextAlign = AlignHorzEnum.Left;
			textLayout.TextAngle = TextAngle;
			textLayout.TextIndent = 0;
			textLayout.WritingMode = WritingMode;

			textLayout.AddText(text, GetMeasurementTextFormat(Font));
			textLayout.MeasureAutoSize();

			// The layout measures in pixels, so the result is converted back to the report's twips.
			autoWidth = width.HasValue ? width.Value : context.FromPixelsX(textLayout.Width, UnitTypeEnum.Twip);
			autoHeight = height.HasValue ? height.Value : context.FromPixelsY(textLayout.Height, UnitTypeEnum.Twip);
		
		}

		internal override double GetContentAutoHeight(double width)
		{
			double autoWidth, autoHeight;
			// Width is fixed and height is measured, so wrapped text yields its wrapped height.
			GetAutoSize(width, null, out autoWidth, out autoHeight);
			return autoHeight;
		}

		internal override double GetContentAutoWidth(double height)
		{   
			double autoWidth, autoHeight;
			GetAutoSize(null, height, out autoWidth, out autoHeight);
			return autoWidth;
		}

		internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
		{
			GetAutoSize(null, null, out autoWidth, out autoHeight);
		}
		#endregion
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or set the text or expression to display in the field.
		/// </summary>
		[C1Category("Data")]
		[C1Description("TextField.Text", "Text or expression yielding the text displayed by the field.")]
		public ScriptObjectValue Text
		{
			get { return _text; }
			set 
			{
				// The same instance is ignored; otherwise the new value is applied onto the
				// existing _text object, and listeners are notified only if SetProp reports a
				// change.
				if (ReferenceEquals(_text, value)) return;
				if (_text.SetProp(value))
				{
					OnPropertyChanged();
				}
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public object Value
		{
			get { return _text.Value; }
			// Writes straight to the text object, without the change notification that the Text
			// setter raises.
			set { _text.Value = value; }
		}

		/// <summary>
		/// Gets or sets the format used to display the field.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Appearance")]
		[C1Description("TextField.Format", "The string used to format the field value.")]
		public string Format
		{
			get { return _format; }
			set
			{
				if (_format == value) return;
				_format = value;
				// Clears the cached style so that the next InitStyle call rebuilds it.
				ResetStyle();
				OnPropertyChanged();
			}
		}
		#endregion

		#region Propertiy Copying from [TextBox] ver4-legacy
		/// <summary>
		/// Assigns the source report object's properties to this report object.
		/// </summary>
		/// <param name="source">Source report object to assign properties from.</param>
		/// <param name="assignName">Determines whether processing the report object's Name property.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			TextField textField = source as TextField;
			if (textField != null)
			{
				// Copies the source text onto this field's own ScriptObjectValue. Format is
				// written to the field directly, so the setter's style reset and notification do
				// not run.
				this._text.SetProp(textField.Text);
				this._format = textField.Format;
			}
		}

		/// <summary>
		/// Parses a legacy corner-radius string: braces are stripped, entries are split on commas,
		/// and each "name=value" entry keeps only its value. Entries that fail to parse become 0.
		/// The string must hold exactly eleven entries; entries 3 to 10 become the eight radius
		/// values, and any other count yields default(CornerRadius).
		/// </summary>
		private static CornerRadius ReadCornerRadius(XmlNodeWrapperBase node){
			string s = Legacy.Utils.ReadString(node, "CornerRadius", null);
			if (string.IsNullOrEmpty(s)) return CornerRadius.Default;
			
			s = s.TrimStart('{').TrimEnd('}');
			string[] vals = s.Split(',');
			int[] corners = new int[vals.Length];
			for (int i = 0; i < corners.Length; ++i)
			{
				string temp = vals[i].Trim();
				string[] corner = temp.Split('=');
				if (corner.Length == 2)
				{
					temp = corner[1];
				}
				int res = 0;
				int.TryParse(temp, out res);
				corners[i] = res;
			}

			if (corners.Length == 11)
			{
				return new CornerRadius(corners[3], corners[4], corners[5], corners[6], corners[7], corners[8], corners[9], corners[10]);
			}
			return default(CornerRadius);
		}

		/// <summary>
		/// Builds a transform for the legacy gradient angle: rotate about the origin, move the
		/// rotated rectangle origin onto a corner chosen by quadrant, then scale about that corner.
		/// For example, at angle 0 the corner is the top-left, the translation is zero and the
		/// scale is 1, so the matrix is the identity.
		/// </summary>
		private static System.Drawing.Drawing2D.Matrix GetMatrix(C1.Win.Interop.Rect rect, int angle)
		{
			// Normalises the angle into the quadrant ranges below; for example, -90 becomes 270.
			if (angle < 0)
			{
				angle = angle % 360 + 360;
			}
			else
			{
				angle = angle % 360;
			}
			System.Drawing.Drawing2D.Matrix result = new System.Drawing.Drawing2D.Matrix();
			double angleCos = Math.Cos(angle * Math.PI / 180);
			double angleSin = Math.Sin(angle * Math.PI / 180);

			double dx = rect.X * angleCos - rect.Y * angleSin;
			double dy = rect.X * angleSin + rect.Y * angleCos;
			result.Rotate(angle, MatrixOrder.Append);
			double diagonalAngle = 0;
			C1.Win.Interop.Point endPoint = Document.Utils.ZeroPoint;
			double rectAngle = Math.Atan2(rect.Height, rect.Width);
			// Equals the diagonal length sqrt(width² + height²), since the sine of the diagonal's
			// angle is height divided by that length.
			double diagonalLength = rect.Height / Math.Sin(rectAngle);
			double angleRadians = angle * Math.PI / 180;
			if (angle >= 0 && angle <= 90)
			{
				diagonalAngle = rectAngle - angleRadians;
				endPoint = rect.Location;
			}
			else if (angle > 90 && angle <= 180)
			{
				diagonalAngle = Math.PI - rectAngle - angleRadians;
				endPoint = new C1.Win.Interop.Point(rect.Right, rect.Y);
			}
			else if (angle > 180 && angle <= 270)
			{
				diagonalAngle = angleRadians - Math.PI - rectAngle;
				endPoint = new C1.Win.Interop.Point(rect.Right, rect.Bottom);
			}
			else if (angle > 270 && angle <= 360)
			{
				diagonalAngle = 2 * Math.PI - rectAngle - angleRadians;
				endPoint = new C1.Win.Interop.Point(rect.X, rect.Bottom);
			}

			float dxEnd = (float)(endPoint.X - dx);
			float dyEnd = (float)(endPoint.Y - dy);
			result.Translate(dxEnd, dyEnd, MatrixOrder.Append);

			// The diagonal's projection on the rotated direction, divided by the width, gives the
			// scale factor. At angle 0 this projection is exactly the width, giving 1.
			float coef = (float)(diagonalLength * Math.Cos(diagonalAngle) / rect.Width);
			result.Scale(coef, coef, MatrixOrder.Append);
			// Compensates for scaling about the origin so that endPoint stays where it is.
			result.Translate((1 - coef) * (float)endPoint.X, (1 - coef) * (float)endPoint.Y, MatrixOrder.Append);

			return result;
		}

		internal void ImportCommonProperties(XmlNodeWrapperBase node)
		{
			// Applies only the base properties, skipping the CustomField-specific text, border and
			// gradient handling below.
			base.Import(node);
		}

		internal override void Import(XmlNodeWrapperBase node)
		{
			base.Import(node);
			var control_node = node.SelectSingleNode("CustomField");
			// Without a CustomField child, only the base properties are imported.
			if (control_node == null) return;

			// The Calculated flag decides whether Text becomes an expression or a literal value.
			if (Legacy.Utils.ReadBool(node, "Calculated", false))
				_text.Expression = Legacy.Utils.ReadString(node, "Text", null);
			else
				_text.Value = Legacy.Utils.ReadString(node, "Text", null);
			Legacy.Utils.ReadFont(Font, node, "Font");
			_align = _align = Legacy.Utils.ReadEnum<FieldAlignEnum>(node, "Align", FieldAlignEnum.General);
			_foreColor = Legacy.Utils.ReadColor(node, "ForeColor", c_DefForeColor);

			var borderWidth = Border.Width;
			var borderStyle = Border.Style;

			if (borderWidth != null && borderStyle != null)
			{
				// A legacy Double border means a rounded border: it becomes Solid with a corner
				// radius. BorderRadius is used only when present and CornerRadius is empty;
				// otherwise the CornerRadius string is parsed.
				if (borderStyle == Document.DashStyle.Double)
				{	//Rounded border
					Border.Style = Document.DashStyle.Solid;

					if (control_node.SelectSingleNode("BorderRadius") != null && string.IsNullOrEmpty(Legacy.Utils.ReadString(control_node, "CornerRadius", null)))
					{
						Border.CornerRadius = new CornerRadius(Legacy.Utils.ReadInt(control_node, "BorderRadius", 0));
					}
					else
						Border.CornerRadius = ReadCornerRadius(control_node);
				}
			}

			Color fromColor = Legacy.Utils.ReadColor(control_node, "ColorFrom", C1Colors.Blue);
			Color toColor = Legacy.Utils.ReadColor(control_node, "ColorTo", C1Colors.White);
			// A gradient is built when either colour is visible. Missing colours default to Blue
			// and White.
			if (C1Colors.IsVisible(fromColor) || C1Colors.IsVisible(toColor))
			{
				var angle = Legacy.Utils.ReadInt(control_node, "Angle", 0);
				var background = new C1LinearBrush();
				background.StartColor = fromColor;
				background.EndColor = toColor;

				// Relies on Bounds already set by base.Import. The top-left and top-right corners
				// are transformed to give the gradient's start and end points.
				var matrix = GetMatrix(Bounds, angle);
				var points = new [] { new System.Drawing.PointF((float)Bounds.X, (float)Bounds.Y), new System.Drawing.PointF((float)Bounds.Right, (float)Bounds.Y) };
				matrix.TransformPoints(points);

				// Start and end points are stored relative to the bounds, so (0,0) is the top-left
				// corner and (1,0) the top-right; at angle 0 the gradient runs left to right.
				var startX = (points[0].X - Bounds.X) / Bounds.Width;
				var startY = (points[0].Y - Bounds.Y) / Bounds.Height;
				background.StartPoint = new C1.Win.Interop.Point(startX, startY);

				var endX = (points[1].X - Bounds.X) / Bounds.Width;
				var endY = (points[1].Y - Bounds.Y) / Bounds.Height;            
				background.EndPoint = new C1.Win.Interop.Point(endX, endY);

				Background = background;
			}
		}
		#endregion
	}
}
