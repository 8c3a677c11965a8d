/*
 * Renders a report into a document in one of two modes. In the non-paginated mode every section
 * brick is stacked onto one page whose size grows to fit. In the paginated mode group headers,
 * details and footers are rendered recursively, with keep-together caching, reserved room for
 * repeated group footers and records-per-page breaks. Both modes call InitializeRendering first
 * and FinalizeRendering in a finally block, and share the position fields (_topPosition,
 * _leftPosition, _column, _maxColumnBottom), _currentGroupPageInfo and the script data-scope
 * stack. That stack must be pushed and popped in matching pairs around each group.
 */
using C1.Win.C1Document;
using C1.Win.Interop;
using System;
using System.Collections.Generic;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.
    /// </summary>
    public partial class C1FlexReport : C1.Win.C1Document.C1DocumentSource, C1.Win.C1Document.Serialization.IC1Serializable, IRepeatedFooter
    {
        #region Rendering
        /// <summary>
        /// Prepares every report-level object for a render pass: clears earlier content under the
        /// content lock, sets up measurement graphics from the static measurement device settings,
        /// resets caches and script state, validates parameters, sorts fields and calls
        /// BeforeRender on each part. Any parameter validation error aborts the pass with an
        /// exception before any data source is opened. Global scripts are parsed only after the
        /// main data source is open.
        /// </summary>
        private void InitializeRendering(C1.Win.C1Document.IExecutionContext context)
        {
            lock (_contentSyncObject)
            {
                _renderContent.Clear();
            }
            _cancel = false;
            MeasurementDevice measurementDevice;
            string measurementPrinterName;
            _measureGraphics = GraphicsHolder.FromDevice(s_MeasurementDevice, s_MeasurementPrinterName,
                out measurementDevice, out measurementPrinterName);
            RenderDocument.MeasurementDevice = measurementDevice;
            RenderDocument.MeasurementPrinterName = measurementPrinterName;
            _measureContext = new C1.Win.C1Document.Util.C1DXTextMeasurementContext();
            _autoBookmarkId = 0;
            ResetCachedData();
            _scriptEngine.Reset();
            _scriptContext.Reset();
            _outlinesBuilder = new C1.Win.FlexReport.Rendering.ReportOutlinesBuilder { Owner = this };
            DoOnStartReport();

            List<C1.Win.C1Document.ParameterValidationError> errors = new List<C1.Win.C1Document.ParameterValidationError>();
            InternalValidateParameters(errors, context);
            if (errors != null && errors.Count > 0)
                throw new System.Exception(Strings.InvalidReportParameters);

            SortFields();

            _watermark.BeforeRender();
            _overlay.BeforeRender();
            foreach (Section section in _sections)
                section.BeforeRender();
            foreach (Group group in _groups)
                group.BeforeRender();
            foreach (DataSource dataSource in _dataSources)
                dataSource.BeforeRender();
            foreach (C1.Win.C1Document.Parameter parameter in Parameters)
                ((ReportParameter)parameter).BeforeRender();

            OpenMainDataSource(null);
            _scriptContext.ParseGlobalScripts();
            context.LongOperationThrowIfCancelled(0.01);
        }

        /// <summary>
        /// Undoes InitializeRendering in roughly reverse order: resets script state, closes the
        /// main data source, calls AfterRender on each part and disposes the measurement objects.
        /// It is called from a finally block, so it also runs after a cancelled or failed render.
        /// </summary>
        private void FinalizeRendering()
        {
            _scriptContext.Reset();
            _scriptEngine.Reset();

            CloseMainDataSource();

            // Replaces the outlines builder with a fresh one, so outline state from this pass is
            // not carried into the next.
            _outlinesBuilder = new C1.Win.FlexReport.Rendering.ReportOutlinesBuilder { Owner = this };

            _watermark.AfterRender();
            _overlay.AfterRender();
            foreach (Section section in _sections)
                section.AfterRender();
            foreach (Group group in _groups)
                group.AfterRender();
            foreach (DataSource dataSource in _dataSources)
                dataSource.AfterRender();
            foreach (C1.Win.C1Document.Parameter parameter in Parameters)
                ((ReportParameter)parameter).AfterRender();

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
        #endregion

        #region Rendering - NonPaginated
        /// <summary>
        /// Records the first and last render fragments covered by the current group, for use by
        /// group-related page info. Page headers and footers are excluded because they are not part
        /// of a group's content.
        /// </summary>
        private void UpdateCurrentGroupPageInfo(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick)
        {
            if (_currentGroupPageInfo != null && 
                sectionBrick.SectionType != SectionTypeEnum.PageHeader &&
                sectionBrick.SectionType != SectionTypeEnum.PageFooter)
            {
                // FirstFragment is set only once per group, while LastFragment moves forward with
                // every brick. Each ancestor group is updated too, so an outer group's last
                // fragment is always the latest fragment of any nested group.
                if (_currentGroupPageInfo.FirstFragment == null)
                    _currentGroupPageInfo.FirstFragment = sectionBrick.RenderFragment;
                _currentGroupPageInfo.LastFragment = sectionBrick.RenderFragment;
                for (GroupPageInfo gpi = _currentGroupPageInfo.Parent; gpi != null; gpi = gpi.Parent)
                    gpi.LastFragment = sectionBrick.RenderFragment;
            }
        }

        /// <summary>
        /// Places a brick at the given position on the single non-paginated page, lays out its
        /// subsections from offset 0 and grows _nonPaginatedSize to cover the brick's right and
        /// bottom edges.
        /// </summary>
        private void RenderSectionBrickNonPaginated(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick, double left, double top, double width)
        {
            _outlinesBuilder.AddBrickOutlines(sectionBrick);

            sectionBrick.Bounds = new C1.Win.Interop.Rect(left, top, width, sectionBrick.Height);
            double bottom = 0;
            AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref bottom);

            _pageRow.Pages[0].Sections.Add(sectionBrick);
            _nonPaginatedSize.Width = Math.Max(_nonPaginatedSize.Width, sectionBrick.Right);
            _nonPaginatedSize.Height = Math.Max(_nonPaginatedSize.Height, sectionBrick.Bottom);
            UpdateCurrentGroupPageInfo(sectionBrick);
        }

        /// <summary>
        /// Chooses the position and width for a brick in the non-paginated layout, then advances
        /// the shared position fields for the next brick. It always returns true.
        /// </summary>
        private bool RenderSectionBrickNonPaginated(C1.Win.FlexReport.Rendering.SectionBrick sectionBrick)
        {
            // A change of column layout in a multi-column report starts a new row below the
            // tallest column rendered so far, back at the left margin and in column 1.
            if (_pageRow.Columns > 1 && _columnLayout != sectionBrick.ColumnLayout)
            {
                _topPosition = _maxColumnBottom;
                _leftPosition = _pageRow.Pages[0].MarginLeft;
                _columnLayout = sectionBrick.ColumnLayout;
                _column = 1;
            }

            // Down layout spans all columns, so the width is the total column width or the brick's
            // own width, whichever is larger. Across layout gets one column's width.
            if (_columnLayout == C1.Win.FlexReport.Rendering.ColumnLayout.Down)
                RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, Math.Max(_pageRow.ColumnWidth * _pageRow.Columns, sectionBrick.Width));
            else
                RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, _pageRow.ColumnWidth);

            // Across layout fills columns left to right. For example, with 3 columns 200 wide and
            // a left margin of 50, bricks go to left 50, 250 and 450, then wrap back to 50 at the
            // tallest bottom of that row.
            if (_columnLayout == C1.Win.FlexReport.Rendering.ColumnLayout.Across && _layout.Columns > 1)
            {
                _maxColumnBottom = Math.Max(_maxColumnBottom, sectionBrick.Bottom);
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
                    _leftPosition = _leftPosition + _pageRow.ColumnWidth;
                }
            }
            else
            {
                // In single-flow placement the next brick starts directly below this one, and the
                // column bottom follows it.
                _topPosition = sectionBrick.Bottom;
                _maxColumnBottom = _topPosition;
                if (_columnLayout == C1.Win.FlexReport.Rendering.ColumnLayout.Down)
                    _columnTopPosition = _topPosition;
            }

            SectionBrickProcessingFinished(sectionBrick);
            return true;
        }

        /// <summary>
        /// Builds a brick for an ordinary section and renders it non-paginated. It returns false
        /// when BuildSectionBrick returns null, which callers such as the report header use to
        /// learn whether the section printed.
        /// </summary>
        private bool RenderSectionNonPaginated(Section section)
        {
            C1.Win.FlexReport.Rendering.SectionBrick sectionBrick = BuildSectionBrick(section);
            if (sectionBrick == null)
                return false;

            DoOnPrintSection(section);

            section.RefreshBrick(sectionBrick);
            return RenderSectionBrickNonPaginated(sectionBrick);
        }

        /// <summary>
        /// Renders a page header or footer once in non-paginated mode. headerVisible and
        /// footerVisible report whether the report header and footer printed, and hdrFtr decides
        /// whether to suppress this section alongside them.
        /// </summary>
        private bool RenderPageHeaderFooterNonPaginated(Section section, HdrFtrEnum hdrFtr, bool headerVisible, bool footerVisible)
        {
            // The size is calculated before the Visible check, and the print event fires before
            // the suppression checks, so event handlers run even when the section is then left
            // out.
            section.InternalCalculateSize(false, true);
            if (!section.Visible)
                return false;
            DoOnPrintSection(section);
            if (headerVisible && (hdrFtr == HdrFtrEnum.NotWithReportHdr || hdrFtr == HdrFtrEnum.NotWithReportHdrFtr))
                return false;
            // When the page header renders, footerVisible is still false, so this check only
            // affects the page footer.
            if (footerVisible && (hdrFtr == HdrFtrEnum.NotWithReportFtr || hdrFtr == HdrFtrEnum.NotWithReportHdrFtr))
                return false;

            C1.Win.FlexReport.Rendering.SectionBrick sectionBrick = section.BuildBrick();
            if (sectionBrick == null)
                return false;

            section.RefreshBrick(sectionBrick);
            return RenderSectionBrickNonPaginated(sectionBrick);
        }

        /// <summary>
        /// Renders one group instance recursively in non-paginated mode: header, then child groups
        /// or details, then footer. The data scope, group page info and outline entry are pushed on
        /// entry and popped in reverse order on exit.
        /// </summary>
        private void RenderGroupNonPaginated(C1.Win.C1Document.IExecutionContext context, 
            GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContextNonPaginated renderContext)
        {
            Group group = groups[groupIndex];
            group.ResetState();

            // Positions the base data handler on the group's first record before the scope is
            // built, so header fields see the group's first row.
            renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
            GroupDataScope groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);

            _scriptContext.PushDataScope(groupDataScope);
            PushCurrentGroupPageInfo(new GroupPageInfo { Group = group });
            // Footer fields are precalculated before any content renders, so aggregate values are
            // ready before the children are rendered.
            group.SectionFooter.PrecalculateFields();

            C1.Win.FlexReport.Rendering.OutlineInfo outlineInfo = C1.Win.FlexReport.Rendering.OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
            if (outlineInfo != null)
                _outlinesBuilder.PushOutline(outlineInfo, null);

            RenderSectionNonPaginated(group.SectionHeader);
            if (groupIndex < groups.Count - 1)
            {
                GroupNodeList childGroupNodes = (GroupNodeList)groupNode.List;
                // Every child except the last is rendered with lastGroup false; the last child
                // inherits this group's lastGroup flag.
                for (int childIndex = 0; childIndex < childGroupNodes.Count - 1; childIndex++)
                {
                    RenderGroupNonPaginated(context, groups, groupIndex + 1, childGroupNodes[childIndex], false, renderContext);
                }
                RenderGroupNonPaginated(context, groups, groupIndex + 1, childGroupNodes[childGroupNodes.Count - 1], lastGroup, renderContext);
            }
            else
            {
                RenderDetailsNonPaginated(context, groupDataScope.DataHandler, renderContext);
            }
            // Resets running group sums for fields in sections whose enum value is at least
            // groupIndex * 2 + 6, and for detail fields. For example, the result is 6 for the
            // outermost group and 8 for the next level.
            int skipSection = groupIndex * 2 + 6;
            foreach (FieldBase field in _fields)
            {
                if ((int)field.Section >= skipSection || field.Section == SectionTypeEnum.Detail)
                    field.ResetSumOverGroupFields();
            }

            // The handler moves to the group's last record so the footer shows values from its
            // final row.
            groupDataScope.DataHandler.MoveLast();
            RenderSectionNonPaginated(group.SectionFooter);

            if (outlineInfo != null)
                _outlinesBuilder.PopOutline();

            PopCurrentGroupPageInfo();
            _scriptContext.PopDataScope();
        }

        /// <summary>
        /// Renders the detail section for each record of the handler in non-paginated mode and
        /// reports progress between 0.1 and 0.9. For example, 50 of 100 processed records report
        /// 0.1 + 0.8 * 50 / 100 = 0.5.
        /// </summary>
        private void RenderDetailsNonPaginated(C1.Win.C1Document.IExecutionContext context,
            DataHandler dataHandler, DataRenderContextNonPaginated renderContext)
        {
            int recordCount = 0;
            int recordsPerPage = RecordsPerPage;
            Section section = _sections.Detail;
            dataHandler.MoveFirst();
            // The loop keeps going after EOF until recordsPerPage detail sections have been
            // rendered. For example, with RecordsPerPage 5 and 3 records, two more detail sections
            // are rendered after the data ends.
            while (!dataHandler.EOF() || recordCount < recordsPerPage)
            {
                RenderSectionNonPaginated(section);
                recordCount++;
                renderContext.ProcessedRecordCount++;

                // Progress is reported only while the processed count stays within RecordCount, so
                // the padding renders past EOF never push it above 0.9.
                if (renderContext.ProcessedRecordCount <= renderContext.RecordCount)
                    context.LongOperationThrowIfCancelled(0.1 + 0.8 * renderContext.ProcessedRecordCount / renderContext.RecordCount);

                dataHandler.MoveNext();
            }
        }

        /// <summary>
        /// Moves the bricks collected on the single page description into the document under the
        /// content lock. The page and its section are created on the first call and reused on later
        /// calls.
        /// </summary>
        private void RefreshDocumentPage()
        {
            lock (_contentSyncObject)
            {
                PageDesc pageDesc = _pageRow.Pages[0];

                C1.Win.C1Document.C1Page page;
                C1.Win.C1Document.RenderSection renderSection;
                C1.Win.C1Document.RenderSectionFragment renderSectionFragment;

                if (_renderContent.Pages.Count <= 0)
                {
                    page = new C1.Win.C1Document.C1Page(RenderDocument);
                    page.Owner = this;
                    page.PageIndex = 0;
                    page.X = 0;
                    page.Y = 0;
                    page.PageNo = pageDesc.PageNo;
                    page.PageCount = pageDesc.PageCount;
                    page.Margins = new Thickness(0, 0, 0, 0);

                    renderSection = new C1.Win.C1Document.RenderSection();
                    _renderContent.Document.Body.Sections.Add(renderSection);

                    renderSectionFragment = new C1.Win.C1Document.RenderSectionFragment(renderSection);
                    page.Fragments.Add(renderSectionFragment);
                }
                else
                {
                    page = _renderContent.Pages[0];
                    renderSection = _renderContent.Document.Body.Sections[0];
                    renderSectionFragment = (C1.Win.C1Document.RenderSectionFragment)page.Fragments[0];
                }
                // The page is at least as wide as the layout's page width, and as tall as the
                // stacked content.
                page.FullWidth = Math.Max(_nonPaginatedSize.Width, _pageDesc.PageWidth);
                page.FullHeight = _nonPaginatedSize.Height;
                renderSectionFragment.Bounds = new C1.Win.Interop.Rect(0, 0, page.FullWidth, page.FullHeight);

                foreach (C1.Win.FlexReport.Rendering.SectionBrick sectionBrick in pageDesc.Sections)
                {
                    // Only render objects without an owner are attached, so objects already
                    // attached in an earlier call are not added to the section again. Page header
                    // and footer objects go into the default page layout rather than the body.
                    if (sectionBrick.RenderObject.Owner == null)
                    {
                        if (sectionBrick.SectionType == SectionTypeEnum.PageHeader)
                            renderSection.PageLayouts.Default.PageHeader = sectionBrick.RenderObject;
                        else if (sectionBrick.SectionType == SectionTypeEnum.PageFooter)
                            renderSection.PageLayouts.Default.PageFooter = sectionBrick.RenderObject;
                        else
                            renderSection.ChildObjects.Add(sectionBrick.RenderObject);
                    }
                    renderSectionFragment.ChildFragments.Add(sectionBrick.RenderFragment);
                }

                C1.Win.C1Document.RenderFragment watermarkFragment = _watermark.Render(page, "Watermark");
                if (watermarkFragment != null)
                    renderSection.PageLayouts.Default.Watermark = watermarkFragment.RenderObject;

                _renderContent.Pages.Add(page);
            }

            // Listeners are told there is exactly one page, and only when document source events
            // are enabled.
            if (_fireDocumentSourceEvents)
            {
                this.PageCount = 1;
                this.FirePageCountChanged();
                this.OnPagesLoaded(0, 1);
            }
        }

        /// <summary>
        /// Runs a whole non-paginated render: setup, report header, page header, groups or details,
        /// report footer, page footer, page refresh, second-pass renderers and document info. The
        /// finally block always ends the report and clears per-pass state, even when cancelled.
        /// </summary>
        private void InternalRenderNonPaginated(C1.Win.C1Document.IExecutionContext context)
        {
            try
            {
                _secondPassRenderers = new List<ISecondPassRenderer>();
                InitializeRendering(context);

                _nonPaginatedSize = C1.Win.C1Document.Utils.ZeroSize;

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

                // Page layout and positions are set up before the page event and again after it,
                // so the render uses any layout changes made while the event ran.
                DoOnPage();

                _pageRow.InitLayoutNonPaginated(_layout);
                _pageDesc.InitLayoutNonPaginated(_layout);

                _topPosition = _pageRow.TopPosition;
                _maxColumnBottom = _pageRow.TopPosition;
                _leftPosition = _pageDesc.MarginLeft;

                MainDataHandlerMoveFirst();

                bool footerPrinted = false;
                // Whether the report header printed is passed on to decide whether the page header
                // and footer are suppressed.
                bool headerPrinted = RenderSectionNonPaginated(_sections.Header);
                context.LongOperationThrowIfCancelled(0.05);
                RenderPageHeaderFooterNonPaginated(_sections.PageHeader, _layout.PageHeader, headerPrinted, footerPrinted);
                context.LongOperationThrowIfCancelled(0.1);

                // With no data, the detail section is rendered exactly once.
                if (_mainDataHandler == EmptyDataHandler.Instance)
                    RenderSectionNonPaginated(_sections.Detail);

                else
                {
                    DataRenderContextNonPaginated renderContext = new DataRenderContextNonPaginated();
                    renderContext.RecordCount = _mainDataHandler.Count;
                    renderContext.BaseDataHandler = _mainDataHandler;
                    if (_mainGroupNodes != null)
                    {
                        // Each top-level group node starts recursion at group index 0. Only the
                        // last node passes lastGroup true.
                        for (int groupIndex = 0; groupIndex < _mainGroupNodes.Count - 1; groupIndex++)
                        {
                            RenderGroupNonPaginated(context, _groups, 0, _mainGroupNodes[groupIndex], false, renderContext);
                        }
                        RenderGroupNonPaginated(context, _groups, 0, _mainGroupNodes[_mainGroupNodes.Count - 1], true, renderContext);
                    }
                    else
                        RenderDetailsNonPaginated(context, _mainDataHandler, renderContext);
                }

                MainDataHandlerMoveLast();

                footerPrinted = RenderSectionNonPaginated(_sections.Footer);
                RenderPageHeaderFooterNonPaginated(_sections.PageFooter, _layout.PageFooter, headerPrinted, footerPrinted);

                RefreshDocumentPage();

                OnEndPage(1);

                // Second-pass renderers run only after the page is complete, so they see the final
                // content.
                foreach (ISecondPassRenderer renderer in _secondPassRenderers)
                    renderer.Render(this);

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

        #region Rendering

        /// <summary>
        /// Checks whether the cached keep-together sections fit between _topPosition and the
        /// estimated bottom. For example, with an estimated bottom of 700 and a top of 600, heights
        /// 40 and 30 give 70 against 100 available. It returns false once the FC.G comparison of
        /// the accumulated height against the available height holds.
        /// </summary>
        private bool IsCachedSectionsFit(List<DataRenderContext.CachedSection> cachedSections)
        {
            double height = 0,
                availableHeight = _pageRow.EstimateBottomPosition - _topPosition;
            int index = 0;
            while (index < cachedSections.Count)
            {
                DataRenderContext.CachedSection cachedSection = cachedSections[index];
                if (!cachedSection.Visible)
                {
                    index++;
                    continue;
                }
                height += cachedSection.Height;
                if (C1.Win.FlexReport.Rendering.FC.G(height, availableHeight))
                    return false;

                index++;
                // Invisible sections are skipped, so "last" below means the last visible cached
                // section.
                while (index < cachedSections.Count &&
                    !cachedSections[index].Visible) // skip invisible sections
                    index++;
                // The last visible section fits only if all its print-at-page-bottom subsections
                // end with one. An earlier visible section that prints at page bottom, or has such
                // a subsection, means the group cannot fit.
                if (index >= cachedSections.Count)
                {
                    if (cachedSection.HasSubSectionWithPrintAtPageBottom && !cachedSection.LastSubSectionPrintAtPageBottom)
                        return false;
                }
                else if (cachedSection.SectionPrintAtPageBottom || cachedSection.HasSubSectionWithPrintAtPageBottom)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Replays every cached section with the state it was cached under: data scope, bookmark,
        /// group page info, group stack level and field states. Afterwards it clears the cache and
        /// ends keep-together mode.
        /// </summary>
        private void RenderCachedSections(DataRenderContext renderContext)
        {
            int savedBookmark = _scriptContext.DataScope.DataHandler.GetBookmark();
            foreach (DataRenderContext.CachedSection cachedSection in renderContext.CachedSections)
            {
                _scriptContext.SetDataScope(cachedSection.DataScope);
                cachedSection.DataHandler.SetBookmark(cachedSection.Bookmark);

                _currentGroupPageInfo = cachedSection.GroupPageInfo;
                // The cached level is clamped to the stack count, because groups may have been
                // removed from the render group stack since the section was cached.
                _renderGroupStack.Level = Math.Min(cachedSection.LevelInRenderGroupStack, _renderGroupStack.Count);
                if (cachedSection.FieldStates != null)
                {
                    foreach (Tuple<FieldBase, object> tuple in cachedSection.FieldStates)
                        tuple.Item1.SetState(tuple.Item2);
                }

                RenderSection(cachedSection.Section);
            }
            renderContext.CachedSections.Clear();
            renderContext.KeepTogetherToSection = SectionTypeEnum.Undefined;
            // The bookmark saved before the replay is set back on the handler of the data scope
            // that is current after the replay.
            _scriptContext.DataScope.DataHandler.SetBookmark(savedBookmark);
        }

        /// <summary>
        /// Renders a section directly when no keep-together is active, returning that result.
        /// Otherwise it caches the section with a snapshot of its field states and returns false.
        /// </summary>
        private bool RenderSection(Section section, DataRenderContext renderContext, DataHandler dataHandler)
        {
            if (renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined)
                return RenderSection(section);

            List<Tuple<FieldBase, object>> fieldStates = null;
            foreach (FieldBase field in section.Fields)
            {
                object state = field.GetState();
                if (state != null)
                {
                    if (fieldStates == null)
                        fieldStates = new List<Tuple<FieldBase, object>>();
                    fieldStates.Add(new Tuple<FieldBase, object>(field, state));
                }
            }

            // The size is calculated now, so the fit check uses this section's height under the
            // current data position.
            section.InternalCalculateSize(false, true);
            renderContext.CachedSections.Add( new DataRenderContext.CachedSection(this, dataHandler, section, fieldStates) );
            if (IsCachedSectionsFit(renderContext.CachedSections))
            {
                // While the cache fits, it is flushed only when the target section type is
                // reached, such as the group footer for KeepWholeGroup or the detail for
                // KeepFirstDetail.
                if (section.Type == renderContext.KeepTogetherToSection)
                    RenderCachedSections(renderContext);
            }
            else
            {
                // If the sections don't fit, a new page area starts with the stack level set to
                // that of the first cached section. The level is then restored, and the whole
                // cache is rendered on the new area.
                int level = _renderGroupStack.Level;
                _renderGroupStack.Level = renderContext.CachedSections[0].LevelInRenderGroupStack;
                VNewPageArea(true);

                _renderGroupStack.Level = level;
                RenderCachedSections(renderContext);
            }
            return false;
        }

        /// <summary>
        /// Measures a repeating group footer and reserves its height by lowering the estimated
        /// bottom positions while the group renders. RenderGroup adds the height back before the
        /// real footer renders. For example, a 20-high footer lowers an estimated bottom of 700 to
        /// 680.
        /// </summary>
        private RenderGroupInfo BuildRenderGroupInfo(Group group, DataScope dataScope)
        {
            RenderGroupInfo result = new RenderGroupInfo { Group = group, DataScope = dataScope, Empty = true };
            Section section = group.SectionFooter;
            // Nothing is reserved when the footer is hidden or does not repeat, or in multi-column
            // layouts that use column layout other than Down.
            if (!section.Visible || !section.Repeat)
                return result;
            if (_pageRow.Columns > 1 && section.UseColumnLayout &&
                Layout.ColumnLayout != ColumnLayoutEnum.Down)
                return result;

            // The size is measured with the group's scope made current, positioned on its last
            // record as for the real footer.
            using (DataScopeHolder scopeHolder = new DataScopeHolder(_scriptContext, dataScope))
            {
                dataScope.DataHandler.MoveLast();
                section.InternalCalculateSize(false, true);

                result.GroupFooterRenderHeight = section.RenderHeight;
            }

            // A column-level repeat lowers only the column estimate; a page-level repeat lowers
            // both the column and page estimates.
            if (_pageRow.Columns > 1 && section.UseColumnLayout)
            {
                result.RepeatType = GroupFooterRepeatType.RepeatForColumn;
                _pageRow.EstimateBottomPosition -= result.GroupFooterRenderHeight;
            }
            else
            {
                result.RepeatType = GroupFooterRepeatType.RepeatForPage;
                _pageRow.EstimatePageBottomPosition -= result.GroupFooterRenderHeight;
                _pageRow.EstimateBottomPosition -= result.GroupFooterRenderHeight;
            }

            return result;
        }

        /// <summary>
        /// Paginated counterpart of RenderGroupNonPaginated. It adds keep-together handling, a
        /// render group stack entry with reserved footer space, and page breaks between top-level
        /// groups. It returns whether anything below the group reported printing.
        /// </summary>
        private bool RenderGroup(C1.Win.C1Document.IExecutionContext context, 
            GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContext renderContext)
        {
            Group group = groups[groupIndex];
            group.ResetState();

            // Keep-together is set up only when no break is pending, and only when
            // _maxHeightAvailable is false. KeepWholeGroup does not replace a footer target
            // already set by an enclosing group, but it does replace a Detail target.
            if (_pendingBreak == C1.Win.FlexReport.Rendering.BreakType.NoBreak)
            {
                switch (group.KeepTogether)
                {
                    case KeepTogetherEnum.KeepWholeGroup:
                        if (!_maxHeightAvailable) // don't start group from the bottom of the page
                        {
                            if (renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined ||
                                renderContext.KeepTogetherToSection == SectionTypeEnum.Detail )
                                renderContext.KeepTogetherToSection = group.SectionFooter.Type;
                        }
                        break;
                    case KeepTogetherEnum.KeepFirstDetail:
                        if (!_maxHeightAvailable) // don't start group from the bottom of the page
                            renderContext.KeepTogetherToSection = SectionTypeEnum.Detail;
                        break;
                }
            }

            renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
            GroupDataScope groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);

            _scriptContext.PushDataScope(groupDataScope);

            PushCurrentGroupPageInfo(new GroupPageInfo { Group = group });
            group.SectionFooter.PrecalculateFields();

            C1.Win.FlexReport.Rendering.OutlineInfo outlineInfo = C1.Win.FlexReport.Rendering.OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
            if (outlineInfo != null)
                _outlinesBuilder.PushOutline(outlineInfo, null);

            RenderGroupInfo renderGroupInfo = BuildRenderGroupInfo(group, groupDataScope);
            _renderGroupStack.Add(renderGroupInfo);

            bool savedMaxHeightAvailable = _maxHeightAvailable;
            // If the header printed, repeats, and _maxHeightAvailable was true before, the flag is
            // set back to true after the header.
            if (RenderSection(group.SectionHeader, renderContext, renderContext.BaseDataHandler) &&
                group.SectionHeader.Repeat  && savedMaxHeightAvailable)
                _maxHeightAvailable = true; // avoid start group from the bottom of the page

            _renderGroupStack.Level++;
            bool printed;
            if (groupIndex < groups.Count - 1)
            {
                printed = false;
                GroupNodeList childGroupNodes = (GroupNodeList)groupNode.List;
                for (int childIndex = 0; childIndex < childGroupNodes.Count - 1; childIndex++)
                {
                    printed |= RenderGroup(context, groups, groupIndex + 1, childGroupNodes[childIndex], false, renderContext);
                }
                printed |= RenderGroup(context, groups, groupIndex + 1, childGroupNodes[childGroupNodes.Count - 1], lastGroup, renderContext);
            }
            else
            {
                printed = RenderDetails(context, groupDataScope.DataHandler, renderContext);
            }
            int skipSection = groupIndex * 2 + 6;
            foreach (FieldBase field in _fields)
            {
                if ((int)field.Section >= skipSection || field.Section == SectionTypeEnum.Detail)
                    field.ResetSumOverGroupFields();
            }

            // Gives back the footer height reserved by BuildRenderGroupInfo, so the real footer
            // can use that space.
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

            if (outlineInfo != null)
                _outlinesBuilder.PopOutline();

            PopCurrentGroupPageInfo();
            _scriptContext.PopDataScope();

            // After a printed top-level group that is not the last, a new page area starts.
            // Printed is true only when RenderDetails padded to RecordsPerPage.
            if (printed && !lastGroup && groupIndex <= 0)
                VNewPageArea(true);
            return printed;
        }

        /// <summary>
        /// Renders each detail record, starting a new page area every recordsPerPage records when
        /// that value is positive.
        /// </summary>
        private bool RenderDetails(C1.Win.C1Document.IExecutionContext context, DataHandler dataHandler, DataRenderContext renderContext)
        {
            int recordCount = 0;
            int recordsPerPage = RecordsPerPage;
            Section section = _sections.Detail;
            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                if (recordsPerPage > 0 && recordCount == recordsPerPage)
                {
                    // The page break runs inside a BookmarkHolder for dataHandler, because
                    // VNewPageArea may render repeated sections that move the data position.
                    using (BookmarkHolder bookmarkHolder = new BookmarkHolder(dataHandler))
                    {
                        VNewPageArea(true);
                        recordCount = 0;
                    }
                }
                
                RenderSection(section, renderContext, dataHandler);
                recordCount++;
                renderContext.ProcessedRecordCount++;

                context.LongOperationThrowIfCancelled(0.1 + 0.8 * renderContext.ProcessedRecordCount / renderContext.RecordCount);

                dataHandler.MoveNext();
            }
            // With a positive recordsPerPage, the last page is padded with detail renders up to
            // the count and true is returned. For example, 7 records at 5 per page leave 2 on the
            // last page, so 3 more renders follow.
            if (recordsPerPage > 0 && recordCount <= recordsPerPage)
            {
                for (int index = recordCount; index < recordsPerPage; index++)
                    RenderSection(section, renderContext, dataHandler);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Skips the first LabelOffset label positions in a multi-column Labels layout. For
        /// example, LabelOffset 7 with 3 columns skips 2 full rows and starts in column 2.
        /// </summary>
        private void SkipLabelOffset()
        {
            if (LabelOffset <= 0 ||
                Layout.ColumnLayout != ColumnLayoutEnum.Labels ||
                Layout.Columns <= 1)
                return;

            int numberOfRowsToSkip = LabelOffset / Layout.Columns,
                i = LabelOffset % Layout.Columns;

            _column = i + 1;
            _topPosition = _topPosition + Sections.Detail.Height * numberOfRowsToSkip;
            // The horizontal step per skipped column is Layout.Width.
            _leftPosition = _leftPosition + Layout.Width * (_column - 1);
            // _maxHeightAvailable stays true only when no full rows were skipped.
            _maxHeightAvailable = numberOfRowsToSkip <= 0;
            _columnLayout = C1.Win.FlexReport.Rendering.ColumnLayout.Across;
        }
        #endregion
    }
}
