/*
 * Validates report parameters, runs generation, export and printing, loads report definitions from
 * XML that may hold several reports, and exposes the report-level properties. Loading picks one
 * Report node, clears the current definition and loads that node; it also caches every report's
 * XML by name in _reports so Load(string) can switch reports without reparsing the file.
 * Generation publishes the chosen paginated or non-paginated Content as _activeContent under
 * _contentSyncObject, renders into it, then marks it clean. Export reuses that content while it is
 * clean, or renders into a temporary Content when it is dirty. Most definition setters raise
 * OnReportDefinitionChanged only when the value actually changes.
 */
namespace C1.Win.FlexReport
{
  using System;
	using System.ComponentModel;
	using System.Net;
	using System.IO;
	using System.Xml;
	using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
	using C1.Win.C1Document;
	using C1.Win.C1Document.Export;
  using C1.Win.C1Document.Serialization;
	using C1.Win.C1Document.Rendering;
	using C1.Win.FlexReport.Serialization;
  using C1.Win.FlexReport.Rendering;
  using C1.Win.FlexReport.ScriptEngine;
  using System.Text;
  using System.Xml.Linq;
  using System.Net.Http;
  using System.Data;

	public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
    /// <summary>
    /// Collects validation errors into the caller's list rather than throwing. Each parameter gets
    /// its DisplayText rebuilt and its AllowedValues re-resolved, so this also refreshes what
    /// editors show for every parameter.
    /// </summary>
    internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context)
    {
      // The parameters returned by GetDependentParameters are queued ahead of the parameter
      // itself, so their errors are already in the list when that parameter looks for them.
      List<ReportParameter> parameters = new List<ReportParameter>();
      foreach (ReportParameter rp in Parameters)
      {
        foreach (ReportParameter dependent in rp.GetDependentParameters())
        {
          if (parameters.IndexOf(dependent) == -1)
          {
            parameters.Add(dependent);
          }
        }
        parameters.Add(rp);
      }
      
      // Each step either records an error and skips to the next parameter, or ends by setting
      // DisplayText; an exception anywhere becomes an error for this parameter.
      foreach (ReportParameter rp in parameters)
      {
        try
        {
          rp.DisplayText = string.Empty;
          Array rpArray = rp.Value as Array;

          //clear allowed values for parameter whose dependency failed validation
          bool clearValuesInInvalidDependency = false;
          List<ReportParameter> dependentParameters = rp.GetDependentParameters();
          if(dependentParameters.Count > 0)
          {
            foreach (ReportParameter drp in dependentParameters)
            {
              // The search covers errors added earlier in this loop and any already in the list
              // passed in by the caller.
              ParameterValidationError foundError = errors.FirstOrDefault(pve => pve.Parameter == drp);
              if (foundError != null)
              {
                clearValuesInInvalidDependency = true;
                break;
              }
            }
          }
          

          // With a failed dependency no value can be resolved: AllowedValues becomes null when
          // there is no definition, and otherwise an empty list so that no value can match.
          if (clearValuesInInvalidDependency)
          {
            if (rp.AllowedValuesDefinition.Empty)
            {
              rp.AllowedValues = null;
            } else
            {
              rp.AllowedValues = LabeledValues.Empty;
            } 
          } else
          {
            // A null result from Resolve means the parameter has no list, and the free-value
            // branch below applies.
            IList<LabeledValue> allowedValues = rp.AllowedValuesDefinition.Resolve();
            rp.AllowedValues = allowedValues == null ? null : new LabeledValues(allowedValues);
          }

          //not null or blank check
          if (C1.Win.C1Document.Utils.IsEmpty(rp.Value) && !rp.Nullable)
          {
            // Stopping here leaves DisplayText empty, as set at the start of the loop.
            ParameterValidationError error = new ParameterValidationError(rp, rp.Value,
              string.Format(C1.Win.C1Document.Strings.ParameterCanNotBeNull, rp.Name));
            errors.Add(error);
            continue;
          }

          // Applies only to a single, non-empty string value whose display text, built with the
          // final flag false, comes out empty; AllowBlank turns this check off.
          if (rp.DataType == ParameterType.StringValue && 
                 !rp.AllowBlank && !(rpArray != null) && 
                 !C1.Win.C1Document.Utils.IsEmpty(rp.Value) && 
                 string.IsNullOrEmpty(GetReportParameterDisplayText(rp.Value, rp.DataType, false)))
          {
            ParameterValidationError error = new ParameterValidationError(rp, rp.Value,
                string.Format(C1.Win.C1Document.Strings.ParameterCanNotBeEmpty, rp.Name));
            errors.Add(error);
            continue;
          }

          //allowed values
          if (rp.AllowedValues != null)
          {
            // A single value must match one allowed value, and its label becomes the display text.
            if (!(rpArray != null))
            {
              LabeledValue av = FindAllowedValue(rp.AllowedValues, rp.Value);
              if (av == null)
              {
                // An empty value that is not in the list is still accepted when the parameter is
                // nullable, and is shown with the Null label. In the other case an error is added
                // and DisplayText stays empty.
                if (C1.Win.C1Document.Utils.IsEmpty(rp.Value) && rp.Nullable)
                {
                  rp.DisplayText = C1.Win.C1Document.Strings.Null;
                  continue;
                } else
                {
                  ParameterValidationError error = new ParameterValidationError(rp, rp.Value,
                      string.Format(Strings.InvalidValueForReportParameter, this.ScriptContext.ValueToStringCheckNull(rp.Value)));
                  errors.Add(error);
                }
              } else
              {
                rp.DisplayText = av.Label;
              }
            } else
            {
              // Every array element must match an allowed value. The first one that fails records
              // a single error naming that element and ends the check, so later elements are not
              // reported.
              StringBuilder labelBuilder = new StringBuilder();
              bool parsedValuesAreValid = true;
              for (int i = 0; i < rpArray.GetLength(0); i++)
              {
                object arrayValue = rpArray.GetValue(i);
                LabeledValue av = FindAllowedValue(rp.AllowedValues, arrayValue);
                if (av == null)
                {
                  parsedValuesAreValid = false;
                  ParameterValidationError error = new ParameterValidationError(rp, arrayValue,
                      string.Format(Strings.InvalidValueForReportParameter, this.ScriptContext.ValueToStringCheckNull(arrayValue)));
                  errors.Add(error);
                  break;
                } else
                {
                  labelBuilder.Append(av.Label);
                  labelBuilder.Append(",");
                  labelBuilder.Append(' ');
                }
              }
              if (!parsedValuesAreValid)
              {
                continue;
              }
              // An empty array skips the trim and leaves DisplayText empty, since nothing was
              // appended.
              if (labelBuilder.Length > 0)
              {
                // Drops the trailing ", " separator: labels A and B build "A, B, ", which becomes
                // "A, B".
                labelBuilder.Remove(labelBuilder.Length - 2, 2);
              }
              
              rp.DisplayText = labelBuilder.ToString();
            }
          }
          else  
          {
            //no allowed values provided
            if (rpArray == null)
            {
              // With no allowed list, the display text is formatted straight from the value with
              // the final flag true.
              rp.DisplayText = GetReportParameterDisplayText(rp.Value, rp.DataType, true);
            }
            else
            {
              if (rpArray.GetLength(0) <= 0)
              {
                rp.DisplayText = string.Empty;
              }
              else
              {
                StringBuilder labelBuilder = new StringBuilder();

                for (int i = 0; i < rpArray.GetLength(0); i++)
                {
                  labelBuilder.Append(GetReportParameterDisplayText(rpArray.GetValue(i), rp.DataType, true));
                  labelBuilder.Append(",");
                  labelBuilder.Append(' ');
                }
                // At least one element was appended, so the buffer always ends with ", " here; for
                // example values 1 and 2 give "1, 2, ", trimmed to "1, 2".
                labelBuilder.Remove(labelBuilder.Length - 2, 2);
                rp.DisplayText = labelBuilder.ToString();
              }
            }
          }
        }
        catch (Exception ex)
        {
          // prepare list to empty state
          rp.AllowedValues = LabeledValues.Empty;
          // report error
          ParameterValidationError error = new ParameterValidationError(rp, rp.Value,
            string.Format(Strings.ExceptionWhileBuildingListOfAllowedValues, ex.Message));
          errors.Add(error);
        }
      }
    }

    /// <summary>
    /// Resets the cancel flag after the base setup, so a Cancel left set by an earlier run does not
    /// stop the new one.
    /// </summary>
    internal override void BeginGenerate()
    {
      base.BeginGenerate();

      _cancel = false;
    }

		/// <summary>
		/// Renders the report into the content kept for its current Paginated mode and makes that
		/// content the one Document returns.
		/// </summary>
		internal override void InternalGenerate(IExecutionContext context)
		{
      Content content = Paginated ? _paginatedContent : _nonPaginatedContent;
      // Both fields are switched under the same lock that the Document getter takes, so readers
      // see the new content as a whole.
      lock(_contentSyncObject)
      {
        _activeContent = content;
        _renderContent = content;
      }
      
      try
      {
        // Generation raises document source events; export renders with them turned off.
        _fireDocumentSourceEvents = true;
        if (Paginated)
        {
          InternalRender(context);
        }
        else
        {
          InternalRenderNonPaginated(context);
        }

        // Reached only when rendering finished without throwing; after a failure the content stays
        // dirty, so a later export renders again.
        content.Dirty = false;
      }
      finally
      {
        // Only the render target is cleared; _activeContent keeps pointing at the generated
        // content.
        lock (_contentSyncObject)
        {
          _renderContent = null;
        }
      }
		}

    /// <summary>
    /// A page limit is passed to the exporter only when clean paginated content exists; otherwise
    /// MaxPageNumber is null because the page count is not known yet.
    /// </summary>
    internal override void InternalSetupExporter(ExportFilter exporter)
    {
      base.InternalSetupExporter(exporter);

      // ensure we won't use stale _dirty document
      ExportFilter filter = exporter;
      if(_paginatedContent != null && !_paginatedContent.Dirty)
      {
        filter.MaxPageNumber = _paginatedContent.Pages.Count;
      } else
      {
        filter.MaxPageNumber = null;
      }
    }

    /// <summary>
    /// Progress is split in two: rendering reports in the range 0 to 0.5 and the export itself in
    /// 0.5 to 1.0, so a 40% finished export shows as 0.7 overall.
    /// </summary>
    internal override void InternalExport(ExportFilter exporter, IExecutionContext context)
    {
      ExportFilter filter = exporter;
      ExportExecutionContext myContext = new ExportExecutionContext(context)
      {
        Min = 0,
        Max = 0.5
      };

      bool paginated = filter.IsPaginated();
      Content content = paginated ? _paginatedContent : _nonPaginatedContent;
      // Dirty content is not re-rendered in place: rendering goes into a new Content that only
      // this export uses, events are not raised, and _activeContent is not changed.
      if (content.Dirty)
      {
        _renderContent = new Content();
        try
        {
          _fireDocumentSourceEvents = false;
          if (paginated)
          {
            InternalRender(myContext);
          }
          else
          {
            InternalRenderNonPaginated(myContext);
          }

          content = _renderContent;
        }
        finally
        {
          _renderContent = null;
        }
      }

      // The exporter borrows the pages and document only for the export call; the finally block
      // detaches them even when the export throws.
      filter.Pages = content.Pages;
      filter.Document = content.Document;
      filter.PageSettings = PageSettings;
      try
      {
        myContext.Min = 0.5;
        myContext.Max = 1.0;
        filter.Export(myContext);
      }
      finally
      {
        filter.Document = null;
        filter.Pages = null;
      }
    }

    /// <summary>
    /// Printing goes through a print manager that uses this report as its document source with the
    /// given options.
    /// </summary>
    internal override void InternalPrint(C1PrintOptions options, IExecutionContext context)
		{
			C1DXPrintManager manager = new C1DXPrintManager();
			manager.DocumentSource = this;
			manager.Options = options;
			manager.Print();
		}

		#region Serialization, Loading

		#region Load

		#region Loading from definition

		/// <summary>
		/// Loads one report from a multi-report XML definition: the one whose Name matches
		/// reportName, or the first Report when reportName is empty. converted is true when the
		/// definition had no FormatVersion and went through the legacy import.
		/// </summary>
		internal void Load(XmlDocumentWrapperBase doc, string reportName, out bool converted)
		{
			// Loading while busy would replace the definition in the middle of an operation, so it
			// is refused.
			if (IsBusy)
			{
				throw new Exception(Strings.Busy);
			}
			// first try to convert into C1FormatVersion
			string fileName = doc.FileName;
      XmlNodeWrapperBase reportsNode = doc.Root.SelectSingleNode("Reports");
			if (reportsNode == null)
			{
				throw new ArgumentException(string.Format(Strings.NoReportDefinitions, doc.BaseURI));
			}
			// The Name nodes are gathered once here and passed on to Load, which gets the list of
			// sibling reports.
			IList<XmlNodeWrapperBase> reportNames = reportsNode.SelectNodes("Report/Name");
			XmlNodeWrapperBase firstReportNode = null;
			// With no name the first Report element is taken; if there is none, the first child of
			// Reports is used instead.
			if (string.IsNullOrEmpty(reportName))
			{
				// The first Report element: the saved format writes its FormatVersion first.
				firstReportNode = reportsNode.SelectSingleNode("Report");
				if (firstReportNode == null)
					firstReportNode = reportsNode.GetFirstChild();
				if (firstReportNode == null)
				{
					throw new ArgumentException(string.Format(Strings.NoReportDefinitions, doc.BaseURI));
				}
			}
			else
			{
				// The match on the Name text is ordinal and ignores case, and the first match
				// wins; the Report node is the parent of that Name node.
				if(reportNames == null || reportNames.Count <= 0)
				{
					throw new ArgumentException(string.Format(Strings.NoReportDefinitions, doc.BaseURI));
				}
				foreach (XmlNodeWrapperBase rname in reportNames)
				{
					if (string.Compare(rname.GetInnerText(), reportName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						firstReportNode = rname.GetParent();
						break;
					}
				}
				if (firstReportNode == null)
				{
					throw new ArgumentException(string.Format(Strings.ReportNotFound, reportName, doc.BaseURI));
				}
			}
			// Clearing happens only after the report has been found, so a missing or unknown name
			// leaves the current definition untouched.
			Clear();
      _fileName = fileName;
			if (!string.IsNullOrEmpty(fileName))
			{
        _basePath = Path.GetDirectoryName(fileName);
      }
      // A FormatVersion element marks the current format; a file without one is handed to
      // ImportLegacy, and converted is set to true.
      XmlNodeWrapperBase versionNode = doc.Root.SelectSingleNode("Reports/FormatVersion");
      if (versionNode != null)
      {
        C1FormatVersion ver = C1FormatVersion.Parse(versionNode.GetInnerText(), throwExceptions: false);
        if (ver == null)
        {
          throw new ArgumentException(Strings.InvalidReportDefinition);
        }
        Load(firstReportNode, GetActualBasePath(this), ver, reportNames, null);
        converted = false;

        // Each report's full XML is cached under its Name for Load(string). Reports without a Name
        // element are skipped, and a later report with a duplicate name overwrites the earlier
        // entry.
        _reports.Clear();
        //parse and store the report XML
        foreach (XmlNode rnode in doc.Document.SelectNodes("Reports/Report"))
        {
          string repName = rnode.SelectSingleNode("Name")?.InnerText;
          if (repName != null)
          {
            _reports[repName] = rnode.OuterXml;
          }
        }
      }
      else
      {
        ImportLegacy(firstReportNode);
        converted = true;
      }
      OnReportDefinitionChanged();
		}

    //Load without reparsing the XML, only loading the selected report's XML
    public void Load(string reportName)
    {
      // Asking for the report that is already loaded does nothing, so no change event is raised.
      if (_reportName != reportName)
      {
        if(_reports.TryGetValue(reportName, out string rep))
        {
          // The current definition is written back into the cache before it is cleared, so edits
          // survive switching away and back.
          SaveCurrentReport();
          ClearInternal();
          // Subreports are resolved by name from the same cache through the lambda; the format
          // version is taken from the FormatVersion property, since the cached XML has no Reports
          // element around it.
          Load(CreateXmlDocumentWrapper(rep).Root.GetFirstChild(), GetActualBasePath(this), FormatVersion, null, (subreportName)=>CreateXmlDocumentWrapper(_reports[subreportName]).Root.GetFirstChild());
          OnReportDefinitionChanged();
        }
        else
        {
          throw new ArgumentException(string.Format(Strings.ReportNotFound, reportName, _fileName));
        }        
      }
    }

    /// <summary>
    /// Serializes the current definition, indented by two spaces and without an XML declaration,
    /// into the _reports cache under the current name. Nothing is stored while the report has no
    /// name.
    /// </summary>
    internal void SaveCurrentReport()
    {
      if (_reportName == null)
      {
        return;
      }
      StringBuilder sb = new StringBuilder();
      XmlWriterSettings xws = new XmlWriterSettings();
      xws.Indent = true;
      xws.IndentChars = "  ";
      xws.OmitXmlDeclaration = true;
      using (XmlWriter w = XmlWriter.Create(sb, xws))
      {
        Save(w, false, false);
      }
      _reports[_reportName] = sb.ToString();
    }

    /// <summary>
    /// Returns false instead of throwing when the bytes lack a Reports element, a named Report, a
    /// FormatVersion or a version that parses. Only the first named report is loaded.
    /// </summary>
    private bool InternalLoadFromBytes(byte[] template)
		{
			using (MemoryStream ms = new MemoryStream(template))
			{
				// try report list definition
        XmlNodeWrapperBase reportsNode = CreateXmlDocumentWrapper(ms).Root.SelectSingleNode("Reports");
				if (reportsNode == null)
				{
					return false;
				}
				IList<XmlNodeWrapperBase> reportList = reportsNode.SelectNodes("Report/Name");
				if (reportList == null || reportList.Count <= 0)
				{
					return false;
				}
				XmlNodeWrapperBase firstReport = reportList[0].GetParent();

				// The definition is cleared before the version checks, so a false result from
				// those checks leaves the report empty.
				Clear();

        XmlNodeWrapperBase versionElement = reportsNode.SelectSingleNode(c_FormatVersionElementName);
        if (versionElement == null)
        {
          return false;
        }
        C1FormatVersion ver = C1FormatVersion.Parse(versionElement.GetInnerText(), throwExceptions: false);
        if (ver == null)
        {
          return false;
        }
        Load(firstReport, GetActualBasePath(this), ver, reportList, null);
				return true;
			}
		}

		#endregion

		#endregion

		#endregion

    #region Separate report definitions in single XML file

    /// <summary>
    /// Load the list of reports generated from the provided xml report document.
    /// </summary>
    /// <param name="doc">
    /// XML report document to parse to generate the list of reports.
    /// </param>
    /// <returns>
    /// List of report names that can be used as the reportName parameter when
    /// calling the <see cref="Load(XmlDocumentWrapperBase, string, out bool)"/> method.
    /// </returns>
    public static string[] GetReportList(XmlDocumentWrapperBase doc)
    {
      // Names are returned in document order. A document with no named reports gives null, not an
      // empty array.
      IList<XmlNodeWrapperBase> reportNodes = doc.Root.SelectNodes("Reports/Report/Name");
      if (reportNodes.Count < 1)
      {
        return null;
      }
      string[] reports = new string[reportNodes.Count];
      for (int i = 0; i < reportNodes.Count; i++)
      {
        reports[i] = reportNodes[i].GetInnerText();
      }
      return reports;
    }

    #endregion

    /// <summary>
    /// Only the graphics holder is used; the device and printer name that come back through the out
    /// parameters are discarded.
    /// </summary>
    internal static GraphicsHolder CreateMeasurementGraphics()
		{
			MeasurementDevice dummyDevice;
      string dummyName;
			return GraphicsHolder.FromDevice(s_MeasurementDevice, s_MeasurementPrinterName, out dummyDevice, out dummyName); 
		}

		#region Public properties

    #region Inherited properties
    #region Default values

		[C1Category("Appearance")]
    [C1Description("C1FlexReport.RightToLeft", "Indicates whether the fields of the report should use right-to-left rules for rendering text. May be overridden by individual fields.")]
    [Browsable(false)]
    public bool? RightToLeft
    {
      get
      {
        return _rightToLeft;
      }
      set
      {
        // null is a valid value meaning inherit, and it is compared like any other, so setting
        // null again raises no event.
        if(_rightToLeft == value)
        {
          return;
        }
        _rightToLeft = value;
        OnReportDefinitionChanged();
      }
    }

    [Browsable(false)]
    public bool ActualRightToLeft
    {
      get
      {
        // Resolution order: the explicit value, then the owner's RightToLeft, then
        // DefaultRightToLeft.
        if (_rightToLeft.HasValue)
        {
          return _rightToLeft.Value;
        } else if(_owner != null)
        {
          return _owner.RightToLeft;
        } else
        {
          return DefaultRightToLeft;
        }
      }
    }

    /// <summary>
    /// The state is read from MasterReport. Outside generation the result is the PageInfo
    /// not-available value, and without pagination it is double.MaxValue. Otherwise it is the
    /// estimated bottom of the current page row minus the current top position.
    /// </summary>
    [Browsable(false)]
    public double AvailableHeight
    {
      get
      {
        C1FlexReport multipartReport = MasterReport;
        if(multipartReport.BusyState != C1DocumentSourceBusyState.Generating)
        {
          return PageInfo.CURRENT_PAGE_NOT_AVAILABLE;
        }
        if(!multipartReport.Paginated)
        {
          return double.MaxValue;
        }
        return _pageRow.EstimateBottomPosition - _topPosition;
      }
    }

    [Browsable(false)]
    public DataScope CurrentDataScope
    {
      get
      {
        return _scriptContext.DataScope;
      }
    }

    /// <summary>
    /// Pushes onto the script context's scope stack; each call needs a matching PopDataScope, or
    /// later expressions evaluate against the wrong scope.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void PushDataScope(DataScope scope)
    {
      _scriptContext.PushDataScope(scope);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void PopDataScope()
    {
      _scriptContext.PopDataScope();
    }

		/// <summary>
		/// Page settings are stored in Layout, not in this object; setting null throws an
		/// ArgumentException.
		/// </summary>
		public override C1PageSettings PageSettings
		{
			get
			{
        return this.Layout.GetPageSettings();
			}
			set
      {
        if (value == null)
        {
          throw new ArgumentException("PageSettings");
        }
        this.Layout.SetPageSettings(value);
				OnReportDefinitionChanged();
			}
		}

		[Browsable(false)]
		public System.Globalization.CultureInfo ActualCulture
		{
      get
      {
        // A null Culture means the thread's current culture, which is read each time the property
        // is called.
        return _culture ?? System.Globalization.CultureInfo.CurrentCulture;
      }
		}

    [DefaultValue(null)]
		[C1Category("Behavior")]
		[C1Description("C1FlexReport.Culture", "Culture used to convert to/from strings. By default CultureInfo.CurrentCulture is used.")]
		[Browsable(false)]
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				return _culture;
			}
			set
			{
				// Cultures are compared with IsCulturesSame rather than by reference, so an
				// equivalent culture raises no change event.
				if (C1.Win.C1Document.Utils.IsCulturesSame(_culture, value))
				{
					return;
				}
				_culture = value;
				OnReportDefinitionChanged();
			}
		}

		#endregion

		#region Overrides

    public override ExportProvider[] SupportedExportProviders
    {
      get
      {
        // A new array is built on each call, so callers can change it without affecting the
        // report.
        return new ExportProvider[]
				{
          ExportProvider.PdfExportProvider,
          ExportProvider.HtmlExportProvider,
          ExportProvider.DocxExportProvider,
          ExportProvider.RtfExportProvider,
          ExportProvider.XlsxExportProvider,
          ExportProvider.XlsExportProvider,
          ExportProvider.MetafileExportProvider,
          ExportProvider.TiffExportProvider,
          ExportProvider.BmpExportProvider,
          ExportProvider.PngExportProvider,
					ExportProvider.JpegExportProvider,
					ExportProvider.GifExportProvider,
					ExportProvider.CsvExportProvider
				};
      }
    }

    /// <summary>
    /// Gets source features.
    /// </summary>
    public override C1DocumentSourceFeatures Features
    {
      get { return s_Features; }
    }

    ///<summary>
    /// Credential information to access data source.
    ///</summary>
    ///<remarks>
    /// This property is kept for backward compatibility with data sources
    /// based on WebRequest stuff. For new HTTP-based data sources consider
    /// using <see cref="HttpClient"/> instead.
    /// </remarks>
    public override NetworkCredential Credential
    {
      get
      {
        return _credential;
      }
      set
      {
        _credential = value;
      }
    }

    public override C1Document Document
    {
      get
      {
        // The lock pairs with InternalGenerate's switch of _activeContent; before the first
        // generation this returns null.
        lock(_contentSyncObject)
        {
          return _activeContent == null ? null : _activeContent.Document;
        }          
      }
    }

    public override string DocumentName
    {
      get
      {
        return _reportName;
      }
    }
		#endregion
		#endregion

    #region Report
    [DefaultValue(null)]
		[ParenthesizePropertyName(true), MergableProperty(false),
		RefreshProperties(RefreshProperties.All),
		C1Category("Design"),
		C1Description("C1FlexReport.ReportName", "Gets or sets the report name.")]
		public string ReportName
		{
			get
			{
				return _reportName;
			}
			set
			{
        // Renaming moves the cache entry: the old key is removed and the current definition is
        // saved under the new name. Setting null removes the entry and saves nothing. No
        // definition change event is raised.
        if (_reportName != value)
        {
          if (_reportName != null)
          {
            _reports.Remove(_reportName);
          }
          _reportName = value;
          SaveCurrentReport();
        }
			}
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FieldCollection Fields
		{
			get
			{
				return _fields;
			}
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DataSourceCollection DataSources
		{
			get
			{
				return _dataSources;
			}
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SectionCollection Sections
		{
			get
			{
				return _sections;
			}
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ReportParameterCollection Parameters
		{
			get
			{
        // The base collection is cast to ReportParameterCollection on each access.
        return (ReportParameterCollection)base.Parameters;
			}
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public GroupCollection Groups
		{
			get
			{
				return _groups;
			}
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string FileName
		{
			get
			{
				return _fileName;
			}
      internal set
      {
        _fileName = value;
      }
		}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string BasePath
    {
      get
      {
        return _basePath;
      }
      set
      {
        _basePath = value;
      }
    }

    [C1Category("Appearance")]
		[C1Description("C1FlexReport.Font", "The default font used by report fields.")]
		[Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FontHolder Font
		{
			get
			{
				return _font;
			}
			set
			{
				// The holder is compared by reference. A new value does not replace the holder:
				// only its Font is copied into the existing _font. A null value or a null Font
				// leaves the font unchanged, but the change event is still raised.
				if (_font == value)
				{
					return;
				}
				// make sure the new value is not null
				if (value != null)
				{
					if (value.Font != null)
					{
						_font.Font = value.Font;
					}
				}
				OnReportDefinitionChanged();
			}
		}

    [DefaultValue(null), TypeConverter(typeof(StringConverter))]
		[C1Category("Design")]
		[C1Description("C1FlexReport.Tag", "Specifies arbitrary user-defined data.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
        if (_tag == value)
        {
          return;
        }
        _tag = value;
        OnReportDefinitionChanged();
      }
		}

		[C1Category("Behavior"), TypeConverter(typeof(ExpandableObjectConverter)), C1Description("C1FlexReport.BehaviorOptions", "Options controlling the behavior of the report.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BehaviorOptions BehaviorOptions
		{
			get
      {
        return _behaviorOptions;
      }
    }

		[C1Category("Design"), TypeConverter(typeof(ExpandableObjectConverter)), C1Description("C1FlexReport.ReportInfo", "The report metadata (title, author, keywords, etc).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportInfo ReportInfo
		{
			get
			{
				return _reportInfo;
			}
			set
			{
				if (_reportInfo == value)
				{
					return;
				}
        // The change handler is moved from the old info object to the new one, so edits to the old
        // object no longer reach this report.
        if (_reportInfo != null)
        {
          _reportInfo.PropertyChanged -= new PropertyChangedEventHandler(ReportInfoPropertyChanged);
        }
				_reportInfo = value;
        if (_reportInfo != null)
        {
          _reportInfo.PropertyChanged += new PropertyChangedEventHandler(ReportInfoPropertyChanged);
        }
				OnReportDefinitionChanged();
			}
		}

    [C1Category("Data")]
    [C1Description("C1FlexReport.DataSource", "The report's main data source (none if the report is unbound).")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DataSource DataSource
    {
      // Only the name is stored, and the getter looks it up in DataSources each time, so it
      // returns whatever source now carries that name.
      get
      {
        return _dataSources.FindByName(_dataSourceName);
      }
      set
      {
        // null clears the selection; a non-null value must already be in DataSources, or an
        // ArgumentException is thrown.
        if (value == null)
        {
          if (string.IsNullOrEmpty(_dataSourceName))
          {
            return;
          }
          _dataSourceName = null;
        }
        else
        {
          if (_dataSources.IndexOf(value) < 0)
          {
            throw new ArgumentException();
          }
          if (_dataSourceName == value.Name)
          {
            return;
          }

          _dataSourceName = value.Name;
        }
        OnReportDefinitionChanged();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string DataSourceName
    {
      get
      {
        return _dataSourceName;
      }
      // Unlike DataSource, this setter does not check that a source with the name exists.
      set
      {
        if (_dataSourceName == value)
        {
          return;
        }
        _dataSourceName = value;
        OnReportDefinitionChanged();
      }
    }

		[C1Category("Layout")]
		[C1Description("C1FlexReport.Layout", "The report's page layout.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Layout Layout
		{
			get
			{
				return _layout;
			}
    }

		[DefaultValue(0)]
		[C1Category("Behavior")]
		[C1Description("C1FlexReport.MaxPages", "The maximum number of pages to render.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MaxPages
		{
			get
			{
				return _maxPages;
			}
			set
			{
        // The value is stored without a range check and raises a change event only when it
        // differs.
        if (_maxPages == value)
        {
          return;
        }
        _maxPages = value;
        OnReportDefinitionChanged();
      }
		}

    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("C1FlexReport.DoEvents", "Indicates whether Windows messages should be processed while rendering the report.")]
    public bool DoEvents
    {
      get
      {
        return _doEvents;
      }
      // Stored without raising OnReportDefinitionChanged.
      set
      {
        _doEvents = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Cancel
		{
			get
			{
				return _cancel;
			}
			// BeginGenerate resets this flag at the start of each generation.
			set
			{
				_cancel = value;
			}
		}

    [DefaultValue(null)]
    [C1Category("Script")]
    [C1Description("C1FlexReport.OnOpen", "Script executed when the report starts rendering.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string OnOpen
    {
      get
      {
        return _onOpen;
      }
      // Like the other script properties below, this setter stores the text without raising
      // OnReportDefinitionChanged.
      set
      {
        _onOpen = value;
      }
    }

    [DefaultValue(null)]
    [C1Category("Script")]
    [C1Description("C1FlexReport.OnClose", "Script executed when the report finishes rendering.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string OnClose
    {
      get
      {
        return _onClose;
      }
      set
      {
        _onClose = value;
      }
    }

    [DefaultValue(null)]
    [C1Category("Script")]
    [C1Description("C1FlexReport.OnNoData", "Script executed if the report has no data.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string OnNoData
    {
      get
      {
        return _onNoData;
      }
			set
			{
				_onNoData = value;
			}
		}

    [DefaultValue(null)]
    [C1Category("Script")]
    [C1Description("C1FlexReport.OnPage", "Script executed when a new page is created.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string OnPage
    {
      get
      {
        return _onPage;
      }
      set
      {
        _onPage = value;
      }
    }

    [DefaultValue(null)]
    [C1Category("Script")]
    [C1Description("C1FlexReport.OnError", "Script executed when an error occurs.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string OnError
    {
      get
      {
        return _onError;
      }
      set
      {
        _onError = value;
      }
    }

    [DefaultValue(null)]
    [C1Category("Script")]
    [C1Description("C1FlexReport.GlobalScripts", "Script module where global (within the current report) VBScript functions and subroutines can be defined.")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string GlobalScripts
    {
      get
      {
        return _globalScripts;
      }
      // Stored as text without any parsing here, and without a change event.
      set
      {
        _globalScripts = value;
      }
    }
    #endregion
		#endregion
	}
}
