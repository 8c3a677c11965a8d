/*
 * Link target that names an anchor by string and adds one native property, id 1001, to the base
 * serialization. Writing calls the base first and then writes the name. Reading claims id 1001 and
 * forwards every other id to C1LinkTarget. C1LinkTargetExternalAnchor chains on top of this by
 * handling its own id and sending the rest here.
 */
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a link to an anchor.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [DoNotObfuscate]
    internal class C1LinkTargetAnchor : C1LinkTarget
	{
		/// <summary>
		/// Initializes a new instance of the C1LinkTargetAnchor class.
		/// </summary>
		public C1LinkTargetAnchor() { }

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetAnchor class. 
		/// </summary>
		public C1LinkTargetAnchor(string anchorName)
		{
            _anchorName = anchorName;
		}

		[XmlAttribute("AnchorName")]
		private string _anchorName;

		#region NativeSerialization

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;

        /// <summary>
        /// Ids only need to be distinct along one inheritance chain; C1LinkTargetExternalAnchor
        /// uses 2001 so that it does not intercept this one.
        /// </summary>
        private const int c_pidAnchorName = 1001;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteStringPropIfNotEmpty(c_pidAnchorName, _anchorName);
        }
        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidAnchorName:
                    _anchorName = reader.ReadString();
                    break;
                default:
                    // Forwarding unknown ids keeps the base able to handle any properties it might
                    // own.
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }
        #endregion

        //-----------------------------------------------------------------------------------------
        #region Properties
		internal string AnchorNameInt
		{
			get
			{
				// Returns the raw field, which may be null, unlike AnchorName.
				return _anchorName;
			}
			set
			{
				_anchorName = value;
			}
		}
        /// <summary>
        /// Gets the name of the linked anchor.
        /// </summary>
        public string AnchorName
        {
            get
            {
                // A null name becomes string.Empty, so readers of this property never get null.
                return _anchorName != null ? _anchorName : string.Empty;
            }
        }
        #endregion
    }
}
