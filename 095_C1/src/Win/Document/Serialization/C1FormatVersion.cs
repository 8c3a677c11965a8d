using System;
using System.ComponentModel;

namespace C1.Win.Document.Serialization
{
	/// <summary>
	/// Represents a version of format.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1FormatVersion
	{
		/// <summary>
		/// Both fields are null after the internal constructor, and ToString throws until they are
		/// set.
		/// </summary>
		private Version _formatVersion;
		private Version _assemblyVersion;

		/// <summary>
		/// Creates an instance.
		/// </summary>
		internal C1FormatVersion()
		{
		}

		/// <summary>
		/// Creates an instance with specified versions.
		/// </summary>
		/// <param name="formatVersion">The version of format.</param>
		/// <param name="minAssemblyVersion">The minimal version of the assembly in which the format is supported.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1FormatVersion(string formatVersion, string minAssemblyVersion)
		{
			// Version requires at least major.minor and throws on malformed text. For example,
			// "2.1" and "4.0.20" parse, but "2" throws.
			_formatVersion = new Version(formatVersion);
			_assemblyVersion = new Version(minAssemblyVersion);
		}

		/// <summary>
		/// Creates an instance with specified versions.
		/// </summary>
		/// <param name="formatVersion">The version of format.</param>
		/// <param name="assemblyVersion">The minimal version of the assembly in which the format is supported.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1FormatVersion(Version formatVersion, Version assemblyVersion)
		{
			_formatVersion = formatVersion;
			_assemblyVersion = assemblyVersion;
		}

		/// <inheritdoc />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			// This produces "format assembly" joined by one space, such as "2.1 4.0.20", which is
			// the form Parse accepts.
			return string.Format("{0} {1}", _formatVersion.ToString(), _assemblyVersion.ToString());
		}

		/// <summary>
		/// Gets the version of format.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Version FormatVersion
		{
			get { return _formatVersion; }
			set { _formatVersion = value; }
		}

		/// <summary>
		/// Gets the minimal version of the assembly in which the format is supported.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Version AssemblyVersion
		{
			get { return _assemblyVersion; }
			set { _assemblyVersion = value; }
		}

		/// <summary>
		/// Parses string and builds the new instance.
		/// </summary>
		/// <param name="s">A string containing serialization format version.</param>
		/// <param name="throwException">Specifies if the exception must be thrown in case of bad string.</param>
		/// <returns>New instance of <see cref="C1FormatVersion"/> class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1FormatVersion Parse(string s, bool throwException)
		{
			// A null s throws here whatever throwException says. Splitting on single spaces means
			// a doubled or trailing space gives more than two parts and fails.
			var strings = s.Split(' ');
			if (strings.Length == 2)
			{
				// Any parse exception is swallowed so that throwException alone decides between
				// throwing and returning null.
				try
				{
					return new C1FormatVersion(strings[0], strings[1]);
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
