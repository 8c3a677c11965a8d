/*
 * Holds the settings ConnectionBase reads when it builds a WCF binding and fills client
 * credentials: authentication type, timeout and an optional NetworkCredential. ShouldSerialize and
 * ShouldSerializeConnectInfo report whether anything differs from the defaults. ConnectInfo packs
 * the credential into one string property, and NetworkCredentialTypeConverter shows the credential
 * as a user name only.
 */
using System;
using System.Text;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;

namespace BELVIVAN.Ssrs
{
	public class ConnectionOptions
	{
		const AuthenticationType c_DefAuthenticationType = AuthenticationType.NTLM;
		/// <summary>
		/// Timeout is in milliseconds: ConnectionBase.CreateBinding turns it into a TimeSpan for
		/// the open, close, send and receive timeouts, so 600000 is ten minutes.
		/// </summary>
		const int c_DefTimeout = 600000;
		private NetworkCredential _credential;
		private AuthenticationType _authenticationType = AuthenticationType.NTLM;
		private int _timeout = 600000; // 10 Min

		public ConnectionOptions()
		{
		}
		public ConnectionOptions(NetworkCredential credential)
		{
			_credential = credential;
		}

		// This member is used by serilization code in property browser.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetConnectInfo()
		{
			_credential = null;
		}
		// Member is used by reflection to determine if property browser should generate serialization code.
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeConnectInfo()
		{
			// A credential counts here if any one of user name, password or domain is non-empty,
			// unlike IsCredentialEmpty, which ignores the domain.
			return _credential != null &&
					(!String.IsNullOrEmpty(_credential.UserName) ||
					!String.IsNullOrEmpty(_credential.Password) ||
					!String.IsNullOrEmpty(_credential.Domain));
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ConnectInfo
		{
			get
			{
				if (_credential == null)
					return null;
				else
				{
					// Packs user, password and domain separated by tabs, encodes them as UTF-16
					// bytes, then as Base64, for example "u\tp\td" before encoding.
					string str = String.Format("{0}\t{1}\t{2}", _credential.UserName, _credential.Password, _credential.Domain);
					return Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(str));
				}
			}
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					_credential = null;
				}
				else
				{
					try
					{
						byte[] data = Convert.FromBase64String(value);
						string[] s = System.Text.Encoding.Unicode.GetString(data).Split('\t');
						// If the decoded text has fewer than three tab-separated parts, or the
						// input is not Base64, the exception is caught below and the credential
						// becomes null.
						_credential = new NetworkCredential(s[0], s[1], s[2]);
					}
					catch
					{
						_credential = null;
					}
				}
			}
		}
		internal bool IsCredentialEmpty()
		{
			// A credential holding only a domain still counts as empty, which makes CreateBinding
			// pick no client credential type under Basic authentication.
			return _credential == null || (String.IsNullOrEmpty(_credential.UserName) && String.IsNullOrEmpty(_credential.Password));
		}

		// Serialize only if required
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			// True when the authentication type or timeout differs from its default, or when a
			// non-empty credential is present.
			return _authenticationType != c_DefAuthenticationType ||
					_timeout != c_DefTimeout ||
					ShouldSerializeConnectInfo();
		}
		[DefaultValue(AuthenticationType.NTLM)]
		public AuthenticationType AuthenticationType
		{
			get { return _authenticationType; }
			set { _authenticationType = value; }
		}
		public int Timeout
		{
			get { return _timeout; }
			set { _timeout = value; }
		}
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), TypeConverter(typeof(NetworkCredentialTypeConverter))]
		public NetworkCredential Credential
		{
			get { return _credential; }
			set { _credential = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class NetworkCredentialTypeConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(string))
					return true;
				else
					return base.CanConvertTo(context, type);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				if (type == typeof(string))
				{
					NetworkCredential c = (NetworkCredential)value;
					// Shows "Domain\User" or just "User". It returns an empty string when there is
					// no user name, and the password never appears.
					if (c == null || String.IsNullOrEmpty(c.UserName))
						return String.Empty;
					else if (!String.IsNullOrEmpty(c.Domain))
						return c.Domain + "\\" + c.UserName;
					else
						return c.UserName;
				}
				else
					return base.ConvertTo(context, culture, value, type);
			}
		}
	}
}
