/*
 * Prints document pages as metafiles through a PrintDocument, driven by its events. InternalPrint
 * wires BeginPrint, QueryPageSettings and PrintPage and stores the options in _actualOptions for
 * them. BeginPrint resolves the page range into the _pages enumerator. For each page,
 * QueryPageSettings fetches the metafile and computes its rectangle and orientation, then
 * PrintPage draws it, releases it and advances the enumerator. The metafile, printable area and
 * page rectangle pass between the two handlers through fields, so they must run in that order for
 * every page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using RectangleF = System.Drawing.RectangleF;
// ReSharper disable CheckNamespace
// ReSharper disable PartialTypeWithSinglePart

namespace C1.Win.Document
{
	/// <summary>
	/// Obsolete. Use the <see cref="C1DXPrintManager"/> class instead.
	/// <para>Provides manager for printing into metafiles.</para>
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1MetafilePrintManager : C1PrintManager
	{
		/// <summary>
		/// Progress fraction reported once printing starts; the remaining 0.9 is spread over the
		/// printed pages.
		/// </summary>
		private const double c_InitComplete = 0.1;
		private C1PrintOptions _actualOptions;
		private int _printedPages;
		private int _totalPages;
		/// <summary>
		/// One-based page numbers to print; Current is the page being laid out and drawn.
		/// </summary>
		private IEnumerator<int> _pages;

		private RectangleF _curPrintableArea;
		private RectangleF _curPageRect;
		private Metafile _curPageMetafile;
		/// <summary>
		/// Set by GetPageMetafile; when true the metafile is disposed here after use.
		/// </summary>
		private bool _disposeCurPageMetafile;

		#region Private & internal routines

		/// <summary>
		/// Computes the page size in the requested units and the content rectangle inside the
		/// margins. A metafile's PhysicalDimension is in hundredths of a millimetre, so 21000x29700
		/// becomes 210x297 mm before conversion. Other images convert from pixels using their
		/// resolution.
		/// </summary>
		private static void LayoutPage(Image page, PageSettings pageSettings, UnitTypeEnum units, out SizeF pageSize, out RectangleF content)
		{
			pageSize = SizeF.Empty;
			var s = page.PhysicalDimension;
			pageSize = SizeF.Empty;
			if (page is Metafile)
			{
				pageSize.Width = (float)Unit.Convert(s.Width / 100f, UnitTypeEnum.Mm, units);
				pageSize.Height = (float)Unit.Convert(s.Height / 100f, UnitTypeEnum.Mm, units);
			}
			else
			{
				pageSize.Width = (float)Unit.Convert(s.Width, page.HorizontalResolution, units);
				pageSize.Height = (float)Unit.Convert(s.Height, page.VerticalResolution, units);
			}

			content = new RectangleF(PointF.Empty, pageSize);
			// Margins come in hundredths of an inch. With no page settings, the content is the
			// whole page.
			if (pageSettings != null)
			{
				float marginLeft = (float)Unit.Convert(pageSettings.Margins.Left, UnitTypeEnum.InHs, units);
				float marginRight = (float)Unit.Convert(pageSettings.Margins.Right, UnitTypeEnum.InHs, units);
				float marginTop = (float)Unit.Convert(pageSettings.Margins.Top, UnitTypeEnum.InHs, units);
				float marginBottom = (float)Unit.Convert(pageSettings.Margins.Bottom, UnitTypeEnum.InHs, units);

				content.X += marginLeft;
				content.Y += marginTop;
				content.Width -= marginLeft + marginRight;
				content.Height -= marginTop + marginBottom;
			}
		}

		private static SizeF RotateSize(SizeF s)
		{
			return new SizeF(s.Height, s.Width);
		}

		/// <summary>
		/// Turns paper size and printable area into the coordinates of paper rotated by angle, and
		/// 0 leaves both unchanged. Example for 90: paper 850x1100 with area (25,25,800,1050)
		/// becomes paper 1100x850 with area (25, 850-825=25, 1050, 800).
		/// </summary>
		private static void RotatePaper(int angle, ref SizeF paperSize, ref RectangleF printableArea)
		{
			if (angle == 90)
			{
				printableArea = new RectangleF(
				  printableArea.Top,
				  paperSize.Width - printableArea.Right,
				  printableArea.Height,
				  printableArea.Width);

				paperSize = RotateSize(paperSize);
			}
			else if (angle == 270)
			{
				printableArea = new RectangleF(
				  paperSize.Height - printableArea.Bottom,
				  printableArea.Left,
				  printableArea.Height,
				  printableArea.Width);

				paperSize = RotateSize(paperSize);
			}
			else if (angle == 0)
			{
			}
			else
			{
				throw new ArgumentOutOfRangeException("Valid values are 90 & 270.");
			}
		}

		/// <summary>
		/// Maps the printer's landscape angle to the opposite turn (90 to 270, 270 to 90). 0 stays
		/// 0, and any other value throws.
		/// </summary>
		private static int PaperRotationAngle(int pageRotationAngle)
		{
			if (pageRotationAngle == 90)
				return 270;
			if (pageRotationAngle == 270)
				return 90;
			if (pageRotationAngle == 0)
				return 0;
			throw new ArgumentOutOfRangeException("Valid values are 90 & 270.");
		}

		/// <summary>
		/// True when paper and page orientations differ; a square size counts as portrait.
		/// </summary>
		private static bool ShouldRotate(SizeF paperSize, SizeF pageSize)
		{
			if (paperSize.Width > paperSize.Height)
			{
				return !(pageSize.Width > pageSize.Height);
			}
			return pageSize.Width > pageSize.Height;
		}

		private static RectangleF CenterRect(SizeF inner, RectangleF outer)
		{
			return new RectangleF(
				outer.X + (outer.Width - inner.Width) / 2,
				outer.Y + (outer.Height - inner.Height) / 2,
				inner.Width,
				inner.Height);
		}

		private static SizeF ZoomSize(SizeF s, double zoomFactor)
		{
			return new SizeF((float)(s.Width * zoomFactor), (float)(s.Height * zoomFactor));
		}

		private static RectangleF ZoomRect(RectangleF r, double zoomFactor)
		{
			return new RectangleF((float)(r.X * zoomFactor), (float)(r.Y * zoomFactor), (float)(r.Width * zoomFactor), (float)(r.Height * zoomFactor));
		}

		/// <summary>
		/// Finds the zoom and the page's top-left on the paper, first turning the paper when
		/// AutoRotate is on and orientations differ.
		/// </summary>
		private static void LayoutPrintPage(SizeF paperSize, RectangleF printableArea, int landscapeAngle, SizeF pageSize, RectangleF pageContent,
			C1PrintOptions printOptions, out PointF pageLocation, out double pageZoom, out bool rotate)
		{
			if (printOptions.AutoRotate && ShouldRotate(paperSize, pageSize))
			{
				rotate = true;
				RotatePaper(PaperRotationAngle(landscapeAngle), ref paperSize, ref printableArea);
			}
			else
			{
				rotate = false;
			}

			switch (printOptions.PageScaling)
			{
				case PageScaling.FitToPaper:
				case PageScaling.FitToPrintableArea:
					{
						SizeF sizeBefore = pageSize;
						double factX = paperSize.Width / pageSize.Width;
						double factY = paperSize.Height / pageSize.Height;

						// Fits the whole page on the paper. The scaled content rectangle is then
						// centered by the same offset as the page.
						pageZoom = Math.Min(factX, factY);
						pageSize = ZoomSize(pageSize, pageZoom);
						pageContent = ZoomRect(pageContent, pageZoom);
						pageContent.Offset((paperSize.Width - pageSize.Width) / 2, (paperSize.Height - pageSize.Height) / 2);

						// Shrinks the zoom about the paper center until the content fits the
						// printable area, keeping the smallest factor over the four sides.
						// Example: paper width 850, printable left 25 and content left 0 give
						// (425-25)/(425-0) ≈ 0.941.
						if (printOptions.PageScaling == PageScaling.FitToPrintableArea)
						{
							double corrFact = 1.0;
							if (pageContent.Left < printableArea.Left)
							{
								corrFact = ((paperSize.Width / 2) - printableArea.Left) / ((paperSize.Width / 2) - pageContent.Left);
							}
							if (pageContent.Right > printableArea.Right)
							{
								corrFact = Math.Min(corrFact, (printableArea.Right - (paperSize.Width / 2)) / (pageContent.Right - (paperSize.Width / 2)));
							}
							if (pageContent.Top < printableArea.Top)
							{
								corrFact = Math.Min(corrFact, ((paperSize.Height / 2) - printableArea.Top) / ((paperSize.Height / 2) - pageContent.Top));
							}
							if (pageContent.Bottom > printableArea.Bottom)
							{
								corrFact = Math.Min(corrFact, (printableArea.Bottom - (paperSize.Height / 2)) / (pageContent.Bottom - (paperSize.Height / 2)));
							}
							pageZoom *= corrFact;
						}

						// Applies the final zoom to the unscaled size so the page is centered on
						// the paper.
						double pageWidthZ = sizeBefore.Width * pageZoom;
						double pageHeightZ = sizeBefore.Height * pageZoom;

						pageLocation = new PointF(
							(float)((paperSize.Width - pageWidthZ) / 2),
							(float)((paperSize.Height - pageHeightZ) / 2));
					}
					break;
				default:
					throw new InvalidOperationException();
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Fires before printing page. Draws the specified page.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			if (!DocumentSource.OnLongOperation(c_InitComplete + 0.9 * ((double)_printedPages / _totalPages), true))
			{
				e.Cancel = true;
				return;
			}

			// Moves the page rectangle from paper coordinates to ones relative to the printable
			// area's top-left corner.
			_curPageRect.Offset(-_curPrintableArea.X, -_curPrintableArea.Y);
			e.Graphics.DrawImage(_curPageMetafile, _curPageRect);

			if (_disposeCurPageMetafile)
				_curPageMetafile.Dispose();
			// Cleared so the cleanup in InternalPrint does not dispose it a second time.
			_curPageMetafile = null;

			_printedPages++;
			// Advancing here decides whether another QueryPageSettings and PrintPage pair follows.
			e.HasMorePages = _pages.MoveNext();
		}

		/// <summary>
		/// Fires before printing each page. Query print page setting and calculate printing zoom.
		/// </summary>
		private void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			// Page numbers are one-based, while the source index is zero-based. With no metafile,
			// the job is cancelled.
			DocumentSource.GetPageMetafile(_pages.Current - 1, out _curPageMetafile, out _disposeCurPageMetafile);
			if (_curPageMetafile == null)
			{
				e.Cancel = true;
				return;
			}

			SizeF pageSize;
			RectangleF pageContent;
			LayoutPage(_curPageMetafile, e.PageSettings, UnitTypeEnum.InHs, out pageSize, out pageContent);

			// Paper size and printable area are in hundredths of an inch, the same units
			// LayoutPage is asked for. In landscape, both are first turned into landscape
			// coordinates.
			SizeF paperSize = new SizeF(e.PageSettings.PaperSize.Width, e.PageSettings.PaperSize.Height);
			_curPrintableArea = e.PageSettings.PrintableArea;
			if (e.PageSettings.Landscape)
				RotatePaper(PaperRotationAngle(e.PageSettings.PrinterSettings.LandscapeAngle),
					ref paperSize, ref _curPrintableArea);

			PointF pageLocation;
			double pageZoom;
			bool rotate;
			LayoutPrintPage(paperSize, _curPrintableArea, e.PageSettings.PrinterSettings.LandscapeAngle, pageSize, pageContent, _actualOptions,
				out pageLocation, out pageZoom, out rotate);
			_curPageRect = new RectangleF(pageLocation, ZoomSize(pageSize, pageZoom));
			// When the layout chose to rotate, the page settings' orientation is flipped for this
			// page.
			if (rotate)
				e.PageSettings.Landscape = !e.PageSettings.Landscape;
		}

		/// <summary>
		/// Fires before printing document. Initialize printing and pages iterator.
		/// </summary>
		private void printDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			if (!DocumentSource.OnLongOperation(c_InitComplete, true))
			{
				e.Cancel = true;
				return;
			}

			// Without an explicit OutputRange, the range comes from the printer settings' page
			// selection, clamped to the document's page count.
			var pageRange = _actualOptions.OutputRange;
			if (pageRange == null)
			{
				int p1, p2;
				GetPrintPageRange(_actualOptions.PrinterSettings, out p1, out p2);
				pageRange = new OutputRange(p1, p2);
			}

			_printedPages = 0;
			_totalPages = pageRange.GetPageCount(1, DocumentSource.PageCount);
			_pages = pageRange.GetEnumerator(1, DocumentSource.PageCount);
			// An empty range cancels the job before any page is queried.
			e.Cancel = !_pages.MoveNext();
		}
		#endregion

		/// <summary>
		/// Prints a document using print options.
		/// </summary>
		/// <param name="options">Print options.</param>
		protected override void InternalPrint(C1PrintOptions options)
		{
			using (PrintDocument printDocument = new PrintDocument())
			{
				try
				{
					printDocument.PrinterSettings = options.PrinterSettings;
					printDocument.DocumentName = options.PrintJobName;

					printDocument.BeginPrint += printDocument_BeginPrint;
					printDocument.QueryPageSettings += printDocument_QueryPageSettings;
					printDocument.PrintPage += printDocument_PrintPage;

					// Set before Print because the event handlers read it while Print runs its
					// page loop.
					_actualOptions = options;
					printDocument.Print();
				}
				finally
				{
					printDocument.BeginPrint -= printDocument_BeginPrint;
					printDocument.QueryPageSettings -= printDocument_QueryPageSettings;
					printDocument.PrintPage -= printDocument_PrintPage;

					// Releases a metafile left behind by a cancelled or failed page.
					if (_curPageMetafile != null)
					{
						if (_disposeCurPageMetafile)
							_curPageMetafile.Dispose();
						_curPageMetafile = null;
					}

					_actualOptions = null;
				}
			}
		}
	}
}
