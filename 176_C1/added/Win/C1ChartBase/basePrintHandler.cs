// basePrintHandler: prints the chart through a PrintDocument; used by baseChart and held by no file.
// Written from baseChart's calls (PrintCtrl overloads, PageSetup, PrintSetup, PrintDialogUsage,
// ImageAttributes) and its DrawWithPrinter(Graphics, Rectangle, SizeF) draw function.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	internal class basePrintHandler
	{
		internal delegate void DrawFunction(Graphics g, Rectangle r, SizeF drawFactor);

		Control _ctrl;
		DrawFunction _draw;
		PrintDocument _doc = new PrintDocument();
		PrintScaleEnum _scaling;
		Rectangle _rect;
		bool _bitmap;

		internal ImageAttributes ImageAttributes;
		internal bool PrintDialogUsage = true;

		internal basePrintHandler(Control ctrl, DrawFunction draw)
		{
			_ctrl = ctrl;
			_draw = draw;
			_doc.PrintPage += new PrintPageEventHandler(OnPrintPage);
		}

		internal void PrintCtrl() { PrintCtrl(PrintScaleEnum.Zoom); }
		internal void PrintCtrl(PrintScaleEnum scaling) { PrintCtrl(scaling, Rectangle.Empty); }
		internal void PrintCtrl(PrintScaleEnum scaling, Rectangle r) { PrintCtrl(scaling, r, null); }
		internal void PrintCtrl(PrintScaleEnum scaling, Rectangle r, PageSettings ps) { PrintCtrl(scaling, r, ps, false); }

		/// <summary>
		/// Prints the chart into r on the page (the margin bounds when r is empty): at its screen size
		/// (None), filling the area (Stretch) or as large as fits keeping its proportions (Zoom).
		/// </summary>
		internal void PrintCtrl(PrintScaleEnum scaling, Rectangle r, PageSettings ps, bool bitmap)
		{
			_scaling = scaling;
			_rect = r;
			_bitmap = bitmap;
			if (ps != null)
				_doc.DefaultPageSettings = ps;
			if (PrintDialogUsage && !ShowDialog(new PrintDialog()))
				return;
			_doc.Print();
		}

		internal void PageSetup() { ShowDialog(new PageSetupDialog()); }
		internal void PrintSetup() { ShowDialog(new PrintDialog()); }

		bool ShowDialog(CommonDialog dlg)
		{
			using (dlg)
			{
				if (dlg is PrintDialog)
					((PrintDialog)dlg).Document = _doc;
				else
					((PageSetupDialog)dlg).Document = _doc;
				return dlg.ShowDialog() == DialogResult.OK;
			}
		}

		void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			Size cs = _ctrl.ClientSize;
			Rectangle area = _rect.IsEmpty ? e.MarginBounds : _rect;
			SizeF f = new SizeF(1, 1);
			if (_scaling == PrintScaleEnum.Stretch)
				f = new SizeF((float)area.Width / cs.Width, (float)area.Height / cs.Height);
			else if (_scaling == PrintScaleEnum.Zoom)
			{
				float z = Math.Min((float)area.Width / cs.Width, (float)area.Height / cs.Height);
				f = new SizeF(z, z);
			}
			Rectangle dest = new Rectangle(area.Location, new Size((int)(cs.Width * f.Width), (int)(cs.Height * f.Height)));
			if (_bitmap)
			{
				using (Bitmap bmp = new Bitmap(cs.Width, cs.Height))
				{
					using (Graphics g = Graphics.FromImage(bmp))
						_draw(g, new Rectangle(Point.Empty, cs), new SizeF(1, 1));
					e.Graphics.DrawImage(bmp, dest, 0, 0, cs.Width, cs.Height, GraphicsUnit.Pixel, ImageAttributes);
				}
			}
			else
				_draw(e.Graphics, dest, f);
			e.HasMorePages = false;
		}
	}
}
