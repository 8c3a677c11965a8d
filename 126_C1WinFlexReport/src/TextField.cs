using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Document;
using C1.Win.C1Document.Util;
using C1.Win.Design.Editors;
using C1.Win.FlexReport.Legacy;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Rendering.Data;
using C1.Win.FlexReport.Rendering.Fields;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.Interop;
using MDesign = System.ComponentModel.Design;
using Point = C1.Win.Interop.Point;

namespace C1.Win.FlexReport
{
  /// <summary>
  /// Describes a field displaying text or the result of a script expression.
  /// </summary>
  public class TextField : TextFieldBase
  {
    #region Specialized members

    private static readonly PropsTable s_PropsTable = new PropsTable();
    internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }
    private class PropsTable : TextFieldBase.PropsTable<TextField>
    {
      private const string c_Text = "Text";
      private const string c_Format = "Format";

      public PropsTable()
      {
        this.RegisterProp(
          c_Text,
          (w, o) => { if (o._text.ShouldSerialize(null)) w.WriteObject(c_Text, o._text, false); },
          (r, o) => r.ReadObject(o._text));
        this.RegisterProp(
          c_Format,
          (w, o) => w.WriteIfNotNullOrEmpty(c_Format, o._format),
          (r, o) => o._format = r.ReadString());
      }
    }
    #endregion

    #region Object Model

    /// <summary>
    /// Creates a new instance of the <see cref="TextField"/> class.
    /// </summary>
    public TextField()
    {
      _text = new ScriptObjectValue() { Owner = this };
    }
    /// <summary>
    /// Creates a new instance of the <see cref="TextField"/> class with the specified text.
    /// </summary>
    /// <param name="text">Tne field text.</param>
    public TextField(string text)
      : this()
    {
      _text.Value = text;
    }
    /// <summary>
    /// Creates a new instance of the <see cref="TextField"/> class with the specified name and text.
    /// </summary>
    /// <param name="name">The field name.</param>
    /// <param name="text">Tne field text.</param>
    public TextField(string name, string text)
      : this()
    {
      Name = name;
      _text.Value = text;
    }
    /// <summary>
    /// Creates a new instance of the <see cref="TextField"/> class 
    /// with the specified name, text, bounds.
    /// </summary>
    /// <param name="name">The field name.</param>
    /// <param name="text">Tne field text.</param>
    /// <param name="left">The distance between the left edge of the field and the left edge of the container.</param>
    /// <param name="top">The distance between the top edge of the field and the top edge of the container.</param>
    /// <param name="width">The width of the field.</param>
    /// <param name="height">The height of the field.</param>
    public TextField(string name, string text, double left, double top, double width, double height)
      : this(name, text)
    {
      Left = left;
      Top = top;
      Width = width;
      Height = height;
    }

    private ScriptObjectValue _text;
    /// <summary>
    /// Gets or sets the <see cref="ScriptObjectValue"/> displayed by the field.
    /// </summary>
    [C1Category("Data")]
    [C1Description("TextField.Text", "Text or expression yielding the text displayed by the field.")]
    public ScriptObjectValue Text
    {
      get { return _text; }
      set
      {
        if (_text == value)
          return;
        // SetProp copies the incoming value into the owned instance, which keeps its Owner; the
        // change event is raised only when something changed.
        if (_text.SetProp(value))
          OnPropertyChanged();
      }
    }

    /// <summary>
    /// This method supports the FlexReport infrastructure and is not intended 
    /// to be used directly from your code.
    /// <para>
    /// Gets the value of the field.
    /// </para>
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object Value
    {
      get { return _text.Value; }
      set { _text.Value = value; }
    }

    private string _format;
    /// <summary>
    /// Gets or sets a formatting string used by the field value.
    /// The format string used by the host application (typically, .NET formatting strings) or CRLite.
    /// For example, use "C0" to format a long value as a currency amount, or "d" to format a DateTime 
    /// as a short date. The default value is an empty string ("").
    /// </summary>
    [DefaultValue(null)]
    [C1Category("Appearance")]
    [C1Description("TextField.Format", "The string used to format the field value.")]
    public string Format
    {
      get { return _format; }
      set
      {
        if (_format == value)
          return;
        _format = value;
        // Changing the format invalidates the cached style so the next render rebuilds it.
        ResetStyle();
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// This method supports the FlexReport infrastructure and is not 
    /// intended to be used directly from your code.
    /// </summary>
    /// <param name="source">A <see cref="TextField"/> instance to copy from.</param>
    /// <param name="assignName">Indicates whether to copy the object's name.</param>
    public override void AssignFrom(ReportObject source, bool assignName)
    {
      base.AssignFrom(source, assignName);

      var tf = source as TextField;
      if (tf != null)
      {
        // Copies the text settings into this field's own ScriptObjectValue instead of sharing the
        // source's instance.
        _text.SetProp(tf.Text);
        _format = tf._format;
      }
    }

    #endregion

    #region "Legacy code"
    private static CornerRadius ReadCornerRadius(C1Document.Serialization.XmlNodeWrapperBase node)
    {
      string value = Legacy.Utils.ReadString(node, "CornerRadius", null);
      if (string.IsNullOrEmpty(value))
        return CornerRadius.Default;
      // Braces are stripped and each comma-separated token may be "name=value"; only the part
      // after '=' is parsed.
      value = value.TrimStart('{').TrimEnd('}');
      string[] tokens = value.Split(',');
      int[] arr = new int[tokens.Length];
      for (int i = 0; i < arr.Length; i++)
      {
        string token = tokens[i].Trim();
        string[] values = token.Split('=');
        if (values.Length == 2)
          token = values[1];
        // A token that fails to parse leaves 0 in its slot rather than failing the import.
        int num = 0;
        int.TryParse(token, out num);
        arr[i] = num;
      }

      // Only an 11-token list is read as corner radii; tokens 3 to 10 become the eight radius
      // values and the first three are ignored. Any other count gives a default-constructed
      // CornerRadius.
      if (arr.Length == 11)
        return new CornerRadius(arr[3], arr[4], arr[5], arr[6], arr[7], arr[8], arr[9], arr[10]);
      else
        return new CornerRadius();
    }

    private static System.Drawing.Drawing2D.Matrix GetMatrix(Rect rect, int angle)
    {
      // Normalizes the angle into 0..359 so the quadrant branches below always match; for example
      // -90 becomes 270 and 450 becomes 90.
      if (angle < 0)
        angle = angle % 360 + 360;
      else
        angle = angle % 360;
      var m = new System.Drawing.Drawing2D.Matrix();
      double cos = Math.Cos(angle * Math.PI / 180);
      double sin = Math.Sin(angle * Math.PI / 180);
      double x = rect.X * cos - rect.Y * sin;
      double y = rect.X * sin + rect.Y * cos;

      // The rotation is applied first and every later step is appended, so the translations and
      // the scale act on the already rotated rectangle.
      m.Rotate(angle, System.Drawing.Drawing2D.MatrixOrder.Append);

      double mAngle = 0;
      Point newZero = C1Document.Utils.ZeroPoint;
      double diagAngle = Math.Atan2(rect.Height, rect.Width);
      double diagonal = rect.Height / Math.Sin(diagAngle);

      double a = angle * Math.PI / 180;

      // Each quadrant picks the corner of the rectangle that the rotated top-left corner is moved
      // onto, and the angle between the diagonal and the rotated top edge.
      if (angle >= 0 && angle <= 90)
      {
        mAngle = diagAngle - a;
        newZero = rect.Location;
      }
      else if (angle > 90 && angle <= 180)
      {
        mAngle = Math.PI - diagAngle - a;
        newZero = new Point(rect.Right, rect.Y);
      }
      else if (angle > 180 && angle <= 270)
      {
        mAngle = a - Math.PI - diagAngle;
        newZero = new Point(rect.Right, rect.Bottom);
      }
      else if (angle > 270 && angle <= 360)
      {
        mAngle = 2 * Math.PI - diagAngle - a;
        newZero = new Point(rect.X, rect.Bottom);
      }

      //translate object to place, where future scale will be applied
      var dx = (float)(newZero.X - x);
      var dy = (float)(newZero.Y - y);
      m.Translate(dx, dy, System.Drawing.Drawing2D.MatrixOrder.Append);

      //scale
      float scaleFactor = (float)((diagonal * Math.Cos(mAngle)) / rect.Width);
      m.Scale(scaleFactor, scaleFactor, System.Drawing.Drawing2D.MatrixOrder.Append);

      //translate object on correct place
      m.Translate((1 - scaleFactor) * (float)newZero.X, (1 - scaleFactor) * (float)newZero.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
      return m;
    }

    internal void ImportCommonProperties(C1Document.Serialization.XmlNodeWrapperBase node)
    {
      base.Import(node);
    }

    internal override void Import(C1Document.Serialization.XmlNodeWrapperBase node)
    {
      base.Import(node);

      var cfnode = node.SelectSingleNode("CustomField");
      // Text, font, alignment, color, border and gradient are read only when a CustomField child
      // exists; otherwise only the base properties are imported.
      if (cfnode == null)
        return;

      // "Calculated" decides whether the stored text is an expression to evaluate or literal text.
      if (Legacy.Utils.ReadBool(node, "Calculated", false))
        _text.Expression = Legacy.Utils.ReadString(node, "Text", null);
      else
        _text.Value = Legacy.Utils.ReadString(node, "Text", null);

      Legacy.Utils.ReadFont(Font, node, "Font");

      _align = _align = Legacy.Utils.ReadEnum<FieldAlignEnum>(node, "Align", FieldAlignEnum.General);
			
      _foreColor = Legacy.Utils.ReadColor(node, "ForeColor", c_DefForeColor);

      var borderWidth = Border.Width;
      var borderStyle = Border.Style;
      // Only when a width is set but the style is None is the border switched to a solid line and
      // given rounded corners.
      if (borderWidth.HasValue && borderStyle.HasValue && borderStyle.Value == DashStyle.None)
      {
        Border.Style = DashStyle.Solid;
        // When both are present, the CornerRadius entry overrides BorderRadius.
        if (cfnode.SelectSingleNode("BorderRadius") != null && string.IsNullOrEmpty(Legacy.Utils.ReadString(cfnode, "CornerRadius", null)))
          Border.CornerRadius = new CornerRadius((double)Legacy.Utils.ReadInt(cfnode, "BorderRadius", 0));
        else
          Border.CornerRadius = ReadCornerRadius(cfnode);
      }
      var startc = Legacy.Utils.ReadColor(cfnode, "ColorFrom", C1Colors.Blue);
      var endc = Legacy.Utils.ReadColor(cfnode, "ColorTo", C1Colors.White);
      // A gradient background is built only when at least one end color is visible.
      if (C1Colors.IsVisible(startc) || C1Colors.IsVisible(endc))
      {
        int angle = Legacy.Utils.ReadInt(cfnode, "Angle", 0);
        var brush = new C1LinearBrush();
        brush.StartColor = startc;
        brush.EndColor = endc;

        // The gradient start and end points are the box's top-left and top-right corners mapped
        // through the matrix, then expressed as fractions of the bounds; a zero Width or Height
        // would make these fractions infinite or NaN.
        var m = GetMatrix(Bounds, angle);
        var pts = new System.Drawing.PointF[] {
                new System.Drawing.PointF((float)Bounds.X, (float)Bounds.Y),
                new System.Drawing.PointF((float)Bounds.Right, (float)Bounds.Y) };

        m.TransformPoints(pts);
        double px = (pts[0].X - Bounds.X) / Bounds.Width;
        double py = (pts[0].Y - Bounds.Y) / Bounds.Height;
        brush.StartPoint = new Point(px, py);

        double px1 = (pts[1].X - Bounds.X) / Bounds.Width;
        double py1 = (pts[1].Y - Bounds.Y) / Bounds.Height;
        brush.EndPoint = new Point(px1, py1);

        this.Background = brush;

      }
            
    }
    #endregion
    #region Rendering System Specialized members

    internal override void AfterRender()
    {
      base.AfterRender();
      _text.Deinit();
    }

    internal override void ResetState()
    {
      base.ResetState();
      _text.ResetValue();
    }

    internal override void PrecalculateValues()
    {
      if (_text.IsExpression)
        _text.Calculate();
    }

    /// <summary>
    /// Creates a new empty <see cref="TextField"/>.
    /// </summary>
    /// <returns>The new field.</returns>
    protected internal override ReportObject CreateSame()
    {
      return new TextField();
    }

    internal void GetText(out string text, out object value)
    {
      value = _text.Value;
      text = C1Document.Utils.FormatValueC1Report(Format, ParentReport.ActualCulture, value);
    }

    private C1.Win.C1Document.AlignHorzEnum _lastHorzAlign;
    private C1.Win.C1Document.AlignVertEnum _lastVertAlign;

    internal class TextStyleKey : TextStyleKeyBase
    {
      public Color ForeColor;
      public Font Font;

      public override void BuildStyle(Style style)
      {
        base.BuildStyle(style);

        style.ForeColor = ForeColor;
        StyleKeyBase.ApplyFont(Font, style);
      }

      public override bool Equals(Object obj)
      {
        var other = obj as TextStyleKey;
        if (other == null)
          return false;
        return base.Equals(obj)
            && C1Colors.AreColorsEqual(this.ForeColor, other.ForeColor) && this.Font.Equals(other.Font);
      }
      public override int GetHashCode()
      {
        // Must stay consistent with Equals, since keys are compared to share built styles.
        return base.GetHashCode() ^ ForeColor.ToArgb() ^ Font.GetHashCode();
      }
    }

    private void InitStyle(TextBrick brick, object value, bool buildBrick)
    {
      AlignHorzEnum horzAlign;
      AlignVertEnum vertAlign;
      Utils.FieldAlignEnumToDocAlign(Align, value, out horzAlign, out vertAlign);
      // Alignment may depend on the value, for example with General alignment, so a change since
      // the last render drops the cached style.
      if (horzAlign != _lastHorzAlign || vertAlign != _lastVertAlign)
      {
        _lastHorzAlign = horzAlign;
        _lastVertAlign = vertAlign;
        m_StyleCache.ResetStyle();
      }

      // The style is built once and reused by later bricks until it is reset; a refresh reattaches
      // it only if it was just rebuilt.
      if (m_StyleCache.Style == null)
      {
        var skey = new TextStyleKey();
        BuildStyleKey(skey);
        skey.HorzAlign = horzAlign;
        skey.VertAlign = vertAlign;
        skey.ForeColor = ForeColor;
        skey.Font = Font.Font;

        try
        {
          // Reading Name forces validation of the font; an invalid name falls back to the parent
          // font, or to Arial at the same size.
          var f = skey.Font.Name; // Access "Name"; it causes "ArgumentException" if has an invalid font name
        }
        catch
        {
          // Invalid font name
          if (Font.Parent != null)
            skey.Font = Font.Parent.Font;
          else
            skey.Font = new Font("Arial", Font.Size);
        }

        m_StyleCache.BuildStyle(skey);
        brick.RenderObject.Style.Parents = m_StyleCache.Style;
      }
      else if (buildBrick)
      {
        brick.RenderObject.Style.Parents = m_StyleCache.Style;
      }
    }

    private class SecondPassRenderer : ISecondPassRenderer
    {
      public Expression Expression;
      public RenderValueFragment RenderFragment;
      public string TagsString;

      /// <summary>
      /// Runs after the first pass, when values such as page totals are known, and overwrites the
      /// value and text set on the first pass.
      /// </summary>
      public void Render(C1FlexReport masterReport)
      {
        object value;
        // If evaluation fails, the value and text from the first pass are kept.
        if (!masterReport.ScriptContext.Evaluate(this.Expression, null, out value))
          return;

        string text = C1Document.Utils.FormatValueC1Report(RenderFragment.RenderObject.Format, masterReport.ActualCulture, value);
        RenderFragment.RenderObject.SetValue(value, text, RenderFragment.RenderObject.Format);

        // Tags are attached only when preparation returned some; they let page numbering be filled
        // in per page.
        if (!string.IsNullOrEmpty(TagsString))
          RenderFragment.RenderObject.SpecialInfo = new PageNumberingInfo()
          { FormatString = TagsString };
      }
    }

    internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
    {
      var brick = new TextBrick(this);

      brick.RenderObject = new RenderValue();
      brick.RenderFragment = new RenderValueFragment(brick.RenderObject);

      // The brick's object and fragment are added to the subsection before style and bounds are
      // set, so both exist in the tree for later passes.
      subSectionBrick.RenderObject.ChildObjects.Add(brick.RenderObject);
      subSectionBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);

      brick.SplitHorzBehavior = this.SplitHorzBehavior;
      brick.SplitVertBehavior = this.SplitVertBehavior;
      brick.SetHSplitAsImage(this.Align, m_WidthAutoCalculated, this.WritingMode);
      brick.SetVSplitAsImage(this.Align, m_HeightAutoCalculated, this.WritingMode);

      // For field in page header or footer and "field.Format == "#PAGE#""
      // to set tags later (each page)
      string tags = null;

      object value;
      string text;
      GetText(out text, out value);
      brick.RenderObject.SetValue(value, text, Format);

      InitStyle(brick, value, true);

      brick.Bounds = m_RenderBounds;

      // Only expressions that depend on two-pass identifiers register a second-pass renderer; the
      // value set above serves as a placeholder until then.
      if (this._text.DependOnTwoPassIdentifiers)
      {
        Expression compiledExpression = this._text.CompiledExpression;
        var position = new ReportFirstPassPosition(brick.RenderFragment, this.ParentReport.CurrentGroupPageInfo);
        // "true" - there are filed references and they can be resolved.
        if (ParentReport.ScriptContext.PrepareForSecondPass(
          compiledExpression, position, ParentReport.MasterReport.ScriptEngine, out tags))
        {
          var secondPassRenderer = new SecondPassRenderer
          {
            Expression = compiledExpression,
            RenderFragment = brick.RenderFragment,
            TagsString = tags
          };
          this.ParentReport.MasterReport.AddSecondPassRenderer(secondPassRenderer);
        }
      }

      return brick;
    }

    internal override void InternalRefreshBrick(FieldBrickBase brick)
    {
      object value;
      string text;
      GetText(out text, out value);
      brick.RenderObject.SetValue(value, text, this.Format);

      InitStyle((TextBrick)brick, value, false);
    }

    private void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
    {
      string text;
      object value;
      GetText(out text, out value);

      // Empty text measures as zero in any unconstrained direction; a given width or height is
      // returned unchanged.
      if (string.IsNullOrEmpty(text))
      {
        autoWidth = width.HasValue ? width.Value : 0;
        autoHeight = height.HasValue ? height.Value : 0;
        return;
      }


      C1DXTextMeasurementContext measureContext = this.ParentReport.MeasureContext;
      var layout = measureContext.TextLayout;
      layout.Clear();
      // A null maximum leaves that direction unbounded; given sizes are converted to pixels for
      // the layout and the results are converted back.
      layout.MaxWidth = width.HasValue ? measureContext.ToPixelsX(width.Value) : (double?)null;
      layout.MaxHeight = height.HasValue ? measureContext.ToPixelsY(height.Value) : (double?)null;
      layout.GdiCompatible = false;
      layout.WordWrap = WordWrap;
      layout.RightToLeft = ActualRightToLeft;
      layout.NewParagraph = true;
      layout.JustifyLastLine = false;
      layout.LinesAlign = AlignVertEnum.Top;
      layout.LineSpacing = this.LineSpacing / 100.0;
      // Measurement uses top and left alignment and no indent, since only the extent matters here.
      layout.TextAlign = AlignHorzEnum.Left;
      layout.TextAngle = this.TextAngle;
      layout.TextIndent = 0;
      layout.WritingMode = this.WritingMode;
      layout.AddText(text, this.GetMeasurementTextFormat(Font));
      layout.MeasureAutoSize();

      // A constrained dimension is returned exactly as passed in; only the free one comes from the
      // measurement.
      autoWidth = width.HasValue ? width.Value : measureContext.FromPixelsX(layout.Width);
      autoHeight = height.HasValue ? height.Value : measureContext.FromPixelsY(layout.Height);
    }

    internal override double GetContentAutoHeight(double width)
    {
      double autoWidth, autoHeight;
      this.GetAutoSize(width, null, out autoWidth, out autoHeight);
      return autoHeight;
    }

    internal override double GetContentAutoWidth(double height)
    {
      double autoWidth, autoHeight;
      this.GetAutoSize(null, height, out autoWidth, out autoHeight);
      return autoWidth;
    }

    internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
    {
      this.GetAutoSize(null, null, out autoWidth, out autoHeight);
    }
    #endregion
  }
}
