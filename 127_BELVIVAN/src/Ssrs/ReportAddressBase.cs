using System;

namespace BELVIVAN.Ssrs
{
    /// <summary>
    /// This call takes care of an address of different SSRS reports: normal report, session and drilldown reports.
    /// </summary>
    public abstract class ReportAddressBase
	{
		/// <summary>
		/// Subclasses compare by value. Equal addresses give equal hash codes, so they can serve as
		/// dictionary keys.
		/// </summary>
		protected ReportAddressBase()
		{
		}
	}

    /// <summary>
    /// Path to a report on the server.
    /// </summary>
    public class ReportAddress : ReportAddressBase
	{
		private string _reportPath;
        /// <summary>
        /// Constructs new address with given path.
        /// </summary>
        /// <param name="reportPath">Path to a report file on the server, such as /Folder/Report.rdl.</param>
        public ReportAddress(string reportPath)
		{
			_reportPath = reportPath;
		}
		public override bool Equals(object obj)
		{
			ReportAddress addr = obj as ReportAddress;
			if (addr == null)
				return false;
            // Ordinal and case-sensitive, so "/A/r" and "/a/r" are different addresses.
            return _reportPath == addr._reportPath;
		}
		public override int GetHashCode()
		{
            return _reportPath != null ? _reportPath.GetHashCode() : 0;
		}
        public override string ToString()
		{
			return _reportPath;
		}

        /// <summary>
        /// Path of the report file.
        /// </summary>
        public string ReportPath
		{
			get { return _reportPath; }
		}
	}

    /// <summary>
    /// Address of a drilldown report.
    /// </summary>
    public class DrillthroughReportAddress : ReportAddressBase
	{
		private string _executionID;
		private string _drillthroughID;
        public DrillthroughReportAddress(string executionID, string drillthroughID)
		{
			_executionID = executionID;
			_drillthroughID = drillthroughID;
		}
		public override bool Equals(object obj)
		{
			DrillthroughReportAddress id = obj as DrillthroughReportAddress;
			if (id == null)
				return false;
			return _executionID == id._executionID && _drillthroughID == id._drillthroughID;
		}
		/// <summary>
		/// Returns the hashcode of this Instance.
		/// </summary>
		/// <returns>The hashcode.</returns>
		public override int GetHashCode()
		{
			// XOR makes swapped ids hash alike; Equals still tells them apart.
			return (_executionID == null ? 0 : _executionID.GetHashCode()) ^ (_drillthroughID == null ? 0 : _drillthroughID.GetHashCode());
		}
        public override string ToString()
		{
			// Format "execution:drillthrough", for example "e1:d2". Used only for display and
			// never parsed back.
			return String.Format("{0}:{1}", _executionID, _drillthroughID);
		}

        /// <summary>
        /// Execution id
        /// </summary>
        public string ExecutionID
		{
			get { return _executionID; }
		}

        /// <summary>
        /// Drillthrough id.
        /// </summary>
        public string DrillthroughID
		{
			get { return _drillthroughID; }
		}
	}

    /// <summary>
    /// Address of a session report.
    /// </summary>
    public class SessionReportAddress : ReportAddressBase
	{
		private string _sessionID;
        public SessionReportAddress(string sessionID)
		{
			_sessionID = sessionID;
		}
		public override bool Equals(object obj)
		{
			SessionReportAddress id = obj as SessionReportAddress;
			if (id == null)
				return false;
			return _sessionID == id._sessionID;
		}
		/// <summary>
		/// Returns the hashcode of this Instance.
		/// </summary>
		/// <returns>The hashcode.</returns>
		public override int GetHashCode()
		{
            return _sessionID != null ? _sessionID.GetHashCode() : 0;
		}
        public override string ToString()
		{
			return String.Format("{0}", _sessionID);
		}

        public string SessionID
		{
			get { return _sessionID; }
		}
	}
}
