/*
 * Lays out the report's sections as bricks on pages, either as one unbounded page or as a
 * paginated flow that can hold sections back to keep them together. InitializeRendering prepares a
 * pass: it sets up measurement, resets scripts, validates parameters, calls BeforeRender on each
 * element and opens the main data source. FinalizeRendering reverses that. The non-paginated path
 * walks the group tree through RenderGroupNonPaginated and RenderDetailsNonPaginated and moves a
 * shared cursor (_topPosition, _leftPosition, _column, _maxColumnBottom); RefreshDocumentPage then
 * builds one page from the placed bricks. The paginated path (RenderGroup, RenderDetails) sends
 * sections through the RenderSection overload, whose DataRenderContext caches sections until they
 * fit or a new page area is opened. Both paths push a data scope, group page info and outline on
 * entering a group and pop them in reverse order on leaving it.
 */
using C1.Win.Document;
using C1.Win.Document.Serialization;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Localization;
using C1.Win.FlexReport.Rendering;
using FC = C1.Win.FlexReport.Rendering.FC;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.C1Chart;
using System.Reflection.Emit;
using System.Linq.Expressions;
using C1.Win.Interop;
using Microsoft.Win32;
using System.Drawing.Printing;

namespace C1.Win.FlexReport
{
	#region C1FlexReport

	/// <summary>
	/// Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.
	/// </summary>
    public partial class C1FlexReport : C1DocumentSource, C1.Win.Document.Serialization.IC1Serializable, IRepeatedFooter
	{
		/// <summary>
		/// Must run before any section is rendered, since it creates _measureGraphics,
		/// _measureContext and _outlinesBuilder and opens the main data source. DoOnStartReport has
		/// already fired by the time parameter validation can abort the pass with an exception.
		/// </summary>
		private void InitializeRendering(C1.Win.Document.IExecutionContext context)
		{
			// RefreshDocumentPage also changes _renderContent under this same lock object, so the
			// clear is not interleaved with a page being added.
			lock (_contentSyncObject)
			{
				_renderContent.Clear();
			}
			_cancel = false;
			MeasurementDevice md;
			string printerName;
			// The device and printer actually used come back through the out parameters and are
			// stored on RenderDocument, so the document records what it was measured against.
			_measureGraphics = GraphicsHolder.FromDevice(s_MeasurementDevice, s_MeasurementPrinterName, out md, out printerName);
			RenderDocument.MeasurementDevice = md;
			RenderDocument.MeasurementPrinterName = printerName;
			_measureContext = new C1.Win.Document.Util.C1DXTextMeasurementContext();
			_autoBookmarkId = 0;

			ResetCachedData();
			_scriptEngine.Reset();
			_scriptContext.Reset();
			_outlinesBuilder = new C1.Win.FlexReport.Rendering.ReportOutlinesBuilder();
			_outlinesBuilder.Owner = this;

			DoOnStartReport();
			List<C1.Win.Document.ParameterValidationError> errors = new List<C1.Win.Document.ParameterValidationError>();
			// Any collected error aborts rendering with a single generic message; the individual
			// errors are not passed on in the exception.
			InternalValidateParameters(errors, context);
			if (errors != null && errors.Count > 0)
			{
				System.Exception ex = new System.Exception(Strings.InvalidReportParameters);
				throw ex;
			}

			SortFields();

			_watermark.BeforeRender();
			_overlay.BeforeRender();
			foreach (Section section in _sections)
			{
				section.BeforeRender();
			}
			foreach (Group group in _groups)
			{
				group.BeforeRender();
			}
			foreach (DataSource ds in _dataSources)
			{
				ds.BeforeRender();
			}
			foreach (ReportParameter parameter in Parameters)
			{
				parameter.BeforeRender();
			}

			// Order matters here: elements are prepared first, then the main data is opened, then
			// global scripts are parsed, and finally the progress value 0.01 is reported with a
			// cancellation check.
			OpenMainDataSource(null);
			ScriptContext.ParseGlobalScripts();
			context.LongOperationThrowIfCancelled(0.01);
		}

		/// <summary>
		/// Mirrors InitializeRendering. The outlines builder is replaced with a fresh empty one
		/// rather than set to null, so code that reaches _outlinesBuilder later still finds an
		/// object.
		/// </summary>
		private void FinalizeRendering()
		{
			_scriptContext.Reset();
			_scriptEngine.Reset();
			CloseMainDataSource();
			_outlinesBuilder = new C1.Win.FlexReport.Rendering.ReportOutlinesBuilder();
			_outlinesBuilder.Owner = this;

			_watermark.AfterRender();
			_overlay.AfterRender();
			foreach (Section section in _sections)
			{
				section.AfterRender();
			}
			foreach (Group group in _groups)
			{
				group.AfterRender();
			}
			foreach (DataSource ds in _dataSources)
			{
				ds.AfterRender();
			}
			foreach (ReportParameter parameter in Parameters)
			{
				parameter.AfterRender();
			}
			// The measurement objects are disposed and set to null, so a repeated call skips them.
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
		/// Tracks the fragments that the innermost open group spans. The first non page-band brick
		/// sets FirstFragment, and every brick moves LastFragment forward on that group and on all
		/// its parents. For example, with group A enclosing B, a brick rendered inside B becomes
		/// LastFragment of both B and A. Page headers and footers are ignored.
		/// </summary>
		private void UpdateCurrentGroupPageInfo(SectionBrick sectionBrick)
		{
			if (_currentGroupPageInfo != null && sectionBrick.SectionType != SectionTypeEnum.PageHeader && sectionBrick.SectionType != SectionTypeEnum.PageFooter)
			{
				if (_currentGroupPageInfo.FirstFragment == null)
				{
					_currentGroupPageInfo.FirstFragment = sectionBrick.RenderFragment;
				}
				_currentGroupPageInfo.LastFragment = sectionBrick.RenderFragment;
				for (GroupPageInfo parentGroupPageInfo = _currentGroupPageInfo.Parent; parentGroupPageInfo != null; parentGroupPageInfo = parentGroupPageInfo.Parent)
				{
					parentGroupPageInfo.LastFragment = sectionBrick.RenderFragment;
				}
			}
		}

		/// <summary>
		/// Places the brick on the single page and grows _nonPaginatedSize to cover its right and
		/// bottom edges; RefreshDocumentPage later uses that size as the page size.
		/// </summary>
		private void RenderSectionBrickNonPaginated(SectionBrick sectionBrick, double left, double top, double width)
		{
			_outlinesBuilder.AddBrickOutlines(sectionBrick);
			sectionBrick.Bounds = new Rect(left, top, width, sectionBrick.Height);
			double subSectionLeftMargin = 0;
			// The margin starts at 0 and all subsections, from index 0 to Count, are aligned in
			// one call.
			AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref subSectionLeftMargin);
			_pageRow.Pages[0].Sections.Add(sectionBrick);
			_nonPaginatedSize.Width = Math.Max(_nonPaginatedSize.Width, sectionBrick.Right);
			_nonPaginatedSize.Height = Math.Max(_nonPaginatedSize.Height, sectionBrick.Bottom);

			UpdateCurrentGroupPageInfo(sectionBrick);
		}

		/// <summary>
		/// Advances the shared cursor after placing a brick. When a multi-column row meets a brick
		/// with a different column layout, placement restarts at column 1 at the left margin, below
		/// the tallest column so far.
		/// </summary>
		private bool RenderSectionBrickNonPaginated(SectionBrick sectionBrick)
		{
			if (_pageRow.Columns > 1 && _columnLayout != sectionBrick.ColumnLayout)
			{
				_topPosition = _maxColumnBottom;
				_leftPosition = _pageRow.Pages[0].MarginLeft;
				_columnLayout = sectionBrick.ColumnLayout;
				_column = 1;
			}
			if (_columnLayout == ColumnLayout.Vertical)
			{
				// Vertical bricks span all columns, or their own width if that is larger; for
				// example, 3 columns of 100 against a 250-wide brick give 300.
				RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, Math.Max(_pageRow.ColumnWidth * _pageRow.Columns, sectionBrick.Width));
			}
			else
			{
				RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, _pageRow.ColumnWidth);
			}
			// Across layout fills columns left to right: with a left margin of 50 and columns 100
			// wide, the lefts are 50, 150 and 250 for 3 columns, then the cursor wraps back to 50
			// below the tallest brick of the row. This test reads _layout.Columns, while the
			// layout-change test above reads _pageRow.Columns.
			if (_columnLayout == ColumnLayout.Across && _layout.Columns > 1)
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
				// Single-column or vertical placement simply stacks bricks, and the tallest-column
				// mark follows the new bottom.
				_topPosition = sectionBrick.Bottom;
				_maxColumnBottom = _topPosition;
				if (_columnLayout == ColumnLayout.Vertical)
				{
					_columnTopPosition = _topPosition;
				}
			}
			SectionBrickProcessingFinished(sectionBrick);
			// Returns true whenever a brick was built, and callers use that result to learn
			// whether the section showed.
			return true;
		}

		/// <summary>
		/// Returns false when BuildSectionBrick yields no brick. InternalRenderNonPaginated records
		/// this result as the report header's or footer's visibility.
		/// </summary>
		private bool RenderSectionNonPaginated(Section section)
		{
			SectionBrick sectionBrick = BuildSectionBrick(section);
			if (sectionBrick == null)
			{
				return false;
			}
			DoOnPrintSection(section);
			section.RefreshBrick(sectionBrick);
			return RenderSectionBrickNonPaginated(sectionBrick);
		}

		/// <summary>
		/// The section is sized first so that Visible is current. OnPrintSection fires before the
		/// suppression rules, so it runs even for a band that is then suppressed. When the report
		/// header showed, NotWithReportHdr and NotWithReportHdrFtr suppress the band; when the
		/// report footer showed, NotWithReportFtr and NotWithReportHdrFtr suppress it.
		/// </summary>
		private bool RenderPageHeaderFooterNonPaginated(Section section, HdrFtrEnum hdrFtr, bool headerVisible, bool footerVisible)
		{
			section.InternalCalculateSize(false, true);
			if (!section.Visible)
				return false;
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
			SectionBrick sectionBrick = section.BuildBrick();
			if (sectionBrick == null)
			{
				return false;
			}
			section.RefreshBrick(sectionBrick);
			return RenderSectionBrickNonPaginated(sectionBrick);
		}

		/// <summary>
		/// Renders one group node recursively. It sets the base handler to the node's first record,
		/// pushes a group scope, page info and outline, renders the header, then either the child
		/// nodes or the details, then the footer, and pops everything in reverse order. Only the
		/// last child receives the caller's lastGroup flag; the others get false.
		/// </summary>
		private void RenderGroupNonPaginated(C1.Win.Document.IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContextNonPaginated renderContext)
		{
			Group group = groups[groupIndex];
			group.ResetState();
			renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
			GroupDataScope groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
			_scriptContext.PushDataScope(groupDataScope);
			PushCurrentGroupPageInfo(new GroupPageInfo { Group = group });
			group.SectionFooter.PrecalculateFields();
			OutlineInfo groupOutlineInfo = OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
			if (groupOutlineInfo != null)
			{
				_outlinesBuilder.PushOutline(groupOutlineInfo, null);
			}
			RenderSectionNonPaginated(group.SectionHeader);
			if (groupIndex < groups.Count - 1)
			{
				// Above the innermost group level, the node's list holds the child group nodes for
				// the next level.
				GroupNodeList childList = (GroupNodeList)groupNode.List;
				for (int i = 0; i < childList.Count - 1; i++)
				{					
					RenderGroupNonPaginated(context, groups, groupIndex + 1, childList[i], false, renderContext);
				}
				RenderGroupNonPaginated(context, groups, groupIndex + 1, childList[childList.Count - 1], lastGroup, renderContext);
			}
			else
			{
				RenderDetailsNonPaginated(context, groupDataScope.DataHandler, renderContext);
			}

			// Sets the threshold for resetting sum-over-group totals: groupIndex 0 gives the
			// GroupHeader1 value, and groupIndex 1 gives that value plus 2. Fields in sections at
			// or above the threshold, or in section 0, reset their totals.
			int sumOverGroupsResetSectionType = groupIndex * 2 + (int)SectionTypeEnum.GroupHeader1;
			foreach (FieldBase field in _fields)
			{
				if ((int)field.Section >= sumOverGroupsResetSectionType || (int)field.Section == 0)
				{
					field.ResetSumOverGroupFields();
				}
			}

			// The footer is evaluated with the cursor on the group's last record.
			groupDataScope.DataHandler.MoveLast();
			RenderSectionNonPaginated(group.SectionFooter);

			if (groupOutlineInfo != null)
			{
				_outlinesBuilder.PopOutline();
			}
			PopCurrentGroupPageInfo();
			_scriptContext.PopDataScope();
		}

		/// <summary>
		/// Keeps looping while records remain or fewer than RecordsPerPage sections have been
		/// rendered. With RecordsPerPage 5 and 3 records, two extra detail sections follow EOF;
		/// with 0, the loop runs once per record. The count never resets, so this path pads but
		/// never breaks. Progress is reported only while ProcessedRecordCount is at most
		/// RecordCount: at 50 of 200 records it passes 0.1 + 0.8 * 0.25 = 0.3, and padding does not
		/// push it past 0.9.
		/// </summary>
		private void RenderDetailsNonPaginated(C1.Win.Document.IExecutionContext context, DataHandler dataHandler, DataRenderContextNonPaginated renderContext)
		{
			int recordsPerPageCount = 0;
			int recordsPerPageSum = RecordsPerPage;
			Section section = _sections.Detail;
			dataHandler.MoveFirst();
			while (!dataHandler.EOF() || recordsPerPageCount < recordsPerPageSum)
			{
				RenderSectionNonPaginated(section);
				recordsPerPageCount++;
				renderContext.ProcessedRecordCount++;
				if (renderContext.ProcessedRecordCount <= renderContext.RecordCount)
				{
					context.LongOperationThrowIfCancelled(0.1 + 0.8 * renderContext.ProcessedRecordCount / renderContext.RecordCount);
				}
				dataHandler.MoveNext();
			}
		}

		/// <summary>
		/// Builds the single document page on the first call, creating the page, its render section
		/// and its section fragment; later calls reuse the existing ones. Bricks whose render
		/// object has no owner yet are attached to the layout or to the section. Every brick's
		/// fragment is appended to the page fragment.
		/// </summary>
		private void RefreshDocumentPage()
		{
			lock (_contentSyncObject)
			{
				PageDesc pageDesc = _pageRow.Pages[0];
				C1Page page;
				RenderSection renderSection;
				RenderSectionFragment renderSectionFragment;
				if (_renderContent.Pages.Count <= 0)
				{
					page = new C1Page(RenderDocument);
					page.Owner = this;
					page.PageIndex = 0;
					page.X = 0;
					page.Y = 0;
					page.PageNo = pageDesc.PageNo;
					page.PageCount = pageDesc.PageCount;
					page.Margins = new Thickness();
					renderSection = new RenderSection();
					_renderContent.Document.Body.Sections.Add(renderSection);
					renderSectionFragment = new RenderSectionFragment(renderSection);
					page.Fragments.Add(renderSectionFragment);
				}
				else
				{
					page = _renderContent.Pages[0];
					renderSection = _renderContent.Document.Body.Sections[0];
					renderSectionFragment = (RenderSectionFragment)page.Fragments[0];
				}
				// The width is never less than the page width; for example, content 500 wide on an
				// 850-wide page gives 850. The height is exactly the content height.
				page.FullWidth = Math.Max(_nonPaginatedSize.Width, _pageDesc.PageWidth);
				page.FullHeight = _nonPaginatedSize.Height;
				renderSectionFragment.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
				foreach (SectionBrick sectionBrick in pageDesc.Sections)
				{
					RenderObject renderObject = sectionBrick.RenderObject;
					if (renderObject.Owner == null)
					{
						if (sectionBrick.SectionType == SectionTypeEnum.PageHeader)
						{
							renderSection.PageLayouts.Default.PageHeader = renderObject;
						}
						else if (sectionBrick.SectionType == SectionTypeEnum.PageFooter)
						{
							renderSection.PageLayouts.Default.PageFooter = renderObject;
						}
						else
						{
							renderSection.ChildObjects.Add(renderObject);
						}
					}
					renderSectionFragment.ChildFragments.Add(sectionBrick.RenderFragment);
				}
				RenderFragment watermarkFragment = _watermark.Render(page, "Watermark");
				if (watermarkFragment != null)
				{
					renderSection.PageLayouts.Default.Watermark = watermarkFragment.RenderObject;
				}
				_renderContent.Pages.Add(page);
			}
			// The page-count events fire outside the lock.
			if (_fireDocumentSourceEvents)
			{
				PageCount = 1;
				FirePageCountChanged();
				OnPagesLoaded(0, 1);
			}
		}

		/// <summary>
		/// Runs the non-paginated pass. Any exception, including a cancellation, still reaches the
		/// finally block, which fires DoOnEndReport and clears per-pass state.
		/// </summary>
		private void InternalRenderNonPaginated(C1.Win.Document.IExecutionContext context)
		{
			try
			{
				_secondPassRenderers = new List<ISecondPassRenderer>();

				InitializeRendering(context);

				_nonPaginatedSize = Utils.ZeroSize;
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
				DoOnPage();
				// The layout and cursor are initialized again after DoOnPage, so positions reflect
				// _layout as it stands after that call.
				_pageRow.InitLayoutNonPaginated(_layout);
				_pageDesc.InitLayoutNonPaginated(_layout);
				_topPosition = _pageRow.TopPosition;
				_maxColumnBottom = _pageRow.TopPosition;
				_leftPosition = _pageDesc.MarginLeft;

				MainDataHandlerMoveFirst();

				bool headerVisible = false;
				bool footerVisible = false;
				headerVisible = RenderSectionNonPaginated(_sections.Header);
				context.LongOperationThrowIfCancelled(0.05);
				// footerVisible is still false at this point, so only the report-header rules can
				// suppress the page header.
				RenderPageHeaderFooterNonPaginated(_sections.PageHeader, _layout.PageHeader, headerVisible, footerVisible);
				context.LongOperationThrowIfCancelled(0.1);

				// With no data, one detail section is rendered.
				if (_mainDataHandler == EmptyDataHandler.Instance)
				{
					RenderSectionNonPaginated(_sections.Detail);
				}
				else
				{
					DataRenderContextNonPaginated renderContext = new DataRenderContextNonPaginated();
					renderContext.RecordCount = _mainDataHandler.Count;
					renderContext.BaseDataHandler = _mainDataHandler;
					// Top-level nodes are rendered in order, and only the last one is flagged as
					// lastGroup.
					if (_mainGroupNodes != null)
					{
						for (int i = 0; i < _mainGroupNodes.Count - 1; i++)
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

				// The report footer is evaluated with the cursor on the last record.
				MainDataHandlerMoveLast();
				footerVisible = RenderSectionNonPaginated(_sections.Footer);
				RenderPageHeaderFooterNonPaginated(_sections.PageFooter, _layout.PageFooter, headerVisible, footerVisible);

				RefreshDocumentPage();
				OnEndPage(1);

				// These are the renderers in the list created at the start of this pass. They run
				// after the page content exists.
				foreach (ISecondPassRenderer renderer in _secondPassRenderers)
				{
					renderer.Render(this);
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

		/// <summary>
		/// Decides whether the queued keep-together block still fits. It sums the heights of
		/// visible cached sections and applies FC.G to the running sum and the space from
		/// _topPosition down to EstimateBottomPosition. With 300 left and visible heights 120, 100
		/// and 90, the sums 120, 220 and 310 are checked in turn. It also refuses a fit when a
		/// non-final visible section, or one of its subsections, prints at page bottom, or when the
		/// final one has a page-bottom subsection that is not its last.
		/// </summary>
		private bool IsCachedSectionsFit(List<DataRenderContext.CachedSection> cachedSections)
		{
			double cachedHeight = 0;
			double pageBottomPosition = _pageRow.EstimateBottomPosition - _topPosition;
			for (int cachedSectionIndex = 0; cachedSectionIndex < cachedSections.Count;)
			{
				DataRenderContext.CachedSection cachedSection = cachedSections[cachedSectionIndex];
				if (!cachedSection.Visible)
				{
					cachedSectionIndex++;
					continue;
				}
				cachedHeight = cachedHeight + cachedSection.Height;
				if (FC.G(cachedHeight, pageBottomPosition))
				{
					return false;
				}
				cachedSectionIndex++;
				while (cachedSectionIndex < cachedSections.Count && !cachedSections[cachedSectionIndex].Visible)
				{
					cachedSectionIndex++;
				}
				if (cachedSectionIndex >= cachedSections.Count) // last visible section
				{
					if(cachedSection.HasSubSectionWithPrintAtPageBottom && !cachedSection.LastSubSectionPrintAtPageBottom)
					{
						return false;
					}
				}
				else if (cachedSection.SectionPrintAtPageBottom || cachedSection.HasSubSectionWithPrintAtPageBottom)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Replays the queued sections in order. Each one gets back its data scope, record
		/// bookmark, group page info, group-stack level and field states before it is rendered. The
		/// level is capped at the current stack count because groups may have closed since the
		/// section was queued. Afterwards the queue is emptied and keep-together ends.
		/// </summary>
		private void RenderCachedSections(DataRenderContext renderContext)
		{
			int prevBookmark = _scriptContext.DataScope.DataHandler.GetBookmark();
			foreach (DataRenderContext.CachedSection cachedSection in renderContext.CachedSections)
			{
				_scriptContext.SetDataScope(cachedSection.DataScope);
				cachedSection.DataHandler.SetBookmark(cachedSection.Bookmark);
				_currentGroupPageInfo = cachedSection.GroupPageInfo;
				_renderGroupStack.Level = Math.Min(cachedSection.LevelInRenderGroupStack, _renderGroupStack.Count);
				if (cachedSection.FieldStates != null)
				{
					foreach (Tuple<FieldBase, object> fieldState in cachedSection.FieldStates)
					{
						fieldState.Item1.SetState(fieldState.Item2);
					}
				}
				RenderSection(cachedSection.Section);
			}
			renderContext.CachedSections.Clear();
			renderContext.KeepTogetherToSection = SectionTypeEnum.Undefined;
			_scriptContext.DataScope.DataHandler.SetBookmark(prevBookmark);
		}

		/// <summary>
		/// With no keep-together target, this delegates to the plain RenderSection. Otherwise it
		/// snapshots the non-null field states, sizes the section and queues it. The queue is
		/// flushed when the target section type arrives and everything fits. When the block does
		/// not fit, a new page area is opened first and the block is rendered there. On this
		/// caching path it always returns false.
		/// </summary>
		private bool RenderSection(Section section, DataRenderContext renderContext, DataHandler dataHandler)
		{
			if (renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined)
			{
				return RenderSection(section);
			}
			List<Tuple<FieldBase, object>> fieldStates = null;
			foreach (FieldBase field in section.Fields)
			{
				object fieldState = field.GetState();
				if (fieldState != null)
				{
					if (fieldStates == null)
					{
						fieldStates = new List<Tuple<FieldBase, object>>();
					}
					fieldStates.Add(new Tuple<FieldBase, object>(field, fieldState));
				}
			}
			section.InternalCalculateSize(false, true);
			renderContext.CachedSections.Add(new DataRenderContext.CachedSection(this, dataHandler, section, fieldStates));
			if (IsCachedSectionsFit(renderContext.CachedSections))
			{
				if (section.Type == renderContext.KeepTogetherToSection)
				{
					RenderCachedSections(renderContext);
				}
			}
			else
			{
				// The new page area is opened at the group depth where the kept-together block
				// began, and the current depth is restored before replay.
				int oldGroupLevel = _renderGroupStack.Level;
				_renderGroupStack.Level = renderContext.CachedSections[0].LevelInRenderGroupStack;
				VNewPageArea(true);
				_renderGroupStack.Level = oldGroupLevel;
				RenderCachedSections(renderContext);
			}
			return false;
		}

		/// <summary>
		/// Measures a repeating group footer and reserves its height from the page estimates. The
		/// info starts as Empty with no repeat type, and stays so when the footer is hidden, does
		/// not repeat, or is in a multi-column, column-layout, non-vertical arrangement. For
		/// example, a 40-high footer lowers an estimate of 1000 to 960. RenderGroup adds the height
		/// back before rendering the real footer.
		/// </summary>
		private RenderGroupInfo BuildRenderGroupInfo(Group group, DataScope dataScope)
		{
			RenderGroupInfo renderGroupInfo = new RenderGroupInfo();
			renderGroupInfo.Group = group;
			renderGroupInfo.DataScope = dataScope;
			renderGroupInfo.Empty = true;
			Section sectionFooter = group.SectionFooter;
			if (!sectionFooter.Visible || !sectionFooter.Repeat)
			{
				return renderGroupInfo;
			}
			if (_pageRow.Columns > 1 && sectionFooter.UseColumnLayout && this.Layout.ColumnLayout != ColumnLayoutEnum.Vertical)
			{
				return renderGroupInfo;
			}
			using (DataScopeHolder dataScopeHolder = new DataScopeHolder(_scriptContext, dataScope))
			{
				// The footer is measured at the group's last record inside a temporary scope,
				// which DataScopeHolder removes when it is disposed.
				dataScope.DataHandler.MoveLast();
				sectionFooter.InternalCalculateSize(false, true);
				renderGroupInfo.GroupFooterRenderHeight = sectionFooter.RenderHeight;
			}
			if (_pageRow.Columns > 1 && sectionFooter.UseColumnLayout)
			{
				renderGroupInfo.RepeatType = GroupFooterRepeatType.RepeatForColumn;
				_pageRow.EstimateBottomPosition = _pageRow.EstimateBottomPosition - renderGroupInfo.GroupFooterRenderHeight;
			}
			else
			{
				renderGroupInfo.RepeatType = GroupFooterRepeatType.RepeatForPage;
				_pageRow.EstimatePageBottomPosition = _pageRow.EstimatePageBottomPosition - renderGroupInfo.GroupFooterRenderHeight;
				_pageRow.EstimateBottomPosition = _pageRow.EstimateBottomPosition - renderGroupInfo.GroupFooterRenderHeight;
			}
			return renderGroupInfo;
		}

		/// <summary>
		/// The paginated counterpart of RenderGroupNonPaginated, with keep-together, repeating
		/// footers and page breaks added. Keep-together targets are set only when no break is
		/// pending and the cursor is not at the top of a fresh area (_maxHeightAvailable false).
		/// </summary>
		private bool RenderGroup(C1.Win.Document.IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContext renderContext)
		{
			Group group = groups[groupIndex];
			group.ResetState();
			if (_pendingBreak == BreakType.None)
			{
				switch (group.KeepTogether)
				{
					case KeepTogetherEnum.KeepWholeGroup:
						if (!_maxHeightAvailable)
						{
							// KeepWholeGroup sets the target to the footer only if no target is
							// active, so an enclosing whole-group block keeps its own, later end
							// point.
							if (renderContext.KeepTogetherToSection == SectionTypeEnum.None || renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined)
							{
								renderContext.KeepTogetherToSection = group.SectionFooter.Type;
							}
						}
						break;
					case KeepTogetherEnum.KeepFirstDetail:
						if (!_maxHeightAvailable)
						{
							// KeepFirstDetail overwrites any active target, ending the block at
							// the next detail section.
							renderContext.KeepTogetherToSection = SectionTypeEnum.Detail;
						}
						break;
				}
			}
			renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
			GroupDataScope groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
			_scriptContext.PushDataScope(groupDataScope);
			PushCurrentGroupPageInfo(new GroupPageInfo { Group = group });
			group.SectionFooter.PrecalculateFields();
			OutlineInfo groupOutlineInfo = OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
			if (groupOutlineInfo != null)
			{
				_outlinesBuilder.PushOutline(groupOutlineInfo, null);
			}
			RenderGroupInfo renderGroupInfo = BuildRenderGroupInfo(group, groupDataScope);
			_renderGroupStack.Add(renderGroupInfo);
			bool prevMaxAvailableHeight = _maxHeightAvailable;
			// _maxHeightAvailable is set back to true only if it was true before, the header
			// result was true and the header repeats.
			if (RenderSection(group.SectionHeader, renderContext, renderContext.BaseDataHandler) && group.SectionHeader.Repeat && prevMaxAvailableHeight)
			{
				_maxHeightAvailable = true;
			}
			_renderGroupStack.Level++;
			bool renderedRecords;
			if (groupIndex < groups.Count - 1)
			{
				renderedRecords = false;
				GroupNodeList childList = (GroupNodeList)groupNode.List;
				for (int i = 0; i < childList.Count - 1; i++)
				{
					renderedRecords |= RenderGroup(context, groups, groupIndex + 1, childList[i], false, renderContext);
				}
				renderedRecords |= RenderGroup(context, groups, groupIndex + 1, childList[childList.Count - 1], lastGroup, renderContext);
			}
			else
			{
				renderedRecords = RenderDetails(context, groupDataScope.DataHandler, renderContext);
			}
			int sumOverGroupsResetSectionType = groupIndex * 2 + (int)SectionTypeEnum.GroupHeader1;
			foreach (FieldBase field in _fields)
			{
				if ((int)field.Section >= sumOverGroupsResetSectionType || (int)field.Section == 0)
				{
					field.ResetSumOverGroupFields();
				}
			}
			// The reserved footer height is released before the footer renders, so the footer can
			// use the space set aside for it.
			switch (renderGroupInfo.RepeatType)
			{
				case GroupFooterRepeatType.RepeatForPage:
					_pageRow.EstimateBottomPosition = _pageRow.EstimateBottomPosition + renderGroupInfo.GroupFooterRenderHeight;
					_pageRow.EstimatePageBottomPosition = _pageRow.EstimatePageBottomPosition + renderGroupInfo.GroupFooterRenderHeight;
					break;
				case GroupFooterRepeatType.RepeatForColumn:
					_pageRow.EstimateBottomPosition = _pageRow.EstimateBottomPosition + renderGroupInfo.GroupFooterRenderHeight;
					break;
			}
			groupDataScope.DataHandler.MoveLast();
			RenderSection(group.SectionFooter, renderContext, renderContext.BaseDataHandler);
			// These undo the Add and the Level++ made earlier in this call.
			_renderGroupStack.RemoveAt(_renderGroupStack.Count - 1);
			_renderGroupStack.Level--;
			if (groupOutlineInfo != null)
			{
				_outlinesBuilder.PopOutline();
			}
			PopCurrentGroupPageInfo();
			_scriptContext.PopDataScope();
			// Only a top-level group that filled or padded its last page, and is not the last group,
			// forces a new page after itself.
			if (renderedRecords && !lastGroup && groupIndex <= 0)
			{
				VNewPageArea(true);
			}
			return renderedRecords;
		}

		/// <summary>
		/// Opens a new page area each time RecordsPerPage records have been rendered, before the
		/// next record, with the handler wrapped in a BookmarkHolder during the break. With
		/// RecordsPerPage 3 and 7 records, breaks come before records 4 and 7. The count ends at 1,
		/// two padding sections follow, and the call returns true.
		/// </summary>
		private bool RenderDetails(C1.Win.Document.IExecutionContext context, DataHandler dataHandler, DataRenderContext renderContext)
		{
			int recordsPerPageCount = 0;
			int recordsPerPageSum = RecordsPerPage;
			Section section = _sections.Detail;
			dataHandler.MoveFirst();
			while (!dataHandler.EOF())
			{
				if (recordsPerPageSum > 0 && recordsPerPageCount == recordsPerPageSum)
				{
					using (BookmarkHolder savedBookmark = new BookmarkHolder(dataHandler))
					{
						VNewPageArea(true);
						recordsPerPageCount = 0;
					}
				}
				RenderSection(section, renderContext, dataHandler);
				recordsPerPageCount++;
				renderContext.ProcessedRecordCount++;
				// Unlike the non-paginated loop, progress is reported for every record without a
				// bound check.
				context.LongOperationThrowIfCancelled(0.1 + 0.8 * renderContext.ProcessedRecordCount / renderContext.RecordCount);
				dataHandler.MoveNext();
			}
			// Pad with extra detail sections up to RecordsPerPage. Returning true reports a page
			// that is full or padded.
			if (recordsPerPageSum > 0 && recordsPerPageCount <= recordsPerPageSum)
			{
				for (int i = recordsPerPageCount; i < recordsPerPageSum; i++)
				{
					RenderSection(section, renderContext, dataHandler);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Skips label slots that are already used, only when LabelOffset is positive and the
		/// layout has more than one label column. For example, offset 7 with 3 columns gives
		/// pageOffset 2 and column 2: the top moves down by two detail heights and the left moves
		/// by one Layout.Width. _maxHeightAvailable stays true only when no row is skipped, and
		/// placement continues in Across mode.
		/// </summary>
		private void SkipLabelOffset()
		{
			if(LabelOffset <= 0 || Layout.ColumnLayout != ColumnLayoutEnum.Labels || Layout.Columns <= 1)
			{
				return;
			}
			int pageOffset = LabelOffset / Layout.Columns;
			_column = LabelOffset % Layout.Columns + 1;
			_topPosition = _topPosition + Sections.Detail.Height * pageOffset;
			_leftPosition = _leftPosition + Layout.Width * (_column - 1);
			_maxHeightAvailable = pageOffset <= 0;
			_columnLayout = ColumnLayout.Across;
		}
	}
	#endregion
}
