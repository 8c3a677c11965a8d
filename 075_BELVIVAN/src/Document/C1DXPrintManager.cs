/*
 * Prints document pages through a Direct2D device context. InternalPrint reads the paper size,
 * imageable area and resolution from the print ticket, swaps them for landscape, and passes them
 * with a ticket stream to Print. PrintPage records one page into a command list by calling
 * DrawContent, adds it to the print control and reports progress. DrawContent chooses a rotation
 * angle and a target rectangle, and AlignInRect turns these into the scale, translation and
 * rotation matrix applied before the page is drawn.
 */
using System;
using System.Linq;
using System.Text;
using C1.Util.DX.Storage;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using System.Windows;
using System.Printing;
using C1.XmlFormat;

#nullable enable

namespace BELVIVAN.Document
{
  public class C1DXPrintManager : C1PrintManager
  {
    #region AlignInRect

    /// <summary>
    /// Builds a transform that scales a page of width by height uniformly so it fits inside rect.
    /// The page is centred along the axis that has spare room, and the result is rotated when
    /// degrees is positive.
    /// </summary>
    private Matrix3x2 AlignInRect(Rect rect, double width, double height, float degrees = 0F)
    {
      Point trans = default;

      // Any positive angle other than 180 is treated as a quarter turn, so the fit is computed on
      // the page's rotated footprint.
      if (degrees > 0 && degrees != 180)
      {
        var tmp = width;
        width = height;
        height = tmp;
      }

      // The ratio is taken after any swap, so it is the width/height of the page as placed.
      var ratio = width / height;

      // Worked example: rect 800x600 (ratio 1.333) and page 400x400 (ratio 1). The rect is
      // relatively wider, so the fitted width is 600, the scale is 600/400 = 1.5 and the page is
      // shifted right by (800-600)/2 = 100.
      if (rect.Width / rect.Height > ratio)
      {
        var tmp = ratio * rect.Height;
        ratio = rect.Height / height;
        trans.X = (rect.Width - tmp) / 2.0;
      }
      else
      {
        // Here the rect is relatively taller, so the page fills the full rect width, the scale
        // comes from the width, and the leftover height is split above and below.
        var tmp = rect.Width / ratio;
        ratio = rect.Width / width;
        trans.Y = (rect.Height - tmp) / 2.0;
      }

      // The offsets go into M31/M32, the translation row of the 3x2 matrix, so the centring and
      // the rect origin are applied after scaling.
      var scale = Matrix3x2.Scale((float)ratio);
      scale.M31 = (float)(trans.X + rect.X);
      scale.M32 = (float)(trans.Y + rect.Y);

      if (degrees > 0)
      {
        var rotMatrix = Matrix3x2.Rotation(degrees);

        // The rotation carries an offset equal to the page's width and height, taken after any
        // swap.
        rotMatrix.M31 = (float)width;
        rotMatrix.M32 = (float)height;

        scale = Matrix3x2.Multiply(ref scale, ref rotMatrix);

        // Quarter turns also append a translation built from the vertical centring offset and the
        // negated height.
        if (degrees != 180)
        {
          var trans2 = Matrix3x2.Translation((float)trans.Y, -(float)height);
          scale = Matrix3x2.Multiply(ref scale, ref trans2);
        }
      }

      return scale;
    } 
    #endregion

    #region DrawContent

    /// <summary>
    /// Draws one page of DocumentSource onto graphics, fitted into the printer page or into its
    /// printable area.
    /// </summary>
    internal void DrawContent(C1PrintOptions printOptions, BELVIVAN.Document.Util.C1DXGraphics graphics, int pageIndex,
    double printerPageWidth, double printerPageHeight, Rect printableArea)
    {
      var page = DocumentSource.GetPage(pageIndex);
      Matrix3x2 matrix;

      // A turned-over print starts from a half turn, so a later quarter turn makes the total 270.
      var angle = printOptions.IsTurnOver ? 180 : 0;
      var unit = page.Document.MeasurementUnits;
      // The page size is converted to DIPs so its proportions can be compared with the printer
      // dimensions.
      var pageWidth = Unit.Convert(page.FullWidth, unit, UnitTypeEnum.Dip);
      var pageHeight = Unit.Convert(page.FullHeight, unit, UnitTypeEnum.Dip);

      // A quarter turn is added when the page's height/width ratio is within 0.2 of the printer's
      // width/height ratio. For example, a 800x600 page (0.75) on a 600x800 sheet (0.75) differs
      // by 0, so it is rotated.
      if (Math.Abs(pageHeight / pageWidth - printerPageWidth / printerPageHeight) < 0.2)
        angle += 90;

      // FitToPaper fits the page to the whole sheet from its origin, and FitToPrintableArea fits
      // it to the imageable rectangle. Any other scaling value throws.
      switch (printOptions.PageScaling)
      {
        case PageScaling.FitToPaper:
          matrix = AlignInRect(new Rect(0, 0, printerPageWidth, printerPageHeight), pageWidth, pageHeight, angle);
          break;
        case PageScaling.FitToPrintableArea:
          matrix = AlignInRect(printableArea, pageWidth, pageHeight, angle);
          break;
        default:
          throw new InvalidOperationException();
      }

      // The transform must be set before Draw, because the page draws at ZeroPoint in its own
      // coordinates.
      graphics.Context.Transform = matrix;

      var attrs = DrawAttrs.Default;
      page.Draw(graphics, Utils.ZeroPoint, null, null, attrs);
    }
    #endregion

    /// <summary>
    /// Prints one page from the page source.
    /// </summary>
    /// <param name="printOptions">A C1PrintOptions instance.</param>
    /// <param name="printerPageWidthPx">The page width.</param>
    /// <param name="printerPageHeightPx">The page height.</param>
    /// <param name="printableArea">The printable area of the page in device independent pixels.</param>
    /// <param name="pageCount">The total number of pages.</param>
    /// <param name="pageIndex">The current page index.</param>
    /// <param name="pageNo">The serial number of the current page being printed.</param>
    internal bool PrintPage(C1PrintOptions printOptions, string printerName, DeviceContext rt, PrintControl printControl, BELVIVAN.Document.Util.C1DXGraphics graphics, int pageIndex,
      float printerPageWidthPx, float printerPageHeightPx, Rect printableArea, int pageCount, ref int pageNo)
    {
      // Each page gets a fresh command list, which becomes the context's target, so the drawing is
      // recorded rather than rendered.
      var commandList = CommandList.Create(rt);
      rt.SetTarget(commandList);

      rt.BeginDraw();
      DrawContent(printOptions, graphics, pageIndex, printerPageWidthPx, printerPageHeightPx, printableArea);

      // The command list is closed and added at the printer page size only when EndDraw reports
      // success.
      var completed = rt.EndDraw(true);
      if (completed)
      {
        commandList.Close();
        printControl.AddPage(commandList, new Size2F(printerPageWidthPx, printerPageHeightPx));
      }
      // The list is disposed whether or not it was added.
      commandList.Dispose();

      // pageNo advances even for a page that failed to draw.
      pageNo++;

      // Progress runs from 0.2 to 1.0; for example, page 5 of 10 gives 0.2 + 0.5 * 0.8 = 0.6. A
      // false result stops printing, and because this check comes first, a cancelled failed page
      // returns false instead of throwing.
      if (OnLongOperation(0.2 + pageNo / (double)pageCount * 0.8, true) == false)
        return false;

      if (completed == false)
        throw new Exception(string.Format(Strings.PrintError, printerName));

      return true;
    }

    protected override void InternalPrint(C1PrintOptions options)
    {
      // Width and height come from the ticket's media size and are used as the printer page size.
      var pageWidth = (float)options.PrintTicket.PageMediaSize.Width!;
      var pageHeight = (float)options.PrintTicket.PageMediaSize.Height!;
      var printCaps = options.PrintQueue.GetPrintCapabilities(options.PrintTicket);
      var printableArea = new Rect(printCaps.PageImageableArea.OriginWidth, printCaps.PageImageableArea.OriginHeight, 
        printCaps.PageImageableArea.ExtentWidth, printCaps.PageImageableArea.ExtentHeight);

      // For either landscape orientation the sheet dimensions are swapped and the imageable area
      // is transposed, so both describe the rotated sheet.
      if (options.PrintTicket.PageOrientation == PageOrientation.Landscape ||
          options.PrintTicket.PageOrientation == PageOrientation.ReverseLandscape)
      {
        Utils.Swap(ref pageWidth, ref pageHeight);
        printableArea = new Rect(printableArea.Y, printableArea.X, printableArea.Height, printableArea.Width);
      }
      // A null range means all pages are printed.
      var outputRange = options.OutputRange;
      if (outputRange == null)
        outputRange = OutputRange.All;

      // The resolution is 150 unless the ticket gives a horizontal resolution; the vertical value
      // is not used.
      var printerResolution = 150;
      if (options.PrintTicket.PageResolution != null)
      {
        if (options.PrintTicket.PageResolution.X != null)
        {
          printerResolution = options.PrintTicket.PageResolution.X.Value;
        }
      }

      // The ticket stream is disposed in finally, so it is released even when Print throws.
      ComStream? ticketStream = null;
      try
      {
        ticketStream = CreatePrintTicketStreamFromPrintTicket(options.PrintTicket);
        Print(options.PrintQueue.FullName, options, ticketStream,
          pageWidth, pageHeight, printableArea, printerResolution, 1, false, outputRange);
      }
      finally
      {
        ticketStream?.Dispose();
      }
    }
  }
}
#nullable restore
