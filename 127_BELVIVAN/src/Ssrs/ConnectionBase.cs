using System;
using System.IO;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.ServiceModel.Dispatcher;
using System.Globalization;
using System.Net;

namespace BELVIVAN.Ssrs
{
	/// <summary>
	/// ConnectionBase is abstract, super class for classes such as ReportServer and ReportExecution.
	/// It has structure that incapsulates whole work that is required to deploy and download report.
	/// Eacth specified class has to be overrided to deploy and get report form different sources.
	/// The following
	/// actions are performed by ConnectionBase (when class is working with network):
	////  - Creates server connection (proxy object).
	///  - Gets information on report (full URI : server URI+SSRS path with report name+report name itself).
	///  - Sets the report paramethers (for instance, whether the parameters have been set, and whats the value).
	///  - Download report according to the given format.
	///  - Closes report or exeption could be thrown.
	/// </summary>
	public abstract class ConnectionBase : IDisposable
	{
		//It's supposed to be that these services are available at all servers.
		internal const string c_ReportingService = "ReportService2005.asmx";
		internal const string c_ReportExecution = "ReportExecution2005.asmx";

		private string _reportServer;
		private ConnectionOptions _connectionOptions;
		private CultureInfo _language;

		public ConnectionBase()
		{
		}
		~ConnectionBase()
		{
			Dispose();
		}

		// Work with the server

		internal Binding CreateBinding(string reportServer)
		{
			// Every transport and every authentication branch below reads _connectionOptions, so
			// SetConnectionOptions must have been called first or this throws a
			// NullReferenceException.
			BasicHttpBinding httpBinding = new BasicHttpBinding();
			// check if reportServer uri is https
			if (reportServer.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
				httpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
			else
				httpBinding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
			switch (_connectionOptions.AuthenticationType)
			{
				case AuthenticationType.NTLM:
					httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
					break;
				case AuthenticationType.Basic:
					// With no user name and no password there is nothing to send, so Basic falls
					// back to anonymous requests.
					if (_connectionOptions.IsCredentialEmpty())
						// Note: System.Net.NetworkCredential.DefaultCredentials does not work. It should be identified automatically.
						httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
					else
						httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
					break;
				// Any authentication type other than NTLM and Basic is sent as Windows
				// credentials.
				default:
					httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
					break;
			}
			// Both limits are raised to the maximum so large rendered reports are not rejected by
			// the default message size.
			httpBinding.MaxBufferSize = Int32.MaxValue;
			httpBinding.MaxReceivedMessageSize = Int32.MaxValue;
			// Allow Anti-Forgery Cookie
			httpBinding.AllowCookies = true;
			// Timeout is in milliseconds; the default 600000 gives 10 minutes for open, send,
			// receive and close alike.
			httpBinding.CloseTimeout = httpBinding.OpenTimeout = httpBinding.SendTimeout = httpBinding.ReceiveTimeout = new TimeSpan(0, 0, 0, 0, _connectionOptions.Timeout);
			return httpBinding;
		}
		/// <summary>
		/// Must match CreateBinding: Basic sends a user name and password, every other type sends
		/// the NetworkCredential as Windows credentials.
		/// </summary>
		internal void SetupClientCredentials(ClientCredentials clientCredentials)
		{
			if (_connectionOptions.AuthenticationType == AuthenticationType.Basic)
			{
				if (!_connectionOptions.IsCredentialEmpty())
				{
					if (String.IsNullOrEmpty(_connectionOptions.Credential.Domain))
						clientCredentials.UserName.UserName = _connectionOptions.Credential.UserName;
					else
						clientCredentials.UserName.UserName = _connectionOptions.Credential.Domain + "\\" + _connectionOptions.Credential.UserName;
					clientCredentials.UserName.Password = _connectionOptions.Credential.Password;
				}
			}
			else
			{
				if (_connectionOptions.Credential != null)
					clientCredentials.Windows.ClientCredential = _connectionOptions.Credential;
			}
			// Indicate client impersonation level is Impersonation
			clientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;
		}
		/// <summary>
		/// Requires an active OperationContext, because OperationContext.Current is null outside an
		/// OperationContextScope.
		/// </summary>
		internal void SetAcceptLanguage()
		{
			var httpProps = new HttpRequestMessageProperty();
			// Pass client Language
			httpProps.Headers.Add(System.Net.HttpRequestHeader.AcceptLanguage, ActualLanguage.Name);
			OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpProps;
		}
		/// <summary>
		/// The scope must exist before SetAcceptLanguage runs. The caller owns the returned scope
		/// and must dispose it to restore the previous context.
		/// </summary>
		internal OperationContextScope InitOperationContext(IClientChannel channel)
		{
			var scope = new OperationContextScope(channel);
			SetAcceptLanguage();
			return scope;
		}

		#region Helper structures
		/// <summary>
		/// Opens a context scope on the channel and tags outgoing requests with the current
		/// culture. Dispose or Abort always aborts the channel.
		/// </summary>
		internal struct ChannelWrapper<T> : IDisposable where T : class, IClientChannel
		{
			public T Channel;
			OperationContextScope _scope;
			public ChannelWrapper(T channel)
			{
				Channel = channel;
				if (Channel !=null)
				{
					_scope = new OperationContextScope(Channel);
					var httpProps = new HttpRequestMessageProperty();
					// Pass Language
					httpProps.Headers[System.Net.HttpRequestHeader.AcceptLanguage] = System.Globalization.CultureInfo.CurrentCulture.Name;
					OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpProps;
				}
				else
					_scope = null;
			}
			/// <summary>
			/// When abort is true the scope is dropped without being disposed. The channel is
			/// always aborted, not closed gracefully.
			/// </summary>
			void Close(bool abort)
			{
				if (Channel != null)
				{
					if (_scope != null)
					{
						if (!abort)
							_scope.Dispose();
						_scope = null;
					}
					((ICommunicationObject)Channel).Abort();
					Channel = null;
				}
			}
			public void Dispose()
			{
				Close(false);
			}
			public void Abort()
			{
				Close(true);
			}
		}

		#endregion

		// Various methods to work with the server themself
		internal static bool IsCommunicationObjectAbortedException(Exception ex)
		{
			return (ex is CommunicationObjectAbortedException);
		}
		internal static bool IsSecurityException(Exception ex)
		{
			return (ex is MessageSecurityException);
		}
		/// <summary>
		/// Aborts instead of closing, so there is no wait on the network, and clears the caller's
		/// reference so a repeat call does nothing.
		/// </summary>
		internal static void DisposeFactory<T>(ref ChannelFactory<T> factory)
		{
			if (factory != null)
			{
				factory.Abort();
				factory = null;
			}
		}

		#region Various helper methods
		public static readonly string AltDirectorySeparator = new string(Path.AltDirectorySeparatorChar, 1);
		/// <summary>
		/// Formats numbers and dates with ActualLanguage. Booleans always become lowercase "true"
		/// or "false". A null value returns null.
		/// </summary>
		public string ParameterValueToString(object value)
		{
			if (value == null)
				return null;
			if (value is double)
				return ((double)value).ToString(ActualLanguage);
			else if (value is float)
				return ((float)value).ToString(ActualLanguage);
			else if (value is decimal)
				return ((decimal)value).ToString(ActualLanguage);
			else if (value is sbyte)
				return ((sbyte)value).ToString(ActualLanguage);
			else if (value is byte)
				return ((byte)value).ToString(ActualLanguage);
			else if (value is short)
				return ((short)value).ToString(ActualLanguage);
			else if (value is int)
				return ((int)value).ToString(ActualLanguage);
			else if (value is long)
				return ((long)value).ToString(ActualLanguage);
			else if (value is ushort)
				return ((ushort)value).ToString(ActualLanguage);
			else if (value is uint)
				return ((uint)value).ToString(ActualLanguage);
			else if (value is ulong)
				return ((ulong)value).ToString(ActualLanguage);
			else if (value is DateTime)
				return ((DateTime)value).ToString(ActualLanguage);
			else if (value is bool)
				return ((bool)value) == false ? "false" : "true";
			else
				return value.ToString();
		}

		/// <summary>
		/// Parses text in ActualLanguage, the reverse of ParameterValueToString. Returns false and
		/// leaves v null when the text does not parse. Unknown types pass the string through
		/// unchanged.
		/// </summary>
		public bool TryParameterValueFromString(string str, BELVIVAN.ImportServices.ReportExecutionWPF.ParameterTypeEnum parameterType, out object v)
		{
			v = null;
			switch (parameterType)
			{
				case BELVIVAN.ImportServices.ReportExecutionWPF.ParameterTypeEnum.Boolean:
					if (String.Compare(str, "true", StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						v = true;
						return true;
					}
					else if (String.Compare(str, "false", StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						v = false;
						return true;
					}
					else return false;
				case BELVIVAN.ImportServices.ReportExecutionWPF.ParameterTypeEnum.DateTime:
					DateTime d;
					if (DateTime.TryParse(str, ActualLanguage, DateTimeStyles.None, out d))
					{
						v = d;
						return true;
					}
					else
						return false;
				case BELVIVAN.ImportServices.ReportExecutionWPF.ParameterTypeEnum.Float:
					double dv;
					// NumberStyles.Any accepts thousands separators, currency symbols and
					// parentheses in the active culture.
					if (Double.TryParse(str, NumberStyles.Any, ActualLanguage, out dv))
					{
						v = dv;
						return true;
					}
					else
						return false;
				case BELVIVAN.ImportServices.ReportExecutionWPF.ParameterTypeEnum.Integer:
					int iv;
					// An integer out of the Int32 range fails to parse and returns false.
					if (Int32.TryParse(str, NumberStyles.Any, ActualLanguage, out iv))
					{
						v = iv;
						return true;
					}
					else
						return false;
				default:
					v = str;
					return true;
			}
		}
		#endregion

		#region Properties
		public CultureInfo Language
		{
			get { return _language; }
			set { _language = value; }
		}
		/// <summary>
		/// When Language is null, the UI culture of the calling thread is used, so the result can
		/// differ between threads.
		/// </summary>
		internal CultureInfo ActualLanguage
		{
			get { return _language != null ? _language : Thread.CurrentThread.CurrentUICulture; }
		}
		public string ReportServer
		{
			get { return _reportServer; }
		}
		public ConnectionOptions ConnectionOptions
		{
			get { return _connectionOptions; }
		}
		public static string Combine(string addr1, string addr2)
		{
			if (String.IsNullOrEmpty(addr1))
				return addr2;
			if (String.IsNullOrEmpty(addr2))
				return addr1;
			return (addr1.EndsWith(AltDirectorySeparator) ? addr1 : addr1 + AltDirectorySeparator) + (addr2.StartsWith(AltDirectorySeparator) ? addr2.Substring(1) : addr2);
		}
		#endregion

		// Should be overrided by inherited classes to support cleaning on server on client closing
		public virtual void Dispose()
		{

		}

		/// <summary>
		/// Sets ReportServer and ConnectionOptions
		/// </summary>
		/// <param name="reportServer"></param>
		/// <param name="connectionOptions"></param>
		public virtual void SetConnectionOptions(string reportServer, ConnectionOptions connectionOptions)
		{
			_reportServer = reportServer;
			_connectionOptions = connectionOptions;
		}
	}
}
