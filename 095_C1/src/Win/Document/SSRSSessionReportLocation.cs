/*
 * Describes an SSRS report reached through an existing execution session, given as a report server
 * plus a session ID. The session ID is turned into a SessionReportAddress whenever the report
 * address is requested. Equality and hashing combine the base location with the session ID. The ID
 * is serialized under the key SID through a static property table. A nested type converter lets
 * designers emit code that rebuilds the object through its two-string constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using C1.Win.Document.Serialization;
using C1.Win.ImportServices.ReportExecution4;
using C1.Win.Ssrs;
using ComponentModel = System.ComponentModel;
using Serialization = System.Runtime.Serialization;

namespace C1.Win.Document
{
	[System.ComponentModel.TypeConverter(typeof(SSRSSessionReportLocation.TypeConverter))]
	public class SSRSSessionReportLocation : SSRSReportLocationBase
	{
		private string _sessionID;

		public SSRSSessionReportLocation(string reportServer, string sessionID) :
			base(reportServer)
		{
			_sessionID = sessionID;
		}
		/// <summary>
		/// Leaves the session ID null until the read delegate in PropsTable assigns it.
		/// </summary>
		internal SSRSSessionReportLocation()
		{
		}

		#region Private Helpers
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		internal override ReportAddressBase GetReportAddress()
		{
			// A new address object is built on each call from the current session ID, which may be
			// null.
			return new SessionReportAddress(_sessionID);
		}
		#endregion

		#region Public GETs
		public string SessionID
		{
			get
			{
				return _sessionID;
			}
		}
		#endregion

		#region Inherited public methods
		public override int GetHashCode()
		{
			// Starts from the base location's hash and XORs in the ID hash; a null ID leaves the
			// base hash unchanged.
			var r = base.GetHashCode();
			if (_sessionID != null)
				r ^= _sessionID.GetHashCode();
			return r;
		}

		public override bool Equals(object obj)
		{
			SSRSSessionReportLocation rhs = obj as SSRSSessionReportLocation;
			if (rhs == null)
			{
				return false;
			}
			// The base part is checked first; session IDs then compare case-insensitively under
			// the current culture, and String.Compare treats two null IDs as equal.
			return
				base.Equals(obj) && String.Compare(_sessionID, rhs._sessionID, StringComparison.CurrentCultureIgnoreCase) == 0;
		}
		#endregion

		#region Inherited serialization properties
		static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : SSRSReportLocationBase.PropsTable<SSRSSessionReportLocation>
		{
			const string c_SessionID = "SID";

			public PropsTable()
			{
				RegisterProp(c_SessionID,
					     delegate(C1WriterBase w, SSRSSessionReportLocation o)
					     {
						     // A null or empty session ID writes no SID entry.
						     w.WriteIfNotNullOrEmpty(c_SessionID, o._sessionID);
					     },
					     delegate(C1ReaderBase r, SSRSSessionReportLocation o)
					     {
						     o._sessionID = r.ReadString();
					     });
			}
		}
		#endregion

		#region Type converter
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : System.ComponentModel.TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
			{
				if (type == typeof(InstanceDescriptor))
					return true;
				return base.CanConvertTo(context, type);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				if (type == typeof(InstanceDescriptor))
				{
					SSRSSessionReportLocation location = (SSRSSessionReportLocation)value;
					// Looks up the public (string, string) constructor so generated code can
					// recreate the location as new SSRSSessionReportLocation(server, sessionID).
					ConstructorInfo ctor = typeof(SSRSSessionReportLocation).GetConstructor(new Type[] { typeof(string), typeof(string) });
					if (ctor != null)
					{
						// Arguments follow the constructor's parameter order: report server first,
						// then session ID.
						return new InstanceDescriptor(ctor, new object[] { location.ReportServer, location.SessionID });
					}
				}
				// Other target types, or a missing constructor, fall back to the base converter.
				return base.ConvertTo(context, culture, value, type);
			}
		}
		#endregion
	}
}
