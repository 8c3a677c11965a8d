using System.Collections.Generic;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using System.Xml.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a base class for a link to DictionaryItem.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class DictionaryItemLink : IC1NativeSerializable
	{
		#region Constructors

		internal DictionaryItemLink()
		{
			// A link holds either inline data or an item name; both start empty.
			_data = null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryItemLink"/> class with specified owner.
		/// </summary>
		/// <param name="owner">Owner of DictionaryItemLink.</param>
		public DictionaryItemLink(IDictionaryItemLinkOwner owner)
		{
			_owner = owner;
		}

		#endregion

		#region Native Serialization

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		/// <summary>
		/// Derived links begin their ids at 1001, so ids from 1 upward belong to this base.
		/// </summary>
		private const int c_pidItemName = c_pidFirst;

		internal virtual bool ShouldSerialize()
		{
			// A link is worth saving if it names an item or carries inline data itself.
			return !string.IsNullOrEmpty(_itemName) || _data != null;
		}

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// Only the name is written here; subclasses write the inline data under their own ids.
			writer.WriteStringPropIfNotEmpty(c_pidItemName, _itemName);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// The owner is not stored in the stream; it is restored from the parent object being
			// read.
			_owner = reader.Serializer.ParentObject as IDictionaryItemLinkOwner;
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidItemName:
					// Unknown ids are ignored here, so data from newer streams is skipped
					// silently.
					_itemName = reader.ReadString();
					break;
			}
		}

		#endregion

		#region Props

		[C1ParentReference]
		private IDictionaryItemLinkOwner _owner;

		[XmlAttribute("Name")]
		private string _itemName;
		private object _data;

		/// <summary>
		/// Gets or sets internal item data without get real data from dictionary.
		/// </summary>
		protected object DataInt
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Assigns a specified <see cref="DictionaryItemLink"/> to current <see cref="DictionaryItemLink"/>.
		/// </summary>
		/// <param name="source">The <see cref="DictionaryItemLink"/> to assign from.</param>
		public virtual void AssignFrom(DictionaryItemLink source)
		{
			// Inline data and name are mutually exclusive: copying data clears the name. The data
			// reference is shared with the source, not cloned.
			_data = source._data;
			if (_data == null)
				_itemName = source._itemName;
			else
				_itemName = null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets owner of link.
		/// </summary>
		public IDictionaryItemLinkOwner Owner
		{
			get
			{
				return this._owner;
			}
			internal set
			{
				this._owner = value;
			}
		}

		/// <summary>
		/// Gets owner <see cref="C1PrintDocument"/> of item. It can be null.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				if (_owner == null || _owner.Dictionary == null)
					return null;
				// Null when the link has no owner or the owner has no dictionary.
				return _owner.Dictionary.Document;
			}
		}

		/// <summary>
		/// Gets or sets data of item.
		/// </summary>
		public object Data
		{
			get
			{
				// Inline data takes precedence; the dictionary is consulted only when none is
				// held.
				if (_data == null)
					return GetItemData();
				else
					return _data;
			}
			set 
			{ 
				_data = value;
				// Setting data drops the name, so the link never points two ways at once.
				_itemName = null;
			}
		}

		/// <summary>
		/// Gets or sets name of item in dictionary.
		/// </summary>
		public string ItemName
		{
			get
			{
				return _itemName;
			}
			set
			{
				_itemName = value;
				// Setting a name drops inline data so that lookup goes to the dictionary.
				_data = null;
			}
		}

		/// <summary>
		/// Returns true, if item has data.
		/// </summary>
		public bool HasData
		{
			get
			{
				// Can resolve through the dictionary, so the result may change as dictionary items
				// change.
				return this.Data != null;
			}
		}

		#endregion

		#region helpers

		/// <summary>
		/// Returns data from source item.
		/// </summary>
		/// <returns>Item data.</returns>
		protected abstract object GetItemData();

		#endregion

		#region IC1NativeSerializable Members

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
