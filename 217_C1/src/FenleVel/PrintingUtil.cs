using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using C1.Util.Win;

namespace C1.FenleVel
{
    /// <summary>
    /// Utility class implementing helper method static functions for software
    /// printing. These functions may be useful when implementing software
    /// printing, i.e. a <see cref="C1PrintDocument"/> -derived class.
    /// </summary>
    /// <note>
    /// Please note that other C1PrintDocument-derived document classes
    /// (e.g. <see cref="C1HtmlDocument"/>) may assume the function
    /// semantics conventional for these classes and conflicting with
    /// those of the PrintingUtil class.
    /// </note>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class PrintingUtil
    {
        #region Functions

        #region Constants

        /// <summary>
        /// The text names 90 and 270 only, but both RotatePaper and PaperRotationAngle also accept
        /// 0.
        /// </summary>
        const string c_errValidAnglesAre90and270 = "Valid values are 90 & 270.";

        // GetDeviceCaps indices
        const int c_physicalOffsetX = 112;
        /// <summary>
        /// GetDeviceCaps indices for the physical offset and logical pixels-per-inch of the device.
        /// Their values must not change.
        /// </summary>
        const int c_physicalOffsetY = 113;
        const int c_logPixelsX = 88;
        const int c_logPixelsY = 90;

        #endregion

        #region Hardcopy (printing?) support

        /// <summary>
        /// Calculates scale, position, and rotation for a print page using print
        /// options.
        /// </summary>
        /// <param name="paperSize">
        /// Size of the paper in hundreds of an inch
        /// </param>
        /// <param name="printableArea">
        /// Printable area of the paper in hundreds of an inch
        /// </param>
        /// <param name="landscapeAngle">
        /// Rotation angle for a landscape page as reported by the device context
        /// </param>
        /// <param name="pageSize">
        /// Size of the page segment being output in hundreds of an inch
        /// </param>
        /// <param name="pageContent">
        /// Area of the page segment potentially containing printable content
        /// in hundreds of an inch
        /// </param>
        /// <param name="printOptions">
        /// Set of printing options which defines the manner of printing
        /// </param>
        /// <param name="pageLocation">
        /// Target output position for the page segment
        /// </param>
        /// <param name="pageZoom">
        /// Page segment scale
        /// </param>
        /// <param name="rotate">
        /// Whether the page segment should be rotated to better fit the paper
        /// </param>
        /// <remarks>
        /// A page consists of one or more segments. A page segment is a rectangle
        /// defining a portion of the page being printed in a single printed segment.
        /// Apart from a simple rectangle-as-page (usual) page segment configuration,
        /// the function also applies to object-based documents which have a predefined
        /// page dimensions but do not possess absolute object positions.
        ///
        /// Please note that the values of returned parameters have meaning only in
        /// conjunction with the input parameter set. The function-returned values may
        /// conflict with the meaning they have with different function-parameter values.
        ///
        /// <c>LayoutPrintPage</c> determines the position and scale of the printed page
        /// relative to paper, as well as whether paper needs to be rotated to better fit
        /// the page. PaperSize and printableArea parameters describe the physical configuration
        /// of the paper in hundreds of an inch; landscapeAngle parameter specifies the
        /// rotation angle of the page in landscape mode as described by the device context;
        /// printOptions parameter describes the printing options used for calculating page
        /// position and scale; pageSize and pageContent parameters describe the page size
        /// and page printable area in hundreds of an inch without regard to page scale;
        /// the return parameters specify the position, scale and rotation of the printed
        /// page relative to paper. For all parameters whose values are expressed in
        /// hundreds of an inch, the numbers use a top-left origin.
        /// <para>
        /// Please note that the caller is responsible for calculating page size and
        /// page printable area without regard to scale - typically via
        /// <see cref="LayoutPage(ResolvedPage, UnitTypeEnum, float, float, out SizeF, out RectangleF)"/>
        /// or via one of the <see cref="LayoutPage(System.Drawing.Image, PageSettings, UnitTypeEnum, float, float, out SizeF, out RectangleF)">
        /// LayoutPage(Image, PageSettings, UnitTypeEnum, float, float, out SizeF, out RectangleF)</see>
        /// overloads.
        /// </para>
        /// <para>
        /// How pageContent area of a page is scaled and positioned within printableArea
        /// area of a paper depends on the values in <see cref="C1PrintOptions"/>.
        /// </para>
        /// </remarks>
        public static void LayoutPrintPage(
            SizeF paperSize, RectangleF printableArea,
            int landscapeAngle,
            SizeF pageSize, RectangleF pageContent,
            C1PrintOptions printOptions,
            out System.Drawing.PointF pageLocation, out double pageZoom, out bool rotate)
        {
            // Rotation happens before scaling, so every later calculation uses the rotated paper
            // size and printable area.
            if (printOptions.AutoRotate && PrintingUtil.ShouldRotate(paperSize, pageSize))
            {
                rotate = true;
                PrintingUtil.RotatePaper(PaperRotationAngle(landscapeAngle),
                    ref paperSize, ref printableArea);
            }
            else
            {
                rotate = false;
            }
            if (printOptions.PageScaling == PageScalingEnum.NoScaling)
            {
                // NoScaling ignores printableArea entirely. Content may fall outside the printable
                // area or off the paper.
                if (printOptions.CenterPage)
                {
                    // Centers the unscaled page on the full paper, not on the printable area.
                    pageLocation = DrawingUtil.CenterRect(pageSize,
                        new RectangleF(PointF.Empty, paperSize)).Location;
                }
                else
                {
                    pageLocation = PointF.Empty;
                }

                pageZoom = 1;
                return;
            }

            // The unscaled size is kept because the final width and height apply the combined zoom
            // to it.
            SizeF origPageSize = pageSize;
            // A zero page width or height gives an infinite or NaN zoom here. No guard is shown.
            double xZoom = paperSize.Width / pageSize.Width;
            double yZoom = paperSize.Height / pageSize.Height;
            // The smaller ratio keeps the whole page on the paper. Example: paper 850x1100 and
            // page 1000x1000 give min(0.85, 1.1) = 0.85.
            pageZoom = Math.Min(xZoom, yZoom);
            if (printOptions.PageScaling == PageScalingEnum.ReduceToPaper)
                pageZoom = Math.Min(pageZoom, 1.0);
            pageSize = DrawingUtil.ZoomSize(pageSize, pageZoom);
            // pageContent is moved so that the page is centred on the paper, as the tests below
            // expect.
            pageContent = DrawingUtil.ZoomRect(pageContent, pageZoom);
            pageContent.Offset((paperSize.Width - pageSize.Width) / 2.0f, (paperSize.Height - pageSize.Height) / 2.0f);

            // ** make sure that the page is contained within printable area.

            // calculate the necessary scaling
            var  minZoom = 1.0;

            // We don't want whitespaces visible at the left of the page.
            // NOTE that at this point we have the position of the page origin
            // equal to center of paper.
            if (pageContent.Left < printableArea.Left)
                minZoom = (paperSize.Width / 2.0f - printableArea.Left) / (paperSize.Width / 2.0f - pageContent.Left);
            // ... same for right
            if (pageContent.Right > printableArea.Right)
                minZoom = Math.Min(minZoom, (printableArea.Right - paperSize.Width / 2.0f) / (pageContent.Right - paperSize.Width / 2.0f));
            // ... same for top
            if (pageContent.Top < printableArea.Top)
                minZoom = Math.Min(minZoom, (paperSize.Height / 2.0f - printableArea.Top) / (paperSize.Height / 2.0f - pageContent.Top));
            // ... same for bottom
            if (pageContent.Bottom > printableArea.Bottom)
                minZoom = Math.Min(minZoom, (printableArea.Bottom - paperSize.Height / 2.0f) / (pageContent.Bottom - paperSize.Height / 2.0f));

            // Ok, we've calculated the scaling. Apply it:
            pageZoom = pageZoom * minZoom;  // we'll need that for position calc below...
            // w and h come from origPageSize times the final zoom. After minZoom shrinks things,
            // pageSize from above is out of date.
            var w = origPageSize.Width * pageZoom;
            var h = origPageSize.Height * pageZoom;

            // ... and calculate the position as well: Finally.
            pageLocation = new PointF(
              (float)((paperSize.Width - w) / 2.0),
              (float)((paperSize.Height - h) / 2.0)
              );

        }

        /// <summary>
        /// Calculates the page totalSize and page content area of a page segment, 
        /// using the document page settings and print options.
        /// </summary>
        /// <param name="rpage">
        /// <see cref="ResolvedPage"/> describing the page segment in question
        /// </param>
        /// <param name="units">
        /// Measurement units for the return parameters (values of the pageSize and
        /// content out parameters will be expressed in these measurement units)
        /// </param>
        /// <param name="dpiX">
        /// Horizontal resolution of the device being printed onto in dots per inch
        /// (relevant when measuring with "pixel" units)
        /// </param>
        /// <param name="dpiY">
        /// Vertical resolution of the device being printed onto in dots per inch
        /// (relevant when measuring with "pixel" units)
        /// </param>
        /// <param name="pageSize">
        /// Calculated total-inclusive size of the page segment in measurement units
        /// specified with the "units" parameter. Note that total-inclusize size will
        /// usually make use of the dpiX and dpiY arguments only when "pixels" are used
        /// as measurement units because usually these measurements are document-based
        /// as opposed to absolute-printer-device-based measurements.
        /// </param>
        /// <param name="content">
        /// Calculated area of the page segment which potentially contains printable content.
        /// </param>
        /// <remarks>
        /// See description of the return parameters.
        /// </remarks>
        public static void LayoutPage(
            ResolvedPage rpage, UnitTypeEnum units, float dpiX, float dpiY,
            out SizeF pageSize, out RectangleF content)
        {
            // The outputs are assigned twice. Only the assignments made after reading the page
            // settings matter.
            pageSize = SizeF.Empty;
            content = RectangleF.Empty;

            C1PageSettings pageSettings = rpage.PageSettings;

            pageSize = SizeF.Empty;
            content = RectangleF.Empty;
            C1PrintDocument doc = rpage.Document;
            // get paper size and printable area
            pageSize.Width = (float)doc.ConvertUnit(pageSettings.Width, units, dpiX);
            pageSize.Height = (float)doc.ConvertUnit(pageSettings.Height, units, dpiY);
            // get printable content
            content.X = (float)doc.ConvertUnit(pageSettings.LeftMargin, units, dpiX);
            content.Y = (float)doc.ConvertUnit(pageSettings.TopMargin, units, dpiY);
            // The content width is the page minus both margins. If the margins add up to more than
            // the page, width and height go negative.
            content.Width = pageSize.Width - content.X - (float)doc.ConvertUnit(pageSettings.RightMargin, units, dpiX);
            content.Height = pageSize.Height - content.Y - (float)doc.ConvertUnit(pageSettings.BottomMargin, units, dpiY);
        }

        /// <summary>
        /// Calculate the size of an image (a Metafile or a bitmap) and inner content (inside margins)
        /// according to specified page settings.
        /// </summary>
        /// <param name="page">
        /// Image object containing the graphics we need to
        /// calculate the size for.
        /// </param>
        /// <param name="pageSettings">
        /// Page settings (margins) we need to use to calculate the size of inner content.
        /// </param>
        /// <param name="units">
        /// Measurement units for the return parameters (values of the pageSize and
        /// content out parameters will be expressed in these measurement units)
        /// </param>
        /// <param name="dpiX">
        /// Horizontal resolution of the device being printed onto in dots per inch
        /// (relevant when measuring with "pixel" units)
        /// </param>
        /// <param name="dpiY">
        /// Vertical resolution of the device being printed onto in dots per inch
        /// (relevant when measuring with "pixel" units)
        /// </param>
        /// <param name="pageSize">
        /// Calculated total-inclusive size of the page segment in measurement units
        /// specified with the "units" parameter. Note that total-inclusize size will
        /// usually make use of the dpiX and dpiY arguments only when "pixels" are used
        /// as measurement units because usually these measurements are document-based
        /// as opposed to absolute-printer-device-based measurements.
        /// </param>
        /// <param name="content">
        /// Calculated area of the page segment which potentially contains printable content.
        /// </param>
        /// <remarks>
        /// See description of the return parameters.
        /// </remarks>
        public static void LayoutPage(Image page, PageSettings pageSettings, UnitTypeEnum units, float dpiX, float dpiY,
            out SizeF pageSize, out RectangleF content)
        {
            pageSize = SizeF.Empty;
            // For a Metafile, PhysicalDimension is in hundredths of a millimetre, not pixels. The
            // branch below depends on that.
            SizeF sizeInPixels = page.PhysicalDimension;

            pageSize = SizeF.Empty;
            // libgdiplus (Mono), which records nothing into a metafile, leaves a recorded one's resolution unset: its
            // PhysicalDimension came from stray memory and the preview laid a PrintDocument's pages out at random sizes.
            // There the metafile's pixels are measured at the screen resolution C1PrintController records against.
            if (page is Metafile && !MetafileRecording.KeepsDrawing)
            {
                pageSize.Width = (float)Utils.ConvertUnits(page.Width, UnitTypeEnum.Pixel, units, GraphicsUtils.ScreenDpiX, dpiX);
                pageSize.Height = (float)Utils.ConvertUnits(page.Height, UnitTypeEnum.Pixel, units, GraphicsUtils.ScreenDpiY, dpiY);
            }
            else if (page is Metafile)
            {
                // PhysicalDimension of a metafile is in hundredths of a millimeter.
                // NOTE: "pixel" units must be ones of the output device, not those
                // of the input document.
                pageSize.Width = (float)Utils.ConvertUnits(
                    sizeInPixels.Width / 100, UnitTypeEnum.Mm,
                    units, 0, dpiX);
                pageSize.Height = (float)Utils.ConvertUnits(
                    sizeInPixels.Height / 100, UnitTypeEnum.Mm,
                    units, 0, dpiY);
            }
            else
            {
                // The source DPI of a bitmap is its own resolution, and dpiX is the target. So a
                // 300 dpi image converts correctly to printer units.
                pageSize.Width = (float)Utils.ConvertUnits(sizeInPixels.Width, UnitTypeEnum.Pixel,
                    units, page.HorizontalResolution, dpiX);
                pageSize.Height = (float)Utils.ConvertUnits(sizeInPixels.Height, UnitTypeEnum.Pixel,
                    units, page.VerticalResolution, dpiY);
            }

            content = new RectangleF(PointF.Empty, pageSize);
            // take into account margins
            if (pageSettings != null)
            {
                // PageSettings.Margins are in hundredths of an inch, hence InHs.
                float leftMarginF = (float)Utils.ConvertUnits(pageSettings.Margins.Left, UnitTypeEnum.InHs, units, 0, dpiX);
                float topMarginF = (float)Utils.ConvertUnits(pageSettings.Margins.Top, UnitTypeEnum.InHs, units, 0, dpiY);
                float rightMarginF = (float)Utils.ConvertUnits(pageSettings.Margins.Right, UnitTypeEnum.InHs, units, 0, dpiX);
                float bottomMarginF = (float)Utils.ConvertUnits(pageSettings.Margins.Bottom, UnitTypeEnum.InHs, units, 0, dpiY);
                content.X += leftMarginF;
                content.Y += topMarginF;
                content.Width -= leftMarginF + rightMarginF;
                content.Height -= topMarginF + bottomMarginF;
            }
        }

        /// <summary>
        /// Determines whether paper has to be rotated (flipped 90 degrees) to better
        /// fit the page.
        /// </summary>
        /// <param name="paperSize">
        /// Size of paper.
        /// </param>
        /// <param name="pageSize">
        /// Size of page.
        /// </param>
        public static bool ShouldRotate(SizeF paperSize, SizeF pageSize)
        {
            // A square counts as portrait, so a square page on portrait paper is never rotated.
            bool isPaperLandscape = paperSize.Width > paperSize.Height;
            bool isPageLandscape = pageSize.Width > pageSize.Height;
            return !(isPaperLandscape == isPageLandscape);
        }

        /// <summary>
        /// Rotates paper by the specified angle.
        /// </summary>
        /// <param name="angle">
        /// Rotation angle. Valid values are 0, 90, and 270 degrees.
        /// </param>
        /// <param name="paperSize">
        /// Paper size in hundreds of an inch.
        /// </param>
        /// <param name="printableArea">
        /// Printable area in hundreds of an inch.
        /// </param>
        public static void RotatePaper(int angle, ref SizeF paperSize, ref RectangleF printableArea)
        {
            if (angle == 90)
            {
                // For 90 degrees, the new left edge is the old top margin and the new top is the
                // old right margin. Width and height swap places.
                printableArea = new RectangleF(
                    printableArea.Top,
                    paperSize.Width - printableArea.Right,
                    printableArea.Height,
                    printableArea.Width);
                paperSize = DrawingUtil.RotateSize(paperSize);
            }
            else if (angle == 270)
            {
                // For 270 degrees, the new left edge is the old bottom margin and the new top is
                // the old left margin.
                printableArea = new RectangleF(
                    paperSize.Height - printableArea.Bottom,
                    printableArea.Left,
                    printableArea.Height,
                    printableArea.Width);
                // paperSize is rotated last, because both margin formulas read its unrotated width
                // and height.
                paperSize = DrawingUtil.RotateSize(paperSize);
            }
            else if (angle != 0)
            {
                throw new ArgumentOutOfRangeException(c_errValidAnglesAre90and270);
            }
        }

        /// <summary>
        /// Returns the rotation angle direction (clockwise or counter-clockwise)
        /// in which paper is to be rotated when rotating a landscape page
        /// (e.g. using <see cref="RotatePaper"/>) when the page is displayed with its longer
        /// side horizontally.
        /// </summary>
        /// <param name="pageRotationAngle">
        /// The angle in which the page contents are rotated clockwise from their nominal
        /// orientation (read from device context).
        /// </param>
        /// <returns>
        /// Angle in which the paper needs to be rotated so that page contents
        /// maintain their nominal orientation as the paper is rotated counter-clockwise
        /// from the printable area.
        /// </returns>
        public static int PaperRotationAngle(int pageRotationAngle)
        {
            switch (pageRotationAngle)
            {
                // The paper turns the opposite way to the page contents, so that the contents keep
                // their nominal orientation.
                case 90:
                    return 270;
                case 270:
                    return 90;
                case 0:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException(c_errValidAnglesAre90and270);
            }
        }

        /// <summary>
        /// Adjusts the paper size to an actual paper size as specified in printer settings.
        /// Returns false if paper size is unspecified or actual paper size cannot be determined.
        /// </summary>
        /// <param name="pageSettings">
        /// Page settings.
        /// </param>
        /// <param name="printerSettings">
        /// Printer settings.
        /// </param>
        public static bool AdjustPaperSize(PageSettings pageSettings, PrinterSettings printerSettings)
        {
            // Only custom sizes are looked up. A standard kind is kept as is and reports false.
            if (pageSettings.PaperSize.Kind != PaperKind.Custom) // Actual paper size already specified
                return false;
            PaperSize paperSize = pageSettings.PaperSize;
            SizeF desiredSize = new SizeF(paperSize.Width, paperSize.Height);
            foreach (PaperSize actualSize in printerSettings.PaperSizes)
            {
                // The first matching entry in the printer's list wins.
                if (Utils.SamePaperSizes(
                    new SizeF(actualSize.Width, actualSize.Height), desiredSize))
                {
                    pageSettings.PaperSize = actualSize;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calculates the offset of page bounds from the top left corner of
        /// the printable area.
        /// </summary>
        /// <param name="hdc">
        /// <a href="http://msdn.microsoft.com/en-us/library/98h97ah4.aspx">Device context</a>
        /// handle for which the calculation is to be performed.
        /// </param>
        /// <param name="left">
        /// Left offset of page bounds from the left corner in LH.
        /// </param>
        /// <param name="top">
        /// Top offset of page bounds from the top corner in LH.
        /// </param>
        public static void GetPhysOffset(IntPtr hdc, out double left, out double top)
        {
            double physOffsetX = Win32.GetDeviceCaps(hdc, c_physicalOffsetX);
            double physOffsetY = Win32.GetDeviceCaps(hdc, c_physicalOffsetY);
            double xPpi = Win32.GetDeviceCaps(hdc, c_logPixelsX);
            double yPpi = Win32.GetDeviceCaps(hdc, c_logPixelsY);
            // Device pixels divided by pixels per inch gives inches, times 100 gives hundredths.
            // Example: 50 px at 600 ppi is about 8.33.
            left = physOffsetX / xPpi * 100;
            top = physOffsetY / yPpi * 100;
        }

        /// <summary>
        /// Calculates the offset of page bounds from the top left corner of
        /// the printable area.
        /// </summary>
        /// <param name="g">
        /// GDI+ drawing surface, e.g. e.Graphics in the <c>PrintPageEventArgs</c> event.
        /// </param>
        /// <param name="left">
        /// Left offset of page bounds from the left corner in LH.
        /// </param>
        /// <param name="top">
        /// Top offset of page bounds from the top corner in LH.
        /// </param>
        public static void GetPhysOffset(Graphics g, out double left, out double top)
        {
            IntPtr hdc = g.GetHdc();
            GetPhysOffset(hdc, out left, out top);
            // The HDC must be released before the Graphics is used again. GDI+ calls on it fail
            // while the handle is held. An exception thrown between these two calls would leave it
            // held.
            g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Reports the angle of page rotation in mode in which leading
        /// page side is horizontal for a given printer.
        /// </summary>
        /// <param name="printerSettings">
        /// Printer settings of the printer for which the landscape angle is
        /// requested. If this parameter has the null value or specifies an
        /// invalid setting for a printer, the function defaults to 270 degrees
        /// ocunter-clockwise.
        /// </param>
        public static int LandscapeAngle(PrinterSettings printerSettings)
        {
            // Also falls back to 270 when the printer settings are invalid, not only when they are
            // null.
            return printerSettings != null && printerSettings.IsValid
                ? printerSettings.LandscapeAngle
                : 270;
        }
        #endregion

        #endregion
    }
}
