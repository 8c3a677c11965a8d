// Stand-in for the maker's C1.C1Zip library (not in the tree, not served): only the members that
// C1DictionaryEditor calls. The zip work, passwords included, is handed on to SharpZipLib.
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace C1.C1Zip
{
	/// <summary>A zip archive on disk; entries are read and written through <see cref="Entries"/>.</summary>
	public class C1ZipFile
	{
		public C1ZipFile(string fileName) : this(fileName, false) { }

		/// <summary>Opens an archive, or with <paramref name="create"/> starts a new empty one in its place.</summary>
		public C1ZipFile(string fileName, bool create)
		{
			if (create)
			{
				using (ZipFile zf = ZipFile.Create(fileName))
				{
					zf.BeginUpdate();
					zf.CommitUpdate();
				}
			}
			_fileName = fileName;
			Entries = new C1ZipEntryCollection(this);
		}

		readonly string _fileName;

		/// <summary>Password used to read encrypted entries and to encrypt entries written.</summary>
		public string Password { get; set; }

		public C1ZipEntryCollection Entries { get; }

		public static bool IsZipFile(string fileName)
		{
			try
			{
				using (new ZipFile(fileName)) { }
				return true;
			}
			catch (ZipException)
			{
				return false;
			}
		}

		internal ZipFile Open()
		{
			ZipFile zf = new ZipFile(_fileName);
			if (!string.IsNullOrEmpty(Password))
				zf.Password = Password;
			return zf;
		}
	}
}
