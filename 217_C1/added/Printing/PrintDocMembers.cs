// Engine members 217's own PrintDoc and PrintDocumentBase (src/FenleVel: System.Drawing.Printing's PrintDocument over a
// C1PrintDocument) call and the engine (204's, read under this namespace) lacks, written from those
// callers: whether the document is laid out again for new page settings, the page settings as System.Drawing's and
// taken from them, and a page recorded into a metafile against the printer's graphics (drawn as an image when raster).
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace C1.FenleVel
{
	public partial class C1PrintDocument
	{
		/// <summary>Whether the document is generated again (laid out anew) when its page settings change.</summary>
		public bool Reflowable
		{
			get { return GetFlag(c_flgReflowable); }
			set { SetFlag(c_flgReflowable, value); }
		}
	}

	public partial class C1PageSettings
	{
		/// <summary>
		/// These settings as System.Drawing's on <paramref name="printerSettings"/>: the printer's paper of the same kind
		/// where it has one (else a paper of this size), the orientation and the margins, in hundredths of an inch. The
		/// lengths of page settings are absolute, so <paramref name="document"/> resolves nothing of them.
		/// </summary>
		public PageSettings ToPageSettings(C1PrintDocument document, PrinterSettings printerSettings)
		{
			PageSettings result = printerSettings == null ? new PageSettings() : new PageSettings(printerSettings);
			int width = Utils.Round(_width.ConvertUnit(UnitTypeEnum.InHs));
			int height = Utils.Round(_height.ConvertUnit(UnitTypeEnum.InHs));
			PaperSize paper = null;
			if (printerSettings != null && printerSettings.IsValid && _paperKind != PaperKind.Custom)
			{
				foreach (PaperSize printerPaper in printerSettings.PaperSizes)
				{
					if (printerPaper.Kind == _paperKind)
					{
						paper = printerPaper;
						break;
					}
				}
			}
			result.PaperSize = paper ?? new PaperSize(_paperKind.ToString(), width, height);
			result.Landscape = _landscape;
			result.Margins = new Margins(
				Utils.Round(_leftMargin.ConvertUnit(UnitTypeEnum.InHs)), Utils.Round(_rightMargin.ConvertUnit(UnitTypeEnum.InHs)),
				Utils.Round(_topMargin.ConvertUnit(UnitTypeEnum.InHs)), Utils.Round(_bottomMargin.ConvertUnit(UnitTypeEnum.InHs)));
			return result;
		}

		/// <summary>Takes the paper, orientation and margins of System.Drawing's <paramref name="pageSettings"/>.</summary>
		public void AssignFrom(PageSettings pageSettings)
		{
			AssignFrom(FromPageSettings(pageSettings));
		}
	}

	public sealed partial class Page
	{
		/// <summary>
		/// The page recorded into a metafile of <paramref name="emfType"/> against <paramref name="referenceGraphics"/>'s
		/// device. When <paramref name="raster"/> the page goes in as an image at that device's resolution (on a white
		/// background first when <paramref name="addBgOncePriorToRasterize"/>); so it does too where the metafile's
		/// graphics has no resolution to draw by (libgdiplus).
		/// </summary>
		internal Metafile AsMetafile(Graphics referenceGraphics, EmfType emfType, bool raster, bool addBgOncePriorToRasterize)
		{
			RectangleF frame = new RectangleF(0, 0, _size.Width, _size.Height);
			Metafile metafile;
			System.IntPtr hdc = referenceGraphics.GetHdc();
			try
			{
				metafile = new Metafile(hdc, frame, MetafileFrameUnit.Point, emfType);
			}
			finally
			{
				referenceGraphics.ReleaseHdc(hdc);
			}
			using (Graphics g = Graphics.FromImage(metafile))
			{
				if (!raster && g.DpiX > 0 && g.DpiY > 0)
				{
					Draw(g);
				}
				else
				{
					float dpi = referenceGraphics.DpiX > 0 ? referenceGraphics.DpiX : 96f;
					using (Bitmap image = ToBitmap(dpi))
					{
						g.PageUnit = GraphicsUnit.Point;
						if (addBgOncePriorToRasterize)
							g.FillRectangle(Brushes.White, frame);
						g.DrawImage(image, frame);
					}
				}
			}
			return metafile;
		}
	}
}
