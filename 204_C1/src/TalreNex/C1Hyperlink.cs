using System;
using System.Xml.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a custom hyperlink.
	/// </summary>
	[C1ClassSerialization(true)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal partial class C1Hyperlink : ICloneable, IC1NativeSerializable
	{
		/// <summary>
		/// The state is written only when it differs from this default, so changing the default
		/// changes how older saved links load.
		/// </summary>
		internal const C1HyperlinkStateEnum c_DefState = C1HyperlinkStateEnum.Normal;

		/// <summary>
		/// Initializes a new instance of the C1Hyperlink class.
		/// </summary>
		public C1Hyperlink() {}

		/// <summary>
		/// Initializes a new instance of the C1Hyperlink class.
		/// </summary>
		public C1Hyperlink(RenderObject renderObject)
		{
			_linkTarget = new C1LinkTargetDocumentLocation(renderObject);
		}

		/// <summary>
		/// Initializes a new instance of the C1Hyperlink class.
		/// </summary>
		public C1Hyperlink(ParagraphObject paragraphObject)
		{
			_linkTarget = new C1LinkTargetDocumentLocation(paragraphObject);
		}

		/// <summary>
		/// Initializes a new instance of the C1Hyperlink class.
		/// </summary>
		public C1Hyperlink(C1LinkTarget linkTarget)
		{
			_linkTarget = linkTarget;
		}

		/// <summary>
		/// Initializes a new instance of the C1Hyperlink class.
		/// </summary>
		public C1Hyperlink(
			C1LinkTarget linkTarget,
			string statusText)
		{
			_linkTarget = linkTarget;
			_statusText = statusText;
		}

		/// <summary>
		/// Initializes a new instance of the C1Hyperlink class.
		/// </summary>
		public C1Hyperlink(
			C1LinkTarget linkTarget,
			string statusText,
			object userData)
		{
			_linkTarget = linkTarget;
			_statusText = statusText;
			_userData = userData;
		}

		/// <summary>
		/// Initializes a new instance of the C1Hyperlink class.
		/// </summary>
		public C1Hyperlink(string anchorName)
		{
			_linkTarget = new C1LinkTargetAnchor(anchorName);
		}

		//-----------------------------------------------------------------------------------------
		[XmlAttribute("StatusText")]
		private string _statusText;

		/// <summary>
		/// The target is polymorphic; the concrete subclass decides which extra properties are
		/// saved.
		/// </summary>
		[XmlElement("LinkTarget")]
		private C1LinkTarget _linkTarget;

		/// <summary>
		/// User data may hold any object; the attributes mark it to be checked for serializability
		/// and to have load errors ignored rather than failing the whole hyperlink.
		/// </summary>
		[XmlElement("UserData")]
        [C1TypeSerialization(C1TypeSerializationEnum.Default)]
		[C1CheckSerializable]
		[C1IgnoreDeserializeError]
		private object _userData;

		[XmlAttribute("State")]
		[DefaultValue(C1HyperlinkStateEnum.Normal)]
		private C1HyperlinkStateEnum _state;

		#region NativeSerialization

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;        
        /// <summary>
        /// Ids start at 2 even though c_pidFirst is 1; ids that are already saved must keep their
        /// values.
        /// </summary>
        private const int c_pidStatusText = 2;
        private const int c_pidLinkTarget = 3;
        private const int c_pidUserData = 4;
        private const int c_pidState = 5;

        internal virtual void NS_Serialize(C1WriterBase writer)
        {
            writer.WriteStringPropIfNotEmpty(c_pidStatusText, _statusText);
            // Only a non-null target is written, so a hyperlink with no target loads back with a
            // null LinkTarget.
            writer.WriteObjectPropIfNotNull(c_pidLinkTarget, _linkTarget, false, true);
            writer.WriteObjectPropIfNotNull(c_pidUserData, _userData);
            // The default is passed so the writer can leave out the Normal state.
            writer.WriteEnumProp(c_pidState, (int)_state, (long)C1Hyperlink.c_DefState);
        }
        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }
        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidStatusText:
                    _statusText = reader.ReadString();
                    break;
                case c_pidLinkTarget:
                    _linkTarget = (C1LinkTarget)reader.ReadObject();
                    break;
                case c_pidUserData:
                    _userData = reader.ReadObject();
                    break;
                case c_pidState:
                    _state = (C1HyperlinkStateEnum)reader.ReadEnum();
                    break;
            }
        }
		#endregion

		//-----------------------------------------------------------------------------------------
		#region Operations

		/// <summary>
		/// Assigns the specified source to this object.
		/// </summary>
		public void AssignFrom(C1Hyperlink source)
		{
			// This is a shallow copy: the link target and user data objects are shared with the
			// source, so changing a target through one hyperlink also changes it in the copy.
			_statusText = source._statusText;
			_linkTarget = source._linkTarget;
			_userData = source._userData;
			_state = source._state;
		}

		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		public C1Hyperlink Clone()
		{
			C1Hyperlink hyperlink = new C1Hyperlink();
			hyperlink.AssignFrom(this);
			return hyperlink;
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region Properties

		/// <summary>
		/// Gets or sets status text.
		/// </summary>
		public string StatusText
		{
			get
			{
				// A missing status text reads as empty, and an empty one is not saved; both load
				// back as null.
				return _statusText != null ? _statusText : string.Empty;
			}
			set
			{
				_statusText = value;
			}
		}

		/// <summary>
		/// Gets or sets link target.
		/// </summary>
		public C1LinkTarget LinkTarget
		{
			get
			{
				return _linkTarget;
			}
			set
			{
				_linkTarget = value;
			}
		}

		/// <summary>
		/// Gets or sets user data.
		/// </summary>
		public object UserData
		{
			get
			{
				return _userData;
			}
			set
			{
				_userData = value;
			}
		}

		/// <summary>
		/// Gets or sets style state.
		/// </summary>
		public C1HyperlinkStateEnum State
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
			}
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region ICloneable

		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region IC1NativeSerializable

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
            NS_Deserialize(reader);
        }
        #endregion
	}
}
