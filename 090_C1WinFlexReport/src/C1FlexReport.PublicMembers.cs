using C1.Win.Document;
using C1.Win.Document.Export;
using C1.Win.Document.Serialization;
using C1.Win.Document.Util;
using C1.Win.FlexReport.Legacy;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.ScriptEngine.Library;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.
	/// </summary>
	public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
	{
		#region Propeties

		#region Behavior

		/// <summary>
		/// Method used to process CanGrow/CanShrink fields.
		/// </summary>
		[DefaultValue(GrowShrinkModeEnum.C1Report)]
		[C1Category("Behavior")]
		[C1Description("C1FlexReport.GrowShrinkMode", "Method used to process CanGrow/CanShrink fields.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GrowShrinkModeEnum GrowShrinkMode
		{
			get
			{
				return _growShrinkMode;
			}
			set
			{
				// The change event is raised only on a real change, so setting the current value
				// again does not mark the report changed.
				if (_growShrinkMode != value)
				{
					_growShrinkMode = value;
					OnReportDefinitionChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether by default script errors should be ignored.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1FlexReport.IgnoreScriptErrors", "Indicates whether by default script errors should be ignored.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IgnoreScriptErrors
		{
			get
			{
				return _ignoreScriptErrors;
			}
			set
			{
				if (_ignoreScriptErrors != value)
				{
					_ignoreScriptErrors = value;
					OnReportDefinitionChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether master report's script objects should be visible to subreports.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1FlexReport.ExposeScriptObjects", "Indicates whether master report's script objects should be visible to subreports.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ExposeScriptObjects
		{
			get
			{
				return _exposeScriptObjects;
			}
			set
			{
				if (_exposeScriptObjects != value)
				{
					_exposeScriptObjects = value;
					OnReportDefinitionChanged();
				}
			}
		}

		/// <summary>
		/// If non-0, specifies the number of detail records to render per page or group.
		/// </summary>
		[DefaultValue(0)]
		[C1Category("Behavior")]
		[C1Description("C1FlexReport.RecordsPerPage", "If non-0, specifies the number of detail records to render per page or group.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RecordsPerPage
		{
			get
			{
				return _recordsPerPage;
			}
			set
			{
				if (_recordsPerPage != value)
				{
					_recordsPerPage = value;
					OnReportDefinitionChanged();
				}
			}
		}

		#endregion

		#region OnlyForScript

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Page
		{
			get
			{
				// Outside rendering there is no page descriptor, and the page reads as 0.
				return (_pageDesc != null) ? _pageDesc.PageNo : 0;
			}
			set
			{
				// Setting the page is only valid while a page descriptor exists, that is, during
				// rendering.
				if (_pageDesc == null)
					throw new InvalidOperationException();

				_pageDesc.PageNo = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1FlexReport ParentReport
		{
			get
			{
				return _owner != null ? _owner.ParentReport : null;
			}
		}
		#endregion

		/// <summary>
		/// Gets the current report definition.
		/// </summary>
		[Browsable(false)]
		public string ReportDefinition
		{
			get
			{
				using (StringWriter sw = new StringWriter(CultureInfo.InvariantCulture))
				{
					XmlWriterSettings settings = new XmlWriterSettings();
					// With no declaration, the string can be loaded back through
					// SetReportDefinition.
					settings.OmitXmlDeclaration = true;
					using (XmlWriter xmlWriter = XmlWriter.Create(sw, settings))
					{
						// The definition is saved with images and subreports embedded, so the
						// string stands on its own without files under the base path.
						Save(xmlWriter, true);
					}
					sw.Flush();
					return sw.ToString();
				}
			}
			set
			{
				SetReportDefinition(value, true);
			}
		}

		/// <summary>
		/// Gets the watermark drawn under the report's main content.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1FlexReport.Watermark", "The watermark drawn under the report's main content.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Watermark Watermark
		{
			get
			{
				return _watermark;
			}
		}

		/// <summary>
		/// Gets the overlay drawn over the report's main content.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1FlexReport.Overlay", "The overlay drawn over the report's main content.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Watermark Overlay
		{
			get
			{
				return _overlay;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sorts fields by their render index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SortFields()
		{
			_fields.Items.Sort(C1FlexReport.FieldComparer.Instance);
			// Render indexes are renumbered from 0 in sorted order, so they stay dense after
			// sorting.
			for (int i = 0; i < _fields.Count; i++)
			{
				_fields[i].m_RenderIndex = i;
			}
		}

		/// <summary>
		/// Prevents updating page contents until <see cref="EndUpdate()"/> is called.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginUpdate()
		{
			// Calls nest: each BeginUpdate must be paired with one EndUpdate.
			++_updateCounter;
		}

		/// <summary>
		/// Resumes updating page contents.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndUpdate()
		{
			--_updateCounter;
			// Raised on every EndUpdate, including inner ones, so a nested pair still signals a
			// change.
			OnReportDefinitionChanged();
		}

		/// <summary>
		/// Gets a <see cref="Metafile"/> object representing the page.
		/// </summary>
		/// <param name="pageIndex">Index of the page to return.</param>
		/// <param name="metafile">Returns a new <see cref="Metafile"/> object.</param>
		/// <param name="disposeMetafile">Destroyes a <see cref="Metafile"/> after writing or inserting it.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
		{
			metafile = GetPageImage(pageIndex);
			// The caller owns the metafile only when one was created; a page that is not loaded
			// yields null and nothing to dispose.
			disposeMetafile = metafile != null;
		}

		/// <summary>
		/// Returns a <see cref="Metafile"/> object representing the specified page.
		/// </summary>
		/// <param name="pageIndex">Index of the page to return.</param>
		/// <param name="referenceGraphics">Reference <see cref="Graphics" /> object
		/// providing the destination device context for determining the image resolution.
		/// </param>
		public Metafile GetPageImage(int pageIndex, Graphics referenceGraphics)
		{
			C1Page page = GetLoadedPage(pageIndex);
			if (page == null)
				return null;

			float xPixelsPerInch = referenceGraphics.DpiX;
			float yPixelsPerInch = referenceGraphics.DpiY;

			// The HDC must be released before the reference Graphics is used again; it is released
			// only after the metafile is drawn, so an exception in between leaves it held.
			IntPtr hdc = referenceGraphics.GetHdc();

			// The page size is converted from document units to pixels at the reference DPI; for
			// example 8.5 inches at 96 DPI gives 816 pixels.
			RectangleF bounds = new RectangleF(
				0,
				0,
				(float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, xPixelsPerInch),
				(float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, yPixelsPerInch));

			// EmfPlusDual records both EMF+ and plain EMF, so the image still plays back where
			// EMF+ is not supported.
			Metafile img = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
			using (Graphics g = Graphics.FromImage(img))
			using (C1GdiGraphics gg = new C1GdiGraphics(g))
			{
				page.Draw(gg, C1.Win.Document.Utils.ZeroPoint, null, null, DrawAttrs.Whiten);
			}

			referenceGraphics.ReleaseHdc(hdc);

			return img;
		}

		/// <summary>
		/// Gets the rendered metafile for the specified page.
		/// </summary>
		/// <param name="pageIndex">The index of the page to get the image for.</param>
		/// <returns>A <see cref="Metafile"/> object containing the rendered page.</returns>
		public Metafile GetPageImage(int pageIndex)
		{
			// A 1x1 bitmap gives a screen-like reference context, so the image resolution follows
			// the bitmap's DPI.
			using (Bitmap template = new Bitmap(1, 1))
			using (Graphics referenceGraphics = Graphics.FromImage(template))
			{
				return GetPageImage(pageIndex, referenceGraphics);
			}
		}

		/// <summary>
		/// Indicates that the current report layout has been modified.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDirty()
		{
			OnReportDefinitionChanged();
		}

		/// <summary>
		/// Sets the report definition.
		/// </summary>
		/// <param name="reportDefinition">Report definition expressed in XML syntax.</param>
		/// <param name="isDirty">
		/// Indicates whether the report layout should be considered dirty.
		/// Dirty reports are those that have been modified since the last render
		/// call so that when displayed they must be recomputed to be
		/// up to date.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetReportDefinition(string reportDefinition, bool isDirty)
		{
			// A null or empty definition just clears the report, and ReportDefinitionChanged is
			// still raised.
			if (string.IsNullOrEmpty(reportDefinition))
			{
				Clear();
			}
			else
			{
				// The base path is kept across Clear so relative images and subreports in the new
				// definition resolve against the same folder.
				string basePath = _basePath;

				Clear();

				_basePath = basePath;

				XmlDocumentWrapperBase xmlDocumentWrapper = CreateXmlDocumentWrapper(reportDefinition);
				Load(xmlDocumentWrapper.Root.GetFirstChild(), GetActualBasePath(this), FormatVersion, null, null);
			}

			// Dirty is set after loading because loading itself can change state that would
			// otherwise decide it.
			Dirty = isDirty;

			OnReportDefinitionChanged();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1Page GetLoadedPage(int pageIndex)
		{
			lock (_contentSyncObject)
			{
				// Returns null for an index past the loaded pages or when no content exists yet,
				// instead of throwing; a negative index is not checked.
				return (_activeContent == null || pageIndex >= _activeContent.Pages.Count) ?
					null : _activeContent.Pages[pageIndex];
			}
		}

		/// <summary>
		/// Clears all the properties of the current report and resets it to a clean state.
		/// </summary>
		public void Clear()
		{
			_fileName = null;
			_basePath = null;
			ClearInternal();
		}

		private void ClearInternal()
		{
			lock (_contentSyncObject)
			{
				_paginatedContent.Clear();
				_nonPaginatedContent.Clear();
			}

			_fields.ClearInt();
			_sections.ClearInt();
			Parameters.ClearInt();
			_groups.ClearInt();

			_dataSources.ClearInt();
			// A cleared report always keeps one default data source so that DataSourceName refers
			// to an existing entry.
			_dataSources.Items.Add(new DataSource() { ParentReport = this, _name = c_DefDataSourceName });
			_dataSourceName = c_DefDataSourceName;

			_font._font = null;
			// The handler is added on every clear; repeated clears attach it again unless ClearInt
			// removes it elsewhere.
			_font.PropertyChanged += FontPropertyChanged;

			_layout.Reset();
			_behaviorOptions.Reset();
			_watermark.Reset();
			_overlay.Reset();
			_rightToLeft = null;

			_reportInfo.Clear();

			_exposeScriptObjects = false;
			_ignoreScriptErrors = true;
			_reportName = null;
			_maxPages = 0;
			_onOpen = null;
			_onClose = null;
			_onNoData = null;
			_onPage = null;
			_onError = null;
			_globalScripts = null;
			_labelOffset = 0;
			_growShrinkMode = GrowShrinkModeEnum.C1Report;
			_recordsPerPage = 0;

			_fileName = null;
			_basePath = null;

			// Sections are normalized to the group count, now zero, so the default section set
			// exists after clearing.
			_sections.Normalize(_groups.Count);

			// PageCountChanged is raised only when pages actually existed.
			if (PageCount != 0)
			{
				PageCount = 0;
				OnPageCountChanged();
			}
		}

		/// <summary>
		/// Loads a report from a specified stream.
		/// </summary>
		/// <param name="stream">Stream to load the report from.</param>
		/// <param name="reportName">Name of the report to load.</param>
		/// <param name="converted">Indicates whether the report definition has been converted from a legacy version.</param>
		public void Load(Stream stream, string reportName, out bool converted)
		{
			if (IsBusy)
			{
				throw new Exception(Strings.Busy);
			}

			XmlDocumentWrapperBase xmlDocumentWrapper = CreateXmlDocumentWrapper(stream);
			Load(xmlDocumentWrapper, reportName, out converted);
		}

		/// <summary>
		/// Loads a report from a specified stream.
		/// </summary>
		/// <param name="stream">Stream to load the report from.</param>
		/// <param name="reportName">Name of the report to load.</param>
		public void Load(Stream stream, string reportName)
		{
			bool converted;
			Load(stream, reportName, out converted);
		}

		/// <summary>
		/// Loads a report from a file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="reportName">Name of the report to load.</param>
		/// <param name="converted">Indicates whether the report definition has been converted from a legacy version.</param>
		public void Load(string fileName, string reportName, out bool converted)
		{
			if (IsBusy)
			{
				throw new Exception(Strings.Busy);
			}

			XmlDocumentWrapperBase xmlDocumentWrapper = CreateXmlDocumentWrapperFromFile(fileName);
			Load(xmlDocumentWrapper, reportName, out converted);
		}

		/// <summary>
		/// Loads a report from a file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="reportName">Name of the report to load.</param>
		public void Load(string fileName, string reportName)
		{
			bool converted;
			Load(fileName, reportName, out converted);
		}

		/// <summary>
		/// Saves a report to a specified file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="saveAll">If true, saves all reports in the file, otherwise saves only the current report.</param>
		public void Save(string fileName, bool saveAll = false)
		{
			Save(fileName, false, saveAll);
		}

		/// <summary>
		/// Saves a report to a specified file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="embedAll">Indicates whether to embed images and sub-reports into the report definition.</param>
		/// <param name="saveAll">If true, saves all reports in the file, otherwise saves only the current report.</param>
		public void Save(string fileName, bool embedAll, bool saveAll = false)
		{
			Save(fileName, embedAll, embedAll, saveAll);
		}

		/// <summary>
		/// Saves a report to a specified file.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="embedImages">Indicates whether to embed images in the report definition.</param>
		/// <param name="embedSubReports">Indicates whether to embed sub-reports in the report definition.</param>
		/// <param name="saveAll">If true, saves all reports in the file, otherwise saves only the current report.</param>
		public void Save(string fileName, bool embedImages, bool embedSubReports, bool saveAll = false)
		{
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				Save(fs, embedImages, embedSubReports, saveAll);
			}
		}

		/// <summary>
		/// Loads the report from a specified XML document.
		/// </summary>
		/// <param name="doc">XML document.</param>
		/// <param name="reportName">Name of the report to load.</param>
		/// <param name="converted">Indicates whether the report definition has been converted from a legacy version.</param>
		public void Load(XmlDocument doc, string reportName, out bool converted)
		{
			Load(XmlDocumentWrapper.FromXmlDocument(doc), reportName, out converted);
		}

		/// <summary>
		/// Loads the report from a specified XML document.
		/// </summary>
		/// <param name="doc">XML document.</param>
		/// <param name="reportName">Name of the report to load.</param>
		public void Load(XmlDocument doc, string reportName)
		{
			bool converted;
			Load(doc, reportName, out converted);
		}

		/// <summary>
		/// Loads the report from a specified XML document.
		/// </summary>
		/// <param name="doc">XML document.</param>
		/// <param name="reportName">Name of the report to load.</param>
		/// <param name="converted">Indicates whether the report definition has been converted from a legacy version.</param>
		public void Load(XDocument doc, string reportName, out bool converted)
		{
			Load(XDocumentWrapper.FromXDocument(doc), reportName, out converted);
		}

		/// <summary>
		/// Loads the report from a specified XML document.
		/// </summary>
		/// <param name="doc">XML document.</param>
		/// <param name="reportName">Name of the report to load.</param>
		public void Load(XDocument doc, string reportName)
		{
			bool converted;
			Load(doc, reportName, out converted);
		}

		/// <summary>
		/// Saves the report to a specified stream.
		/// </summary>
		/// <param name="stream">Stream to save the report to.</param>
		/// <param name="embedImages">Indicates whether to embed images in the report definition.</param>
		/// <param name="embedSubReports">Indicates whether to embed sub-reports in the report definition.</param>
		/// <param name="saveAll">If true, saves all reports in the file, otherwise saves only the current report.</param>
		public void Save(Stream stream, bool embedImages, bool embedSubReports, bool saveAll = false)
		{
			using (XmlTextWriter xw = new XmlTextWriter(stream, null))
			{
				xw.Formatting = System.Xml.Formatting.Indented;
				xw.IndentChar = ' ';
				xw.Indentation = 2;

				xw.WriteStartDocument();
				xw.WriteStartElement("Reports");

				// write version
				xw.WriteStartElement(c_FormatVersionElementName);
				// The version element is written first so a loader can pick the right conversion
				// before it reads any report.
				xw.WriteString(FormatVersion.ToString());
				xw.WriteEndElement();
				xw.Flush();

				// if we have to write all reports in the file
				if (saveAll)
				{
					// The current report is stored into _reports first so that the saved set
					// includes its latest edits.
					SaveCurrentReport();
					foreach (KeyValuePair<string, string> kv in _reports)
					{
						byte[] bytes = Encoding.UTF8.GetBytes(kv.Value);
						// In saveAll mode each stored report string is written raw to the base
						// stream after a CRLF, bypassing the XML writer; the Flush above must come
						// first so the version element lands before these bytes.
						xw.BaseStream.Write(new byte[] { 0x0D, 0x0A }, 0, 2);
						xw.BaseStream.Write(bytes, 0, bytes.Length);
					}
				}
				else
				{
					Save(xw, embedImages, embedSubReports);
				}

				xw.WriteEndElement();
				xw.WriteEndDocument();
			}
		}

		/// <summary>
		/// Saves the report into an XML writer.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter"/> that will receive the data.</param>
		public void Save(XmlWriter writer)
		{
			Save(writer, false, false);
		}

		/// <summary>
		/// Saves the report into an XML writer.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter"/> that will receive the data.</param>
		/// <param name="embed">Indicates whether to embed data (images, sub-reports) in the report definition.</param>
		public void Save(XmlWriter writer, bool embed)
		{
			Save(writer, embed, embed);
		}

		/// <summary>
		/// Saves the report into an XML writer.
		/// </summary>
		/// <param name="writer">An <see cref="XmlWriter"/> that will receive the data.</param>
		/// <param name="embedImages">Indicates whether to embed images in the report definition.</param>
		/// <param name="embedSubReports">Indicates whether to embed sub-reports in the report definition.</param>
		public void Save(XmlWriter writer, bool embedImages, bool embedSubReports)
		{
			C1ReportSerializer serializer = new C1ReportSerializer
			{
				EmbedImages = embedImages,
				EmbedSubReports = embedSubReports,
				BasePath = null
			};

			serializer.Serialize(writer, this, "Report");
		}

		/// <summary>
		/// Copies the report definition from an existing report.
		/// </summary>
		/// <param name="source">The source report.</param>
		public void CopyDefinitionFrom(C1FlexReport source)
		{
			// Clear resets the file name and base path; both are copied back from the source
			// below.
			Clear();

			_font.AssignFrom(source._font);
			_layout.AssignFrom(source._layout);
			_behaviorOptions.AssignFrom(source._behaviorOptions);
			_watermark.AssignFrom(source._watermark);
			_overlay.AssignFrom(source._overlay);
			_reportInfo.AssignFrom(source._reportInfo);

			_maxPages = source._maxPages;
			_reportName = source._reportName;

			_onOpen = source._onOpen;
			_onClose = source._onClose;
			_onNoData = source._onNoData;
			_onPage = source._onPage;
			_onError = source._onError;
			_globalScripts = source._globalScripts;

			_dataSourceName = source._dataSourceName;
			_tag = source._tag;
			_labelOffset = source._labelOffset;
			_growShrinkMode = source._growShrinkMode;
			_recordsPerPage = source._recordsPerPage;
			_credential = source._credential;
			_culture = source._culture;
			_fileName = source._fileName;
			_basePath = source._basePath;
			_rightToLeft = source._rightToLeft;

			Parameters.AssignFrom(source.Parameters);

			_dataSources.AssignFrom(source._dataSources);
			_groups.AssignFrom(source._groups);
			_sections.AssignFrom(source._sections);
			_fields.AssignFrom(source._fields);

			// The copied definition is stored as the current report so that a later saveAll
			// includes it.
			SaveCurrentReport();
			OnReportDefinitionChanged();
		}

		/// <summary>
		/// Evaluates the specified expression.
		/// </summary>
		/// <param name="expression">Expression to evaluate.</param>
		/// <returns>An object representing the value of the expression.</returns>
		public object Evaluate(string expression)
		{
			object result;
			_scriptContext.Evaluate(expression, expression, out result);
			return result;
		}

		/// <summary>
		/// Evaluates the specified expression in a <see cref="IReportScriptContext"/>.
		/// Variables like <c>Value</c> can be accessed within the expression.
		/// </summary>
		/// <param name="expression">Expression to evaluate.</param>
		/// <param name="context">Context to use, or <c>null</c> for an empty one.</param>
		/// <returns>An object representing the value of the expression.</returns>
		public object Evaluate(string expression, IReportScriptContext context)
		{
			// The caller's context wraps the report's one, so changes made through it do not
			// persist in the report's context.
			CustomScriptContext ctx = new CustomScriptContext(_scriptContext, context);
			object result;
			ctx.Evaluate(expression, expression, out result);
			return result;
		}

		/// <summary>
		/// Executes the Visual Basic for Applications (VBA) statement, reflecting the changes
		/// introduced in the script context.
		/// </summary>
		/// <param name="statement">VBA statement to execute.</param>
		public void Execute(string statement)
		{
			_scriptContext.Execute(statement, c_ScriptNameUserScript, true);
		}

		/// <summary>
		/// Executes the Visual Basic for Applications (VBA) statement using the specified context.
		/// The statement will include variables ike <c>Value</c>, but will not persist changes in the context.
		/// </summary>
		/// <param name="statement">VBA statement to execute.</param>
		public void Execute(string statement, IReportScriptContext context)
		{
			CustomScriptContext ctx = new CustomScriptContext(_scriptContext, context);
			ctx.Execute(statement, c_ScriptNameUserScript, true);
		}

		/// <summary>
		/// Returns an exception, or null if no exceptions were thrown when parsing the expression.
		/// </summary>
		public Exception ParseExpression(string expression)
		{
			try
			{
				_scriptContext.Parse(expression);
				return null;
			}
			catch (Exception ex)
			{
				return ex;
			}
		}

		/// <summary>
		/// Returns an exception, or null if no exceptions were thrown when parsing the expression.
		/// </summary>
		public Exception ParseStatement(string statement)
		{
			try
			{
				_scriptContext.ParseStatement(new C1.Win.FlexReport.ScriptEngine.Script(statement, c_ScriptNameUserScript, false));
				return null;
			}
			catch (Exception ex)
			{
				return ex;
			}
		}

		/// <summary>
		/// Returns an exception, if any exceptions were thrown when parsing the expression.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Exception ParseStatement(string statement, string name, bool isGlobal)
		{
			try
			{
				_scriptContext.ParseStatement(new C1.Win.FlexReport.ScriptEngine.Script(statement, name, isGlobal));
				if (isGlobal)
				{
					// A successfully parsed global script marks the global scripts to be parsed
					// again on the next ParseGlobalScript.
					_isGlobalScriptDirty = true;
				}
				return null;
			}
			catch (Exception ex)
			{
				return ex;
			}
		}

		/// <summary>
		/// Parses the global scripts if there were changes since the last call and files might have been added to the report.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ParseGlobalScript()
		{
			if (_isGlobalScriptDirty && !string.IsNullOrEmpty(_globalScripts))
			{
				try
				{
					_scriptContext.ParseStatement(new C1.Win.FlexReport.ScriptEngine.Script(_globalScripts, c_ScriptNameGlobalScripts, true));

					// The flag is cleared only on success, so a failing global script is parsed
					// again on each call and its error is ignored.
					_isGlobalScriptDirty = false;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns a list of Subs included in Global Scripts.
		/// </summary>
		/// <returns>List of Subs.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetGlobalSubs()
		{
			ParseGlobalScript();

			return _scriptEngine.GetSubs(true);
		}

		/// <summary>
		/// Returns a list of Functions included in Global Scripts.
		/// </summary>
		/// <returns>List of Functions.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetGlobalFunctions()
		{
			ParseGlobalScript();

			return _scriptEngine.GetFunctions(true);
		}

		/// <summary>
		/// Turns a value into a string using the current culture and applying the specified
		/// string format.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ValueToString(object value)
		{
			return _scriptContext.ValueToString(value);
		}

		/// <summary>
		/// Renders the report.
		/// </summary>
		public void Render()
		{
			Generate();
		}

		/// <summary>
		/// Renders the report asynchronously.
		/// </summary>
		/// <returns>The awaitable task.</returns>
		public IAsyncActionWithProgress<double> RenderAsyncEx()
		{
			return GenerateAsyncEx();
		}

		/// <summary>
		/// Renders the report asynchronously.
		/// </summary>
		/// <returns>The awaitable task.</returns>
		public Task RenderAsync()
		{
			return GenerateAsync();
		}

		/// <summary>
		/// Renders the report to a filter.
		/// </summary>
		/// <param name="filter">The filter to render into.</param>
		public void RenderToFilter(ExportFilter filter)
		{
			Export(filter);
		}

		/// <summary>
		/// Renders the report to a filter asynchronously.
		/// </summary>
		/// <param name="filter">The filter to render into.</param>
		/// <returns>The awaitable task.</returns>
		public IAsyncActionWithProgress<double> RenderToFilterAsyncEx(ExportFilter filter)
		{
			return ExportAsyncEx(filter);
		}

		/// <summary>
		/// Renders the report to a filter asynchronously.
		/// </summary>
		/// <param name="filter">The filter to render into.</param>
		/// <returns>The awaitable task.</returns>
		public Task RenderToFilterAsync(ExportFilter filter)
		{
			return ExportAsync(filter);
		}
		#endregion

		#region Static

		/// <summary>
		/// The latest version of the report definition format.
		/// </summary>
		public static C1FormatVersion FormatVersion
		{
			get
			{
				return s_FormatVersion;
			}
		}

		/// <summary>
		/// Specifies whether to set RightToLeft for all visual elements in all new reports.
		/// </summary>
		public static bool DefaultRightToLeft
		{
			get
			{
				return s_DefaultRightToLeft;
			}
			set
			{
				s_DefaultRightToLeft = value;
			}
		}

		/// <summary>
		/// Specifies the default location of reports.
		/// </summary>
		public static string DefaultBasePath
		{
			get
			{
				return s_DefaultBasePath;
			}
			set
			{
				s_DefaultBasePath = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the printer used to measure report elements.
		/// </summary>
		/// <remarks>When the value of this property is <c>null</c>, the
		/// report elements are measured using the printer defined by
		/// <see cref="PrinterSettings.PrinterName"/>. If <see cref="PrinterSettings.PrinterName"/>
		/// is invalid, the default printer is used for measuring.</remarks>
		public static string MeasurementPrinterName
		{
			get
			{
				return s_MeasurementPrinterName;
			}
			set
			{
				s_MeasurementPrinterName = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating which device (screen or printer) is used by default
		/// to measure report elements.
		/// </summary>
		/// <remarks>When <see cref="MeasurementPrinterName"/> is null and
		/// this property is set to the <see cref="MeasurementDevice.Printer"/> value,
		/// the report elements are measured using the printer defined by
		/// <see cref="PrinterSettings.PrinterName"/>. If this property is set to
		/// <see cref="MeasurementDevice.Printer"/>, but <see cref="MeasurementPrinterName"/>
		/// specifies an invalid printer, the report elements are measured using
		/// the default printer.</remarks>
		public static MeasurementDevice MeasurementDevice
		{
			get
			{
				return s_MeasurementDevice;
			}
			set
			{
				s_MeasurementDevice = value;
			}
		}

		/// <summary>
		/// Gets the actual base path of the specified report.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetActualBasePath(C1FlexReport report)
		{
			// Resolution order is the report's BasePath, then DefaultBasePath, then the process's
			// current directory.
			if (report != null && !string.IsNullOrEmpty(report.BasePath))
			{
				return report.BasePath;
			}
			if (!string.IsNullOrEmpty(DefaultBasePath))
			{
				return DefaultBasePath;
			}
			return Environment.CurrentDirectory;
		}

		/// <summary>
		/// Gets a list of all report names stored in the supplied file.
		/// </summary>
		/// <param name="fileName">The file that contains one or more reports.</param>
		/// <returns>An array of report names stored in the file.</returns>
		public static string[] GetReportList(string fileName)
		{
			return GetReportList(CreateXmlDocumentWrapperFromFile(fileName));
		}

		/// <summary>
		/// Gets a list of all report names stored in the supplied stream.
		/// </summary>
		/// <param name="stream">The stream that contains one or more reports.</param>
		/// <returns>An array of report names stored in the stream.</returns>
		public static string[] GetReportList(Stream stream)
		{
			return GetReportList(CreateXmlDocumentWrapper(stream));
		}

		/// <summary>
		/// Gets a list of all report names stored in the supplied XML data.
		/// </summary>
		/// <param name="doc">An Xml document containing one or more reports.</param>
		/// <returns>An array of report names stored in the Xml data.</returns>
		public static string[] GetReportList(XmlDocument doc)
		{
			return GetReportList(XmlDocumentWrapper.FromXmlDocument(doc));
		}

		/// <summary>
		/// Gets a list of all report names stored in the supplied XML data.
		/// </summary>
		/// <param name="doc">An Xml document containing one or more reports.</param>
		/// <returns>An array of report names stored in the Xml data.</returns>
		public static string[] GetReportList(XDocument doc)
		{
			return GetReportList(XDocumentWrapper.FromXDocument(doc));
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when the RenderAsync method has completed.
		/// </summary>
		[Obsolete("Use GenerateCompleted instead")]
		[C1Description("C1FlexReport.RenderCompleted", "Occurs when the RenderAsync method has completed.")]
		public event EventHandler<AsyncCompletedEventArgs> RenderCompleted
		{
			add
			{
				// This is forwarded to GenerateCompleted, so handlers added through either event
				// are the same subscription.
				GenerateCompleted += value;
			}
			remove
			{
				GenerateCompleted -= value;
			}
		}

		/// <summary>
		/// Occurs when the current report definition is changed.
		/// </summary>
		[C1Description("C1FlexReport.ReportDefinitionChanged", "Occurs when the current report definition changes.")]
		public event EventHandler ReportDefinitionChanged;

		/// <summary>
		/// Occurs when the report starts rendering, before it opens the datasources and checks parameters.
		/// </summary>
		[C1Description("C1FlexReport.StartReport", "Occurs when the report starts rendering, before it opens the datasources and checks parameters.")]
		public event EventHandler StartReport;

		/// <summary>
		/// Occurs when the report finishes rendering.
		/// </summary>
		[C1Description("C1FlexReport.EndReport", "Occurs when the report finishes rendering.")]
		public event EventHandler EndReport;

		/// <summary>
		/// Occurs when an error occurs while rendering a report.
		/// </summary>
		[C1Description("C1FlexReport.ReportError", "Occurs when an error occurs while rendering a report.")]
		public event ReportErrorEventHandler ReportError;

		/// <summary>
		/// Occurs when an unknown object is found in the report's script or expression.
		/// </summary>
		[C1Description("C1FlexReport.GetScriptObject", "Occurs when an unknown object is found in the report's script or expression.")]
		public event ReportGetScriptObjectEventHandler GetScriptObject;

		/// <summary>
		/// Occurs when the report starts rendering and the main report data source is empty.
		/// </summary>
		[C1Description("C1FlexReport.NoData", "Occurs when the report starts rendering and the main report data source is empty.")]
		public event EventHandler NoData;

		/// <summary>
		/// Occurs before each section is formatted.
		/// </summary>
		[C1Description("C1FlexReport.StartSection", "Occurs before each section is formatted.")]
		public event ReportEventHandler StartSection;

		/// <summary>
		/// Occurs before each Section is printed (after it has been formatted.)
		/// </summary>
		[C1Description("C1FlexReport.PrintSection", "Occurs before each Section is printed (after it has been formatted.)")]
		public event ReportEventHandler PrintSection;

		/// <summary>
		/// Occurs when a new page starts rendering.
		/// </summary>
		[C1Description("C1FlexReport.StartPage", "Occurs when a new page starts rendering.")]
		public event ReportEventHandler StartPage;

		/// <summary>
		/// Occurs when a page finishes rendering.
		/// </summary>
		[C1Description("C1FlexReport.EndPage", "Occurs when a page finishes rendering.")]
		public event ReportEventHandler EndPage;
		#endregion

		#region IC1Serializable

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
			Write(writer);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			// Sections and data sources are emptied before reading so that the deserialized ones
			// replace the defaults instead of being added to them.
			_sections.ClearInt();
			_dataSources.ClearInt();

			GetPropsTable().Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
			ReadProp(reader);
		}

		#endregion

		#region IRepeatedFooter

		Section IRepeatedFooter.Section
		{
			get
			{
				return _sections.Footer;
			}
		}

		DataScope IRepeatedFooter.DataScope
		{
			get
			{
				return _reportDataScope;
			}
		}

		#endregion

		#region Serialization support

		private Field ImportField(XmlNodeWrapperBase fieldNode, string version)
		{
			Field f = new Field();
			f.ParentReport = this;
			f.Import(fieldNode);

			Build build = Build.ParseFromString(version);
			// Definitions with no parsable version, or older than s_LineSpacingBuild, get
			// LineSpacing 100, so older layouts keep their earlier line spacing.
			if (build == null || Build.Compare(build, s_LineSpacingBuild) < 0)
			{
				f.LineSpacing = 100;
			}
			return f;
		}

#if REPORT_CHART // the chart fields build with -p:ReportChartTrial=true; without them added/NoChart/C1FlexReport.NoChart.cs
		private FieldBase ImportChartField(XmlNodeWrapperBase fieldNode, string typeName)
		{
			ChartField cf = new ChartField();
			cf.ParentReport = this;
			cf.Import(fieldNode);
			return cf;
		}
#endif

		private BarCodeField ImportQRCodeField(XmlNodeWrapperBase fieldNode)
		{
			BarCodeField f = new BarCodeField();
			f.ParentReport = this;
			f.Import(fieldNode);

			return f;
		}

		private TextField ImportGradientField(XmlNodeWrapperBase fieldNode)
		{
			TextField f = new TextField();
			f.ParentReport = this;
			f.Import(fieldNode);

			return f;
		}

#endregion

#region Custom property serialization

		/// <summary>
		/// Returns false instead of throwing on any parse, conversion or setter failure, so one bad
		/// element does not abort loading the rest.
		/// </summary>
		private static bool ReadPropertyValue(object obj, PropertyInfo pi, string s)
		{
			object value = null;
			if (pi.PropertyType == typeof(bool))
			{
				int v;
				if (!int.TryParse(s, out v))
				{
					return false;
				}

				// Any nonzero integer is true, which matches both the -1 written by
				// SaveCustomProperties and a plain 1.
				value = (v == 0) ? false : true;
			}
			else if (pi.PropertyType == typeof(Color))
			{
				Color col;
				if (!C1.Win.FlexReport.Legacy.Utils.TryReadColor(s, out col))
				{
					return false;
				}

				value = col;
			}
			else
			{
				TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
				if (tc == null)
				{
					return false;
				}
				try
				{
					if (!tc.CanConvertFrom(typeof(string)))
					{
						return false;
					}

					// Invariant culture keeps values such as 1.5 portable between machines with
					// different decimal separators.
					value = tc.ConvertFromInvariantString(s);
				}
				catch
				{
					return false;
				}
			}

			try
			{
				pi.SetValue(obj, value, null);
				return true;
			}
			catch
			{
				return false;
			}
		}

		internal static void SaveCustomProperties(object obj, XmlWriter xmlWriter)
		{
			// DeclaredOnly limits the set to properties declared on the runtime type itself, so
			// inherited public properties are neither saved nor loaded here.
			PropertyInfo[] pis = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			foreach (PropertyInfo pi in pis)
			{
				if (!pi.CanRead || !pi.CanWrite || !pi.PropertyType.IsSerializable)
				{
					continue;
				}

				object[] attrs = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false);
				if (attrs.Length > 0 && (attrs[0] as DesignerSerializationVisibilityAttribute).Visibility == DesignerSerializationVisibility.Hidden)
				{
					continue;
				}

				object value = pi.GetValue(obj, null);
				if (value == null)
				{
					continue;
				}

				object def = null;
				attrs = pi.GetCustomAttributes(typeof(DefaultValueAttribute), false);
				if (attrs.Length > 0)
				{
					def = ((DefaultValueAttribute)attrs[0]).Value;
				}
				else
				{
					// ShouldSerialize is consulted only when no DefaultValue attribute exists;
					// with one, the value is compared against that default instead.
					MethodInfo mi = obj.GetType().GetMethod("ShouldSerialize" + pi.Name,
						BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[0], null);
					if (mi != null && !(bool)mi.Invoke(obj, null))
					{
						// should not serialize
						continue;
					}
				}

				if (value.Equals(def))
				{
					continue;
				}

				// An empty string with no declared default is treated as unset and not written, so
				// a null and an empty value both load back as the property's initial value.
				if ((value.Equals(string.Empty) && def == null))
				{
					continue;
				}

				// Booleans are written as -1 or 0; ReadPropertyValue reads any nonzero integer as
				// true, so both -1 and 1 load back as true.
				if (value is bool)
				{
					// -1 == true for complex reports
					xmlWriter.WriteElementString(pi.Name, ((bool)value) ? "-1" : "0");
				}
				else if (pi.PropertyType.IsEnum)
				{
					// Only int- and short-backed enums are written; an enum with any other
					// underlying type writes no element and keeps its default on load.
					if (pi.PropertyType.GetEnumUnderlyingType() == typeof(int))
						xmlWriter.WriteElementString(pi.Name, ((int)value).ToString(CultureInfo.InvariantCulture));
					if (pi.PropertyType.GetEnumUnderlyingType() == typeof(short))
						xmlWriter.WriteElementString(pi.Name, ((short)value).ToString(CultureInfo.InvariantCulture));
				}
				else if (value is Color)
				{
					Color col = (Color)value;
					// When the default is given as a color name, it is compared channel by channel
					// because a named Color never equals the same ARGB value built any other way.
					if (def is string)
					{
						Color defCol = Color.FromName((string)def);
						if (col.R == defCol.R && col.G == defCol.G && col.B == defCol.B && col.A == defCol.A)
						{
							// no value
							continue;
						}
					}

					// Colors are stored as OLE integers, which carry no alpha, so a translucent
					// color loses its alpha when saved.
					xmlWriter.WriteElementString(pi.Name, ColorTranslator.ToOle(col).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
					xmlWriter.WriteElementString(pi.Name, converter.ConvertToInvariantString(value));
				}
			}
		}

		internal static void LoadCustomProperties(object obj, XmlNodeWrapperBase fieldNode)
		{
			PropertyInfo[] pis = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			foreach (PropertyInfo pi in pis)
			{
				if (!pi.CanRead || !pi.CanWrite || !pi.PropertyType.IsSerializable)
				{
					continue;
				}

				object[] attrs = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false);
				if (attrs.Length > 0 && (attrs[0] as DesignerSerializationVisibilityAttribute).Visibility == DesignerSerializationVisibility.Hidden)
				{
					continue;
				}

				IList<XmlNodeWrapperBase> nodeList = fieldNode.SelectNodes(pi.Name);
				if (nodeList == null || nodeList.Count == 0)
				{
					continue;
				}

				// Only the first matching child element is used; duplicates are ignored, and a
				// value that cannot be parsed or set leaves the property unchanged.
				ReadPropertyValue(obj, pi, nodeList[0].GetInnerText());
			}
		}

		#endregion
	}
}
