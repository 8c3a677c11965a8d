/*
 * Tracks one page slot of the pane: its index, the page once it is loaded, its size in DIPs, its
 * layout element and an optional thumbnail bitmap. Until the page arrives, the size comes from the
 * pane's LoadingPageSize. UpdatePage pulls the page from the document source, and the first load
 * in paginated mode resets the width of every holder whose page is still missing. Sizes reach the
 * PageElement through UpdateTargetSize, with width and height swapped for quarter-turn rotations
 * in paginated mode. HitTest maps view points back through the rotation into document units, and
 * DrawPage draws the page, an error cross with the exception text, or a loading message after
 * requesting the page.
 */
extern alias C1WinBitmap; // 232's C1.Win.Bitmap, referenced under an alias so that its namespace does not hide GDI+'s Bitmap
using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Util.DX;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.DxToolkit;
using D2D = C1.Util.DX.Direct2D;
using DW = C1.Util.DX.DirectWrite;

namespace C1.Win.FlexViewer
{
	internal class C1PageHolder : IDisposable
	{
		private int _pageIndex;
		private SelbeVexPane _fvp;
		private PageElement _pageElement;
		private C1.Win.Document.C1Page _page;
		/// <summary>
		/// Static, so one lock serializes thumbnail access across every holder, not just this one.
		/// </summary>
		private static object _thumbImageLock = new object();
		private C1WinBitmap::C1.Win.Bitmap.C1Bitmap _thumbImage;
		/// <summary>
		/// Width and height are in DIPs and unrotated; they hold the placeholder size until
		/// UpdatePage finds a loaded page.
		/// </summary>
		private float _pageHeight;
		private float _pageWidth;

		internal C1PageHolder(SelbeVexPane fvp, int index)
		{
			_fvp = fvp;
			_pageIndex = index;
			// Placeholder size only; UpdatePage overwrites it once the page is loaded.
			_pageHeight = _fvp.LoadingPageSize.Height;
			_pageWidth = _fvp.LoadingPageSize.Width;
			UpdatePage();
		}

		public void Dispose()
		{
			ClearThumbImage();
		}

		internal C1.Win.Document.C1Page Page
		{
			get { return _page; }
		}

		internal int PageIndex
		{
			get { return _pageIndex; }
		}

		internal float PageWidth
		{
			get { return _pageWidth; }
		}

		internal float PageHeight
		{
			get { return _pageHeight; }
		}

		internal PageElement PageElement
		{
			get { return _pageElement; }
			set { _pageElement = value; }
		}

		internal SelbeVexPane Pane
		{
			get { return _fvp; }
		}

		internal void SetThumbImage(C1WinBitmap::C1.Win.Bitmap.C1Bitmap c1bmp)
		{
			lock (_thumbImageLock)
			{
				_thumbImage = c1bmp;
			}
		}

		internal D2D.Bitmap1 GetD2DBitmap(D2D.DeviceContext rt)
		{
			D2D.Bitmap1 bitmap = null;
			lock (_thumbImageLock)
			{
				if (_thumbImage != null)
					bitmap = _thumbImage.ToD2DBitmap1(rt, D2D.BitmapOptions.None);
			}
			return bitmap;
		}

		internal void ClearThumbImage()
		{
			lock (_thumbImageLock)
			{
				if (_thumbImage != null)
				{
					_thumbImage.Dispose();
					_thumbImage = null;
				}
			}
		}

		internal bool UpdatePage()
		{
			// A loaded page is kept, so later calls return true without asking the source again.
			if (_page != null)
				return true;

			_page = _fvp.DocumentSource.GetLoadedPage(_pageIndex);
			// No loaded page yet: returns false and keeps the placeholder size, so the caller can
			// retry later.
			if (_page == null)
				return false;

			if (_page.X > 0 && _fvp.Paginated)
				_fvp.HasWidePages = true;

			// Page sizes are in the document's measurement units and are converted to DIPs, the
			// unit used by every other size in this class.
			UnitTypeEnum units = _page.Document.MeasurementUnits;
			_pageHeight = (float)Unit.Convert(_page.FullHeight, units, UnitTypeEnum.Dip);
			_pageWidth = (float)Unit.Convert(_page.FullWidth, units, UnitTypeEnum.Dip);

			// Runs once per pane in paginated mode. The first loaded page's width is rounded, for
			// example 612.4 to 612, and given to every holder still without a page so placeholders
			// match real pages. The placeholder height is kept.
			if (!_fvp.LoadingPageSizeUpdated && _fvp.Paginated)
			{
				_fvp.LoadingPageSizeUpdated = true;
				System.Drawing.Size loadingSize = _fvp.LoadingPageSize;
				loadingSize.Width = (int)Math.Round(_pageWidth);
				_fvp.LoadingPageSize = loadingSize;
				List<C1PageHolder> holders = _fvp.PageHolders;
				for (int i = 0; i < holders.Count; i++)
				{
					C1PageHolder holder = holders[i];
					if (holder._page == null)
					{
						holder._pageWidth = loadingSize.Width;
						holder.UpdateTargetSize();
					}
				}
			}

			// Sizes the layout element even when nothing has a PageElement yet; UpdateTargetSize
			// and UpdateSizeForRotatedView both skip a null element.
			UpdateTargetSize();
			if (_fvp.ThumbViewActive)
				_fvp.ThumbPanel.Invalidate();
			return true;
		}

		internal void UpdateTargetSize()
		{
			// Rotation is applied only in paginated mode; otherwise the element always gets the
			// unrotated size.
			if (_fvp.Paginated)
			{
				UpdateSizeForRotatedView();
				return;
			}
			if (_pageElement != null)
			{
				_pageElement.TargetHeight = _pageHeight;
				_pageElement.TargetWidth = _pageWidth;
			}
		}

		internal void UpdateSizeForRotatedView()
		{
			PageElement element = _pageElement;
			if (element == null)
				return;

			// A rotation value not listed here leaves the target size as it was, but the element
			// is still invalidated.
			switch (_fvp.EffectiveRotateView)
			{
				case FlexViewerRotateView.NoRotation:
				case FlexViewerRotateView.Rotation180:
					element.TargetHeight = _pageHeight;
					element.TargetWidth = _pageWidth;
					break;
				case FlexViewerRotateView.Rotation90Clockwise:
				case FlexViewerRotateView.Rotation90CounterClockwise:
					element.TargetHeight = _pageWidth;
					element.TargetWidth = _pageHeight;
					break;
			}
			element.Invalidate();
		}

		/// <summary>
		/// x and y are DIPs in the rotated view of the page. They are turned back into unrotated
		/// page coordinates and then into document units before the page's own hit test runs.
		/// </summary>
		internal HitTestInfo HitTest(double x, double y)
		{
			HitTestInfo result = new HitTestInfo();
			bool tested = false;
			if (_page != null)
			{
				switch (_fvp.EffectiveRotateView)
				{
					// Example for a 600 by 800 page: the view point (100, 50) becomes (50, 800 -
					// 100) = (50, 700).
					case FlexViewerRotateView.Rotation90Clockwise:
					{
						double tmp = y;
						y = _pageHeight - x;
						x = tmp;
						break;
					}
					case FlexViewerRotateView.Rotation90CounterClockwise:
					{
						double tmp = _pageWidth - y;
						y = x;
						x = tmp;
						break;
					}
					// Example for a 600 by 800 page: (100, 50) becomes (500, 750).
					case FlexViewerRotateView.Rotation180:
						x = _pageWidth - x;
						y = _pageHeight - y;
						break;
				}

				UnitTypeEnum units = _page.Document.MeasurementUnits;
				if (units != UnitTypeEnum.Dip)
				{
					x = Unit.Convert(x, UnitTypeEnum.Dip, units);
					y = Unit.Convert(y, UnitTypeEnum.Dip, units);
				}

				// Errors are reported through the pane's OnOperationError instead of being thrown,
				// and the bounds check below supplies the result.
				try
				{
					result = _page.HitTest(_fvp.Graphics, new C1.Win.Interop.Point(x, y));
					tested = true;
				}
				catch (Exception ex)
				{
					_fvp.OnOperationError(new OperationErrorEventArgs(_fvp, ex, FlexViewerErrorOperation.Unexpected));
				}
			}

			// Used when there is no page or its hit test failed. The edges count as inside the
			// body.
			if (!tested)
			{
				if (x >= 0 && x <= _pageWidth && y >= 0 && y <= _pageHeight)
					result.PageArea = PageArea.PageBody;
				else
					result.PageArea = PageArea.None;
			}
			return result;
		}

		internal void DrawThumb(D2D.DeviceContext rt)
		{
			C1DXGraphics graphics = _fvp.ThumbExtraGraphics;
			if (_fvp.SsrsMode && _fvp.Paginated)
				graphics.FillColor = new ColorF(_fvp.PageFillColor);
			graphics.InitContext(rt);
			try
			{
				// Draws the whole page at the origin with no clip rectangle.
				_page.Draw(graphics, new C1.Win.Interop.Point(0, 0), null, _fvp, DrawAttrs.Default);
			}
			catch
			{
				rt.Clear(ColorF.White);
				D2D.SolidColorBrush brush = rt.CreateSolidColorBrush(ColorF.Red, null);
				Point2F p1 = new Point2F(0f, 0f);
				Point2F p2 = new Point2F(_pageWidth, _pageHeight);
				rt.DrawLine(p1, p2, brush);
				p1 = new Point2F(_pageWidth, 0f);
				p2 = new Point2F(0f, _pageHeight);
				rt.DrawLine(p1, p2, brush);
				brush.Dispose();
			}
			graphics.CleanUpContext();
		}

		internal void DrawPage(bool gdiCompatible, D2D.DeviceContext rt, IDxHostControl hc, ref RectF clipRect, float x, float y)
		{
			if (_page != null)
			{
				C1DXGraphics graphics = _fvp.Graphics;
				// The pane's graphics are shared, so the GDI-compatible flag is saved here and
				// restored after drawing.
				bool oldGdiCompatible = graphics.GdiCompatibleContext;
				// When gdiCompatible is set, the fill-color override is skipped.
				if (gdiCompatible)
					graphics.GdiCompatibleContext = true;
				else if (_fvp.SsrsMode && _fvp.Paginated)
					graphics.FillColor = new ColorF(_fvp.PageFillColor);
				graphics.InitContext(rt);
				try
				{
					_page.Draw(graphics, new C1.Win.Interop.Point(x, y), clipRect.ToRect(), _fvp, DrawAttrs.Default);
				}
				catch (Exception ex)
				{
					// The brush belongs to the host control and is only recolored here. The text
					// layout is created here and disposed here.
					D2D.SolidColorBrush brush = hc.SolidBrush;
					brush.SetColor(ColorF.White);
					rt.FillRectangle(clipRect, brush);
					brush.SetColor(ColorF.Red);
					Point2F p1 = new Point2F(x, y);
					Point2F p2 = new Point2F(x + _pageWidth, y + _pageHeight);
					rt.DrawLine(p1, p2, brush);
					p1 = new Point2F(x + _pageWidth, y);
					p2 = new Point2F(x, y + _pageHeight);
					rt.DrawLine(p1, p2, brush);
					brush.SetColor(ColorF.Black);
					DW.TextLayout1 layout = CreateErrorTextLayout(ex);
					// The text starts 5% in from the page's left edge and its layout is 90% of the
					// page wide, so it is centred in the middle band.
					rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f + x, y), layout, brush, D2D.DrawTextOptions.None);
					layout.Dispose();
				}
				graphics.CleanUpContext();
				graphics.GdiCompatibleContext = oldGdiCompatible;
				return;
			}

			// No page yet: an asynchronous load is requested on each paint of the placeholder.
			_fvp.DocumentSource.GetPageAsync(_pageIndex);
			// A fully transparent loading color skips drawing the loading text.
			if (_fvp.LoadingPageForeColor.A != 0)
			{
				_ = ((IDxHostControl)_fvp).IndependentResources;
				DW.TextLayout1 layout = CreateLoadingTextLayout();
				layout.SetReadingDirection(_pageElement.RightToLeft ? DW.ReadingDirection.RightToLeft : DW.ReadingDirection.LeftToRight);
				D2D.SolidColorBrush brush = hc.SolidBrush;
				brush.SetColor(new ColorF(_fvp.LoadingPageForeColor));
				rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f + x, y), layout, brush, D2D.DrawTextOptions.None);
				layout.Dispose();
			}
		}

		private DW.TextLayout1 CreateErrorTextLayout(Exception ex)
		{
			System.Drawing.Font font = _fvp.GetLoadingPageFont();
			DW.Factory1 factory = ((IDxHostControl)_fvp).DWFactory;
			CultureInfo culture = CultureInfo.CurrentUICulture;
			// The font size is converted from points to DIPs; for example, 12 points at a DpiY of
			// 96 gives 12 * 96 / 72 = 16.
			DW.TextFormat format = factory.CreateTextFormat(
				font.FontFamily.Name,
				null,
				font.Bold ? DW.FontWeight.Bold : DW.FontWeight.Normal,
				font.Italic ? DW.FontStyle.Italic : DW.FontStyle.Normal,
				DW.FontStretch.Normal,
				font.SizeInPoints * DxConst.DpiY / 72f,
				culture.Name);
			// The layout box is 90% of the page width by the full page height, and text is centred
			// in it both ways.
			DW.TextLayout1 layout = DW.TextLayout1.Create(factory, ex.ToString(), format, _pageWidth * 0.9f, _pageHeight);
			format.Dispose();
			layout.SetTextAlignment(DW.TextAlignment.Center);
			layout.SetParagraphAlignment(DW.ParagraphAlignment.Center);
			layout.SetReadingDirection(_pageElement.RightToLeft ? DW.ReadingDirection.RightToLeft : DW.ReadingDirection.LeftToRight);
			return layout;
		}

		private DW.TextLayout1 CreateLoadingTextLayout()
		{
			System.Drawing.Font font = _fvp.GetLoadingPageFont();
			DW.Factory1 factory = ((IDxHostControl)_fvp).DWFactory;
			CultureInfo culture = CultureInfo.CurrentUICulture;
			DW.TextFormat format = factory.CreateTextFormat(
				font.FontFamily.Name,
				null,
				font.Bold ? DW.FontWeight.Bold : DW.FontWeight.Normal,
				font.Italic ? DW.FontStyle.Italic : DW.FontStyle.Normal,
				DW.FontStretch.Normal,
				font.SizeInPoints * DxConst.DpiY / 72f,
				culture.Name);
			// The index is zero-based, so page 1 is shown for index 0.
			string text = string.Format(culture, _fvp.MiscStrings.PageLoadingFmt, _pageIndex + 1);
			DW.TextLayout1 layout = DW.TextLayout1.Create(factory, text, format, _pageWidth * 0.9f, _pageHeight);
			format.Dispose();
			layout.SetTextAlignment(DW.TextAlignment.Center);
			layout.SetParagraphAlignment(DW.ParagraphAlignment.Center);
			return layout;
		}
	}
}
