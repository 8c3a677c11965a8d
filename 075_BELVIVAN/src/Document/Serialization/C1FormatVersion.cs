/*
 * Holds two versions, the document format version and the minimum assembly version, and turns them
 * into one string and back. ToString writes the format version, a space, then the assembly
 * version. Parse splits on a space and rebuilds both through the string constructor. The pair
 * round-trips as long as neither part contains a space.
 */
using System;
using System.Windows;

namespace BELVIVAN.Document.Serialization
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1FormatVersion
	{
		private Version _formatVersion;
		private Version _assemblyVersion;

		internal C1FormatVersion()
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1FormatVersion(string formatVersion, string minAssemblyVersion)
		{
			// Version's string constructor throws on malformed text such as "1.x", and Parse
			// relies on that to reject bad input.
			this._formatVersion = new Version(formatVersion);
			this._assemblyVersion = new Version(minAssemblyVersion);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1FormatVersion(Version formatVersion, Version assemblyVersion)
		{
			this._formatVersion = formatVersion;
			this._assemblyVersion = assemblyVersion;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			return string.Format("{0} {1}", this._formatVersion.ToString(), this._assemblyVersion.ToString());
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Version FormatVersion
		{
			get { return this._formatVersion; }
			set { this._formatVersion = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Version AssemblyVersion
		{
			get { return this._assemblyVersion; }
			set { this._assemblyVersion = value; }
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static C1FormatVersion Parse(string s, bool throwException)
		{
			string[] a = s.Split(' ');
			if (a.Length == 2)
			{
				// A parse failure is swallowed here, so only the throwException flag decides
				// between throwing and returning null.
				try
				{
					return new C1FormatVersion(a[0], a[1]);
				}
				catch
				{
				}
			}

			if (throwException)
				throw new Exception(string.Format(Strings.InvalidString, s, typeof(C1FormatVersion).Name));

			return null;
		}
	}
}
