/*
 * Measures barcodes, fits them into a box and draws them, and can also return their caption text
 * as positioned text blocks for hit testing. GetMetrics runs a configured BarEngine against a
 * device that draws nothing to get the natural layout. DrawInt then checks or scales that layout
 * for the box by size mode, aligns it, and runs the engine again on a device from a callback. Draw
 * passes a painting device and a painted error message; GetTextBlocks passes a device that records
 * captions, plus an error callback that replaces them. Both cached engines are reconfigured by
 * every measure and draw, so measuring and drawing share their state.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using System.Collections.Generic;
using C1.BarCode;
using BELVIVAN.Document.Util;
using BELVIVAN.Core;

namespace BELVIVAN.Document
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class BarcodeExRenderer
  {
    const string c_ErrorMessageFontName = "Arial";
    const float c_ErrorMessageFontSize = 12;
    const AlignHorzEnum c_ErrorMessageHorzAlign = AlignHorzEnum.Center;
    const AlignVertEnum c_ErrorMessageVertAlign = AlignVertEnum.Center;
    static readonly System.Windows.Media.Color c_ErrorMessageForeColor = BELVIVAN.Core.ColorEx.Red;
    /// <summary>
    /// Built once and shared by both error callbacks. The transparent background means only the
    /// glyphs are laid over whatever is already in the box.
    /// </summary>
    static readonly BELVIVAN.Document.Util.C1TextFormat s_ErrorMessageFormat = new BELVIVAN.Document.Util.C1TextFormat
    {
      FontName = c_ErrorMessageFontName,
      FontSize = c_ErrorMessageFontSize,
      ForeColor = c_ErrorMessageForeColor,
      BackColor = BELVIVAN.Core.ColorEx.Transparent
    };

    BarcodeOptions _options;
    IC1TextFormat _format;
    IC1TextMeasurementContext _measurementContext;
    UnitTypeEnum _units;
    /// <summary>
    /// Created lazily and reused. GetBarEngine and GetBarEngineDependent overwrite their settings
    /// on every call, and GetMetrics and DrawInt then change CaptionPos, CodeType and
    /// FixedModuleSize on them.
    /// </summary>
    BarEngine _barEngine, _barEngineDependent;
    /// <summary>
    /// Reports a failure in place of the barcode. Draw paints the message, and GetTextBlocks turns
    /// it into a single text block.
    /// </summary>
    private delegate void DrawErrorMessageDelegate(System.Windows.Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData);
    /// <summary>
    /// Called only once the barcode's center is known, so the device can rotate its output about
    /// that point.
    /// </summary>
    private delegate DeviceBase GetDeviceDelegate(Point center, IList<C1FragmentHighlight> highlight, object callbackData);
    /// <summary>
    /// Passed to every text layout built for captions and error messages. Right-to-left applies
    /// only to captions; error messages always lay out left to right.
    /// </summary>
    private bool _useGdiCompatibleTextLayout;
    private bool _rightToLeft;

    /// <summary>
    /// Only stores its arguments. Draw needs measurementContext to be a C1Graphics, because drawing
    /// and error painting cast it to one.
    /// </summary>
    public BarcodeExRenderer(IC1TextMeasurementContext measurementContext,
      BarcodeOptions options, IC1TextFormat format, UnitTypeEnum units, bool useGdiCompatibleTextLayout,
      bool rightToLeft)
    {
      _options = options;
      _format = format;
      _measurementContext = measurementContext;
      _units = units;
      _useGdiCompatibleTextLayout = useGdiCompatibleTextLayout;
      _rightToLeft = rightToLeft;
    }

    /// <summary>
    /// Shared core of Draw and GetTextBlocks: it measures, fits the barcode to the box by size
    /// mode, aligns it, then draws through the supplied device. Any exception ends the pass and is
    /// reported through drawErrorMessage. The engine's own text is shown only for a
    /// BarCodeException.
    /// </summary>
    private void DrawInt(System.Windows.Rect rect, string text, CodeType codeType,
      BarcodeAlign horzAlign, BarcodeAlign vertAlign, GetDeviceDelegate getDevice,
      DrawErrorMessageDelegate drawErrorMessage, object callbackData, IList<C1FragmentHighlight> highlight)
    {
      try
      {
        Size boundSize;
        // Metrics are in the barcode's own frame, so a vertical code is compared with the box's
        // sides swapped. For example, a 50×200 box holds a code 180 wide and 40 high when it is
        // laid vertically.
        if (_options.IsVertical)
          boundSize = new Size(rect.Height, rect.Width);
        else
          boundSize = new Size(rect.Width, rect.Height);

        var metrics = GetMetrics(text, codeType);

        if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
        {
          var k = 1d; // additional scale factor for dependent component

          // In any size mode other than Normal and Scale, the natural metrics are drawn without a
          // fit check.
          switch (_options.SizeOptions.SizeMode)
          {
            case BarcodeSizeMode.Normal:
              // Normal mode never resizes. Overflow in either direction shows the too-small
              // message instead of a clipped barcode.
              if (metrics.Width > boundSize.Width ||
                  metrics.Height > boundSize.Height)
              {
                drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                return; // do not draw
              }
              break;

            case BarcodeSizeMode.Scale:
              // The caption keeps its text height, so only the barcode part is fitted vertically.
              // Example: box 200×100, metrics 100×60 with a 10-high caption gives k = min(2,
              // 90/50) = 1.8. The width becomes 180 and the height 50×1.8+10 = 100.
              k = Math.Min(
                boundSize.Width / metrics.Width,
                (boundSize.Height - metrics.CompositeCaptionHeight) / (metrics.Height - metrics.CompositeCaptionHeight));

              metrics.Scale(k);

              if (metrics.Width > boundSize.Width)
              {
                drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                return; // do not draw
              }
              break;
          }

          Point offs, center;
          // offs is the barcode's top-left in its unrotated frame. center is the middle of its
          // footprint in the box, and the device rotates about it.
          AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);

          var barEngineMain = GetBarEngine(codeType);
          // GetBarEngine has just restored the caption position from the options. It is turned off
          // again to match GetMetrics, because the composite caption is drawn separately across
          // both components.
          barEngineMain.CaptionPos = BarCodeCaptionPosition.None;
          var barEngineDependent = GetBarEngineDependent(codeType);
          using (var dc = getDevice(center, highlight, callbackData))
          {
            // MainBarcodeY already includes the height of the dependent component and of any
            // caption placed above.
            barEngineMain.DrawEx(dc, new System.Windows.Rect(
              offs.X, offs.Y + metrics.MainBarcodeY,
              metrics.MainBarcodeWidth, metrics.MainBarcodeHeight), text);

            // The dependent engine sizes itself from its module size, so it gets the same factor;
            // in Normal mode k stays 1. GetBarEngineDependent resets the module size on each call,
            // so repeated draws do not compound the factor.
            barEngineDependent.FixedModuleSize *= k;
            // The dependent component uses the main code's width and encodes the GS1 composite
            // value rather than the text.
            barEngineDependent.DrawEx(dc, new System.Windows.Rect(
              offs.X, offs.Y + metrics.DependentBarcodeY,
              metrics.MainBarcodeWidth, metrics.DependentBarcodeHeight), _options.GS1Composite.Value);

            if (metrics.CompositeCaptionHeight > 0)
            {
              // The caption shown is the main engine's GetCaption result for the text, not the raw
              // input.
              text = barEngineMain.GetCaption(text);

              var sz = dc.MeasureString(text);
              // Alignment is against the full composite width. Math.Max keeps a caption wider than
              // the barcode at the left edge. For example, width 180 and caption 60 centered draws
              // at offs.X + 60.
              switch (_options.TextAlign)
              {
                case TextAlignment.Right:
                  dc.DrawString(text,
                    new Point(offs.X + Math.Max(0, metrics.Width - sz.Width),
                      offs.Y + metrics.CompositeCaptionY));
                  break;

                case TextAlignment.Center:
                  dc.DrawString(text,
                    new Point(offs.X + Math.Max(0, metrics.Width - sz.Width) / 2,
                      offs.Y + metrics.CompositeCaptionY));
                  break;

                default:
                  dc.DrawString(text,
                    new Point(offs.X, offs.Y + metrics.CompositeCaptionY));
                  break;
              }
            }
          }
        }
        else
        {
          switch (_options.SizeOptions.SizeMode)
          {
            // Same rule as for composites: no resizing, and an error message on overflow in either
            // direction.
            case BarcodeSizeMode.Normal:
              if (metrics.Width > boundSize.Width ||
                  metrics.Height > boundSize.Height)
              {
                drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                return; // do not draw
              }
              break;

            case BarcodeSizeMode.Scale:
              if (BarEngine.IsBarBarcode(codeType))
              {
                if (metrics.Width > boundSize.Width)
                {
                  drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                  return; // do not draw
                }
                else
                {
                  // Linear codes in Scale mode keep their module width and only stretch their bars
                  // to the box height. For a vertical code the swapped bound size is used, so the
                  // box's width is the bar direction.
                  metrics.Height = boundSize.Height;
                }
              }
              else
              {
                // Other codes scale uniformly by the tighter ratio. For example, 80×40 in a 200×60
                // box gives k = min(2.5, 1.5) = 1.5, giving 120×60.
                double k = Math.Min(boundSize.Width / metrics.Width, boundSize.Height / metrics.Height);
                metrics.Scale(k);

                if (!BarEngine.IsMatrixBarcode(codeType) && metrics.Width > boundSize.Width)
                {
                  drawErrorMessage(rect, string.Format(Strings.BarCodeAreaTooSmall, text), highlight, callbackData);
                  return; // do not draw
                }
              }
              break;
          }

          Point offs, center;
          AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);

          // Reconfiguring the engine here also replaces the supplement CodeType that GetMetrics
          // may have left on it.
          var barEngine = GetBarEngine(codeType);
          using (var dc = getDevice(center, highlight, callbackData))
          {
            // The main code gets MainBarcodeWidth but the full height, so in Scale mode linear
            // bars stretch to the box.
            barEngine.DrawEx(dc, new System.Windows.Rect(
              offs.X, offs.Y, metrics.MainBarcodeWidth, metrics.Height), text);

            if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
            {
              // A 2-character supplement selects the 2-digit add-on and any other length the
              // 5-digit one. The engine keeps this style until the next GetBarEngine call.
              barEngine.CodeType = _options.SupplementNumber.Length == 2 ? BarStyle.UPCSupp2 : BarStyle.UPCSupp5;

              // GetMetrics set SupplementBarcodeX to the main width plus the spacing. The
              // supplement shares the main code's height.
              barEngine.DrawEx(dc, new System.Windows.Rect(
                offs.X + metrics.SupplementBarcodeX, offs.Y,
                metrics.SupplementBarcodeWidth, metrics.Height), _options.SupplementNumber);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any other exception is shown as the generic invalid-data message instead of its own
        // text.
        string msg = ex is BarCodeException ? ex.Message : Strings.BarCodeErrorInvalidData;
        drawErrorMessage(rect, msg, highlight, callbackData);
      }
    }

    /// <summary>
    /// Error callback for GetTextBlocks. It discards caption blocks recorded before the failure and
    /// leaves a single block holding the wrapped, centered message at the box's top-left. A new
    /// layout is created because the TextBlocks list keeps it and disposes it later.
    /// </summary>
    private void GetTextFragmentsDrawErrorMessage(System.Windows.Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData)
    {
      var textBlocks = (TextBlocks)callbackData;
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
      tl.LineSpacing = 1;
      tl.TextAlign = AlignHorzEnum.Center;
      tl.TextAngle = 0;
      tl.TextIndent = 0;
      tl.WritingMode = WritingMode.Horizontal;
      tl.AddText(errorMessage, s_ErrorMessageFormat);
      // Measured now so the block's width and height are ready for Contains and GetDistance.
      tl.MeasureAutoSize();

      textBlocks.Add(rect.X, rect.Y, tl);
    }

    /// <summary>
    /// Picks out the highlight ranges that fall in one text block. Each fragment's Range is cast to
    /// TextRanges keyed by block index, and fragments without an entry for the index are dropped. A
    /// null or empty input gives null; if no fragment touches the block, the result is an empty
    /// list.
    /// </summary>
    private static List<C1FragmentHighlight> GetTextBlockHighlight(IList<C1FragmentHighlight> highlight, int textBlockIndex)
    {
      if (highlight == null || highlight.Count <= 0)
        return null;

      var list = new List<C1FragmentHighlight>();
      foreach (var fragment in highlight)
      {
        C1TextBlockRange range;
        if (((TextRanges)fragment.Range).TryGetValue(textBlockIndex, out range))
          list.Add(new C1FragmentHighlight(range, fragment.Attrs));
      }

      return list;
    }

    /// <summary>
    /// Error callback for Draw. It blanks the whole box white and draws the message wrapped and
    /// centered on the graphics' shared layout. The ranges for block 0 are applied, matching the
    /// single block that GetTextFragmentsDrawErrorMessage produces.
    /// </summary>
    private void DrawErrorMessage(System.Windows.Rect rect, string errorMessage, IList<C1FragmentHighlight> highlight, object callbackData)
    {
      var c1g = (C1Graphics)_measurementContext;
      c1g.FillRectangle(BELVIVAN.Core.ColorEx.White, rect);

      var tl = c1g.TextLayout;
      // The shared layout still holds earlier text and settings, so it is cleared and every
      // property is set before use.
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
      tl.LineSpacing = 1;
      tl.TextAlign = AlignHorzEnum.Center;
      tl.TextAngle = 0;
      tl.TextIndent = 0;
      tl.WritingMode = WritingMode.Horizontal;
      tl.AddText(errorMessage, s_ErrorMessageFormat);
      tl.MeasureAndDraw(c1g, rect.X, rect.Y);
    }

    /// <summary>
    /// A positive ModuleSize option is taken as already being in the renderer's units. Otherwise a
    /// per-family default in twips is converted to those units. Either way, the result is then
    /// converted to pixels. The families are tested in order, so a matrix code gets 75 even if it
    /// also counts as composite. For example, the default 15 twips is 15/1440 inch before the pixel
    /// conversion.
    /// </summary>
    private double GetModuleSize(CodeType codeType)
    {
      double size;
      if (_options.SizeOptions.ModuleSize > 0)
        size = _options.SizeOptions.ModuleSize;
      else
      {
        if (BarEngine.IsMatrixBarcode(codeType))
          size = 75;
        else if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
          size = 45;
        else if (BarEngine.IsRssStackedBarcode(codeType))
          size = 60;
        else
        {
          switch (codeType)
          {
            case CodeType.MaxiCode:
              size = 45;
              break;

            case CodeType.PLANET:
            case CodeType.POSTNET:
              size = 30;
              break;

            default:
              size = 15;
              break;
          }
        }
        size = Unit.Convert(size, UnitTypeEnum.Twip, _units);
      }
      // Rounded through float because the engine's size properties are float.
      return (float)ToPixels(size);
    }

    /// <summary>
    /// Configures the cached engine for the composite component. Composite types other than Ean128
    /// and Databar keep whatever CodeType the engine already had. The module size is reset on every
    /// call, which DrawInt relies on when it multiplies it by k.
    /// </summary>
    private BarEngine GetBarEngineDependent(CodeType codeType)
    {
      BarEngine barEngine = _barEngineDependent ?? (_barEngineDependent = new BarEngine());

      switch (_options.GS1Composite.Type)
      {
        case GS1CompositeType.Ean128:
          barEngine.CodeType = BarStyle.UCCEAN128;
          break;

        case GS1CompositeType.Databar:
          barEngine.CodeType = BarStyle.DataBarOmni;
          break;
      }

      barEngine.GS1CompositeColumn = GS1CompositeOptions.GetCompositeColumn(codeType);
      barEngine.IsAutoModuleSize = false;
      barEngine.FixedModuleSize = (float)GetModuleSize(codeType);

      return barEngine;
    }

    /// <summary>
    /// Copies every relevant option onto the cached main engine on each call, so settings left by
    /// an earlier measure or draw are overwritten. BarHeight is rounded to whole pixels.
    /// Code128ModuleSize truncates the pixel module size, so 2.7 becomes 2.
    /// </summary>
    private BarEngine GetBarEngine(CodeType codeType)
    {
      BarEngine barEngine = _barEngine ?? (_barEngine = new BarEngine());

      barEngine.UsedFromReports = true;

      barEngine.BarWidth = (float)GetModuleSize(codeType);
      barEngine.NWRatio = (float)_options.SizeOptions.NarrowWideRatio;
      barEngine.BarHeight = Math.Round(ToPixels(_options.SizeOptions.BarHeight));
      barEngine.Code128Dpi = 96;
      barEngine.IsAutoModuleSize = false;
      barEngine.FixedModuleSize = (float)GetModuleSize(codeType);
      barEngine.Code128ModuleSize = (short)barEngine.FixedModuleSize;

      // A composite main code is flagged as an EAN-128 composite whatever the dependent type is.
      barEngine.GS1CompositeType = BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite) ? GS1CompositeType.Ean128 : GS1CompositeType.None;

      barEngine.CodeType = codeType;
      barEngine.TextAlign = _options.TextAlign;
      barEngine.CaptionPos = _options.CaptionPosition;
      barEngine.CaptionGrouping = _options.CaptionGrouping;
      barEngine.CheckSumEnabled = _options.CheckSumEnabled;

      barEngine.PDF417Col = _options.PDF417.Column;
      barEngine.PDF417Row = _options.PDF417.Row;
      barEngine.PDF417ErrorLevel = _options.PDF417.ErrorLevel;
      barEngine.PDF417Type = (int)_options.PDF417.Type;

      barEngine.MicroPDF417CompactionMode = _options.MicroPDF417.CompactionMode;
      barEngine.MicroPDF417FileID = _options.MicroPDF417.FileID;
      barEngine.MicroPDF417SegmentCount = _options.MicroPDF417.SegmentCount;
      barEngine.MicroPDF417SegmentIndex = _options.MicroPDF417.SegmentIndex;
      barEngine.MicroPDF417Version = _options.MicroPDF417.Version;

      barEngine.QRCodeModel = (int)_options.QRCode.Model;
      barEngine.QRCodeMask = (int)_options.QRCode.Mask;
      barEngine.QRVersion = _options.QRCode.Version;
      barEngine.QRConnection = _options.QRCode.Connection;
      barEngine.QRConnectionNo = _options.QRCode.ConnectionNumber;
      barEngine.QRErrorLevel = (int)_options.QRCode.ErrorLevel;
      barEngine.QRCodeEncoding = _options.QRCode.Encoding;

      barEngine.Code49Group = _options.Code49.Group;
      barEngine.Code49Grouping = _options.Code49.Grouping;

      barEngine.RSSRowCount = _options.RssExpandedStacked.RowCount;

      barEngine.DataMatrixEcc000_140SymbolSize = _options.DataMatrix.Ecc000_140SymbolSize;
      barEngine.DataMatrixEcc200EncodingMode = _options.DataMatrix.Ecc200EncodingMode;
      barEngine.DataMatrixEcc200SymbolSize = _options.DataMatrix.Ecc200SymbolSize;
      barEngine.DataMatrixEccMode = _options.DataMatrix.EccMode;
      barEngine.DataMatrixFileIdentifier = _options.DataMatrix.FileIdentifier;
      barEngine.DataMatrixStructureNumber = _options.DataMatrix.StructureNumber;
      barEngine.DataMatrixStructuredAppend = _options.DataMatrix.StructuredAppend;

      return barEngine;
    }

    /// <summary>
    /// Places a span of length sizeDir inside a range of length size starting at coord; Near and
    /// any other value keep it at coord. For example, coord 10, size 100 and span 40 give 40 for
    /// Center and 70 for Far. A span larger than size starts before coord.
    /// </summary>
    private double AlignDir(double coord, double size, double sizeDir, BarcodeAlign align)
    {
      switch (align) // Align (0 - left, 1 - center, 2 - right) 
      {
        case BarcodeAlign.Center: return coord + (size - sizeDir) / 2;
        case BarcodeAlign.Far: return coord + (size - sizeDir);
      }
      return coord;
    }

    /// <summary>
    /// Aligns the footprint in the box (sides swapped for vertical codes). It then derives the
    /// unrotated top-left whose rotation about center lands on that footprint. Example: vertical
    /// metrics 120×40 centered in (0,0,100,200) give a 40×120 footprint at (30,40), center (50,100)
    /// and offs (-10,80).
    /// </summary>
    private void AlignBarcode(System.Windows.Rect rect, BarcodeMetrics metrics, BarcodeAlign horzAlign, BarcodeAlign vertAlign, bool isVertical, out Point offs, out Point center)
    {
      double sizeRectX, sizeRectY;
      if (isVertical)
      {
        sizeRectX = metrics.Height;
        sizeRectY = metrics.Width;
      }
      else
      {
        sizeRectX = metrics.Width;
        sizeRectY = metrics.Height;
      }

      offs = new Point(
        AlignDir(rect.X, rect.Width, sizeRectX, horzAlign),
        AlignDir(rect.Y, rect.Height, sizeRectY, vertAlign));

      center = new Point(offs.X + sizeRectX / 2, offs.Y + sizeRectY / 2);

      offs.X = center.X - metrics.Width / 2;
      offs.Y = center.Y - metrics.Height / 2;
    }

    private double ToPixels(double value)
    {
      // The horizontal conversion is used for every length, heights included.
      return _measurementContext.ToPixelsX(value, _units);
    }
    /// <summary>
    /// Gives the natural, unscaled size as it appears on the page, with width and height swapped
    /// for vertical codes.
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

    public System.Windows.Size GetSize(string text, CodeType codeType)
    {
      GetSize(text, codeType, out var width, out var height);
      return new System.Windows.Size(width, height);
    }

    /// <summary>
    /// Runs the configured engine against a MeasureDevice, which draws nothing but still measures
    /// caption text. This reconfigures the cached engines. A composite is laid out from the top:
    /// optional caption above, dependent component, main code, then optional caption below.
    /// Example: main 100×50, dependent 30 high and a 12-high caption below give MainBarcodeY 30,
    /// CompositeCaptionY 80 and Height 92.
    /// </summary>
    public BarcodeMetrics GetMetrics(string text, CodeType codeType)
    {
      BarcodeMetrics metrics = new BarcodeMetrics();

      if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
      {
        var barEngine = GetBarEngine(codeType);
        // Measures the bars alone; the composite caption is measured separately below and added to
        // the height.
        barEngine.CaptionPos = BarCodeCaptionPosition.None;

        using (var dc = new MeasureDevice(this))
        {
          var szMain = barEngine.CalculateSize2(dc, text);

          metrics.Width = szMain.Width;
          metrics.Height = szMain.Height;
          metrics.MainBarcodeWidth = metrics.Width;
          metrics.MainBarcodeHeight = metrics.Height;

          var szDep = GetBarEngineDependent(codeType).CalculateSize2(dc, _options.GS1Composite.Value);

          metrics.DependentBarcodeY = 0;
          metrics.MainBarcodeY = szDep.Height;
          metrics.DependentBarcodeHeight = szDep.Height;
          metrics.Height += szDep.Height;

          if (_options.CaptionPosition != BarCodeCaptionPosition.None)
          {
            metrics.CompositeCaptionHeight = dc.MeasureString(text).Height;
            // With the caption above, both components move down by its height.
            if (_options.CaptionPosition == BarCodeCaptionPosition.Above)
            {
              metrics.CompositeCaptionY = 0;
              metrics.DependentBarcodeY += metrics.CompositeCaptionHeight;
              metrics.MainBarcodeY += metrics.CompositeCaptionHeight;
            }
            else
            {
              metrics.CompositeCaptionY = metrics.MainBarcodeY + metrics.MainBarcodeHeight;
            }

            metrics.Height += metrics.CompositeCaptionHeight;
          }
        }
      }
      else
      {
        var barEngine = GetBarEngine(codeType);

        using (var dc = new MeasureDevice(this))
        {
          var sz = barEngine.CalculateSize2(dc, text);

          metrics.Width = sz.Width;
          metrics.Height = sz.Height;
          metrics.MainBarcodeWidth = metrics.Width;

          // The engine is left in the supplement style here; GetBarEngine restores the main
          // CodeType on its next use.
          if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
          {
            barEngine.CodeType = _options.SupplementNumber.Length == 2 ? BarStyle.UPCSupp2 : BarStyle.UPCSupp5;

            var szSupplement = barEngine.CalculateSize2(dc, _options.SupplementNumber);
            // Spacing is rounded up to whole pixels. Example: main 95, supplement 20 and spacing
            // 9.3 (rounded to 10) give Width 125 and SupplementBarcodeX 105.
            double supplementSpacing = Math.Ceiling(ToPixels(_options.SizeOptions.SupplementSpacing));

            metrics.Width += szSupplement.Width + supplementSpacing;
            metrics.SupplementBarcodeX = metrics.MainBarcodeWidth + supplementSpacing;
            metrics.SupplementBarcodeWidth = szSupplement.Width;
          }
        }
      }

      return metrics;
    }

    /// <summary>
    /// Layout of one barcode in pixels, in its unrotated frame with y measured from the top. As a
    /// struct it is copied by value, so Scale changes only the copy it is called on.
    /// </summary>
    public struct BarcodeMetrics
    {
      public double Width; // full width, including supplement barcode
      public double Height; // full height

      public double MainBarcodeWidth; // width of the main barcode

      public double SupplementBarcodeX; // relative x position of supplement barcode
      public double SupplementBarcodeWidth; // width of supplement barcode

      public double MainBarcodeY; // y position of main barcode
      public double MainBarcodeHeight; // height of the main barcode

      public double DependentBarcodeY; // y position of dependent barcode
      public double DependentBarcodeHeight; // height of the dependent barcode

      public double CompositeCaptionY; // y position of composite barcode caption
      public double CompositeCaptionHeight; // height of composite barcode caption

      /// <summary>
      /// Scales everything except the caption height, which keeps its text size. With the caption
      /// above, MainBarcodeY includes the caption height, so that part stays unscaled.
      /// DependentBarcodeY is left as is. Example: caption above 10 high, MainBarcodeY 40 and k 2
      /// give 70.
      /// </summary>
      public void Scale(double k)
      {
        Width *= k;
        Height = (Height - CompositeCaptionHeight) * k + CompositeCaptionHeight;

        MainBarcodeWidth *= k;

        SupplementBarcodeX *= k;
        SupplementBarcodeWidth *= k;

        MainBarcodeHeight *= k;
        DependentBarcodeHeight *= k;

        if (CompositeCaptionY > MainBarcodeY)
          MainBarcodeY *= k;
        else
          MainBarcodeY = (MainBarcodeY - CompositeCaptionHeight) * k + CompositeCaptionHeight;

        CompositeCaptionY *= k;
      }
    }

    /// <summary>
    /// Drawing surface the engine renders through. MeasureString, shared by every device, measures
    /// a caption as one unwrapped, unbounded line on the measurement context's shared layout.
    /// </summary>
    abstract class DeviceBase : IDrawingDevice, IDisposable
    {
      protected BarcodeExRenderer m_Owner;

      public DeviceBase(BarcodeExRenderer owner)
      {
        m_Owner = owner;
      }

      public abstract void FillRectangle(System.Windows.Rect bounds);
      public abstract void DrawRectangle(System.Windows.Rect bounds, int strokeThickness, System.Windows.Media.Color stroke);
      public abstract void DrawString(string text, System.Windows.Point point);
      public abstract void FillPolygon(System.Windows.Point[] bounds);
      public abstract void DrawEllipse(System.Windows.Point center, double rx, double ry, System.Double width);

      /// <summary>
      /// Resets a layout to a single unbounded, non-wrapping line in the renderer's format and
      /// reading direction.
      /// </summary>
      protected void InitTextLayout(BELVIVAN.Document.Util.C1TextLayout tl, string text)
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
        tl.LineSpacing = 1;
        tl.TextAlign = AlignHorzEnum.Center;
        tl.TextAngle = 0;
        tl.TextIndent = 0;
        tl.WritingMode = WritingMode.Horizontal;
        tl.AddText(text, m_Owner._format);
      }

      /// <summary>
      /// Does nothing by default; DrawDevice overrides it to paint its queued captions.
      /// </summary>
      public virtual void Dispose()
      {
      }

      public virtual System.Windows.Size MeasureString(string text)
      {
        var tl = m_Owner._measurementContext.TextLayout;
        InitTextLayout(tl, text);
        tl.MeasureAutoSize();

        return new System.Windows.Size(tl.Width, tl.Height);
      }
    }

    /// <summary>
    /// Ignores every drawing call, so the engine can run purely for its size calculations while
    /// caption measurement still works.
    /// </summary>
    class MeasureDevice : DeviceBase
    {
      public MeasureDevice(BarcodeExRenderer owner)
        : base(owner)
      {
      }

      public override void DrawString(string text, System.Windows.Point point)
      {
      }

      public override void FillPolygon(System.Windows.Point[] bounds)
      {
      }

      public override void DrawEllipse(System.Windows.Point center, Double rx, Double ry, System.Double width)
      {
      }

      public override void FillRectangle(System.Windows.Rect bounds)
      {
      }

      public override void DrawRectangle(System.Windows.Rect bounds, int strokeThickness, System.Windows.Media.Color stroke)
      {
      }
    }

    /// <summary>
    /// Rotates everything the engine draws about the barcode's center according to the direction
    /// option. Up turns by 270, Down by 180 and Left by 90; any other direction uses the identity
    /// matrix.
    /// </summary>
    abstract class DrawDeviceBase : DeviceBase
    {
      protected System.Windows.Media.Matrix m_Matrix;
      public DrawDeviceBase(BarcodeExRenderer owner, System.Windows.Point center)
        : base(owner)
      {
        switch (m_Owner._options.BarCodeDirection)
        {
          case C1.BarCode.BarCodeDirection.Up:
            m_Matrix = C1Graphics.GetRotatedMatrix(270, center.X, center.Y);
            break;

          case C1.BarCode.BarCodeDirection.Down:
            m_Matrix = C1Graphics.GetRotatedMatrix(180, center.X, center.Y);
            break;

          case C1.BarCode.BarCodeDirection.Left:
            m_Matrix = C1Graphics.GetRotatedMatrix(90, center.X, center.Y);
            break;

          default:
            m_Matrix = System.Windows.Media.Matrix.Identity;
            break;
        }
      }

      /// <summary>
      /// Transforms two opposite corners and takes their bounding box, which is exact for the
      /// quarter turns used here. A 90 turn swaps width and height.
      /// </summary>
      protected System.Windows.Rect Rotate(System.Windows.Rect rect)
      {
        var pt1 = m_Matrix.Transform(rect.X, rect.Y);
        var pt2 = m_Matrix.Transform(rect.Right, rect.Bottom);

        System.Windows.Rect rectRot = new System.Windows.Rect();
        rectRot.X = Math.Min(pt1.X, pt2.X);
        rectRot.Y = Math.Min(pt1.Y, pt2.Y);
        rectRot.Width = Math.Max(pt1.X, pt2.X) - rectRot.X;
        rectRot.Height = Math.Max(pt1.Y, pt2.Y) - rectRot.Y;

        return rectRot;
      }

      /// <summary>
      /// Prepares a caption for drawing. It transforms the anchor point, sets a text angle for the
      /// direction and measures the layout. It then moves the anchor back by the measured width,
      /// the height or both, so the text box starts at the corner that the rotation moved.
      /// Highlights come from the block index.
      /// </summary>
      protected void InitTextLayout(BELVIVAN.Document.Util.C1TextLayout tl, string text, ref Point pt, int textBlockIndex, IList<C1FragmentHighlight> highlight)
      {
        InitTextLayout(tl, text);

        tl.Highlight = GetTextBlockHighlight(highlight, textBlockIndex);
        pt = m_Matrix.Transform(pt.X, pt.Y);
        switch (m_Owner._options.BarCodeDirection)
        {
          case C1.BarCode.BarCodeDirection.Up:
            tl.TextAngle = 90;
            break;

          case C1.BarCode.BarCodeDirection.Down:
            tl.TextAngle = 180;
            break;

          case C1.BarCode.BarCodeDirection.Left:
            tl.TextAngle = 270;
            break;
        }

        tl.MeasureAutoSize();

        switch (m_Owner._options.BarCodeDirection)
        {
          case C1.BarCode.BarCodeDirection.Up:
            pt.Y -= tl.Height;
            break;
          case C1.BarCode.BarCodeDirection.Down:
            pt.X -= tl.Width;
            pt.Y -= tl.Height;
            break;
          case C1.BarCode.BarCodeDirection.Left:
            pt.X -= tl.Width;
            break;
        }
      }
    }

    /// <summary>
    /// Paints on the C1Graphics behind the measurement context in the format's fore color, with
    /// smoothing off while the device is alive. Captions are queued and drawn only in Dispose,
    /// after all shapes.
    /// </summary>
    class DrawDevice : DrawDeviceBase
    {
      class Txt
      {
        public Point Pos;
        public string Text;
      }

      Color _foreColor;
      BELVIVAN.Document.Util.SmoothingMode _oldSmoothingMode;
      IList<C1FragmentHighlight> _highlight;
      List<Txt> _texts;

      public DrawDevice(BarcodeExRenderer owner, Point center, IList<C1FragmentHighlight> highlight)
        : base(owner, center)
      {
        var c1g = (C1Graphics)m_Owner._measurementContext;

        _foreColor = owner._format.ForeColor;
        _oldSmoothingMode = c1g.GetSmoothingMode();
        _highlight = highlight;

        c1g.SetSmoothingMode(SmoothingMode.None);
      }

      /// <summary>
      /// DrawInt's using block makes this run. It draws the queued captions and then restores the
      /// earlier smoothing mode.
      /// </summary>
      public override void Dispose()
      {
        var c1g = (C1Graphics)m_Owner._measurementContext;

        if (_texts != null)
        {
          var tl = c1g.TextLayout;
          for (int textBlockIndex = 0; textBlockIndex < _texts.Count; textBlockIndex++)
          {
            var text = _texts[textBlockIndex];
            // Block indices follow DrawString order, the same order in which
            // EnumTextFragmentsDevice adds its blocks, so highlight ranges line up. Pos is
            // transformed in place on the queued entry.
            InitTextLayout(tl, text.Text, ref text.Pos, textBlockIndex, _highlight);
            tl.MeasureLayout();
            tl.Draw(c1g, text.Pos.X, text.Pos.Y);
          }
        }

        c1g.SetSmoothingMode(_oldSmoothingMode);
      }

      public override void DrawString(string text, System.Windows.Point point)
      {
        if (_texts == null)
          _texts = new List<Txt>();

        _texts.Add(new Txt { Pos = point, Text = text });
      }

      public override void FillPolygon(System.Windows.Point[] bounds)
      {
        var c1g = (C1Graphics)m_Owner._measurementContext;

        using (var path = c1g.CreatePath())
        {
          using (var pathSink = path.Open())
          {
            // Needs at least one point; an empty array throws when reading the first element.
            pathSink.BeginFigure(m_Matrix.Transform(bounds[0].X, bounds[0].Y), BELVIVAN.Document.Util.FigureBegin.Filled);
            // The first point starts the figure; the rest become line segments, and the figure is
            // closed back to the start. The points are rotated like rectangles and ellipses.
            foreach (var pt in bounds.Skip(1).ToArray())
              pathSink.AddLine(m_Matrix.Transform(pt.X, pt.Y));

            pathSink.EndFigure(BELVIVAN.Document.Util.FigureEnd.Closed);
            pathSink.Close();

            var brush = new C1SolidBrush(_foreColor);
            c1g.FillPath(brush, path);
          }
        }
      }

      public override void DrawEllipse(System.Windows.Point center, Double rx, Double ry, System.Double width)
      {
        var c1g = (C1Graphics)m_Owner._measurementContext;

        // Builds the bounding box from the center and radii, then rotates it like any rectangle.
        var rect = new System.Windows.Rect(new Point(center.X - rx, center.Y - ry), new Point(center.X + rx, center.Y + ry));
        c1g.DrawEllipse(Rotate(rect), _foreColor, width, BELVIVAN.Document.Util.DashStyle.Solid);
      }

      public override void FillRectangle(System.Windows.Rect bounds)
      {
        ((C1Graphics)m_Owner._measurementContext).FillRectangle(_foreColor, Rotate(bounds));
      }

      public override void DrawRectangle(System.Windows.Rect bounds, int strokeThickness, Color stroke)
      {
        ((C1Graphics)m_Owner._measurementContext).DrawRectangle(Rotate(bounds), stroke, strokeThickness, BELVIVAN.Document.Util.DashStyle.Solid);
      }
    }

    /// <summary>
    /// Highlight ranges keyed by text-block index. GetTextBlockHighlight casts every fragment's
    /// Range to this type.
    /// </summary>
    internal class TextRanges : Dictionary<int, C1TextBlockRange>
    {
    }

    /// <summary>
    /// A caption or message laid out at (X, Y) in the box. Contains and GetDistance read the
    /// layout's measured size, so the layout must be measured first.
    /// </summary>
    internal class TextBlock
    {
      public double X;
      public double Y;
      public BELVIVAN.Document.Util.C1TextLayout TextLayout;

      public bool Contains(double x, double y)
      {
        return new System.Windows.Rect(X, Y, TextLayout.Width, TextLayout.Height).Contains(new Point(x, y));
      }

      public double GetDistance(double x, double y)
      {
        // Euclidean distance to the block's center. For example, a 40×20 block at (0,0) and the
        // point (23,14) give center (20,10) and a distance of 5.
        double xCenter = X + TextLayout.Width / 2;
        double yCenter = Y + TextLayout.Height / 2;
        return Math.Sqrt((xCenter - x) * (xCenter - x) + (yCenter - y) * (yCenter - y));
      }
    }
    /// <summary>
    /// Owns its layouts. Dispose frees each one and clears the reference, so a second Dispose skips
    /// them.
    /// </summary>
    internal class TextBlocks : List<TextBlock>, IDisposable
    {
      public void Dispose()
      {
        foreach (var tb in this)
        {
          if (tb.TextLayout != null)
          {
            tb.TextLayout.Dispose();
            tb.TextLayout = null;
          }
        }
      }

      public void Add(double x, double y, BELVIVAN.Document.Util.C1TextLayout textLayout)
      {
        Add(new TextBlock { X = x, Y = y, TextLayout = textLayout });
      }

      /// <summary>
      /// Requires at least one block. A later block that contains the point ends the search;
      /// otherwise the block with the nearest center is used. The chosen layout is hit-tested in
      /// block-relative coordinates.
      /// </summary>
      public HitTestInfo HitTest(double x, double y)
      {
        var tb = this[0];
        double minDist = tb.GetDistance(x, y);

        HitTestInfo hti;
        hti = new HitTestInfo();

        for (int i = 1; i < Count; i++)
        {
          var tb2 = this[i];
          if (tb2.Contains(x, y))
          {
            hti.TextBlockIndex = i;
            tb = tb2;
            break;
          }
          else
          {
            var dist = tb2.GetDistance(x, y);
            if (minDist > dist)
            {
              hti.TextBlockIndex = i;
              minDist = dist;
              tb = tb2;
            }
          }
        }

        tb.TextLayout.MeasureLayout();
        hti.Hti = tb.TextLayout.HitTest(x - tb.X, y - tb.Y);
        // The caret coordinates are moved back from block-relative to box coordinates.
        hti.Hti.CaretCoordsBefore.Offset(tb.X, tb.Y);
        hti.Hti.CaretCoordsAfter.Offset(tb.X, tb.Y);

        return hti;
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
    /// Records each caption as a TextBlock with its own new layout, placed and turned as DrawDevice
    /// would draw it, without highlights. Shapes are ignored, and the layouts belong to the
    /// TextBlocks list, so Dispose has nothing to free.
    /// </summary>
    class EnumTextFragmentsDevice : DrawDeviceBase
    {
      TextBlocks _textBlocks;
      public EnumTextFragmentsDevice(BarcodeExRenderer owner, Point center, object callbackData)
        : base(owner, center)
      {
        _textBlocks = (TextBlocks)callbackData;
      }

      public override void Dispose()
      {
      }

      public override void DrawString(string text, Point point)
      {
        var tl = m_Owner._measurementContext.CreateTextLayout();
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

    /// <summary>
    /// The block chosen by TextBlocks.HitTest and the layout's hit result, with caret coordinates
    /// in box space.
    /// </summary>
    internal struct HitTestInfo
    {
      public int TextBlockIndex;
      public C1TextLayout.HitTestInfo Hti;
    }

    /// <summary>
    /// Renders into rect on the C1Graphics measurement context and paints any error in the box. No
    /// callback data is needed because DrawDevice takes only the highlight.
    /// </summary>
    public void Draw(System.Windows.Rect rect, string text,
      CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign, IList<C1FragmentHighlight> highlight)
    {
      DrawInt(rect, text, codeType, horzAlign, vertAlign,
        (center, highlight1, callbackData) => new DrawDevice(this, center, highlight1),
        DrawErrorMessage, null, highlight);
    }

    /// <summary>
    /// Runs the same layout pass in a box at (0,0) of the given size. It returns the caption
    /// blocks, or a single error block. The caller owns the result and disposes it.
    /// </summary>
    internal TextBlocks GetTextBlocks(double width, double height, string text,
      CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign)
    {
      TextBlocks textBlocks = new TextBlocks();
      DrawInt(new System.Windows.Rect(0, 0, width, height), text, codeType, horzAlign, vertAlign,
        (center, highlight, callbackData) => new EnumTextFragmentsDevice(this, center, callbackData),
        GetTextFragmentsDrawErrorMessage, textBlocks, null);
      return textBlocks;
    }
  }
}
