/*
 * Manages one report server session through two SOAP channel factories, one for the report
 * execution service and one for the reporting service. SetConnectionOptions builds both factories.
 * Each request method then opens a fresh channel, sends one asynchronous call and waits for it or
 * for a CancellationToken. Open loads a report from a path, a drillthrough target or an existing
 * session, and stores its execution ID, parameters and default page layout. Every later parameter,
 * render, page count, document map, toggle, sort and navigation call sends that execution ID, so
 * Open must succeed before any of them. The nested ReportFormat classes build the device
 * information XML that render calls send.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BELVIVAN.Ssrs;
using BELVIVAN.ImportServices.ReportingServiceWPF;
using BELVIVAN.ImportServices.ReportExecutionWPF;
using ReportingService4 = BELVIVAN.ImportServices.ReportingServiceWPF;
using ReportExecution4 = BELVIVAN.ImportServices.ReportExecutionWPF;
using ExecutionInfo = BELVIVAN.ImportServices.ReportExecutionWPF.ExecutionInfo;
using ParameterValue = BELVIVAN.ImportServices.ReportExecutionWPF.ParameterValue;
using ReportParameter = BELVIVAN.ImportServices.ReportExecutionWPF.ReportParameter;
using ValidValue = BELVIVAN.ImportServices.ReportExecutionWPF.ValidValue;
using ParameterStateEnum = BELVIVAN.ImportServices.ReportExecutionWPF.ParameterStateEnum;
using ParameterTypeEnum = BELVIVAN.ImportServices.ReportExecutionWPF.ParameterTypeEnum;

namespace C1.Win.Ssrs
{
	/// <summary>
	/// Holds the state of one opened report execution. The factory fields are read and replaced
	/// under lock(this). The session fields written by Open and the parameter methods are written
	/// without that lock.
	/// </summary>
	public class ReportSession : ConnectionBase
	{
		/// <summary>
		/// The address passed to the last successful Open. It is set only after the server call and
		/// SetExecutionInfo have both succeeded.
		/// </summary>
		private ReportAddressBase _reportAddress = null;
		private string _reportPath = null;
		/// <summary>
		/// Server-side execution identifier taken from the execution info. Every request after Open
		/// copies it into its ExecutionHeader.
		/// </summary>
		private string _executionID = null;

		/// <summary>
		/// Parameter descriptions for the current execution. Open fills this with a new list,
		/// RefreshParameters updates its items in place, and ApplyParameterValues replaces it with
		/// the server's array.
		/// </summary>
		private IList<ReportParameter> _parameters = null;
		/// <summary>
		/// Layout used by GetContent and GetPageCount when the caller passes null. It is built from
		/// the server's page settings in SetExecutionInfo.
		/// </summary>
		private PageLayout _defaultPageLayout = null;

		/// <summary>
		/// Clears every session field at the start of Open. If the load then fails, the session
		/// reports no address, path, execution ID, parameters or layout instead of the previous
		/// report's values.
		/// </summary>
		private void Reset()
		{
			_reportAddress = null;
			_reportPath = null;
			_executionID = null;

			_parameters = null;
			_defaultPageLayout = null;
		}

		/// <summary>
		/// Both factories are created together in SetConnectionOptions, share one binding, and are
		/// disposed together. They stay null until SetConnectionOptions has run.
		/// </summary>
		private System.ServiceModel.ChannelFactory<ReportingService4.ReportingService2005SoapChannel> _reportingServiceFactory = null;
		private System.ServiceModel.ChannelFactory<ReportExecution4.ReportExecutionServiceSoapChannel> _reportExecutionFactory = null;

		/// <summary>
		/// Returns a wrapper around a new execution-service channel. If no factory exists yet, the
		/// wrapper holds a null channel, and callers treat that as cancellation. The lock keeps
		/// channel creation from running while SetConnectionOptions or Dispose is swapping the
		/// factories.
		/// </summary>
		private ChannelWrapper<ReportExecution4.ReportExecutionServiceSoapChannel> CreateReportExecution()
		{
            lock (this)
            {
                if (_reportExecutionFactory == null)
                    return new ChannelWrapper<ReportExecution4.ReportExecutionServiceSoapChannel>(null);
                return new ChannelWrapper<ReportExecution4.ReportExecutionServiceSoapChannel>(_reportExecutionFactory.CreateChannel());
            }
		}

		/// <summary>
		/// Same as CreateReportExecution, but for the reporting-service factory, which only
		/// RefreshParameters uses.
		/// </summary>
		private ChannelWrapper<ReportingService4.ReportingService2005SoapChannel> CreateReportingService()
		{
            lock (this)
            {
                if (_reportingServiceFactory == null)
                    return new ChannelWrapper<ReportingService4.ReportingService2005SoapChannel>(null);
                return new ChannelWrapper<ReportingService4.ReportingService2005SoapChannel>(_reportingServiceFactory.CreateChannel());
            }
		}

		/// <summary>
		/// Copies the server's execution info into the session fields. The parameters are copied
		/// into a new list, but the list holds the same ReportParameter objects, so later in-place
		/// updates change those objects.
		/// </summary>
		private void SetExecutionInfo(ExecutionInfo executionInfo)
		{
			_reportPath = executionInfo.ReportPath;
			_executionID = executionInfo.ExecutionID;

			List<ReportParameter> newParameters = new List<ReportParameter>();
			foreach (ReportParameter r in executionInfo.Parameters)
			{
				newParameters.Add(r);
			}
			_parameters = newParameters;

            // The default layout always has one column and zero column spacing. Margins and page
            // size come straight from the server's page settings. The format classes pass these
            // values through ToInch, which treats them as millimetres.
            _defaultPageLayout = new PageLayout()
            {
                Columns = 1,
                ColumnSpacing = 0,
                MarginLeft = executionInfo.ReportPageSettings.Margins.Left,
                MarginTop = executionInfo.ReportPageSettings.Margins.Top,
                MarginRight = executionInfo.ReportPageSettings.Margins.Right,
                MarginBottom = executionInfo.ReportPageSettings.Margins.Bottom,
                PageWidth = executionInfo.ReportPageSettings.PaperSize.Width,
                PageHeight = executionInfo.ReportPageSettings.PaperSize.Height
            };
		}
		#region Conversions

		/// <summary>
		/// Converts one execution-service parameter value into the reporting-service type by
		/// copying Label, Name and Value. A null input gives null.
		/// </summary>
		public static ReportingService4.ParameterValue FromExecutionParameter(ReportExecution4.ParameterValue value)
		{
			if (value == null)
				return null;
            return new ReportingService4.ParameterValue()
            {
                Label = value.Label,
                Name = value.Name,
                Value = value.Value
            };
		}

		/// <summary>
		/// Converts a list of values for GetReportParametersRequest. Both a null list and an empty
		/// list return null rather than an empty array, so the request then carries no values. Null
		/// items stay null in the result.
		/// </summary>
		private static ReportingService4.ParameterValue[] FromExecutionParameters(IList<ReportExecution4.ParameterValue> values)
		{
			if (values == null || values.Count <= 0)
				return null;
			ReportingService4.ParameterValue[] result = new ReportingService4.ParameterValue[values.Count];
			for (int i = 0; i < values.Count; i++)
			{
				result[i] = FromExecutionParameter(values[i]);
			}
			return result;
		}

		/// <summary>
		/// Copies Label and Value of each reporting-service valid value into the execution-service
		/// type. A null or zero-length input gives null, not an empty array.
		/// </summary>
		public static ValidValue[] FromValidValues(ReportingService4.ValidValue[] validValues)
		{
			if (validValues == null || validValues.Length == 0)
				return null;
			ValidValue[] result = new ValidValue[validValues.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = new ValidValue
				{
					Label = validValues[i].Label,
					Value = validValues[i].Value
				};
			}
			return result;
		}

		/// <summary>
		/// Builds an execution-service ReportParameter from a reporting-service one, field by
		/// field. State and Type are cast by their numeric value, so the result is correct only if
		/// both enums use the same numbering. ValidValues goes through FromValidValues, so an empty
		/// list becomes null.
		/// </summary>
		public static ReportParameter ToExecutionParameter(ReportingService4.ReportParameter value)
		{
			if (value == null)
				return null;
            return new ReportParameter()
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
		/// Maps each element through ToExecutionParameter. A null or zero-length array returns
		/// null, and null elements stay null.
		/// </summary>
		public static ReportParameter[] ToExecutionParameters(ReportingService4.ReportParameter[] values)
		{
			if (values == null || values.Length == 0)
				return null;
			ReportParameter[] result = new ReportParameter[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = ToExecutionParameter(values[i]);
			}
			return result;
		}

		#endregion

		#region IDisposable Support

		/// <summary>
		/// Disposes both channel factories under the same lock that channel creation takes. This
		/// way no channel is created from a factory while it is being disposed.
		/// </summary>
		override public void Dispose()
		{
            lock (this)
            {
                DisposeFactory(ref _reportingServiceFactory);
                DisposeFactory(ref _reportExecutionFactory);
            }
		}

		#endregion

		/// <summary>
		/// Applies the base options first, then replaces both factories. The old factories are
		/// disposed before the new ones are built. The two new factories share one binding from
		/// CreateBinding, and each gets its endpoint by combining reportServer with its service
		/// constant. Everything runs inside lock(this), so a concurrent CreateReportExecution or
		/// CreateReportingService sees either the old pair or the new pair, never a mix.
		/// </summary>
		override public void SetConnectionOptions(string reportServer, ConnectionOptions connectionOptions)
		{
			base.SetConnectionOptions(reportServer, connectionOptions);
            lock (this)
            {
                DisposeFactory(ref _reportingServiceFactory);
                DisposeFactory(ref _reportExecutionFactory);

                System.ServiceModel.Channels.Binding binding = CreateBinding(reportServer);

                _reportingServiceFactory = new System.ServiceModel.ChannelFactory<ReportingService4.ReportingService2005SoapChannel>(
                    binding, new System.ServiceModel.EndpointAddress(Combine(reportServer, c_ReportingService)));
                // Credentials are set up on each factory before any channel is created from it, so
                // every later channel uses them.
                SetupClientCredentials(_reportingServiceFactory.Credentials);

                _reportExecutionFactory = new System.ServiceModel.ChannelFactory<ReportExecution4.ReportExecutionServiceSoapChannel>(binding,
                    new System.ServiceModel.EndpointAddress(Combine(reportServer, c_ReportExecution)));
                SetupClientCredentials(_reportExecutionFactory.Credentials);
            }
		}

		/// <summary>
		/// Loads report metadata from the server and fills the session fields. The server call
		/// depends on the kind of address: LoadReport for ReportAddress, LoadDrillthroughTarget for
		/// DrillthroughReportAddress (it needs the parent execution ID and drillthrough ID), and
		/// GetExecutionInfo for SessionReportAddress (it reuses an existing session ID).
		/// Cancellation aborts the channel and throws OperationCanceledException. Security failures
		/// are rethrown as SecurityException naming the server and address.
		/// </summary>
		public void Open(ReportAddressBase reportAddress, CancellationToken cancellationToken)
		{
			// Reset runs before any server call, so a failed or cancelled Open leaves the session
			// empty rather than holding stale values.
			Reset();
			ExecutionInfo executionInfo = null;

			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				// A null channel means SetConnectionOptions has not produced a factory. This is
				// reported the same way as a cancelled call.
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					ReportAddress ra = reportAddress as ReportAddress;
					DrillthroughReportAddress dra = reportAddress as DrillthroughReportAddress;
					SessionReportAddress sra = reportAddress as SessionReportAddress;
					if (ra != null)
					{
						using (InitOperationContext(channel))
						{
							LoadReportRequest request1 = new LoadReportRequest();
							// CheckReportPath makes sure the path starts with the separator before
							// it is sent.
							request1.Report = CheckReportPath(ra.ReportPath);
                            IAsyncResult asyncResult = channel.BeginLoadReport(request1, null, null);
                            // WaitAny returns the index of the first handle that is signalled, so
                            // 1 means the token fired before the call finished. If both are
                            // signalled, WaitAny returns the lower index, 0, and the result is
                            // read normally. A call that completed synchronously skips the wait.
                            if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                            {
                                // The channel is aborted rather than closed, so disposing the
                                // wrapper does not wait on the pending call.
                                ebcs.Abort();
                                throw new OperationCanceledException();
                            }
                            executionInfo = channel.EndLoadReport(asyncResult).executionInfo;
                        }
					}
					else if (dra != null)
					{
						using (InitOperationContext(channel))
						{
							LoadDrillthroughTargetRequest request2 = new LoadDrillthroughTargetRequest();
							request2.ExecutionHeader = new ReportExecution4.ExecutionHeader();
							request2.ExecutionHeader.ExecutionID = dra.ExecutionID;
							request2.DrillthroughID = dra.DrillthroughID;
                            IAsyncResult asyncResult = channel.BeginLoadDrillthroughTarget(request2, null, null);
                            if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                            {
                                ebcs.Abort();
                                throw new OperationCanceledException();
                            }
                            executionInfo = channel.EndLoadDrillthroughTarget(asyncResult).ExecutionInfo;
                        }
					}
					else if (sra != null)
					{
						using (InitOperationContext(channel))
						{
							GetExecutionInfoRequest request3 = new GetExecutionInfoRequest();
							request3.ExecutionHeader = new ReportExecution4.ExecutionHeader();
							request3.ExecutionHeader.ExecutionID = sra.SessionID;
							// The session branch is the only one that attaches an empty
							// TrustedUserHeader to its request.
							request3.TrustedUserHeader = new ReportExecution4.TrustedUserHeader();
                            IAsyncResult asyncResult = channel.BeginGetExecutionInfo(request3, null, null);
                            if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                            {
                                ebcs.Abort();
                                throw new OperationCanceledException();
                            }
                            executionInfo = channel.EndGetExecutionInfo(asyncResult).executionInfo;
                        }
                    }
                }
				catch (Exception ex)
				{
					// Security-related failures are wrapped so the message names the server and
					// the requested address. Any other exception is rethrown with throw; so its
					// stack trace is kept.
					if (IsSecurityException(ex))
						throw new SecurityException(Combine(ReportServer, reportAddress.ToString()), ex);
					throw;
				}
			}

			// SetExecutionInfo runs after the using block has released the channel. The address is
			// stored last, so it is set only when loading succeeded.
			SetExecutionInfo(executionInfo);
			_reportAddress = reportAddress;
		}

		/// <summary>
		/// Asks the reporting service for the report's parameters, computed for rendering with the
		/// given values. It then copies the returned descriptions onto the matching entries of the
		/// session's parameter list. It relies on Open having set _reportPath and _parameters.
		/// </summary>
		public void RefreshParameters(IList<ReportExecution4.ParameterValue> values, CancellationToken cancellationToken)
		{
			ReportingService4.ReportParameter[] parameters;
			using (var escs = CreateReportingService())
			{
				var channel = escs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						GetReportParametersRequest request = new GetReportParametersRequest();
						request.Report = CheckReportPath(_reportPath);
						request.ForRendering = true;
						// The values become null when the list is empty, so the server then
						// evaluates the parameters without supplied values.
						request.Values = FromExecutionParameters(values);
                        IAsyncResult asyncResult = channel.BeginGetReportParameters(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            escs.Abort();
                            throw new OperationCanceledException();
                        }

                        parameters = channel.EndGetReportParameters(asyncResult).Parameters;
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}

			// Each server parameter is matched by name, ignoring case, to the first local entry.
			// Server parameters with no local match are skipped, and local entries the server did
			// not return keep their old fields. Name itself is never overwritten.
			for (int i = 0; i < parameters.Length; i++)
			{
				ReportingService4.ReportParameter src = parameters[i];
				ReportExecution4.ReportParameter dest = _parameters.FirstOrDefault(p => string.Compare(p.Name, src.Name, StringComparison.OrdinalIgnoreCase) == 0);

				if (dest != null)
				{
					dest.AllowBlank = src.AllowBlank;
					dest.AllowBlankSpecified = src.AllowBlankSpecified;
					dest.DefaultValues = src.DefaultValues;
					dest.DefaultValuesQueryBased = src.DefaultValuesQueryBased;
					dest.DefaultValuesQueryBasedSpecified = src.DefaultValuesQueryBasedSpecified;
					dest.Dependencies = src.Dependencies;
					dest.ErrorMessage = src.ErrorMessage;
					dest.MultiValue = src.MultiValue;
					dest.MultiValueSpecified = src.MultiValueSpecified;
					dest.Nullable = src.Nullable;
					dest.NullableSpecified = src.NullableSpecified;
					dest.Prompt = src.Prompt;
					dest.PromptUser = src.PromptUser;
					dest.PromptUserSpecified = src.PromptUserSpecified;
					dest.QueryParameter = src.QueryParameter;
					dest.QueryParameterSpecified = src.QueryParameterSpecified;
					// The enums are cast by numeric value between the two service namespaces, as
					// in ToExecutionParameter.
					dest.State = (ReportExecution4.ParameterStateEnum)src.State;
					dest.StateSpecified = src.StateSpecified;
					dest.Type = (ReportExecution4.ParameterTypeEnum)src.Type;
					dest.TypeSpecified = src.TypeSpecified;
					// ValidValues is converted through FromValidValues, so an empty server list
					// becomes null here as well.
					dest.ValidValues = FromValidValues(src.ValidValues);
					dest.ValidValuesQueryBased = src.ValidValuesQueryBased;
					dest.ValidValuesQueryBasedSpecified = src.ValidValuesQueryBasedSpecified;
				}
			}
		}

		/// <summary>
		/// Sends parameter values to the current execution, tagged with the name of ActualLanguage
		/// so the server can parse culture-dependent values. The server's returned parameter array
		/// then replaces _parameters entirely, unlike RefreshParameters, which updates entries in
		/// place.
		/// </summary>
		public void ApplyParameterValues(ReportExecution4.ParameterValue[] values, CancellationToken cancellationToken)
		{
			ReportExecution4.ReportParameter[] infoParameters;
			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						SetExecutionParametersRequest request = new SetExecutionParametersRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						request.ParameterLanguage = ActualLanguage.Name;
						request.Parameters = values;
                        IAsyncResult asyncResult = channel.BeginSetExecutionParameters(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        infoParameters = channel.EndSetExecutionParameters(asyncResult).executionInfo.Parameters;
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
			// The assignment happens only after the call succeeded. A cancelled or failed call
			// leaves the previous parameters in place.
			_parameters = infoParameters;
		}

		/// <summary>
		/// Renders part or all of the current execution in the given format and returns the raw
		/// bytes. startPageIndex is zero-based and is converted to the one-based page numbers that
		/// the device info uses.
		/// </summary>
		public byte[] GetContent(int startPageIndex, int pageCount, ReportSession.ReportFormat format, PageLayout pageLayout, 
			Nullable<int> dpiX, Nullable<int> dpiY, CancellationToken cancellationToken)
		{
			// A null layout falls back to the one taken from the server at Open. If Open has not
			// run, both are null and ArgumentException is thrown.
			if (pageLayout == null)
				pageLayout = _defaultPageLayout;
			if (pageLayout == null)
				throw new ArgumentException();

			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					string devInfo;
					// A pageCount of zero or less, or int.MaxValue, asks for the whole report.
					// Treating int.MaxValue this way also keeps startPageIndex + pageCount from
					// overflowing. Only PdfFormat supports the whole-report form; the other
					// formats throw NotSupportedException here.
					if (pageCount <= 0 || pageCount == int.MaxValue)
					{
						devInfo = format.GetDevInfoFullReport(pageLayout, dpiX, dpiY);
					}
					else
					{
						// The range is converted to one-based, inclusive page numbers:
						// startPageIndex 2 with pageCount 1 gives StartPage 3 and EndPage 3. RPL
						// and image formats accept only such single-page ranges; a wider range
						// throws ArgumentException.
						devInfo = format.GetDevInfoPageRange(startPageIndex + 1, startPageIndex + pageCount, pageLayout, dpiX, dpiY);
					}

					using (InitOperationContext(channel))
					{
						RenderRequest request = new RenderRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						request.Format = format.Format;
						request.DeviceInfo = devInfo;
                        IAsyncResult asyncResult = channel.BeginRender(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        return channel.EndRender(asyncResult).Result;
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
		}

		/// <summary>
		/// Renders with a caller-supplied format name and device info string, bypassing
		/// ReportFormat. Nothing is validated before the request is sent.
		/// </summary>
		public byte[] GetContent(string format, string deviceInfo, CancellationToken cancellationToken)
		{
			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						RenderRequest request = new RenderRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						request.Format = format;
						request.DeviceInfo = deviceInfo;
                        IAsyncResult asyncResult = channel.BeginRender(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        return channel.EndRender(asyncResult).Result;
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
		}

		/// <summary>
		/// Finds the page count in two calls on one channel: a render with the format's page-count
		/// device info, then GetExecutionInfo to read NumPages. Only RPL and RGDI report
		/// PageCountSupported. The layout null check still applies, although those two formats
		/// ignore the layout.
		/// </summary>
		public int GetPageCount(ReportSession.ReportFormat format, PageLayout pageLayout, CancellationToken cancellationToken)
		{

			if (!format.PageCountSupported)
				throw new NotSupportedException();
			if (pageLayout == null)
				pageLayout = _defaultPageLayout;
			if (pageLayout == null)
				throw new ArgumentException();

			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						RenderRequest request1 = new RenderRequest();
						request1.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request1.ExecutionHeader.ExecutionID = _executionID;
						request1.Format = format.Format;
						request1.DeviceInfo = format.GetDevInfoPageCount(pageLayout);
                        var asyncResult1 = channel.BeginRender(request1, null, null);
                        if (!asyncResult1.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult1.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        // The rendered bytes are discarded. The render call is made only so the
                        // execution has been rendered before its page count is read.
                        channel.EndRender(asyncResult1);


                        GetExecutionInfoRequest request2 = new GetExecutionInfoRequest();
						request2.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request2.ExecutionHeader.ExecutionID = _executionID;
                        // The second call is checked for cancellation separately, so a token fired
                        // between the two calls still aborts the channel.
                        var asyncResult2 = channel.BeginGetExecutionInfo(request2, null, null);
                        if (!asyncResult2.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult2.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        // This is the total page count as the execution reports it after the
                        // render call above.
                        return channel.EndGetExecutionInfo(asyncResult2).executionInfo.NumPages;
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
		}

		/// <summary>
		/// Returns the document map of the current execution. Unlike the other request methods,
		/// this one returns null instead of throwing when there is no channel, when the token
		/// fires, or when the channel was aborted.
		/// </summary>
		public ReportExecution4.DocumentMapNode GetDocumentMap(CancellationToken cancellationToken)
		{

			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					return null;
				}

				try
				{
					using (InitOperationContext(channel))
					{
						GetDocumentMapRequest request = new GetDocumentMapRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						IAsyncResult asyncResult = channel.BeginGetDocumentMap(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            return null;
                        }
                        return channel.EndGetDocumentMap(asyncResult).result;
					}
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					else if (IsCommunicationObjectAbortedException(e))
						return null;
					throw;
				}
			}
		}

		/// <summary>
		/// Toggles a show/hide item in the current execution. It returns the server's Found flag,
		/// which tells whether the toggle ID matched an item.
		/// </summary>
		public bool ToggleItem(string toggleID, CancellationToken cancellationToken)
		{
			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						ToggleItemRequest request = new ToggleItemRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						request.ToggleID = toggleID;
                        IAsyncResult asyncResult = channel.BeginToggleItem(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        return channel.EndToggleItem(asyncResult).Found;
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
		}

		/// <summary>
		/// Applies or clears an interactive sort and returns where the sorted item now is. The
		/// server's one-based page number is turned into a zero-based index: page 1 becomes 0.
		/// </summary>
		public ReportPosition Sort(string sortID, ReportExecution4.SortDirectionEnum direction, bool clear, CancellationToken cancellationToken)
		{
			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						SortRequest request = new SortRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						request.Clear = clear;
						request.Direction = direction;
						request.SortItem = sortID;
						IAsyncResult asyncResult = channel.BeginSort(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        var response = channel.EndSort(asyncResult);
                        return new ReportPosition(response.ReportItem, response.PageNumber - 1);
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
		}

		/// <summary>
		/// Resolves a bookmark to its item name and a zero-based page index. The server's page
		/// number is reduced by one, as in Sort.
		/// </summary>
		public ReportPosition NavigateBookmark(string bookmarkID, CancellationToken cancellationToken)
		{

			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						NavigateBookmarkRequest request = new NavigateBookmarkRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						request.BookmarkID = bookmarkID;
						IAsyncResult asyncResult = channel.BeginNavigateBookmark(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        var response = channel.EndNavigateBookmark(asyncResult);
                        return new ReportPosition(response.UniqueName, response.PageNumber - 1);
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
		}

		/// <summary>
		/// Resolves a document map entry to a zero-based page index. The returned position carries
		/// the docMapID that was passed in, because only PageNumber is read from the response.
		/// </summary>
		public ReportPosition NavigateDocumentMap(string docMapID, CancellationToken cancellationToken)
		{

			using (var ebcs = CreateReportExecution())
			{
				var channel = ebcs.Channel;
				if (channel == null)
				{
					throw new OperationCanceledException();
				}
				try
				{
					using (InitOperationContext(channel))
					{
						NavigateDocumentMapRequest request = new NavigateDocumentMapRequest();
						request.ExecutionHeader = new ReportExecution4.ExecutionHeader();
						request.ExecutionHeader.ExecutionID = _executionID;
						request.DocMapID = docMapID;
						IAsyncResult asyncResult = channel.BeginNavigateDocumentMap(request, null, null);
                        if (!asyncResult.CompletedSynchronously && WaitHandle.WaitAny(new WaitHandle[] { asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                        {
                            ebcs.Abort();
                            throw new OperationCanceledException();
                        }
                        var response = channel.EndNavigateDocumentMap(asyncResult);
                        return new ReportPosition(docMapID, response.PageNumber - 1);
                    }
				}
				catch (Exception e)
				{
					if (IsSecurityException(e))
						throw new SecurityException(Combine(ReportServer, _reportPath), e);
					throw;
				}
			}
		}

		/// <summary>
		/// Prefixes AltDirectorySeparator when the path does not already start with it. For
		/// example, "Sales" gains the prefix, while a path that already starts with the separator
		/// is returned unchanged. A null path throws NullReferenceException from StartsWith.
		/// </summary>
		public static string CheckReportPath(string reportPath)
		{
			if (reportPath.StartsWith(AltDirectorySeparator))
				return reportPath;
			return AltDirectorySeparator + reportPath;
		}

		#region Public Properties

		/// <summary>
		/// Null until Open succeeds. Reset clears it again at the start of every Open.
		/// </summary>
		public ReportAddressBase ReportAddress
		{
			get
			{
				return _reportAddress;
			}
		}

		public string ReportPath
		{
			get
			{
				return _reportPath;
			}
		}

		/// <summary>
		/// Null until Open succeeds. Every request method after Open sends this value.
		/// </summary>
		public string ExecutionID
		{
			get
			{
				return _executionID;
			}
		}

		/// <summary>
		/// Exposes the same list object that RefreshParameters updates in place and
		/// ApplyParameterValues replaces.
		/// </summary>
		public IList<ReportExecution4.ReportParameter> Parameters
		{
			get
			{
				return _parameters;
			}
		}

		public PageLayout DefaultPageLayout
		{
			get
			{
				return _defaultPageLayout;
			}
		}

		#endregion

		#region ReportFormat base class

		/// <summary>
		/// Describes one rendering format: its server format name, whether it can report a page
		/// count, and how to build device info for a whole report, a page range, or a page-count
		/// render. The constructor is internal, so only types in this assembly can derive from it.
		/// The four shared instances below are the formats callers pass to GetContent and
		/// GetPageCount.
		/// </summary>
		public abstract class ReportFormat
		{
			internal const double MmPerInch = 25.4;

            internal abstract string GetDevInfoFullReport(PageLayout pageLayout, Nullable<int> dpiX, Nullable<int> dpiY);
            internal abstract string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout, 
                Nullable<int> dpiX, Nullable<int> dpiY);
            internal abstract string GetDevInfoPageCount(PageLayout pageLayout);

            internal abstract string Format { get; }
            internal abstract bool PageCountSupported { get; }

			internal ReportFormat()
			{
			}

			/// <summary>
			/// Converts millimetres to inches with two decimals, using the invariant culture so the
			/// decimal separator is always a period. For example, 210 becomes 210 / 25.4 = 8.2677…,
			/// written as "8.27".
			/// </summary>
			internal static string ToInch(double mmValue)
			{
				return (mmValue / MmPerInch).ToString("0.00", CultureInfo.InvariantCulture);
			}

			public static readonly ReportFormat Rpl = new RplFormat();
			public static readonly ReportFormat Emf = new EmfFormat();
			public static readonly ReportFormat Pdf = new PdfFormat();
			public static readonly ReportFormat Rgdi = new RgdiFormat();
		}

		#endregion

		/// <summary>
		/// Builds RPL device info with only start and end page filled in. The page layout and DPI
		/// are ignored.
		/// </summary>
		internal class RplFormat : ReportFormat
        {
			const string c_DevInfo =
				"<DeviceInfo>" +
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

            internal override string GetDevInfoFullReport(PageLayout pageLayout, Nullable<int> dpiX, Nullable<int> dpiY)
            {
                throw new NotSupportedException();
            }

            internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout,
                Nullable<int> dpiX, Nullable<int> dpiY)
            {
                // Only a single page can be requested. startPage 3 with endPage 3 is accepted,
                // while 3 to 4 throws ArgumentException.
                if (startPage != endPage)
                    throw new ArgumentException();
                return string.Format(c_DevInfo, startPage, endPage);
            }

            internal override string GetDevInfoPageCount(PageLayout pageLayout)
            {
                // The page-count render uses StartPage and EndPage 0. GetPageCount sends this
                // string and then reads NumPages.
                return string.Format(c_DevInfo, 0, 0);
            }

            internal override string Format
			{
				get
				{
					return "RPL";
				}
			}

			internal override bool PageCountSupported
			{
				get
				{
					return true;
				}
			}
		}

        /// <summary>
        /// Shared device info builder for image output. Subclasses supply only OutputFormat. Page
        /// size and margins are written in inches via ToInch, and only single-page ranges are
        /// supported.
        /// </summary>
        internal abstract class ImageFormat : ReportFormat
        {
			const string c_DevInfo =
				"<DeviceInfo>" +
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
                    "{11}" + //Print Dpi X/Y
					"<ErrorResponsiveAsXml>true</ErrorResponsiveAsXml>" +
					"<AllowNewSessions>false</AllowNewSessions>" +
					"<PageCountMode>Actual</PageCountMode>" +
					"<PersistStreams>True</PersistStreams>" +
				"</DeviceInfo>";

            internal abstract string OutputFormat { get; }

            internal override string GetDevInfoFullReport(PageLayout pageLayout, Nullable<int> dpiX, Nullable<int> dpiY)
            {
                throw new NotSupportedException();
            }

            internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout,
                Nullable<int> dpiX, Nullable<int> dpiY)
            {
                if (startPage != endPage)
                    throw new ArgumentException();
                string printDpi = "";
                // DPI elements are added only when both values are given. For example, 300 and 300
                // yield "<PrintDpiX>300</PrintDpiX><PrintDpiY>300</PrintDpiY>". If either value is
                // null, the placeholder becomes an empty string.
                if (dpiX != null && dpiY != null)
                {
                    printDpi = string.Format("<PrintDpiX>{0}</PrintDpiX><PrintDpiY>{1}</PrintDpiY>", dpiX.Value, dpiY.Value);
                }
                // Columns is written as a plain count, while every length goes through ToInch. An
                // A4 page of 210 mm wide becomes "8.27in" in the PageWidth element.
                return string.Format(c_DevInfo, startPage, endPage, OutputFormat, ToInch(pageLayout.PageWidth), ToInch(pageLayout.PageHeight),
                        ToInch(pageLayout.MarginLeft), ToInch(pageLayout.MarginTop), ToInch(pageLayout.MarginRight), ToInch(pageLayout.MarginBottom),
                        pageLayout.Columns, ToInch(pageLayout.ColumnSpacing), printDpi);
            }

            internal override string GetDevInfoPageCount(PageLayout pageLayout)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Every image subtype sends "IMAGE" as the render format. The concrete type appears
            /// only in the OutputFormat element of the device info.
            /// </summary>
            internal override string Format
			{
				get
				{
					return "IMAGE";
				}
			}

			internal override bool PageCountSupported
			{
				get
				{
					return false;
				}
			}
		}

        /// <summary>
        /// EMF output through the shared image device info.
        /// </summary>
        internal class EmfFormat : ImageFormat
        {
			internal override string OutputFormat
			{
				get
				{
					return "emf";
				}
			}
		}

		/// <summary>
		/// Builds PDF device info with page size, margins, columns and spacing, all lengths
		/// converted to inches. It is the only format that supports rendering the whole report, and
		/// it does not support a page count.
		/// </summary>
		internal class PdfFormat : ReportFormat
        {
			const string c_DevInfo =
				"<DeviceInfo>" +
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

            internal override string GetDevInfoFullReport(PageLayout pageLayout, Nullable<int> dpiX, Nullable<int> dpiY)
            {
                // The whole report is requested with StartPage and EndPage both 0. DPI arguments
                // are ignored by this format.
                return string.Format(c_DevInfo, 0, 0, ToInch(pageLayout.PageWidth), ToInch(pageLayout.PageHeight), ToInch(pageLayout.MarginLeft),
                        ToInch(pageLayout.MarginTop), ToInch(pageLayout.MarginRight), ToInch(pageLayout.MarginBottom), pageLayout.Columns,
                         ToInch(pageLayout.ColumnSpacing));
            }

            internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout,
                Nullable<int> dpiX, Nullable<int> dpiY)
            {
                // Unlike the RPL and image formats, any page span is accepted here. For example,
                // pages 2 to 5 go out as StartPage 2 and EndPage 5.
                return string.Format(c_DevInfo, startPage, endPage, ToInch(pageLayout.PageWidth), ToInch(pageLayout.PageHeight), ToInch(pageLayout.MarginLeft),
                        ToInch(pageLayout.MarginTop), ToInch(pageLayout.MarginRight), ToInch(pageLayout.MarginBottom), pageLayout.Columns,
                         ToInch(pageLayout.ColumnSpacing));
            }

            internal override string GetDevInfoPageCount(PageLayout pageLayout)
            {
                throw new NotSupportedException();
            }

            internal override string Format
			{
				get
				{
					return "PDF";
				}
			}

			internal override bool PageCountSupported
			{
				get
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Builds the same start and end page device info as RplFormat, but accepts ranges longer
		/// than one page. It reports page counts through the same 0-to-0 page-count string.
		/// </summary>
		internal class RgdiFormat : ReportFormat
        {
			const string c_DevInfo =
				"<DeviceInfo>" +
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

            internal override string GetDevInfoFullReport(PageLayout pageLayout, Nullable<int> dpiX, Nullable<int> dpiY)
            {
                throw new NotSupportedException();
            }

            internal override string GetDevInfoPageRange(int startPage, int endPage, PageLayout pageLayout,
                Nullable<int> dpiX, Nullable<int> dpiY)
            {
                return string.Format(c_DevInfo, startPage, endPage);
            }

            internal override string GetDevInfoPageCount(PageLayout pageLayout)
            {
                return string.Format(c_DevInfo, 0, 0);
            }

            internal override string Format
			{
				get
				{
					return "RGDI";
				}
			}

			internal override bool PageCountSupported
			{
				get
				{
					return true;
				}
			}
		}
	}
}
