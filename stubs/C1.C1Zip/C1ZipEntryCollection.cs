// Stand-in for the maker's C1.C1Zip library (not in the tree, not served): the entries of a
// C1ZipFile, listed and added through SharpZipLib.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace C1.C1Zip
{
	public class C1ZipEntryCollection : IEnumerable<C1ZipEntry>
	{
		readonly C1ZipFile _owner;

		internal C1ZipEntryCollection(C1ZipFile owner)
		{
			_owner = owner;
		}

		public IEnumerator<C1ZipEntry> GetEnumerator()
		{
			List<C1ZipEntry> list = new List<C1ZipEntry>();
			using (ZipFile zf = _owner.Open())
			{
				foreach (ZipEntry ze in zf)
					if (ze.IsFile)
						list.Add(new C1ZipEntry(_owner, ze));
			}
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns a stream whose content is added to the archive as entry <paramref name="name"/>
		/// (replacing one of that name) when the stream is closed; encrypted when the file has a password.
		/// </summary>
		public Stream OpenWriter(string name, bool compress)
		{
			return new EntryWriter(_owner, name, compress);
		}

		class EntryWriter : MemoryStream, IStaticDataSource
		{
			readonly C1ZipFile _owner;
			readonly string _name;
			readonly bool _compress;
			bool _closed;

			public EntryWriter(C1ZipFile owner, string name, bool compress)
			{
				_owner = owner;
				_name = name;
				_compress = compress;
			}

			public Stream GetSource()
			{
				return new MemoryStream(ToArray());
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing && !_closed)
				{
					_closed = true;
					using (ZipFile zf = _owner.Open())
					{
						ZipEntry entry = new ZipEntry(_name);
						entry.CompressionMethod = _compress ? CompressionMethod.Deflated : CompressionMethod.Stored;
						entry.IsCrypted = !string.IsNullOrEmpty(_owner.Password);
						zf.BeginUpdate();
						zf.Add(this, entry);
						zf.CommitUpdate();
					}
				}
				base.Dispose(disposing);
			}
		}
	}
}
