/*
 * Renders a flex report in two ways. The first is a paginated main pass that lays out the report
 * header, page headers, groups, details and footer into page rows. The second is a brick pass,
 * used when the report runs as a subreport, that hands SectionBricks to an owner. The subreport
 * pass counts the bricks it emits, so keep-together spans and repeating group headers and footers
 * can be expressed as counts of neighbouring bricks. Shared helpers build error-message bricks,
 * raise each event before running the matching report script, resolve the master report by walking
 * up the owner chain, and serve bookmarks, pages and actions for viewing. Per-pass state is
 * created when a pass starts and cleared in finally blocks, so the next pass starts from scratch.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Collections;
using System.Windows.Forms;

using C1.Win.FlexReport.Rendering;
using FC = C1.Win.FlexReport.Rendering.FC;
using C1.Win.Document;
using C1.Win.Document.Util;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.ScriptEngine;
using GrapeCity.Common;

namespace C1.Win.FlexReport
{
  public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
  {
    #region Rendering

    /// <summary>
    /// Main paginated pass. The order of steps matters: the report footer is sized while data sits
    /// on the last record, and the data then returns to the first record before the report header
    /// is placed on a freshly opened page area.
    /// </summary>
    private void InternalRender(IExecutionContext context)
    {
      try
      {
        // Created before anything renders, because AddSecondPassRenderer appends to this list
        // during the pass; outside a pass the field is null.
        _secondPassRenderers = new List<ISecondPassRenderer>();
        this.InitializeRendering(context);

        _vBreaks = new Breaks();
        _hBreaks = new Breaks();
        _renderGroupStack = new RenderGroupStack();
        _renderingReportHeader = true;
        this.MainDataHandlerMoveLast();
        _sections.Footer.InternalCalculateSize(false, true);
        this.MainDataHandlerMoveFirst();
        this.VNewPageArea(false);
        _columnLayout = ColumnLayout.None;
        // The return value tells whether the report header fitted; it feeds the page-header
        // decision below.
        bool reportHeaderFitted = this.RenderSection(_sections.Header);
        // A break left pending by the report header is applied now; a Column break passes true to
        // VNewPageArea.
        if (_pendingBreak != BreakType.None)
        {
          this.VNewPageArea(_pendingBreak == BreakType.Column);
          _pendingBreak = BreakType.None;
        }
        _renderingReportHeader = false;

        // Page headers are placed here when the report header did not fit or the PageHeader layout
        // is None or NotWithReportFtr. The flag turns false if the first page lacks room for its
        // header, in which case no header space is reserved.
        bool maxHeightAvailable = true;
        if (!reportHeaderFitted || _layout.PageHeader == HdrFtrEnum.None || _layout.PageHeader == HdrFtrEnum.NotWithReportFtr)
        {
          Section pageHeader = _sections.PageHeader;
          double pageHeaderHeight = 0;
          // Every page of a page row (horizontal split pages) gets its own header, sized again per
          // page because _pageDesc changes. The row advances by the tallest one: headers of 0.5
          // and 0.75 move every page down 0.75.
          for (int i = 0; i < _pageRow.Pages.Count; i++)
          {
            _pageDesc = _pageRow.Pages[i];
            _sections.PageHeader.InternalCalculateSize(false, true);
            if (_sections.PageHeader.Visible)
            {
              double height = _sections.PageHeader.RenderHeight;
              // Only the first page is tested; EstimateBottomPosition minus _topPosition is the
              // height still free on it.
              if (i == 0 && FC.L(_pageRow.EstimateBottomPosition - _topPosition, height))
              {
                maxHeightAvailable = false;
                break;
              }
              // With horizontal splitting the header spans to the page width minus the right
              // margin. Otherwise it covers just the column area: left margin 1, column width 2
              // and 3 columns give a right edge of 7.
              if (this.BehaviorOptions.AllowHorizontalSplitting)
                this.RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _topPosition, _pageDesc.PageWidth - _pageDesc.MarginRight, _topPosition + height);
              else
                this.RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _topPosition, _pageDesc.MarginLeft + (_pageRow.ColumnWidth * _pageRow.Columns), _topPosition + height);
              pageHeaderHeight = Math.Max(pageHeaderHeight, height);
            }
          }
          if (maxHeightAvailable)
          {
            // The page, column and row trackers all move together, so later sections start below
            // the header.
            _topPosition += pageHeaderHeight;
            _columnTopPosition = _topPosition;
            _maxColumnBottom = _topPosition;
            _pageRow.TopPosition += pageHeaderHeight;
          }
        }
        // Cancellation checkpoint that reports 10% progress.
        context.LongOperationThrowIfCancelled(0.1);

        // The header loop left _pageDesc on the last page of the row, so it is put back on the
        // first page.
        _pageDesc = _pageRow.Pages[0];
        _maxHeightAvailable = maxHeightAvailable;
        // With no data, the detail section is rendered exactly once.
        if (_mainDataHandler == EmptyDataHandler.Instance)
          this.RenderSection(_sections.Detail);
        else
        {
          DataRenderContext renderContext = new DataRenderContext() { RecordCount = _mainDataHandler.Count, BaseDataHandler = _mainDataHandler };
          if (_mainGroupNodes != null)
          {
            // Only the final top-level group node gets lastGroup set to true.
            for (int i = 0; i < _mainGroupNodes.Count - 1; i++)
              this.RenderGroup(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
            this.RenderGroup(context, _groups, 0, _mainGroupNodes[_mainGroupNodes.Count - 1], true, renderContext);
          }
          else
          {
            this.SkipLabelOffset();
            this.RenderDetails(context, _mainDataHandler, renderContext);
          }
        }
        // The data moves to the last record so the report footer evaluates against the final row.
        this.MainDataHandlerMoveLast();
        // A footer marked Repeat is not rendered here; the report-footer flag is raised only
        // around this single render.
        if (!_sections.Footer.Repeat)
        {
          _renderingReportFooter = true;
          this.RenderSection(_sections.Footer);
          _renderingReportFooter = false;
        }
        // The last open row is closed: page footers go in at the current position, the row is
        // pushed, and EndPage fires with the number of its last page.
        this.RenderPageFooters(_topPosition);
        this.PushPageRow(_pageRow);
        this.OnEndPage(_pageRow.Pages[_pageRow.Pages.Count - 1].PageNo);

        // Runs only after every page has been pushed, so each renderer sees the full page set.
        foreach (ISecondPassRenderer r in _secondPassRenderers)
          r.Render(this);

        this.RenderDocument.DocumentInfo = _reportInfo.ToDocumentInfo();
      }
      catch (MaxPagesException)
      {
        foreach (ISecondPassRenderer r in _secondPassRenderers)
          r.Render(this);
      }
      finally
      {
        // Runs even when an exception escapes, so the end-report event and script always fire and
        // no per-pass state leaks into the next pass.
        this.DoOnEndReport();
        this.FinalizeRendering();
        _pendingBreak = BreakType.None;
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

    #endregion

    #region Subrenders

    /// <summary>
    /// Builds one section brick and passes it to the owner, unless BuildSectionBrick returns null.
    /// Bricks with Across layout on a multi-column report are held in AcrossSectionRow until
    /// Layout.Columns of them can be packed into one horizontal panel. A non-across brick first
    /// flushes any partial row. With 3 columns, two across bricks followed by a plain brick emit
    /// one panel of two, then the plain brick, and BrickCount rises by 2.
    /// </summary>
    private SectionBrick RenderSectionSubreport(Section section, DataRenderContextSubreport renderContext)
    {
      SectionBrick brick = this.BuildSectionBrick(section);
      if (brick != null)
      {
        this.DoOnPrintSection(section);

        section.RefreshBrick(brick);

        if (this.Layout.Columns > 1 && brick.ColumnLayout == ColumnLayout.Across)
        {
          renderContext.AcrossSectionRow.Add(brick);
          if (renderContext.AcrossSectionRow.Count >= this.Layout.Columns)
          {
            _owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, this.Layout.Width));
            renderContext.BrickCount++;
            renderContext.AcrossSectionRow = new BrickCollection<SectionBrick>();
          }
        }
        else
        {
          if (renderContext.AcrossSectionRow.Count > 0)
          {
            _owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, this.Layout.Width));
            renderContext.BrickCount++;
            renderContext.AcrossSectionRow = new BrickCollection<SectionBrick>();
          }
          _owner.AddBrick(brick);
          renderContext.BrickCount++;
        }

        // Every enclosing group gets the current count, so each group ends up knowing the brick
        // count just after its last brick.
        for (DataRenderContextSubreport.GroupInfo group = renderContext.CurrentGroupInfo; group != null; group = group.Parent)
          group.EndBrickCount = renderContext.BrickCount;
      }

      // Walks backwards so RemoveAt does not skip entries. A pending group whose ToSection matches
      // this section closes: its start brick gets KeepTogetherFor equal to the bricks added since
      // then. A start count of 5 and a current count of 9 give 4.
      for (int i = renderContext.KeepTogetherGroups.Count - 1; i >= 0; i--)
      {
        DataRenderContextSubreport.KeepTogetherGroup group = renderContext.KeepTogetherGroups[i];
        if (section.Type == group.ToSection)
        {
          if (group.StartSectionBrick != null)
            group.StartSectionBrick.KeepTogetherFor = renderContext.BrickCount - group.StartBrickCount;
          renderContext.KeepTogetherGroups.RemoveAt(i);
        }
        else if (group.StartSectionBrick == null && brick != null)
        {
          group.StartSectionBrick = brick;
          group.StartBrickCount = renderContext.BrickCount;
        }
      }

      if (brick != null)
      {
        // Records the first and last fragment only for groups owned by this report, not for a
        // parent report's group.
        GroupPageInfo info = this.CurrentGroupPageInfo;
        if (info != null && info.Group.ParentReport == this)
        {
          if (info.FirstFragment == null)
            info.FirstFragment = brick.RenderFragment;
          info.LastFragment = brick.RenderFragment;
        }
      }

      return brick;
    }

    /// <summary>
    /// Renders one group node recursively. KeepWholeGroup keeps bricks together up to this group's
    /// footer, and KeepFirstDetail up to the first Detail section. The group data scope and the
    /// GroupPageInfo are pushed before anything renders and popped in reverse order at the end.
    /// </summary>
    private void RenderGroupSubreport(IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContextSubreport renderContext)
    {
      Group group = groups[groupIndex];
      group.ResetState();

      switch (group.KeepTogether)
      {
        case KeepTogetherEnum.KeepNone: break;
        case KeepTogetherEnum.KeepWholeGroup:
          renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup() { ToSection = group.SectionFooter.Type });
          break;
        case KeepTogetherEnum.KeepFirstDetail:
          renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup() { ToSection = SectionTypeEnum.Detail });
          break;
      }

      // The base data handler is positioned on the group's first record before the group scope is
      // built from it.
      renderContext.BaseDataHandler.SetBookmark(((GroupNode)groupNode).List.GetFirstRecord());

      GroupDataScope groupScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
      _scriptContext.PushDataScope(groupScope);
      this.PushCurrentGroupPageInfo(new GroupPageInfo() { Group = group });

      renderContext.BeginGroup();

      // Footer fields are precalculated before the header is rendered.
      group.SectionFooter.PrecalculateFields();

      OutlineInfo outline = OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
      if (outline != null)
        this.Owner.PushOutline(outline);

      SectionBrick headerBrick = this.RenderSectionSubreport(group.SectionHeader, renderContext);

      // Outer group levels recurse into their child nodes; the innermost level renders details
      // through the group scope's data handler.
      if (groupIndex < groups.Count - 1)
      {
        GroupNodeList subgroupNodeList = (GroupNodeList)((GroupNode)groupNode).List;
        for (int i = 0; i < subgroupNodeList.Count; i++)
          this.RenderGroupSubreport(context, groups, groupIndex + 1, subgroupNodeList[i], false, renderContext);
      }
      else
        this.RenderDetailsSubreport(context, groupScope.DataHandler, renderContext);

      // The threshold rises by two section-type values per group level, starting from
      // GroupFooterAlways. Fields in sections at or past it, and fields with an Invalid section,
      // have their sums over the group reset.
      int precalcReadyIndex = groupIndex * 2 + ((int)SectionTypeEnum.GroupFooterAlways);
      foreach (FieldBase field in _fields)
      {
        if ((int)field.Section >= precalcReadyIndex || field.Section == SectionTypeEnum.Invalid)
          field.ResetSumOverGroupFields();
      }
      // The footer is evaluated with the data on the group's last record.
      groupScope.DataHandler.MoveLast();

      SectionBrick footerBrick = this.RenderSectionSubreport(group.SectionFooter, renderContext);

      DataRenderContextSubreport.GroupInfo info = renderContext.EndGroup();

      // Both spans come from the group's brick counts. Counts of 3 at the start and 10 at the end
      // give the header RepeatFor 6 and the footer -6, the same span counted backwards.
      if (headerBrick != null && headerBrick.Repeat)
        headerBrick.RepeatFor = info.EndBrickCount - info.StartBrickCount - 1;
      if (footerBrick != null && footerBrick.Repeat)
        footerBrick.RepeatFor = info.StartBrickCount - info.EndBrickCount + 1;

      if (outline != null)
        this.Owner.PopOutline();

      this.PopCurrentGroupPageInfo();
      _scriptContext.PopDataScope();
    }

    /// <summary>
    /// Renders one detail brick per record. With RecordsPerPage above zero, the last brick of each
    /// full block gets a forced break after it. A final short block is padded with detail sections
    /// rendered without moving the data handler. With 4 per page and 10 records, breaks follow
    /// records 4 and 8 and two padding details are added, returning true. With 8 records nothing is
    /// padded and it returns false. With no records, four padding details are added.
    /// </summary>
    private bool RenderDetailsSubreport(IExecutionContext context, DataHandler dataHandler, DataRenderContextSubreport renderContext)
    {
      int recordCount = 0;
      int recordsPerPage = this.RecordsPerPage;

      Section detail = _sections.Detail;
      dataHandler.MoveFirst();
      SectionBrick currentBrick = null;
      while (!dataHandler.EOF())
      {
        if (recordsPerPage > 0 && recordCount == recordsPerPage)
        {
          if (currentBrick != null)
            currentBrick.ForcePageBreak |= ForcePageBreakEnum.After;
          recordCount = 0;
        }

        currentBrick = RenderSectionSubreport(detail, renderContext);

        recordCount++;

        dataHandler.MoveNext();
      }

      if (recordsPerPage > 0 && recordCount < recordsPerPage)
      {
        for (int i = recordCount; i < recordsPerPage; i++)
          this.RenderSectionSubreport(detail, renderContext);
        return true;
      }
      return false;
    }

    #endregion

    #region Subreport control support

    /// <summary>
    /// A null collection changes nothing. An unknown parameter name throws. Every data source that
    /// references a changed parameter drops its cached data, so its next Open reflects the new
    /// value.
    /// </summary>
    private void AssignSubreportParameterValues(ReportParameterValues parameterValues)
    {
      if (parameterValues == null)
        return;

      foreach (var value in parameterValues)
      {
        ReportParameter param = (ReportParameter)this.Parameters.FindByName(value.Name);
        if (param == null)
          throw new Exception(string.Format(Strings.SubreportParameterNotFound, this.ReportName, value.Name));
        param.Value = value.Value.Value;

        foreach (DataSource source in this.DataSources)
        {
          if (source.IsParameterReferenced(param))
            source.ResetCachedData();
        }
      }
    }

    /// <summary>
    /// While owned, and so already running as a subreport, the answer comes from the main data
    /// handler. Otherwise the named data source is opened with the filter just to test for rows,
    /// and it is closed on every path. A missing name or source gives false.
    /// </summary>
    internal bool InternalGetSubReportHasData(string filterExpression, ReportParameterValues parameterValues)
    {
      if (_owner != null)
        return _mainDataHandler != null && !_mainDataHandler.Empty;

      if (string.IsNullOrEmpty(_dataSourceName))
        return false;

      DataSource source = _dataSources.FindByName(_dataSourceName);
      if (source == null)
        return false;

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
    /// Subreport pass. Parameters are assigned before validation, and measurement objects are
    /// borrowed from the master so text is measured the same way. The start event and global
    /// scripts run before the data opens. Header, body and footer are rendered in order, then any
    /// unfinished across row is flushed.
    /// </summary>
    internal void InternalRenderSubreport(IExecutionContext context, string filterExpression, ReportParameterValues parameterValues)
    {
      try
      {
        _cancel = false;
        this.AssignSubreportParameterValues(parameterValues);
        _measureGraphics = MasterReport.MeasureGraphics;
        _measureContext = MasterReport.MeasureContext;
        _scriptEngine.Reset();

        DoOnStartReport();

        List<ParameterValidationError> errors = new List<ParameterValidationError>();
        this.InternalValidateParameters(errors, context);
        if (errors != null && errors.Count > 0)
          throw new Exception(Strings.InvalidReportParameters);

        this.OpenMainDataSource(filterExpression);

        _scriptContext.ParseGlobalScripts();

        this.SortFields();

        foreach (Section section in _sections)
          section.BeforeRender();
        foreach (Group group in _groups)
          group.BeforeRender();

        _mainDataHandler.MoveFirst();

        // AcrossSectionRow must start non-null because RenderSectionSubreport reads its Count.
        DataRenderContextSubreport renderContext = new DataRenderContextSubreport() { BaseDataHandler = _mainDataHandler, AcrossSectionRow = new BrickCollection<SectionBrick>() };
        this.RenderSectionSubreport(_sections.Header, renderContext);

        if (_mainDataHandler == EmptyDataHandler.Instance)
          this.RenderSectionSubreport(_sections.Detail, renderContext);
        else if (_mainGroupNodes != null)
        {
          // Unlike the main pass, every top-level node gets lastGroup set to false.
          for (int i = 0; i < _mainGroupNodes.Count; i++)
            this.RenderGroupSubreport(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
        }
        else
          RenderDetailsSubreport(context, _mainDataHandler, renderContext);

        _mainDataHandler.MoveLast();
        this.RenderSectionSubreport(_sections.Footer, renderContext);

        // Across bricks that never filled a full row of Layout.Columns are emitted as a final
        // panel.
        if (renderContext.AcrossSectionRow.Count > 0)
          _owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, this.Layout.Width));
      }
      finally
      {
        this.DoOnEndReport();
        _scriptEngine.Reset();
        _scriptContext.Reset();
        this.CloseMainDataSource();
        _currentGroupPageInfo = null;
        foreach (Section section in _sections)
          section.AfterRender();
        foreach (Group group in _groups)
          group.AfterRender();
        // Only the references borrowed from the master are cleared here.
        _measureGraphics = null;
        _measureContext = null;
        _errorStyle = null;
        _errorCaptionStyle = null;
        _errorTextStyle = null;
      }
    }

    #endregion

    #region Internals

    /// <summary>
    /// Only valid during InternalRender, the one place that creates the list.
    /// </summary>
    internal void AddSecondPassRenderer(ISecondPassRenderer renderer)
    {
      _secondPassRenderers.Add(renderer);
    }

    internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, Exception ex)
    {
      return this.BuildErrorMessageBrick(field, caption, ex.Message);
    }

    /// <summary>
    /// Error styles are cached on first use. The master report initializes them, and a subreport
    /// copies the master's three style references so all error bricks share the same styles. The
    /// cache is cleared after each pass. The paragraph holds the caption text followed by the
    /// message text, each with its own parent style.
    /// </summary>
    internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, string errorMessage)
    {
      if (_errorStyle == null)
      {
        C1FlexReport masterReport = MasterReport;
        masterReport.InitErrorStyles();
        if (masterReport != this)
        {
          _errorStyle = masterReport._errorStyle;
          _errorCaptionStyle = masterReport._errorCaptionStyle;
          _errorTextStyle = masterReport._errorTextStyle;
        }
      }

      RenderParagraph paragraph = new RenderParagraph();
      paragraph.Style.Parents = _errorStyle;

      RenderParagraphText captionText = new RenderParagraphText();
      captionText.Text = caption;
      captionText.Style.Parents = _errorCaptionStyle;
      paragraph.Content.Add(captionText);

      RenderParagraphText messageText = new RenderParagraphText();
      messageText.Text = errorMessage;
      messageText.Style.Parents = _errorTextStyle;
      paragraph.Content.Add(messageText);

      return new TextBrick(field) { RenderObject = paragraph, RenderFragment = new RenderParagraphFragment(paragraph) };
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
    /// Pages always come from the master's render content, so subreport output ends up in the
    /// master's pages.
    /// </summary>
    internal List<C1Page> RenderPages
    {
      get { return this.MasterReport._renderContent.Pages; }
    }

    internal C1.Win.Document.C1Document RenderDocument
    {
      get { return this.MasterReport._renderContent.Document; }
    }

    /// <summary>
    /// Recurses through owner and ParentReport until it reaches a report with no owner; that report
    /// is the master.
    /// </summary>
    internal C1FlexReport MasterReport
    {
      get { return _owner == null ? this : _owner.ParentReport.MasterReport; }
    }

    internal IC1ReportOwner Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    /// <summary>
    /// Needs an activated design-time license with a non-empty edition that starts with "v".
    /// Characters 1 to 4 parse as yr and character 6 as hf, and the check passes when the product
    /// build is at most (yr + 1) * 10 + hf. For yr 2020 and hf 3 the limit is 20213.
    /// </summary>
    internal static bool CheckEnterpriseLicense()
    {
      GrapeCity.Common.LicenseData<C1SEProduct> d = GrapeCity.Common.GcLicenseManager<C1SEProduct>.DesignTimeLicense;
      bool flag = false;
      Assembly a = Assembly.GetExecutingAssembly();
      if (!string.IsNullOrEmpty(d.Edition) && d.State == ActivationState.ProductActivated)
      {
        string edition = d.Edition;
        int yr, hf;
        if (edition.StartsWith("v", System.StringComparison.OrdinalIgnoreCase) &&
          int.TryParse(edition.Substring(1, 4), out yr) && int.TryParse(edition.Substring(6, 1), out hf))
        {
          flag = d.Product.Version.Build <= (yr + 1) * 10 + hf;
        }
      }
      if (flag)
        return true;
      return false;
    }

    /// <summary>
    /// The result is computed once and cached in a static field for later calls.
    /// </summary>
    internal static bool IsEnterpriseLicense()
    {
      if (!_isEnterpriseLicense.HasValue)
        _isEnterpriseLicense = CheckEnterpriseLicense();
      return _isEnterpriseLicense.Value;
    }

    /// <summary>
    /// Pre-increments, so each id uses the counter value after the increment and no id repeats
    /// within this instance.
    /// </summary>
    internal string GetNextAutoBookmarkId()
    {
      _autoBookmarkId++;
      return c_AutoBookmarkPrefix + _autoBookmarkId.ToString();
    }

    /// <summary>
    /// Configures a serializer with the format version, the sibling report nodes, the subreport
    /// resolver and the base path, then deserializes the node into this report.
    /// </summary>
    internal void Load(XmlNodeWrapperBase reportNode, string basePath, C1FormatVersion formatVersion, IList<XmlNodeWrapperBase> reportNodes, C1ReportSerializer.GetSubreportDelegate getSubreport = null)
    {
      C1ReportSerializer serializer = new C1ReportSerializer();
      serializer.FormatVersion = formatVersion;
      serializer.ReportNodes = reportNodes;
      serializer.GetSubreport = getSubreport;
      serializer.BasePath = basePath;
      serializer.Deserialize(reportNode, this);
    }

    /// <summary>
    /// Each Do method in this group raises the .NET event first, then runs the matching report
    /// script.
    /// </summary>
    internal void DoOnStartReport()
    {
      this.OnStartReport();
      this._scriptContext.Execute(new C1.Win.FlexReport.ScriptEngine.Script(_globalScripts, c_ScriptNameGlobalScripts, true), true);
    }

    internal void DoOnEndReport()
    {
      this.OnEndReport();
      this._scriptContext.Execute(_onClose, c_ScriptNameOnClose, true);
    }

    internal void DoOnPrintSection(Section section)
    {
      this.OnPrintSection(section);
      this._scriptContext.Execute(section.OnPrint, string.Format("{0}.OnPrint", section.Name), true);
    }

    internal void DoOnFormatSection(Section section)
    {
      this.OnStartSection(section);
      this._scriptContext.Execute(section.OnFormat, string.Format("{0}.OnFormat", section.Name), true);
    }

    internal void DoOnOpen()
    {
      this._scriptContext.Execute(OnOpen, c_ScriptNameReportOnOpen, true);
    }

    internal void DoOnPage()
    {
      this.OnStartPage(MasterReport.Page);
      this._scriptContext.Execute(OnPage, c_ScriptNameReportOnPage, true);
    }

    /// <summary>
    /// Tries this report's own handler first, then walks up the ancestors. Only those with
    /// ExposeScriptObjects are asked, and the walk continues past any that are not.
    /// </summary>
    internal object DoOnGetScriptObject(string name)
    {
      object obj = this.OnGetScriptObject(name);
      if (obj != null)
        return obj;
      for (C1FlexReport p = this.ParentReport; p != null; p = p.ParentReport)
      {
        if (p.ExposeScriptObjects)
        {
          obj = p.OnGetScriptObject(name);
          if (obj != null)
            return obj;
        }
      }
      return null;
    }

    /// <summary>
    /// Errors bubble up to the top-most parent, and only that report logs and handles them. If it
    /// reports the error handled, the OnError script runs; otherwise the exception is thrown again.
    /// The page number is 0 when no page is current.
    /// </summary>
    internal void DoOnError(Exception exception, bool fatal)
    {
      C1FlexReport pr = this.ParentReport;
      if (pr != null)
      {
        pr.DoOnError(exception, fatal);
        return;
      }
      this.AddToLog(fatal ? LogEntrySeverity.Error : LogEntrySeverity.Warning, exception.Message);
      if (this.OnReportError(_pageDesc == null ? 0 : _pageDesc.PageNo, exception, fatal))
        this._scriptContext.Execute(_onError, c_ScriptNameReportOnError, false);
      else
        throw exception;
    }

    internal void DoOnNoData()
    {
      this.OnNoReportData();
      this._scriptContext.Execute(_onNoData, c_ScriptNameReportOnNoData, true);
    }

    /// <summary>
    /// Pumps the message loop only when DoEvents is enabled and no async operation is active. It
    /// returns false if the base cancels or _cancel is set.
    /// </summary>
    protected internal override bool OnLongOperation(double complete, bool canCancel)
    {
      if (_doEvents && !this.IsAsyncOperationActive())
        Application.DoEvents();
      if (!base.OnLongOperation(complete, canCancel))
        return false;
      return !_cancel;
    }

    protected override ParameterCollection CreateParametersCollection()
    {
      return new ReportParameterCollection() { Owner = this };
    }

    protected virtual void OnStartReport()
    {
      if (StartReport != null)
        StartReport(this, EventArgs.Empty);
    }

    protected virtual void OnEndReport()
    {
      if (EndReport != null)
        EndReport(this, EventArgs.Empty);
    }

    protected virtual object OnGetScriptObject(string name)
    {
      if (GetScriptObject != null)
      {
        ReportGetScriptObjectEventArgs args = new ReportGetScriptObjectEventArgs(name);
        GetScriptObject(this, args);
        return args.Object;
      }
      return null;
    }

    /// <summary>
    /// With no handler, a non-fatal error counts as handled and a fatal one does not, which makes
    /// DoOnError throw it again.
    /// </summary>
    protected virtual bool OnReportError(int pageNo, Exception exception, bool fatal)
    {
      if (ReportError != null)
      {
        ReportErrorEventArgs args = new ReportErrorEventArgs(pageNo, exception, fatal);
        ReportError(this, args);
        return args.Handled;
      }
      return !fatal;
    }

    protected virtual void OnNoReportData()
    {
      if (NoData != null)
        NoData(this, EventArgs.Empty);
    }

    /// <summary>
    /// Both section events carry the master's page number, so subreport events report the page of
    /// the whole document.
    /// </summary>
    protected virtual void OnPrintSection(Section section)
    {
      if (PrintSection != null)
        PrintSection(this, new ReportEventArgs(this.MasterReport.Page, section.Type));
    }

    protected virtual void OnStartSection(Section section)
    {
      if (StartSection != null)
        StartSection(this, new ReportEventArgs(this.MasterReport.Page, section.Type));
    }

    protected virtual void OnStartPage(int pageNo)
    {
      if (StartPage != null)
        StartPage(this, new ReportEventArgs(pageNo));
    }

    protected virtual void OnEndPage(int pageNo)
    {
      if (EndPage != null)
        EndPage(this, new ReportEventArgs(pageNo));
    }

    /// <summary>
    /// Suppressed while _updateCounter is non-zero. The active content is marked dirty under the
    /// same lock that page and link lookups take.
    /// </summary>
    protected internal virtual void OnReportDefinitionChanged()
    {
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

    /// <summary>
    /// Creates the collections and one default data source, which becomes the selected one. The
    /// defaults are DoEvents on, script objects not exposed and script errors ignored. Sections are
    /// then normalized for the newly created group collection.
    /// </summary>
    protected override void Init()
    {
      base.Init();

      _scriptEngine = new ScriptEngine.ScriptEngine();
      _scriptContext = new ReportScriptContext(this);

      _contentSyncObject = new Object();

      _fields = new ReportFields(this);
      _sections = new SectionCollection(this);
      _groups = new GroupCollection(this);
      _dataSources = new DataSourceCollection(this);
      _dataSources.Items.Add(new DataSource() { ParentReport = this, _name = c_DefDataSourceName });
      _dataSourceName = c_DefDataSourceName;

      _font = new FontHolder(null, null);
      _font.PropertyChanged += new PropertyChangedEventHandler(this.FontPropertyChanged);
      _layout = new Layout(this);
      _behaviorOptions = new BehaviorOptions(this);
      _watermark = new Watermark(this);
      _overlay = new Watermark(this);
      _reportInfo = new ReportInfo();
      _reportInfo.PropertyChanged += this.ReportInfoPropertyChanged;

      _paginatedContent = new C1FlexReport.Content();
      _nonPaginatedContent = new C1FlexReport.Content();

      _doEvents = true;
      _exposeScriptObjects = false;
      _ignoreScriptErrors = true;

      _sections.Normalize(_groups.Count);
    }

    internal override void InternalClearContent()
    {
    }

    /// <summary>
    /// An empty or null bookmark yields null. Pages are scanned in order, the first match wins, and
    /// the result pairs the page index with the fragment's page bounds.
    /// </summary>
    private C1BookmarkPosition FindBookmark(Content content, string bookmark)
    {
      if (string.IsNullOrEmpty(bookmark))
        return null;

      for (int i = 0; i < content.Pages.Count; i++)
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

    /// <summary>
    /// A script action runs the script as "OnNavigate" and regenerates. A render action optionally
    /// reloads a template; any exception from loading is caught and generation goes on with the
    /// current definition. Parameter values with unknown names are skipped. Both paths return null,
    /// as does any other action.
    /// </summary>
    internal override C1BookmarkPosition InternalExecuteAction(C1DocumentAction action, IExecutionContext context)
    {
      ExecuteScriptAction ea = action as ExecuteScriptAction;
      if (ea != null)
      {
        this._scriptContext.Execute(ea.Script, "OnNavigate", false);
        this.ResetPageCount();

        this.InternalGenerate(context);

        return null;
      }

      RenderReportAction ra = action as RenderReportAction;
      if (ra != null)
      {
        if (ra.ReportTemplate != null && ra.ReportTemplate.Length > 0)
        {
          try
          {
            this.InternalLoadFromBytes(ra.ReportTemplate);
          }
          catch
          {
          }
        }

        if (ra.ParameterValues != null && ra.ParameterValues.Count > 0)
        {
          foreach (KeyValuePair<string, object> val in ra.ParameterValues)
          {
            Parameter p = this.Parameters.FindByName(val.Key);
            if (p != null)
              p.Value = val.Value;
          }
        }

        this.ResetPageCount();
        this.InternalGenerate(context);

        return null;
      }

      return null;
    } 

    internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
    {
      lock (_contentSyncObject)
      {
        // Prefers the content being rendered, falling back to the active content.
        Content content = _renderContent != null ? _renderContent : _activeContent;
        C1LinkTarget lt = linkTarget as C1LinkTarget;
        if (lt != null)
          return FindBookmark(content, lt.Bookmark);
      }
      return null;
    }

    /// <summary>
    /// Returns null when no content is active yet.
    /// </summary>
    internal override C1.Win.Document.C1Page InternalGetPage(int pageIndex, IExecutionContext context)
    {
      lock (_contentSyncObject)
      {
        if (_activeContent == null)
          return null;
        else
          return _activeContent.Pages[pageIndex];
      }
    }

    /// <summary>
    /// Matches through the script engine's Compare, so comparison follows script rules. Returns the
    /// first match, or null if none matches.
    /// </summary>
    private LabeledValue FindAllowedValue(LabeledValues values, object value)
    {
      foreach (LabeledValue val in values)
      {
        if (this.ScriptEngine.Compare(val.Value, value) == 0)
          return val;
      }
      return null;
    }

    /// <summary>
    /// When checkNull is set, null values show the Null string. TimeOfDay values use the "T" format
    /// and Date values the "d" format, both in the script culture; all other types use default
    /// formatting.
    /// </summary>
    private string GetReportParameterDisplayText(object value, ParameterType parameterType, bool checkNull)
    {
      if (checkNull && C1.Win.Document.Utils.IsNull(value))
        return C1.Win.Document.Strings.Null;
      switch (parameterType)
      {
        case ParameterType.TimeOfDay:
          return ScriptEngineContext.ValueToString(value, this.ScriptContext.Culture, "T");
        case ParameterType.Date:
          return ScriptEngineContext.ValueToString(value, this.ScriptContext.Culture, "d");
      }
      return ScriptEngineContext.ValueToString(value, this.ScriptContext.Culture);
    }
    #endregion Internals
  }
}
