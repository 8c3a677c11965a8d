using System;

namespace BELVIVAN.Ssrs
{
	/// <summary>
	/// SecurityException is thrown when the propper security credentials needed to deploy or get report.
	/// It has a public property: Path - url of report or Microsoft Report Server.
	/// </summary>
	public class SecurityException : Exception
	{
		private string _path;
		/// <summary>
		/// Constructs new exception with path and inner exception.
		/// </summary>
		/// <param name="path">Path where the exception occured.</param>
		/// <param name="ex">Inner exception.</param>
		public SecurityException(string path, Exception ex) : base(null, ex)
		{
			// May be null. Message is left to the base class, so Path and InnerException carry the
			// detail.
			_path = path;
		}
		/// <summary>
		/// Path of the filename (file exception) or url.
		/// </summary>
		public string Path
		{
			get { return _path; }
		}
	}
}
