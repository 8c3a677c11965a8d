/*
 * Lays out report sections onto pages. It opens and closes the main data source, builds a brick
 * for each section, places the brick in the current column or page, and starts a new page area
 * when content runs past the estimated bottom. RenderSection builds the brick and passes it to
 * RenderSectionBrick, which applies breaks and then sends the brick down either the across-column
 * path or the top-to-bottom path, which can split it across pages. Shared fields such as
 * _topPosition, _leftPosition, _column, _maxColumnBottom and _maxHeightAvailable carry the layout
 * cursor between these methods. InitializeRendering must run before any section is placed, and
 * FinalizeRendering must run after the last one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report
{
    /// <summary>
    /// Represents the report source.
    /// </summary>
    public partial class FlexReport : C1DocumentSource,
      BELVIVAN.Document.Serialization.IC1Serializable, IRepeatedFooter
    {
        /// <summary>
        /// Finishes the footers of the current page row in three steps. First comes the page footer
        /// of the row's first page, then the repeated group and report footers, then the page
        /// footer of each further horizontal page. sectionBottom starts at page height minus bottom
        /// margin and moves up past the first page footer, so the repeated footers end above it.
        /// For example, height 1100, margin 50 and a 40-high footer leave the repeated footers a
        /// bottom of 1010.
        /// </summary>
        private void RenderPageFooters(double repeatedFootersTopPosition)
        {
            double sectionBottom = _pageRow.PageHeight - _pageRow.MarginBottom;

            if (_pageRow.RenderPageFooter)
            {
                // Evaluates the footer in the data scope and at the record saved when the last
                // section on this page was printed, so footer fields show the page's last record
                // and not wherever the handler has moved since.
                DataScopeHolder dsh = new DataScopeHolder(_scriptContext, _lastPageDataScope);
                try
                {
                    _mainDataHandler.SetBookmark(_lastPageGlobalBookmark);

                    _pageDesc = _pageRow.Pages[0];
                    Section s = _sections.PageFooter;
                    // Size is computed after _pageDesc is set, so the visibility and height
                    // checked next belong to this page.
                    s.InternalCalculateSize(false, true);
                    if (s.Visible)
                    {
                        // With horizontal splitting the footer spans the page between its margins;
                        // otherwise it spans only the combined width of all columns, starting at
                        // the left margin.
                        if (BehaviorOptions.AllowHorizontalSplitting)
                            RenderPageHeaderFooterSection(s, _pageDesc.MarginLeft, sectionBottom - _sections.PageFooter.RenderHeight, _pageDesc.PageWidth - _pageDesc.MarginRight, sectionBottom);
                        else
                            RenderPageHeaderFooterSection(s, _pageDesc.MarginLeft, sectionBottom - _sections.PageFooter.RenderHeight, _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, sectionBottom);
                        sectionBottom -= s.RenderHeight;
                    }
                }
                finally
                {
                    // Disposed in finally so the scope holder is released even when rendering the
                    // footer throws.
                    dsh.Dispose();
                }
            }

            // Repeated footers are needed when a repeating report footer was reserved for this
            // row, or when any open group repeats its footer on every page.
            if (_pageRow.RenderReportFooter || _renderGroupStack.Any(rgi => rgi.RepeatType == GroupFooterRepeatType.RepeatForPage))
            {
                List<IRepeatedFooter> repeatedFooters = new List<IRepeatedFooter>();

                // Walks the group stack from its highest index down to 0 and skips groups that
                // have printed no content yet. The report footer, when reserved, is added after
                // all group footers, so it comes last in the list.
                for (int i = _renderGroupStack.Level - 1; i >= 0; i--)
                {
                    RenderGroupInfo rgi = _renderGroupStack[i];
                    if (!rgi.Empty && rgi.RepeatType == GroupFooterRepeatType.RepeatForPage)
                        repeatedFooters.Add(rgi);
                }

                if (_pageRow.RenderReportFooter)
                    repeatedFooters.Add(this);

                RenderRepeatedPageFooters(repeatedFooters, repeatedFootersTopPosition, sectionBottom);
            }

            // Each further horizontal page of the row, from index 1 onward, gets its own page
            // footer spanning that page's full width between margins, whatever
            // AllowHorizontalSplitting says.
            if (_pageRow.RenderPageFooter && _pageRow.Pages.Count > 1)
            {
                DataScopeHolder dsh = new DataScopeHolder(_scriptContext, _lastPageDataScope);
                try
                {
                    _mainDataHandler.SetBookmark(_lastPageGlobalBookmark);

                    for (int i = 1; i < _pageRow.Pages.Count; i++)
                    {
                        _pageDesc = _pageRow.Pages[i];
                        _sections.PageFooter.InternalCalculateSize(false, true);
                        if (_sections.PageFooter.Visible)
                        {
                            RenderPageHeaderFooterSection(_sections.PageFooter, _pageDesc.MarginLeft, _pageRow.PageHeight - _pageRow.MarginBottom - _sections.PageFooter.RenderHeight, _pageDesc.PageWidth - _pageDesc.MarginRight, _pageRow.PageHeight - _pageRow.MarginBottom);
                            sectionBottom -= _sections.PageFooter.RenderHeight;
                        }
                    }
                }
                finally
                {
                    dsh.Dispose();
                }
            }
        }

        /// <summary>
        /// Reprints the header of each open group whose header is marked Repeat, working from stack
        /// index 0 upward at the current top position. Before sizing, each group's data handler is
        /// moved to its first record, so the header shows the group's first values. A column-layout
        /// header is skipped only when the page has several columns, pageStarted is true and the
        /// column layout is not Down.
        /// </summary>
        private void RenderRepeatedGroupHeaders(bool pageStarted)
        {
            for (int i = 0; i < _renderGroupStack.Level; i++)
            {
                RenderGroupInfo rgInfo = _renderGroupStack[i];
                Section s = rgInfo.Group.SectionHeader;
                if (s.Repeat)
                {
                    using (DataScopeHolder dsh = new DataScopeHolder(_scriptContext, rgInfo.DataScope))
                    {
                        rgInfo.DataScope.DataHandler.MoveFirst();
                        s.InternalCalculateSize(false, true);
                        if (s.Visible && (!s.UseColumnLayout || _pageRow.Columns <= 1 || !pageStarted || _columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.Down))
                        {
                            DoOnPrintSection(s);
                            double height = s.RenderHeight;

                            var brick = s.BuildBrick();
                            s.RefreshBrick(brick);
                            // A column-layout header with several columns occupies one column
                            // width and advances only the content top. Other headers span the row
                            // left to right and also push down the page row's TopPosition and the
                            // column start, so every later column begins below them.
                            if (_pageRow.Columns > 1 && s.UseColumnLayout)
                            {
                                RenderSectionBrick(brick, _pageDesc, _leftPosition, _topPosition, _leftPosition + _pageRow.ColumnWidth, this._topPosition + height);
                                this._topPosition += height;
                            }
                            else
                            {
                                RenderSectionLeftToRight(brick, _topPosition, _topPosition + height);
                                _pageRow.TopPosition += height;
                                _topPosition += height;
                                _columnTopPosition = _topPosition;
                            }
                            SectionBrickProcessingFinished(brick);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the layout to a new vertical area. In Down layout with a column still free, that
        /// is the next column on the same page; otherwise it is a new page row. An existing row
        /// first gets its footers, is pushed, raises end-of-page and is checked against MaxPages.
        /// Then a new row and its first page are created, DoOnPage runs, and the page header and
        /// repeated group headers are rendered. Finally the bottom estimates are lowered by every
        /// footer that must be reserved.
        /// </summary>
        private void VNewPageArea(bool startNewColumn)
        {
            int pageY;
            int pageNo;
            if (_pageRow != null)
            {
                double repeatedFootersTop;
                if (_pageRow.Columns > 1 && this._columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.Down)
                {
                    // Column footers of the column being left are rendered both when moving to the
                    // next column and when closing the page.
                    RenderRepeatedColumnFooters();
                    if (startNewColumn)
                    {
                        // _column counts from 1, so a new column opens only while _column is below
                        // Columns. With 3 columns the moves are 1 to 2 and 2 to 3; at 3 control
                        // falls through to a new page.
                        if (_column < _pageRow.Columns)
                        {
                            _column++;
                            _leftPosition += _pageRow.ColumnWidth;

                            // The new column starts at _columnTopPosition, which lies below the
                            // page header and any left-to-right content, not at the top of the
                            // page.
                            _topPosition = _columnTopPosition;

                            RenderRepeatedGroupHeaders(false);
                            double columnFooterHeight = 0;
                            foreach (RenderGroupInfo rgInfo in _renderGroupStack)
                            {
                                switch (rgInfo.RepeatType)
                                {
                                    case GroupFooterRepeatType.RepeatForColumn:
                                        // Column footers reserve space in each new column. The
                                        // heights of all such groups are added together, based on
                                        // the page bottom estimate.
                                        columnFooterHeight += rgInfo.GroupFooterRenderHeight;
                                        // The estimate is recomputed from
                                        // EstimatePageBottomPosition rather than lowered step by
                                        // step, so it ends as page bottom minus the sum of all
                                        // column footer heights. For example, 1000 with column
                                        // footers of 30 and 20 gives 950.
                                        _pageRow.EstimateBottomPosition = _pageRow.EstimatePageBottomPosition - columnFooterHeight;
                                        break;
                                }
                            }
                            // Marks the fresh column as empty. A section that can neither fit nor
                            // split is then placed here instead of forcing yet another break. The
                            // current page row is kept.
                            _maxHeightAvailable = true;
                            return;
                        }
                    }
                    // In Down layout the repeated page footers go below the tallest column;
                    // otherwise they go below the current content top.
                    repeatedFootersTop = _maxColumnBottom;
                }
                else
                    repeatedFootersTop = _topPosition;

                RenderPageFooters(repeatedFootersTop);
                PushPageRow(_pageRow);
                OnEndPage(_pageRow.Pages[_pageRow.Pages.Count - 1].PageNo);
                // The check runs after the row is pushed and end-of-page is raised. When MaxPages
                // is positive and the rendered page count has reached it, rendering stops by
                // throwing MaxPagesException.
                if (MaxPages > 0 && _renderContent.Pages.Count >= MaxPages)
                    throw new MaxPagesException();

                // The next row continues from the last horizontal page of the finished row. For
                // example, a row at PageY 2 whose last page is number 7 gives PageY 3 and page
                // number 8.
                pageY = _pageRow.PageY + 1;
                pageNo = _pageRow.Pages[_pageRow.Pages.Count - 1].PageNo + 1;

                _pageCount++;
            }
            else
            {
                // First page row of the run: vertical index 0, page number 1, page count 1.
                pageY = 0;
                pageNo = 1;
                _pageCount = 1;
            }

            _pageRow = new PageRow();

            _pageRow.PageY = pageY;
            _pageRow.InitLayout(_layout);
            _pageDesc = new PageDesc();
            _pageDesc.PageX = 0;
            _pageDesc.PageNo = pageNo;
            _pageDesc.PageCount = _pageCount;
            _pageDesc.InitLayout(_layout);
            _pageRow.Pages.Add(_pageDesc);

            _topPosition = _pageRow.TopPosition;
            _columnTopPosition = _topPosition;
            _maxColumnBottom = _pageRow.TopPosition;
            _leftPosition = _pageDesc.MarginLeft;
            _column = 1;
            // DoOnPage runs between two layout initializations. The second InitLayout calls apply
            // anything DoOnPage changed in the layout, and the positions are then read again from
            // the refreshed row and page.
            DoOnPage();

            _pageRow.InitLayout(_layout);
            _pageDesc.InitLayout(_layout);
            _topPosition = _pageRow.TopPosition;
            _maxColumnBottom = _pageRow.TopPosition;
            _leftPosition = _pageDesc.MarginLeft;

            // No page header while the report header is being rendered. While the report footer is
            // rendered, a page header appears only when PageHeader is AllPages or
            // NotWithReportHdr.
            if (!_renderingReportHeader)
            {
                if (!_renderingReportFooter || _layout.PageHeader == HdrFtrEnum.AllPages || _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
                {
                    _sections.PageHeader.InternalCalculateSize(false, true);
                    if (_sections.PageHeader.Visible)
                    {
                        double pageHeaderHeight = _sections.PageHeader.RenderHeight;
                        if (BehaviorOptions.AllowHorizontalSplitting)
                            RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, pageHeaderHeight);
                        else
                            RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, pageHeaderHeight);
                        // The header height moves the content top, the column start top and the
                        // row's own TopPosition down together.
                        _topPosition += pageHeaderHeight;
                        _columnTopPosition = _topPosition;
                        _pageRow.TopPosition += pageHeaderHeight;
                    }
                }
            }
            // Passed pageStarted true, so on a page with several columns in a layout other than
            // Down, column-layout group headers are not repeated here.
            RenderRepeatedGroupHeaders(true);
            Section pf = _sections.PageFooter;
            Section rf = _sections.Footer;

            // The page footer is sized in the report-wide data scope only to decide how much space
            // to reserve; the previous scope is restored right after.
            var prevScope = _scriptContext.SetDataScope(_reportDataScope);
            pf.InternalCalculateSize(false, true);
            _scriptContext.SetDataScope(prevScope);

            if (pf.Visible)
            {
                // Footer space is reserved unless excluded. While the report header renders, only
                // AllPages or NotWithReportFtr allow the footer; while the report footer renders,
                // only AllPages or NotWithReportHdr allow it.
                bool showWithReportHeader = !_renderingReportHeader || _layout.PageFooter == HdrFtrEnum.AllPages || _layout.PageFooter == HdrFtrEnum.NotWithReportFtr;
                bool showWithReportFooter = !_renderingReportFooter || _layout.PageFooter == HdrFtrEnum.AllPages || _layout.PageFooter == HdrFtrEnum.NotWithReportHdr;
                if (showWithReportHeader && showWithReportFooter)
                {
                    // The flag tells RenderPageFooters to draw the footer when this row is closed,
                    // and the space is taken from both bottom estimates now.
                    _pageRow.RenderPageFooter = true;
                    _pageRow.EstimatePageBottomPosition -= pf.RenderHeight;
                    _pageRow.EstimateBottomPosition -= pf.RenderHeight;
                }
            }

            // A visible repeating report footer is reserved on every new page row and flagged for
            // RenderPageFooters.
            if (rf != null && rf.Visible && rf.Repeat)
            {
                _pageRow.RenderReportFooter = true;
                _pageRow.EstimatePageBottomPosition -= rf.RenderHeight;
                _pageRow.EstimateBottomPosition -= rf.RenderHeight;
            }

            // Page-repeating group footers lower both estimates; column-repeating ones lower only
            // EstimateBottomPosition. For example, if both estimates start at 1000 with a 40 page
            // footer, a 20 page group footer and a 15 column group footer, EstimateBottomPosition
            // ends at 925 and EstimatePageBottomPosition at 940.
            foreach (RenderGroupInfo rgInfo in _renderGroupStack)
            {
                switch (rgInfo.RepeatType)
                {
                    case GroupFooterRepeatType.RepeatForPage:
                        _pageRow.EstimateBottomPosition -= rgInfo.GroupFooterRenderHeight;
                        _pageRow.EstimatePageBottomPosition -= rgInfo.GroupFooterRenderHeight;
                        break;
                    case GroupFooterRepeatType.RepeatForColumn:
                        _pageRow.EstimateBottomPosition -= rgInfo.GroupFooterRenderHeight;
                        break;
                }
            }
            _maxHeightAvailable = true;
        }

        /// <summary>
        /// Moves to the next page to the right in the current row and reuses it if it already
        /// exists. Otherwise it adds a page numbered one past the row's last page, raises DoOnPage,
        /// reapplies the layout and renders the page header under the same report header and footer
        /// rules as VNewPageArea. No content position is moved.
        /// </summary>
        private void HNewPage()
        {
            if (_pageDesc.PageX < _pageRow.Pages.Count - 1)
            {
                _pageDesc = _pageRow.Pages[_pageDesc.PageX + 1];
            }
            else
            {
                _pageCount++;
                int pageX = _pageDesc.PageX + 1;
                _pageDesc = new PageDesc();
                _pageDesc.InitLayout(_layout);
                _pageDesc.PageX = pageX;
                _pageDesc.PageNo = _pageRow.Pages[_pageRow.Pages.Count - 1].PageNo + 1;
                _pageDesc.PageCount = _pageCount;
                _pageRow.Pages.Add(_pageDesc);

                DoOnPage();

                _pageDesc.InitLayout(_layout);

                if (!_renderingReportHeader)
                {
                    if (!_renderingReportFooter || _layout.PageHeader == HdrFtrEnum.AllPages || _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
                    {
                        _sections.PageHeader.InternalCalculateSize(false, true);
                        if (_sections.PageHeader.Visible)
                        {
                            double pageHeaderHeight = _sections.PageHeader.RenderHeight;
                            RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, pageHeaderHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the section with the first flag true, unlike the header and footer calls that pass
        /// false. Returns null when the section ends up invisible, which RenderSection turns into a
        /// false result.
        /// </summary>
        private BELVIVAN.Report.Rendering.SectionBrick BuildSectionBrick(Section section)
        {
            section.InternalCalculateSize(true, true);
            if (!section.Visible)
                return null;
            return section.BuildBrick();
        }

        /// <summary>
        /// Returns the height that must fit together. A bottom-anchored section needs its full
        /// height; otherwise the sub-section heights are summed up to and including the first
        /// bottom-anchored one. For example, sub-sections 10, 20 (bottom-anchored) and 30 give 30.
        /// </summary>
        private double GetActualHeightForNonSplitSection(BELVIVAN.Report.Rendering.SectionBrick sectionBrick)
        {
            if (sectionBrick.PrintAtPageBottom)
                return sectionBrick.Height;

            double actualHeight = 0;
            for (int i = 0; i < sectionBrick.SubSections.Count; i++)
            {
                actualHeight += sectionBrick.SubSections[i].Height;
                if (sectionBrick.SubSections[i].PrintAtPageBottom)
                    break;
            }
            return actualHeight;
        }

        /// <summary>
        /// Stacks sub-sections from index from up to, but not including, to at x 0 with the brick's
        /// full client width. top advances by each height, and positions are relative to the
        /// section brick.
        /// </summary>
        private void AlignSubSectionBricks(BELVIVAN.Report.Rendering.SectionBrick sectionBrick, int from, int to, ref double top)
        {
            double clientWidth = sectionBrick.ClientWidth;
            for (int i = from; i < to; i++)
            {
                BELVIVAN.Report.Rendering.SubSectionBrick subSectionBrick = sectionBrick.SubSections[i];
                subSectionBrick.Bounds = new Rect(0, top, clientWidth, subSectionBrick.Height);
                top += subSectionBrick.Height;
            }
        }

        /// <summary>
        /// Positions a section brick inside the given box and adds it to the page. A
        /// bottom-anchored brick sits at the box bottom. Otherwise the sub-sections before the
        /// first bottom-anchored one stack from the top, and the brick stretches to the box bottom
        /// so the rest can be pushed down toward the bottom of its client area.
        /// </summary>
        private void RenderSectionBrick(BELVIVAN.Report.Rendering.SectionBrick sectionBrick, PageDesc pageDesc, double left, double top, double right, double bottom)
        {
            if (sectionBrick.PrintAtPageBottom)
            {
                // The height is clipped to the box. For example, top 100, bottom 500 and brick
                // height 80 give bounds starting at 420 with height 80; a 600-high brick would get
                // 400 starting at 100.
                double height = Math.Min(bottom - top, sectionBrick.Height);
                sectionBrick.Bounds = new Rect(left, bottom - height, right - left, height);
                double subSectionTop = 0;
                AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref subSectionTop);
            }
            else
            {
                double height2PrintAtTop = 0;
                int i = 0;
                for (; i < sectionBrick.SubSections.Count; i++)
                {
                    if (sectionBrick.SubSections[i].PrintAtPageBottom)
                        break;

                    height2PrintAtTop += sectionBrick.SubSections[i].Height;
                }

                // No bottom-anchored sub-section was found, so the brick keeps its own height at
                // the top of the box.
                if (i >= sectionBrick.SubSections.Count)
                {
                    sectionBrick.Bounds = new Rect(left, top, right - left, sectionBrick.Height);
                    double subSectionTop = 0;
                    AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref subSectionTop);
                }
                else
                {
                    sectionBrick.Bounds = new Rect(left, top, right - left, bottom - top);
                    double subSectionTop = 0;

                    AlignSubSectionBricks(sectionBrick, 0, i, ref subSectionTop);

                    double clientHeight = sectionBrick.ClientHeight;
                    // When the FC.L check of the first bottom-anchored sub-section's height
                    // against the space left below the stacked ones holds, the rest start at
                    // client height minus that sub-section's height. Otherwise they follow
                    // straight after the stacked ones.
                    if (BELVIVAN.Report.Rendering.FC.L(sectionBrick.SubSections[i].Height, clientHeight - subSectionTop))
                        subSectionTop = clientHeight - sectionBrick.SubSections[i].Height;
                    AlignSubSectionBricks(sectionBrick, i, sectionBrick.SubSections.Count, ref subSectionTop);
                }
            }

            pageDesc.Sections.Add(sectionBrick);
            UpdateCurrentGroupPageInfo(sectionBrick);

            // Any content other than a page header or footer marks every open group as not empty,
            // which RenderPageFooters uses to pick the group footers to repeat.
            if (sectionBrick.SectionType != SectionTypeEnum.PageFooter && sectionBrick.SectionType != SectionTypeEnum.PageHeader)
                foreach (RenderGroupInfo rgi in _renderGroupStack)
                    rgi.Empty = false;
        }

        /// <summary>
        /// Places a whole section in the next column of an across layout. A new page area is
        /// started first if the FC.G test of its needed height against the room left holds and the
        /// area is not fresh. After the last column the cursor wraps to column 1 below the tallest
        /// brick of that row. With 3 columns, columns 1 and 2 move left by ColumnWidth, and after
        /// column 3 top becomes _maxColumnBottom.
        /// </summary>
        private void RenderSectionBrickColumnAcross(BELVIVAN.Report.Rendering.SectionBrick sectionBrick)
        {
            double dSectionHeight = GetActualHeightForNonSplitSection(sectionBrick);
            if ((BELVIVAN.Report.Rendering.FC.G(dSectionHeight, _pageRow.EstimateBottomPosition - this._topPosition) && !_maxHeightAvailable))
                VNewPageArea(false);

            DoOnPrintSection(sectionBrick.Section);
            sectionBrick.Section.RefreshBrick(sectionBrick);
            // Saves the data scope and bookmark at this section so RenderPageFooters can evaluate
            // footers against the last printed record.
            _lastPageDataScope = CurrentDataScope;
            _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();

            RenderSectionBrick(sectionBrick, _pageRow.Pages[0], this._leftPosition, this._topPosition, this._leftPosition + _pageRow.ColumnWidth, _pageRow.EstimateBottomPosition);
            _maxColumnBottom = Math.Max(_maxColumnBottom, sectionBrick.Bottom);
            if (_column >= _pageRow.Columns)
            {
                _column = 1;
                _topPosition = _maxColumnBottom;
                _leftPosition = _pageRow.Pages[0].MarginLeft;
                // The next row of columns has content above it on this page, so the area is no
                // longer fresh.
                _maxHeightAvailable = false;
            }
            else
            {
                _column++;
                _leftPosition += _pageRow.ColumnWidth;
            }
        }

        /// <summary>
        /// Places a brick or split piece in top-to-bottom flow: left to right across the whole row
        /// in across layout, otherwise inside the current column. The cursor then moves to the
        /// brick bottom, and _maxHeightAvailable is cleared when the FC.G test of that bottom
        /// against the old top holds.
        /// </summary>
        private void RenderSectionBrickTopToBottomSub(BELVIVAN.Report.Rendering.SectionBrick sectionBrick, double top, double bottom)
        {
            if (_columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.Across)
                RenderSectionLeftToRight(sectionBrick, top, bottom);
            else
                RenderSectionBrick(sectionBrick, _pageRow.Pages[0], this._leftPosition, top, _leftPosition + _pageRow.ColumnWidth, bottom);

            if (BELVIVAN.Report.Rendering.FC.G(sectionBrick.Bottom, this._topPosition))
                _maxHeightAvailable = false;
            this._topPosition = sectionBrick.Bottom;
            _maxColumnBottom = Math.Max(_maxColumnBottom, this._topPosition);
            // In across layout the next row of columns starts below this brick.
            if (_columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.Across)
                _columnTopPosition = this._topPosition;
        }

        /// <summary>
        /// Flows a section down the page and splits it across areas when needed. Each pass computes
        /// the room left, then tries the built breaks inside that room, then whether the whole
        /// brick fits, then a split at the room height. Print events and the bookmark capture
        /// happen once, before the first piece is placed. When the area is fresh and no split is
        /// possible, the loop breaks and the brick is placed anyway.
        /// </summary>
        private void RenderSectionBrickTopToBottom(BELVIVAN.Report.Rendering.SectionBrick sectionBrick)
        {
            BELVIVAN.Report.Rendering.SplitContext splitContext = new BELVIVAN.Report.Rendering.SplitContext(this);

            bool sectionRendered = false;
            while (true)
            {
                // Room left in the current area. For example, an estimated bottom of 950 with the
                // top at 700 leaves 250.
                double height = _pageRow.EstimateBottomPosition - _topPosition;

                if (_vBreaks.Count > 0 && BELVIVAN.Report.Rendering.FC.LEQ(_vBreaks[0].Position, height))
                {
                    int i = 0;
                    BELVIVAN.Report.Rendering.SplitPositionBase pos = null;
                    // Tries each break lying within the room, in order, asking the brick for a
                    // split that respects it. The first accepted split ends the search, leaving i
                    // at its break.
                    for (; i < _vBreaks.Count && BELVIVAN.Report.Rendering.FC.LEQ(_vBreaks[i].Position, height); i++)
                    {
                        pos = sectionBrick.VFindSplitPosition(new BELVIVAN.Report.Rendering.RequestedSplitPosition(_vBreaks[i], height - _vBreaks[i].Position), splitContext);
                        if (pos != null)
                            break;
                    }

                    if (pos != null)
                    {
                        if (!sectionRendered)
                        {
                            DoOnPrintSection(sectionBrick.Section);
                            sectionBrick.Section.RefreshBrick(sectionBrick);
                            sectionRendered = true;
                            _lastPageDataScope = CurrentDataScope;
                            _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                        }

                        BELVIVAN.Report.Rendering.SectionBrick firstSectionBrick = (BELVIVAN.Report.Rendering.SectionBrick)sectionBrick.VSplit(pos);
                        RenderSectionBrickTopToBottomSub(firstSectionBrick, _topPosition, this._pageRow.EstimateBottomPosition);

                        // A column break asks VNewPageArea for the next column; any other break
                        // type starts a new page row.
                        VNewPageArea(_vBreaks[i].BreakType == BELVIVAN.Report.Rendering.BreakType.Column);

                        // The loop goes on placing sectionBrick, so its breaks are rebuilt from
                        // its current height and trimmed with RemoveMinAndMax before the next
                        // pass.
                        _vBreaks.Clear();
                        sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0.0, 0.0, sectionBrick.Height);
                        _vBreaks.RemoveMinAndMax(sectionBrick.Height);
                        continue;
                    }
                    else if (BELVIVAN.Report.Rendering.FC.EQ(_vBreaks[i - 1].Position, height))
                    {
                        // No break gave a split, but the last one tried matched the room exactly.
                        // In a fresh area the brick is placed whole; otherwise a new area is
                        // started and the loop retries.
                        if (_maxHeightAvailable)
                        {
                            if (!sectionRendered)
                            {
                                DoOnPrintSection(sectionBrick.Section);
                                sectionBrick.Section.RefreshBrick(sectionBrick);
                                sectionRendered = true;
                                _lastPageDataScope = CurrentDataScope;
                                _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                            }
                            RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, this._pageRow.EstimateBottomPosition);
                            return;
                        }
                        else
                        {
                            VNewPageArea(true);
                            continue;
                        }
                    }
                }

                // The whole remaining brick fits in the room, so it is placed and the method ends.
                if (sectionBrick.VIsFit(height))
                {
                    if (!sectionRendered)
                    {
                        DoOnPrintSection(sectionBrick.Section);
                        sectionBrick.Section.RefreshBrick(sectionBrick);
                        sectionRendered = true;
                        _lastPageDataScope = CurrentDataScope;
                        _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                    }
                    RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, this._pageRow.EstimateBottomPosition);
                    return;
                }

                // No break applied, so the brick is asked for a split at the room height. The
                // first piece fills this area and the loop continues with the rest in a new area.
                BELVIVAN.Report.Rendering.SplitPositionBase splitPosition = sectionBrick.VFindSplitPosition(new BELVIVAN.Report.Rendering.RequestedSplitPosition(height, 0), splitContext);
                if (splitPosition != null)
                {
                    if (!sectionRendered)
                    {
                        DoOnPrintSection(sectionBrick.Section);
                        sectionBrick.Section.RefreshBrick(sectionBrick);
                        sectionRendered = true;
                        _lastPageDataScope = CurrentDataScope;
                        _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                    }
                    BELVIVAN.Report.Rendering.SectionBrick firstSectionBrick = (BELVIVAN.Report.Rendering.SectionBrick)sectionBrick.VSplit(splitPosition);
                    RenderSectionBrickTopToBottomSub(firstSectionBrick, _topPosition, this._pageRow.EstimateBottomPosition);
                    VNewPageArea(true);
                    _vBreaks.Clear();
                    sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0.0, 0.0, sectionBrick.Height);
                    _vBreaks.RemoveMinAndMax(sectionBrick.Height);
                }
                else if (splitContext.HasKeepTogether())
                {
                    // The split was blocked by keep-together. In a fresh area the constraint is
                    // dropped so the next pass can split; otherwise the section first moves to a
                    // new area to try keeping it whole there.
                    if (_maxHeightAvailable)
                    {
                        splitContext.DisableKeepTogether();
                    }
                    else
                    {
                        VNewPageArea(true);
                    }
                }
                else
                {
                    if (_maxHeightAvailable)
                        break;	// prevent dead-loop - cannot split this section
                    // The area already has content, so the loop moves to a new area and retries;
                    // there _maxHeightAvailable is true and the next failure breaks out.
                    VNewPageArea(true);
                }
            }

            // Reached only through the break: the brick could not be split even in a fresh area
            // and is placed whole, extending past the estimated bottom.
            if (!sectionRendered)
            {
                DoOnPrintSection(sectionBrick.Section);
                sectionBrick.Section.RefreshBrick(sectionBrick);
                sectionRendered = true;
                _lastPageDataScope = CurrentDataScope;
                _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
            }
            RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, this._pageRow.EstimateBottomPosition);
        }

        /// <summary>
        /// Places one built brick. It adds the brick's outlines, resets the column cursor if the
        /// column layout changes and honours a break left pending by the previous section. It then
        /// takes out a break at the very top and one at the very bottom, chooses the across or
        /// top-to-bottom path, and stores the bottom break as pending. Every path returns true.
        /// </summary>
        private bool RenderSectionBrick(BELVIVAN.Report.Rendering.SectionBrick sectionBrick)
        {
            _outlinesBuilder.AddBrickOutlines(sectionBrick);

            // A change of column layout on a multi-column page restarts at column 1 below the
            // tallest column.
            if (_pageRow.Columns > 1 && this._columnLayout != sectionBrick.ColumnLayout)
            {
                this._topPosition = _maxColumnBottom;
                this._leftPosition = _pageRow.Pages[0].MarginLeft;
                _columnLayout = sectionBrick.ColumnLayout;
                _column = 1;
            }

            BELVIVAN.Report.Rendering.Break preBreak = null;
            BELVIVAN.Report.Rendering.Break postBreak = null;

            // A column break is taken only when the area already has content. A page break is also
            // taken when a later column is current, so a break at the start of a fresh first
            // column does not produce an empty page.
            if (_pendingBreak == BELVIVAN.Report.Rendering.BreakType.Column && !_maxHeightAvailable || _pendingBreak == BELVIVAN.Report.Rendering.BreakType.Page && (!_maxHeightAvailable || _column > 1))
            {
                VNewPageArea(_pendingBreak == BELVIVAN.Report.Rendering.BreakType.Column);
            }

            _vBreaks.Clear();
            sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0.0, 0.0, sectionBrick.Height);
            if (_vBreaks.Count > 0)
            {
                // A break before the section at position 0 is applied up front instead of as a
                // split. A break after the section at its full height is kept for the next
                // section.
                if (BELVIVAN.Report.Rendering.FC.EQ(_vBreaks[0].Position, 0.0) && _vBreaks[0].Before)
                {
                    preBreak = _vBreaks[0];
                    _vBreaks.RemoveAt(0);
                }
                if (_vBreaks.Count > 0 && BELVIVAN.Report.Rendering.FC.EQ(_vBreaks[_vBreaks.Count - 1].Position, sectionBrick.Height) && !_vBreaks[_vBreaks.Count - 1].Before)
                {
                    postBreak = _vBreaks[_vBreaks.Count - 1];
                    _vBreaks.RemoveAt(_vBreaks.Count - 1);
                }
            }

            if (preBreak != null)
            {
                if (preBreak.BreakType == BELVIVAN.Report.Rendering.BreakType.Column && !_maxHeightAvailable ||
                  preBreak.BreakType == BELVIVAN.Report.Rendering.BreakType.Page && (!_maxHeightAvailable || _column > 1))
                {
                    VNewPageArea(preBreak.BreakType == BELVIVAN.Report.Rendering.BreakType.Column);
                }
            }

            // The across path needs across layout and more than one column in the report layout;
            // everything else flows top to bottom.
            if (_columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.Across && this._layout.Columns > 1)
            {
                RenderSectionBrickColumnAcross(sectionBrick);
            }
            else
            {
                RenderSectionBrickTopToBottom(sectionBrick);
            }

            if (postBreak != null)
                _pendingBreak = postBreak.BreakType;
            else
                _pendingBreak = BELVIVAN.Report.Rendering.BreakType.None;

            SectionBrickProcessingFinished(sectionBrick);

            return true;
        }

        /// <summary>
        /// Returns false when the section is invisible after sizing; otherwise places it, which
        /// returns true.
        /// </summary>
        private bool RenderSection(Section section)
        {
            var sectionBrick = BuildSectionBrick(section);
            if (sectionBrick == null)
                return false;

            return RenderSectionBrick(sectionBrick);
        }

        /// <summary>
        /// When grouping produced nodes, the first record in group order is reached by bookmark;
        /// otherwise the handler's own first record is used.
        /// </summary>
        private void MainDataHandlerMoveFirst()
        {
            if (_mainGroupNodes == null || _mainGroupNodes.Count <= 0)
                _mainDataHandler.MoveFirst();
            else
                _mainDataHandler.SetBookmark(_mainGroupNodes.GetFirstRecord());
        }

        private void MainDataHandlerMoveLast()
        {
            if (_mainGroupNodes == null || _mainGroupNodes.Count <= 0)
                _mainDataHandler.MoveLast();
            else
                _mainDataHandler.SetBookmark(_mainGroupNodes.GetLastRecord());
        }

        /// <summary>
        /// Opens the main data source and sets up the report data scope. With no name, an unknown
        /// name, or a failure while opening or grouping, it calls DoOnError and, if that returns,
        /// falls back to EmptyDataHandler with no group nodes. On success it groups records when
        /// groups exist. In every case it then moves to the first record, precalculates footer
        /// fields and raises DoOnNoData for an empty handler.
        /// </summary>
        private void OpenMainDataSource(string externalFilterExpression)
        {
            if (String.IsNullOrEmpty(_dataSourceName))
            {
                _mainDataSource = null;
                _mainDataHandler = EmptyDataHandler.Instance;
                _mainGroupNodes = null;
                _reportDataScope = new ReportDataScope(this);
                _scriptContext.SetDataScope(_reportDataScope);
                this.DoOnOpen();
            }
            else
            {
                _mainDataSource = _dataSources.FindByName(_dataSourceName);
                if (_mainDataSource == null)
                {
                    DoOnError(new DataAccessException(string.Format(Strings.DataSourceNotFound, _dataSourceName)), true);
                    _mainDataHandler = EmptyDataHandler.Instance;
                    _mainGroupNodes = null;
                    _reportDataScope = new ReportDataScope(this);
                    _scriptContext.SetDataScope(_reportDataScope);
                    this.DoOnOpen();
                }
                else
                {
                    try
                    {
                        _mainDataSource.Open(externalFilterExpression);
                        _mainDataHandler = _mainDataSource.DataHandler;
                        _reportDataScope = new ReportDataScope(this);
                        _scriptContext.SetDataScope(_reportDataScope);
                        DoOnOpen();

                        if (_groups.Count > 0)
                        {
                            try
                            {
                                _mainGroupNodes = _mainDataHandler.Group(_groups.GetGroupDefList(), _scriptContext);
                            }
                            catch (DataAccessException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(String.Format(Strings.DataSourceGroupingError, ex.Message), ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any open or grouping failure is reported as a data access error naming
                        // the source and the message. The run then continues with an empty handler
                        // and no groups.
                        DoOnError(new DataAccessException(String.Format(Strings.DataSourceCanNotOpen, this._dataSourceName, ex.Message), ex), true);
                        _mainDataHandler = EmptyDataHandler.Instance;
                        _mainGroupNodes = null;
                        _reportDataScope = new ReportDataScope(this);
                        _scriptContext.SetDataScope(_reportDataScope);
                    }
                }
            }

            // Runs for every outcome above, so the handler always starts at its first record
            // before footer fields are precalculated.
            MainDataHandlerMoveFirst();
            _sections.Footer.PrecalculateFields();

            if (_mainDataHandler.Empty)
                DoOnNoData();
        }

        /// <summary>
        /// Closes the source only if one is set, then clears the handler and group nodes; the
        /// report data scope is left as it is.
        /// </summary>
        private void CloseMainDataSource()
        {
            if (_mainDataSource != null)
            {
                _mainDataSource.Close();
                _mainDataSource = null;
            }
            _mainDataHandler = null;
            _mainGroupNodes = null;
        }

        /// <summary>
        /// Group page info forms a linked stack through Parent: push hangs the new node above the
        /// current one, and pop restores the parent and unlinks the popped node.
        /// </summary>
        private void PushCurrentGroupPageInfo(GroupPageInfo groupPageInfo)
        {
            groupPageInfo.Parent = _currentGroupPageInfo;
            _currentGroupPageInfo = groupPageInfo;
        }

        /// <summary>
        /// Needs a current node, so each pop must pair with an earlier push.
        /// </summary>
        private void PopCurrentGroupPageInfo()
        {
            GroupPageInfo parentGroupPageInfo = _currentGroupPageInfo.Parent;
            _currentGroupPageInfo.Parent = null;
            _currentGroupPageInfo = parentGroupPageInfo;
        }

        /// <summary>
        /// Clears cached data on every data source, and on the subreport of each field that has
        /// one, whether the field is a Field or a SubreportField.
        /// </summary>
        private void ResetCachedData()
        {
            foreach (DataSource dataSource in _dataSources)
                dataSource.ResetCachedData();

            foreach (FieldBase field in _fields)
            {
                Field fieldImpl = field as Field;
                if (fieldImpl != null && fieldImpl.Subreport != null)
                {
                    fieldImpl.Subreport.ResetCachedData();
                    continue;
                }

                SubreportField subreportField = field as SubreportField;
                if (subreportField != null && subreportField.Subreport != null)
                    subreportField.Subreport.ResetCachedData();
            }
        }

        /// <summary>
        /// Prepares one rendering run in a fixed order. Content is cleared under the content lock,
        /// then measurement objects, counters, caches, scripts and outlines are reset and
        /// DoOnStartReport is raised. Parameter validation comes next and throws before any
        /// BeforeRender call or data access. After fields are sorted and BeforeRender hooks run,
        /// the main data source is opened, global scripts are parsed and cancellation is checked.
        /// </summary>
        private void InitializeRendering(IExecutionContext context)
        {
            lock (_contentSyncObject)
            {
                _renderContent.Clear();
            }
            _cancel = false;

            // The device and printer name actually chosen for measurement are returned as out
            // values and stored on RenderDocument.
            _measureGraphics = BELVIVAN.Document.GraphicsHolder.FromDevice(s_MeasurementDevice, s_MeasurementPrinterName, out var measurementDevice, out var measurementPrinterName);
            RenderDocument.MeasurementDevice = measurementDevice;
            RenderDocument.MeasurementPrinterName = measurementPrinterName;

            _measureContext = new BELVIVAN.Document.Util.C1DXTextMeasurementContext();

            _autoBookmarkId = 0;

            ResetCachedData();

            _scriptEngine.Reset();
            _scriptContext.Reset();
            _outlinesBuilder = new BELVIVAN.Report.Rendering.ReportOutlinesBuilder();
            _outlinesBuilder.Owner = this;

            DoOnStartReport();


            // validate parameters
            var errors = new List<ParameterValidationError>();
            InternalValidateParameters(errors, context);
            // Any collected validation error aborts the run with one exception carrying the
            // general invalid-parameters message.
            if (errors != null && errors.Count > 0)
            {
                throw new Exception(Strings.InvalidReportParameters);
            }

            SortFields();

            // call BeforeRender methods
            _watermark.BeforeRender();
            _overlay.BeforeRender();
            foreach (Section s in _sections)
                s.BeforeRender();
            foreach (Group g in _groups)
                g.BeforeRender();
            foreach (DataSource ds in _dataSources)
                ds.BeforeRender();
            foreach (ReportParameter parameter in Parameters)
                parameter.BeforeRender();

            // main data
            OpenMainDataSource(null);

            // parse global scripts
            ScriptContext.ParseGlobalScripts();

            // check for cancellation
            context.LongOperationThrowIfCancelled(0.01);
        }

        /// <summary>
        /// Undoes InitializeRendering. It resets scripting, closes the main data source, installs a
        /// fresh outlines builder and calls AfterRender in the same order as BeforeRender. The
        /// measurement objects are disposed and set to null, so a repeated call leaves them alone.
        /// </summary>
        private void FinalizeRendering()
        {
            _scriptContext.Reset();
            _scriptEngine.Reset();

            // close data sources
            CloseMainDataSource();

            _outlinesBuilder = new BELVIVAN.Report.Rendering.ReportOutlinesBuilder();
            _outlinesBuilder.Owner = this;

            // call AfterRender methods
            _watermark.AfterRender();
            _overlay.AfterRender();
            foreach (Section s in _sections)
                s.AfterRender();
            foreach (Group g in _groups)
                g.AfterRender();
            foreach (DataSource ds in _dataSources)
                ds.AfterRender();
            foreach (ReportParameter parameter in Parameters)
                parameter.AfterRender();

            if (_measureGraphics != null)
            {
                _measureGraphics.Dispose();
                _measureGraphics = null;
            }
            if (_measureContext != null)
            {
                _measureContext.Dispose();
                _measureContext = null;
            }
        }

        /// <summary>
        /// For sections other than page headers and footers, stores the brick's fragment as the
        /// current group's first fragment (only once) and as the last fragment of that group and
        /// every ancestor. For example, with groups A inside B, a detail brick becomes the last
        /// fragment of both A and B.
        /// </summary>
        private void UpdateCurrentGroupPageInfo(BELVIVAN.Report.Rendering.SectionBrick sectionBrick)
        {
            if (_currentGroupPageInfo != null && sectionBrick.SectionType != SectionTypeEnum.PageHeader && sectionBrick.SectionType != SectionTypeEnum.PageFooter)
            {
                if (_currentGroupPageInfo.FirstFragment == null)
                    _currentGroupPageInfo.FirstFragment = sectionBrick.RenderFragment;
                _currentGroupPageInfo.LastFragment = sectionBrick.RenderFragment;

                GroupPageInfo parentGroupPageInfo = _currentGroupPageInfo.Parent;
                while (parentGroupPageInfo != null)
                {
                    parentGroupPageInfo.LastFragment = sectionBrick.RenderFragment;
                    parentGroupPageInfo = parentGroupPageInfo.Parent;
                }
            }
        }
    }
}
