/*
 * Link target that points at an IDocumentLocation, stored as a reference rather than as an
 * embedded object. Native serialization writes it with WriteRefProp under id 1002. Reading passes
 * a callback to ReadRef, and that callback assigns the field. For XML, the private
 * SerializeDocumentLocation property, marked with C1Reference, exposes the same field.
 */
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a link to a custom object in the document.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
	internal class C1LinkTargetDocumentLocation : C1LinkTarget
	{
		/// <summary>
		/// Initializes a new instance of the C1LinkTargetDocumentLocation class.
		/// </summary>
		public C1LinkTargetDocumentLocation() { }

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetDocumentLocation class.
		/// </summary>
		public C1LinkTargetDocumentLocation(
			IDocumentLocation documentLocation)
		{
			_documentLocation = documentLocation;
		}

		/// <summary>
		/// Document location.
		/// </summary>
		[C1Reference]
		[XmlAttribute("DocumentLocation")]
		private IDocumentLocation SerializeDocumentLocation
		{
			// This accessor pair reads and writes the same field as the public DocumentLocation
			// property, so both paths see one value.
			get
			{
				return _documentLocation;
			}
			set
			{
				_documentLocation = value;
			}
		}

        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), DoNotObfuscate]
		private bool ShouldSerializeDocumentLocation()
		{
            // True only when a location is set.
            return _documentLocation != null;
		}

		//-----------------------------------------------------------------------------------------
		#region Properties
        /// <summary>
        /// Gets or sets the link target document location.
        /// </summary>
        public IDocumentLocation DocumentLocation
        {
            get
            {
                return _documentLocation;
            }
            set
            {
                _documentLocation = value;
            }
        }
		#endregion

		private IDocumentLocation _documentLocation;

		#region NativeSerialization
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;

        private const int c_pidDocumentLocation = 1001;
        /// <summary>
        /// This is the id actually written and read for the location; both NS_Serialize and
        /// NS_DeserializeProp must keep using it.
        /// </summary>
        private const int c_pidIDocumentLocation = 1002;
        
        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Written as a reference rather than as an object, so the stream identifies an
            // existing location instead of copying it.
            writer.WriteRefProp(
                c_pidIDocumentLocation,
                _documentLocation);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidIDocumentLocation:
                    // The field is set inside the callback given to ReadRef, not from a return
                    // value, so it holds the location only once the reader invokes that callback.
                    reader.ReadRef(
                        delegate(object v)
                        {
                            _documentLocation = (IDocumentLocation)v;
                        });
                    break;
                // Ids other than 1002 go to C1LinkTarget.
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        #endregion
    }
}
