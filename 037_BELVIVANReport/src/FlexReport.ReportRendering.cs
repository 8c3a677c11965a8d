/*
 * Lays out a report's sections as bricks in three modes: one unpaginated page, paginated pages,
 * and a stream of bricks handed to an owner for a subreport. In each mode the report header comes
 * first. Groups then recurse through GroupNode lists down to detail records, pushing a data scope,
 * group page info and outline for each group and popping them after its footer. The report footer
 * comes last. The unpaginated path stacks bricks on page 0 of _pageRow and grows _nonPaginatedSize
 * before RefreshDocumentPage builds the single document page; the paginated path breaks with
 * VNewPageArea and caches sections for keep-together. Both top-level render methods clear their
 * per-run fields in finally.
 */
namespace BELVIVAN.Report
{
    public partial class FlexReport : BELVIVAN.Document.C1DocumentSource, BELVIVAN.Document.Serialization.IC1Serializable, IRepeatedFooter
    {
        #region [not paginated report]

        /// <summary>
        /// Places one brick at the given origin and width on page 0 and keeps its outlines,
        /// subsection alignment, the running unpaginated size and the current group page info up to
        /// date; the caller picks the position and moves the cursor afterwards.
        /// </summary>
        private void RenderSectionBrickNonPaginated(BELVIVAN.Report.Rendering.SectionBrick sectionBrick, double left, double top, double width)
        {
            _outlinesBuilder.AddBrickOutlines(sectionBrick);

            // Height comes from the brick itself; only the origin and width are chosen by the
            // caller.
            sectionBrick.Bounds = new System.Windows.Rect(left, top, width, sectionBrick.Height);

            var verticalAlignmentOffset = 0.0;
            // Aligns every subsection from index 0 to SubSections.Count, with the offset starting
            // at zero for each brick.
            AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref verticalAlignmentOffset);

            _pageRow.Pages[0].Sections.Add(sectionBrick);

            // The unpaginated size only grows: it ends as the largest right and bottom edges of
            // all placed bricks, which RefreshDocumentPage turns into the page size.
            _nonPaginatedSize.Width = System.Math.Max(_nonPaginatedSize.Width, sectionBrick.Right);
            _nonPaginatedSize.Height = System.Math.Max(_nonPaginatedSize.Height, sectionBrick.Bottom);

            UpdateCurrentGroupPageInfo(sectionBrick);
        }

        /// <summary>
        /// Decides where the next brick goes from the column cursor (_leftPosition, _topPosition,
        /// _column), places it, then advances the cursor; always returns true.
        /// </summary>
        private bool RenderSectionBrickNonPaginated(BELVIVAN.Report.Rendering.SectionBrick sectionBrick)
        {
            // When a multi-column row switches column layout, the new layout starts on a fresh row
            // below the tallest column so far, back at the left margin and column 1.
            if (_pageRow.Columns > 1 && _columnLayout != sectionBrick.ColumnLayout)
            {
                _topPosition = _maxColumnBottom;
                _leftPosition = _pageRow.Pages[0].MarginLeft;
                _columnLayout = sectionBrick.ColumnLayout;
                _column = 1;
            }
            if (_columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.None)
            {
                // Full-width sections get at least the width of all columns together, or the
                // brick's own width when that is larger.
                RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, System.Math.Max(_pageRow.ColumnWidth * _pageRow.Columns, sectionBrick.Width));
            }
            else
            {
                RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, _pageRow.ColumnWidth);
            }

            // Across layout fills columns left to right: with 3 columns of width 200 and a left
            // margin of 50, bricks go at 50, 250 and 450, and the fourth returns to 50 below the
            // tallest of the three.
            if (_columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.Across && _layout.Columns > 1)
            {
                // The tallest bottom in the current row is where the next row starts.
                _maxColumnBottom = System.Math.Max(_maxColumnBottom, sectionBrick.Bottom);

                if (_column >= _pageRow.Columns)
                {
                    _column = 1;
                    _topPosition = _maxColumnBottom;
                    _leftPosition = _pageRow.Pages[0].MarginLeft;
                    _maxHeightAvailable = false;
                }
                else
                {
                    _column++;
                    _leftPosition += _pageRow.ColumnWidth;
                }
            }
            else
            {
                // Every other case stacks bricks vertically, so the next one starts at this
                // brick's bottom.
                _topPosition = sectionBrick.Bottom;
                _maxColumnBottom = _topPosition;
                if (_columnLayout == BELVIVAN.Report.Rendering.ColumnLayout.None)
                {
                    _columnTopPosition = _topPosition;
                }
            }

            SectionBrickProcessingFinished(sectionBrick);

            return true;
        }

        /// <summary>
        /// Builds, prints and places a data section; returns false only when BuildSectionBrick
        /// yields no brick, which callers read as the section not being shown.
        /// </summary>
        private bool RenderSectionNonPaginated(Section section)
        {
            var sectionBrick = BuildSectionBrick(section);
            if (sectionBrick == null)
            {
                return false;
            }

            // RefreshBrick runs after DoOnPrintSection, so the brick is refreshed after the print
            // handler has run.
            DoOnPrintSection(section);
            section.RefreshBrick(sectionBrick);

            return RenderSectionBrickNonPaginated(sectionBrick);
        }

        /// <summary>
        /// Page header or footer in unpaginated mode appears once, and is suppressed when its
        /// HdrFtrEnum setting excludes it next to a shown report header (headerVisible) or report
        /// footer (footerVisible). Example: with NotWithReportHdr and a visible report header, the
        /// print event still fires but nothing is placed and false is returned.
        /// </summary>
        private bool RenderPageHeaderFooterNonPaginated(Section section, HdrFtrEnum hdrFtr, bool headerVisible, bool footerVisible)
        {
            // Size is calculated before Visible is tested; an invisible section returns before any
            // print event.
            section.InternalCalculateSize(false, true);
            if (!section.Visible)
            {
                return false;
            }

            DoOnPrintSection(section);

            if (headerVisible)
            {
                if (hdrFtr == HdrFtrEnum.NotWithReportHdr || hdrFtr == HdrFtrEnum.NotWithReportHdrFtr)
                {
                    return false;
                }
            }

            if (footerVisible)
            {
                if (hdrFtr == HdrFtrEnum.NotWithReportFtr || hdrFtr == HdrFtrEnum.NotWithReportHdrFtr)
                {
                    return false;
                }
            }

            // Unlike RenderSectionNonPaginated, the brick comes straight from section.BuildBrick.
            var sectionBrick = section.BuildBrick();
            if (sectionBrick == null)
            {
                return false;
            }
            section.RefreshBrick(sectionBrick);

            return RenderSectionBrickNonPaginated(sectionBrick);
        }

        /// <summary>
        /// Renders one group instance and, recursively, its nested groups: the header, then each
        /// child node at groupIndex + 1 or the detail records at the innermost level, then the
        /// footer. Data scope, group page info and outline pushed here are popped in reverse order
        /// at the end.
        /// </summary>
        private void RenderGroupNonPaginated(BELVIVAN.Document.IExecutionContext context, GroupCollection groups, int groupIndex,
            GroupNode groupNode, bool lastGroup, DataRenderContextNonPaginated renderContext)
        {
            var group = groups[groupIndex];
            group.ResetState();

            // Positions the shared data handler at the group's first record before the group scope
            // is built and the header renders.
            renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());

            var groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
            _scriptContext.PushDataScope(groupDataScope);

            PushCurrentGroupPageInfo(new GroupPageInfo { Group = group });

            // Footer fields are precalculated before any child rows are rendered.
            group.SectionFooter.PrecalculateFields();

            var outline = BELVIVAN.Report.Rendering.OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
            if (outline != null)
            {
                _outlinesBuilder.PushOutline(outline, null);
            }

            RenderSectionNonPaginated(group.SectionHeader);

            if (groupIndex < groups.Count - 1)
            {
                var groupNodeList = groupNode.List;
                // Every child node but the last gets lastGroup false; the last inherits this
                // group's lastGroup flag.
                for (int i = 0; i < groupNodeList.Count - 1; i++)
                {
                    RenderGroupNonPaginated(context, groups, groupIndex + 1, groupNodeList[i], false, renderContext);
                }
                RenderGroupNonPaginated(context, groups, groupIndex + 1, groupNodeList[groupNodeList.Count - 1], lastGroup, renderContext);
            }
            else
            {
                RenderDetailsNonPaginated(context, groupDataScope.DataHandler, renderContext);
            }

            // Resets group sums on detail fields and on fields whose SectionTypeEnum value, taken
            // as an integer, is at least groupIndex * 2 + 6: 6 for groupIndex 0, 8 for groupIndex
            // 1.
            int minSection = (groupIndex * 2) + 6;
            foreach (var field in _fields)
            {
                if (field.Section >= (SectionTypeEnum)minSection || field.Section == SectionTypeEnum.Detail)
                {
                    field.ResetSumOverGroupFields();
                }
            }

            // The footer is rendered with the group's handler on its last record.
            groupDataScope.DataHandler.MoveLast();
            RenderSectionNonPaginated(group.SectionFooter);

            if (outline != null)
            {
                _outlinesBuilder.PopOutline();
            }

            PopCurrentGroupPageInfo();
            _scriptContext.PopDataScope();
        }

        /// <summary>
        /// Renders the detail section once per record of dataHandler; when RecordsPerPage exceeds
        /// the record count, it keeps rendering past EOF until RecordsPerPage sections are placed.
        /// Example: 3 records with RecordsPerPage 5 gives 5 detail sections.
        /// </summary>
        private void RenderDetailsNonPaginated(BELVIVAN.Document.IExecutionContext context, DataHandler dataHandler, DataRenderContextNonPaginated renderContext)
        {
            var recordCount = 0;
            var recordsPerPage = RecordsPerPage;
            var detail = _sections.Detail;

            dataHandler.MoveFirst();
            while (!dataHandler.EOF() || recordCount < recordsPerPage)
            {
                RenderSectionNonPaginated(detail);

                recordCount++;
                renderContext.ProcessedRecordCount++;
                // Progress maps records onto 0.10 to 0.90 of the operation, so 50 of 200 records
                // reports 0.30; padding sections past the last record are counted but not
                // reported.
                if (renderContext.ProcessedRecordCount <= renderContext.RecordCount)
                {
                    context.LongOperationThrowIfCancelled(0.10 + 0.80 * renderContext.ProcessedRecordCount / renderContext.RecordCount);
                }
                dataHandler.MoveNext();
            }
        }

        /// <summary>
        /// Builds or updates the single document page from page 0 of the page row: the first call
        /// creates the page, render section and fragment, and later calls reuse them.
        /// </summary>
        private void RefreshDocumentPage()
        {
            // The shared render content is changed only under _contentSyncObject; the page count
            // events below fire after the lock is released.
            lock (_contentSyncObject)
            {
                var rowPage = _pageRow.Pages[0];

                Document.C1Page page;
                Document.RenderSection renderSection;
                Document.RenderSectionFragment renderSectionFragment;

                if (_renderContent.Pages.Count <= 0)
                {
                    page = new Document.C1Page(this.RenderDocument);
                    page.Owner = this;
                    page.PageIndex = 0;
                    page.X = 0;
                    page.Y = 0;
                    page.PageNo = rowPage.PageNo;
                    page.PageCount = rowPage.PageCount;
                    page.Margins = new System.Windows.Thickness(0, 0, 0, 0);

                    renderSection = new Document.RenderSection();
                    _renderContent.Document.Body.Sections.Add(renderSection);

                    renderSectionFragment = new Document.RenderSectionFragment(renderSection);
                    page.Fragments.Add(renderSectionFragment);
                }
                else
                {
                    page = _renderContent.Pages[0];
                    renderSection = _renderContent.Document.Body.Sections[0];
                    renderSectionFragment = (Document.RenderSectionFragment)page.Fragments[0];
                }

                // The page is at least as wide as the page description and exactly as tall as the
                // laid-out content.
                page.FullWidth = System.Math.Max(_nonPaginatedSize.Width, _pageDesc.PageWidth);
                page.FullHeight = _nonPaginatedSize.Height;

                renderSectionFragment.Bounds = new System.Windows.Rect(0, 0, page.FullWidth, page.FullHeight);
                var pageSections = rowPage.Sections;
                foreach (BELVIVAN.Report.Rendering.SectionBrick brick in pageSections)
                {
                    // Render objects that already have an owner are not attached again; page
                    // header and footer objects become the default page layout header and footer
                    // instead of body children.
                    if (brick.RenderObject.Owner == null)
                    {
                        if (brick.SectionType == SectionTypeEnum.PageHeader)
                        {
                            renderSection.PageLayouts.Default.PageHeader = brick.RenderObject;
                        }
                        else if (brick.SectionType == SectionTypeEnum.PageFooter)
                        {
                            renderSection.PageLayouts.Default.PageFooter = brick.RenderObject;
                        }
                        else
                        {
                            renderSection.ChildObjects.Add(brick.RenderObject);
                        }
                    }
                    // Every brick's fragment is added to the page fragment, whether or not its
                    // object was attached above.
                    renderSectionFragment.ChildFragments.Add(brick.RenderFragment);
                }

                // process Watermark
                var wmFragment = _watermark.Render(page, "Watermark");
                if (wmFragment != null)
                {
                    renderSection.PageLayouts.Default.Watermark = wmFragment.RenderObject;
                }
                // _renderContent.Pages gets this page added here only when it was newly created
                // above.
                if (_renderContent.Pages.Count <= 0)
                {
                    _renderContent.Pages.Add(page);
                }
            }

            // With events enabled, listeners are told the document has exactly one page, loaded
            // from index 0.
            if (_fireDocumentSourceEvents)
            {
                this.PageCount = 1;
                this.FirePageCountChanged();
                this.OnPagesLoaded(0, 1);
            }
        }

        /// <summary>
        /// Runs a full unpaginated render: sets up one PageRow with one PageDesc, renders report
        /// header, page header, groups or details, report footer and page footer in that order,
        /// then builds the document page and runs second-pass renderers. Cleanup in finally runs
        /// even when rendering throws.
        /// </summary>
        private void InternalRenderNonPaginated(BELVIVAN.Document.IExecutionContext context)
        {
            try
            {
                // Renderers collected into this list during the run are rendered after the page is
                // refreshed.
                _secondPassRenderers = new System.Collections.Generic.List<ISecondPassRenderer>();

                InitializeRendering(context);

                _nonPaginatedSize = BELVIVAN.Document.Utils.ZeroSize;


                _pageRow = new PageRow();
                _pageRow.PageY = 0;
                _pageRow.InitLayoutNonPaginated(_layout);

                _pageDesc = new PageDesc();
                _pageDesc.PageX = 0;
                _pageDesc.PageNo = 1;
                _pageDesc.PageCount = _pageCount;
                _pageDesc.InitLayoutNonPaginated(_layout);
                _pageRow.Pages.Add(_pageDesc);

                _topPosition = _pageRow.TopPosition;
                _columnTopPosition = _topPosition;
                _maxColumnBottom = _pageRow.TopPosition;
                _leftPosition = _pageDesc.MarginLeft;
                _column = 1;

                // Layout is initialised again after DoOnPage and the cursor re-read from it, so
                // positions follow the layout as it stands after the page event.
                DoOnPage();
                _pageRow.InitLayoutNonPaginated(_layout);
                _pageDesc.InitLayoutNonPaginated(_layout);

                _topPosition = _pageRow.TopPosition;
                _maxColumnBottom = _pageRow.TopPosition;
                _leftPosition = _pageDesc.MarginLeft;

                MainDataHandlerMoveFirst();
                var reportFooterRendered = false;
                // Whether the report header produced a brick is passed as headerVisible to both
                // page header and page footer.
                var visible = RenderSectionNonPaginated(_sections.Header);
                context.LongOperationThrowIfCancelled(0.05);
                // reportFooterRendered is still false here, so only the report header rule can
                // suppress the page header.
                RenderPageHeaderFooterNonPaginated(_sections.PageHeader, _layout.PageHeader, visible, reportFooterRendered);
                context.LongOperationThrowIfCancelled(0.10);

                // With no data source, the detail section is rendered exactly once.
                if (_mainDataHandler == EmptyDataHandler.Instance)
                {
                    RenderSectionNonPaginated(_sections.Detail);
                }
                else
                {
                    var renderContext = new DataRenderContextNonPaginated
                    {
                        RecordCount = _mainDataHandler.Count,
                        BaseDataHandler = _mainDataHandler
                    };

                    if (_mainGroupNodes != null)
                    {
                        // Top-level group nodes render in order; only the last one receives
                        // lastGroup true.
                        for (var i = 0; i < _mainGroupNodes.Count - 1; i++)
                        {
                            RenderGroupNonPaginated(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
                        }
                        RenderGroupNonPaginated(context, _groups, 0, _mainGroupNodes[_mainGroupNodes.Count - 1], true, renderContext);
                    }
                    else
                    {
                        RenderDetailsNonPaginated(context, _mainDataHandler, renderContext);
                    }
                }

                // The report footer evaluates against the last record of the main data.
                MainDataHandlerMoveLast();
                reportFooterRendered = RenderSectionNonPaginated(_sections.Footer);
                RenderPageHeaderFooterNonPaginated(_sections.PageFooter, _layout.PageFooter, visible, reportFooterRendered);

                RefreshDocumentPage();
                OnEndPage(1);

                foreach (var secondPassRenderer in _secondPassRenderers)
                {
                    secondPassRenderer.Render(this);
                }

                RenderDocument.DocumentInfo = _reportInfo.ToDocumentInfo();
            }
            finally
            {
                DoOnEndReport();
                FinalizeRendering();

                _pageRow = null;
                _pageDesc = null;
                _currentGroupPageInfo = null;
                _secondPassRenderers = null;
                _errorStyle = null;
                _errorCaptionStyle = null;
                _errorTextStyle = null;
            }
        }

        #endregion

        #region [paginated report]

        /// <summary>
        /// Checks whether all visible cached sections fit between _topPosition and the estimated
        /// bottom. Example: bottom 700 and top 500 leave 200; visible heights 80 and 90 are summed
        /// against that 200, and hidden sections add nothing.
        /// </summary>
        private bool IsCachedSectionsFit(System.Collections.Generic.List<DataRenderContext.CachedSection> cachedSections)
        {
            var height = 0.0;
            var pageBottom = _pageRow.EstimateBottomPosition - _topPosition;

            for (var i = 0; i < cachedSections.Count; )
            {
                var cachedSection = cachedSections[i];

                if (!cachedSection.Visible)
                {
                    i++;
                    continue;
                }

                height += cachedSection.Height;
                if (BELVIVAN.Report.Rendering.FC.G(height, pageBottom))
                {
                    return false;
                }

                i++;
                // Skips hidden sections so i lands on the next visible one or past the end.
                while (i < cachedSections.Count && !cachedSections[i].Visible) { i++; }
                if (i >= cachedSections.Count)
                {
                    if (cachedSection.HasSubSectionWithPrintAtPageBottom && !cachedSection.LastSubSectionPrintAtPageBottom)
                    {
                        // if cached section is the last one, yet it has a subsection with PrintAtPageBottom set to true
                        // and that subsection is NOT the last one than such cached section doesn't fit
                        return false;
                    }
                }
                else if (cachedSection.SectionPrintAtPageBottom || cachedSection.HasSubSectionWithPrintAtPageBottom)
                {
                    // Any PrintAtPageBottom on a section, or on one of its subsections, that is
                    // followed by another visible cached section makes the set not fit.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replays cached sections in order, restoring for each the data scope, bookmark, group
        /// page info, render group stack level and field states captured when it was cached, then
        /// empties the cache and ends keep-together mode.
        /// </summary>
        private void RenderCachedSections(DataRenderContext renderContext)
        {
            // The current scope's bookmark is saved first and restored last, so replay leaves the
            // live data position where it was.
            int globalBookmark = _scriptContext.DataScope.DataHandler.GetBookmark();
            foreach (DataRenderContext.CachedSection item in renderContext.CachedSections)
            {
                _scriptContext.SetDataScope(item.DataScope);
                item.DataHandler.SetBookmark(item.Bookmark);
                _currentGroupPageInfo = item.GroupPageInfo;
                // Clamped to the current stack count; the stack may have shrunk since the section
                // was cached.
                _renderGroupStack.Level = System.Math.Min(item.LevelInRenderGroupStack, _renderGroupStack.Count);

                if (item.FieldStates != null)
                {
                    foreach (var pair in item.FieldStates)
                    {
                        pair.Item1.SetState(pair.Item2);
                    }
                }

                RenderSection(item.Section);
            }
            renderContext.CachedSections.Clear();
            renderContext.KeepTogetherToSection = SectionTypeEnum.Undefined;
            _scriptContext.DataScope.DataHandler.SetBookmark(globalBookmark);
        }

        /// <summary>
        /// Renders directly when no keep-together target is set. Otherwise caches the section with
        /// its field states and size, and renders the cache once the target section type arrives,
        /// or after a new page area when the cache no longer fits. Returns false whenever the
        /// section is cached, even when the cache is flushed.
        /// </summary>
        private bool RenderSection(Section section, DataRenderContext renderContext, DataHandler dataHandler)
        {
            if (renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined)
            {
                return RenderSection(section);
            }

            // Only fields returning a non-null state are saved; the list stays null when none do.
            System.Collections.Generic.List<System.Tuple<FieldBase, object>> fieldStates = null;
            foreach (var field in section.Fields)
            {
                var state = field.GetState();
                if (state != null)
                {
                    if (fieldStates == null)
                    {
                        fieldStates = new System.Collections.Generic.List<System.Tuple<FieldBase, object>>();
                    }
                    fieldStates.Add(new System.Tuple<FieldBase, object>(field, state));
                }
            }

            section.InternalCalculateSize(false, true);
            renderContext.CachedSections.Add(new DataRenderContext.CachedSection(this, dataHandler, section, fieldStates));

            if (IsCachedSectionsFit(renderContext.CachedSections))
            {
                // Fitting sections keep accumulating until the section whose type equals
                // KeepTogetherToSection arrives.
                if (section.Type == renderContext.KeepTogetherToSection)
                {
                    RenderCachedSections(renderContext);
                }
            }
            else
            {
                // VNewPageArea runs at the stack level of the first cached section; the current
                // level is put back before replay.
                var saveLevelInRenderGroupStack = _renderGroupStack.Level;
                _renderGroupStack.Level = renderContext.CachedSections[0].LevelInRenderGroupStack;
                this.VNewPageArea(true);
                _renderGroupStack.Level = saveLevelInRenderGroupStack;
                RenderCachedSections(renderContext);

            }

            return false;
        }

        /// <summary>
        /// Reserves space for a repeating group footer: when the footer is visible and Repeat is
        /// set, its height is computed at the group's last record and subtracted from the estimated
        /// bottom, which IsCachedSectionsFit measures against. RenderGroup adds the same height
        /// back before placing the real footer.
        /// </summary>
        private RenderGroupInfo BuildRenderGroupInfo(Group group, DataScope dataScope)
        {
            var rgi = new RenderGroupInfo { Group = group, DataScope = dataScope, Empty = true };

            var section = group.SectionFooter;
            if (!section.Visible || !section.Repeat)
            {
                return rgi;
            }

            // No reservation is made for column-layout footers when the page row has several
            // columns and a column layout is set.
            if (_pageRow.Columns > 1 && section.UseColumnLayout && this.Layout.ColumnLayout != ColumnLayoutEnum.None)
            {
                return rgi;
            }

            using (new DataScopeHolder(_scriptContext, dataScope))
            {
                dataScope.DataHandler.MoveLast();
                section.InternalCalculateSize(false, true);
                rgi.GroupFooterRenderHeight = section.RenderHeight;
            }

            // RepeatForColumn lowers only the column bottom; RepeatForPage lowers both the page
            // bottom and the column bottom. Example: a 30-high footer with EstimateBottomPosition
            // 700 leaves 670.
            if (_pageRow.Columns > 1 && section.UseColumnLayout)
            {
                rgi.RepeatType = GroupFooterRepeatType.RepeatForColumn;
                _pageRow.EstimateBottomPosition -= rgi.GroupFooterRenderHeight;
            }
            else
            {
                rgi.RepeatType = GroupFooterRepeatType.RepeatForPage;
                _pageRow.EstimatePageBottomPosition -= rgi.GroupFooterRenderHeight;
                _pageRow.EstimateBottomPosition -= rgi.GroupFooterRenderHeight;
            }

            return rgi;
        }

        /// <summary>
        /// Paginated group walk: sets up keep-together, scope, outline and footer reservation,
        /// renders header, children or details and footer, then undoes each in reverse. Returns
        /// true when any detail level reported added details, which for a top-level group that
        /// isn't last forces a new page area.
        /// </summary>
        private bool RenderGroup(BELVIVAN.Document.IExecutionContext context, GroupCollection groups, int groupIndex,
            GroupNode groupNode, bool lastGroup, DataRenderContext renderContext)
        {
            var group = groups[groupIndex];
            group.ResetState();

            // Keep-together is set up only when no break is pending.
            if (_pendingBreak == BELVIVAN.Report.Rendering.BreakType.None)
            {
                switch (group.KeepTogether)
                {
                    // Whole-group keeping targets this group's footer type but keeps an outer
                    // group's footer target; only an unset or Detail target is replaced, and only
                    // while _maxHeightAvailable is false.
                    case KeepTogetherEnum.KeepWholeGroup:
                        if (!_maxHeightAvailable)
                        {
                            if (renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined
                                || renderContext.KeepTogetherToSection == SectionTypeEnum.Detail)
                            {
                                renderContext.KeepTogetherToSection = group.SectionFooter.Type;
                            }
                        }
                        break;
                    // First-detail keeping targets Detail whenever _maxHeightAvailable is false,
                    // replacing any earlier target.
                    case KeepTogetherEnum.KeepFirstDetail:
                        if (!_maxHeightAvailable)
                        {
                            renderContext.KeepTogetherToSection = SectionTypeEnum.Detail;
                        }
                        break;
                }
            }

            renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());

            var groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
            _scriptContext.PushDataScope(groupDataScope);

            PushCurrentGroupPageInfo(new GroupPageInfo { Group = group });

            group.SectionFooter.PrecalculateFields();

            var outline = BELVIVAN.Report.Rendering.OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
            if (outline != null)
            {
                _outlinesBuilder.PushOutline(outline, null);
            }

            // The footer reservation stays on the render group stack for the length of the group.
            var renderGroupInfo = BuildRenderGroupInfo(group, groupDataScope);
            _renderGroupStack.Add(renderGroupInfo);

            // The flag is read before the header renders; if the header renders directly (true)
            // and repeats, _maxHeightAvailable is set to true when it was true beforehand.
            var savedMaxHeightAvailable = _maxHeightAvailable;
            if (RenderSection(group.SectionHeader, renderContext, renderContext.BaseDataHandler))
            {
                if (group.SectionHeader.Repeat)
                {
                    if (savedMaxHeightAvailable)
                    {
                        _maxHeightAvailable = true;
                    }
                }
            }

            // Children render one stack level deeper; the level drops again after the footer.
            _renderGroupStack.Level++;
            bool detailsAdded;
            if (groupIndex < groups.Count - 1)
            {
                detailsAdded = false;
                var groupNodeList = groupNode.List;
                for (int i = 0; i < groupNodeList.Count - 1; i++)
                {
                    detailsAdded |= RenderGroup(context, groups, groupIndex + 1, groupNodeList[i], false, renderContext);
                }
                detailsAdded |= RenderGroup(context, groups, groupIndex + 1, groupNodeList[groupNodeList.Count - 1], lastGroup, renderContext);
            }
            else
            {
                detailsAdded = RenderDetails(context, groupDataScope.DataHandler, renderContext);
            }

            // Same threshold as the unpaginated walk: groupIndex * 2 + 6.
            int minSection = (groupIndex * 2) + 6;
            foreach (var field in _fields)
            {
                if (field.Section >= (SectionTypeEnum)minSection || field.Section == SectionTypeEnum.Detail)
                {
                    field.ResetSumOverGroupFields();
                }
            }

            // Gives back the space reserved by BuildRenderGroupInfo before the footer itself is
            // placed.
            switch (renderGroupInfo.RepeatType)
            {
                case GroupFooterRepeatType.RepeatForPage:
                    _pageRow.EstimateBottomPosition += renderGroupInfo.GroupFooterRenderHeight;
                    _pageRow.EstimatePageBottomPosition += renderGroupInfo.GroupFooterRenderHeight;
                    break;
                case GroupFooterRepeatType.RepeatForColumn:
                    _pageRow.EstimateBottomPosition += renderGroupInfo.GroupFooterRenderHeight;
                    break;
            }

            groupDataScope.DataHandler.MoveLast();
            RenderSection(group.SectionFooter, renderContext, renderContext.BaseDataHandler);

            _renderGroupStack.RemoveAt(_renderGroupStack.Count - 1);
            _renderGroupStack.Level--;

            if (outline != null)
            {
                _outlinesBuilder.PopOutline();
            }

            PopCurrentGroupPageInfo();
            _scriptContext.PopDataScope();

            // Only top-level groups (groupIndex 0) force a new page area, and never after the last
            // one.
            if (detailsAdded && !lastGroup)
            {
                if (groupIndex <= 0)
                {
                    VNewPageArea(true);
                }
            }

            return detailsAdded;
        }

        /// <summary>
        /// Renders each record's detail section, opening a new page area every RecordsPerPage
        /// records, then pads with detail sections up to RecordsPerPage. Example: 7 records with
        /// RecordsPerPage 5 gives 5 records, a new page area, 2 records and 3 padding sections.
        /// </summary>
        private bool RenderDetails(BELVIVAN.Document.IExecutionContext context, DataHandler dataHandler, DataRenderContext renderContext)
        {
            var recordCount = 0;
            var recordsPerPage = RecordsPerPage;
            var detail = _sections.Detail;

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                if (recordsPerPage > 0 && recordCount == recordsPerPage)
                {
                    using (new BookmarkHolder(dataHandler))
                    {
                        VNewPageArea(true);
                        recordCount = 0;
                    }
                }
                RenderSection(detail, renderContext, dataHandler);

                recordCount++;
                renderContext.ProcessedRecordCount++;
                // Unlike the unpaginated loop, progress is reported on every record, with the same
                // 0.10 to 0.90 mapping.
                context.LongOperationThrowIfCancelled(0.10 + 0.80 * renderContext.ProcessedRecordCount / renderContext.RecordCount);
                dataHandler.MoveNext();
            }

            // After the loop recordCount lies between 0 and RecordsPerPage, so this branch, and
            // the true result, occur exactly when RecordsPerPage is positive.
            if (recordsPerPage > 0 && recordCount <= recordsPerPage)
            {
                for (int i = recordCount; i < recordsPerPage; i++)
                {
                    RenderSection(detail, renderContext, dataHandler);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// For label layouts, skips LabelOffset label positions before the first record. Example:
        /// LabelOffset 7 with 3 columns skips 2 full rows, moving down two detail heights, and
        /// starts in column 2, one layout width to the right.
        /// </summary>
        private void SkipLabelOffset()
        {
            if (LabelOffset > 0 && this.Layout.ColumnLayout == ColumnLayoutEnum.Labels && this.Layout.Columns > 1)
            {
                var skipRecords = LabelOffset / this.Layout.Columns;
                _column = (LabelOffset % this.Layout.Columns) + 1;
                _topPosition += this.Sections.Detail.Height * skipRecords;
                _leftPosition += this.Layout.Width * (_column - 1);
                // _maxHeightAvailable stays true only when no whole row was skipped.
                _maxHeightAvailable = skipRecords <= 0;
                // Switches to across filling so the following labels continue along the row.
                _columnLayout = BELVIVAN.Report.Rendering.ColumnLayout.Across;
            }
        }

        /// <summary>
        /// Runs a full paginated render: report header, page headers across every page of the first
        /// row, groups or details, report footer and page footers, then pushes the last page row.
        /// MaxPagesException stops rendering but still runs second-pass renderers, and finally
        /// clears all per-run state.
        /// </summary>
        private void InternalRender(BELVIVAN.Document.IExecutionContext context)
        {
            try
            {
                _secondPassRenderers = new System.Collections.Generic.List<ISecondPassRenderer>();

                InitializeRendering(context);

                _vBreaks = new BELVIVAN.Report.Rendering.Breaks();
                _hBreaks = new BELVIVAN.Report.Rendering.Breaks();
                _renderGroupStack = new RenderGroupStack();

                _renderingReportHeader = true;
                // The report footer's size is calculated against the last record before the
                // handler returns to the first record and the first page area opens.
                MainDataHandlerMoveLast();
                _sections.Footer.InternalCalculateSize(false, true);
                MainDataHandlerMoveFirst();
                VNewPageArea(false);
                _columnLayout = BELVIVAN.Report.Rendering.ColumnLayout.None;
                var headerRendered = RenderSection(_sections.Header);
                // A break requested by the report header is taken right away; a column break
                // passes true to VNewPageArea.
                if (_pendingBreak != BELVIVAN.Report.Rendering.BreakType.None)
                {
                    VNewPageArea(_pendingBreak == BELVIVAN.Report.Rendering.BreakType.Column);
                    _pendingBreak = BELVIVAN.Report.Rendering.BreakType.None;
                }
                _renderingReportHeader = false;

                var breakPageHeader = true;

                // The page header is laid out when the report header wasn't rendered, or when the
                // setting is AllPages or NotWithReportFtr.
                if (!headerRendered ||
                     _layout.PageHeader == HdrFtrEnum.AllPages ||
                     _layout.PageHeader == HdrFtrEnum.NotWithReportFtr)
                {
                    var pageHeader = _sections.PageHeader;
                    {
                        var height1 = 0.0;
                        // Each page in the row gets its own page header; the tallest one sets how
                        // far content moves down.
                        for (int i = 0; i < _pageRow.Pages.Count; i++)
                        {
                            _pageDesc = _pageRow.Pages[i];

                            _sections.PageHeader.InternalCalculateSize(false, true);
                            if (_sections.PageHeader.Visible)
                            {
                                double height;
                                height = _sections.PageHeader.RenderHeight;
                                // If the first page lacks room for the header, no page header is
                                // placed and the top stays where it is.
                                if (i == 0 && BELVIVAN.Report.Rendering.FC.L(_pageRow.EstimateBottomPosition - _topPosition, height))
                                {
                                    breakPageHeader = false;
                                    break;
                                }

                                // With horizontal splitting the header spans to the right margin;
                                // otherwise it spans the width of all columns.
                                if (this.BehaviorOptions.AllowHorizontalSplitting)
                                {
                                    RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _topPosition,
                                        _pageDesc.PageWidth - _pageDesc.MarginRight, _topPosition + height);
                                }
                                else
                                {
                                    RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _topPosition,
                                        _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, _topPosition + height);
                                }
                                height1 = System.Math.Max(height1, height);
                            }
                        }
                        if (breakPageHeader)
                        {
                            _topPosition += height1;
                            _columnTopPosition = _topPosition;
                            _maxColumnBottom = _topPosition;
                            _pageRow.TopPosition += height1;
                        }
                    }
                }

                context.LongOperationThrowIfCancelled(0.10);
                _pageDesc = _pageRow.Pages[0];
                // False only when the page header didn't fit on the first page.
                _maxHeightAvailable = breakPageHeader;

                if (_mainDataHandler == EmptyDataHandler.Instance)
                {
                    RenderSection(_sections.Detail);
                }
                else
                {
                    var renderContext = new DataRenderContext
                    {
                        RecordCount = _mainDataHandler.Count,
                        BaseDataHandler = _mainDataHandler
                    };

                    if (_mainGroupNodes != null)
                    {
                        for (var i = 0; i < _mainGroupNodes.Count - 1; i++)
                        {
                            RenderGroup(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
                        }
                        RenderGroup(context, _groups, 0, _mainGroupNodes[_mainGroupNodes.Count - 1], true, renderContext);
                    }
                    else
                    {
                        // The label offset is applied only to ungrouped data.
                        SkipLabelOffset();
                        RenderDetails(context, _mainDataHandler, renderContext);
                    }
                }

                MainDataHandlerMoveLast();
                var sectionFooter = _sections.Footer;
                {
                    // A report footer with Repeat set is not rendered here.
                    if (!sectionFooter.Repeat)
                    {
                        _renderingReportFooter = true;
                        RenderSection(_sections.Footer);
                        _renderingReportFooter = false;
                    }
                    RenderPageFooters(_topPosition);
                }

                PushPageRow(_pageRow);

                OnEndPage(_pageRow.Pages[_pageRow.Pages.Count - 1].PageNo);

                foreach (var secondPassRenderer in _secondPassRenderers)
                {
                    secondPassRenderer.Render(this);
                }

                RenderDocument.DocumentInfo = _reportInfo.ToDocumentInfo();
            }
            catch (MaxPagesException)
            {
                // On hitting the page limit, second-pass renderers still run, but the page row is
                // not pushed and document info is not set.
                foreach (var secondPassRenderer in _secondPassRenderers)
                {
                    secondPassRenderer.Render(this);
                }
            }
            finally
            {
                DoOnEndReport();
                FinalizeRendering();

                _pendingBreak = BELVIVAN.Report.Rendering.BreakType.None;
                _lastPageDataScope = null;
                _lastPageGlobalBookmark = -1;
                _pageRow = null;
                _pageDesc = null;
                _vBreaks = null;
                _hBreaks = null;
                _renderGroupStack = null;
                _secondPassRenderers = null;
                _currentGroupPageInfo = null;
                _errorStyle = null;
                _errorCaptionStyle = null;
                _errorTextStyle = null;
            }
        }

        /// <summary>
        /// Subreport mode: hands bricks to _owner.AddBrick instead of positioning them, groups
        /// across-layout bricks into rows of Layout.Columns, and tracks brick counts for group
        /// ranges and keep-together. Returns the built brick, or null when none was built.
        /// </summary>
        private BELVIVAN.Report.Rendering.SectionBrick RenderSectionSubreport(Section section, DataRenderContextSubreport renderContext)
        {
            var sectionBrick = BuildSectionBrick(section);

            if (sectionBrick != null)
            {
                DoOnPrintSection(section);
                section.RefreshBrick(sectionBrick);

                if (this.Layout.Columns > 1 && sectionBrick.ColumnLayout == BELVIVAN.Report.Rendering.ColumnLayout.Across)
                {
                    // Across bricks wait in AcrossSectionRow until a full row of Layout.Columns
                    // bricks is added as one HorzStackPanelBrick, which counts as a single brick.
                    renderContext.AcrossSectionRow.Add(sectionBrick);

                    if (renderContext.AcrossSectionRow.Count >= this.Layout.Columns)
                    {
                        _owner.AddBrick(BELVIVAN.Report.Rendering.HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, this.Layout.Width));
                        renderContext.BrickCount++;
                        renderContext.AcrossSectionRow = new BELVIVAN.Report.Rendering.BrickCollection<BELVIVAN.Report.Rendering.SectionBrick>();
                    }
                }
                else
                {
                    // A non-across brick first flushes any partial across row, so bricks reach the
                    // owner in order.
                    if (renderContext.AcrossSectionRow.Count > 0)
                    {
                        _owner.AddBrick(BELVIVAN.Report.Rendering.HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, this.Layout.Width));
                        renderContext.BrickCount++;
                        renderContext.AcrossSectionRow = new BELVIVAN.Report.Rendering.BrickCollection<BELVIVAN.Report.Rendering.SectionBrick>();
                    }

                    _owner.AddBrick(sectionBrick);
                    renderContext.BrickCount++;
                }

                // Every group in the chain from the current one up through its parents records the
                // brick count after this section.
                for (var groupInfo = renderContext.CurrentGroupInfo; groupInfo != null; groupInfo = groupInfo.Parent)
                {
                    groupInfo.EndBrickCount = renderContext.BrickCount;
                }
            }

            // Walks keep-together groups from the end so RemoveAt doesn't shift unvisited entries.
            // A group ends at its ToSection type and marks its start brick to keep together with
            // the bricks counted since: StartBrickCount 4 and BrickCount 7 give KeepTogetherFor 3.
            // Otherwise the first built brick becomes the start.
            for (var i = renderContext.KeepTogetherGroups.Count - 1; i >= 0; i--)
            {
                var keepTogetherGroup = renderContext.KeepTogetherGroups[i];
                if (section.Type == keepTogetherGroup.ToSection)
                {
                    if (keepTogetherGroup.StartSectionBrick != null)
                    {
                        keepTogetherGroup.StartSectionBrick.KeepTogetherFor = renderContext.BrickCount - keepTogetherGroup.StartBrickCount;
                    }
                    renderContext.KeepTogetherGroups.RemoveAt(i);
                }
                else if (keepTogetherGroup.StartSectionBrick == null && sectionBrick != null)
                {
                    keepTogetherGroup.StartSectionBrick = sectionBrick;
                    keepTogetherGroup.StartBrickCount = renderContext.BrickCount;
                }
            }

            if (sectionBrick != null)
            {
                // Only groups belonging to this report track fragments; the first fragment is set
                // once and the last on every brick.
                var groupInfo = this.CurrentGroupPageInfo;
                if (groupInfo != null && groupInfo.Group.ParentReport == this)
                {
                    if (groupInfo.FirstFragment == null)
                    {
                        groupInfo.FirstFragment = sectionBrick.RenderFragment;
                    }
                    groupInfo.LastFragment = sectionBrick.RenderFragment;
                }
            }

            return sectionBrick;
        }
        #endregion

    }
}
