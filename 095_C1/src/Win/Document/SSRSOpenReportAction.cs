/*
 * Defines a document action that carries an SSRS report location to open. Two actions are equal
 * when their locations are equal by the location's own Equals, and the hash code comes from the
 * location. Serialization goes through a single static property table that writes and reads the
 * location as an object under the one-letter key L.
 */
using System;
using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
	public class SSRSOpenReportAction : C1DocumentAction
	{
		SSRSReportLocationBase _location;

		#region Construction
		public SSRSOpenReportAction(SSRSReportLocationBase location)
		{
			_location = location;
		}
		/// <summary>
		/// Leaves the location null until the read delegate registered in PropsTable assigns it.
		/// </summary>
		internal SSRSOpenReportAction()
		{
		}
		#endregion

		#region Private Helpers
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		#region Inherited public methods
		public override bool Equals(object obj)
		{
			SSRSOpenReportAction rhs = obj as SSRSOpenReportAction;
			if (rhs == null)
			{
				return false;
			}

			return Object.Equals(_location, rhs._location);
		}
		public override int GetHashCode()
		{
			// A null location hashes to 0, matching Equals, where Object.Equals treats two null
			// locations as equal.
			if (_location != null)
				return _location.GetHashCode();
			return 0;
		}
		#endregion

		#region public GETs
		public SSRSReportLocationBase Location
		{
			get
			{
				return _location;
			}
		}
		#endregion

		#region Inherited serialization properties
		static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1DocumentAction.PropsTable<SSRSOpenReportAction>
		{
			// we use tiny property names to minimize the serialized size
			const string c_Location = "L";

			public PropsTable()
			{
				RegisterProp(c_Location,
					     delegate(C1WriterBase w, SSRSOpenReportAction o)
					     {
						     // A null location writes nothing under L.
						     if (o._location != null)
						     {
							     w.WriteObject(c_Location, o._location, false, true);
						     }
					     },
					     delegate(C1ReaderBase r, SSRSOpenReportAction o)
					     {
						     // The cast throws InvalidCastException if the object read is not an
						     // SSRSReportLocationBase; a null result is stored as null.
						     o._location = (SSRSReportLocationBase)r.ReadObject();
					     });

			}
		}

		#endregion
	}
}
