// Stand-in for the maker's C1.C1Zip library (not in the tree, not served): an entry of a
// C1ZipFile, read through SharpZipLib.
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace C1.C1Zip
{
	public class C1ZipEntry
	{
		readonly C1ZipFile _owner;

		internal C1ZipEntry(C1ZipFile owner, ZipEntry entry)
		{
			_owner = owner;
			FileName = entry.Name;
			IsEncrypted = entry.IsCrypted;
		}

		public string FileName { get; }

		public bool IsEncrypted { get; }

		/// <summary>Returns the entry's uncompressed (and decrypted) content.</summary>
		public Stream OpenReader()
		{
			using (ZipFile zf = _owner.Open())
			{
				MemoryStream ms = new MemoryStream();
				using (Stream s = zf.GetInputStream(zf.GetEntry(FileName)))
					s.CopyTo(ms);
				ms.Position = 0;
				return ms;
			}
		}
	}
}
