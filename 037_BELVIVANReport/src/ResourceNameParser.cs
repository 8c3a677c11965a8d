/*
 * Resolves a location string to a stream-bearing parser: Open tries the file parser, then the URL
 * parser, and returns the first match or null.
 */
using System;
using System.IO;
using System.Windows.Markup;
using System.ComponentModel;

namespace BELVIVAN.Report
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ResourceNameParser : IDisposable
    {
		public abstract Stream Stream { get; }

		public virtual void Dispose()
		{
		}

		public static ResourceNameParser Open(string location, string basePath)
		{
			if (string.IsNullOrEmpty(location))
				return null;

			// The file parser is tried first, so a location that both parsers accept resolves as a
			// file.
			ResourceNameParser rnp = FileNameParser.Open(location, basePath, true);
			if (rnp != null)
				return rnp;

			rnp = UrlParser.Open(location, basePath);
			if (rnp != null)
				return rnp;

			return null;
		}
    }
}
