/*
 * Builds report output in two ways: InternalRender lays out a whole paginated report page by page,
 * while InternalRenderSubreport emits section bricks into an owning report through
 * _owner.AddBrick. The subreport path runs RenderGroupSubreport, RenderDetailsSubreport and
 * RenderSectionSubreport, which share a DataRenderContextSubreport holding the brick count, the
 * pending across-column row and the open keep-together groups. Both paths reset their render-time
 * fields in finally blocks, so those fields are only valid during a render. The Do* helpers pair
 * each .NET event with the report script of the same role, and errors and script objects are
 * resolved up the subreport chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Serialization;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.C1Document.Util;
using GrapeCity.Common;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.
	/// </summary>
	public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		#region Methods
		/// <summary>
		/// Order matters here: the report footer height is precalculated with the data on the last
		/// record, then the data is rewound before the header, page headers, detail or group body,
		/// footer, page footers and second-pass renderers run in sequence.
		/// </summary>
		private void InternalRender(IExecutionContext context)
		{
			try
			{
				_secondPassRenderers = new List<ISecondPassRenderer>();
				InitializeRendering(context);
				_vBreaks = new Breaks();
				_hBreaks = new Breaks();

				_renderGroupStack = new RenderGroupStack();

				// report header
				_renderingReportHeader = true;
				// Moving to the last record first lets the footer size be measured with
				// last-record values; MoveFirst then restores the start position for the body.
				MainDataHandlerMoveLast();
				_sections.Footer.InternalCalculateSize(false, true); // precalculate report Footer height
				MainDataHandlerMoveFirst();

				VNewPageArea(false);
				_columnLayout = C1.Win.FlexReport.Rendering.ColumnLayout.None;

				bool isHeaderEmpty = RenderSection(_sections.Header);
				if (_pendingBreak != C1.Win.FlexReport.Rendering.BreakType.None)
				{
					VNewPageArea(_pendingBreak == C1.Win.FlexReport.Rendering.BreakType.Column);
					_pendingBreak = C1.Win.FlexReport.Rendering.BreakType.None;
				}
				_renderingReportHeader = false;

				// page header
				bool maxHeightAvailable = true;

				// The page header is placed on every page of the page row (one per horizontal
				// page); maxHeight keeps the tallest one so all pages in the row advance by the
				// same amount.
				if (!isHeaderEmpty || Layout.PageHeader == HdrFtrEnum.None || Layout.PageHeader == HdrFtrEnum.NotWithReportFtr)
				{
					SectionPageHeader pageHeader = _sections.PageHeader;
					double maxHeight = 0;
					for (int i = 0; i < _pageRow.Pages.Count; i++)
					{
						_pageDesc = _pageRow.Pages[i];
						_sections.PageHeader.InternalCalculateSize(false, true);

						if (_sections.PageHeader.Visible)
						{
							double pageHeaderHeight = _sections.PageHeader.RenderHeight;
							// The FC.L test on the first page compares the space left below
							// _topPosition against the header height; when it holds, the loop
							// stops and none of the top positions are advanced.
							if (i == 0 && FC.L(_pageRow.EstimateBottomPosition - _topPosition, pageHeaderHeight))
							{
								maxHeightAvailable = false;
								break;
							}
							if (BehaviorOptions.AllowHorizontalSplitting)
							{
								// With horizontal splitting each page header spans its own page
								// width inside the margins; otherwise it spans only the columns
								// laid out from the left margin.
								RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _topPosition, _pageDesc.PageWidth - _pageDesc.MarginRight, _topPosition + pageHeaderHeight);
							} else
							{
								RenderPageHeaderFooterSection(pageHeader, _pageDesc.MarginLeft, _topPosition, _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, _topPosition + pageHeaderHeight);
							}
							maxHeight = Math.Max(maxHeight, pageHeaderHeight);
						}
					}
					if (maxHeightAvailable)
					{
						_topPosition += maxHeight;
						_columnTopPosition = _topPosition;
						_maxColumnBottom = _topPosition;
						_pageRow.TopPosition += maxHeight;
					}
				}

				context.LongOperationThrowIfCancelled(0.1);

				_pageDesc = _pageRow.Pages[0];
				_maxHeightAvailable = maxHeightAvailable;
				// details, groups
				if (_mainDataHandler == EmptyDataHandler.Instance)
				{
					RenderSection(_sections.Detail);
				} else {
					DataRenderContext renderContext = new DataRenderContext()
					{
						RecordCount = _mainDataHandler.Count,
						BaseDataHandler = _mainDataHandler,
					};
					if (_mainGroupNodes != null)
					{
						// Every group node except the last is rendered with lastGroup false; only
						// the final node gets true.
						for (int i = 0; i < _mainGroupNodes.Count - 1; i++)
						{
							RenderGroup(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
						}
						RenderGroup(context, _groups, 0, _mainGroupNodes[_mainGroupNodes.Count - 1], true, renderContext);
					} else
					{
						SkipLabelOffset();
						RenderDetails(context, _mainDataHandler, renderContext);
					}
				}

				// footer
				MainDataHandlerMoveLast();
				// A repeating report footer is not rendered here.
				if (!_sections.Footer.Repeat)
				{
					_renderingReportFooter = true;
					RenderSection(_sections.Footer);
					_renderingReportFooter = false;
				}

				RenderPageFooters(_topPosition);
				PushPageRow(_pageRow);
				OnEndPage(_pageRow.Pages[_pageRow.Pages.Count-1].PageNo);
				// Second-pass renderers run only after all pages are pushed, and they also run
				// when rendering stops at the page limit through MaxPagesException.
				foreach (ISecondPassRenderer renderer in _secondPassRenderers)
					renderer.Render(this);

				RenderDocument.DocumentInfo = _reportInfo.ToDocumentInfo();
			}
			catch (MaxPagesException)
			{
				foreach (ISecondPassRenderer renderer in _secondPassRenderers)
					renderer.Render(this);
			}
			finally
			{
				// Cleanup runs on success, cancellation and error alike, clearing the per-render
				// fields so a later render starts from null state.
				DoOnEndReport();
				FinalizeRendering();
				_pendingBreak = C1.Win.FlexReport.Rendering.BreakType.None;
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
		/// Returns the built brick or null when the section yields nothing; in both cases the
		/// keep-together bookkeeping below still runs, because a closing section must end its group
		/// even if it produced no brick.
		/// </summary>
		private SectionBrick RenderSectionSubreport(Section section, DataRenderContextSubreport renderContext)
		{
			SectionBrick brick = BuildSectionBrick(section);

			if (brick != null)
			{
				DoOnPrintSection(section);
				section.RefreshBrick(brick);

				// Across-layout bricks are buffered until a full row exists. Example: with
				// Layout.Columns 3, the first two across bricks wait in AcrossSectionRow and the
				// third flushes all three as one horizontal stack panel, adding 1 to BrickCount.
				if (Layout.Columns > 1 && brick.ColumnLayout == ColumnLayout.Across)
				{
					renderContext.AcrossSectionRow.Add(brick);
					if (renderContext.AcrossSectionRow.Count >= Layout.Columns)
					{
						_owner.AddBrick(HorzStackPanelBrick.Create<SectionBrick>(renderContext.AcrossSectionRow, Layout.Width));
						renderContext.BrickCount++;
						renderContext.AcrossSectionRow = new BrickCollection<SectionBrick>();
					}
				} else {
					// A non-across brick first flushes any partial across row so output order is
					// preserved, then is added itself.
					if (renderContext.AcrossSectionRow.Count > 0)
					{
						_owner.AddBrick(HorzStackPanelBrick.Create<SectionBrick>(renderContext.AcrossSectionRow, Layout.Width));
						renderContext.BrickCount++;
						renderContext.AcrossSectionRow = new BrickCollection<SectionBrick>();
					}
					_owner.AddBrick(brick);
					renderContext.BrickCount++;
				}

				// Every enclosing group, from the innermost up through its Parent chain, has its
				// end count moved to the current brick count.
				for (DataRenderContextSubreport.GroupInfo groupInfo = renderContext.CurrentGroupInfo; groupInfo != null; groupInfo = groupInfo.Parent)
				{
					groupInfo.EndBrickCount = renderContext.BrickCount;
				}
			}

			// Walked backwards so RemoveAt does not skip entries. The section that matches
			// ToSection closes the group and sets KeepTogetherFor on its start brick to the number
			// of bricks added since it, including the closing section's own brick; otherwise the
			// first non-null brick after the group opened becomes its start.
			for (int i = renderContext.KeepTogetherGroups.Count - 1; i >= 0; i--)
			{
				DataRenderContextSubreport.KeepTogetherGroup group = renderContext.KeepTogetherGroups[i];
				if (section.Type == group.ToSection)
				{
					if (group.StartSectionBrick != null)
					{
						group.StartSectionBrick.KeepTogetherFor = renderContext.BrickCount - group.StartBrickCount;
					}
					renderContext.KeepTogetherGroups.RemoveAt(i);
				} else if (group.StartSectionBrick == null && brick != null)
				{
					group.StartSectionBrick = brick;
					group.StartBrickCount = renderContext.BrickCount;
				}
			}

			if (brick != null)
			{
				GroupPageInfo groupPageInfo = CurrentGroupPageInfo;
				// Only groups belonging to this report record fragments; FirstFragment is set once
				// and LastFragment follows each new brick.
				if (groupPageInfo != null && groupPageInfo.Group.ParentReport == this)
				{
					if (groupPageInfo.FirstFragment == null)
						groupPageInfo.FirstFragment = brick.RenderFragment;
					groupPageInfo.LastFragment = brick.RenderFragment;
				}
			}

			return brick;
		}

		/// <summary>
		/// Recurses one group level per call: opens keep-together tracking, data scope, group page
		/// info and outline, renders header, then child groups or detail rows, then footer, and
		/// pops the same state in reverse order.
		/// </summary>
		private void RenderGroupSubreport(C1.Win.C1Document.IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContextSubreport renderContext)
		{
			Group group = groups[groupIndex];
			group.ResetState();

			switch (group.KeepTogether)
			{
				case KeepTogetherEnum.KeepWholeGroup:
					// KeepWholeGroup runs until this group's footer section; KeepFirstDetail
					// closes at the first Detail section rendered.
					renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup()
						{
							ToSection = group.SectionFooter.Type,
						});
					break;
				case KeepTogetherEnum.KeepFirstDetail:
					renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup()
						{
							ToSection = SectionTypeEnum.Detail,
						});
					break;
			}

			// The bookmark is placed on the group's first record before the data scope is created
			// so header expressions read that record.
			renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
			GroupDataScope groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
			_scriptContext.PushDataScope(groupDataScope);

			PushCurrentGroupPageInfo(new GroupPageInfo() { Group = group });

			renderContext.BeginGroup();

			//RenderGroupHeader
			SectionGroupHeader groupHeader = group.SectionHeader;
			SectionGroupFooter groupFooter = group.SectionFooter;
			groupFooter.PrecalculateFields(); // optimize
			Rendering.OutlineInfo outlineInfo = Rendering.OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
			if (outlineInfo != null)
			{
				Owner.PushOutline(outlineInfo);
			}

			// header
			SectionBrick groupHeaderBrick = RenderSectionSubreport(groupHeader, renderContext);

			// group body
			if (groupIndex < groups.Count - 1)
			{
				GroupNodeList childNodes = (GroupNodeList)groupNode.List;
				for (int i = 0; i < childNodes.Count; i++)
				{
					RenderGroupSubreport(context, groups, groupIndex + 1, childNodes[i], false, renderContext);
				}
			} else
			{
				RenderDetailsSubreport(context, groupDataScope.DataHandler, renderContext);
			}

			// footer
			int fieldsLevel = groupIndex * 2 + 6;
			foreach (FieldBase field in _fields)
			{
				if (field.Section >= (SectionTypeEnum)fieldsLevel || field.Section == SectionTypeEnum.Detail)
				{
					field.ResetSumOverGroupFields();
				}
			}
			// The footer is evaluated on the group's last record.
			groupDataScope.DataHandler.MoveLast();
			SectionBrick groupFooterBrick = RenderSectionSubreport(groupFooter, renderContext);
			DataRenderContextSubreport.GroupInfo groupInfo = renderContext.EndGroup();
			// RepeatFor is derived from the start and end brick counts recorded between BeginGroup
			// and EndGroup.
			if (groupHeaderBrick != null && groupHeaderBrick.Repeat)
			{
				groupHeaderBrick.RepeatFor = groupInfo.EndBrickCount - groupInfo.StartBrickCount - 1;
			}
			if (groupFooterBrick != null && groupFooterBrick.Repeat)
			{
				groupFooterBrick.RepeatFor = groupInfo.StartBrickCount - groupInfo.EndBrickCount + 1;
			}
			if (outlineInfo != null)
			{
				Owner.PopOutline();
			}
			PopCurrentGroupPageInfo();

			_scriptContext.PopDataScope();
		}

		/// <summary>
		/// Renders one Detail section per record and pads with extra Detail sections up to
		/// RecordsPerPage. Example with RecordsPerPage 3 and 7 records: bricks 3 and 6 get a forced
		/// break after them, count ends at 1, two padding sections are rendered and true is
		/// returned; with 6 records count ends at 3 and false is returned; when RecordsPerPage is 0
		/// or less there is no padding and the result is false.
		/// </summary>
		private bool RenderDetailsSubreport(C1.Win.C1Document.IExecutionContext context, DataHandler dataHandler, DataRenderContextSubreport renderContext)
		{
			int count = 0;
			int max = RecordsPerPage;
			Section detail = _sections.Detail;

			dataHandler.MoveFirst();
			SectionBrick lastDetailBrick = null;
			while (!dataHandler.EOF())
			{
				// After every RecordsPerPage detail rows, the previous detail is forced to break
				// the page, when that detail produced a brick.
				if (max > 0 && count == max)
				{
					if (lastDetailBrick != null)
						lastDetailBrick.ForcePageBreak |= ForcePageBreakEnum.After;
					count = 0;
				}
				lastDetailBrick = RenderSectionSubreport(detail, renderContext);
				count++;
				dataHandler.MoveNext();
			}

			if (max > 0 && count < max)
			{
				for (int i = count; i < max; i++)
				{
					RenderSectionSubreport(detail, renderContext);
				}
				return true; // empty
			}

			return false; // not empty
		}

		/// <summary>
		/// Null input does nothing. An unknown parameter name throws, and every data source that
		/// references a changed parameter drops its cached data so the next open uses the new
		/// value.
		/// </summary>
		private void AssignSubreportParameterValues(ReportParameterValues parameterValues)
		{
			if (parameterValues == null)
			{
				return;
			}
			foreach (ReportParameterValue parameterValue in parameterValues)
			{
				ReportParameter parameter = (ReportParameter)Parameters.FindByName(parameterValue.Name);
				if (parameter == null)
				{
					throw new Exception(string.Format(Strings.SubreportParameterNotFound, ReportName, parameterValue.Name));
				}
				parameter.Value = parameterValue.Value.Value;
				foreach (DataSource dataSource in DataSources)
				{
					if (dataSource.IsParameterReferenced(parameter))
					{
						dataSource.ResetCachedData();
					}
				}
			}
		}

		/// <summary>
		/// An owned report answers from its already-open main data handler; otherwise the named
		/// data source is opened with the filter only to test for rows and is always closed
		/// afterwards.
		/// </summary>
		internal bool InternalGetSubReportHasData(string filterExpression, ReportParameterValues parameterValues)
		{
			if (_owner != null)
			{
				return _mainDataHandler != null && !_mainDataHandler.Empty;
			}
			if (string.IsNullOrEmpty(_dataSourceName))
			{
				return false;
			}
			DataSource source = _dataSources.FindByName(_dataSourceName);
			if (source == null)
			{
				return false;
			}

			try
			{
				AssignSubreportParameterValues(parameterValues);
				_scriptEngine.Reset();
				source.Open(filterExpression);
				return !source.Empty;
			}
			finally
			{
				source.Close();
			}
		}

		/// <summary>
		/// Renders into the owning report's brick stream instead of pages, reusing the master
		/// report's measuring graphics and text context so measurements match the host.
		/// </summary>
		internal void InternalRenderSubreport(C1.Win.C1Document.IExecutionContext context, string filterExpression, ReportParameterValues parameterValues)
		{
			try
			{
				_cancel = false;
				AssignSubreportParameterValues(parameterValues);

				_measureGraphics = MasterReport.MeasureGraphics;
				_measureContext = MasterReport.MeasureContext;

				_scriptEngine.Reset();
				// Start-report events and global scripts run before parameter validation and
				// before the main data source is opened.
				DoOnStartReport();

				List<ParameterValidationError> errors = new List<ParameterValidationError>();
				InternalValidateParameters(errors, context);
				if (errors != null && errors.Count > 0)
				{
					throw new Exception(Strings.InvalidReportParameters);
				}
				OpenMainDataSource(filterExpression);
				ScriptContext.ParseGlobalScripts();
				SortFields();

				foreach (Section section in _sections)
				{
					section.BeforeRender();
				}

				foreach (Group group in _groups)
				{
					group.BeforeRender();
				}

				_mainDataHandler.MoveFirst();

				DataRenderContextSubreport renderContext = new DataRenderContextSubreport()
				{
					BaseDataHandler = _mainDataHandler,
					AcrossSectionRow = new BrickCollection<SectionBrick>()
				};

				RenderSectionSubreport(_sections.Header, renderContext);
				if (_mainDataHandler == EmptyDataHandler.Instance)
				{
					RenderSectionSubreport(_sections.Detail, renderContext);
				}
				else if (_mainGroupNodes != null)
				{
					// Unlike the main render, every group node is passed lastGroup false here.
					for (int i = 0; i < _mainGroupNodes.Count; i++)
					{
						RenderGroupSubreport(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
					}
				}
				else
				{
					RenderDetailsSubreport(context, _mainDataHandler, renderContext);
				}
				_mainDataHandler.MoveLast();
				RenderSectionSubreport(_sections.Footer, renderContext);

				// A trailing across row with fewer than Layout.Columns bricks is flushed here so
				// it is not lost.
				if (renderContext.AcrossSectionRow.Count > 0)
				{
					_owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, Layout.Width));
				}
			}
			finally
			{
				// Runs even when validation throws, closing the data source and clearing the
				// borrowed measuring objects and error styles.
				DoOnEndReport();
				_scriptEngine.Reset();
				_scriptContext.Reset();
				CloseMainDataSource();
				_currentGroupPageInfo = null;
				foreach (Section section in _sections)
				{
					section.AfterRender();
				}
				foreach (Group group in _groups)
				{
					group.AfterRender();
				}
				_measureGraphics = null;
				_measureContext = null;
				_errorStyle = null;
				_errorCaptionStyle = null;
				_errorTextStyle = null;
			}
		}

		/// <summary>
		/// Only valid during InternalRender, since _secondPassRenderers is null outside it.
		/// </summary>
		internal void AddSecondPassRenderer(ISecondPassRenderer renderer)
		{
			_secondPassRenderers.Add(renderer);
		}

		internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, Exception ex)
		{
			return BuildErrorMessageBrick(field, caption, ex.Message);
		}

		/// <summary>
		/// Error styles are created lazily on the master report; a subreport copies the master's
		/// three styles so all error text looks the same. The result is one paragraph with the
		/// caption and the message as separate styled runs.
		/// </summary>
		internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, string errorMessage)
		{
			if (_errorStyle == null)
			{
				C1FlexReport report = MasterReport;
				report.InitErrorStyles();
				if (report != this)
				{
					_errorStyle = report._errorStyle;
					_errorCaptionStyle = report._errorCaptionStyle;
					_errorTextStyle = report._errorTextStyle;
				}
			}

			RenderParagraph renderParagraph = new RenderParagraph();
			renderParagraph.Style.Parents = _errorStyle;

			RenderParagraphText textObj = new RenderParagraphText();
			textObj.Text = caption;
			textObj.Style.Parents = _errorCaptionStyle;
			renderParagraph.Content.Add(textObj);

			textObj = new RenderParagraphText();
			textObj.Text = errorMessage;
			textObj.Style.Parents = _errorTextStyle;
			renderParagraph.Content.Add(textObj);

			TextBrick brick = new TextBrick(field);
			brick.RenderObject = renderParagraph;
			brick.RenderFragment = new RenderParagraphFragment(renderParagraph);

			return brick;
		}

		#endregion

		#region Internal methods

		internal GraphicsHolder MeasureGraphics
		{
			get { return _measureGraphics; }
		}

		internal C1DXTextMeasurementContext MeasureContext
		{
			get { return _measureContext; }
		}

		internal GroupPageInfo CurrentGroupPageInfo
		{
			get { return _currentGroupPageInfo; }
		}

		/// <summary>
		/// Example for the edition from the existing comment: characters 1 to 4 give needMajor 2015
		/// and character 6 gives needMinor 3, so the check needs Product.Version.Build at most 2016
		/// * 10 + 3 = 20163. Editions not starting with "v" or not parsing give false.
		/// </summary>
		internal static bool CheckEnterpriseLicense()
		{
			LicenseData<C1SEProduct> lic = GcLicenseManager<C1SEProduct>.DesignTimeLicense;
			bool lic_ok = false;
			Assembly this_asm = Assembly.GetExecutingAssembly();

			// if project
			if (!String.IsNullOrEmpty(lic.Edition) && lic.State == ActivationState.ProductActivated)
			{
				// checking major date, e.g. "v20151" from "v201513"
				const int majorVersionLength = 5; 
				string edition = lic.Edition;
				Int32 needMajor;
				Int32 needMinor;

				if (edition.StartsWith("v", StringComparison.OrdinalIgnoreCase) &&
					Int32.TryParse(edition.Substring(1, 4), out needMajor) &&
					Int32.TryParse(edition.Substring(1 + 4 + 1, 1), out needMinor))
				{
					lic_ok = (lic.Product.Version.Build <= (needMajor + 1) * 10 + needMinor);
				}
			}

			if (lic_ok)
				return true;

			return false;
		}

		/// <summary>
		/// The result is computed once and cached in a static nullable for all later calls.
		/// </summary>
		internal static bool IsEnterpriseLicense()
		{
			if (!_isEnterpriseLicense.HasValue)
				_isEnterpriseLicense = CheckEnterpriseLicense();
			return (bool)_isEnterpriseLicense;
		}

		internal DataHandler MainDataHandler
		{
			get { return _mainDataHandler; }
		}

		internal List<FieldBase> FieldList
		{
			get { return _fields.Items; }
		}

		internal ScriptEngine.ScriptEngine ScriptEngine
		{
			get { return _scriptEngine; }
		}

		internal ReportScriptContext ScriptContext
		{
			get { return _scriptContext; }
		}

		/// <summary>
		/// Subreports always read the master report's render content, so pages are shared along the
		/// whole subreport chain.
		/// </summary>
		internal List<C1Page> RenderPages
		{
			get
			{
				return MasterReport._renderContent.Pages;
			}
		}

		internal C1.Win.C1Document.C1Document RenderDocument
		{
			get { return MasterReport._renderContent.Document; }
		}

		/// <summary>
		/// Pre-increment means the first id ends in 1, and ids keep growing across calls on this
		/// instance.
		/// </summary>
		internal string GetNextAutoBookmarkId()
		{
			++_autoBookmarkId;
			return c_AutoBookmarkPrefix + _autoBookmarkId.ToString();
		}

		internal C1FlexReport MasterReport
		{
			get
			{
				// Follows owner to parent report recursively until a report without an owner is
				// reached.
				return _owner == null ? this : _owner.ParentReport.MasterReport;
			}
		}

		internal IC1ReportOwner Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal void Load(XmlNodeWrapperBase reportNode, string basePath, C1FormatVersion formatVersion, IList<XmlNodeWrapperBase> reportNodes, C1ReportSerializer.GetSubreportDelegate getSubreport = null)
		{
			C1ReportSerializer cs = new C1ReportSerializer();
			cs.FormatVersion = formatVersion;
			cs.ReportNodes = reportNodes;
			cs.GetSubreport = getSubreport;
			cs.BasePath = basePath;
			cs.Deserialize(reportNode, this);
		}
		
		internal void DoOnStartReport()
		{
			OnStartReport();
			_scriptContext.Execute(new Script(_globalScripts, c_ScriptNameGlobalScripts, true), true);
		}
		
		internal void DoOnEndReport()
		{
			this.OnEndReport();
			this._scriptContext.Execute(this._onClose, C1FlexReport.c_ScriptNameOnClose, true);
		}
		
		internal void DoOnPrintSection(Section section)
		{
			OnPrintSection(section);
			_scriptContext.Execute(section.OnPrint, section.Name + ".OnPrint", true);
		}

		internal void DoOnFormatSection(Section section)
		{
			OnStartSection(section);
			_scriptContext.Execute(section.OnFormat, section.Name + ".OnFormat", true);
		}

		internal void DoOnOpen()
		{
			_scriptContext.Execute(OnOpen, C1FlexReport.c_ScriptNameReportOnOpen, true);
		}

		internal void DoOnPage() {
			OnStartPage(MasterReport.Page);
			_scriptContext.Execute(OnPage, C1FlexReport.c_ScriptNameReportOnPage, true);
		}

		/// <summary>
		/// This report's own handler wins; otherwise each ancestor is asked in turn from nearest to
		/// root, skipping those with ExposeScriptObjects off.
		/// </summary>
		internal object DoOnGetScriptObject(string name)
		{
			object obj = OnGetScriptObject(name);
			if (obj != null)
				return obj;
			for (C1FlexReport rep = ParentReport; rep != null; rep = rep.ParentReport)
			{
				if (rep.ExposeScriptObjects)
				{
					obj = rep.OnGetScriptObject(name);
					if (obj != null)
						return obj;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Errors bubble to the top-level report. There they are logged as Error or Warning, and if
		/// OnReportError does not mark them handled they are rethrown; if handled, the OnError
		/// script runs instead.
		/// </summary>
		internal void DoOnError(Exception exception, bool fatal)
		{
			C1FlexReport parentReport = ParentReport;
			if (parentReport != null)
				parentReport.DoOnError(exception, fatal);
			else
			{
				AddToLog(fatal ? LogEntrySeverity.Error : LogEntrySeverity.Warning, exception.Message);
				if (!OnReportError((_pageDesc == null) ? 0 : _pageDesc.PageNo, exception, fatal))
					throw exception;
				else
					_scriptContext.Execute(_onError, C1FlexReport.c_ScriptNameReportOnError, false);
			}
		}
		
		internal void DoOnNoData()
		{
			OnNoReportData();
			_scriptContext.Execute(_onNoData, C1FlexReport.c_ScriptNameReportOnNoData, true);
		}

		#endregion

		#region Protected event methods

		/// <summary>
		/// Raises the <see cref="LongOperation"/> event.
		/// </summary>
		/// <param name="complete">
		/// Completion percentage of the document generation operation. Can be 0..1 or negative if unknown.
		/// </param>
		/// <param name="canCancel">
		/// Indicates whether the long operation (if initiated by the generation) is allowed to be cancelled.
		/// </param>
		/// <returns>
		/// <c>true</c> to continue the long operation; <c>false</c> to cancel it.
		/// </returns>
		protected internal override bool OnLongOperation(double complete, bool canCancel)
		{
            // Pumps the Windows message queue during synchronous generation so the UI stays
            // responsive; a false from the base call or a set _cancel flag cancels.
            if (_doEvents && !IsAsyncOperationActive())
                Application.DoEvents();
            if (!base.OnLongOperation(complete, canCancel))
                return false;
			return !_cancel;
		}

		protected override ParameterCollection CreateParametersCollection()
		{
			return new ReportParameterCollection() { Owner = this };
		}

		/// <summary>
		/// Raises the <see cref="StartReport"/> event.
		/// </summary>
		protected virtual void OnStartReport()
		{
			if (StartReport != null)
				StartReport(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="EndReport"/> event.
		/// </summary>
		protected virtual void OnEndReport()
		{
			if (EndReport != null)
				EndReport(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="GetScriptObject"/> event.
		/// </summary>
		protected virtual object OnGetScriptObject(string name)
		{
			if (GetScriptObject != null)
			{
				ReportGetScriptObjectEventArgs e = new ReportGetScriptObjectEventArgs(name);
				GetScriptObject(this, e);
				return e.Object;
			}
			else
				return null;
		}

		/// <summary>
		/// Raises the <see cref="ReportError"/> event.
		/// </summary>
		protected virtual bool OnReportError(int pageNo, Exception exception, bool fatal)
		{
			if (ReportError != null)
			{
				ReportErrorEventArgs e = new ReportErrorEventArgs(pageNo, exception, fatal);
				ReportError(this, e);
				return e.Handled;
			}
			else
				return !fatal;
		}

		/// <summary>
		/// Raises the <see cref="NoData"/> event.
		/// </summary>
		protected virtual void OnNoReportData()
		{
			if (NoData != null)
				NoData(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the <see cref="PrintSection"/> event.
		/// </summary>
		protected virtual void OnPrintSection(Section section)
		{
			if (PrintSection != null)
			{
				ReportEventArgs e = new ReportEventArgs(MasterReport.Page, section.Type);
				PrintSection(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="StartSection"/> event.
		/// </summary>
		protected virtual void OnStartSection(Section section)
		{
			if (StartSection != null)
			{
				ReportEventArgs e = new ReportEventArgs(MasterReport.Page, section.Type);
				StartSection(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="StartPage"/> event.
		/// </summary>
		protected virtual void OnStartPage(int pageNo)
		{
			if (StartPage != null)
			{
				ReportEventArgs e = new ReportEventArgs(pageNo);
				StartPage(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="EndPage"/> event.
		/// </summary>
		protected virtual void OnEndPage(int pageNo)
		{
			if (EndPage != null)
			{
				ReportEventArgs e = new ReportEventArgs(pageNo);
				EndPage(this, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="ReportDefinitionChanged"/> event.
		/// </summary>
		protected internal virtual void OnReportDefinitionChanged()
		{
			// Suppressed while _updateCounter is nonzero; the active content is marked dirty under
			// the content lock because pages may be read from another thread.
			if (_updateCounter != 0)
				return;
			lock (_contentSyncObject)
			{
				if (_activeContent != null)
					_activeContent.Dirty = true;
			}
			Dirty = true;
			if (ReportDefinitionChanged != null)
				ReportDefinitionChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Private and protected methods

		protected override void Init()
		{
			base.Init();

			_scriptEngine = new ScriptEngine.ScriptEngine();
			_scriptContext = new ReportScriptContext(this);

			_contentSyncObject = new object();
			_fields = new ReportFields(this);
			_sections = new SectionCollection(this);
			_groups = new GroupCollection(this);
			_dataSources = new DataSourceCollection(this);
			// Every new report starts with one default data source, which is also the main data
			// source name.
			_dataSources.Items.Add(new DataSource() { ParentReport = this, _name = c_DefDataSourceName });
			_dataSourceName = c_DefDataSourceName;

			_font = new FontHolder(null, null);
			_font.PropertyChanged += new PropertyChangedEventHandler(FontPropertyChanged);

			_layout = new Layout(this);
			_behaviorOptions = new BehaviorOptions(this);
			_watermark = new Watermark(this);
			_overlay = new Watermark(this);
			_reportInfo = new ReportInfo();
			_reportInfo.PropertyChanged += new PropertyChangedEventHandler(ReportInfoPropertyChanged);

			_paginatedContent = new Content();
			_nonPaginatedContent = new Content();
			_doEvents = true;
			_exposeScriptObjects = false;
			_ignoreScriptErrors = true;
			// Normalizes the section set for the current group count, which is zero at this point.
			_sections.Normalize(_groups.Count);
		}

		internal override void InternalClearContent()
		{
		}

		/// <summary>
		/// Scans pages in order and returns the first one whose fragments contain the bookmark,
		/// with that fragment's bounds; null or empty bookmarks return null at once.
		/// </summary>
		private C1BookmarkPosition FindBookmark(Content content, string bookmark)
		{
			if (string.IsNullOrEmpty(bookmark))
				return null;

			for (int i = 0; i < content.Pages.Count; ++i)
			{
				C1Page page = content.Pages[i];
				if (page.HasFragments)
				{
					RenderFragment fragment = page.Fragments.FindBookmark(bookmark);
					if (fragment != null)
						return new C1BookmarkPosition(i, fragment.GetPageBounds());
				}
			}
			return null;
		}

		internal override C1BookmarkPosition InternalExecuteAction(C1DocumentAction action, IExecutionContext context)
		{
			ExecuteScriptAction esa = action as ExecuteScriptAction;
			if (esa != null)
			{
				// A script action runs its script and regenerates the whole report; like the other
				// branches it returns null, so no position is given.
				_scriptContext.Execute(esa.Script, "OnNavigate", false);
				ResetPageCount();
				InternalGenerate(context);
				return null;
			}
			RenderReportAction rea = action as RenderReportAction;

			if (rea != null)
			{
				if (rea.ReportTemplate != null && rea.ReportTemplate.Length > 0)
				{
					// A template that fails to load is ignored, and generation goes on with the
					// current definition.
					try
					{
						InternalLoadFromBytes(rea.ReportTemplate);
					}
					catch
					{
					}
				}

				if (rea.ParameterValues != null && rea.ParameterValues.Count > 0)
				{
					// Parameter names not found in the report are skipped silently.
					foreach(KeyValuePair<string, object> kv in rea.ParameterValues)
					{
						Parameter param = Parameters.FindByName(kv.Key);
						if(param != null)
							param.Value = kv.Value;
					}
				}

				ResetPageCount();
				InternalGenerate(context);
            }

			return null;
		}

		internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
		{
			lock (_contentSyncObject)
			{
				// A render in progress is preferred over the last completed content so links
				// resolve against the newest pages.
				Content content = _renderContent != null ? _renderContent : _activeContent;
				C1LinkTarget t = linkTarget as C1LinkTarget;
				if (t != null)
					return FindBookmark(content, t.Bookmark);
			}
			return null;
		}

		internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context) 
		{
			lock (_contentSyncObject)
			{
				if (_activeContent == null)
					return null;
				return _activeContent.Pages[pageIndex];
			}
		}

		/// <summary>
		/// Returns the first allowed value that ScriptEngine.Compare reports as equal, or null when
		/// none match.
		/// </summary>
		private C1.Win.C1Document.LabeledValue FindAllowedValue(C1.Win.C1Document.LabeledValues values, object value)
		{
			foreach (C1.Win.C1Document.LabeledValue allowedValue in values)
			{
				if (ScriptEngine.Compare(allowedValue.Value, value) == 0)
				{
					return allowedValue;
				}
			}
			return null;
		}

		string GetReportParameterDisplayText(object value, ParameterType parameterType, bool checkNull)
		{
            if (checkNull && C1.Win.C1Document.Utils.IsNull(value))
                return C1.Win.C1Document.Strings.Null;
			// Time values use the standard long-time format "T" and DateTime values the short-date
			// format "d", both in the script context culture.
			switch (parameterType)
			{
				case ParameterType.Time:
					return ScriptEngineContext.ValueToString(value, ScriptContext.Culture, "T");
				case ParameterType.DateTime:
					return ScriptEngineContext.ValueToString(value, ScriptContext.Culture, "d");
				default:
					return ScriptEngineContext.ValueToString(value, ScriptContext.Culture);
			}
		}
		#endregion
	}
}
