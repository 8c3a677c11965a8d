/*
 * Lays out page previews as a grid of rows and columns. _updatePageDescs gets the page matrix size
 * from the document handler and computes a preview size for each occupied cell. It takes the
 * widest size per column and the tallest per row, then centers each page in its cell with page
 * padding between cells and side padding around the edges. The result is _pageDescs,
 * _maxPreviewWidths and the total _maxSize. With append, rows already laid out are kept and only
 * the last old row and the rows after it are computed. _updateSinglePageDesc rebuilds one
 * descriptor in place when its size is unchanged, and _calcPreviewSize chooses between the printer
 * page size and the document's page bounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using C1.FenleVel;
using C1.Win.FenleVel.Properties;

namespace C1.Win.FenleVel
{
    public partial class FenleVelPane
    {
        void C1.FenleVel.ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }

        #region Internal fields and properties

        private void _updatePageDescs()
        {
            _updatePageDescs(false);
        }
        private void _updatePageDescs(bool append)
        {
            _inPageLayout++;
            if (this.PageLayout == PageLayoutEnum.Single)
            {
                Cols = 1;
            }
            else if (this.PageLayout == PageLayoutEnum.Facing)
            {
                Cols = 2;
            }
            Size pageMatrixSize = _docHandler.GetPageMatrixSize();
            // For Single layout, Cols is overwritten with the matrix width, never less than 1.
            if(this.PageLayout == PageLayoutEnum.Single)
                Cols = Math.Max(1, pageMatrixSize.Width);
            // Append falls back to a full layout when the column count changed or fewer than two
            // rows exist, because appending reads the row above the last one.
            if (_pageDescs.GetLength(1) != pageMatrixSize.Width || _pageDescs.GetLength(0) < 2)
                append = false;
            int sideRowIdx = append ? (_pageDescs.GetLength(0) - 1) : 0;
            int pageIdx = 0, top = 0;
            if (append)
            {
                // The next page index continues after the last page found in the row above. The
                // new top is the lowest preview bottom in that row, rounded, plus page padding;
                // for example, bottoms of 410.4 and 398 give 410 plus padding.
                for (int sideIdx = 0; sideIdx < this.Cols; sideIdx++)
                {
                    FenleVelPane.PageDesc prev = _pageDescs[sideRowIdx - 1, sideIdx];
                    if (prev != null)
                    {
                        pageIdx = prev.PageIdx;
                        top = (int)Math.Round(Math.Max(top, prev.PreviewRect.Bottom));
                    }
                }
                pageIdx++;
                top += this.PagesPaddingCurr.Height;
            }
            else
            {
                pageIdx = 0;
                top = this.SidesPadding.Height;
            }
            // Holds sizes for the recomputed rows only, offset by sideRowIdx. Cells with no page
            // get SizeF.Empty and receive a null descriptor below.
            SizeF[,] matrix = new SizeF[pageMatrixSize.Height - sideRowIdx, pageMatrixSize.Width];
            int p = pageIdx;
            for (int yi = sideRowIdx; yi < pageMatrixSize.Height; yi++)
            {
                for (int xi = 0; xi < pageMatrixSize.Width; xi++)
                {
                    if (_docHandler.TestPageAtMatrixPos(this, new Point(xi, yi), pageMatrixSize))
                    {
                        matrix[yi - sideRowIdx, xi] = _calcPreviewSize(p++);
                    }
                    else
                    {
                        matrix[yi - sideRowIdx, xi] = SizeF.Empty;
                    }
                }
            }
            int[] lhias = new int[pageMatrixSize.Height - sideRowIdx];
            // When appending, column widths start from the previous maxima so kept rows stay
            // aligned. Any recomputed cell whose width differs from its column's stored width,
            // empty cells included, sets wiasRecalc.
            int[] lwias = append ? _maxPreviewWidths : new int[pageMatrixSize.Width];
            bool wiasRecalc = false;
            for (int yi = 0; yi < lhias.Length; yi++)
            {
                for (int xi = 0; xi < lwias.Length; xi++)
                {
                    if (!wiasRecalc && append)
                        wiasRecalc = lwias[xi] != matrix[yi, xi].Width;
                    lwias[xi] = (int)Math.Max(lwias[xi], matrix[yi, xi].Width);
                    lhias[yi] = (int)Math.Max(lhias[yi], matrix[yi, xi].Height);
                }
            }

            if (!append)
            {
                _pagesFitPaper = true;
                _allPagesSameSize = true;
                _pageDescs = new PageDesc[pageMatrixSize.Height, pageMatrixSize.Width];
            }
            else
            {
                PageDesc[,] old = _pageDescs;
                _pageDescs = new PageDesc[pageMatrixSize.Height, pageMatrixSize.Width];
                // Array.Copy walks a 2-D array in row-major order, so sideRowIdx times the width
                // copies exactly the kept rows. For example, with 5 rows, 2 columns and sideRowIdx
                // 4, it copies 8 elements, rows 0 to 3.
                Array.Copy(old, 0, _pageDescs, 0, sideRowIdx * pageMatrixSize.Width);
            }
            if (wiasRecalc)
            {
                // Kept rows are re-centered horizontally in the possibly widened columns. Their
                // vertical positions stay as they were.
                for (int yi = 0; yi < sideRowIdx; yi++)
                {
                    int left = this.SidesPadding.Width;
                    for (int xi = 0; xi < pageMatrixSize.Width; xi++)
                    {
                        FenleVelPane.PageDesc pd = _pageDescs[yi, xi];
                        if (pd != null)
                        {
                            pd.PreviewRect.X = left + (lwias[xi] - pd.PreviewRect.Width) / 2f;
                        }
                        left += lwias[xi] + this.PagesPaddingCurr.Width;
                    }
                }
            }

            int top2 = top;
            Size prevPageSize = Size.Empty;
            for (int yi = sideRowIdx; yi < pageMatrixSize.Height; yi++)
            {
                int left = this.SidesPadding.Width;
                for (int xi = 0; xi < pageMatrixSize.Width; xi++)
                {
                    FenleVelPane.PageDesc pd = null;
                    if (!matrix[yi - sideRowIdx, xi].IsEmpty)
                    {
                        Rectangle rpv = new Rectangle(left, top2,
                            lwias[xi], lhias[yi - sideRowIdx]);
                        pd = _makePageDesc(pageIdx++);
                        pd.PreviewRect = DrawingUtil.CenterRect(matrix[yi - sideRowIdx, xi], rpv);
                        // Compares the rounded sizes of consecutive pages; once false, the flag
                        // stays false for the rest of the pass.
                        if (_allPagesSameSize)
                        {
                            Size currPageSize = Size.Round(pd.PageSize);
                            if (!prevPageSize.IsEmpty)
                                _allPagesSameSize = prevPageSize == currPageSize;
                            prevPageSize = currPageSize;
                        }
                        // In printing layout, any page with a zoom other than 1, or whose size
                        // differs from the printer paper for it, clears _pagesFitPaper.
                        if (this.PrintingLayout)
                        {
                            if (pd.PageZoom != 1 || !Utils.SamePaperSizes(pd.PageSize, _getPrinterPageSize(pd.PageSize)))
                            {
                                _pagesFitPaper = false;
                            }
                        }
                    }
                    _pageDescs[yi, xi] = pd;
                    left += (lwias[xi] + this.PagesPaddingCurr.Width);
                }
                // The last row is followed by side padding, and every other row by page padding.
                top2 += lhias[yi - sideRowIdx] + (yi + 1 == pageMatrixSize.Height ? this.SidesPadding.Height : this.PagesPaddingCurr.Height);
            }
            this._maxSize.Height = top2;
            // Total width is the column widths plus the padding between columns plus side padding
            // on both sides. For example, columns 300 and 320 wide with page padding 10 and side
            // padding 20 give 620 + 10 + 40 = 670.
            this._maxSize.Width = this.PagesPaddingCurr.Width * (lwias.Length - 1) + this.SidesPadding.Width * 2;
            for (int xi = 0; xi < lwias.Length; xi++)
            {
                this._maxSize.Width += lwias[xi];
            }
            this._maxPreviewWidths = lwias;
            this._updateVisibleRowsInterval(!append);

            _inPageLayout--;
        }

        /// <summary>
        /// Returns false when the page has no cell or its preview size changed, since other cells
        /// are positioned from these sizes. Otherwise a fresh descriptor is centered in the old
        /// preview rectangle and replaces the old one.
        /// </summary>
        private bool _updateSinglePageDesc(int pageIdx)
        {
            int yi, xi;
            if (!_pageDescByPageIdx(pageIdx, out yi, out xi))
            {
                return false;
            }
            PageDesc experiment = _pageDescs[yi, xi];
            SizeF oldSize = experiment.PreviewRect.Size;
            SizeF size = _calcPreviewSize(pageIdx);
            if (oldSize != size)
            {
                return false;
            }
            PageDesc pageDesc = _makePageDesc(pageIdx);
            pageDesc.PreviewRect = DrawingUtil.CenterRect(size, experiment.PreviewRect);
            if (_allPagesSameSize)
            {
                // Only this page's old and new sizes are compared, and the flag is never set back
                // to true.
                _allPagesSameSize = Size.Round(experiment.PageSize) == Size.Round(pageDesc.PageSize);
            }
            _pageDescs[yi, xi] = pageDesc;
            return true;
        }

        /// <summary>
        /// In printing layout without automatic paper source, every page previews at the printer
        /// page size. When auto-rotate or margin hiding is on, that size is rotated and trimmed
        /// using the zoom and rotation from _layoutPrintPage. Otherwise the document's own page
        /// bounds, with the hidden margins applied, are used.
        /// </summary>
        private SizeF _calcPreviewSize(int pageIdx)
        {
            SizeF previewSize;
            if (this.PrintingLayout && !this.PrintOptions.AutoPaperSource)
            {
                previewSize = _printerPageSize;
                if (this.PrintOptions.AutoRotate || _hidingHorzMargins || _hidingVertMargins)
                {
                    SizeF paperSize;
                    RectangleF printableArea;
                    float leftMargin, rightMargin;
                    _docHandler.GetPageLayout(pageIdx, out paperSize, out printableArea, out leftMargin, out rightMargin);
                    PointF printableOffset;
                    double zoom;
                    bool rotate;
                    this._layoutPrintPage(paperSize, printableArea, out printableOffset, out zoom, out rotate);
                    if (rotate)
                    {
                        previewSize = DrawingUtil.RotateSize(previewSize);
                    }
                    if (_hidingHorzMargins)
                    {
                        previewSize.Height = (float)((printableArea.Height - leftMargin - rightMargin) * zoom);
                    }
                    if (_hidingVertMargins)
                    {
                        previewSize.Width = (float)(printableArea.Width * zoom);
                    }
                }
            }
            else
            {
                previewSize = _docHandler.GetPageBounds(pageIdx, _hidingHorzMargins, _hidingVertMargins).Size;
            }
            return previewSize;
        }

        #endregion Internal fields and properties
    }
}
