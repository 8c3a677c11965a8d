/*
 * Keeps one document page's state for the viewer pane and draws it. The state is the loaded page,
 * its size in pixels, the element it is shown in and a cached thumbnail. Until the page is loaded,
 * the size comes from the pane's loading placeholder. UpdatePage swaps in the real size once the
 * document source has the page, and UpdateTargetSize passes that size to the PageElement, swapping
 * width and height for 90-degree rotations. HitTest and DrawPage undo the view rotation or add the
 * draw offset, call into the page, and draw a red cross if the page throws.
 */
using System;
using System.Linq;
using BELVIVAN.Bitmap;
using BELVIVAN.Document;
using BELVIVAN.DxToolkit;
using BELVIVAN.Viewer.Resources;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using BELVIVAN.Document.Util;
using ColorF = C1.Util.DX.ColorF;
using FontStyle = C1.Util.DX.DirectWrite.FontStyle;
using SWM = System.Windows.Media;
using SWMC = System.Windows.Media.Color;
using UW = System.Windows;

namespace BELVIVAN.Viewer
{
    // the class contains info and operations about the Page object
    internal class C1PageHolder : IDisposable
    {
        private int _pageIndex;
        private FlexViewerPane _fvp;
        private PageElement _pageElement;
        private C1Page _page;
        /// <summary>
        /// Static, so one lock is shared by every holder, and thumbnail work on all pages runs one
        /// at a time.
        /// </summary>
        private static object _thumbImageLock = new object();
        private C1Bitmap _thumbImage;

        /// <summary>
        /// Unrotated page size in pixels; rotation is applied only when the sizes are passed to the
        /// PageElement or when hit-test points are mapped back.
        /// </summary>
        private float _pageHeight;
        private float _pageWidth;

        internal C1PageHolder(FlexViewerPane fvp, int index)
        {
            _fvp = fvp;
            _pageIndex = index;

            // for rendering feedback
            _pageHeight = (float)_fvp.LoadingPageSizeInternal.Height;
            _pageWidth = (float)_fvp.LoadingPageSizeInternal.Width;

            UpdatePage();
        }
        
        public void Dispose()
        {
            ClearThumbImage();
        }

        internal C1Page Page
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

        internal FlexViewerPane Pane
        {
            get { return _fvp; }
        }

        internal void SetThumbImage(C1Bitmap c1bmp)
        {
            lock (_thumbImageLock)
            {
                _thumbImage = c1bmp;
            }
        }

        internal Bitmap1 GetD2DBitmap(DeviceContext rt)
        {
            Bitmap1 bitmap = null;
            
            // The conversion runs inside the lock so ClearThumbImage cannot dispose the source
            // bitmap while it is being read; returns null when no thumbnail is cached.
            lock (_thumbImageLock)
            {
                if (_thumbImage != null)
                {
                    bitmap = _thumbImage.ToD2DBitmap1(rt);
                }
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
            // Yields null while the source has not loaded this page, and the method then returns
            // false with all sizes left unchanged.
            _page = _fvp.DocumentSourceInternal.GetLoadedPage(_pageIndex);
            if (_page != null)
            {
                // A page with a positive X offset in paginated mode marks the pane as having wide
                // pages.
                if (_page.X > 0 && _fvp.PaginatedInternal)
                    _fvp.HasWidePagesInternal = true;

                var mu = _page.Document.MeasurementUnits;
                _pageHeight = (float)Unit.Convert(_page.FullHeight, mu, UnitTypeEnum.Pixel);
                _pageWidth = (float)Unit.Convert(_page.FullWidth, mu, UnitTypeEnum.Pixel);

                // loading feedback modifiers
                if (!_fvp.LoadingPageSizeUpdated && _fvp.PaginatedInternal)
                {
                    _fvp.LoadingPageSizeUpdated = true;
                    var lps = _fvp.LoadingPageSizeInternal;
                    lps.Width = (int)Math.Round(_pageWidth);
                    _fvp.LoadingPageSize = lps;

                    var holders = _fvp.PageHolders;
                    for (int i = 0; i < holders.Count; i++)
                    {
                        var holder = holders[i];
                        if (holder._page == null)
                        {
                            holder._pageWidth = (float)lps.Width;
                            holder.UpdateTargetSize();
                        }
                    }
                }

                UpdateTargetSize();

                // The thumbnail panel is repainted only when it is active, so the new size shows
                // there.
                if (_fvp.ThumbViewActiveInternal)
                {
                    _fvp.ThumbPanel.Invalidate();
                }
                return true;
            }
            return false;
        }

        internal void UpdateTargetSize()
        {
            // In paginated mode sizing depends on rotation and also invalidates the element;
            // otherwise the unrotated size is set without invalidating.
            if (_fvp.PaginatedInternal)
            {
                UpdateSizeForRotatedView();
                return;
            }

            if (_pageElement != null)
            {
                _pageElement.TargetWidth = _pageWidth;
                _pageElement.TargetHeight = _pageHeight;
            }
        }

        internal void UpdateSizeForRotatedView()
        {
            PageElement pageElement = _pageElement;
            if (pageElement != null)
            {
                // For example, an 816x1056 page gets a 1056x816 target when rotated 90 degrees
                // either way; a value not listed leaves the target unchanged but still
                // invalidates.
                switch (_fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                    case FlexViewerRotateView.Rotation180:
                        pageElement.TargetWidth = _pageWidth;
                        pageElement.TargetHeight = _pageHeight;
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        pageElement.TargetWidth = _pageHeight;
                        pageElement.TargetHeight = _pageWidth;
                        break;
                }
                pageElement.Invalidate();
            }
        }

        internal HitTestInfo HitTest(double x, double y)
        {
            HitTestInfo hti = new HitTestInfo();
            bool tested = false;
            if (_page != null)
            {
                // starting from here x/y is in pixels
                switch (_fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        var m = y; y = _pageHeight - x; x = m;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        var n = _pageWidth - y; y = x; x = n;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        x = _pageWidth - x;
                        y = _pageHeight - y;
                        break;
                }

                // starting from here x/y is in page's MeasurementUnits
                var mu = _page.Document.MeasurementUnits;
                if (mu != UnitTypeEnum.Pixel)
                {
                    x = Unit.Convert(x, UnitTypeEnum.Pixel, mu);
                    y = Unit.Convert(y, UnitTypeEnum.Pixel, mu);
                }

                try
                {
                    // A failure is reported through the pane's OperationError path and then falls
                    // through to the plain bounds test below.
                    hti = _page.HitTest(_fvp.Graphics, new UW.Point(x, y));
                    tested = true;
                }
                catch (Exception exc) // some old RT file may fail for textlayout
                {
                    _fvp.OnOperationError(new OperationErrorEventArgs(_fvp, exc, FlexViewerErrorOperation.Unexpected));
                }
            }
            // Reached when no page is loaded or the page hit test threw; only PageArea is set in
            // this case.
            if (!tested)
            {
                // since we cached page size it is ok to determine page area here
                if (x >= 0 && x <= _pageWidth && y >= 0 && y <= _pageHeight)
                {
                    hti.PageArea = PageArea.Page;
                }
                else
                {
                    hti.PageArea = PageArea.Outside;
                }
            }
            return hti;
        }

        /// <summary>
        /// Expects a loaded page, since _page is used without a null check; the thumbnail is drawn
        /// at origin with no clip.
        /// </summary>
        internal void DrawThumb(DeviceContext rt)
        {
            var graphics = _fvp.ThumbExtraGraphics;
            if (_fvp.SsrsModeInternal && _fvp.PaginatedInternal)
            {
                graphics.FillColor = new ColorF(_fvp.PageFillColor);
            }
            graphics.InitContext(rt);
            try
            {
                _page.Draw(graphics, new UW.Point(0, 0), default(UW.Rect?), _fvp);
            }
            catch
            {
                rt.Clear(ColorF.White);
                SolidColorBrush redBrush = rt.CreateSolidColorBrush(ColorF.Red);
                Point2F p1 = new Point2F(0, 0);
                Point2F p2 = new Point2F(_pageWidth, _pageHeight);
                rt.DrawLine(p1, p2, redBrush);
                p1 = new Point2F(_pageWidth, 0);
                p2 = new Point2F(0, _pageHeight);
                rt.DrawLine(p1, p2, redBrush);
                redBrush.Dispose();
            }
            graphics.CleanUpContext();
        }

        internal void DrawPage(bool gdiCompatible, DeviceContext rt, IDxHostControl hc, ref C1.Util.DX.RectF clipRect,
            float x, float y)
        {
            if (_page != null)
            {
                var graphics = _fvp.Graphics;
                // The previous GDI-compatible setting is saved and restored after drawing, so this
                // call's choice does not leak to later draws. A GDI-compatible request skips the
                // SSRS fill colour.
                var gcc = graphics.GdiCompatibleContext;
                if (gdiCompatible)
                {
                    graphics.GdiCompatibleContext = true;
                }
                else if (_fvp.SsrsModeInternal && _fvp.PaginatedInternal)
                {
                    graphics.FillColor = new ColorF(_fvp.PageFillColor);
                }
                graphics.InitContext(rt);
                try
                {
                    // Draws at offset (x, y) and is clipped to clipRect.
                    _page.Draw(graphics, new UW.Point(x, y), clipRect.ToRect(), _fvp);
                }
                catch (Exception exc) // some old RT file may fail for textlayout
                {
                    // Uses the host control's shared brush and only changes its colour, so it is
                    // not disposed here. The clip area is cleared, a red cross is drawn over the
                    // page and the exception text is drawn in black.
                    var redBrush = hc.SolidBrush;
                    redBrush.SetColor(ColorF.White);
                    rt.FillRectangle(clipRect, redBrush);
                    redBrush.SetColor(ColorF.Red);
                    Point2F p1 = new Point2F(x, y);
                    Point2F p2 = new Point2F(x + _pageWidth, y + _pageHeight);
                    rt.DrawLine(p1, p2, redBrush);
                    p1 = new Point2F(x + _pageWidth, y);
                    p2 = new Point2F(x, y + _pageHeight);
                    rt.DrawLine(p1, p2, redBrush);
                    redBrush.SetColor(ColorF.Black);
                    var textLayout = CreateErrorTextLayout(exc);
                    rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f + x, y), textLayout, redBrush);
                    textLayout.Dispose();
                }
                graphics.CleanUpContext();
                graphics.GdiCompatibleContext = gcc;
            }
            else
            {
                // The result is not awaited; the page is drawn as loaded on a later pass once
                // UpdatePage finds it.
                _fvp.DocumentSourceInternal.GetPageAsync(_pageIndex); // let source cache page, also from the current thread

                // A fully transparent loading colour, alpha 0, turns the loading text off.
                if (_fvp.LoadingPageForeColor.A != 0)
                {
                    // Reads IndependentResources only for the getter's side effect; the value is
                    // discarded.
                    _ = ((IDxHostControl)_fvp).IndependentResources;
                    var loadingLayout = CreateLoadingTextLayout();
                    loadingLayout.SetReadingDirection(!_pageElement.RightToLeft ?
                        ReadingDirection.LeftToRightThenTopToBottom : ReadingDirection.RightToLeftThenTopToBottom);
                    var redBrush = hc.SolidBrush;
                    redBrush.SetColor(new ColorF(_fvp.LoadingPageForeColor));
                    rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f + x, y), loadingLayout, redBrush);
                    loadingLayout.Dispose();
                }
            }
        }

        private TextLayout1 CreateErrorTextLayout(Exception ex)
        {
            var rt = ((IDxHostControl)_fvp).DWFactory;
            var locale = System.Globalization.CultureInfo.CurrentUICulture;
            // Size in points converted to DIPs at 96 per inch over 72 points per inch: 13 pt gives
            // about 17.33. The layout box is 90% of the page width, and callers place it at a 5%
            // left inset, so centred text sits in the middle of the page.
            var txtFmt = rt.CreateTextFormat("Segoe UI", null, FontWeight.Normal, FontStyle.Normal, FontStretch.Normal, 13 * 96f / 72f,
                locale.Name);
            // The full ToString text is shown, including the exception type and stack trace when
            // present.
            var txt = ex.ToString();
            var loadingLayout = TextLayout1.Create(rt, txt, txtFmt, _pageWidth * 0.9f, _pageHeight);
            // The format is only needed to build the layout; the caller must dispose the returned
            // layout.
            txtFmt.Dispose();
            loadingLayout.SetTextAlignment(TextAlignment.Center);
            loadingLayout.SetParagraphAlignment(ParagraphAlignment.Center);
            loadingLayout.SetReadingDirection(_pageElement.RightToLeft ?
                ReadingDirection.RightToLeftThenTopToBottom : ReadingDirection.LeftToRightThenTopToBottom);
            return loadingLayout;
        }

        private TextLayout1 CreateLoadingTextLayout()
        {
            var rt = ((IDxHostControl)_fvp).DWFactory;
            var locale = System.Globalization.CultureInfo.CurrentUICulture;
            // 14 pt gives about 18.67 DIPs. Reading direction is left to the caller, which sets it
            // from the page element.
            var txtFmt = rt.CreateTextFormat("Segoe UI", null, FontWeight.Normal, FontStyle.Normal, FontStretch.Normal, 14 * 96f / 72f,
                locale.Name);
            // The page number shown is one-based: index 0 is shown as 1.
            var loading = string.Format(locale, Resources.Resources.PageLoadingFmt, _pageIndex + 1);
            var loadingLayout = TextLayout1.Create(rt, loading, txtFmt, _pageWidth * 0.9f, _pageHeight);
            txtFmt.Dispose();
            loadingLayout.SetTextAlignment(TextAlignment.Center);
            loadingLayout.SetParagraphAlignment(ParagraphAlignment.Center);
            return loadingLayout;
        }
    }
}
