/*
 * Renders a report as a subreport inside another report, and holds the plumbing shared with the
 * main report: script event dispatch, error bubbling, parameter validation, content generation and
 * export. A subreport pass starts in InternalRenderSubreport. It goes through
 * RenderGroupSubreport, which recurses one level per group, down to RenderDetailsSubreport. Each
 * of these pushes section bricks into a DataRenderContextSubreport, which tracks keep-together
 * rules and brick counts. Subreports borrow measurement objects, error styles, pages and the
 * document from MasterReport, which is found by walking up the owner chain. Generation and page or
 * link lookups share _activeContent and _renderContent under _contentSyncObject, and cached
 * content is reused for export until it is marked dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Document.Export;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using BELVIVAN.Report.Rendering;
using BELVIVAN.Report.ScriptEngine;
using BELVIVAN.Report.Serialization;
using GrapeCity.Common;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Represents a complete flexible report composed of bands.
	/// </summary>
	/// <remarks>
	/// 	<para>
	/// A flexible report is a data bound document compound of bands (blocks) of data evaluated in a given sequential order that is based on data grouping rules.
	/// </para>
	/// 	<para>
	/// These bands define where the data will be printed and how, and this order is dictated by the mechanism used to specify
	/// grouping data and data dependencies that occur in this report.
	/// </para>
	/// 	<para>
	/// By changing a report definition and its scripts, the report rendering can be adjusted with very little effort.
	/// </para>
	/// </remarks>
	public partial class FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		/// <summary>
		/// Renders one group level for groupNode: first the header, then either the next group
		/// level for each child node or the detail records at the innermost level, then the footer.
		/// The data scope, group page info, outline and render-context group are pushed on entry
		/// and popped in reverse order on exit, so each nested call sees its own group as current.
		/// </summary>
		private void RenderGroupSubreport(IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContextSubreport renderContext)
		{
			Group group = groups[groupIndex];

			// One Group object, groups[groupIndex], serves every node at this level, so its state
			// is cleared before each node.
			group.ResetState();

			// KeepWholeGroup keeps content together up to this group's footer section, and
			// KeepFirstDetail only up to the first detail section. Any other value adds no rule.
			switch (group.KeepTogether)
			{
				case KeepTogetherEnum.KeepWholeGroup:
					renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup { ToSection = group.SectionFooter.Type });
					break;
				case KeepTogetherEnum.KeepFirstDetail:
					renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup { ToSection = SectionTypeEnum.Detail });
					break;
			}

			// Positions the shared base handler on this node's first record, so the new group
			// scope and the header evaluate against this node's data.
			renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());

			GroupDataScope groupDataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
			_scriptContext.PushDataScope(groupDataScope);
			PushCurrentGroupPageInfo(new GroupPageInfo { Group = group });
			renderContext.BeginGroup();

			group.SectionFooter.PrecalculateFields();

			// outline support
			BELVIVAN.Report.Rendering.OutlineInfo outline = BELVIVAN.Report.Rendering.OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
			// Build may return null; in that case no outline entry is pushed here and none is
			// popped at the end.
			if (outline != null)
			{
				Owner.PushOutline(outline);
			}

			SectionBrick headerBrick = RenderSectionSubreport(group.SectionHeader, renderContext);

			// Every level except the last holds child group nodes in a GroupNodeList. The last
			// level holds records, which are rendered as details.
			if (groupIndex < groups.Count - 1)
			{
				GroupNodeList nodes = (GroupNodeList)groupNode.List;
				for (int i = 0; i < nodes.Count; i++)
				{
					RenderGroupSubreport(context, groups, groupIndex + 1, nodes[i], false, renderContext);
				}
			}
			else
			{
				// iterate through the records and render them
				RenderDetailsSubreport(
					context,
					groupDataScope.DataHandler,
					renderContext);
			}

			// calculate min section border level
			int minLevel = groupIndex * 2 + 6;
			// minLevel is groupIndex*2+6, for example 6 for the outermost group and 8 for the
			// next. Fields in sections whose numeric type is at least that value, and all detail
			// fields, have their over-group sums reset once this node's content is done.
			foreach (FieldBase field in _fields)
			{
				if ((int)field.Section >= minLevel || field.Section == SectionTypeEnum.Detail)
				{
					field.ResetSumOverGroupFields();
				}
			}
			// The group footer is evaluated with the group's handler positioned on its last
			// record.
			groupDataScope.DataHandler.MoveLast();
			SectionBrick footerBrick = RenderSectionSubreport(group.SectionFooter, renderContext);

			// EndGroup returns the brick counts captured since BeginGroup, and these size the
			// repeat counts of repeating header and footer bricks. For example, start 10 and end
			// 15 give the header a RepeatFor of 4.
			DataRenderContextSubreport.GroupInfo info = renderContext.EndGroup();

			// Correts group and header repeat count
			if (headerBrick != null && headerBrick.Repeat)
				headerBrick.RepeatFor = info.EndBrickCount - info.StartBrickCount - 1;
			if (footerBrick != null && footerBrick.Repeat)
				footerBrick.RepeatFor = info.StartBrickCount - info.EndBrickCount + 1;

			// outline support
			if (outline != null)
			{
				Owner.PopOutline();
			}

			// Pops in the reverse of the push order used at the top of the method.
			PopCurrentGroupPageInfo();
			_scriptContext.PopDataScope();
		}

		/// <summary>
		/// Renders one detail section per record, from the first record to EOF. When RecordsPerPage
		/// is above zero, the brick of every RecordsPerPage-th record gets a forced page break
		/// after it, but only once another record follows, and the last page is padded with extra
		/// detail sections up to that count. Example with 3 per page and 7 records: breaks follow
		/// records 3 and 6, itemCounter ends at 1, two padding sections render, and the method
		/// returns true. With 6 records it ends at 3, adds no padding and returns false. Zero
		/// records render three padding sections.
		/// </summary>
		private bool RenderDetailsSubreport(IExecutionContext context, DataHandler dataHandler, DataRenderContextSubreport renderContext)
		{
			int itemCounter = 0;
			int recPerPage = RecordsPerPage;
			Section section = _sections.Detail;
			dataHandler.MoveFirst();

			SectionBrick brickToForcePageBreakAfter = null;

			while (!dataHandler.EOF())
			{
				if (recPerPage > 0 && itemCounter == recPerPage)
				{
					if (brickToForcePageBreakAfter != null)
						brickToForcePageBreakAfter.ForcePageBreak |= ForcePageBreakEnum.After;
					itemCounter = 0;
				}

				// The brick is remembered so the break can be applied only after the next record
				// shows the page is full, never after the final record.
				brickToForcePageBreakAfter = RenderSectionSubreport(section, renderContext);

				itemCounter++;
				dataHandler.MoveNext();
			}

			// when recPerPage > 0 and we are here, itemCounter is less then recPerPage.
			if (recPerPage > 0 && itemCounter < recPerPage)
			{
				// fill the page up to specified number of records
				for (int i = itemCounter; i < recPerPage; i++)
				{
					RenderSectionSubreport(section, renderContext);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies each passed value onto the subreport parameter of the same name. It then resets
		/// cached data of every data source that references that parameter, so the next open reads
		/// with the new value. A name with no matching parameter throws, and null input does
		/// nothing.
		/// </summary>
		private void AssignSubreportParameterValues(ReportParameterValues parameterValues)
		{
			if (parameterValues == null)
				return;
			// First assign values
			foreach (ReportParameterValue value in parameterValues)
			{
				ReportParameter par = (ReportParameter)Parameters.FindByName(value.Name);
				if (par == null)
				{
					throw new Exception(string.Format(Strings.SubreportParameterNotFound, ReportName, value.Name));
				}
				par.Value = value.Value.Value;
				foreach (DataSource ds in DataSources)
				{
					if (ds.IsParameterReferenced(par))
					{
						ds.ResetCachedData();
					}
				}
			}
		}

		/// <summary>
		/// Tells whether the subreport would produce records. When attached to an owner, it answers
		/// from the main handler, and a null handler counts as no data. Otherwise it assigns
		/// parameters, resets the script engine and opens the named data source with the filter
		/// only long enough to test Empty; the finally block closes it even when opening throws. A
		/// missing name or data source yields false.
		/// </summary>
		internal bool InternalGetSubReportHasData(string filterExpression, ReportParameterValues parameterValues)
		{
			if (_owner != null)
			{
				return (_mainDataHandler != null) ? !_mainDataHandler.Empty : false;
			}

			if (string.IsNullOrEmpty(_dataSourceName))
			{
				return false;
			}

			DataSource dataSource = _dataSources.FindByName(_dataSourceName);
			if (dataSource == null)
			{
				return false;
			}

			try
			{
				AssignSubreportParameterValues(parameterValues);

				_scriptEngine.Reset();
				dataSource.Open(filterExpression);
				return !dataSource.Empty;
			}
			finally
			{
				dataSource.Close();
			}
		}

		/// <summary>
		/// Runs a full subreport pass into its owner, and the order of steps matters. Parameters
		/// are assigned before the start scripts and validation. The data source opens before
		/// global scripts are parsed and sorting is set up. Sections and groups get BeforeRender
		/// before any brick is produced. The finally block undoes all of this even on failure: end
		/// scripts run, engine and context reset, data closes, sections and groups get AfterRender,
		/// and borrowed objects are dropped.
		/// </summary>
		internal void InternalRenderSubreport(IExecutionContext context, string filterExpression, ReportParameterValues parameterValues)
		{
			try
			{
				_cancel = false;

				AssignSubreportParameterValues(parameterValues);

				// Measurement objects are borrowed from the master so text measures the same way
				// as in the main report. The finally block clears them again.
				_measureGraphics = MasterReport.MeasureGraphics;
				_measureContext = MasterReport.MeasureContext;

				// 5. Prepare script engine
				// clear script context:
				_scriptEngine.Reset();

				// OnStartReport initialize report & custom data
				DoOnStartReport();

				// 6. Validate parameters
				List<ParameterValidationError> errors = new List<ParameterValidationError>();
				InternalValidateParameters(errors, context);
				if (errors != null && errors.Count > 0)
				{
					// Any validation error aborts the pass with one generic message; the
					// individual errors are not passed on.
					throw new Exception(Strings.InvalidReportParameters);
				}

				// 7. Open datasource
				OpenMainDataSource(filterExpression);

				// Parse all scripts as expressions
				ScriptContext.ParseGlobalScripts();

				// Setup sorting after open report data source
				SortFields();

				// 8. Format all sections
				foreach (Section section in _sections)
				{
					section.BeforeRender();
				}
				foreach (Group group in _groups)
				{
					group.BeforeRender();
				}

				// 9. Print all sections
				_mainDataHandler.MoveFirst();

				// AcrossSectionRow gathers bricks placed side by side. Whatever remains after the
				// footer is flushed into one horizontal stack panel as wide as the layout.
				DataRenderContextSubreport renderContext = new DataRenderContextSubreport
				{
					BaseDataHandler = _mainDataHandler,
					AcrossSectionRow = new BrickCollection<SectionBrick>()
				};

				RenderSectionSubreport(_sections.Header, renderContext);

				// EmptyDataHandler stands for no data, and the detail section is rendered just
				// once. Otherwise grouped data goes through the group tree, and ungrouped data
				// goes straight through the details.
				if (_mainDataHandler == EmptyDataHandler.Instance)
				{
					RenderSectionSubreport(_sections.Detail, renderContext);
				}
				else if (_mainGroupNodes != null)
				{
					for (int i = 0; i < _mainGroupNodes.Count; i++)
					{
						RenderGroupSubreport(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
					}

				}
				else
				{
					RenderDetailsSubreport(context, _mainDataHandler, renderContext);
				}

				// At the end of details
				_mainDataHandler.MoveLast();
				// The report footer is evaluated with the main handler on the last record.
				RenderSectionSubreport(_sections.Footer, renderContext);

				if (renderContext.AcrossSectionRow.Count > 0)
				{
					_owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, Layout.Width));
				}
			}
			finally
			{
				// OnClose close all datasources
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

				// Release these temp reference
				_measureGraphics = null;
				_measureContext = null;
				_errorStyle = null;
				_errorCaptionStyle = null;
				_errorTextStyle = null;
			}
		}

		internal void AddSecondPassRenderer(ISecondPassRenderer renderer)
		{
			_secondPassRenderers.Add(renderer);
		}

		internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, Exception ex)
		{
			return BuildErrorMessageBrick(field, caption, ex.Message);
		}

		/// <summary>
		/// Builds an inline error brick: one paragraph holding a caption run and a message run,
		/// each with its own style. The styles are set up lazily on first use. The master
		/// initializes its own styles, and a subreport copies the master's three style references,
		/// so every report in the tree shows errors the same way.
		/// </summary>
		internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, string errorMessage)
		{
			if (_errorStyle == null)
			{
				FlexReport master = MasterReport;
				master.InitErrorStyles();
				if (master != this)
				{
					_errorStyle = master._errorStyle;
					_errorCaptionStyle = master._errorCaptionStyle;
					_errorTextStyle = master._errorTextStyle;
				}
			}

			RenderParagraph rp = new RenderParagraph();
			rp.Style.Parents = _errorStyle;
			RenderParagraphText rt = new RenderParagraphText();
			rt.Text = caption;
			rt.Style.Parents = _errorCaptionStyle;
			rp.Content.Add(rt);
			rt = new RenderParagraphText();
			rt.Text = errorMessage;
			rt.Style.Parents = _errorTextStyle;
			rp.Content.Add(rt);
			TextBrick brick = new TextBrick(field);
			brick.RenderObject = rp;
			brick.RenderFragment = new RenderParagraphFragment(rp);

			return brick;
		}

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
		/// Pages and document always come from the master's render content, so a subreport writes
		/// into the same output. They are valid only while the master is generating, because
		/// _renderContent is set just for that span.
		/// </summary>
		internal List<C1Page> RenderPages
		{
			get { return MasterReport._renderContent.Pages; }
		}

		internal C1Document RenderDocument
		{
			get { return MasterReport._renderContent.Document; }
		}

		// MAIN report (not sub report)
		internal FlexReport MasterReport
		{
			// Recurses through each owner's parent report until it reaches a report with no owner.
			// A report that is not embedded anywhere is its own master.
			get
			{
				if (_owner == null)
					return this;
				return _owner.ParentReport.MasterReport;
			}
		}

		internal IC1ReportOwner Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		/// <summary>
		/// Returns true only when the design-time license has an edition string, the product is
		/// activated, and the edition starts with "v" (any case). The four characters after the "v"
		/// must parse as Y and the character at index 6 as Q. With those values, the product build
		/// number must not exceed (Y+1)*10+Q. Any other edition shape gives false.
		/// </summary>
		internal static bool CheckEnterpriseLicense()
		{
			LicenseData<C1SEProduct> licData = GcLicenseManager<C1SEProduct>.DesignTimeLicense;
			bool checkBuild = false;
			Assembly asm = Assembly.GetExecutingAssembly();
			if (!string.IsNullOrEmpty(licData.Edition) && licData.State == ActivationState.ProductActivated)
			{
				string edition = licData.Edition;
				int licYear;
				int licQuarter;
				if (edition.StartsWith("v", StringComparison.OrdinalIgnoreCase)
					&& int.TryParse(edition.Substring(1, 4), out licYear)
					&& int.TryParse(edition.Substring(6, 1), out licQuarter))
				{
					checkBuild = licData.Product.Version.Build <= ((licYear + 1) * 10 + licQuarter);
				}
			}
			if (checkBuild)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The result is cached in a static nullable, so the check runs once and every instance
		/// shares the answer.
		/// </summary>
		internal static bool IsEnterpriseLicense()
		{
			if (!_isEnterpriseLicense.HasValue)
			{
				_isEnterpriseLicense = CheckEnterpriseLicense();
			}
			return _isEnterpriseLicense.Value;
		}

		/// <summary>
		/// The counter is incremented before formatting, so the first id ends in 1.
		/// </summary>
		internal string GetNextAutoBookmarkId()
		{
			_autoBookmarkId++;
			return c_AutoBookmarkPrefix + _autoBookmarkId.ToString();
		}

		internal void Load(XmlNodeWrapperBase reportNode, string basePath, C1FormatVersion formatVersion, IList<XmlNodeWrapperBase> reportNodes)
		{
			new C1ReportSerializer{ FormatVersion = formatVersion, ReportNodes = reportNodes, BasePath = basePath }.Deserialize(reportNode, this);
		}

		/// <summary>
		/// The StartReport event is raised before the global scripts execute.
		/// </summary>
		internal void DoOnStartReport()
		{
			OnStartReport();
			_scriptContext.Execute(new Script(_globalScripts, c_ScriptNameGlobalScripts, true), true);
		}

		internal void DoOnEndReport()
		{
			OnEndReport();
			_scriptContext.Execute(_onClose, c_ScriptNameOnClose, true);
		}

		/// <summary>
		/// The .NET event fires first, then the section's OnPrint script, named after the section
		/// for error reporting.
		/// </summary>
		internal void DoOnPrintSection(Section section)
		{
			OnPrintSection(section);
			_scriptContext.Execute(section.OnPrint, String.Format("{0}.OnPrint", section.Name), true);
		}

		/// <summary>
		/// Raises StartSection, then runs the section's OnFormat script.
		/// </summary>
		internal void DoOnFormatSection(Section section)
		{
			OnStartSection(section);
			_scriptContext.Execute(section.OnFormat, String.Format("{0}.OnFormat", section.Name), true);
		}

		internal void DoOnOpen()
		{
			_scriptContext.Execute(OnOpen, c_ScriptNameReportOnOpen, true);
		}

		internal void DoOnPage()
		{
			OnStartPage(MasterReport.Page);
			_scriptContext.Execute(OnPage, c_ScriptNameReportOnPage, true);
		}

		/// <summary>
		/// Asks this report's own handler first, then climbs through parent reports, asking only
		/// those with ExposeScriptObjects set. The first non-null object wins, and null means no
		/// report supplied one.
		/// </summary>
		internal object DoOnGetScriptObject(string name)
		{
			// If current report is subreport, look target object in master report
			object o = OnGetScriptObject(name);
			if (o != null)
				return o;

			for (FlexReport report = ParentReport; report != null; report = report.ParentReport)
			{
				if (report.ExposeScriptObjects)
				{
					o = report.OnGetScriptObject(name);
					if (o != null)
						return o;
				}
			}
			return null;
		}

		/// <summary>
		/// Errors bubble up to the topmost report, which alone logs them and raises ReportError,
		/// using page 0 when no page is current. If no handler marks the error handled, it is
		/// rethrown. With no subscriber, warnings count as handled and fatal errors are rethrown.
		/// The OnError script runs only for handled errors.
		/// </summary>
		internal void DoOnError(Exception exception, bool fatal)
		{
			FlexReport parentReport = ParentReport;
			if (parentReport != null)
			{
				parentReport.DoOnError(exception, fatal);
			}
			else
			{
				AddToLog(fatal ? LogEntrySeverity.Error : LogEntrySeverity.Warning, exception.Message);
				if (!OnReportError(_pageDesc == null ? 0 : _pageDesc.PageNo, exception, fatal))
					throw exception;
				// Execute OnError event handler
				_scriptContext.Execute(_onError, c_ScriptNameReportOnError, false);
			}

		}

		internal void DoOnNoData()
		{
			OnNoReportData();
			_scriptContext.Execute(_onNoData, c_ScriptNameReportOnNoData, true);
		}

		/// <summary>
		/// Calls long operation handler if needed (part of IExecutionContext implementation).
		/// </summary>
		/// <param name="complete">Completion value.</param>
		/// <param name="canCancel">Specifies whether operation can be cancelled.</param>
		/// <returns>True if operation is allowed, false if should be cancelled.</returns>
		protected internal override bool OnLongOperation(double complete, bool canCancel)
		{
			// A cancel request in _cancel stops the operation even when the base allows it to
			// continue.
			if (!base.OnLongOperation(complete, canCancel))
			{
				return false;
			}
			return !_cancel;
		}

		#region Event raiser methods

		/// <summary>
		/// Creates ReportParameterCollection. For inheritors to override.
		/// </summary>
		/// <returns>Return new ReportParameterCollection.</returns>
		protected override ParameterCollection CreateParametersCollection()
		{
			return new ReportParameterCollection { Owner = this };
		}

		/// <summary>
		/// Raises StartReport event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual void OnStartReport()
		{
			if (StartReport != null)
				StartReport(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises EndReport event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual void OnEndReport()
		{
			if (EndReport != null)
				EndReport(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises GetScriptObject event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual object OnGetScriptObject(string name)
		{
			if (GetScriptObject != null)
			{
				var e = new ReportGetScriptObjectEventArgs(name);
				GetScriptObject(this, e);
				return e.Object;
			}
			return null;
		}

		/// <summary>
		/// Raises ReportError event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual bool OnReportError(int pageNo, Exception exception, bool fatal)
		{
			if (ReportError != null)
			{
				var e = new ReportErrorEventArgs(pageNo, exception, fatal);
				ReportError(this, e);
				return e.Handled;
			}
			else
			{
				return !fatal;
			}
		}

		/// <summary>
		/// Raises reportNoData event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual void OnNoReportData()
		{
			if (NoData != null)
				NoData(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises PrintSection event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual void OnPrintSection(Section section)
		{
			if (PrintSection != null)
				PrintSection(this, new ReportEventArgs(MasterReport.Page, section.Type));
		}

		/// <summary>
		/// Raises StartSection event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual void OnStartSection(Section section)
		{
			if (StartSection != null)
				StartSection(this, new ReportEventArgs(MasterReport.Page, section.Type));
		}

		/// <summary>
		/// Raises StartPage event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual void OnStartPage(int pageNo)
		{
			if (StartPage != null)
				StartPage(this, new ReportEventArgs(pageNo));
		}

		/// <summary>
		/// Raises EndPage event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected virtual void OnEndPage(int pageNo)
		{
			if (EndPage != null)
				EndPage(this, new ReportEventArgs(pageNo));
		}

		/// <summary>
		/// Invalidates generated content and raises ReportDefinitionChanged event. Inheritors may override, but must call base
		/// to assure event is raised.
		/// </summary>
		protected internal virtual void OnReportDefinitionChanged()
		{
			// Invalidation is skipped entirely while _updateCounter is nonzero. The active content
			// is flagged under the content lock because generation swaps it under the same lock.
			if (_updateCounter != 0)
				return;

			lock (_contentSyncObject)
			{
				if (_activeContent != null)
				{
					// Invalidate the content
					_activeContent.Dirty = true;
				}
			}

			Dirty = true;

			if (ReportDefinitionChanged != null)
				ReportDefinitionChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Initializes some new instance variables (part of IC1Serializable implementation).
		/// </summary>
		protected override void Init()
		{
			// Builds an empty definition. The script engine and context come first, then the
			// collections. A default data source is added and also becomes the selected data
			// source name. Font and report-info change notifications are routed to their handlers.
			// Paginated and non-paginated output keep separate Content objects, so switching mode
			// does not discard the other.
			base.Init();

			_scriptEngine = new ScriptEngine.ScriptEngine();
			_scriptContext = new ReportScriptContext(this);
			_contentSyncObject = new object();

			_fields = new ReportFields(this);
			_sections = new SectionCollection(this);
			_groups = new GroupCollection(this);
			_dataSources = new DataSourceCollection(this);
			_dataSources.Items.Add(new DataSource { ParentReport = this, _name = c_DefDataSourceName });
			_dataSourceName = c_DefDataSourceName;
			_font = new FontHolder(null, null);
			_font.PropertyChanged += FontPropertyChanged;
			_layout = new Layout(this);
			_behaviorOptions = new BehaviorOptions(this);
			_watermark = new Watermark(this);
			_overlay = new Watermark(this);
			_reportInfo = new ReportInfo();
			_reportInfo.PropertyChanged += ReportInfoPropertyChanged;

			_paginatedContent = new Content();
			_nonPaginatedContent = new Content();

			_doEvents = true;
			_exposeScriptObjects = false;
			_ignoreScriptErrors = true;

			// Required (in case we are loading definition from FRX)
			_sections.Normalize(_groups.Count);
		}

		#endregion

		#region Implementation

		internal override void InternalClearContent()
		{
		}

		/// <summary>
		/// Scans the pages in order and returns the first page whose fragments contain the
		/// bookmark, together with the fragment's bounds on that page. An empty bookmark or no
		/// match gives null.
		/// </summary>
		private C1BookmarkPosition FindBookmark(Content content, string bookmark)
		{
			if (string.IsNullOrEmpty(bookmark))
				return null;
			for (int index = 0; index < content.Pages.Count; index++)
			{
				C1Page page = content.Pages[index];
				if (page.HasFragments)
				{
					RenderFragment frag = page.Fragments.FindBookmark(bookmark);
					if (frag != null)
					{
						Rect rect = frag.GetPageBounds();
						return new C1BookmarkPosition(index, rect);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A script action runs the navigation script, then regenerates the report. A render-report
		/// action can reload the definition from its template bytes, with load errors ignored. It
		/// then applies parameter values whose names exist, skipping unknown names, and
		/// regenerates. This method returns no bookmark position in any case.
		/// </summary>
		internal override C1BookmarkPosition InternalExecuteAction(C1DocumentAction action, IExecutionContext context)
		{
			ExecuteScriptAction scriptAction = action as ExecuteScriptAction;
			if (scriptAction != null)
			{
				_scriptContext.Execute(scriptAction.Script, "OnNavigate", false);
				ResetPageCount();
				InternalGenerate(context);
				return null;
			}

      RenderReportAction renderReportAction = action as RenderReportAction;
      if (renderReportAction != null)
      {
        // Load new report definition
        if (renderReportAction.ReportTemplate != null && renderReportAction.ReportTemplate.Length > 0)
        {
          try
          {
            InternalLoadFromBytes(renderReportAction.ReportTemplate);
          }
          catch
					{
					}
        }

        // Assign parameter values
        if (renderReportAction.ParameterValues != null && renderReportAction.ParameterValues.Count > 0)
        {
          foreach(var kvp in renderReportAction.ParameterValues)
          {
            Parameter par = Parameters.FindByName(kvp.Key);
            if (par != null)
            {
              par.Value = kvp.Value;
            }
          }
        }

        // Render it.
        ResetPageCount();
        InternalGenerate(context);
      }

			return null;
		}

		internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
		{
			// During generation _renderContent is the content being filled, so links resolve
			// against it; otherwise the last active content is searched. Link targets that are not
			// C1LinkTarget give null.
			lock (_contentSyncObject)
			{
				Content content = _renderContent != null ? _renderContent : _activeContent;
				C1LinkTarget target = linkTarget as C1LinkTarget;
				if (target != null)
				{
					return FindBookmark(content, target.Bookmark);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null before any generation has set _activeContent.
		/// </summary>
		internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context)
		{
			lock (_contentSyncObject)
			{
				return _activeContent == null ? null : _activeContent.Pages[pageIndex];
			}
		}

		/// <summary>
		/// Matches with the script engine's Compare, so values match by its comparison rules; the
		/// first match wins.
		/// </summary>
		private LabeledValue FindAllowedValue(LabeledValues values, object value)
		{
			foreach (LabeledValue valueTest in values)
			{
				if (ScriptEngine.Compare(valueTest.Value, value) == 0)
				{
					return valueTest;
				}
			}
			return null;
		}

		/// <summary>
		/// Dates show in short date form and times in long time form of the script culture, and
		/// other types use default formatting. With checkNull set, a null value shows the library's
		/// null text.
		/// </summary>
		private string GetReportParameterDisplayText(object value, ParameterType parameterType, bool checkNull)
		{
			if (checkNull && BELVIVAN.Document.Utils.IsNull(value))
			{
				return BELVIVAN.Document.Strings.Null;
			}

			switch (parameterType)
			{
				case ParameterType.DateTime:
					return ScriptEngineContext.ValueToString(value, ScriptContext.Culture, "d");

				case ParameterType.Time:
					return ScriptEngineContext.ValueToString(value, ScriptContext.Culture, "T");

				default:
					return ScriptEngineContext.ValueToString(value, ScriptContext.Culture);
			}
		}

		/// <summary>
		/// Validates every parameter, records problems in errors, and fills each parameter's
		/// DisplayText and AllowedValues along the way. Parameters returned by
		/// GetDependentParameters are listed ahead of the one that returns them, so their errors
		/// already exist when it is checked. Checks run in this order: a non-nullable empty value,
		/// a blank string, then membership in the allowed values. An exception while checking one
		/// parameter is recorded as an error, and the loop moves on.
		/// </summary>
		internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context)
		{
			// Recursively build list of parameters
			List<ReportParameter> list = new List<ReportParameter>();
			foreach (ReportParameter rp in Parameters)
			{
				// Get dependent parameters (cascading bind)
				List<ReportParameter> depList = rp.GetDependentParameters();

				if (depList != null)
				{
					foreach (ReportParameter dep in depList)
						if (list.IndexOf(dep) == -1)
							list.Add(dep);
				}

				list.Add(rp);
			}

			foreach (ReportParameter rp in list)
			{
				try
				{
					rp.DisplayText = string.Empty;

					Array arrayValue = rp.Value as Array;

					bool validParent = true;

					// If parent not valid, inherit the state
					List<ReportParameter> depList = rp.GetDependentParameters();
					if (depList.Count > 0)
					{
						ParameterValidationError depInvalid = null;

						foreach (ReportParameter drp in depList)
						{
							depInvalid = errors.FirstOrDefault(pve => pve.Parameter == drp);
							if (depInvalid != null)
								break;
						}

						if (depInvalid != null)
						{
							validParent = false;
						}
					}

					if (!validParent)
					{
						// When any listed parameter failed, the allowed values are not resolved.
						// With no allowed-values definition the value stays unrestricted (null).
						// With a definition, the list becomes empty, so every value fails the
						// check below unless it is empty and nullable.
						if (rp.AllowedValuesDefinition.Empty)
						{
							rp.AllowedValues = null;
						}
						else
						{
							rp.AllowedValues = LabeledValues.Empty;
						}
					}
					else
					{
						var resolved = rp.AllowedValuesDefinition.Resolve();
						rp.AllowedValues = resolved == null ? null : new LabeledValues(resolved);
					}

					// Nullable?
					if (BELVIVAN.Document.Utils.IsEmpty(rp.Value) && !rp.Nullable)
					{
						var errorNull = new ParameterValidationError(
							rp,
							rp.Value,
							string.Format(BELVIVAN.Document.Strings.ParameterCanNotBeNull, rp.Name)
						);
						errors.Add(errorNull);
						continue;
					}

					// Allow blank
					if (rp.DataType == ParameterType.String && !rp.AllowBlank && arrayValue == null)
					{
						if (!BELVIVAN.Document.Utils.IsEmpty(rp.Value) && string.IsNullOrEmpty(GetReportParameterDisplayText(rp.Value, rp.DataType, false)))
						{
							var errorBlank = new ParameterValidationError(
								rp,
								rp.Value,
								string.Format(BELVIVAN.Document.Strings.ParameterCanNotBeEmpty, rp.Name)
							);
							errors.Add(errorBlank);
							continue;
						}
					}

					if (rp.AllowedValues != null)
					{
						// A value missing from the list is still accepted when it is empty and the
						// parameter is nullable; it then shows the null text.
						if (arrayValue == null)
						{
							LabeledValue value1 = FindAllowedValue(rp.AllowedValues, rp.Value);
							if (value1 == null)
							{
								if (BELVIVAN.Document.Utils.IsEmpty(rp.Value) && rp.Nullable)
								{
									rp.DisplayText = BELVIVAN.Document.Strings.Null;
								}
								else
								{
									var error = new ParameterValidationError(
										rp,
										rp.Value,
										string.Format(Strings.InvalidValueForReportParameter, ScriptContext.ValueToStringCheckNull(rp.Value))
									);
									errors.Add(error);
								}
							}
							else
							{
								rp.DisplayText = value1.Label;
							}
						}
						else
						{
							// Every item of a multi-value parameter must be allowed
							StringBuilder labels = new StringBuilder();
							// Labels are joined with ", ", so values matching labels A and B give
							// "A, B". The first item that is not allowed records one error, stops
							// the loop and leaves DisplayText empty.
							bool allFound = true;
							for (int index = 0; index < arrayValue.GetLength(0); index++)
							{
								object item = arrayValue.GetValue(index);
								LabeledValue itemValue = FindAllowedValue(rp.AllowedValues, item);
								if (itemValue == null)
								{
									allFound = false;
									var itemError = new ParameterValidationError(
										rp,
										item,
										string.Format(Strings.InvalidValueForReportParameter, ScriptContext.ValueToStringCheckNull(item))
									);
									errors.Add(itemError);
									break;
								}
								labels.Append(itemValue.Label);
								labels.Append(", ");
							}

							if (allFound)
							{
								// Drops the trailing separator. The length check skips this for an
								// empty array, where Remove would get a negative start.
								if (labels.Length > 0)
									labels.Remove(labels.Length - 2, 2);
								rp.DisplayText = labels.ToString();
							}
						}
					}
					else if (arrayValue == null)
					{
						// Without an allowed-values list, the value itself is formatted for
						// display, and multi-values are joined with ", ".
						rp.DisplayText = GetReportParameterDisplayText(rp.Value, rp.DataType, true);
					}
					else
					{
						rp.DisplayText = string.Join(", ", arrayValue.Cast<object>().Select(item => GetReportParameterDisplayText(item, rp.DataType, true)));
					}
				}
				catch (Exception ex)
				{
					// The parameter is left with an empty allowed list, and the exception message
					// is recorded as its error.
					rp.AllowedValues = LabeledValues.Empty;
					var exError = new ParameterValidationError(
						rp,
						rp.Value,
						string.Format(Strings.ExceptionWhileBuildingListOfAllowedValues, ex.Message)
					);
					errors.Add(exError);
				}
			}
		}

		internal override void BeginGenerate()
		{
			base.BeginGenerate();

			// A new generation clears any cancel request left from the previous run.
			_cancel = false;
		}

		internal override void InternalGenerate(IExecutionContext context)
		{
			// Picks the content for the current mode and publishes it, under the lock, as both the
			// active content and the render target, so page and link requests see it during
			// generation. Content is marked clean only when rendering finishes without throwing,
			// while _renderContent is cleared either way.
			Content content = Paginated ? _paginatedContent : _nonPaginatedContent;

			lock (_contentSyncObject)
			{
				_activeContent = content;

				_renderContent = content;
			}

			try
			{
				_fireDocumentSourceEvents = true;

				if (Paginated)
					InternalRender(context);
				else
					InternalRenderNonPaginated(context);

				content.Dirty = false;
			}
			finally
			{
				lock (_contentSyncObject)
				{
					_renderContent = null;
				}
			}
		}

		internal override void InternalSetupExporter(ExportFilter exporter)
		{
			base.InternalSetupExporter(exporter);

			var filter = exporter;

			// The exporter gets a page count only when the paginated content is up to date;
			// otherwise MaxPageNumber is null.
			if (_paginatedContent != null && !_paginatedContent.Dirty)
			{
				filter.MaxPageNumber = _paginatedContent.Pages.Count;
			}
			else
			{
				filter.MaxPageNumber = null;
			}
		}

		/// <summary>
		/// Progress is split so that rendering reports 0 to 0.5 and exporting reports 0.5 to 1. If
		/// the needed content is dirty, the report renders into a fresh Content with
		/// document-source events turned off. The cached content and its Dirty flag stay untouched,
		/// and the fresh content is exported instead. The filter's page and document references are
		/// cleared after export, even on failure.
		/// </summary>
		internal override void InternalExport(ExportFilter exporter, IExecutionContext context)
		{
			var filter = exporter;

			var newContext = new ExportExecutionContext(context)
			{
				Min = 0,
				Max = 0.5
			};

			bool paginated = filter.IsPaginated();

			Content content = paginated ? _paginatedContent : _nonPaginatedContent;

			if (content.Dirty)
			{
				// Do generate with overriden content
				_renderContent = new Content();
				try
				{
					_fireDocumentSourceEvents = false;
					if (paginated)
						InternalRender(newContext);
					else
						InternalRenderNonPaginated(newContext);
					content = _renderContent;
				}
				finally
				{
					_renderContent = null;
				}
			}

			// Render...
			filter.Pages = content.Pages;
			filter.Document = content.Document;
			filter.PageSettings = this.PageSettings;
			try
			{
				newContext.Min = 0.5;
				newContext.Max = 1;
				filter.Export(newContext);
			}
			finally
			{
				filter.Document = null;
				filter.Pages = null;
			}
		}

		#endregion
	}
}
