/*
 * Holds a pair of versions, one for the document format and one for the assembly, and converts the
 * pair to and from text and the native property stream. ToString joins the two with a single space
 * and Parse splits on that space, so the two methods must agree on the layout; the nested
 * TypeConverter routes string conversion through both. NS_Serialize writes each version under its
 * own property id, and NS_Deserialize assigns the fields by id, so a property missing from the
 * stream leaves its field unchanged.
 */
using System;
using System.Reflection;
using C1.TalreNex.NativeSerialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Specifies format and library versions.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.TypeConverter(typeof(C1FormatVersion.TypeConverter))]
	internal class C1FormatVersion : IC1NativeSerializable
	{
		/// <summary>
		/// Leaves both versions null until the properties or NS_Deserialize assign them.
		/// </summary>
		internal C1FormatVersion() { }

		/// <summary>
		/// Initializes a new instance of the C1FormatVersion class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1FormatVersion(string formatVersion, string minAssemblyVersion)
		{
			// The System.Version string constructor throws on null or malformed text, such as a
			// part that is not a number; Parse relies on that exception to detect bad input.
			_formatVersion = new System.Version(formatVersion);
			_assemblyVersion = new System.Version(minAssemblyVersion);
		}

		/// <summary>
		/// Initializes a new instance of the C1FormatVersion class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1FormatVersion(System.Version formatVersion, System.Version assemblyVersion)
		{
			_formatVersion = formatVersion;
			_assemblyVersion = assemblyVersion;
		}

		//-----------------------------------------------------------------------------------------
		#region Properties

		/// <summary>
		/// Returns document format version of the current library.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Version FormatVersion
		{
			get
			{ 
				return _formatVersion; 
			}
			set
			{ 
				_formatVersion = value; 
			}
		}
		private System.Version _formatVersion = null;

		/// <summary>
		/// Returns assembly version of the current library.
		/// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Version AssemblyVersion
		{
			get
			{ 
				return _assemblyVersion; 
			}
			set
			{ 
				_assemblyVersion = value; 
			}
		}
		private System.Version _assemblyVersion = null;
		#endregion

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Both versions must be non-null here, or the ToString calls throw. The output is the
            // format version, one space, then the assembly version, which is the layout Parse
            // expects.
            return string.Format("{0} {1}", _formatVersion.ToString(), _assemblyVersion.ToString());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static C1FormatVersion Parse(string s, bool throwException)
        {
            // Exactly two parts are accepted, so a double space between the versions yields three
            // parts (one empty) and fails. A null s throws here, before throwException is
            // consulted.
            string[] a = s.Split(' ');
            if (a.Length == 2)
            {
                // Any exception from building the versions is swallowed, so a malformed part falls
                // through to the throwException choice instead of propagating.
                try
                {
                    return new C1FormatVersion(a[0], a[1]);
                }
                catch { }
            }
            if (throwException) throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(C1FormatVersion).Name));
            // Reached when throwException is false, so the caller must handle null as "not
            // parseable".
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                // Passes true so a bad string in a designer or converter raises an exception
                // rather than yielding null.
                return Parse(str, true);
            }
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                return ((C1FormatVersion)o).ToString();
            }
        }

		//-----------------------------------------------------------------------------------------
		#region NativeSerialization

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;
        
        /// <summary>
        /// These ids tag each version in the native stream, and NS_DeserializeProp switches on the
        /// same values, so changing one breaks reading data written with the old id.
        /// </summary>
        private const int c_pidFormatVersion    = 1;
        private const int c_pidAssemblyVersion  = 2;

        internal virtual void NS_Serialize(C1WriterBase writer)
        {
            // Each version is written under its own id through the same VersionSerializer that
            // NS_DeserializeProp reads with; the two sides must use matching serializers.
            writer.WriteObjectPropIfNotNull(
                c_pidFormatVersion,
                _formatVersion, 
                VersionSerializer.Instance);
            writer.WriteObjectPropIfNotNull(
                c_pidAssemblyVersion,
                _assemblyVersion,
                VersionSerializer.Instance);
        }

        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            // Reads properties until ReadProp returns false and hands each one to the virtual
            // NS_DeserializeProp, so an override can claim extra ids.
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }

        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            // An id other than the two known ones matches no case, and nothing is read for it
            // here.
            switch (reader.PropId)
            {
                case c_pidFormatVersion:
                    _formatVersion =
                        (System.Version)reader.ReadObject(
                        null,
                        VersionSerializer.Instance);
                    break;
                case c_pidAssemblyVersion:
                    _assemblyVersion =
                        (System.Version)reader.ReadObject(
                        null,
                        VersionSerializer.Instance);
                    break;
            }
        }
        #endregion

        //-----------------------------------------------------------------------------------------
        #region IC1NativeSerializable

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            // The explicit interface members forward to the virtual NS_ methods, so any override
            // is what the interface actually runs.
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }
        #endregion
	}
}
