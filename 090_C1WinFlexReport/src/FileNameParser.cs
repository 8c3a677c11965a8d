/*
 * Turns a report resource location into a full file path and can open that file as a shared
 * read-only stream. Open takes one of two routes: if the location has special-folder tags,
 * ReplaceSpecialFolderTags expands them through GetSpecialFolderPath; otherwise a relative path is
 * resolved against basePath, then C1FlexReport.DefaultBasePath, then the process current
 * directory. It returns null for an empty location, invalid path characters, a file that does not
 * exist, or a failed open. Each instance owns its stream, and Dispose releases it after the base
 * cleanup.
 */
using System;
using System.IO;
using System.Net.Http;
using C1.Win.Document;
using C1.Win.Document.Recordset;
using System.ComponentModel;

namespace C1.Win.FlexReport
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FileNameParser : ResourceNameParser
	{
		/// <summary>
		/// Tag prefix, matched without regard to case; the folder name runs from here up to the
		/// next ')'.
		/// </summary>
		const string specFolderStr = "?(specialfolder.";
		const string c_SpecFolderBasePath = "BasePath";
		const string c_SpecFolderSystemDefault = "SystemDefault";

		string _fileName;
		string _fullFileName;
		/// <summary>
		/// Null when Open was called with openStream false.
		/// </summary>
		Stream _stream;

		FileNameParser()
		{
		}

		public override void Dispose()
		{
			base.Dispose();
			if (_stream != null)
			{
				_stream.Dispose();
				_stream = null;
			}
		}

		public override Stream Stream
		{
			get
			{
				return _stream;
			}
		}

		public string FileName
		{
			get
			{
				return _fileName;
			}
		}
		public string FullFileName
		{
			get
			{
				return _fullFileName;
			}
		}

		/// <summary>
		/// Returns an empty string for an empty or unknown name, so the tag then expands to
		/// nothing.
		/// </summary>
		private static string GetSpecialFolderPath(string specialFolderName, string basePath)
		{
			if (string.IsNullOrEmpty(specialFolderName))
				return string.Empty;
			if (string.Compare(specialFolderName, c_SpecFolderBasePath, StringComparison.OrdinalIgnoreCase) == 0)
				return basePath;
			if (string.Compare(specialFolderName, c_SpecFolderSystemDefault, StringComparison.OrdinalIgnoreCase) == 0)
				return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// Any Environment.SpecialFolder member name is accepted, ignoring case, for example
			// "Desktop".
			if (Enum.TryParse<Environment.SpecialFolder>(specialFolderName, true, out Environment.SpecialFolder specialFolder))
				return Environment.GetFolderPath(specialFolder);
			return string.Empty;
		}

		public static string ReplaceSpecialFolderTags(string input, string basePath)
		{
			if (string.IsNullOrEmpty(input))
				return input;
			string output = input;
			try {
				while (true) {
					int nStartTag = input.IndexOf(specFolderStr, StringComparison.OrdinalIgnoreCase);
					if (nStartTag < 0)
						break;
					// A tag with no closing ')' ends the loop and stays in the text as written.
					int nEndTag = input.IndexOf(')', nStartTag + specFolderStr.Length);
					if (nEndTag < 0)
						break;
					int nNameBegin = nStartTag + specFolderStr.Length;
					int nNameLenght = nEndTag - nNameBegin;
					string specFolderPath = GetSpecialFolderPath(input.Substring(nNameBegin, nNameLenght), basePath);
					string strBefore = input.Substring(0, nStartTag);
					string strAfter = input.Substring(nEndTag + 1);
					// Joins the two parts with exactly one separator: with basePath "C:\r" and
					// input "?(specialfolder.BasePath)\a.xml", this gives "C:\r\a.xml".
					if (!string.IsNullOrEmpty(strAfter) && !string.IsNullOrEmpty(specFolderPath))
					{
						if (specFolderPath[specFolderPath.Length - 1] != Path.DirectorySeparatorChar && specFolderPath[specFolderPath.Length - 1] != Path.AltDirectorySeparatorChar)
							specFolderPath += Path.DirectorySeparatorChar.ToString();
						if (strAfter[0] == Path.DirectorySeparatorChar || strAfter[0] == Path.AltDirectorySeparatorChar)
							strAfter = strAfter.Substring(1);
						input = strBefore + specFolderPath + strAfter;
					}
					else
						input = strBefore + specFolderPath;
				}
				return input;
			}
			catch
			{
				// On any exception the caller gets the input unchanged.
				return output;
			}
		}

		public static FileNameParser Open(string location, string basePath, bool openStream = true)
		{
			if (string.IsNullOrEmpty(location))
				return null;

			string s;
			// A tagged location skips the invalid-character and rooted-path checks; only the
			// File.Exists test below applies to it.
			if (location.IndexOf(specFolderStr, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				s = ReplaceSpecialFolderTags(location, basePath);
			}
			else
			{
				if (location.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
					return null;
				if (Path.IsPathRooted(location))
				{
					s = location;
				}
				else
				{
					// not a rooted path
					// 1) if the base path is defined - that's it
					if (!string.IsNullOrEmpty(basePath))
					{
						s = Path.Combine(basePath, location);
					}
					// 2) if the DefaultBasePath is defined - use that path
					else if (!string.IsNullOrEmpty(C1FlexReport.DefaultBasePath))
					{
						s = Path.Combine(C1FlexReport.DefaultBasePath, location);
					}
					// 3) as last resort - use the currentdirectory of this process
					else
					{
						s = Path.Combine(Environment.CurrentDirectory, location);
					}
				}
			}

			if (!File.Exists(s))
				return null;

			FileStream stream = null;
			try
			{				
				// FileShare.Read lets other readers open the same file while this stream is held.
				stream = (openStream) ? new FileStream(s, FileMode.Open, FileAccess.Read, FileShare.Read) : null;

				var res = new FileNameParser();
				res._fileName = location;
				res._fullFileName = s;
				res._stream = stream;
				return res;
			}
			catch
			{
				// A failed open is reported as null, the same as a missing file.
				return null;
			}
		}
	}
}
