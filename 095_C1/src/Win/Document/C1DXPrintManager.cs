/*
 * Renders one document page per call into a Direct2D command list and adds it to the print job.
 * PrintPage targets a fresh command list, and DrawContent sets a fit-and-turn transform from
 * AlignInRect and draws the page. The closed list then goes to the print control, and the caller's
 * pageNo counter drives progress.
 */
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.Document.Util;
using C1.Win.Interop;
using DeviceContext = C1.Util.DX.Direct2D.DeviceContext;
using PrintControl = C1.Util.DX.Direct2D.PrintControl;

using Size = System.Drawing.Size;

// ReSharper disable CheckNamespace
// ReSharper disable PartialTypeWithSinglePart

namespace C1.Win.Document
{
	public partial class C1DXPrintManager : C1PrintManager
	{
		#region Draw
		/// <summary>
		/// Fits content into rect with one uniform scale, centered along the axis that has room to
		/// spare. Example at 0 degrees: rect 800x600 and content 400x600 fit to height, giving
		/// scale 1 and offset.X (800-400)/2 = 200.
		/// </summary>
		private Matrix3x2 AlignInRect(Rect rect, double width, double height, float degrees = 0)
		{
			double scale,
				scaleX = 0, scaleY = 0;

			Point offset = new Point();
			// Quarter turns swap the content sides so the fit uses the turned footprint.
			if (degrees > 0 && degrees != 180)
			{
				double tmp = width;
				width = height;
				height = tmp;
			}
			scale = width / height;

			if ((rect.Width / rect.Height) > scale)
			{
				double xx = scale * rect.Height;
				scale = rect.Height / height;
				offset.X = (rect.Width - xx) / 2.0;
			}
			else
			{
				double yy = rect.Width / scale;
				scale = rect.Width / width;
				offset.Y = (rect.Height - yy) / 2.0;
			}

			scaleX = scaleY = scale;

			var matrix = Matrix3x2.Scale((float)scaleX);
			matrix.M31 = (float)(offset.X + rect.X);
			matrix.M32 = (float)(offset.Y + rect.Y);

			if (degrees > 0)
			{
				var m = Matrix3x2.Rotation(degrees);
				m.M31 = (float)width;
				m.M32 = (float)height;
				matrix = Matrix3x2.Multiply(ref matrix, ref m);

				if (degrees != 180)
				{
					m = Matrix3x2.Translation((float)offset.Y, (float)-height);
					matrix = Matrix3x2.Multiply(ref matrix, ref m);
				}
			}
			return matrix;
		}

		internal void DrawContent(C1PrintOptions printOptions, C1DXGraphics graphics, int pageIndex,
			double printerPageWidth, double printerPageHeight, Rect printableArea)
		{
			var page = DocumentSource.GetPage(pageIndex);
			int angle = printOptions.IsTurnOver ? 180 : 0;

			var measureUnits = page.Document.MeasurementUnits;
			double pageWidth = Unit.Convert(page.FullWidth, measureUnits, UnitTypeEnum.Dip);
			double pageHeight = Unit.Convert(page.FullHeight, measureUnits, UnitTypeEnum.Dip);

			var ratioPage = Math.Round(pageWidth / pageHeight, 2);
			var ratioPrint = Math.Round(printableArea.Height / printableArea.Width, 2);
			// Adds a quarter turn when the page's aspect matches the printable area's inverse
			// aspect to two decimals and the printer page agrees within 0.2. Example: page
			// 816x1056, printable area 1000x770 and printer page 1100x850 give 0.77 = 0.77 and
			// 1.294 vs 1.294, so angle gains 90.
			if (ratioPage == ratioPrint && (Math.Abs(pageHeight / pageWidth - printerPageWidth / printerPageHeight) < 0.2))
			{
				angle += 90;
			}

			switch (printOptions.PageScaling)
			{
				case PageScaling.FitToPaper:
					graphics.Context.Transform = AlignInRect(new Rect(0, 0, printerPageWidth, printerPageHeight), pageWidth, pageHeight, angle);
					break;
				case PageScaling.FitToPrintableArea:
					graphics.Context.Transform = AlignInRect(printableArea, pageWidth, pageHeight, angle);
					break;
				default:
					throw new InvalidOperationException();
			}

			var attrs = DrawAttrs.Default;
			page.Draw(graphics, Utils.ZeroPoint, null, null, attrs);
		}

		internal bool PrintPage(C1PrintOptions printOptions, string printerName, DeviceContext rt,
			PrintControl printControl, C1DXGraphics graphics, int pageIndex,
			float printerPageWidthPx, float printerPageHeightPx, Rect printableArea, int pageCount,
			ref int pageNo)
		{
			// Recording into a command list lets the page be added to the print control after
			// EndDraw.
			var commandList = CommandList.Create(rt);
			rt.SetTarget(commandList);
			rt.BeginDraw();

			DrawContent(printOptions, graphics, pageIndex, printerPageWidthPx, printerPageHeightPx, printableArea);

			var ok = rt.EndDraw(true);

			if (ok)
			{
				commandList.Close();
				printControl.AddPage(commandList, new Size2F(printerPageWidthPx, printerPageHeightPx));
			}

			commandList.Dispose();
			pageNo++;
			// Progress runs from 0.2 to 1.0, so page 5 of 10 reports 0.6. A cancel returns false
			// before a failed draw throws.
			if (!OnLongOperation(0.2 + (double)pageNo / pageCount * 0.8, true))
			{
				return false;
			}

			if (!ok)
			{
				throw new Exception(string.Format(Strings.PrintError, printerName));
			}
			return true;
		}
		#endregion
	}
}
