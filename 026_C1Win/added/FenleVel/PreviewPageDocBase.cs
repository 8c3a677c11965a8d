using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
	// The page of a document the pane shows as a metafile of the engine's page, in no part, written from
	// its caller (PreviewPageMultiDoc in src/BELVIVAN/C1Viewer/DocumentHandlerMultiDoc.cs: made from the document, the
	// page's index and the smoothing of the pane's compatibility options; MakeMetafile overridden, GetImage and
	// RefreshImage called through). The metafile is made on first use and kept until RefreshImage. libgdiplus records no
	// drawing into a metafile (Mono), so where a metafile is found to keep nothing drawn into it the page is drawn into a
	// bitmap at the screen's resolution instead, as the C1PrintDocument handler's pages are.

	/// <summary>A preview page drawn from a page of a <see cref="C1PrintDocument"/> or <see cref="C1MultiDocument"/>.</summary>
	public abstract class PreviewPageDocBase : PreviewPageBase
	{
		private readonly object _document;
		private readonly int _pageIdx;
		private readonly SmoothingMode _smoothingMode;
		private Image _image;

		/// <summary>The page at <paramref name="pageIdx"/> (among all pages) of <paramref name="document"/>.</summary>
		protected PreviewPageDocBase(object document, int pageIdx, SmoothingMode smoothingMode)
		{
			if (!(document is C1PrintDocument) && !(document is C1MultiDocument))
				throw new ArgumentException(string.Format(Strings.DocumentHandler.UnsupportedDocument, document == null ? "null" : document.GetType().FullName), "document");
			_document = document;
			_pageIdx = pageIdx;
			_smoothingMode = smoothingMode;
		}

		/// <summary>The document the page is of.</summary>
		protected object Document
		{
			get { return _document; }
		}

		/// <summary>The index of the page among the document's pages.</summary>
		protected int PageIndex
		{
			get { return _pageIdx; }
		}

		/// <summary>The engine's page.</summary>
		protected Page GetPage()
		{
			C1MultiDocument multiDocument = _document as C1MultiDocument;
			if (multiDocument != null)
				return multiDocument.GetPages()[_pageIdx];
			return ((C1PrintDocument)_document).Pages[_pageIdx];
		}

		/// <summary>
		/// The page drawn into a new metafile with the page's smoothing, on white; <paramref name="renderInputControls"/>
		/// asks for the input controls to be drawn too (this engine lays out none).
		/// </summary>
		protected virtual Metafile MakeMetafile(bool renderInputControls)
		{
			PageDrawParams pdp = new PageDrawParams();
			pdp.SmoothingMode = _smoothingMode;
			pdp.RenderInputControls = renderInputControls;
			pdp.Whiten = true;
			return GetPage().AsMetafile(pdp);
		}

		public override Image GetImage(bool renderInputControls)
		{
			if (_image == null)
				_image = MetafileRecording.KeepsDrawing ? (Image)MakeMetafile(renderInputControls) : GetPage().ToBitmap(GraphicsUtils.ScreenDpiX);
			return _image;
		}

		public override void RefreshImage()
		{
			Dispose();
		}

		public override void Dispose()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}
	}
}
