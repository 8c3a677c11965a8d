/*
 * Lays out and paints barcodes with the BarEngine library, and collects the positions of their
 * caption texts for hit testing. GetMetrics measures a barcode unrotated, using a device that
 * draws nothing. DrawInt checks that size against the target rectangle, scales it if asked, aligns
 * it, and has BarEngine draw onto a device whose matrix rotates about the barcode's center.
 * Painting and text collection share that one path, differing only in the device and error
 * callback passed in. Both devices append texts in DrawString order, so a text-block index means
 * the same text in both modes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using C1.Win.Document.Util;
using C1.BarCode;
using C1.Win;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;

namespace C1.Win.Document
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class BarcodeExRenderer
  {
    #region Nested types
    /// <summary>
    /// Maps a text-block index to a character range; GetTextBlockHighlight casts each highlight's
    /// Range to this type and picks out one block's entry.
    /// </summary>
    internal class TextRanges : Dictionary<int, C1TextBlockRange>
    {
    }
    /// <summary>
    /// One caption text placed at (X, Y) in page coordinates; Width and Height come from the
    /// layout's last measurement.
    /// </summary>
    internal class TextBlock
    {
      public double X;
      public double Y;
      public C1TextLayout TextLayout;

      public bool Contains(double x, double y)
      {
        return FC.Contains(new Rect(X, Y, TextLayout.Width, TextLayout.Height), new Point(x, y));
      }
      /// <summary>
      /// Euclidean distance from the point to the block's center; for a 20x10 block at (0,0) and
      /// point (13,9) the center is (10,5) and the result is 5.
      /// </summary>
      public double GetDistance(double x, double y)
      {
        var x1 = X + TextLayout.Width / 2;
        var y1 = Y + TextLayout.Height / 2;
        return Math.Sqrt((x1 - x) * (x1 - x) + (y1 - y) * (y1 - y));
      }
    }
    /// <summary>
    /// Holds the text layouts made while collecting texts; disposing the list disposes every layout
    /// in it.
    /// </summary>
    internal class TextBlocks : List<TextBlock>, IDisposable
    {
      public void Dispose()
      {
        foreach (var txt in this)
          if (txt.TextLayout != null)
          {
            txt.TextLayout.Dispose();
            txt.TextLayout = null;
          }
      }
      public void Add(double x, double y, C1TextLayout textLayout)
      {
        Add(new TextBlock
        {
          X = x,
          Y = y,
          TextLayout = textLayout,
        });
      }
      /// <summary>
      /// Callers must pass a non-empty list, because block 0 seeds the search as the nearest
      /// candidate. From index 1 on, a block containing the point wins at once; otherwise the block
      /// with the smallest center distance wins. TextBlockIndex stays 0 when block 0 is chosen.
      /// </summary>
      public HitTestInfo HitTest(double x, double y)
      {
        var textBlock = this[0];
        var minDistance = textBlock.GetDistance(x, y);
        var hitTestInfo = new HitTestInfo();
        for (int i = 1; i < Count; i++)
        {
          var tb = this[i];
          if (tb.Contains(x, y))
          {
            hitTestInfo.TextBlockIndex = i;
            textBlock = tb;
            break;
          }
          var distance = tb.GetDistance(x, y);
          if (minDistance > distance)
          {
            hitTestInfo.TextBlockIndex = i;
            minDistance = distance;
            textBlock = tb;
          }
        }
        // The layout is measured before hit testing, and the point is made relative to the block's
        // origin. The caret coordinates are then shifted back into page coordinates.
        textBlock.TextLayout.MeasureLayout();
        hitTestInfo.Hti = textBlock.TextLayout.HitTest(x - textBlock.X, y - textBlock.Y);
        hitTestInfo.Hti.CaretCoordsBefore.Offset(textBlock.X, textBlock.Y);
        hitTestInfo.Hti.CaretCoordsAfter.Offset(textBlock.X, textBlock.Y);
        return hitTestInfo;
      }
      public string[] GetTextBlocks()
      {
        var texts = new string[Count];
        for (int i = 0; i < Count; i++)
          texts[i] = this[i].TextLayout.GetText();
        return texts;
      }
    }
    /// <summary>
    /// Barcode geometry in unrotated orientation, where bars run left to right. Y values are
    /// offsets from the top of the whole composite symbol, and X values are offsets from its left
    /// edge.
    /// </summary>
    public struct BarcodeMetrics
    {
      public double Width;
      public double Height;
      public double MainBarcodeWidth;
      public double SupplementBarcodeX;
      public double SupplementBarcodeWidth;
      public double MainBarcodeY;
      public double MainBarcodeHeight;
      public double DependentBarcodeY;
      public double DependentBarcodeHeight;
      public double CompositeCaptionY;
      public double CompositeCaptionHeight;

      /// <summary>
      /// Scales everything except the composite caption height, so caption text keeps its font
      /// size. Example: Height 100, caption 20, k 0.5 gives (80 * 0.5) + 20 = 60. DependentBarcodeY
      /// is left as is: it is either 0 or the caption height.
      /// </summary>
      public void Scale(double k)
      {
        Width *= k;
        Height = ((Height - CompositeCaptionHeight) * k) + CompositeCaptionHeight;
        MainBarcodeWidth *= k;
        SupplementBarcodeX *= k;
        SupplementBarcodeWidth *= k;
        MainBarcodeHeight *= k;
        DependentBarcodeHeight *= k;
        // A caption below the main barcode lies wholly under it, so MainBarcodeY scales plainly.
        // Otherwise the caption sits on top, and only the part after it scales: with caption 20,
        // MainBarcodeY 50 and k 0.5 the result is 35.
        if (CompositeCaptionY > MainBarcodeY)
          MainBarcodeY *= k;
        else
          MainBarcodeY = ((MainBarcodeY - CompositeCaptionHeight) * k) + CompositeCaptionHeight;
        CompositeCaptionY *= k;
      }
    }
    /// <summary>
    /// DrawInt takes these two callbacks, so one layout routine can both paint and collect text
    /// blocks; callbackData is passed through to both untouched.
    /// </summary>
    private delegate void DrawErrorMessageDelegate(Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData);
    private delegate DeviceBase GetDeviceDelegate(Point center, IList<C1FragmentHighlight> highlight, object callbackData);
    internal struct HitTestInfo
    {
      public int TextBlockIndex;
      public C1TextLayout.HitTestInfo Hti;
    }
    /// <summary>
    /// Base of the IDrawingDevice implementations BarEngine draws onto; the owner supplies the
    /// format, the measurement context and the direction options.
    /// </summary>
    private abstract class DeviceBase : C1.BarCode.IDrawingDevice, IDisposable
    {
      protected BarcodeExRenderer m_Owner;

      public DeviceBase(BarcodeExRenderer owner)
      {
        m_Owner = owner;
      }
      /// <summary>
      /// Resets every layout property before adding the text, because the layout passed in may be a
      /// shared instance still holding settings from an earlier use.
      /// </summary>
      protected void InitTextLayout(C1TextLayout tl, string text)
      {
        tl.Clear();
        tl.MaxWidth = null;
        tl.MaxHeight = null;
        tl.GdiCompatible = m_Owner._useGdiCompatibleTextLayout;
        tl.Highlight = null;
        tl.WordWrap = false;
        tl.RightToLeft = m_Owner._rightToLeft;
        tl.NewParagraph = true;
        tl.JustifyLastLine = false;
        tl.LinesAlign = AlignVertEnum.Top;
        tl.LineSpacing = 1.0;
        tl.TextAlign = AlignHorzEnum.Center;
        tl.TextAngle = 0;
        tl.TextIndent = 0;
        tl.WritingMode = WritingMode.Horizontal;
        tl.AddText(text, m_Owner._format);//do not assign TextFormat - it's more efficient
      }
      public abstract void FillRectangle(Rect bounds);
      public abstract void DrawRectangle(Rect bounds, int strokeThickness, Color stroke);
      public abstract void DrawString(string text, Point point);
      public virtual void Dispose()
      {
      }
      /// <summary>
      /// Measures unwrapped, unrotated text on the context's shared layout; all devices use this
      /// for caption sizes.
      /// </summary>
      public virtual Size MeasureString(string text)
      {
        var tl = m_Owner._measurementContext.TextLayout;
        InitTextLayout(tl, text);
        tl.MeasureAutoSize();
        return new Size(tl.Width, tl.Height);
      }
      public abstract void FillPolygon(Point[] bounds);
      public abstract void DrawEllipse(Point center, double rx, double ry, double width);
    }
    /// <summary>
    /// Ignores every drawing call, so BarEngine.CalculateSize2 can run its layout logic without
    /// producing output.
    /// </summary>
    private class MeasureDevice : DeviceBase
    {
      public MeasureDevice(BarcodeExRenderer owner) : base(owner)
      {
      }
      public override void DrawString(string text, Point point)
      {
      }
      public override void FillPolygon(Point[] bounds)
      {
      }
      public override void DrawEllipse(Point center, double rx, double ry, double width)
      {
      }
      public override void FillRectangle(Rect bounds)
      {
      }
      public override void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
      {
      }
    }
    /// <summary>
    /// Holds a rotation about the barcode center that turns the unrotated drawing into the chosen
    /// BarCodeDirection; Right, and any unlisted value, draw without rotation.
    /// </summary>
    private abstract class DrawDeviceBase : DeviceBase
    {
      protected Matrix m_Matrix;

      public DrawDeviceBase(BarcodeExRenderer owner, Point center) : base(owner)
      {
        switch (m_Owner._options.BarCodeDirection)
        {
          case BarCodeDirection.Right:
          default:
            m_Matrix = Matrix.Identity;
            break;
          case BarCodeDirection.Top:
            m_Matrix = C1Graphics.GetRotatedMatrix(270, center.X, center.Y);
            break;
          case BarCodeDirection.Bottom:
            m_Matrix = C1Graphics.GetRotatedMatrix(180, center.X, center.Y);
            break;
          case BarCodeDirection.Left:
            m_Matrix = C1Graphics.GetRotatedMatrix(90, center.X, center.Y);
            break;
        }
      }
      /// <summary>
      /// Transforms two opposite corners and rebuilds an axis-aligned rectangle from them. This
      /// holds only because every rotation used here is a multiple of 90 degrees.
      /// </summary>
      protected Rect Rotate(Rect rect)
      {
        var p1 = m_Matrix.Transform(rect.X, rect.Y);
        var p2 = m_Matrix.Transform(rect.Right, rect.Bottom);
        var res = new Rect();

        res.X = Math.Min(p1.X, p2.X);
        res.Y = Math.Min(p1.Y, p2.Y);
        res.Width = Math.Max(p1.X, p2.X) - res.X;
        res.Height = Math.Max(p1.Y, p2.Y) - res.Y;
        return res;
      }
      /// <summary>
      /// Sets up a layout for one caption string and rotates its anchor point. textBlockIndex
      /// selects the highlight ranges belonging to this string.
      /// </summary>
      protected void InitTextLayout(C1TextLayout tl, string text, ref Point pt, int textBlockIndex, IList<C1FragmentHighlight> highlight)
      {
        InitTextLayout(tl, text);
        tl.Highlight = GetTextBlockHighlight(highlight, textBlockIndex);
        pt = m_Matrix.Transform(pt.X, pt.Y);
        switch (m_Owner._options.BarCodeDirection)
        {
          case BarCodeDirection.Top:
            tl.TextAngle = 90;
            break;
          case BarCodeDirection.Bottom:
            tl.TextAngle = 180;
            break;
          case BarCodeDirection.Left:
            tl.TextAngle = 270;
            break;
        }
        // The angle must be set before measuring, because Width and Height below are those of the
        // rotated text box.
        tl.MeasureAutoSize();
        // Moves the rotated anchor by the measured width and/or height so that the layout, drawn
        // from pt as its top-left corner, covers the spot where the rotated text belongs.
        switch (m_Owner._options.BarCodeDirection)
        {
          default:
            break;
          case BarCodeDirection.Top:
            pt.Y -= tl.Height;
            break;
          case BarCodeDirection.Bottom:
            pt.X -= tl.Width;
            pt.Y -= tl.Height;
            break;
          case BarCodeDirection.Left:
            pt.X -= tl.Width;
            break;
        }
      }
    }
    /// <summary>
    /// Paints onto the measurement context, which must be a C1Graphics. Smoothing is turned off for
    /// the lifetime of the device and restored in Dispose, so callers must dispose it.
    /// </summary>
    private class DrawDevice : DrawDeviceBase
    {
      private Color _foreColor;
      private SmoothingMode _oldSmoothingMode;
      private IList<C1FragmentHighlight> _highlight;
      private List<Txt> _texts;

      public DrawDevice(BarcodeExRenderer owner, Point center, IList<C1FragmentHighlight> highlight) : base(owner, center)
      {
        var g = (C1Graphics) m_Owner._measurementContext;
        _foreColor = owner._format.ForeColor;
        _oldSmoothingMode = g.GetSmoothingMode();
        _highlight = highlight;
        g.SetSmoothingMode(SmoothingMode.None);
      }

      /// <summary>
      /// Strings queued by DrawString are drawn here, after all shapes, in the order they were
      /// added. Their list index doubles as the text-block index, matching the order in which
      /// EnumTextFragmentsDevice appends TextBlocks.
      /// </summary>
      public override void Dispose()
      {
        var g = (C1Graphics) m_Owner._measurementContext;
        if (_texts != null)
        {
          var tl = g.TextLayout;
          for (int i = 0; i < _texts.Count; i++)
          {
            var txt = _texts[i];
            InitTextLayout(tl, txt.Text, ref txt.Pos, i, _highlight);
            tl.MeasureLayout();
            tl.Draw(g, txt.Pos.X, txt.Pos.Y);
          }
        }
        g.SetSmoothingMode(_oldSmoothingMode);
      }
      /// <summary>
      /// Only records the string; drawing is deferred to Dispose.
      /// </summary>
      public override void DrawString(string text, Point point)
      {
        if (_texts == null)
          _texts = new List<Txt>();
        _texts.Add(new Txt
        {
          Pos = point,
          Text = text
        });
      }
      /// <summary>
      /// bounds must hold at least one point; the figure starts at the first and is closed back to
      /// it.
      /// </summary>
      public override void FillPolygon(Point[] bounds)
      {
        var g = (C1Graphics)m_Owner._measurementContext;
        using (var path = g.CreatePath())
        {
          using (var sink = path.Open())
          {
            // Polygon points are passed through the device matrix, like rectangles and ellipses.
            sink.BeginFigure(m_Matrix.Transform(bounds[0].X, bounds[0].Y), FigureBegin.Filled);
            foreach (var point in bounds.Skip(1).ToArray())
              sink.AddLine(m_Matrix.Transform(point.X, point.Y));
            sink.EndFigure(FigureEnd.Closed);
            sink.Close();
            var brush = new C1SolidBrush(_foreColor);
            g.FillPath(brush, path);
          }
        }
      }
      public override void DrawEllipse(Point center, double rx, double ry, double width)
      {
        var g = (C1Graphics)m_Owner._measurementContext;
        // Builds the ellipse's bounding box from center and radii in unrotated space, then rotates
        // it.
        var rect = new Rect(center.X - rx, center.Y - ry, 2 * rx, 2 * ry);
        g.DrawEllipse(Rotate(rect), _foreColor, width, DashStyle.Solid);
      }
      public override void FillRectangle(Rect bounds)
      {
        var g = (C1Graphics)m_Owner._measurementContext;
        g.FillRectangle(_foreColor, Rotate(bounds));
      }
      public override void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
      {
        var g = (C1Graphics)m_Owner._measurementContext;
        g.DrawRectangle(Rotate(bounds), stroke, strokeThickness, DashStyle.Solid);
      }

      /// <summary>
      /// A class rather than a struct, so Dispose can pass Pos by ref and update it in place.
      /// </summary>
      private class Txt
      {
        public Point Pos;
        public string Text;
      }
    }
    /// <summary>
    /// Draws nothing; each caption string becomes a new TextBlock whose layout is owned by the
    /// TextBlocks list passed as callbackData.
    /// </summary>
    private class EnumTextFragmentsDevice : DrawDeviceBase
    {
      private TextBlocks _textBlocks;

      public EnumTextFragmentsDevice(BarcodeExRenderer owner, Point center, object callbackData) : base(owner, center)
      {
        _textBlocks = (TextBlocks) callbackData;
      }
      /// <summary>
      /// Empty on purpose: the created layouts belong to the TextBlocks list and are disposed with
      /// it.
      /// </summary>
      public override void Dispose()
      {
      }
      public override void DrawString(string text, Point point)
      {
        var tl = m_Owner._measurementContext.CreateTextLayout();
        // Index -1 and a null highlight leave the collected layouts without highlighting.
        InitTextLayout(tl, text, ref point, -1, null);
        _textBlocks.Add(point.X, point.Y, tl);
      }
      public override void FillPolygon(Point[] bounds)
      {
      }
      public override void DrawEllipse(Point center, double rx, double ry, double width)
      {
      }
      public override void FillRectangle(Rect bounds)
      {
      }
      public override void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
      {
      }
    }
    #endregion Nested types

    /// <summary>
    /// Fixed appearance of error messages: red 12-point Arial, centered both ways, independent of
    /// the barcode's own text format.
    /// </summary>
    private static readonly Color c_ErrorMessageForeColor = C1Colors.Red;
    private const string c_ErrorMessageFontName = "Arial";
    private const float c_ErrorMessageFontSize = 12f;
    private const AlignHorzEnum c_ErrorMessageHorzAlign = AlignHorzEnum.Center;
    private const AlignVertEnum c_ErrorMessageVertAlign = AlignVertEnum.Center;
    private static readonly C1TextFormat s_ErrorMessageFormat = new C1TextFormat
    {
      BackColor = C1Colors.Transparent,
      Brush = null,
      Culture = null,
      FontName = c_ErrorMessageFontName,
      FontSize = c_ErrorMessageFontSize,
      FontStretch = C1FontStretch.Normal,
      FontStyle = C1FontStyle.Normal,
      FontWeight = C1FontWeight.Normal,
      ForeColor = c_ErrorMessageForeColor,
      RightToLeft = null,
      TextDecoration = C1TextDecoration.None
    };

    /// <summary>
    /// Options, format, units and context are fixed at construction; units are those of the
    /// rectangles and sizes passed in, converted to pixels through the context.
    /// </summary>
    private BarcodeOptions _options;
    private IC1TextFormat _format;
    private IC1TextMeasurementContext _measurementContext;
    private UnitTypeEnum _units;
    /// <summary>
    /// Cached engines, fully reconfigured by GetBarEngine and GetBarEngineDependent on every call,
    /// so settings from one draw do not leak into the next.
    /// </summary>
    private BarEngine _barEngine;
    private BarEngine _barEngineDependent;
    private bool _useGdiCompatibleTextLayout;
    private bool _rightToLeft;

    public BarcodeExRenderer(IC1TextMeasurementContext measurementContext, BarcodeOptions options, IC1TextFormat format, UnitTypeEnum units, bool useGdiCompatibleTextLayout, bool rightToLeft)
    {
      _options = options;
      _format = format;
      _measurementContext = measurementContext;
      _units = units;
      _useGdiCompatibleTextLayout = useGdiCompatibleTextLayout;
      _rightToLeft = rightToLeft;
    }
    /// <summary>
    /// Shared layout path for Draw and GetTextBlocks. Any exception becomes an error message via
    /// drawErrorMessage: a BarCodeException shows its own message, anything else a generic
    /// invalid-data text.
    /// </summary>
    private void DrawInt(Rect rect, string text, CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign, GetDeviceDelegate getDevice, DrawErrorMessageDelegate drawErrorMessage, object callbackData, IList<C1FragmentHighlight> highlight)
    {
      try
      {
        Size dstSize;

        // Metrics are unrotated, so the target size is swapped for vertical barcodes and both are
        // compared in the bar direction.
        if (_options.IsVertical)
          dstSize = new Size(rect.Height, rect.Width);
        else
          dstSize = new Size(rect.Width, rect.Height);
        var metrics = GetMetrics(text, codeType);
        if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
        {
          // k stays 1 unless Scale mode computes it; any other size mode skips the checks and
          // draws at natural size.
          var k = 1.0;
          switch (_options.SizeOptions.SizeMode)
          {
            case BarcodeSizeMode.Normal:
              if (metrics.Width > dstSize.Width || metrics.Height > dstSize.Height)
              {
                drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                return;
              }
              break;
            case BarcodeSizeMode.Scale:
              // The caption height is left out of the height ratio because Scale keeps it fixed.
              // Example: target 200x150, metrics 100x80 with caption 20 gives k = min(2, 130/60) =
              // 2 and a scaled height of 60 * 2 + 20 = 140.
              k = Math.Min(dstSize.Width / metrics.Width, (dstSize.Height - metrics.CompositeCaptionHeight) / (metrics.Height - metrics.CompositeCaptionHeight));
              metrics.Scale(k);
              if (metrics.Width > dstSize.Width)
              {
                drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                return;
              }
              break;
          }
          Point offs;
          Point center;
          AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);
          var barEngine = GetBarEngine(codeType);
          // The composite caption is drawn separately below, so the main engine draws none.
          barEngine.CaptionPos = BarCodeCaptionPosition.None;
          var dependentBarEngine = GetBarEngineDependent(codeType);
          using (var device = getDevice(center, highlight, callbackData))
          {
            barEngine.DrawEx(device, new Rect(offs.X, offs.Y + metrics.MainBarcodeY, metrics.MainBarcodeWidth, metrics.MainBarcodeHeight), text);
            // GetBarEngineDependent has just reset FixedModuleSize, so the scale factor is applied
            // exactly once per draw.
            dependentBarEngine.FixedModuleSize *= k;
            dependentBarEngine.DrawEx(device, new Rect(offs.X, offs.Y + metrics.DependentBarcodeY, metrics.MainBarcodeWidth, metrics.DependentBarcodeHeight), _options.GS1Composite.Value);
            if (metrics.CompositeCaptionHeight > 0)
            {
              text = barEngine.GetCaption(text);
              var size = device.MeasureString(text);
              // Max(0, ...) keeps a caption wider than the symbol starting at the left edge
              // instead of shifting left of it.
              switch (_options.TextAlign)
              {
                case TextAlignment.Center:
                  device.DrawString(text, new Point(offs.X + Math.Max(0, metrics.Width - size.Width) / 2, offs.Y + metrics.CompositeCaptionY));
                  break;
                case TextAlignment.Right:
                  device.DrawString(text, new Point(offs.X + Math.Max(0, metrics.Width - size.Width), offs.Y + metrics.CompositeCaptionY));
                  break;
                default:
                  device.DrawString(text, new Point(offs.X, offs.Y + metrics.CompositeCaptionY));
                  break;
              }
            }
          }
        }
        else
        {
          switch (_options.SizeOptions.SizeMode)
          {
            case BarcodeSizeMode.Normal:
              if (metrics.Width > dstSize.Width || metrics.Height > dstSize.Height)
              {
                drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                return;
              }
              break;
            case BarcodeSizeMode.Scale:
              if (BarEngine.IsBarBarcode(codeType))
              {
                  if (metrics.Width > dstSize.Width)
                  {
                    drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                    return;
                  }
                  // Bar barcodes are not scaled in Scale mode. Only their height is stretched to
                  // fill the area, and a width that is too large is reported as an error.
                  // dstSize is swapped for vertical barcodes, so its height is the bar direction.
                  metrics.Height = dstSize.Height;
              }
              else
              {
                // Both dimensions scale by the smaller ratio, which keeps the aspect ratio; matrix
                // barcodes skip the width check that follows.
                var k = Math.Min(dstSize.Width / metrics.Width, dstSize.Height / metrics.Height);
                metrics.Scale(k);
                if (!BarEngine.IsMatrixBarcode(codeType))
                  if (metrics.Width > dstSize.Width)
                  {
                    drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                    return;
                  }
              }
              break;
          }
          Point offs;
          Point center;
          AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);
          var barEngine = GetBarEngine(codeType);
          using (var device = getDevice(center, highlight, callbackData))
          {
            barEngine.DrawEx(device, new Rect(offs.X, offs.Y, metrics.MainBarcodeWidth, metrics.Height), text);
            if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
            {
              // The shared engine is switched to the supplement style after the main symbol is
              // drawn; the next GetBarEngine call sets CodeType back. A two-character supplement
              // uses the 2-digit style, any other length the 5-digit one.
              barEngine.CodeType = _options.SupplementNumber.Length == 2 ? BarStyle.SupplementBarCode2 : BarStyle.SupplementBarCode5;
              barEngine.DrawEx(device, new Rect(offs.X + metrics.SupplementBarcodeX, offs.Y, metrics.SupplementBarcodeWidth, metrics.Height), _options.SupplementNumber);
            }
          }
        }
      }
      catch (Exception ex)
      {
        var str = ex is BarCodeException ? ex.Message : Strings.BarCodeErrorInvalidData;
        drawErrorMessage(rect, str, highlight, callbackData);
      }
    }
    /// <summary>
    /// Error callback for text collection: replaces any blocks already collected with one wrapped,
    /// centered message block at index 0, the same index DrawErrorMessage uses for highlighting.
    /// </summary>
    private void GetTextFragmentsDrawErrorMessage(Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData)
    {
      var textBlocks = (TextBlocks) callbackData;
      textBlocks.Clear();
      var tl = _measurementContext.CreateTextLayout();
      tl.MaxWidth = rect.Width;
      tl.MaxHeight = rect.Height;
      tl.GdiCompatible = _useGdiCompatibleTextLayout;
      tl.Highlight = null;
      tl.WordWrap = true;
      tl.RightToLeft = false;
      tl.NewParagraph = true;
      tl.JustifyLastLine = false;
      tl.LinesAlign = AlignVertEnum.Center;
      tl.LineSpacing = 1.0;
      tl.TextAlign = AlignHorzEnum.Center;
      tl.TextAngle = 0;
      tl.TextIndent = 0;
      tl.WritingMode = WritingMode.Horizontal;
      tl.AddText(errorMessage, s_ErrorMessageFormat);
      tl.MeasureAutoSize();
      textBlocks.Add(rect.X, rect.Y, tl);
    }
    /// <summary>
    /// Returns null when there is nothing to highlight; otherwise a list, possibly empty, of the
    /// ranges each highlight holds for this block. Every highlight's Range must be a TextRanges.
    /// </summary>
    private static List<C1FragmentHighlight> GetTextBlockHighlight(IList<C1FragmentHighlight> highlight, int textBlockIndex)
    {
      if (highlight == null || highlight.Count <= 0)
        return null;
      var res = new List<C1FragmentHighlight>();
      foreach (var frag in highlight)
      {
        C1TextBlockRange range;
        if (((TextRanges)frag.Range).TryGetValue(textBlockIndex, out range))
          res.Add(new C1FragmentHighlight(range, frag.Attrs));
      }
      return res;
    }
    /// <summary>
    /// Clears the rectangle to white, then draws the message wrapped and centered inside it; the
    /// context must be a C1Graphics.
    /// </summary>
    private void DrawErrorMessage(Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData)
    {  
      var g = (C1Graphics) _measurementContext;
      g.FillRectangle(C1Colors.White, rect);
      var tl = g.TextLayout;
      tl.Clear();
      tl.Highlight = GetTextBlockHighlight(highlight, 0);
      tl.MaxWidth = rect.Width;
      tl.MaxHeight = rect.Height;
      tl.GdiCompatible = _useGdiCompatibleTextLayout;
      tl.WordWrap = true;
      tl.RightToLeft = false;
      tl.NewParagraph = true;
      tl.JustifyLastLine = false;
      tl.LinesAlign = AlignVertEnum.Center;
      tl.LineSpacing = 1.0;
      tl.TextAlign = AlignHorzEnum.Center;
      tl.TextAngle = 0;
      tl.TextIndent = 0;
      tl.WritingMode = WritingMode.Horizontal;
      tl.AddText(errorMessage, s_ErrorMessageFormat);
      tl.MeasureAndDraw(g, rect.X, rect.Y);
    }

    /// <summary>
    /// A positive ModuleSize option is taken in the renderer's units. Otherwise a per-type default
    /// in twips is converted to those units first, so both cases pass through ToPixels. At 96
    /// pixels per inch, 15 twips is 1 pixel and 75 twips is 5.
    /// </summary>
    private double GetModuleSize(CodeType codeType)
    {
      double result = 0;

      if (_options.SizeOptions.ModuleSize > 0)
        result = _options.SizeOptions.ModuleSize;
      else
      {
        if (BarEngine.IsMatrixBarcode(codeType))
          result = 75;
        else if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
          result = 45;
        else if (BarEngine.IsRssStackedBarcode(codeType))
          result = 60;
        else if (codeType == CodeType.RSSExpanded)
          result = 45;
        else if (codeType == CodeType.EAN128_B || codeType == CodeType.GS1_128)
          result = 30;
        else
          result = 15;
        result = Unit.Convert(result, UnitTypeEnum.Twip, _units);
      }
      return (float) ToPixels(result);
    }
    /// <summary>
    /// The column count comes from the main symbol's code type. CodeType is assigned only for Basic
    /// and Full; other composite types leave the engine's current style.
    /// </summary>
    private BarEngine GetBarEngineDependent(CodeType codeType)
    {
      var result = _barEngineDependent ?? (_barEngineDependent = new BarEngine());

      switch (_options.GS1Composite.Type)
      {
        case GS1CompositeType.Basic:
          result.CodeType = BarStyle.GS1CompositeCCA;
          break;
        case GS1CompositeType.Full:
          result.CodeType = BarStyle.GS1CompositeCCB;
          break;
      }
      result.GS1CompositeColumn = GS1CompositeOptions.GetCompositeColumn(codeType);
      result.IsAutoModuleSize = false;
      result.FixedModuleSize = GetModuleSize(codeType);
      return result;
    }
    /// <summary>
    /// Copies every option onto the cached engine on each call, which also undoes changes made
    /// during a previous draw such as a cleared caption or a supplement style.
    /// </summary>
    private BarEngine GetBarEngine(CodeType codeType)
    {
      var result = _barEngine ?? (_barEngine = new BarEngine());

      result.UsedFromReports = true;
      result.BarWidth = (float) GetModuleSize(codeType);
      result.NWRatio = (float) _options.SizeOptions.NarrowWideRatio;
      // Bar height is rounded to whole pixels.
      result.BarHeight = Math.Round(ToPixels(_options.SizeOptions.BarHeight));
      result.Code128Dpi = 96;
      result.IsAutoModuleSize = false;
      result.FixedModuleSize = GetModuleSize(codeType);
      result.Code128ModuleSize = (int) result.FixedModuleSize;
      result.GS1CompositeType = BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite) ? GS1CompositeType.Basic : GS1CompositeType.None;
      result.CodeType = codeType;
      result.TextAlign = _options.TextAlign;
      result.CaptionPos = _options.CaptionPosition;
      result.CaptionGrouping = _options.CaptionGrouping;
      result.CheckSumEnabled = _options.CheckSumEnabled;
      result.PDF417Col = _options.PDF417.Column;
      result.PDF417Row = _options.PDF417.Row;
      result.PDF417ErrorLevel = _options.PDF417.ErrorLevel;
      result.PDF417Type = (int) _options.PDF417.Type;
      result.MicroPDF417CompactionMode = _options.MicroPDF417.CompactionMode;
      result.MicroPDF417FileID = _options.MicroPDF417.FileID;
      result.MicroPDF417SegmentCount = _options.MicroPDF417.SegmentCount;
      result.MicroPDF417SegmentIndex = _options.MicroPDF417.SegmentIndex;
      result.MicroPDF417Version = _options.MicroPDF417.Version;
      result.QRCodeModel = (int) _options.QRCode.Model;
      result.QRCodeMask = (int) _options.QRCode.Mask;
      result.QRVersion = _options.QRCode.Version;
      result.QRConnection = _options.QRCode.Connection;
      result.QRConnectionNo = _options.QRCode.ConnectionNumber;
      result.QRErrorLevel = (int) _options.QRCode.ErrorLevel;
      result.QRCodeEncoding = _options.QRCode.Encoding;
      result.Code49Group = _options.Code49.Group;
      result.Code49Grouping = _options.Code49.Grouping;
      result.RSSRowCount = _options.RssExpandedStacked.RowCount;
      result.DataMatrixEcc000_140SymbolSize = _options.DataMatrix.Ecc000_140SymbolSize;
      result.DataMatrixEcc200EncodingMode = _options.DataMatrix.Ecc200EncodingMode;
      result.DataMatrixEcc200SymbolSize = _options.DataMatrix.Ecc200SymbolSize;
      result.DataMatrixEccMode = _options.DataMatrix.EccMode;
      result.DataMatrixFileIdentifier = _options.DataMatrix.FileIdentifier;
      result.DataMatrixStructureNumber = _options.DataMatrix.StructureNumber;
      result.DataMatrixStructuredAppend = _options.DataMatrix.StructuredAppend;
      return result;
    }  
    /// <summary>
    /// Positions a length sizeDir inside [coord, coord + size]; e.g. coord 10, size 100, sizeDir 40
    /// gives 40 for Center and 70 for Far. Any other value aligns to the near edge.
    /// </summary>
    private double AlignDir(double coord, double size, double sizeDir, BarcodeAlign align)
    {
      switch (align)
      {
        case BarcodeAlign.Center:
          return coord + (size - sizeDir) / 2;
        case BarcodeAlign.Far:
          return coord + (size - sizeDir);
        default:
          return coord;
      }
    }
    /// <summary>
    /// Aligns the rotated box inside rect, then places the unrotated box around the same center, so
    /// the device's rotation about center lands it in the aligned spot. Example: vertical, metrics
    /// 100x40, 200x200 rect at the origin, centered: the box is 40x100 at (80,50), center
    /// (100,100), offs (50,80).
    /// </summary>
    private void AlignBarcode(Rect rect, BarcodeMetrics metrics, BarcodeAlign horzAlign, BarcodeAlign vertAlign, bool isVertical, out Point offs, out Point center)
    {
      double szX, szY;
      if (isVertical)
      {
        szX = metrics.Height;
        szY = metrics.Width;
      }
      else
      {
        szX = metrics.Width;
        szY = metrics.Height;
      }
      offs = new Point(AlignDir(rect.X, rect.Width, szX, horzAlign), AlignDir(rect.Y, rect.Height, szY, vertAlign));
      center = new Point(offs.X + szX / 2, offs.Y + szY / 2);
      offs.X = center.X - metrics.Width / 2;
      offs.Y = center.Y - metrics.Height / 2;
    }
    /// <summary>
    /// Uses the horizontal conversion for both axes.
    /// </summary>
    private double ToPixels(double value)
    {
      return _measurementContext.ToPixelsX(value, _units);
    }

    /// <summary>
    /// Returns the size as laid out on the page, swapping the unrotated metrics for vertical
    /// directions.
    /// </summary>
    public void GetSize(string text, CodeType codeType, out double width, out double height)
    {
      var metrics = GetMetrics(text, codeType);
      if (_options.IsVertical)
      {
        width = metrics.Height;
        height = metrics.Width;
      }
      else
      {
        width = metrics.Width;
        height = metrics.Height;
      }
    }
    public Size GetSize(string text, CodeType codeType)
    {
      double width, height;
      GetSize(text, codeType, out width, out height);
      return new Size(width, height);
    }
    /// <summary>
    /// Measures with a MeasureDevice. For composites the dependent symbol sits on top at Y 0 with
    /// the main one below it; a top caption pushes both down, a bottom caption follows the main
    /// symbol. Example: main 100x50, dependent height 30, top caption 15 gives DependentBarcodeY
    /// 15, MainBarcodeY 45, Height 95.
    /// </summary>
    public BarcodeMetrics GetMetrics(string text, CodeType codeType)
    {
      BarcodeMetrics result;

      result = new BarcodeMetrics();
      if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
      {
        var barEngine = GetBarEngine(codeType);
        barEngine.CaptionPos = BarCodeCaptionPosition.None;
        using (var device = new MeasureDevice(this))
        {
          Size size = barEngine.CalculateSize2(device, text);
          result.Width = size.Width;
          result.Height = size.Height;
          result.MainBarcodeWidth = result.Width;
          result.MainBarcodeHeight = result.Height;
          var rss = GetBarEngineDependent(codeType).CalculateSize2(device, _options.GS1Composite.Value);
          result.DependentBarcodeY = 0;
          result.MainBarcodeY = rss.Height;
          result.DependentBarcodeHeight = rss.Height;
          result.Height += rss.Height;
          if (_options.CaptionPosition != BarCodeCaptionPosition.None)
          {
            result.CompositeCaptionHeight = device.MeasureString(text).Height;
            if (_options.CaptionPosition == BarCodeCaptionPosition.Top)
            {
              result.CompositeCaptionY = 0;
              result.DependentBarcodeY += result.CompositeCaptionHeight;
              result.MainBarcodeY += result.CompositeCaptionHeight;
            }
            else
              result.CompositeCaptionY = result.MainBarcodeY + result.MainBarcodeHeight;
            result.Height += result.CompositeCaptionHeight;
          }
        }
      }
      else
      {
        var barEngine = GetBarEngine(codeType);
        using (var device = new MeasureDevice(this))
        {
          Size size = barEngine.CalculateSize2(device, text);
          result.Width = size.Width;
          result.Height = size.Height;
          result.MainBarcodeWidth = result.Width;
          if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
          {
            barEngine.CodeType = _options.SupplementNumber.Length == 2 ? BarStyle.SupplementBarCode2 : BarStyle.SupplementBarCode5;
            size = barEngine.CalculateSize2(device, _options.SupplementNumber);
            // Spacing is rounded up to whole pixels. Example: main width 120, spacing 7.3 pixels
            // becomes 8, and a 30-wide supplement gives Width 158 and SupplementBarcodeX 128.
            var spacing = Math.Ceiling(ToPixels(_options.SizeOptions.SupplementSpacing));
            result.Width += size.Width + spacing;
            result.SupplementBarcodeX = result.MainBarcodeWidth + spacing;
            result.SupplementBarcodeWidth = size.Width;
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Paints the barcode into rect on the measurement context, which must be a C1Graphics; errors
    /// are painted as red text on white in place of the symbol.
    /// </summary>
    public void Draw(Rect rect, string text, CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign, IList<C1FragmentHighlight> highlight)
    {
      DrawInt(rect, text, codeType, horzAlign, vertAlign, 
        (center, highlight0, callbackData) => new DrawDevice(this, center, highlight0),
        DrawErrorMessage, null, highlight);
    }
    /// <summary>
    /// Runs the same layout at the origin and returns the caption texts as positioned layouts; the
    /// caller owns the result and disposes it to release the layouts.
    /// </summary>
    internal TextBlocks GetTextBlocks(double width, double height, string text, CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign)
    {
      var textBlocks = new TextBlocks();
      DrawInt(
        new Rect(0, 0, width, height), 
        text, codeType, horzAlign, vertAlign, 
        (center, highlight, callbackData) => new EnumTextFragmentsDevice(this, center, callbackData),
        GetTextFragmentsDrawErrorMessage,
        textBlocks, null);
      return textBlocks;
    }
  }
}
