/*
 * Wraps one report execution session on a report server, reached through two SOAP channel
 * factories: one for the execution service and one for the catalog service. SetConnectionOptions
 * must run first to build the factories. Open then loads a report and stores its path, execution
 * ID, parameters and default page layout, which the later calls send or use. Each remote call
 * creates a fresh channel, starts the Begin operation and waits for either completion or the
 * cancellation token, aborting the channel on cancellation. ReportFormat subclasses supply the
 * format name and device-info XML used by rendering and page counting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BELVIVAN.ImportServices.ReportExecutionWPF;
using ReportExecutionWPF = BELVIVAN.ImportServices.ReportExecutionWPF;
using ReportingServiceWPF = BELVIVAN.ImportServices.ReportingServiceWPF;

namespace BELVIVAN.Ssrs
{
	public class ReportSession : ConnectionBase
	{
		/// <summary>
		/// Describes one render format: the server format name, whether page counting works, and
		/// device-info XML for a whole report, a page range or a page-count pass. The abstract
		/// members are internal, so only this assembly can derive from it; outside callers choose
		/// one of the four static instances.
		/// </summary>
		public abstract class ReportFormat
		{
			internal const double MmPerInch = 25.4;
			/// <summary>
			/// Divides millimetres by 25.4 and formats to two decimals with the invariant culture,
			/// so the separator is always a dot whatever the thread culture. Example: 210 mm gives
			/// 8.2677, written as "8.27"; 297 mm gives "11.69".
			/// </summary>
			internal static string ToInch(double mmValue)
			{
				return (mmValue / MmPerInch).ToString("0.00", CultureInfo.InvariantCulture);
			}

			internal abstract string GetDevInfoFullReport(PageLayout pageLayout, int? dpiX, int? dpiY);
			internal abstract string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout, int? dpiX, int? dpiY);
			internal abstract string GetDevInfoPageCount(PageLayout pageLayout);
			internal abstract string Format { get; }
			internal abstract bool PageCountSupported { get; }

			/// <summary>
			/// Shared instances hold only constants, so one object per format serves every session.
			/// </summary>
			public static readonly ReportFormat Rpl = new RplFormat();
			public static readonly ReportFormat Emf = new EmfFormat();
			public static readonly ReportFormat Pdf = new PdfFormat();
			public static readonly ReportFormat Rgdi = new RgdiFormat();
		}

		internal class RplFormat : ReportFormat
		{
			/// <summary>
			/// Placeholders {0} and {1} take the 1-based start and end page; everything else is
			/// fixed, and page layout and DPI are ignored for this format.
			/// </summary>
			const string c_DevInfo = "<DeviceInfo>" +
				"<Toolbar>False</Toolbar>" +
				"<SecondaryStreams>Embedded</SecondaryStreams>" +
				"<StreamNames>False</StreamNames>" +
				"<PageCountMode>Estimate</PageCountMode>" +
				"<StartPage>{0}</StartPage>" +
				"<EndPage>{1}</EndPage>" +
				"<ErrorResponsiveAsXml>true</ErrorResponsiveAsXml>" +
				"<AllowNewSessions>false</AllowNewSessions>" +
				"<MeasureItems>True</MeasureItems>" +
				"</DeviceInfo>";

			/// <summary>
			/// Whole-report rendering is not offered for RPL; GetContent reaches this when
			/// pageCount is zero, negative or int.MaxValue.
			/// </summary>
			internal override string GetDevInfoFullReport(PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				throw new NotSupportedException();
			}

			internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				// Only a single page per request is accepted. GetContent turns startPageIndex 2
				// with pageCount 1 into StartPage 3 and EndPage 3; pageCount 2 would give 3 and 4
				// and throw here.
				if (startPage != endPage) throw new ArgumentException();
				return string.Format(c_DevInfo, startPage, endPage);
			}

			internal override string GetDevInfoPageCount(PageLayout pageLayout)
			{
				// The page-count pass renders with start and end 0. GetPageCount discards the
				// bytes from that render and then reads NumPages from the execution info.
				return string.Format(c_DevInfo, 0, 0);
			}

			internal override string Format
			{
				get { return "RPL"; }
			}

			internal override bool PageCountSupported
			{
				get { return true; }
			}
		}

		/// <summary>
		/// Base for image output: the full page layout is written in inches with PageCountMode
		/// Actual, and derived classes supply only the image OutputFormat value.
		/// </summary>
		internal abstract class ImageFormat : ReportFormat
		{
			/// <summary>
			/// Placeholder {11} receives either an empty string or the print DPI elements, so the
			/// DPI tags appear only when both resolutions are known.
			/// </summary>
			const string c_DevInfo = "<DeviceInfo>" +
				"<StartPage>{0}</StartPage>" +
				"<EndPage>{1}</EndPage>" +
				"<OutputFormat>{2}</OutputFormat>" +
				"<PageWidth>{3}in</PageWidth>" +
				"<PageHeight>{4}in</PageHeight>" +
				"<MarginLeft>{5}in</MarginLeft>" +
				"<MarginTop>{6}in</MarginTop>" +
				"<MarginRight>{7}in</MarginRight>" +
				"<MarginBottom>{8}in</MarginBottom>" +
				"<Columns>{9}</Columns>" +
				"<ColumnSpacing>{10}</ColumnSpacing>" +
				"<Toolbar>False</Toolbar>" +
				"{11}" +
				"<ErrorResponsiveAsXml>true</ErrorResponsiveAsXml>" +
				"<AllowNewSessions>false</AllowNewSessions>" +
				"<PageCountMode>Actual</PageCountMode>" +
				"<PersistStreams>True</PersistStreams>" +
				"</DeviceInfo>";

			internal override string GetDevInfoFullReport(PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				throw new NotSupportedException();
			}

			internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				// As with RPL, only one page per request is allowed.
				if (startPage != endPage) throw new ArgumentException();
				var printDpi = string.Empty;
				// Both resolutions must be present; if only one is given, neither is written.
				// Example: dpiX 300 and dpiY 600 yield
				// <PrintDpiX>300</PrintDpiX><PrintDpiY>600</PrintDpiY>.
				if (dpiX.HasValue && dpiY.HasValue)
				{
					printDpi = string.Format("<PrintDpiX>{0}</PrintDpiX><PrintDpiY>{1}</PrintDpiY>", dpiX.Value, dpiY.Value);
				}
				// The argument order must match the placeholder indexes in c_DevInfo. Columns is
				// passed as a raw integer, and every length goes through ToInch.
				return string.Format(c_DevInfo,
					startPage,
					endPage,
					OutputFormat,
					ToInch(pageLayout.PageWidth),
					ToInch(pageLayout.PageHeight),
					ToInch(pageLayout.MarginLeft),
					ToInch(pageLayout.MarginTop),
					ToInch(pageLayout.MarginRight),
					ToInch(pageLayout.MarginBottom),
					pageLayout.Columns,
					ToInch(pageLayout.ColumnSpacing),
					printDpi);
			}

			internal override string GetDevInfoPageCount(PageLayout pageLayout)
			{
				throw new NotSupportedException();
			}

			internal override string Format
			{
				get { return "IMAGE"; }
			}

			internal override bool PageCountSupported
			{
				// False makes GetPageCount throw NotSupportedException before it contacts the
				// server.
				get { return false; }
			}

			internal abstract string OutputFormat { get; }
		}

		internal class EmfFormat : ImageFormat
		{
			internal override string OutputFormat
			{
				get { return "emf"; }
			}
		}

		/// <summary>
		/// PDF is the only format here that renders the whole report in one request, and it accepts
		/// any page range.
		/// </summary>
		internal class PdfFormat : ReportFormat
		{
			const string c_DevInfo = "<DeviceInfo>" +
				"<StartPage>{0}</StartPage>" +
				"<EndPage>{1}</EndPage>" +
				"<PageWidth>{2}in</PageWidth>" +
				"<PageHeight>{3}in</PageHeight>" +
				"<MarginLeft>{4}in</MarginLeft>" +
				"<MarginTop>{5}in</MarginTop>" +
				"<MarginRight>{6}in</MarginRight>" +
				"<MarginBottom>{7}in</MarginBottom>" +
				"<Columns>{8}</Columns>" +
				"<ColumnSpacing>{9}in</ColumnSpacing>" +
				"<Toolbar>False</Toolbar>" +
				"<ErrorResponsiveAsXml>true</ErrorResponsiveAsXml>" +
				"<AllowNewSessions>false</AllowNewSessions>" +
				"<PageCountMode>Actual</PageCountMode>" +
				"<PersistStreams>True</PersistStreams>" +
				"</DeviceInfo>";

			internal override string GetDevInfoFullReport(PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				// Start and end page 0 are sent for the whole-report request; the layout is
				// written in inches exactly as for a range.
				return string.Format(c_DevInfo,
					0, 0,
					ToInch(pageLayout.PageWidth),
					ToInch(pageLayout.PageHeight),
					ToInch(pageLayout.MarginLeft),
					ToInch(pageLayout.MarginTop),
					ToInch(pageLayout.MarginRight),
					ToInch(pageLayout.MarginBottom),
					pageLayout.Columns,
					ToInch(pageLayout.ColumnSpacing));
			}

			/// <summary>
			/// Unlike RPL and image formats, no single-page check is made, so startPage 1 and
			/// endPage 10 produce a ten-page range request.
			/// </summary>
			internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				return string.Format(c_DevInfo,
					startPage, endPage,
					ToInch(pageLayout.PageWidth),
					ToInch(pageLayout.PageHeight),
					ToInch(pageLayout.MarginLeft),
					ToInch(pageLayout.MarginTop),
					ToInch(pageLayout.MarginRight),
					ToInch(pageLayout.MarginBottom),
					pageLayout.Columns,
					ToInch(pageLayout.ColumnSpacing));
			}

			internal override string GetDevInfoPageCount(PageLayout pageLayout)
			{
				throw new NotSupportedException();
			}

			internal override string Format
			{
				get { return "PDF"; }
			}

			internal override bool PageCountSupported
			{
				get { return false; }
			}
		}

		/// <summary>
		/// Uses the same device info as RPL, but GetDevInfoPageRange applies no single-page check.
		/// </summary>
		internal class RgdiFormat : ReportFormat
		{
			const string c_DevInfo = "<DeviceInfo>" +
				"<Toolbar>False</Toolbar>" +
				"<SecondaryStreams>Embedded</SecondaryStreams>" +
				"<StreamNames>False</StreamNames>" +
				"<PageCountMode>Estimate</PageCountMode>" +
				"<StartPage>{0}</StartPage>" +
				"<EndPage>{1}</EndPage>" +
				"<ErrorResponsiveAsXml>true</ErrorResponsiveAsXml>" +
				"<AllowNewSessions>false</AllowNewSessions>" +
				"<MeasureItems>True</MeasureItems>" +
				"</DeviceInfo>";

			internal override string GetDevInfoFullReport(PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				throw new NotSupportedException();
			}

			internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout, int? dpiX, int? dpiY)
			{
				return string.Format(c_DevInfo, startPage, endPage);
			}

			internal override string GetDevInfoPageCount(PageLayout pageLayout)
			{
				return string.Format(c_DevInfo, 0, 0);
			}

			internal override string Format
			{
				get { return "RGDI"; }
			}

			internal override bool PageCountSupported
			{
				get { return true; }
			}
		}

		/// <summary>
		/// Set by Open only after the report has loaded, so it stays null while a load is in
		/// progress or after a failed load.
		/// </summary>
		ReportAddressBase _reportAddress;
		string _reportPath = null;
		string _executionID = null;
		/// <summary>
		/// Holds the execution-service parameter objects. RefreshParameters edits these objects in
		/// place, and ApplyParameterValues replaces the whole list.
		/// </summary>
		IList<ReportParameter> _parameters;
		/// <summary>
		/// Built from the report's own page settings in SetExecutionInfo; GetContent and
		/// GetPageCount fall back to it when the caller passes no layout.
		/// </summary>
		PageLayout _defaultPageLayout;
		/// <summary>
		/// Both factories are read, replaced and disposed only inside lock(this), so a channel is
		/// never created from a factory that is being swapped.
		/// </summary>
		System.ServiceModel.ChannelFactory<ReportingServiceWPF.ReportingService2005SoapChannel> _reportingServiceFactory = null;
		System.ServiceModel.ChannelFactory<ReportExecutionServiceSoapChannel> _reportExecutionFactory = null;

		/// <summary>
		/// Clears all per-report state so that a failing Open does not leave the previous report's
		/// path, execution ID or parameters in place.
		/// </summary>
		void Reset()
		{
			_reportAddress = null;
			_reportPath = null;
			_executionID = null;
			_parameters = null;
			_defaultPageLayout = null;
		}

		/// <summary>
		/// When no execution factory exists yet, this returns a wrapper around a null channel
		/// instead of throwing. Callers turn that into OperationCanceledException, or into a null
		/// result in GetDocumentMap.
		/// </summary>
		ChannelWrapper<ReportExecutionServiceSoapChannel> CreateReportExecution()
		{
			lock (this)
			{
				if (_reportExecutionFactory == null) return new ChannelWrapper<ReportExecutionServiceSoapChannel>(null);
				return new ChannelWrapper<ReportExecutionServiceSoapChannel>(_reportExecutionFactory.CreateChannel());
			}
		}

		/// <summary>
		/// Same pattern as CreateReportExecution, but for the catalog service, which
		/// RefreshParameters uses.
		/// </summary>
		ChannelWrapper<ReportingServiceWPF.ReportingService2005SoapChannel> CreateReportingService()
		{
			lock (this)
			{
				if (_reportingServiceFactory == null) return new ChannelWrapper<ReportingServiceWPF.ReportingService2005SoapChannel>(null);
				return new ChannelWrapper<ReportingServiceWPF.ReportingService2005SoapChannel>(_reportingServiceFactory.CreateChannel());
			}
		}

		/// <summary>
		/// Copies the returned parameters into a new List, so the session holds its own list of the
		/// returned parameter objects. The default layout is a single column with no spacing,
		/// taking margins and paper size from the report; these numbers later pass through ToInch,
		/// which treats them as millimetres.
		/// </summary>
		void SetExecutionInfo(ExecutionInfo executionInfo)
		{
			_reportPath = executionInfo.ReportPath;
			_executionID = executionInfo.ExecutionID;
			var parameters = new List<ReportParameter>();
			foreach (var prop in executionInfo.Parameters)
			{
				parameters.Add(prop);
			}
			_parameters = parameters;
			_defaultPageLayout = new PageLayout
			{
				Columns = 1,
				ColumnSpacing = 0d,
				MarginLeft = executionInfo.ReportPageSettings.Margins.Left,
				MarginTop = executionInfo.ReportPageSettings.Margins.Top,
				MarginRight = executionInfo.ReportPageSettings.Margins.Right,
				MarginBottom = executionInfo.ReportPageSettings.Margins.Bottom,
				PageWidth = executionInfo.ReportPageSettings.PaperSize.Width,
				PageHeight = executionInfo.ReportPageSettings.PaperSize.Height
			};
		}

		/// <summary>
		/// Converts a value from the execution-service type to the catalog-service type by copying
		/// Label, Name and Value; a null input gives null.
		/// </summary>
		public static ReportingServiceWPF.ParameterValue FromExecutionParameter(ReportExecutionWPF.ParameterValue value)
		{
			if (value == null) return null;
			return new ReportingServiceWPF.ParameterValue
			{
				Label = value.Label,
				Name = value.Name,
				Value = value.Value
			};
		}

		/// <summary>
		/// A null or empty list gives null rather than an empty array, so RefreshParameters then
		/// sends no values at all. Two inputs give a two-element array in the same order.
		/// </summary>
		static ReportingServiceWPF.ParameterValue[] FromExecutionParameters(IList<ReportExecutionWPF.ParameterValue> values)
		{
			if (values == null || values.Count <= 0) return null;
			var parameters = new ReportingServiceWPF.ParameterValue[values.Count];
			for (var i = 0; i < values.Count; i++)
			{
				parameters[i] = FromExecutionParameter(values[i]);
			}
			return parameters;
		}

		/// <summary>
		/// An empty array also maps to null. Each entry is copied into the execution-service type
		/// by Label and Value.
		/// </summary>
		public static ReportExecutionWPF.ValidValue[] FromValidValues(ReportingServiceWPF.ValidValue[] validValues)
		{
			if (validValues == null || validValues.Length == 0) return null;
			var results = new ReportExecutionWPF.ValidValue[validValues.Length];
			for (var i = 0; i < results.Length; i++)
			{
				results[i] = new ReportExecutionWPF.ValidValue
				{
					Label = validValues[i].Label,
					Value = validValues[i].Value
				};
			}
			return results;
		}

		/// <summary>
		/// Copies each field across the two generated types. The State and Type enums are cast by
		/// their numeric value, so both generated enum definitions must keep the same member order.
		/// </summary>
		public static ReportExecutionWPF.ReportParameter ToExecutionParameter(ReportingServiceWPF.ReportParameter value)
		{
			if (value == null) return null;
			return new ReportExecutionWPF.ReportParameter
			{
				AllowBlank = value.AllowBlank,
				AllowBlankSpecified = value.AllowBlankSpecified,
				DefaultValues = value.DefaultValues,
				DefaultValuesQueryBased = value.DefaultValuesQueryBased,
				DefaultValuesQueryBasedSpecified = value.DefaultValuesQueryBasedSpecified,
				Dependencies = value.Dependencies,
				ErrorMessage = value.ErrorMessage,
				MultiValue = value.MultiValue,
				MultiValueSpecified = value.MultiValueSpecified,
				Name = value.Name,
				Nullable = value.Nullable,
				NullableSpecified = value.NullableSpecified,
				Prompt = value.Prompt,
				PromptUser = value.PromptUser,
				PromptUserSpecified = value.PromptUserSpecified,
				QueryParameter = value.QueryParameter,
				QueryParameterSpecified = value.QueryParameterSpecified,
				State = (ParameterStateEnum)value.State,
				StateSpecified = value.StateSpecified,
				Type = (ParameterTypeEnum)value.Type,
				TypeSpecified = value.TypeSpecified,
				ValidValues = FromValidValues(value.ValidValues),
				ValidValuesQueryBased = value.ValidValuesQueryBased,
				ValidValuesQueryBasedSpecified = value.ValidValuesQueryBasedSpecified
			};
		}

		/// <summary>
		/// Null or empty input gives null; otherwise each element is converted in place order, and
		/// null elements stay null.
		/// </summary>
		public static ReportExecutionWPF.ReportParameter[] ToExecutionParameters(ReportingServiceWPF.ReportParameter[] values)
		{
			if (values == null || values.Length == 0) return null;
			var results = new ReportExecutionWPF.ReportParameter[values.Length];
			for (var i = 0; i < values.Length; i++)
			{
				results[i] = ToExecutionParameter(values[i]);
			}
			return results;
		}

		/// <summary>
		/// Disposes both factories under the same lock that CreateReportExecution and
		/// CreateReportingService take, so those methods cannot create channels from a factory
		/// while it is being disposed.
		/// </summary>
		public override void Dispose()
		{
			lock (this)
			{
				DisposeFactory(ref _reportingServiceFactory);
				DisposeFactory(ref _reportExecutionFactory);
			}
		}

		/// <summary>
		/// The base settings are stored first. The old factories are disposed, and new ones are
		/// built on a single shared binding, with each endpoint formed by combining the server
		/// address with that service's relative path. Credentials are then applied to each factory.
		/// </summary>
		public override void SetConnectionOptions(string reportServer, ConnectionOptions connectionOptions)
		{
			base.SetConnectionOptions(reportServer, connectionOptions);

			lock (this)
			{
				DisposeFactory(ref _reportingServiceFactory);
				DisposeFactory(ref _reportExecutionFactory);

				var binding = CreateBinding(reportServer);

				_reportingServiceFactory =
					new System.ServiceModel.ChannelFactory<ReportingServiceWPF.ReportingService2005SoapChannel>
						(binding,
							new System.ServiceModel.EndpointAddress(Combine(reportServer, c_ReportingService)));
				SetupClientCredentials(_reportingServiceFactory.Credentials);

				_reportExecutionFactory =
					new System.ServiceModel.ChannelFactory<ReportExecutionServiceSoapChannel>
						(binding,
							new System.ServiceModel.EndpointAddress(Combine(reportServer, c_ReportExecution)));
				SetupClientCredentials(_reportExecutionFactory.Credentials);
			}
		}

		/// <summary>
		/// Loads a report by one of three address kinds: a report path, a drillthrough target of an
		/// existing execution, or an existing session ID. The session state is changed only after
		/// the server has answered.
		/// </summary>
		public void Open(ReportAddressBase reportAddress, CancellationToken cancellationToken)
		{
			// Runs before the remote call, so a failure or cancellation leaves the session empty
			// rather than still describing the old report.
			Reset();

			ExecutionInfo executionInfo = null;
			using (var chn = CreateReportExecution())
			{
				// A missing factory, either before SetConnectionOptions or after Dispose, is
				// reported as cancellation.
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					if (reportAddress is ReportAddress)
					{
						using (InitOperationContext(chn.Channel))
						{
							var loadReportRequest = new ReportExecutionWPF.LoadReportRequest();
							loadReportRequest.Report = CheckReportPath(((ReportAddress)reportAddress).ReportPath);

							var ar = chn.Channel.BeginLoadReport(loadReportRequest, null, null);

							// WaitAny returns 1 when the token's handle fires before the async
							// call completes; the channel is then aborted so the pending request
							// is torn down, and cancellation is raised. A call that completed
							// synchronously skips the wait.
							if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
							{
								chn.Abort();
								throw new OperationCanceledException();
							}

							// The End call returns the result of the completed operation or raises
							// its service fault, which reaches the catch below.
							executionInfo = chn.Channel.EndLoadReport(ar).executionInfo;
						}
					}
					else if (reportAddress is DrillthroughReportAddress)
					{
						using (InitOperationContext(chn.Channel))
						{
							var drillthroughReportAddress = (DrillthroughReportAddress)reportAddress;
							// A drillthrough target needs the parent execution's ID in the header
							// plus the drillthrough item ID from that execution.
							var loadReportRequest =
								new ReportExecutionWPF.LoadDrillthroughTargetRequest();
							loadReportRequest.ExecutionHeader =
								new ReportExecutionWPF.ExecutionHeader
								{
									ExecutionID = drillthroughReportAddress.ExecutionID
								};
							loadReportRequest.DrillthroughID = drillthroughReportAddress.DrillthroughID;

							var ar = chn.Channel.BeginLoadDrillthroughTarget(loadReportRequest, null, null);

							if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
							{
								chn.Abort();
								throw new OperationCanceledException();
							}

							executionInfo = chn.Channel.EndLoadDrillthroughTarget(ar).ExecutionInfo;
						}
					}
					else if (reportAddress is SessionReportAddress)
					{
						using (InitOperationContext(chn.Channel))
						{
							// Reattaching to an existing execution only fetches its info; the
							// session ID is sent as the execution ID.
							var loadReportRequest = new ReportExecutionWPF.GetExecutionInfoRequest();
							loadReportRequest.ExecutionHeader =
								new ReportExecutionWPF.ExecutionHeader
								{
									ExecutionID = ((SessionReportAddress)reportAddress).SessionID
								};
							loadReportRequest.TrustedUserHeader = new ReportExecutionWPF.TrustedUserHeader();

							var ar = chn.Channel.BeginGetExecutionInfo(loadReportRequest, null, null);

							if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
							{
								chn.Abort();
								throw new OperationCanceledException();
							}

							executionInfo = chn.Channel.EndGetExecutionInfo(ar).executionInfo;
						}
					}
				}
				catch (Exception ex)
				{
					// Security failures are wrapped with the server combined with the address
					// text, to show which report was refused; all other exceptions are rethrown
					// unchanged with their stack.
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, reportAddress.ToString()), ex);
					}
					else
					{
						throw;
					}
				}
			}
			// The state is stored only after a successful load, and _reportAddress is assigned
			// last.
			SetExecutionInfo(executionInfo);

			_reportAddress = reportAddress;
		}

		/// <summary>
		/// Requires a prior Open, because the request is built from _reportPath. Asks the catalog
		/// service for the parameter definitions as they apply to rendering with the given values,
		/// which can change dependent choices, then merges the answers into the existing parameter
		/// objects.
		/// </summary>
		public void RefreshParameters(IList<ReportExecutionWPF.ParameterValue> values, CancellationToken cancellationToken)
		{
			ReportingServiceWPF.ReportParameter[] parameters;
			using (var chn = CreateReportingService())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var refreshParametersRequest = new ReportingServiceWPF.GetReportParametersRequest();
						refreshParametersRequest.Report = CheckReportPath(_reportPath);
						refreshParametersRequest.ForRendering = true;
						// A null or empty values list is sent as null.
						refreshParametersRequest.Values = FromExecutionParameters(values);

						var ar = chn.Channel.BeginGetReportParameters(refreshParametersRequest, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						parameters = chn.Channel.EndGetReportParameters(ar).Parameters;
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}

			// Matches parameters by name, ignoring case. Server parameters with no local match are
			// skipped, local parameters the server did not return keep their old data, and Name
			// itself is never overwritten.
			for (var i = 0; i < parameters.Length; i++)
			{
				var src = parameters[i];
				var dst = _parameters.FirstOrDefault(p => string.Compare(p.Name, src.Name, StringComparison.OrdinalIgnoreCase) == 0);
				if (dst != null)
				{
					dst.AllowBlank = src.AllowBlank;
					dst.AllowBlankSpecified = src.AllowBlankSpecified;
					dst.DefaultValues = src.DefaultValues;
					dst.DefaultValuesQueryBased = src.DefaultValuesQueryBased;
					dst.DefaultValuesQueryBasedSpecified = src.DefaultValuesQueryBasedSpecified;
					dst.Dependencies = src.Dependencies;
					dst.ErrorMessage = src.ErrorMessage;
					dst.MultiValue = src.MultiValue;
					dst.MultiValueSpecified = src.MultiValueSpecified;
					dst.Nullable = src.Nullable;
					dst.NullableSpecified = src.NullableSpecified;
					dst.Prompt = src.Prompt;
					dst.PromptUser = src.PromptUser;
					dst.PromptUserSpecified = src.PromptUserSpecified;
					dst.QueryParameter = src.QueryParameter;
					dst.QueryParameterSpecified = src.QueryParameterSpecified;
					dst.State = (ParameterStateEnum)src.State;
					dst.StateSpecified = src.StateSpecified;
					dst.Type = (ParameterTypeEnum)src.Type;
					dst.TypeSpecified = src.TypeSpecified;
					// Valid values are converted into the execution-service type, because the
					// local objects are of that type.
					dst.ValidValues = FromValidValues(src.ValidValues);
					dst.ValidValuesQueryBased = src.ValidValuesQueryBased;
					dst.ValidValuesQueryBasedSpecified = src.ValidValuesQueryBasedSpecified;
				}
			}
		}

		/// <summary>
		/// Sends the values to the execution session, tagged with the current language name, and
		/// then takes the server's returned parameter array as the new _parameters. That replaces
		/// the list built by SetExecutionInfo with an array.
		/// </summary>
		public void ApplyParameterValues(ReportExecutionWPF.ParameterValue[] values, CancellationToken cancellationToken)
		{
			ReportExecutionWPF.ReportParameter[] parameters;
			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var setExecutionParametersRequest = new ReportExecutionWPF.SetExecutionParametersRequest();
						setExecutionParametersRequest.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						setExecutionParametersRequest.ParameterLanguage = ActualLanguage.Name;
						setExecutionParametersRequest.Parameters = values;

						var ar = chn.Channel.BeginSetExecutionParameters(setExecutionParametersRequest, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						parameters = chn.Channel.EndSetExecutionParameters(ar).executionInfo.Parameters;
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
			_parameters = parameters;
		}

		/// <summary>
		/// Renders pages of the open execution. startPageIndex is zero-based, while the server
		/// expects 1-based pages: startPageIndex 4 with pageCount 3 asks for pages 5 to 7. A
		/// pageCount of zero or less, or int.MaxValue, requests the whole report, which only the
		/// PDF format supports; other formats throw NotSupportedException.
		/// </summary>
		public byte[] GetContent(int startPageIndex, int pageCount, ReportFormat format, PageLayout pageLayout, int? dpiX, int? dpiY, CancellationToken cancellationToken)
		{
			// A null layout falls back to the report's default. If both are null, as before any
			// Open, ArgumentException is thrown.
			if (pageLayout == null) pageLayout = _defaultPageLayout;
			if (pageLayout == null)
			{
				throw new ArgumentException();
			}

			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					string devInfo;
					// Device info is built before the request, so a format that rejects the range
					// or whole-report mode throws before anything is sent.
					if (pageCount <= 0 || pageCount == int.MaxValue)
					{
						devInfo = format.GetDevInfoFullReport(pageLayout, dpiX, dpiY);
					}
					else
					{
						devInfo = format.GetDevInfoPageRange(startPageIndex + 1, startPageIndex + pageCount, pageLayout, dpiX, dpiY);
					}
					using (InitOperationContext(chn.Channel))
					{

						var request = new ReportExecutionWPF.RenderRequest();
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						request.Format = format.Format;
						request.DeviceInfo = devInfo;

						var ar = chn.Channel.BeginRender(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						return chn.Channel.EndRender(ar).Result;
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Lower-level overload: the format name and device-info XML are sent exactly as given,
		/// with no layout fallback or page mapping.
		/// </summary>
		public byte[] GetContent(string format, String deviceInfo, CancellationToken cancellationToken)
		{
			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();
				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var request = new ReportExecutionWPF.RenderRequest();
						
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						request.Format = format;
						request.DeviceInfo = deviceInfo;

						var ar = chn.Channel.BeginRender(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						return chn.Channel.EndRender(ar).Result;
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Makes two calls on one channel. First it renders with the format's page-count device
		/// info and discards the output; then it reads NumPages from the execution info. The order
		/// matters because the count is read after that render.
		/// </summary>
		public int GetPageCount(ReportFormat format, PageLayout pageLayout, CancellationToken cancellationToken)
		{
			// Only RPL and RGDI report PageCountSupported, so PDF and EMF fail here before any
			// layout or network work.
			if (!format.PageCountSupported) throw new NotSupportedException();

			if (pageLayout == null) pageLayout = _defaultPageLayout;
			if (pageLayout == null)
			{
				throw new ArgumentException();
			}

			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var request = new ReportExecutionWPF.RenderRequest();
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						request.Format = format.Format;
						request.DeviceInfo = format.GetDevInfoPageCount(pageLayout);

						var ar = chn.Channel.BeginRender(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						chn.Channel.EndRender(ar);

						// The second request reuses the same execution ID; cancellation is checked
						// again while waiting for it.
						var getMetadataRequest = new ReportExecutionWPF.GetExecutionInfoRequest();
						getMetadataRequest.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						ar = chn.Channel.BeginGetExecutionInfo(getMetadataRequest, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						var getMetadataResponse = chn.Channel.EndGetExecutionInfo(ar);

						return getMetadataResponse.executionInfo.NumPages;
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Unlike the other calls, a missing factory, a cancellation or an aborted channel gives
		/// null here instead of an exception.
		/// </summary>
		public ReportExecutionWPF.DocumentMapNode GetDocumentMap(CancellationToken cancellationToken)
		{
			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) return null;

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var request = new ReportExecutionWPF.GetDocumentMapRequest();
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};

						var ar = chn.Channel.BeginGetDocumentMap(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							return null;
						}

						return chn.Channel.EndGetDocumentMap(ar).result;
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else if (IsCommunicationObjectAbortedException(ex))
					{
						return null;
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Returns the server's Found flag for the toggled item.
		/// </summary>
		public bool ToggleItem(string toggleID, CancellationToken cancellationToken)
		{
			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var request = new ReportExecutionWPF.ToggleItemRequest();
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						request.ToggleID = toggleID;

						var ar = chn.Channel.BeginToggleItem(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						return chn.Channel.EndToggleItem(ar).Found;
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Sends the sort item, direction and clear flag, and returns the item and page the server
		/// reports. The page is converted to zero-based: server page 3 becomes 2.
		/// </summary>
		public ReportPosition Sort(string sortID, ReportExecutionWPF.SortDirectionEnum direction, bool clear, CancellationToken cancellationToken)
		{
			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var request = new ReportExecutionWPF.SortRequest();
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						request.Clear = clear;
						request.Direction = direction;
						request.SortItem = sortID;

						var ar = chn.Channel.BeginSort(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						var response = chn.Channel.EndSort(ar);

						return new ReportPosition(response.ReportItem, response.PageNumber - 1);
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Returns the bookmark target's unique name with its zero-based page, for example server
		/// page 1 gives 0.
		/// </summary>
		public ReportPosition NavigateBookmark(string bookmarkID, CancellationToken cancellationToken)
		{
			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var request = new ReportExecutionWPF.NavigateBookmarkRequest();
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						request.BookmarkID = bookmarkID;

						var ar = chn.Channel.BeginNavigateBookmark(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						var response = chn.Channel.EndNavigateBookmark(ar);

						return new ReportPosition(response.UniqueName, response.PageNumber - 1);
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Only the page number is read from the response, so the returned position uses the
		/// requested docMapID as the item. Server page 4 gives index 3.
		/// </summary>
		public ReportPosition NavigateDocumentMap(string docMapID, CancellationToken cancellationToken)
		{
			using (var chn = CreateReportExecution())
			{
				if (chn.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(chn.Channel))
					{
						var request = new ReportExecutionWPF.NavigateDocumentMapRequest();
						request.ExecutionHeader =
							new ReportExecutionWPF.ExecutionHeader
							{
								ExecutionID = _executionID
							};
						request.DocMapID = docMapID;

						var ar = chn.Channel.BeginNavigateDocumentMap(request, null, null);

						if (!ar.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							chn.Abort();
							throw new OperationCanceledException();
						}

						var response = chn.Channel.EndNavigateDocumentMap(ar);

						return new ReportPosition(docMapID, response.PageNumber - 1);
					}
				}
				catch (Exception ex)
				{
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, _reportPath), ex);
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Adds AltDirectorySeparator at the front unless it is already there, so calling this
		/// twice gives the same result. A null path throws NullReferenceException from StartsWith.
		/// </summary>
		public static string CheckReportPath(string reportPath)
		{
			if (reportPath.StartsWith(AltDirectorySeparator))
				return reportPath;
			else
				return AltDirectorySeparator + reportPath;
		}

		/// <summary>
		/// Null until an Open call succeeds, and again after a later Open fails.
		/// </summary>
		public ReportAddressBase ReportAddress
		{
			get { return _reportAddress; }
		}

		public string ReportPath
		{
			get { return _reportPath; }
		}

		public string ExecutionID
		{
			get { return _executionID; }
		}

		/// <summary>
		/// Returns the live collection. Items change in place after RefreshParameters, and the
		/// collection itself is replaced after ApplyParameterValues, so callers should not hold on
		/// to a reference across those calls.
		/// </summary>
		public IList<ReportExecutionWPF.ReportParameter> Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Null until Open succeeds; GetContent and GetPageCount use it whenever they are given no
		/// layout.
		/// </summary>
		public PageLayout DefaultPageLayout
		{
			get { return _defaultPageLayout; }
		}

	}
}
