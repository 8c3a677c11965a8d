/*
 * Turns a report executed on a Reporting Services server into a pageable C1Document. It works in
 * one of two modes: one metafile image per page (paginated), or each page's layout tree rebuilt
 * from RPL records (non-paginated). Generation opens or reuses a ReportSession, syncs report
 * parameters in both directions, then fetches page content. Paginated mode finds the page count
 * with a log-scale binary search. Non-paginated mode imports the first page, the document map and
 * the server's page count, and leaves the other pages to InternalGetPage. Imported pages are
 * cached in _pages by index under _importSyncObject; toggle, sort and drill-through links go back
 * to the session and regenerate the document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using BELVIVAN.Document.Export;
using BELVIVAN.Document.Export.Ssrs;
using BELVIVAN.Document.Util;
using BELVIVAN.ImportServices.ReportExecutionWPF;
using BELVIVAN.Ssrs;
using BELVIVAN.Ssrs.RplReader;
using BELVIVAN.Ssrs.RplReader.Recs;
using GrapeCity.Common;
using ParameterValue=BELVIVAN.ImportServices.ReportExecutionWPF.ParameterValue;
using SortDirectionEnum=BELVIVAN.ImportServices.ReportExecutionWPF.SortDirectionEnum;
using StringRec=BELVIVAN.Ssrs.RplReader.Recs.StringRec;
using Recs=BELVIVAN.Ssrs.RplReader.Recs;
using System.Threading;
using C1.Util.Licensing;

namespace BELVIVAN.Document
{
	/// <summary>
	/// Document source for server reports. Each instance owns one ReportSession, and its document
	/// is replaced rather than cleared on every generation.
	/// </summary>
	public class C1SSRSDocumentSource : C1DocumentSource
	{
		/// <summary>
		/// These prefixes tag the bookmark of internal link targets. InternalGetLinkTargetPosition
		/// uses them to tell report bookmark links from document-map links, and strips them before
		/// asking the server.
		/// </summary>
		const string c_BookmarkLinkPrefix = "BOOKMARK_LINK_";
		const string c_DocumentMapPrefix = "DOCUMENT_MAP_";

		/// <summary>
		/// A parameter that marks the owning source dirty and flags a parameter change whenever one
		/// of its properties changes, except while an update is open.
		/// </summary>
		private class SsrsParameter : Parameter
		{

			int _updateCounter;

			/// <summary>
			/// Calls nest: each BeginUpdate needs a matching EndUpdate, and notifications stay off
			/// until the counter is back at zero.
			/// </summary>
			public void BeginUpdate()
			{
				_updateCounter++;
			}

			public void EndUpdate()
			{
				_updateCounter--;
			}

			public bool UpdateEnabled
			{
				get { return _updateCounter == 0; }
			}

			/// <summary>
			/// Skipped during updates, so copying server metadata in FromSSRSParameter does not
			/// count as a user edit. Otherwise _parametersChanged makes InternalGenerate send the
			/// values to a reused session.
			/// </summary>
			protected override void OnPropertyChanged()
			{
				if (!UpdateEnabled)
					return;

				C1SSRSDocumentSource srcsrc = DocumentSource as C1SSRSDocumentSource;
				if (srcsrc != null)
				{
					srcsrc.Dirty = true;
					srcsrc._parametersChanged = true;
				}
			}
		}

		/// <summary>
		/// Declares both layout modes, and no text search or selection in paginated mode, where
		/// each page is a single metafile image.
		/// </summary>
		class DocumentSourceFeatures : C1DocumentSourceFeatures
		{
			public override bool SupportsPaginated { get { return true; } }
			public override bool SupportsNonPaginated { get { return true; } }
			public override bool SupportsTextSearchInPaginatedMode { get { return false; } }
			public override bool SupportsTextSelectionInPaginatedMode { get { return false; } }
		}

		#region ** static
		/// <summary>
		/// A built-in icon: its size in device-independent pixels, the name it is stored under in
		/// the document dictionary, and the image itself.
		/// </summary>
		private class ResImage
		{
			public Size Size;
			public string ImageName;
			public C1Image Image;
		}
		/// <summary>
		/// Collapse/expand icons keyed by a report item's toggle state, and sort icons keyed by the
		/// current sort direction. The static constructor fills both once, and every instance
		/// shares them.
		/// </summary>
		static Dictionary<ByteBool, ResImage> s_ToggleImages = new Dictionary<ByteBool, ResImage>();
		static Dictionary<SortType, ResImage> s_SortImages = new Dictionary<SortType, ResImage>();
		static DocumentSourceFeatures s_Features = new DocumentSourceFeatures();

		/// <summary>
		/// Loads the five 16×16 icons from the resources of the assembly that defines C1Document.
		/// </summary>
		static C1SSRSDocumentSource()
		{
			Assembly a = typeof(C1Document).Assembly;
			s_ToggleImages.Add(ByteBool.False, new ResImage { Size = new Size(16, 16), ImageName = "Collapsed.png", Image = Utils.GetResourceImage(a, "Collapsed.png") });
			s_ToggleImages.Add(ByteBool.True, new ResImage { Size = new Size(16, 16), ImageName = "Expanded.png", Image = Utils.GetResourceImage(a, "Expanded.png") });
			s_SortImages.Add(SortType.None, new ResImage { Size = new Size(16, 16), ImageName = "SortNone.png", Image = Utils.GetResourceImage(a, "SortNone.png") });
			s_SortImages.Add(SortType.Ascending, new ResImage { Size = new Size(16, 16), ImageName = "SortAscending.png", Image = Utils.GetResourceImage(a, "SortAscending.png") });
			s_SortImages.Add(SortType.Descending, new ResImage { Size = new Size(16, 16), ImageName = "SortDescending.png", Image = Utils.GetResourceImage(a, "SortDescending.png") });
		}

		/// <summary>
		/// Builds the name under which an imported render object is stored, so the same report item
		/// ID on different pages stays distinct: page 3 with "Textbox1" gives "3_Textbox1". A null
		/// or empty ID gives null, which leaves the object unnamed.
		/// </summary>
		internal static string GetUniqueName(int pageIndex, string uniqueName)
		{
			if (String.IsNullOrEmpty(uniqueName))
				return null;
			return String.Format("{0}_{1}", pageIndex, uniqueName);
		}

		/// <summary>
		/// Shared export provider instances; SupportedExportProviders lists them.
		/// </summary>
		public static readonly PdfExportProvider PdfExportProvider = new PdfExportProvider();

		public static readonly CsvExportProvider CsvExportProvider = new CsvExportProvider();

		public static readonly BmpExportProvider BmpExportProvider = new BmpExportProvider();

		public static readonly EmfExportProvider EmfExportProvider = new EmfExportProvider();

		public static readonly GifExportProvider GifExportProvider = new GifExportProvider();

		public static readonly JpegExportProvider JpegExportProvider = new JpegExportProvider();

		public static readonly PngExportProvider PngExportProvider = new PngExportProvider();

		public static readonly TiffExportProvider TiffExportProvider = new TiffExportProvider();

		public static readonly ExcelExportProvider ExcelExportProvider = new ExcelExportProvider();

		public static readonly WordExportProvider WordExportProvider = new WordExportProvider();

		public static readonly XlsxExportProvider XlsxExportProvider = new XlsxExportProvider();

		public static readonly DocxExportProvider DocxExportProvider = new DocxExportProvider();

		public static readonly MhtmlExportProvider MhtmlExportProvider = new MhtmlExportProvider();

		#endregion

		/// <summary>
		/// _document is the generated document and _pages holds the imported pages keyed by page
		/// index. Both are replaced or cleared together under _importSyncObject.
		/// </summary>
		C1Document _document;
		C1KeyedList<int, C1Page> _pages;

		ReportSession _reportSession;

		/// <summary>
		/// Exposed through RsUseSyncObject for code that coordinates use of the session; this class
		/// itself never locks it.
		/// </summary>
		object _rsUseSyncObject;

		/// <summary>
		/// Guards _document, _pages and the document's dictionary, sections and outlines, which the
		/// importers write to during generation and on-demand page loads.
		/// </summary>
		object _importSyncObject;

		ConnectionOptions _connectionOptions;
		C1PageSettings _pageSettings;
		SSRSReportLocationBase _documentLocation;

		/// <summary>
		/// The page layout in millimetres and the metafile resolution fixed by the last paginated
		/// generation. InternalGetPage reuses them, so pages fetched later match those fetched
		/// during the page-count search.
		/// </summary>
		PageLayout _generatingLayout;
		int? _generatingDpiX;
		int? _generatingDpiY;

		/// <summary>
		/// Validates the license for this type; when the license data asks for a nag, a watermark
		/// is added to the output.
		/// </summary>
		public C1SSRSDocumentSource()
		{
			ILicenseData<C1Product> licenseData = LicenseHelper.Validate(typeof(C1SSRSDocumentSource), this);
			AddNagWatermark = licenseData.ShouldNag;
		}

		/// <summary>
		/// Creates the session, both lock objects, an empty document, the page list, and the single
		/// metafile importer this instance reuses. RPL importers are created per page instead.
		/// </summary>
		protected override void Init()
		{
			base.Init();

			_connectionOptions = new ConnectionOptions();
			_reportSession = new ReportSession();
			_importSyncObject = new object();
			_rsUseSyncObject = new object();
			_document = CreateDocument();
			_pages = new C1KeyedList<int, C1Page>();

			_emfImporterInstance = new EmfImporter { Owner = this };
		}

		/// <summary>
		/// Every document made here uses the RDL borders mode and GDI-compatible text layout.
		/// InternalGenerate and InternalClearContent both get their documents from this factory.
		/// </summary>
		private C1Document CreateDocument()
		{
			return new C1Document()
			{
				CompatibilityOptions =
				{
					BordersMode = BordersModeEnum.Rdl,
					UseGdiCompatibleTextLayout = true
				}
			};
		}

		/// <summary>
		/// Swaps in a fresh document instead of emptying the old one. Importers read
		/// Owner._document on every access, so later imports go to the new document.
		/// </summary>
		internal override void InternalClearContent()
		{
			lock (_importSyncObject)
			{
				_document = CreateDocument();
				_pages.Clear();
			}
		}

		/// <summary>
		/// Only the session is released; the cached pages and the document stay referenced.
		/// </summary>
		internal override void InternalDispose()
		{
			_reportSession.Dispose();
		}

		internal object RsUseSyncObject
		{
			get { return _rsUseSyncObject; }
		}

		/// <summary>
		/// Any page size or margin edit marks the source dirty, so the next generation uses it.
		/// </summary>
		private void OnPageSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Dirty = true;
		}

		// returns false if opening not needed
		private bool OpenReportSession(IExecutionContext context)
		{
			if (DocumentLocation == null)
			{
				throw new Exception(Strings.DocumentLocationNotSpecified);
			}

			// A session counts as already open only when it has an execution ID and points at the
			// same server and report address. Any difference, such as a drill-through to another
			// report, opens a new execution.
			if (!String.IsNullOrEmpty(_reportSession.ExecutionID)
				&& _reportSession.ReportServer == DocumentLocation.ReportServer
				&& _reportSession.ReportAddress.Equals(DocumentLocation.GetReportAddress()))
			{
				return false;
			}

			// Opening rebuilds the parameter list from the server, which discards values the user
			// set on the old list.
			_reportSession.SetConnectionOptions(DocumentLocation.ReportServer, _connectionOptions);
			_reportSession.Open(DocumentLocation.GetReportAddress(), context.CancellationToken);

			UpdateParameters(_reportSession.Parameters);

            if (PageSettings == null)
			{
				PageSettings = new C1PageSettings();
			}

			// do not track changes when updating pageSettings here
			PageSettings.PropertyChanged -= OnPageSettingsPropertyChanged;

			// The server's default layout is in millimetres and overwrites whatever PageSettings
			// held, so user page settings survive only while the session is reused.
			PageSettings.Width = new Unit(_reportSession.DefaultPageLayout.PageWidth, UnitTypeEnum.Mm);
			PageSettings.Height = new Unit(_reportSession.DefaultPageLayout.PageHeight, UnitTypeEnum.Mm);
			PageSettings.LeftMargin = new Unit(_reportSession.DefaultPageLayout.MarginLeft, UnitTypeEnum.Mm);
			PageSettings.TopMargin = new Unit(_reportSession.DefaultPageLayout.MarginTop, UnitTypeEnum.Mm);
			PageSettings.RightMargin = new Unit(_reportSession.DefaultPageLayout.MarginRight, UnitTypeEnum.Mm);
			PageSettings.BottomMargin = new Unit(_reportSession.DefaultPageLayout.MarginBottom, UnitTypeEnum.Mm);

			PageSettings.PropertyChanged += OnPageSettingsPropertyChanged;

			return true;
		}


		/// <summary>
		/// Only the five types the server understands map across; Date, Time or any other value
		/// throws ArgumentException.
		/// </summary>
		private ParameterTypeEnum ParameterTypeToSsrsType(ParameterType parameterType)
		{
			switch (parameterType)
			{
				case ParameterType.Boolean:
					return ParameterTypeEnum.Boolean;
				case ParameterType.DateTime:
					return ParameterTypeEnum.DateTime;
				case ParameterType.Float:
					return ParameterTypeEnum.Float;
				case ParameterType.Integer:
					return ParameterTypeEnum.Integer;
				case ParameterType.String:
					return ParameterTypeEnum.String;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Parsing goes through the session, so the default and valid values read here use the same
		/// string handling as the values sent back by ToParameterValues.
		/// </summary>
		private bool TryParseSsrsValueString(string s, ParameterType parameterType, out object v)
		{
			return _reportSession.TryParameterValueFromString(s, ParameterTypeToSsrsType(parameterType), out v);
		}

		private string ValueToSsrsValueString(object v)
		{
			return _reportSession.ParameterValueToString(v);
		}

		/// <summary>
		/// Copies one server parameter's flags, type, defaults and valid values onto a local
		/// parameter inside an update bracket, so none of these assignments marks the source dirty.
		/// The finally block keeps the counter balanced if a setter throws.
		/// </summary>
		private void FromSSRSParameter(SsrsParameter p, ReportParameter rp)
		{
			p.BeginUpdate();
			try
			{
				p.Nullable = rp.Nullable;
				p.AllowBlank = rp.AllowBlank;
				// A parameter is hidden when the server says not to prompt or gives no prompt
				// text.
				p.Hidden = !rp.PromptUser || String.IsNullOrEmpty(rp.Prompt);
				p.MultiValue = rp.MultiValue;

				// Server types other than the four handled here fall back to String.
				switch (rp.Type)
				{
					case ParameterTypeEnum.Boolean:
						p.DataType = ParameterType.Boolean;
						break;
					case ParameterTypeEnum.DateTime:
						p.DataType = ParameterType.DateTime;
						break;
					case ParameterTypeEnum.Float:
						p.DataType = ParameterType.Float;
						break;
					case ParameterTypeEnum.Integer:
						p.DataType = ParameterType.Integer;
						break;
					default:
						p.DataType = ParameterType.String;
						break;
				}

				// Defaults replace the current value only when the server supplies some; with
				// none, the previous value stays. With defaults {"1","2"}, a multi-value parameter
				// gets the whole parsed array, while a single-value one gets only the value parsed
				// from "1".
				if (rp.DefaultValues != null && rp.DefaultValues.Length > 0)
				{
					var defVals = new object[rp.DefaultValues.Length];

					for (int i = 0; i < rp.DefaultValues.Length; i++)
					{
						TryParseSsrsValueString(rp.DefaultValues[i], p.DataType, out defVals[i]);
					}

					if (p.MultiValue)
					{
						p.Value = defVals;
					}
					else
					{
						p.Value = defVals[0];
					}
				}

				p.Prompt = String.IsNullOrEmpty(rp.Prompt) ? rp.Name : rp.Prompt;

				// Three cases. A fixed list becomes labeled values, with unparsable entries kept
				// as null values. A query-based list with no values yet becomes
				// LabeledValues.Empty. Otherwise AllowedValues is null.
				if (rp.ValidValues != null && rp.ValidValues.Length > 0)
				{
					List<LabeledValue> av = new List<LabeledValue>();

					foreach (var sv in rp.ValidValues)
					{
						object v;
						if (!TryParseSsrsValueString(sv.Value, p.DataType, out v))
						{
							v = null;
						}

						av.Add(new LabeledValue(v, sv.Label));
					}

					p.AllowedValues = new LabeledValues(av);
				}
				else if (rp.ValidValuesQueryBased)
				{
					p.AllowedValues = LabeledValues.Empty;
				}
				else
				{
					p.AllowedValues = null;
				}
			}
			finally
			{
				p.EndUpdate();
			}
		}


		/// <summary>
		/// Rebuilds the local list from scratch, so parameter objects held elsewhere are detached
		/// after each new session. A null or empty server list leaves Parameters empty.
		/// </summary>
		void UpdateParameters(IList<ReportParameter> parameters)
		{
			Parameters.Clear();

			if (parameters == null || parameters.Count <= 0)
				return;

			foreach (var rp in parameters)
			{
				var p = new SsrsParameter();
				p.Name = rp.Name;
				FromSSRSParameter(p, rp);
				Parameters.Add(p);
			}
		}

		/// <summary>
		/// Turns checked local values into name/string pairs for the server, leaving out parameters
		/// the server marks as not prompted. A name the server does not know is still sent. A
		/// multi-value parameter adds one entry per element under the same name: {10, 20} for
		/// Region gives two Region entries. A multi-value whose value is not an array, such as
		/// null, adds none.
		/// </summary>
		private ParameterValue[] ToParameterValues(Dictionary<Parameter, object> actualValues)
		{
			List<ParameterValue> pvs = new List<ParameterValue>();

			foreach (var kvp in actualValues)
			{
				var rp = _reportSession.Parameters.FirstOrDefault(i_ => i_.Name == kvp.Key.Name);
				if (rp != null && !rp.PromptUser)
				{
					continue;
				}

				if (kvp.Key.MultiValue)
				{
					Array vv = kvp.Value as Array;
					if (vv != null)
					{
						for (int i = 0; i < vv.GetLength(0); i++)
						{
							pvs.Add(new ParameterValue
							{
								Name = kvp.Key.Name,
								Value = ValueToSsrsValueString(vv.GetValue(i))
							});
						}
					}
				}
				else
				{
					pvs.Add(new ParameterValue
					{
						Name = kvp.Key.Name,
						Value = ValueToSsrsValueString(kvp.Value)
					});
				}
			}

			return pvs.ToArray();
		}

		/// <summary>
		/// Reads parameter state back from the server after values were sent. Matching is by name,
		/// ignoring case, and local parameters without a server match are left alone. Each
		/// parameter in MissingValidValue state adds an error that carries the value sent, if
		/// actualValues has it, and either the server's message or a built one.
		/// </summary>
		private void RefreshParameters(Dictionary<Parameter, object> actualValues, List<ParameterValidationError> errors)
		{
			for (int i = 0; i < Parameters.Count; i++)
			{
				var rp = _reportSession.Parameters.FirstOrDefault(rpLocal => String.Compare(rpLocal.Name, Parameters[i].Name, StringComparison.OrdinalIgnoreCase) == 0);
				if (rp != null)
				{
					if (rp.State == ParameterStateEnum.MissingValidValue)
					{
						object v = null;

						if (actualValues != null)
							actualValues.TryGetValue(Parameters[i], out v);

						var pve = new ParameterValidationError(Parameters[i], v, 
							String.IsNullOrEmpty(rp.ErrorMessage) ?
							String.Format(Strings.ParameterInvalidValue, Parameters[i].Prompt, 
								Parameters[i].DataType, Utils.IsNull(v) ? Strings.Null : v, 
								Utils.IsNull(v) ? Strings.Null : v.GetType().FullName) : 
							rp.ErrorMessage);

						errors.Add(pve);
					}

					// Recopying the metadata can change hidden flags and valid values. Where the
					// server returns defaults, it also overwrites the value the user set.
					FromSSRSParameter((SsrsParameter)Parameters[i], rp);
				}
			}
		}

		/// <summary>
		/// Non-paginated (RPL) output is the default mode for this source.
		/// </summary>
		internal override bool GetDefPaginated()
		{
			return false;
		}

		/// <summary>
		/// Export also needs a report location, besides whatever the base class requires.
		/// </summary>
		internal override bool IsExportAllowed()
		{
			return base.IsExportAllowed() && DocumentLocation != null;
		}

		/// <summary>
		/// Set when a user edits a parameter. InternalGenerate then applies the values to the
		/// reused session and clears the flag.
		/// </summary>
		bool _parametersChanged;

		/// <summary>
		/// Checks and converts one value for the parameter's type; callers have already excluded
		/// null and arrays. Float accepts anything Utils.TryAsNumber reads as a number. Integer
		/// does the same and then truncates toward zero, so 3.9 becomes 3 and -2.5 becomes -2.
		/// Date, Time and DateTime all require an actual DateTime.
		/// </summary>
		bool CheckParameterValue2(Parameter p, object value, out object correctedValue, out string errorMessage)
		{
			correctedValue = null;
			errorMessage = null;

			switch (p.DataType)
			{
				case ParameterType.Boolean:
					if (value is bool)
					{
						correctedValue = value;
						return true;
					}
					errorMessage = String.Format(Strings.ParameterInvalidValue, p.Name, p.DataType, value, value.GetType().Name);
					return false;

				case ParameterType.DateTime:
				case ParameterType.Time:
				case ParameterType.Date:
					if (value is DateTime)
					{
						correctedValue = value;
						return true;
					}
					errorMessage = String.Format(Strings.ParameterInvalidValue, p.Name, p.DataType, value, value.GetType().Name);
					return false;

				case ParameterType.Float:
					{
						double d;
						if (!Utils.TryAsNumber(value, out d))
						{
							errorMessage = String.Format(Strings.ParameterInvalidValue, p.Name, p.DataType, value, value.GetType().Name);
							return false;
						}
						correctedValue = d;
						return true;
					}

				case ParameterType.Integer:
					{
						double d;
						if (!Utils.TryAsNumber(value, out d))
						{
							errorMessage = String.Format(Strings.ParameterInvalidValue, p.Name, p.DataType, value, value.GetType().Name);
							return false;
						}
						correctedValue = (int)d;
						return true;
					}

				default:
					// The string branch also handles any unlisted type, through ToString. Null
					// becomes an empty string, which fails only when AllowBlank is false.
					correctedValue = (value == null) ? String.Empty : value.ToString();
					if (!p.AllowBlank && String.IsNullOrEmpty((string)correctedValue))
					{
						errorMessage = String.Format(Strings.ParameterCanNotBeEmpty, p.Name);
						return false;
					}
					return true;
			}
		}

		/// <summary>
		/// Handles null and arrays before delegating. A value Utils.IsEmpty treats as empty fails
		/// on a non-nullable parameter; null otherwise passes with a null result. An array is
		/// checked element by element and stops at the first failure, leaving correctedValue null.
		/// A passing array comes back as a new object[] of converted values.
		/// </summary>
		bool CheckParameterValue(Parameter p, object value, out object correctedValue, out string errorMessage)
		{
			correctedValue = null;
			errorMessage = null;

			if (Utils.IsEmpty(value) && !p.Nullable)
			{
				errorMessage = String.Format(Strings.ParameterCanNotBeNull, p.Name);
				return false;
			}

			if (value == null)
				return true;

			if (!(value is Array))
			{
				return CheckParameterValue2(p, value, out correctedValue, out errorMessage);
			}

			Array valueArray = (Array)value;

			int count = valueArray.GetLength(0);
			object[] correctedValues = new object[count];
			for (int i = 0; i < count; i++)
			{
				if (!CheckParameterValue2(p, valueArray.GetValue(i), out correctedValues[i], out errorMessage))
					return false;
			}

			correctedValue = correctedValues;
			return true;
		}

		/// <summary>
		/// Every parameter gets an entry, including one that failed, so the dictionary keys always
		/// match Parameters.
		/// </summary>
		void GetActualParameterValues(out Dictionary<Parameter, object> actualValues, List<ParameterValidationError> errors)
		{
			actualValues = new Dictionary<Parameter, object>();

			foreach (var p in Parameters)
			{
				object avalue = null;
				string errorMessage;
				if (!CheckParameterValue(p, p.Value, out avalue, out errorMessage))
				{
					var pe = new ParameterValidationError(p, p.Value, errorMessage);
					errors.Add(pe);
				}

				actualValues.Add(p, avalue);
			}
		}

		/// <summary>
		/// Local check errors are gathered and then cleared, so the returned list holds only what
		/// the server reports; the checked values still go to the server. When the session had to
		/// be opened, the parameters were just rebuilt from the server and are only scanned.
		/// Otherwise the values are sent through the session's RefreshParameters and the answer is
		/// copied back.
		/// </summary>
		internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context)
		{
			try
			{
				Dictionary<Parameter, object> actualValues;
				GetActualParameterValues(out actualValues, errors);

				errors.Clear();

				// this was just made to avoid double-refreshing parameters
				if (OpenReportSession(context))
				{
					RefreshParameters(null, errors);
				}
				else
				{
					_reportSession.RefreshParameters(ToParameterValues(actualValues), context.CancellationToken);
					RefreshParameters(actualValues, errors);
				}
			}
			catch (BELVIVAN.Ssrs.SecurityException ex)
			{
				// Library security failures are rethrown as the SecurityException type used here,
				// with the same path and the original exception attached.
				throw new SecurityException(ex.Path, ex);
			}
		}

		/// <summary>
		/// Discards the previous output, makes sure a session is open, applies pending parameter
		/// edits, then fills pages in the current mode. On a reused session, edited parameters are
		/// validated locally and then by the server, and either failure throws
		/// SSRSInvalidParameters before anything is imported.
		/// </summary>
		internal override void InternalGenerate(IExecutionContext context)
		{
			lock (_importSyncObject)
			{
				_document = CreateDocument();
				_pages.Clear();
			}
			try
			{
				if (!OpenReportSession(context))
				{
					if (_parametersChanged && Parameters.Count > 0)
					{
						Dictionary<Parameter, object> actualValues;
						List<ParameterValidationError> errors = new List<ParameterValidationError>();
						GetActualParameterValues(out actualValues, errors);

						if (errors != null && errors.Count > 0)
						{
							throw new Exception(Strings.SSRSInvalidParameters);
						}

						_reportSession.ApplyParameterValues(ToParameterValues(actualValues), context.CancellationToken);
						_parametersChanged = false;
						RefreshParameters(actualValues, errors);
						if (errors != null && errors.Count > 0)
							throw new Exception(Strings.SSRSInvalidParameters);
					}
				}

				// These body defaults apply wherever imported styles set no font.
				_document.Body.Style.FontName = "Arial";
				_document.Body.Style.FontSize = 10;

				// The report path becomes the title, which DocumentName returns.
				_document.DocumentInfo.Title = _reportSession.ReportPath;

				if (Paginated)
				{
					// When PageSettings is null, the layout from the previous generation, possibly
					// null, is sent instead.
					if (PageSettings != null)
					{
						_generatingLayout = new PageLayout();
						_generatingLayout.PageWidth = PageSettings.Width.Convert(UnitTypeEnum.Mm);
						_generatingLayout.PageHeight = PageSettings.Height.Convert(UnitTypeEnum.Mm);
						_generatingLayout.MarginLeft = PageSettings.LeftMargin.Convert(UnitTypeEnum.Mm);
						_generatingLayout.MarginTop = PageSettings.TopMargin.Convert(UnitTypeEnum.Mm);
						_generatingLayout.MarginRight = PageSettings.RightMargin.Convert(UnitTypeEnum.Mm);
						_generatingLayout.MarginBottom = PageSettings.BottomMargin.Convert(UnitTypeEnum.Mm);
					}

					_generatingDpiX = null;
					_generatingDpiY = null;

					// The first getContent takes a long time.  Get the first part that contains the
					// Emf header.  Set the resolution based on the Emf header, and re-get to use the
					// specified resolution.
					var pageContent = _reportSession.GetContent(0, 1, ReportSession.ReportFormat.Emf, _generatingLayout, null, null, context.CancellationToken);
					// No content for page 1 means the report has no pages, so generation ends with
					// none.
					if (pageContent == null || pageContent.Length == 0)
						return;

					using (var pageContentStream = new MemoryStream(pageContent))
					{
						pageContentStream.Seek(0, SeekOrigin.Begin);
						using (var img = System.Drawing.Image.FromStream(pageContentStream) as System.Drawing.Imaging.Metafile)
						{
							// Header resolution is rounded, so 95.98 becomes 96.
							_generatingDpiX = (int)Math.Round(img.HorizontalResolution);
							_generatingDpiY = (int)Math.Round(img.VerticalResolution);
						}
					}

					/* Binary search for page count. */
					int bmin = 1;
					// The upper bound is ten million pages, and the search runs on log-scale
					// bounds so the early probes jump far and then narrow quickly. With 5 pages
					// the probes are 3162, 56 and 7 (empty), then 2, 4 and 5 (present), then 6
					// (empty), ending with bmax at 5.
					int bmax = 10*1000*1000;
					double lbmin = 0;
					double lbmax = Math.Log(bmax);

					int progressc = 0;
					while (bmin <= bmax)
					{
						// The midpoint is the geometric mean of the bounds. The +0.1 keeps
						// exp(log(n)) from truncating to n-1 when both bounds equal n: bmin=bmax=6
						// gives 6, not 5.
						int bmid = (int)(Math.Exp((lbmin+lbmax)/2.0)+0.1);

						pageContent = _reportSession.GetContent(bmid - 1, 1, ReportSession.ReportFormat.Emf, _generatingLayout, _generatingDpiX, _generatingDpiY, context.CancellationToken);
						
						// An empty answer means the page does not exist, so the upper bound drops
						// below it. If bmax reaches 0, Math.Log gives negative infinity and the
						// loop ends, since bmin is at least 1.
						if (pageContent == null || pageContent.Length == 0)
						{
							bmax = bmid - 1;
							lbmax = Math.Log(bmax);
						}
						else
						{
							// A page that exists raises the lower bound and is kept, so pages
							// probed during the search need not be fetched again.
							bmin = bmid + 1;
							lbmin = Math.Log(bmin);

							var page = _emfImporterInstance.ImportPage(pageContent, _generatingLayout);
							if (page == null)
							{
								// The metafile importer returns null only once the source is
								// disposed, which ends the search.
								break;
							}

							lock (_importSyncObject)
							{
								page.Owner = this;
								page.PageIndex = bmid - 1;

								_pages.Add(page);
							}

							// PageCount only grows, to the highest page found so far; probes below
							// it raise no event.
							if (bmid > PageCount)
							{
								int delta = bmid - PageCount;

								PageCount += delta;
								FirePageCountChanged();
							}

							OnPagesLoaded(bmid-1, 1);
						}
						progressc++;
						// Progress is derived from the number of probes so far, and cancellation
						// is checked after each one.
						IExecutionContextExt.LongOperationThrowIfCancelled(context, Utils.GetVirtualProgressComplete(progressc));
					}
				}
				else
				{
					// Non-paginated mode imports only page 1 here, followed by the document map
					// and the server's page count. InternalGetPage loads the other pages on
					// demand.
					var pageContent = _reportSession.GetContent(0, 1, ReportSession.ReportFormat.Rpl, null, null, null, context.CancellationToken);
					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.2);
					if (pageContent == null || pageContent.Length == 0)
						return;

					// The execution ID and server go to the importer, so drill-through links built
					// on this page refer to this execution.
					var pageServer = _reportSession.ExecutionID;
					var location = DocumentLocation.ReportServer;

					C1Page page;
					using (var importer = new RplImporter() { Owner = this })
					{
						page = importer.ImportPage(location, pageServer, 0, pageContent);
					}

					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.3);

					var dmn = _reportSession.GetDocumentMap(context.CancellationToken);

					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.6);

					int pc = _reportSession.GetPageCount(ReportSession.ReportFormat.Rpl, null, context.CancellationToken);

					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.8);

					lock (_importSyncObject)
					{
						page.Owner = this;
						page.PageIndex = 0;

						_pages.Add(page);
					}

					// PageCount goes up by one for page 1. If the server reports more pages, say
					// 4, it is then set to that count and a second change event fires.
					PageCount++;
					FirePageCountChanged();

					OnPagesLoaded(0, 1);

					IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.9);

					if (pc > 1)
					{
						PageCount = pc;
						FirePageCountChanged();
					}

					RplImporter.ImportDocumentMap(this, dmn);
				}
			}
			catch (BELVIVAN.Ssrs.SecurityException ex)
			{
				throw new SecurityException(ex.Path, ex);
			}
		}

		/// <summary>
		/// Returns a cached page, or fetches and imports one page in the current mode. Paginated
		/// pages use the layout and DPI stored by the last generation. Empty content, such as an
		/// index past the last page, gives null and caches nothing, and a negative index throws
		/// ArgumentException.
		/// </summary>
		internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context)
		{
			if (pageIndex < 0)
			{
				throw new ArgumentException();
			}

			C1Page page;
			if (_pages.TryGetValue(pageIndex, out page))
			{
				return page;
			}

			if (Paginated)
			{
				byte[] pageContent;
				try
				{
					pageContent = _reportSession.GetContent(pageIndex, 1, ReportSession.ReportFormat.Emf, _generatingLayout, _generatingDpiX, _generatingDpiY, context.CancellationToken);
				}
				catch (BELVIVAN.Ssrs.SecurityException ex)
				{
					throw new SecurityException(ex.Path, ex);
				}

				if (pageContent != null && pageContent.Length > 0)
				{
					page = _emfImporterInstance.ImportPage(pageContent, _generatingLayout);
				}
			}
			else
			{
				byte[] pageContent;
				try
				{
					pageContent = _reportSession.GetContent(pageIndex, 1, ReportSession.ReportFormat.Rpl, null, null, null, context.CancellationToken);
				}
				catch (BELVIVAN.Ssrs.SecurityException ex)
				{
					throw new SecurityException(ex.Path, ex);
				}

				if (pageContent != null && pageContent.Length > 0)
				{
					using (var importer = new RplImporter() { Owner = this })
					{
						// A fresh importer for each page, disposed right after, so its image cache
						// and text measurement context do not outlive the page.
						page = importer.ImportPage(DocumentLocation.ReportServer, _reportSession.ExecutionID, pageIndex, pageContent);
					}
				}
			}

			if (page != null)
			{
				lock (_importSyncObject)
				{
					page.Owner = this;
					page.PageIndex = pageIndex;

					_pages.Add(page);
				}

				OnPagesLoaded(pageIndex, 1);
			}

			return page;
		}

		/// <summary>
		/// The single metafile importer reused across pages; it keeps no per-page state.
		/// </summary>
		EmfImporter _emfImporterInstance;

		/// <summary>
		/// Shared base of both importers. It reaches the owner's current document and lock, and
		/// adds built-in icons to the document dictionary.
		/// </summary>
		private abstract class ImporterBase
		{
			public C1SSRSDocumentSource Owner;

			/// <summary>
			/// Looks up the icon for a key and adds it to the document dictionary only when no
			/// entry has that name yet, so every use shares one stored image. A key missing from
			/// the static table throws KeyNotFoundException.
			/// </summary>
			protected ResImage GetResImage<T>(T key, Dictionary<T, ResImage> dict)
			{
				ResImage resImage = dict[key];
				lock (ImportSyncObject)
				{
					if (Document.Dictionary[resImage.ImageName] == null)
					{
						Document.Dictionary.Add(new DictionaryImage(resImage.ImageName, resImage.Image));
					}
				}
				return resImage;
			}

			protected object ImportSyncObject
			{
				get { return Owner._importSyncObject; }
			}

			protected C1Document Document
			{
				get { return Owner._document; }
			}
		}

		/// <summary>
		/// Wraps a whole metafile page as one image, so the page can be shown and printed without
		/// parsing its content.
		/// </summary>
		private class EmfImporter : ImporterBase
		{
			/// <summary>
			/// All pages share the document's first section, created under the lock on first use,
			/// and each call adds one more image to that section's children. The returned page
			/// holds a section fragment with one image fragment, both the size of the full page.
			/// Size and margins come from the layout in millimetres, converted to the document's
			/// units.
			/// </summary>
			public C1Page ImportPage(byte[] pageContent, PageLayout pl)
			{
				if (Owner.IsDisposed)
					return null;

				var page = new C1Page(Owner.Document);
				page.FullWidth = Unit.Convert(pl.PageWidth, UnitTypeEnum.Mm, Document.MeasurementUnits);
				page.FullHeight = Unit.Convert(pl.PageHeight, UnitTypeEnum.Mm, Document.MeasurementUnits);
				page.Margins = new Thickness(
					Unit.Convert(pl.MarginLeft, UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(pl.MarginTop, UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(pl.MarginRight, UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(pl.MarginBottom, UnitTypeEnum.Mm, Document.MeasurementUnits));

				RenderSection rs;
				lock (ImportSyncObject)
				{
					if (Document.Body.Sections.Count == 0)
					{
						rs = new RenderSection();
						Document.Body.Sections.Add(rs);
					}
					else
					{
						rs = Document.Body.Sections[0];
					}
				}

				var rsf = new RenderSectionFragment(rs);
				rsf.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
				page.Fragments.Add(rsf);

				var ri = new RenderImage();
				ri.Position = new C1Position(
					Unit.Zero,
					Unit.Zero,
					new Unit(pl.PageWidth, UnitTypeEnum.Mm),
					new Unit(pl.PageHeight, UnitTypeEnum.Mm));
				// The image keeps the metafile bytes exactly as the server sent them.
				ri.Image = new C1Image(pageContent, C1ImageFormat.Emf);
				rs.ChildObjects.Add(ri);

				var rif = new RenderImageFragment(ri);
				rif.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
				rsf.ChildFragments.Add(rif);

				return page;
			}
		}


		/// <summary>
		/// Rebuilds one RPL page as render objects and fragments: page style, header, body and
		/// footer areas, then rectangles, text boxes, images, tablix cells and subreports,
		/// recursively. Each render object gets a millimetre position, while its fragment gets
		/// bounds in the document's units. The callers shown use each instance for exactly one
		/// page, since the image cache, page index, server and execution ID are per page.
		/// </summary>
		private class RplImporter : ImporterBase, IDisposable
		{
			/// <summary>
			/// Record keys for the all-sides border colour, style and width; ImportBorders uses
			/// them as fallbacks for the per-side keys.
			/// </summary>
			const byte c_BorderColor = 0;
			const byte c_BorderStyle = 5;
			const byte c_BorderWidth = 10;

			/// <summary>
			/// Set by the public ImportPage. The server and execution ID feed drill-through links,
			/// and the page index feeds image and object names.
			/// </summary>
			private string _reportServer;
			private string _executionID;
			private int _pageIndex;
			/// <summary>
			/// Text measurement context owned by this importer for sizing paragraphs; Dispose(true)
			/// releases it.
			/// </summary>
			private C1DXTextMeasurementContext _textMeasurementContext;

			/// <summary>
			/// Fixed alignments chosen by background repeat type; the four differ only in their
			/// last two flags.
			/// </summary>
			static readonly ImageAlign RepeatBackgroundImageAlign = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, true, true);
			static readonly ImageAlign RepeatXBackgroundImageAlign = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, true, false);
			static readonly ImageAlign RepeatYBackgroundImageAlign = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, true);
			static readonly ImageAlign DefaultBackgroundImageAlign = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);

			/// <summary>
			/// Alignments chosen by image sizing type in ImportImage. AutoSize and Clip use
			/// identical values, and Fit and FitProportional differ only in the fifth argument.
			/// </summary>
			static readonly ImageAlign AutoSizeImageAlign = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);
			static readonly ImageAlign ClipImageAlign = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);
			static readonly ImageAlign FitImageAlign = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, false, false, false);
			static readonly ImageAlign FitProportionalImageAlign = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);


			public RplImporter()
			{
				_textMeasurementContext = new C1DXTextMeasurementContext();
			}

			~RplImporter()
			{
				Dispose(false);
			}

			/// <summary>
			/// Only the measurement context is released, and only on explicit disposal.
			/// </summary>
			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (_textMeasurementContext != null)
					{
						_textMeasurementContext.Dispose();
						_textMeasurementContext = null;
					}
				}
			}

			/// <summary>
			/// Returns the first child of the given record type, cast to T. A missing or
			/// differently typed child throws C1RplImportException naming both record types, so
			/// callers never get null.
			/// </summary>
			private T GetRec<T>(RplContainerRec rc, byte recType)
				where T : RplRec
			{
				T rec = rc.Children.FindByRecType(recType) as T;
				if (rec == null)
				{
					throw new C1RplImportException(Strings.ChildRecNotFound, rc.RecType, recType);
				}
				return rec;
			}

			/// <summary>
			/// The same lookup for report elements.
			/// </summary>
			private T GetRec<T>(ReportElementBase re, byte recType)
				where T : RplRec
			{
				T rec = re.Children.FindByRecType(recType) as T;
				if (rec == null)
				{
					throw new C1RplImportException(Strings.ChildRecNotFound, re.RecType, recType);
				}
				return rec;
			}

			/// <summary>
			/// RPL measurements are in millimetres; they are converted here for fragment bounds.
			/// </summary>
			private Rect GetBounds(Measurement rplMeasurement)
			{
				return new Rect(
					Unit.Convert(rplMeasurement.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(rplMeasurement.Top, UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(rplMeasurement.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
					Unit.Convert(rplMeasurement.Height, UnitTypeEnum.Mm, Document.MeasurementUnits));
			}

			/// <summary>
			/// Keeps the two coordinate systems in step. A measurement with Left 10 and Width 50
			/// becomes a 10mm/50mm position on the object, and the same amounts converted to the
			/// document's units on the fragment.
			/// </summary>
			private void SetBounds(RenderObject ro, RenderFragment rf, Measurement rplMeasurement)
			{
				rf.Bounds = GetBounds(rplMeasurement);
				ro.Position = new C1Position(
					new Unit(rplMeasurement.Left, UnitTypeEnum.Mm),
					new Unit(rplMeasurement.Top, UnitTypeEnum.Mm),
					new Unit(rplMeasurement.Width, UnitTypeEnum.Mm),
					new Unit(rplMeasurement.Height, UnitTypeEnum.Mm));
			}


			#region Convert helpers

			/// <summary>
			/// Only Italic is kept; any other RPL font style becomes Normal.
			/// </summary>
			private static C1FontStyle SSRSFontStyleToFontStyle(RplFontStyle v)
			{
				if (v == RplFontStyle.Italic)
					return C1FontStyle.Italic;
				return C1FontStyle.Normal;
			}

			/// <summary>
			/// Styles other than the four listed draw solid.
			/// </summary>
			private static DashStyle SSRSBorderStyleToLineStyle(BorderStyle s)
			{
				switch (s)
				{
					case BorderStyle.None:
						return DashStyle.None;
					case BorderStyle.Dashed:
						return DashStyle.Dash;
					case BorderStyle.Dotted:
						return DashStyle.Dot;
					case BorderStyle.Solid:
						return DashStyle.Solid;
					default:
						return DashStyle.Solid;
				}
			}

			/// <summary>
			/// Weights not listed map to Normal.
			/// </summary>
			private static C1FontWeight SSRSFontWeightToFontWeight(Recs.FontWeight v)
			{
				switch (v)
				{
					case Recs.FontWeight.W700:
						return C1FontWeight.Bold;
					case Recs.FontWeight.W800:
						return C1FontWeight.ExtraBold;
					case Recs.FontWeight.W200:
						return C1FontWeight.ExtraLight;
					case Recs.FontWeight.W900:
						return C1FontWeight.Black;
					case Recs.FontWeight.W300:
						return C1FontWeight.Light;
					case Recs.FontWeight.W500:
						return C1FontWeight.Medium;
					case Recs.FontWeight.W600:
						return C1FontWeight.DemiBold;
					case Recs.FontWeight.W100:
						return C1FontWeight.Thin;
					default:
						return C1FontWeight.Normal;
				}
			}

			private static C1TextDecoration SSRSTextDecorationToTextDecoration(Recs.TextDecoration v)
			{
				switch (v)
				{
					case Recs.TextDecoration.Underline:
						return C1TextDecoration.Underline;
					case Recs.TextDecoration.LineThrough:
						return C1TextDecoration.Strikeout;
					case Recs.TextDecoration.None:
						return C1TextDecoration.None;
					default:
						return C1TextDecoration.None;
				}
			}

			/// <summary>
			/// Center and Right map directly. Default aligns by value type: near for Boolean, Char,
			/// Null and String, far for any other type code. Any other setting aligns near.
			/// </summary>
			private static AlignHorzEnum SSRSTextAlignToAlignHorzEnum(TextAlign v, Recs.TypeCode valueTypeCode)
			{
				switch (v)
				{
					case TextAlign.Center:
						return AlignHorzEnum.Center;
					case TextAlign.Right:
						return AlignHorzEnum.Far;
					case TextAlign.Default:
						switch (valueTypeCode)
						{
							case Recs.TypeCode.Boolean:
							case Recs.TypeCode.Char:
							case Recs.TypeCode.Null:
							case Recs.TypeCode.String:
								return AlignHorzEnum.Near;
							default:
								return AlignHorzEnum.Far;
						}
					default:
						return AlignHorzEnum.Near;
				}
			}

			/// <summary>
			/// Middle and Bottom map directly; any other value aligns to the top.
			/// </summary>
			private static AlignVertEnum SSRSVerticalAlignToAlignVertEnum(VerticalAlign v)
			{
				switch (v)
				{
					case VerticalAlign.Middle:
						return AlignVertEnum.Center;
					case VerticalAlign.Bottom:
						return AlignVertEnum.Bottom;
					default:
						return AlignVertEnum.Top;
				}
			}

			private static WritingMode SSRSWritingModeToWritingMode(Recs.WritingMode v)
			{
				switch (v)
				{
					case Recs.WritingMode.Rl_Tb:
						return WritingMode.VerticalRightToLeft;
					case Recs.WritingMode.Lr_Tb:
						return WritingMode.VerticalLeftToRight;
					default:
						return WritingMode.Horizontal;
				}
			}

			private static bool SSRSDirectionToRightToLeft(Direction v)
			{
				return v == Direction.RTL;
			}

			/// <summary>
			/// Keeps the RPL unit as a Unit; any other size type throws ArgumentException.
			/// </summary>
			private static Unit RplSizeToUnit(RplSize s)
			{
				switch (s.Type)
				{
					case RplSizeType.Cm:
						return new Unit(s.Value, UnitTypeEnum.Cm);
					case RplSizeType.Inch:
						return new Unit(s.Value, UnitTypeEnum.Inch);
					case RplSizeType.Mm:
						return new Unit(s.Value, UnitTypeEnum.Mm);
					case RplSizeType.Pica:
						return new Unit(s.Value, UnitTypeEnum.Pica);
					case RplSizeType.Point:
						return new Unit(s.Value, UnitTypeEnum.Point);
					default:
						throw new ArgumentException();
				}
			}

			/// <summary>
			/// Covers the same unit cases as RplSizeToUnit, but returns a plain number in the
			/// document's measurement units.
			/// </summary>
			private double RplSizeToMeasurementUnit(RplSize s)
			{
				switch (s.Type)
				{
					case RplSizeType.Cm:
						return Unit.Convert(s.Value, UnitTypeEnum.Cm, Document.MeasurementUnits);
					case RplSizeType.Inch:
						return Unit.Convert(s.Value, UnitTypeEnum.Inch, Document.MeasurementUnits);
					case RplSizeType.Mm:
						return Unit.Convert(s.Value, UnitTypeEnum.Mm, Document.MeasurementUnits);
					case RplSizeType.Pica:
						return Unit.Convert(s.Value, UnitTypeEnum.Pica, Document.MeasurementUnits);
					case RplSizeType.Point:
						return Unit.Convert(s.Value, UnitTypeEnum.Point, Document.MeasurementUnits);
					default:
						throw new ArgumentException();
				}
			}

			/// <summary>
			/// Recursively converts a document map node and its children into outline nodes. A node
			/// with a unique name links to a bookmark made of the document-map prefix plus that
			/// name, which InternalGetLinkTargetPosition later sends to the server. Nodes without
			/// one are captions only.
			/// </summary>
			static OutlineNode ImportDocumentMapNode(DocumentMapNode dmn)
			{
				OutlineNode f = new OutlineNode();
				f.Caption = dmn.Label;
				if (!String.IsNullOrEmpty(dmn.UniqueName))
				{
					f.LinkTarget = new C1LinkTarget(null, c_DocumentMapPrefix + dmn.UniqueName);
				}
				if (dmn.Children != null && dmn.Children.Length > 0)
				{
					foreach (DocumentMapNode dm in dmn.Children)
					{
						f.Children.Add(ImportDocumentMapNode(dm));
					}
				}
				return f;
			}

			/// <summary>
			/// A null map adds nothing. Otherwise the whole tree becomes one top-level outline,
			/// added under the owner's lock.
			/// </summary>
			public static void ImportDocumentMap(C1SSRSDocumentSource owner, DocumentMapNode dmn)
			{
				if (dmn == null)
					return;
				lock (owner._importSyncObject)
				{
					owner.Document.Outlines.Add(ImportDocumentMapNode(dmn));
				}
			}

			#endregion

			#region Load RDL and Images from Rpl

			/// <summary>
			/// Builds an image from the record's raw bytes; a null record, or missing or empty
			/// data, gives null.
			/// </summary>
			private C1Image LoadImage(InlineSharedImageDataProperties isidp)
			{
				if (isidp == null)
				{
					return null;
				}
				var data = isidp.GetValue<byte[]>(InlineSharedImageDataProperties.c_Data);
				if (data == null || data.Length == 0)
				{
					return null;
				}
				var name = isidp.GetValue<string>(InlineSharedImageDataProperties.c_Name);
				var path = isidp.GetValue<string>(InlineSharedImageDataProperties.c_Path);
				var w = isidp.GetValue<int>(InlineSharedImageDataProperties.c_Width);
				var h = isidp.GetValue<int>(InlineSharedImageDataProperties.c_Height);
				var dx = isidp.GetValue<float>(InlineSharedImageDataProperties.c_DPIX);
				var dy = isidp.GetValue<float>(InlineSharedImageDataProperties.c_DPIY);
				var f = isidp.GetValue<ImageRawFormat>(InlineSharedImageDataProperties.c_ImageFormat);

				return new C1Image(data);
			}

			/// <summary>
			/// An image registered in the document dictionary, with the name it is stored under.
			/// </summary>
			private class ImageInfo
			{
				public string Name;
				public C1Image Image;
			}

			/// <summary>
			/// Registers an image once per record offset: it is cached by offset and added to the
			/// document dictionary under a hex name, so page 2 at offset 0x1A3F gives
			/// "IMG_0002_00001A3F". The page index keeps names from different pages apart, since
			/// the dictionary is shared across pages while the cache is cleared for each page. A
			/// second add at the same offset throws, because Dictionary.Add rejects duplicate keys.
			/// </summary>
			private ImageInfo AddImage(InlineSharedImageDataProperties isidp, long offset)
			{
				var img = LoadImage(isidp);
				if (img == null)
					return null;

				var i = new ImageInfo();
				i.Image = img;
				i.Name = String.Format("IMG_{0:X4}_{1:X8}", _pageIndex, offset);
				_imagesCache.Add(offset, i);

				lock (ImportSyncObject)
				{
					Document.Dictionary.Add(new DictionaryImage(i.Name, i.Image));
				}

				return i;
			}

			/// <summary>
			/// Resolves image data to one of two outputs. Non-shared data gives an image to assign
			/// directly, loaded each time; shared or inline-shared data gives the name of a
			/// dictionary image stored once. Both stay null when the data is empty.
			/// </summary>
			private void GetImage(ImageDataProperties idp, out C1Image image, out string imageName)
			{
				image = null;
				imageName = null;

				switch (idp.ImagePropertiesType)
				{
					// A reference to shared data first tries the cache. On a miss it registers the
					// referenced shared record, using its inline properties when present and its
					// non-shared properties otherwise.
					case Recs.ImageDataProperties.ImageType.UseSharedImageDataProperties:
						{
							ImageInfo i;
							if (_imagesCache.TryGetValue(idp.UseSharedImageDataProperties.Offset, out i))
							{
								imageName = i.Name;
								return;
							}

							i = AddImage(
								(idp.SharedImageDataProperties.InlineSharedImageDataProperties != null) 
									? (InlineSharedImageDataProperties)idp.SharedImageDataProperties.InlineSharedImageDataProperties 
									: (InlineSharedImageDataProperties)idp.SharedImageDataProperties.NonSharedImageDataProperties,
								idp.SharedImageDataProperties.Offset);
							if (i == null)
							{
								return;
							}
							imageName = i.Name;
							break;
						}

					case Recs.ImageDataProperties.ImageType.NonSharedImageDataProperties:
						{
							image = LoadImage(idp.NonSharedImageDataProperties);
							break;
						}

					case Recs.ImageDataProperties.ImageType.InlineSharedImageDataProperties:
						{
							ImageInfo i; 

							i = AddImage(idp.InlineSharedImageDataProperties, idp.Offset);
							if (i == null)
							{
								return;
							}
							imageName = i.Name;
							break;
						}
				}
			}

			/// <summary>
			/// Page-scoped cache of registered images keyed by record offset; ImportPage clears it
			/// before and after each page.
			/// </summary>
			Dictionary<long, ImageInfo> _imagesCache = new Dictionary<long, ImageInfo>();
			#endregion

			#region Load RDL from Rpl
			/// <summary>
			/// Width is converted to document units; the style maps through
			/// SSRSBorderStyleToLineStyle.
			/// </summary>
			private void ImportLine(Line line, BorderStyle s, RplSize w, Color c)
			{
				line.Style = SSRSBorderStyleToLineStyle(s);
				line.Width = RplSizeToMeasurementUnit(w);
				line.Color = c;
			}

			/// <summary>
			/// Each side's style, width and colour falls back to the all-sides value, which in turn
			/// falls back to None, an empty size and black. Nothing is set when every side is None
			/// or every width is zero, so borders already on the style stay. Example: style Solid
			/// and width 1pt, with only the top style set to None, give solid 1pt black lines on
			/// the left, right and bottom and a None line on top.
			/// </summary>
			private void ImportBorders(StyleProps sharedProps, StyleProps nonSharedProps, Style style)
			{
				var bs = RplContainerRec.GetValue(sharedProps, nonSharedProps, c_BorderStyle, BorderStyle.None);
				var bsLeft = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BStyleLeft, bs);
				var bsTop = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BStyleTop, bs);
				var bsRight = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BStyleRight, bs);
				var bsBottom = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BStyleBottom, bs);

				if (bsLeft == BorderStyle.None && bsTop == BorderStyle.None
					&& bsRight == BorderStyle.None && bsBottom == BorderStyle.None)
				{
					return;
				}

				var bw = RplContainerRec.GetValue(sharedProps, nonSharedProps, c_BorderWidth, RplSize.Empty);
				var bwLeft = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BWidthLeft, bw);
				var bwTop = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BWidthTop, bw);
				var bwRight = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BWidthRight, bw);
				var bwBottom = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BWidthBottom, bw);

				if (bwLeft.IsZero() && bwTop.IsZero() && bwRight.IsZero() && bwBottom.IsZero())
				{
					return;
				}

				var bc = RplContainerRec.GetValue(sharedProps, nonSharedProps, c_BorderColor, ColorEx.Black);
				var bcLeft = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BColorLeft, bc);
				var bcTop = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BColorTop, bc);
				var bcRight = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BColorRight, bc);
				var bcBottom = RplContainerRec.GetValue(sharedProps, nonSharedProps, StyleProps.c_BColorBottom, bc);

				var b = new Border();
				ImportLine(b.Left, bsLeft, bwLeft, bcLeft);
				ImportLine(b.Top, bsTop, bwTop, bcTop);
				ImportLine(b.Right, bsRight, bwRight, bcRight);
				ImportLine(b.Bottom, bsBottom, bwBottom, bcBottom);

				style.Borders = b;
			}

			private void ImportPadding(Style style, int stylePropKey, RplSize v)
			{
				if (v.IsZero())
					return;
				style.SetPropValue(stylePropKey, RplSizeToUnit(v));
			}

			/// <summary>
			/// Applies only the properties present in one property set; absent keys leave the style
			/// untouched, which lets the shared set go first and the non-shared set override it.
			/// Padding is set only when at least one side is non-zero. Font size is converted to
			/// points, so 0.5cm becomes about 14.17pt.
			/// </summary>
			private void ImportStyle(StyleProps sp, Style style, Recs.TypeCode valueTypeCode, bool importParagraph)
			{
				if (sp == null)
					return;

				var pl = sp.GetValue<RplSize>(StyleProps.c_PaddingLeft);
				var pt = sp.GetValue<RplSize>(StyleProps.c_PaddingTop);
				var pr = sp.GetValue<RplSize>(StyleProps.c_PaddingRight);
				var pb = sp.GetValue<RplSize>(StyleProps.c_PaddingBottom);

				if (!pl.IsZero() || !pt.IsZero() || !pr.IsZero() || !pb.IsZero())
				{
					style.Padding = new Thickness(
						RplSizeToMeasurementUnit(pl),
						RplSizeToMeasurementUnit(pt),
						RplSizeToMeasurementUnit(pr),
						RplSizeToMeasurementUnit(pb));
				}

				RplFontStyle fs;
				if (sp.TryGetValue(StyleProps.c_FontStyle, out fs))
				{
					style.FontStyle = SSRSFontStyleToFontStyle(fs);
				}

				string fn;
				if (sp.TryGetValue(StyleProps.c_FontFamily, out fn) && !String.IsNullOrEmpty(fn))
				{
					style.FontName = fn;
				}

				RplSize fsz;
				if (sp.TryGetValue(StyleProps.c_FontSize, out fsz))
				{
					style.FontSize = (float)RplSizeToUnit(fsz).Convert(UnitTypeEnum.Point);
				}

				Recs.FontWeight fw;
				if (sp.TryGetValue(StyleProps.c_FontWeight, out fw))
				{
					style.FontWeight = SSRSFontWeightToFontWeight(fw);
				}

				Recs.TextDecoration td;
				if (sp.TryGetValue(StyleProps.c_TextDecoration, out td))
				{
					style.TextDecoration = SSRSTextDecorationToTextDecoration(td);
				}

				TextAlign ha;
				if (sp.TryGetValue(StyleProps.c_TextAlign, out ha))
				{
					style.TextAlignHorz = SSRSTextAlignToAlignHorzEnum(ha, valueTypeCode);
				}

				VerticalAlign va;
				if (sp.TryGetValue(StyleProps.c_VerticalAlign, out va))
				{
					style.TextAlignVert = SSRSVerticalAlignToAlignVertEnum(va);
				}

				Color c;
				if (sp.TryGetValue(StyleProps.c_Color, out c))
				{
					style.ForeColor = c;
				}

				Direction dir;
				if (sp.TryGetValue(StyleProps.c_Direction, out dir))
				{
					style.RightToLeft = SSRSDirectionToRightToLeft(dir);
				}

				Recs.WritingMode wm;
				if (sp.TryGetValue(StyleProps.c_WritingMode, out wm))
				{
					style.WritingMode = SSRSWritingModeToWritingMode(wm);
				}

				string ci;
				// An unknown culture name makes the CultureInfo constructor throw, which aborts
				// the page import.
				if (sp.TryGetValue(StyleProps.c_Language, out ci))
				{
					style.Culture = new CultureInfo(ci);
				}

				// The background image arrives either as an image or as a dictionary name; in both
				// cases the alignment is set from the repeat type.
				var bi = sp.Children.FindByRecType(StyleProps.c_BackgroundImage) as BackgroundImage;
				if (bi != null && bi.ImageDataProperties != null)
				{
					C1Image image;
					string imageName;

					GetImage(bi.ImageDataProperties, out image, out imageName);
					if (image != null)
					{
						style.BackgroundImage = image;
					}
					else if (!String.IsNullOrEmpty(imageName))
					{
						style.BackgroundImageName = imageName;
					}

					switch (sp.GetValue<BackgroundRepeatType>(StyleProps.c_BackgroundRepeat))
					{
						case BackgroundRepeatType.Repeat:
							style.BackgroundImageAlign = RepeatBackgroundImageAlign;
							break;
						case BackgroundRepeatType.RepeatX:
							style.BackgroundImageAlign = RepeatXBackgroundImageAlign;
							break;
						case BackgroundRepeatType.RepeatY:
							style.BackgroundImageAlign = RepeatYBackgroundImageAlign;
							break;
						default:
							style.BackgroundImageAlign = DefaultBackgroundImageAlign;
							break;
					}
				}

				Color bgc;
				if (sp.TryGetValue(StyleProps.c_BackgroundColor, out bgc))
				{
					style.BackColor = bgc;
				}
			}

			/// <summary>
			/// Applies a report item's shared style, then its non-shared style; the type code only
			/// affects default text alignment.
			/// </summary>
			private void ImportStyle(ReportItemProperties reportItemProperties, Style style, Recs.TypeCode valueTypeCode = Recs.TypeCode.Null, bool importParagraph = false)
			{
				ImportStyle(reportItemProperties.GetSharedStyle(), reportItemProperties.GetNonSharedStyle(), style, valueTypeCode, importParagraph);
			}

			/// <summary>
			/// Shared goes before non-shared, so non-shared values win. Borders are resolved last,
			/// from both sets together, and a null style is skipped.
			/// </summary>
			private void ImportStyle(ElementStyle sharedStyle, ElementStyle nonSharedStyle, Style style, Recs.TypeCode valueTypeCode = Recs.TypeCode.Null, bool importParagraph = false)
			{
				StyleProps sp1 = null;
				StyleProps sp2 = null;

				if (sharedStyle != null)
				{
					sp1 = sharedStyle.Props;
					ImportStyle(sp1, style, valueTypeCode, importParagraph);
				}

				if (nonSharedStyle != null)
				{
					sp2 = nonSharedStyle.Props;
					ImportStyle(sp2, style, valueTypeCode, importParagraph);
				}

				ImportBorders(sp1, sp2, style);
			}

			/// <summary>
			/// Imports a rectangle as an area and recurses into its report item children, whose
			/// fragments go under the rectangle's fragment.
			/// </summary>
			private RenderFragment ImportRectangle(Recs.Rectangle rplReportItem, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				var ra = new RenderArea();
				var raf = new RenderAreaFragment(ra);

				SetBounds(ra, raf, rplMeasurement);

				parent.RenderObject.ChildObjects.Add(ra);
				parent.ChildFragments.Add(raf);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ra.Style);
					ra.ToolTip = rplReportItem.Properties.GetToolTip();
					ra.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				foreach (var ci in rplReportItem.GetChildren(RplRec.c_ReportItems))
				{
					if (ci.Child is ReportItem)
					{
						ImportReportItem((ReportItem)ci.Child, ci.Measurement, raf);
					}
				}

				return raf;
			}

			/// <summary>
			/// Only the first action is used, checked in order: drill-through report path, then
			/// bookmark, then hyperlink. The first non-empty one wins, so an action with both a
			/// bookmark and a hyperlink becomes a bookmark link. Drill-through targets carry this
			/// page's server and execution ID, and bookmarks get the prefix that
			/// InternalGetLinkTargetPosition looks for.
			/// </summary>
			private C1LinkTargetBase ImportActionInfo(ActionInfo ai)
			{
				if (ai == null)
					return null;

				var aic = ai.Children.FindByRecType(ActionInfo.c_Actions_Content) as ActionInfoContent;
				if (aic == null || aic.Items == null || aic.Items.Length == 0)
					return null;

				var a = aic.Items[0];
				string s;

				s = a.GetValue<string>(Recs.Action.c_ReportActionDrillthroughReportPathOrUrl);
				if (!String.IsNullOrEmpty(s))
				{
					return new C1LinkTarget(new SSRSOpenReportAction(new SSRSDrillthroughReportLocation(_reportServer, _executionID, s)), null);
				}

				a = aic.Items[0];
				s = a.GetValue<string>(Recs.Action.c_BookmarkLinkValue);
				if (!String.IsNullOrEmpty(s))
				{
					return new C1LinkTarget(null, c_BookmarkLinkPrefix + s);
				}

				a = aic.Items[0];
				s = a.GetValue<string>(Recs.Action.c_ActionHyperLinkValue);
				if (!String.IsNullOrEmpty(s))
				{
					return new C1LinkTargetFile(s);
				}

				return null;
			}

			/// <summary>
			/// Adds a paragraph and its fragment with the given bounds, names it with the
			/// page-scoped unique name, and applies its style and spacing. It then adds one text
			/// element per text run whose offset is in textRuns; runs missing from the dictionary
			/// or without properties are skipped.
			/// </summary>
			private RenderParagraphFragment ImportParagraph(Recs.Paragraph paragraph, Dictionary<long, TextRun> textRuns, RenderAreaFragment parent, Rect paragraphBounds)
			{
				var p = new RenderParagraph();
				parent.RenderObject.ChildObjects.Add(p);

				var pf = new RenderParagraphFragment(p);
				pf.Bounds = paragraphBounds;
				parent.ChildFragments.Add(pf);

				var pn = paragraph.Properties.GetChild(ElementPropertiesBase.c_Name);
				if (pn != null)
				{
					p.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, ((StringRec)pn).Value);
				}

				ImportStyle(paragraph.Properties.GetSharedStyle(), paragraph.Properties.GetNonSharedStyle(), p.Style, Recs.TypeCode.Null, true);

				var lh1 = paragraph.Properties.GetValue<RplSize>(ElementPropertiesBase.c_SpaceBefore, RplSize.Empty);
				var lh2 = paragraph.Properties.GetValue<RplSize>(ElementPropertiesBase.c_SpaceAfter, RplSize.Empty);
				// Spacing is set when either before or after is non-zero.
				if (!lh1.IsZero() || !lh2.IsZero())
				{
					p.Style.Spacing = new Thickness(
						0,
						RplSizeToMeasurementUnit(lh1),
						0,
						RplSizeToMeasurementUnit(lh2));
				}

				if (paragraph.Offsets != null)
				{
					for (int i = 0; i < paragraph.Offsets.Length; i++)
					{
						TextRun tr;
						if (textRuns.TryGetValue(paragraph.Offsets[i], out tr))
						{
							var trp = tr.Children.FindByRecType(TextRun.c_Properties) as TextRunProperties;
							if (trp != null)
							{
								var s = trp.GetValue<string>(TextRunProperties.c_Value, null);
								// An empty run is dropped unless it is the paragraph's only run.
								// In that case a single space stands in, so the paragraph still
								// has text that carries the run's style, tooltip and link, and
								// GetParagraphHeight measures it.
								if (String.IsNullOrEmpty(s))
								{
									if (paragraph.Offsets.Length == 1)
									{
										var t = new RenderParagraphText();
										t.Text = " ";
										p.Content.Add(t);

										ImportStyle(trp.GetSharedStyle(TextRunProperties.c_Style), trp.GetNonSharedStyle(TextRunProperties.c_Style), t.Style, Recs.TypeCode.Null, false);

										t.ToolTip = trp.GetValue<string>(TextRunProperties.c_ToolTip, null);
										ActionInfo ai = trp.GetChild(TextRunProperties.c_ActionInfo) as ActionInfo;
										C1LinkTargetBase lt = ImportActionInfo(ai);
										if (lt == null)
											break;
										t.Hyperlink = new C1Hyperlink(lt);

									}
								}
								else 
								{
									var t = new RenderParagraphText();
									t.Text = s;
									p.Content.Add(t);

									ImportStyle(trp.GetSharedStyle(TextRunProperties.c_Style), trp.GetNonSharedStyle(TextRunProperties.c_Style), t.Style, Recs.TypeCode.Null, true);

									t.ToolTip = trp.GetValue<string>(TextRunProperties.c_ToolTip, null);
									ActionInfo ai = trp.GetChild(TextRunProperties.c_ActionInfo) as ActionInfo;
									C1LinkTargetBase lt = ImportActionInfo(ai);

									if (lt != null)
									{
										t.Hyperlink = new C1Hyperlink(lt);
									}
								}
							}
						}
					}
				}
				return pf;
			}


			/// <summary>
			/// Height of the paragraph laid out at the given width. It is zero without text;
			/// otherwise the auto-sized layout height plus top and bottom spacing, converted from
			/// pixels to document units.
			/// </summary>
			private double GetParagraphHeight(RenderParagraphFragment rpf, double width)
			{
				if (!rpf.HasText())
				{
					return 0;
				}

				var tl = _textMeasurementContext.TextLayout;
				rpf.BuildTextLayout(_textMeasurementContext, tl, width, null, null, true, Document.MeasurementUnits);

				tl.MeasureAutoSize();

				var s = rpf.RenderObject.Style.Spacing;
				return _textMeasurementContext.FromPixelsY(tl.Height + s.Top + s.Bottom, Document.MeasurementUnits);
			}

			/// <summary>
			/// Counterpart for vertical writing: lays the paragraph out at the given height and
			/// returns the auto-sized width.
			/// </summary>
			private double GetParagraphWidth(RenderParagraphFragment rpf, double height)
			{
				if (!rpf.HasText())
				{
					return 0;
				}

				var tl = _textMeasurementContext.TextLayout;
				rpf.BuildTextLayout(_textMeasurementContext, tl, null, height, null, true, Document.MeasurementUnits);

				tl.MeasureAutoSize();

				return _textMeasurementContext.FromPixelsY(tl.Width, Document.MeasurementUnits);
			}

			/// <summary>
			/// Returns the content box after padding, with its origin at 0,0: bounds of 50×20 with
			/// padding 2 on every side give 46×16.
			/// </summary>
			private Rect GetInnerArea(RenderFragment rf)
			{
				var t = rf.RenderObject.Style.Padding;
				return new Rect(
						0,
						0,
						rf.Bounds.Width - t.Left - t.Right,
						rf.Bounds.Height - t.Top - t.Bottom);
			}


			/// <summary>
			/// Imports a text box as an area holding optional toggle and sort icons plus its text.
			/// The toggle icon sits at the left and shifts the text area right by its width; the
			/// sort icon sits at the right and narrows the text area. A non-empty simple value
			/// becomes one paragraph; otherwise rich paragraphs are built from the child records.
			/// </summary>
			private RenderFragment ImportRichTextBox(Recs.RichTextBox rplReportItem, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				var ra = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ra);

				var raf = new RenderAreaFragment(ra);
				SetBounds(ra, raf, rplMeasurement);
				parent.ChildFragments.Add(raf);

				var value = default(string);
				var valueTypeCode = Recs.TypeCode.Null;

				if (rplReportItem.Properties != null)
				{
					value = rplReportItem.Properties.GetValue<string>(ReportItemProperties.c_Value, null);
					valueTypeCode = rplReportItem.Properties.GetValue<Recs.TypeCode>(ReportItemProperties.c_ValueTypeCode, Recs.TypeCode.Null);

					ImportStyle(rplReportItem.Properties, ra.Style, valueTypeCode);
					ra.ToolTip = rplReportItem.Properties.GetToolTip();
					ra.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				var rrc = GetInnerArea(raf);

				// Toggle state comes from the shared properties, defaulting to the collapsed icon.
				// The icon is shown only when the non-shared properties mark the item as hideable.
				var ts = rplReportItem.Properties.Shared?.GetValue(ElementPropertiesBase.c_ToggleState, ByteBool.False) ?? ByteBool.False;
				if (rplReportItem.Properties.NonShared?.FindByRecType(ElementPropertiesBase.c_VisibilityHideable) is RplValueRec<ByteBool> vh && vh.Value == ByteBool.True)
				{
					var imageRes = GetResImage(ts, s_ToggleImages);
					var image = new RenderImage();
					image.ImageName = imageRes.ImageName;
					image.Style.ImageAlign = ImageAlign.CenterImage;
					image.Position = new C1Position(Unit.Zero, Unit.Zero,
						new Unit(imageRes.Size.Width, UnitTypeEnum.Dip),
						new Unit(imageRes.Size.Height, UnitTypeEnum.Dip));
					// Clicking the icon runs SSRSToggleItemAction with this item's unique name,
					// which DoToggle sends to the server before regenerating.
					image.Hyperlink = new C1Hyperlink(
						new C1LinkTarget(
							new SSRSToggleItemAction(((ReportItemProperties)rplReportItem.Properties).UniqueName),
							null));
					ra.ChildObjects.Add(image);

					var imageFragment = new RenderImageFragment(image);
					imageFragment.Bounds = new Rect(0, 0, imageRes.Size.Width, imageRes.Size.Height);
					raf.ChildFragments.Add(imageFragment);

					rrc.X += imageRes.Size.Width;
					rrc.Width -= imageRes.Size.Width;
				}

				if(rplReportItem.Properties.SortState == ByteBool.True)
				{
					var ss = rplReportItem.Properties.SortDirection;
					var imageRes = GetResImage(ss, s_SortImages);
					var image = new RenderImage();
					image.ImageName = imageRes.ImageName;
					image.Style.ImageAlign = ImageAlign.CenterImage;
					image.Position = 
						new C1Position(
							new Unit(rrc.Width - imageRes.Size.Width, UnitTypeEnum.Dip), 
							Unit.Zero,
							new Unit(imageRes.Size.Width, UnitTypeEnum.Dip), 
							new Unit(imageRes.Size.Height, UnitTypeEnum.Dip));

					// The link asks for the opposite of the current order: an ascending column
					// sorts descending when clicked, and an unsorted or descending one sorts
					// ascending.
					SortDirectionEnum direction;
					switch (ss)
					{
						case Recs.SortType.Ascending:
							direction = SortDirectionEnum.Descending;
							break;
						case Recs.SortType.Descending:
							direction = SortDirectionEnum.Ascending;
							break;
						default:
							direction = SortDirectionEnum.Ascending;
							break;
					}

					image.Hyperlink = 
						new C1Hyperlink(
							new C1LinkTarget(
								new SSRSSortAction(((ReportItemProperties)rplReportItem.Properties).UniqueName, direction), 
								null));
					ra.ChildObjects.Add(image);

					var imageFragment = new RenderImageFragment(image);
					imageFragment.Bounds = new Rect(rrc.Width - imageRes.Size.Width, 0, imageRes.Size.Width, imageRes.Size.Height);
					raf.ChildFragments.Add(imageFragment);

					rrc.Width -= imageRes.Size.Height;
				}

				if (String.IsNullOrEmpty(value))
				{
					// Text runs are indexed by record offset so paragraphs can find them;
					// Dictionary.Add throws on a repeated offset.
					var tro = new Dictionary<long, TextRun>();
					var parrs = new List<Recs.Paragraph>();
					foreach (var rr in rplReportItem.Children)
					{
						var tr = rr as TextRun;
						if (tr != null)
						{
							tro.Add(tr.Offset, tr);
						}
						var parr = rr as Recs.Paragraph;
						if (parr != null)
						{
							parrs.Add(parr);
						}
					}

					if (parrs.Count > 0)
					{
						// A single paragraph takes the whole inner area. Several horizontal
						// paragraphs stack downward, each measured at the area's width: with
						// heights 5 and 7 and an inner area starting at 0, they sit at y 0 and 5.
						if (parrs.Count == 1)
						{
							ImportParagraph(parrs[0], tro, raf, rrc);
						}
						else if (ra.Style.WritingMode == WritingMode.Horizontal)
						{
							double y = rrc.Y;

							foreach (var p in parrs)
							{
								var rpf = ImportParagraph(p, tro, raf, new Rect(rrc.X, y, rrc.Width, 0));
								rpf.Bounds = new Rect(rpf.Bounds.X, rpf.Bounds.Y, rpf.Bounds.Width, GetParagraphHeight(rpf, rpf.Bounds.Width));

								y += rpf.Bounds.Height;
							}
						}
						else
						{
							// Vertical text places paragraphs right to left from the area's right
							// edge, each as wide as its measured layout. In a 40-wide area, widths
							// 6 and 5 occupy 34–40 and 29–34.
							double x = rrc.Right;

							foreach (var p in parrs)
							{
								var prf = ImportParagraph(p, tro, raf, new Rect(x, rrc.Y, 0, rrc.Height));
								var h = GetParagraphWidth(prf, prf.Bounds.Height);
								prf.Bounds = new Rect(x - h, prf.Bounds.Y, h, rrc.Height);
								x -= h;
							}
						}
					}
				}
				else
				{
					// A simple value becomes one paragraph that fills the inner area and carries
					// the item-level link, if any.
					var rp = new RenderParagraph();
					var rt = new RenderParagraphText();
					rt.Text = value;
					rp.Content.Add(rt);

					if (rplReportItem.Properties != null)
					{
						var ai = rplReportItem.Properties.GetChild(ReportItemProperties.c_ActionInfo) as ActionInfo;
						C1LinkTargetBase lt = ImportActionInfo(ai);
						if (lt != null)
						{
							rp.Hyperlink = new C1Hyperlink(lt);
						}
					}

					raf.RenderObject.ChildObjects.Add(rp);

					var rpf = new RenderParagraphFragment(rp);
					rpf.Bounds = rrc;
					raf.ChildFragments.Add(rpf);
				}

				return raf;
			}

			/// <summary>
			/// Imports an image item, either assigned directly or referenced by dictionary name.
			/// Its sizing type, AutoSize when absent, picks one of the fixed alignments.
			/// </summary>
			private RenderFragment ImportImage(Recs.Image rplReportItem, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				var ri = new RenderImage();
				parent.RenderObject.ChildObjects.Add(ri);

				var rif = new RenderImageFragment(ri);

				SetBounds(ri, rif, rplMeasurement);

				parent.ChildFragments.Add(rif);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ri.Style);
					ri.ToolTip = rplReportItem.Properties.GetToolTip();
					ri.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);

					var idp = ((ReportItemProperties)rplReportItem.Properties).GetChild(ReportItemProperties.c_ImageDataProperties) as ImageDataProperties;
					if (idp != null)
					{
						C1Image image;
						string imageName;
						GetImage(idp, out image, out imageName);
						if (image != null)
						{
							ri.Image = image;
						}
						else if (!String.IsNullOrEmpty(imageName))
						{
							ri.ImageName = imageName;
						}
					}

					switch (((ReportItemProperties)rplReportItem.Properties).GetValue<SizingType>(ReportItemProperties.c_SizingType, SizingType.AutoSize))
					{
						case SizingType.AutoSize:
							ri.Style.ImageAlign = AutoSizeImageAlign;
							break;
						case SizingType.Clip:
							ri.Style.ImageAlign = ClipImageAlign;
							break;
						case SizingType.Fit:
							ri.Style.ImageAlign = FitImageAlign;
							break;
						case SizingType.FitProportional:
							ri.Style.ImageAlign = FitProportionalImageAlign;
							break;
					}
				}

				return rif;
			}

			/// <summary>
			/// Used for maps, charts and gauge panels, whose data is image bytes shown as they
			/// arrive, with no image alignment set.
			/// </summary>
			private RenderImageFragment ImportDynamicImage(Recs.ReportItem rplReportItem, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				var ri = new RenderImage();
				parent.RenderObject.ChildObjects.Add(ri);

				var rif = new RenderImageFragment(ri);

				SetBounds(ri, rif, rplMeasurement);

				parent.ChildFragments.Add(rif);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ri.Style);
					ri.ToolTip = rplReportItem.Properties.GetToolTip();
					ri.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);

					DynamicImageData didp = rplReportItem.Properties.GetChild(ReportItemProperties.c_Data) as DynamicImageData;
					if (didp != null && didp.Data != null && didp.Data.Length > 0)
					{
						var image = new C1Image(didp.Data);
						ri.Image = image;
					}
				}

				return rif;
			}

			/// <summary>
			/// Layout of one tablix in millimetres: column offsets and widths, and row offsets and
			/// heights (the heights are held in RowWidths).
			/// </summary>
			struct TablixImportContext
			{
				public RenderAreaFragment TableFragment;
				public Recs.Tablix Tablix;
				public float[] ColOffsets;
				public float[] ColWidths;
				public float[] RowOffsets;
				public float[] RowWidths;
			}

			/// <summary>
			/// Places a cell's report item over the grid cells it spans and imports it into the
			/// table fragment. Left and top come from the offset tables; width and height add up
			/// the spanned columns and rows. Column widths 20, 30 and 25 give offsets 0, 20 and 50,
			/// so a cell at column 1 spanning 2 starts at 20 and is 55 wide. A negative rowIndex
			/// means the row index is read from the cell itself.
			/// </summary>
			private RenderFragment ImportTablixCell(TablixCellBase tc, int rowIndex, TablixImportContext ctx)
			{
				long riOffset = tc.GetValue<long>(TablixCellBase.c_ReportItemOffset);
				// A missing item, a negative index or a span below 1 skips the cell and returns
				// null.
				if (riOffset <= 0)
				{
					return null;
				}

				ReportItem riv;
				if (!ctx.Tablix.ReportItems.TryGetValue(riOffset, out riv))
				{
					return null;
				}

				int colOffset = tc.GetValue<int>(TablixCellBase.c_ColumnIndex);
				if (colOffset < 0)
				{
					return null;
				}

				if (rowIndex < 0)
				{
					rowIndex = tc.GetValue<int>(TablixCellBase.c_RowIndex);
					if (rowIndex < 0)
					{
						return null;
					}
				}

				int colSpan = tc.GetValue<int>(TablixCellBase.c_ColumnSpan);
				if (colSpan <= 0)
				{
					return null;
				}

				int rowSpan = tc.GetValue<int>(TablixCellBase.c_RowSpan);
				if (rowSpan <= 0)
				{
					return null;
				}

				var m = new Measurement();
				m.Left = ctx.ColOffsets[colOffset];
				m.Top = ctx.RowOffsets[rowIndex];

				m.Width = 0;
				for (int i = 0; i < colSpan; i++)
				{
					m.Width += ctx.ColWidths[colOffset + i];
				}

				m.Height = 0;
				for (int i = 0; i < rowSpan; i++)
				{
					m.Height += ctx.RowWidths[rowIndex + i];
				}

				var riv1 = ImportReportItem(riv, m, ctx.TableFragment);
				if (riv1 == null)
				{
					return null;
				}

				// Each edge flag is set true when its bit in the cell state is clear.
				var tcs = tc.GetValue<ItemState>(TablixCellBase.c_CellState);
				riv1.IsLeftEdge = (tcs & ItemState.LeftEdge) == 0;
				riv1.IsTopEdge = (tcs & ItemState.TopEdge) == 0;
				riv1.IsRightEdge = (tcs & ItemState.RightEdge) == 0;
				riv1.IsBottomEdge = (tcs & ItemState.BottomEdge) == 0;

				return riv1;
			}

			private RenderFragment ImportTablixRowColHeader(Recs.TablixRowColumnHeader tc, TablixImportContext ctx)
			{
				return ImportTablixCell(tc, -1, ctx);
			}

			private RenderFragment ImportBodyCell(Recs.TablixBodyCell tc, int rowIndex, TablixImportContext ctx)
			{
				return ImportTablixCell(tc, rowIndex, ctx);
			}

			/// <summary>
			/// Imports a tablix as one area and builds cumulative column and row offsets from its
			/// structure. It then walks each row's children: corners, row or column headers, and
			/// body row cells found through BodyRows by offset. All cells land in the same table
			/// fragment, and with no structure only the styled area is returned.
			/// </summary>
			private RenderFragment ImportTablix(Recs.ReportItem rplReportItem, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				TablixImportContext ctx = new TablixImportContext();
				ctx.Tablix = (Recs.Tablix)rplReportItem;

				var ra = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ra);

				ctx.TableFragment = new RenderAreaFragment(ra);

				SetBounds(ra, ctx.TableFragment, rplMeasurement);
				parent.ChildFragments.Add(ctx.TableFragment);

				if (ctx.Tablix.Properties != null)
				{
					ImportStyle(ctx.Tablix.Properties, ra.Style);
					ra.ToolTip = rplReportItem.Properties.GetToolTip();
					ra.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				if (ctx.Tablix.Structure == null)
					return ctx.TableFragment;
				if (ctx.Tablix.Structure.ColumnsWidths != null)
				{
					ctx.ColWidths = new float[ctx.Tablix.Structure.ColumnsWidths.Items.Length];
					ctx.ColOffsets = new float[ctx.Tablix.Structure.ColumnsWidths.Items.Length];
					for (int i = 0; i < ctx.ColWidths.Length; i++)
					{
						ctx.ColWidths[i] = ctx.Tablix.Structure.ColumnsWidths.Items[i].Width;
						if (i > 0)
						{
							ctx.ColOffsets[i] = ctx.ColOffsets[i - 1] + ctx.ColWidths[i - 1];
						}
					}
				}
				else
				{
					ctx.ColWidths = new float[0];
					ctx.ColOffsets = new float[0];
				}

				if (ctx.Tablix.Structure.RowHeights != null)
				{
					ctx.RowWidths = new float[ctx.Tablix.Structure.RowHeights.Items.Length];
					ctx.RowOffsets = new float[ctx.Tablix.Structure.RowHeights.Items.Length];
					for (int i = 0; i < ctx.RowWidths.Length; i++)
					{
						ctx.RowWidths[i] = ctx.Tablix.Structure.RowHeights.Items[i].Height;
						if (i > 0)
						{
							ctx.RowOffsets[i] = ctx.RowOffsets[i - 1] + ctx.RowWidths[i - 1];
						}
					}
				}
				else
				{
					ctx.RowWidths = new float[0];
					ctx.RowOffsets = new float[0];
				}

				var rrc = GetInnerArea(ctx.TableFragment);

				// A header's unique name is held until the next imported body cell and then
				// becomes that cell's render object name, so a lookup by the header's name finds
				// that cell. The name is used only once.
				string colGroupHeaderText = null;

				for (int ri = 0; ri < ctx.Tablix.Structure.Rows.Count; ri++)
				{
					Recs.TablixRow row = ctx.Tablix.Structure.Rows[ri];

					for (int ci = 0; ci < row.Children.Count; ci++)
					{
						TablixCorner corner = row.Children[ci] as TablixCorner;
						if (corner != null)
						{
							ImportTablixCell(corner, -1, ctx);
						}
						else
						{
							TablixRowColumnHeader rch = row.Children[ci] as TablixRowColumnHeader;
							if (rch != null)
							{
								ImportTablixRowColHeader(rch, ctx);
								StringRec rec = rch.Children.FindByRecType(TablixRowColumnHeader.c_UniqueName) as StringRec;
								if (rec != null)
								{
									colGroupHeaderText = rec.Value;
								}
							}
							else
							{
								TablixBodyRowCells bodyRow = row.Children[ci] as TablixBodyRowCells;
								if (bodyRow != null)
								{
									Recs.TablixBodyRow tcrow;
									if (ctx.Tablix.BodyRows.TryGetValue(bodyRow.Offset, out tcrow))
									{
										foreach (var tc in tcrow.Cells)
										{
											var tcf = ImportTablixCell(tc, tcrow.RowIndex, ctx);
											if (tcf != null && colGroupHeaderText != null)
											{
												tcf.RenderObject.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, colGroupHeaderText);
												colGroupHeaderText = null;
											}
										}
									}
								}
							}
						}
					}
				}

				return ctx.TableFragment;
			}

			/// <summary>
			/// Subreport content arrives as body elements, each imported as its own area.
			/// </summary>
			private RenderFragment ImportSubReport(Recs.ReportItem rplReportItem, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				var ra = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ra);

				var raf = new RenderAreaFragment(ra);

				SetBounds(ra, raf, rplMeasurement);
				parent.ChildFragments.Add(raf);

				if (rplReportItem.Properties != null)
				{
					ImportStyle(rplReportItem.Properties, ra.Style);
					ra.ToolTip = rplReportItem.Properties.GetToolTip();
					ra.Name = C1SSRSDocumentSource.GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
				}

				foreach (var ci in rplReportItem.GetChildren(new byte[] { Recs.SubReport.c_ReportItems }))
				{
					var bei = ci.Child as BodyElement;
					if (bei != null)
					{
						ImportBodyElement(bei, ci.Measurement, raf);
					}
				}

				return raf;
			}

			/// <summary>
			/// Item types with no importer still get an area with their bounds and tooltip, so they
			/// keep their space on the page but show nothing.
			/// </summary>
			private RenderFragment ImportFallback(Recs.ReportItem rplReportItem, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				var ra = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ra);

				var raf = new RenderAreaFragment(ra);

				SetBounds(ra, raf, rplMeasurement);

				parent.ChildFragments.Add(raf);

				if (rplReportItem.Properties != null)
				{
					ra.ToolTip = rplReportItem.Properties.GetToolTip();
				}

				return raf;
			}

			/// <summary>
			/// Dispatches by record type. Maps, charts and gauge panels share the dynamic image
			/// path, and any other type falls back to an empty area.
			/// </summary>
			private RenderFragment ImportReportItem(Recs.ReportItem rplReportItem, Measurement rplMeasurement, RenderAreaFragment parent)
			{
				RenderFragment rf;

				if (rplReportItem is Recs.Rectangle)
				{
					rf = ImportRectangle((Recs.Rectangle)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is Recs.RichTextBox)
				{
					rf = ImportRichTextBox((Recs.RichTextBox)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is Recs.Image)
				{
					rf = ImportImage((Recs.Image)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is Recs.Map)
				{
					rf = ImportDynamicImage(rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is Recs.Chart)
				{
					rf = ImportDynamicImage(rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is Recs.GaugePanel)
				{
					rf = ImportDynamicImage(rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is Recs.Tablix)
				{
					rf = ImportTablix((Recs.Tablix)rplReportItem, rplMeasurement, parent);
				}
				else if (rplReportItem is Recs.SubReport)
				{
					rf = ImportSubReport((Recs.SubReport)rplReportItem, rplMeasurement, parent);
				}
				else
				{
					rf = ImportFallback(rplReportItem, rplMeasurement, parent);
				}

				return rf;
			}

			/// <summary>
			/// Imports a body element as an area with its style, then recurses into its report
			/// items.
			/// </summary>
			private void ImportBodyElement(BodyElement rplBodyElement, Measurement rplMeasurement, RenderContainerFragment parent)
			{
				var ra = new RenderArea();
				parent.RenderObject.ChildObjects.Add(ra);

				var ra1 = new RenderAreaFragment(ra);
				SetBounds(ra, ra1, rplMeasurement);
				parent.ChildFragments.Add(ra1);

				var p = rplBodyElement.GetProperties();
				if (p != null)
				{
					ImportStyle(p.GetSharedStyle(ElementPropertiesBase.c_Style), p.GetNonSharedStyle(ElementPropertiesBase.c_Style), ra1.RenderObject.Style);
				}

				foreach (var ci in rplBodyElement.GetChildren(RplRec.c_ReportItems))
				{
					var rec = ci.Child as Recs.ReportItem;
					if (rec != null)
					{
						ImportReportItem(rec, ci.Measurement, ra1);
					}
				}
			}

			/// <summary>
			/// ImportPage creates the header and footer areas; this method only applies their style
			/// and imports their items.
			/// </summary>
			private void ImportPageHeaderFooter(SectionElementBase rplRec, RenderAreaFragment raf)
			{
				SectionElementProperties p = rplRec.GetProperties();
				if (p != null)
				{
					ImportStyle(p.GetSharedStyle(ElementPropertiesBase.c_Style), p.GetNonSharedStyle(ElementPropertiesBase.c_Style), raf.RenderObject.Style);
				}

				foreach (var ci in rplRec.GetChildren(RplRec.c_ReportItems))
				{
					var rec = ci.Child as Recs.ReportItem;
					if (rec != null)
					{
						ImportReportItem(rec, ci.Measurement, raf);
					}
				}
			}

			/// <summary>
			/// Assembles the page. Measurements are consumed in the order body, header, footer,
			/// each present element taking the next one. Width is the widest right edge and height
			/// is the sum, so a 200×250 body, a 20-high header and a 15-high footer give a 200×285
			/// page. Header, body and footer then stack from y 0, and each RPL page gets a section
			/// of its own.
			/// </summary>
			private C1Page ImportPage(PageContent_10_3 pageContent)
			{
				_imagesCache.Clear();

				// GetRec throws when the report or body record is missing, so such a page fails to
				// import.
				var page = (RplContainerRec)GetRec<Recs.Page>(pageContent, Page.c_Report);
				var measurements = pageContent.Children.FindByRecType(PageContentBase.c_Measurements) as Measurements;

				int measurementsIndex = 0;
				var bodyElement = GetRec<Recs.BodyAreaElement>(pageContent, PageContentBase.c_ReportElement);
				var bodyElementMeasurement = Measurement.Empty;
				if (bodyElement != null)
				{
					bodyElementMeasurement = measurements.Items[measurementsIndex];
					measurementsIndex++;
				}

				var headerElement = page.Children.FindByRecType(Page.c_PageHeaderElement) as Recs.PageHeaderElement;
				var headerElementMeasurement = Measurement.Empty;
				if (headerElement != null)
				{
					headerElementMeasurement = measurements.Items[measurementsIndex];
					measurementsIndex++;
				}

				var footerElement = page.Children.FindByRecType(Page.c_PageFooterElement) as Recs.PageFooterElement;
				var footerElementMeasurement = Measurement.Empty;
				if (footerElement != null)
				{
					footerElementMeasurement = measurements.Items[measurementsIndex];
					measurementsIndex++;
				}

				// size
				float width = Math.Max(Math.Max(
					bodyElementMeasurement.Left + bodyElementMeasurement.Width,
					headerElementMeasurement.Left + headerElementMeasurement.Width),
					footerElementMeasurement.Left + footerElementMeasurement.Width);
				float height = bodyElementMeasurement.Height + headerElementMeasurement.Height + footerElementMeasurement.Height;

				var p = new C1Page(Owner.Document);
				p.FullWidth = Unit.Convert(width, UnitTypeEnum.Mm, Document.MeasurementUnits);
				p.FullHeight = Unit.Convert(height, UnitTypeEnum.Mm, Document.MeasurementUnits);

				RenderSection rs = new RenderSection();
				RenderSectionFragment rsf = new RenderSectionFragment(rs);

				Document.Body.Sections.Add(rs);

				double y = 0;

				// A page style becomes a full-page watermark area that carries the background and
				// borders, added to the page before any content fragment.
				var pp = page.Children.FindByRecType(Page.c_Properties) as PageProperties;
				if (pp != null)
				{
					var s = ((RplContainerRec)pp).Children.FindByRecType(PageProperties.c_PageStyle) as Recs.Style;
					if (s != null)
					{
						// add empty container that can not be clicked through
						var ra = new RenderArea();
						ra.Position = new C1Position(
							Unit.Zero,
							Unit.Zero,
							new Unit(width, UnitTypeEnum.Mm),
							new Unit(height, UnitTypeEnum.Mm));
						rs.PageLayouts.Default.Watermark = ra;

						var ra1 = new RenderAreaFragment(ra);
						ra1.Bounds = new Rect(0, 0, Unit.Convert(width, UnitTypeEnum.Mm, Document.MeasurementUnits), Unit.Convert(height, UnitTypeEnum.Mm, Document.MeasurementUnits));
						p.Fragments.Add(ra1);

						var sp = s.GetProps();

						ImportStyle(sp, ra.Style, Recs.TypeCode.Null, false);
						// The single-set ImportStyle leaves borders alone, so they are imported
						// here from the same property set.
						ImportBorders(sp, null, ra.Style);
					}
				}

				if (headerElement != null)
				{
					Rect r = new Rect(headerElementMeasurement.Left, y, headerElementMeasurement.Width, headerElementMeasurement.Height);

					var m = new RenderArea();
					m.Position = new C1Position(
						new Unit(r.X, UnitTypeEnum.Mm),
						new Unit(r.Y, UnitTypeEnum.Mm),
						new Unit(r.Width, UnitTypeEnum.Mm),
						new Unit(r.Height, UnitTypeEnum.Mm));
					rs.PageLayouts.Default.PageHeader = m;

					var mf = new RenderAreaFragment(m);
					mf.Bounds = new Rect(
						Unit.Convert(r.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(r.Top, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(r.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(r.Height, UnitTypeEnum.Mm, Document.MeasurementUnits));
					p.Fragments.Add(mf);

					ImportPageHeaderFooter(headerElement, mf);

					// The body starts below the header, and the footer below the body.
					y += headerElementMeasurement.Height;
				}

				if (bodyElement != null)
				{
					rsf.Bounds = new Rect(
						Unit.Convert(bodyElementMeasurement.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(y, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(bodyElementMeasurement.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(bodyElementMeasurement.Height, UnitTypeEnum.Mm, Document.MeasurementUnits));

					foreach (var ci in bodyElement.GetChildren(new byte[] { PageBodyElement.c_ReportItems }))
					{
						var ei = ci.Child as BodyElement;
						if (ei != null)
						{
							ImportBodyElement(ei, ci.Measurement, rsf);
						}
					}

					p.Fragments.Add(rsf);

					y += bodyElementMeasurement.Height;
				}

				if (footerElement != null)
				{
					Rect r = new Rect(footerElementMeasurement.Left, y, footerElementMeasurement.Width, footerElementMeasurement.Height);
					var m = new RenderArea();
					m.Position = new C1Position(
						new Unit(r.X, UnitTypeEnum.Mm),
						new Unit(r.Y, UnitTypeEnum.Mm),
						new Unit(r.Width, UnitTypeEnum.Mm),
						new Unit(r.Height, UnitTypeEnum.Mm));
					rs.PageLayouts.Default.PageFooter = m;

					var mf = new RenderAreaFragment(m);
					mf.Bounds = new Rect(
						Unit.Convert(r.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(r.Top, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(r.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
						Unit.Convert(r.Height, UnitTypeEnum.Mm, Document.MeasurementUnits));
					p.Fragments.Add(mf);

					ImportPageHeaderFooter(footerElement, mf);
				}

				_imagesCache.Clear();
				return p;
			}
			#endregion

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Reads one RPL page and imports it. The server, execution ID and page index are
			/// stored first because links, image names and object names depend on them. Unreadable
			/// data throws ArgumentException, and page content of any type other than version 10.3
			/// throws NotImplementedException.
			/// </summary>
			public C1Page ImportPage(string reportServer, string executionID, int pageIndex, byte[] data)
			{
				this._reportServer = reportServer;
				this._executionID = executionID;

				PageContentBase rpl;
				using (var stream = new MemoryStream(data))
				{
					IReaderLog log = null;
					RplReader reader = new RplReader(stream, log);
					rpl = reader.ReadPage();
				}
				if (rpl == null)
				{
					throw new ArgumentException();
				}

				this._pageIndex = pageIndex;

				if (rpl is PageContent_10_3)
				{
					return ImportPage((PageContent_10_3)rpl);
				}
				else
				{
					throw new NotImplementedException();
				}
			}
		}

		/// <summary>
		/// Turns a server position into a page index and bounds. If the page is not cached it is
		/// loaded first, outside the lock, since InternalGetPage fetches from the server and takes
		/// the lock itself. The item is found by its page-scoped name, and its first fragment on
		/// any loaded page gives the bounds. A page that still is not loaded gives null; an item
		/// that is not found gives the page with Rect.Empty bounds.
		/// </summary>
		C1BookmarkPosition GetBookmarkPosition(ReportPosition reportPosition, IExecutionContext context)
		{
			if (reportPosition == null)
			{
				return null;
			}

			C1Page page;
			lock (_importSyncObject)
			{
				_pages.TryGetValue(reportPosition.PageIndex, out page);
			}
			if (page == null)
			{
				InternalGetPage(reportPosition.PageIndex, context);
			}

			lock (_importSyncObject)
			{
				Rect bounds = Rect.Empty;

				string uniqueName = C1SSRSDocumentSource.GetUniqueName(reportPosition.PageIndex, reportPosition.ReportItemID);
				_pages.TryGetValue(reportPosition.PageIndex, out page);
				if (page == null)
				{
					return null;
				}
				else
				{
					RenderObject po = _document.FindRenderObject(uniqueName);
					if (po != null)
					{
						var fs = new List<RenderFragment>();
						foreach (var p in _pages)
						{
							if (p.HasFragments)
							{
								p.Fragments.GetRenderObjectFragments(po, fs);
								if (fs.Count > 0)
								{
									bounds = fs[0].GetPageBounds();
									break;
								}
							}
						}
					}
				}
				return new C1BookmarkPosition(reportPosition.PageIndex, bounds);
			}
		}

		/// <summary>
		/// Only bookmarks that carry one of the two prefixes are resolved, and the rest of the
		/// string goes to the matching server navigation: "BOOKMARK_LINK_Top" asks for bookmark
		/// "Top". Any other bookmark gives null. The target must be a C1LinkTarget, or the cast
		/// throws.
		/// </summary>
		internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
		{
			try
			{
				ReportPosition p = null;

				string bookmark = ((C1LinkTarget)linkTarget).Bookmark;

				if (bookmark.StartsWith(c_BookmarkLinkPrefix))
				{
					p = _reportSession.NavigateBookmark(bookmark.Substring(c_BookmarkLinkPrefix.Length), context.CancellationToken);
				}
				else if (bookmark.StartsWith(c_DocumentMapPrefix))
				{
					p = _reportSession.NavigateDocumentMap(bookmark.Substring(c_DocumentMapPrefix.Length), context.CancellationToken);
				}
				else
				{
					return null;
				}

				var po = GetBookmarkPosition(p, context);
				return po;
			}
			catch (BELVIVAN.Ssrs.SecurityException ex)
			{
				throw new SecurityException(ex.Path, ex);
			}
		}

		/// <summary>
		/// A server sort changes the whole rendered report, so it is followed by a full
		/// regeneration; the position returned by the server then locates the sorted item.
		/// </summary>
		private C1BookmarkPosition DoSort(string sortID, SortDirectionEnum direction, IExecutionContext context)
		{
			try
			{
				var p = _reportSession.Sort(sortID, direction, true, context.CancellationToken);
				ResetPageCount();
				InternalGenerate(context);

				var pos = GetBookmarkPosition(p, context);
				return pos;
			}
			catch (BELVIVAN.Ssrs.SecurityException ex)
			{
				throw new SecurityException(ex.Path, ex);
			}
		}

		/// <summary>
		/// Regenerates only when the server reports that the toggle took effect, and never returns
		/// a position.
		/// </summary>
		private C1BookmarkPosition DoToggle(string toggleID, IExecutionContext context)
		{
			try
			{
				var ok = _reportSession.ToggleItem(toggleID, context.CancellationToken);
				if (ok)
				{
					ResetPageCount();
					InternalGenerate(context);
				}
				return null;
			}
			catch (BELVIVAN.Ssrs.SecurityException ex)
			{
				throw new SecurityException(ex.Path, ex);
			}
		}

		/// <summary>
		/// A location that differs from the open one makes OpenReportSession start a new execution
		/// during regeneration.
		/// </summary>
		void DoOpen(SSRSReportLocationBase location, IExecutionContext context)
		{
			try
			{
				ResetPageCount();
				DocumentLocation = location;
				InternalGenerate(context);
			}
			catch (BELVIVAN.Ssrs.SecurityException ex)
			{
				throw new SecurityException(ex.Path, ex);
			}
		}

		/// <summary>
		/// Dispatches the link actions created during import; an unknown action does nothing and
		/// returns null.
		/// </summary>
		internal override C1BookmarkPosition InternalExecuteAction(C1DocumentAction action, IExecutionContext context)
		{
			SSRSToggleItemAction tia = action as SSRSToggleItemAction;
			if (tia != null)
			{
				return DoToggle(tia.ToggleID, context);
			}

			SSRSSortAction sa = action as SSRSSortAction;
			if (sa != null)
			{
				return DoSort(sa.SortItemID, sa.Direction, context);
			}

			SSRSOpenReportAction ora = action as SSRSOpenReportAction;
			if (ora != null)
			{
				DoOpen(ora.Location, context);
				return null;
			}

			return null;
		}

		internal override void InternalExport(Export.ExportFilter exporter, IExecutionContext context)
		{
			exporter.Export(context);
		}

		internal override void InternalPrint(C1PrintOptions options, IExecutionContext context)
		{
			var pm = new C1MetafilePrintManager { DocumentSource = this, Options = options };
			pm.Print();
		}

		/// <summary>
		/// Builds a new array on every call, in a fixed order starting with PDF.
		/// </summary>
		public override ExportProvider[] SupportedExportProviders
		{
			get
			{
				return new ExportProvider[]
				{
					PdfExportProvider,
					DocxExportProvider,
					XlsxExportProvider,
					WordExportProvider,
					ExcelExportProvider,
					MhtmlExportProvider,
					CsvExportProvider,
					TiffExportProvider,
					BmpExportProvider,
					EmfExportProvider,
					GifExportProvider,
					JpegExportProvider,
					PngExportProvider,
				};
			}
		}

		public override bool IsGenerateAllowed()
		{
			return base.IsGenerateAllowed() && DocumentLocation != null;
		}

		/// <inheritdoc cref="C1DocumentSource.Generate"/>
		public new void Generate()
		{
			base.Generate();
		}

		/// <inheritdoc cref="C1DocumentSource.GenerateAsync"/>
		public new IAsyncActionWithProgress<double> GenerateAsyncEx()
		{
			return base.GenerateAsyncEx();
		}

		/// <inheritdoc cref="C1DocumentSource.GenerateAsync()"/>
		public new Task GenerateAsync()
		{
			return base.GenerateAsync();
		}

		/// <inheritdoc cref="C1DocumentSource.ValidateParameters"/>
		public new List<ParameterValidationError> ValidateParameters()
		{
			return base.ValidateParameters();
		}

		/// <inheritdoc cref="C1DocumentSource.ValidateParametersAsync"/>
		public new IAsyncOperationWithProgress<List<ParameterValidationError>, double> ValidateParametersAsyncEx()
		{
			return base.ValidateParametersAsyncEx();
		}

		/// <inheritdoc cref="C1DocumentSource.ValidateParametersAsync()"/>
		public new Task<List<ParameterValidationError>> ValidateParametersAsync()
		{
			return base.ValidateParametersAsync();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1DocumentSourceContext GetContext()
		{
			// Returns no context without an executing session. Otherwise the context names the
			// live execution by server and execution ID, so SetContext can point another source at
			// the same execution.
			if (_reportSession == null || String.IsNullOrEmpty(_reportSession.ExecutionID))
			{
				return null;
			}
			return new C1SSRSContext(new SSRSSessionReportLocation(
				_reportSession.ReportServer,
				_reportSession.ExecutionID));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void SetContext(C1DocumentSourceContext context)
		{
			// A null context clears the location; any other context type makes the cast throw.
			var c = (C1SSRSContext)context;
			if (c == null)
			{
				DocumentLocation = null;
				return;
			}
			DocumentLocation = c.Location;
		}

		#region non-clonable
		/// <summary>
		/// Returns only pages already cached and never fetches from the server.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1Page GetLoadedPage(int pageIndex)
		{
			lock (_importSyncObject)
			{
				if (_pages == null)
				{
					return null;
				}
				C1Page page;
				_pages.TryGetValue(pageIndex, out page);
				return page;
			}
		}

		/// <summary>
		/// If defined, uses specified locale for resource lookup rather than current UI culture.
		/// </summary>
		[DefaultValue(null)]
		public CultureInfo Language
		{
			get
			{
				return _reportSession.Language;
			}
			set
			{
				_reportSession.Language = value;
			}
		}
		#endregion

		#region exposed members
		/// <summary>
		/// Gets the features of this document source.
		/// </summary>
		public override C1DocumentSourceFeatures Features
		{
			get { return s_Features; }
		}

		/// <summary>
		/// Gets the document name.
		/// </summary>
		public override string DocumentName
		{
			get
			{
				if (_document != null)
				{
					return _document.DocumentInfo.Title;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets a <see cref="C1Document"/> object that represents the generated document.
		/// </summary>
		public override C1Document Document
		{
			get { return _document; }
		}

		/// <summary>
		/// Gets the <see cref="BELVIVAN.Ssrs.ReportSession"/> instance associated with this document source.
		/// </summary>
		[Browsable(false)]
		public ReportSession ReportSession
		{
			get { return _reportSession; }
		}
		/// <summary>
		/// Represents the credentials for HTTP-based client authentication with SSRS.
		/// </summary>
		[DefaultValue(null)]
		public override NetworkCredential Credential
		{
			get { return _connectionOptions.Credential; }
			set { _connectionOptions.Credential = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1PageSettings"/> object of this <see cref="C1SSRSDocumentSource"/>.
		/// </summary>
		public override C1PageSettings PageSettings
		{
			get { return _pageSettings; }
			// Moves the change handler from the old settings to the new ones. Assigning the same
			// instance does nothing; any other assignment, including null, marks the source dirty.
			set
			{
				if (_pageSettings == value)
					return;
				if (_pageSettings != null)
				{
					_pageSettings.PropertyChanged -= OnPageSettingsPropertyChanged;
				}
				_pageSettings = value;
				if (_pageSettings != null)
				{
					_pageSettings.PropertyChanged += OnPageSettingsPropertyChanged;
				}
				Dirty = true;
			}
		}

		/// <summary>
		/// Gets or sets the report source from which to obtain a report.
		/// </summary>
		public SSRSReportLocationBase DocumentLocation
		{
			get { return _documentLocation; }
			// Locations compare with Object.Equals, so an equal location neither replaces the
			// stored one nor marks the source dirty.
			set
			{
				if (Object.Equals(_documentLocation, value))
					return;

				_documentLocation = value;

				Dirty = true;
			}
		}

		/// <summary>
		/// Gets the <see cref="ConnectionOptions"/> used for HTTP connections to Reporting Services.
		/// </summary>
		public ConnectionOptions ConnectionOptions
		{
			get { return _connectionOptions; }
		}

		/// <summary>
		/// The ResetX and ShouldSerializeX methods follow the component model's designer convention
		/// for DocumentLocation and ConnectionOptions.
		/// </summary>
		protected void ResetDocumentLocation()
		{
			DocumentLocation = null;
		}

		protected bool ShouldSerializeDocumentLocation()
		{
			return DocumentLocation != null;
		}

		protected bool ShouldSerializeConnectionOptions()
		{
			return _connectionOptions.ShouldSerialize();
		}
		#endregion
	}
}
