using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using BELVIVAN.ImportServices.ReportingServiceWPF;

namespace BELVIVAN.Ssrs
{
	/// <summary>
	/// This object represents the facilities provided by a Report Server Web service.
	/// </summary>
	public class ServerConnection : ConnectionBase
	{
		//----------------------------------------
		#region ** SOAP interface

		private ChannelFactory<ReportingService2005SoapChannel> _reportingServiceFactory;

		/// <summary>
		/// Dispose object and unbind and free unmanaged resources.
		/// </summary>
		public override void Dispose()
		{
			// Disposal takes the same lock as channel creation and reconfiguration, so a channel
			// is never created from a factory that is being torn down.
			lock (this)
			{
				DisposeFactory(ref _reportingServiceFactory);
			}
		}

		/// <summary>
		/// A null factory still yields a wrapper, but with a null channel; callers treat that as
		/// cancellation rather than calling the service.
		/// </summary>
		private ChannelWrapper<ReportingService2005SoapChannel> CreateReportingService()
		{
			lock (this)
			{
				return _reportingServiceFactory == null
					? new ChannelWrapper<ReportingService2005SoapChannel>(null)
					: new ChannelWrapper<ReportingService2005SoapChannel>(_reportingServiceFactory.CreateChannel());
			}
		}

		#endregion

		//-----------------------------------------
		#region ** overrides

		/// <summary>
		/// This method connects via the Web service to a report server.
		/// Use its functionality by using the methods outlined below.
		/// </summary>
		/// <param name="reportServer">The URL for the Report Server instance.
		/// For example, http://MyServer/ReportServer.
		/// </param>
		/// <param name="connectionOptions">
		/// A ConnectionOptions instance that outlines the credentials 
		/// as well as the proxy configurations.
		/// </param>
		public override void SetConnectionOptions(string reportServer, ConnectionOptions connectionOptions)
		{
			// The base options are stored before the factory is rebuilt, so the credentials
			// applied below come from the new settings.
			base.SetConnectionOptions(reportServer, connectionOptions);

			lock (this)
			{
				// The previous factory is disposed before replacing it, so reconfiguring never
				// leaves an old factory open alongside the new one.
				DisposeFactory(ref _reportingServiceFactory);

				var binding = CreateBinding(reportServer);

				_reportingServiceFactory = new ChannelFactory<ReportingService2005SoapChannel>(
					binding,
					new EndpointAddress(Combine(reportServer, c_ReportingService)));
				SetupClientCredentials(_reportingServiceFactory.Credentials);
			}
		}

		#endregion

		//-----------------------------------------
		#region ** Methods

		/// <summary>
		/// Get all catalog items (PowerBi and SSRS items).
		/// </summary>
		/// <param name="path">Items path.</param>
		/// <param name="recursive">Search items recursively.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>Array of catalog items or empty array if folder is empty.</returns>
		/// <exception cref="OperationCanceledException">The underlying communication was 
		/// aborted by the user and the channel can no longer be used.</exception>
		/// <exception cref="FaultException">Occurs when the Report Server Web service encounters
		/// an error when processing the request.</exception>
		/// <exception cref="CommunicationException">Occurs when there is a communication
		/// problem with the Web service.</exception>
		public Task<CatalogItem[]> ListChildrenAsync(string path, bool recursive, CancellationToken cancellationToken)
		{
			// The task is created cold and then started explicitly; the cancellation token is not
			// passed to the Task itself, so cancelling before it runs does not skip it and
			// ListChildren checks the token.
			var task = new Task<CatalogItem[]>(() => ListChildren(path, recursive, cancellationToken));

			task.Start();

			return task;
		}

		/// <summary>
		/// Get all catalog items (PowerBi and SSRS items).
		/// </summary>
		/// <param name="path">Items path.</param>
		/// <param name="recursive">Search items recursively.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>Array of catalog items or empty array if folder is empty.</returns>
		/// <exception cref="OperationCanceledException">The underlying communication was 
		/// aborted by the user and the channel can no longer be used.</exception>
		/// <exception cref="FaultException">Occurs when the Report Server Web service encounters
		/// an error when processing the request.</exception>
		/// <exception cref="CommunicationException">Occurs when there is a communication
		/// problem with the Web service.</exception>
		public CatalogItem[] ListChildren(string path, bool recursive, CancellationToken cancellationToken)
		{
			using (var wrapper = CreateReportingService())
			{
				// A null channel means the connection was disposed or never configured, and that
				// is reported as cancellation.
				if (wrapper.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(wrapper.Channel))
					{
						var request = new ListChildrenRequest { Item = path, Recursive = recursive };

						var result = wrapper.Channel.BeginListChildren(request, null, null);

						// If the call did not complete synchronously, wait on both the call and
						// the token. Index 1 of WaitAny is the token, so it means the user
						// cancelled first.
						if (!result.CompletedSynchronously
							&& WaitHandle.WaitAny(new[] { result.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							// The channel is aborted rather than closed, so the pending call is
							// torn down and this wrapper cannot be reused.
							wrapper.Abort();
							throw new OperationCanceledException();
						}

						// EndListChildren is reached only after the call has finished, or after it
						// completed synchronously.
						return wrapper.Channel.EndListChildren(result).CatalogItems;
					}
				}
				catch (Exception ex)
				{
					// Access errors are rewrapped with the full server path, so callers can report
					// which item was denied; every other exception is rethrown unchanged.
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, path), ex);
					}

					throw;
				}
			}
		}

		/// <summary>
		/// Helper method to determine the item type.
		/// </summary>
		/// <param name="path">The path on the report server to evaluate.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>ItemTypeEnum.</returns>
		/// <exception cref="OperationCanceledException">The underlying communication was 
		/// aborted by the user and the channel can no longer be used.</exception>
		/// <exception cref="FaultException">Occurs when the Report Server Web service encounters
		/// an error when processing the request.</exception>
		/// <exception cref="CommunicationException">Occurs when there is a communication
		/// problem with the Web service.</exception>
		public ItemTypeEnum GetItemType(string path, CancellationToken cancellationToken)
		{
			using (var wrapper = CreateReportingService())
			{
				if (wrapper.Channel == null) throw new OperationCanceledException();

				try
				{
					using (InitOperationContext(wrapper.Channel))
					{
						var request = new GetItemTypeRequest { Item = path };

						var result = wrapper.Channel.BeginGetItemType(request, null, null);

						// Same cancellation scheme as ListChildren: index 1 of WaitAny is the
						// cancellation token.
						if (!result.CompletedSynchronously
							&& WaitHandle.WaitAny(new[] { result.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
						{
							wrapper.Abort();
							throw new OperationCanceledException();
						}

						return wrapper.Channel.EndGetItemType(result).Type;
					}
				}
				catch (Exception ex)
				{
					// Access errors become a SecurityException naming the combined server and item
					// path.
					if (IsSecurityException(ex))
					{
						throw new SecurityException(Combine(ReportServer, path), ex);
					}

					throw;
				}
			}
		}

		#endregion
	}
}
