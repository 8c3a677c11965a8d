/*
 * Anchor link that also names a document file. Its native data holds the anchor name (id 1001,
 * written by C1LinkTargetAnchor) plus the file name (id 2001). Writing emits the base properties
 * first and then the file name. Reading takes 2001 and forwards everything else to
 * C1LinkTargetAnchor, which handles 1001 and passes the rest to C1LinkTarget.
 */
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents link to an anchor in any document.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal class C1LinkTargetExternalAnchor : C1LinkTargetAnchor
	{
		/// <summary>
		/// Initializes a new instance of the C1LinkTargetExternalAnchor class.
		/// </summary>
		public C1LinkTargetExternalAnchor() { }

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetExternalAnchor class.
		/// </summary>
		public C1LinkTargetExternalAnchor(string documentFileName, string anchorName)
			: base(anchorName)
		{
			// The anchor name is stored by the base constructor; only the file name is kept here.
			_documentFileName = documentFileName;
		}

		[XmlAttribute("DocumentFileName")]
		private string _documentFileName;

		#region NativeSerialization

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 2001;

        /// <summary>
        /// Must differ from the 1001 that C1LinkTargetAnchor handles, because this switch runs
        /// first and an equal id would never reach the base.
        /// </summary>
        private const int c_pidDocumentFileName = 2001;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteStringPropIfNotEmpty(c_pidDocumentFileName, _documentFileName);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidDocumentFileName:
                    _documentFileName = reader.ReadString();
                    break;
                default:
                    // Forwarding sends the anchor name back to C1LinkTargetAnchor's own switch.
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        #endregion

        //-----------------------------------------------------------------------------------------
        #region Properties

		/// <summary>
		/// Gets the document file name.
		/// </summary>
		public string DocumentFileName
		{
			get
			{
				// A null file name becomes string.Empty, matching the AnchorName getter inherited
				// from the base.
				return _documentFileName != null ? _documentFileName : string.Empty;
			}
		}
		#endregion
	}
}
