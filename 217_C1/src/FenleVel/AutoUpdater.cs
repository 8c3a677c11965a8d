/*
 * Keeps named images and icons in a document-level dictionary, and provides link objects that
 * refer to an entry by name or carry their own image or icon data. A link's Data first returns its
 * own data; only when that is null does it ask the derived class to look up ItemName in the
 * owner's Dictionary, so dictionary changes show through on each read. Setting Data clears
 * ItemName and setting ItemName clears the data, except through the raw DataInt used by
 * serialization. Each class writes its base properties first and then its own, using ids from 1001
 * so they stay clear of the base's ids. Image links may hold an encoded, optionally compressed
 * byte array that is decoded on every read. The nested print-document types keep a list that pairs
 * render objects with a fragment count and find entries by reference.
 */
namespace C1.FenleVel
{
	public partial class C1PrintDocument : System.ComponentModel.Component, C1.FenleVel.IStyleOwner,  C1.FenleVel.ICollectionOwner,  C1.FenleVel.IDocumentLocation,  C1.FenleVel.IC1FormatVersionProvider,  C1.FenleVel.NativeSerialization.IC1NativeSerializable,  C1.FenleVel.Serialization.IC1SerializableObject,  C1.FenleVel.Scripting.IScriptContext,  C1.FenleVel.IC1Document,  System.ComponentModel.ISupportInitialize
	{
		private partial class ProgressObjectInfo
		{
			/// <summary>
			/// Pairs a render object with a fragment count; the collection below finds entries by
			/// that render object.
			/// </summary>
			public ProgressObjectInfo(C1.FenleVel.RenderObject renderObject, int lastFragmentCount)
			{
				this.RenderObject = renderObject;
				LastFragmentCount = lastFragmentCount;
			}
		}

		/// <summary>
		/// Typed wrapper over the untyped InnerList of CollectionBase; entries go in through Add
		/// and are read back through the indexer.
		/// </summary>
		private class ProgressObjectInfoCollection : System.Collections.CollectionBase
		{
			public int Add(C1.FenleVel.C1PrintDocument.ProgressObjectInfo poi)
			{
				return InnerList.Add(poi);
			}

			/// <summary>
			/// Linear search by reference identity, not Equals, so two distinct objects that
			/// compare equal count as different entries. Returns -1 when the collection is empty or
			/// the object is absent.
			/// </summary>
			public int IndexByRenderObject(C1.FenleVel.RenderObject ro)
			{
				for (int i = 0; i < Count; i++)
				{
					if (object.ReferenceEquals(this[i].RenderObject, ro))
					{
						return i;
					}
				}
				return -1;
			}

			public C1.FenleVel.C1PrintDocument.ProgressObjectInfo this[int index]
			{
				get
				{
					// An index outside 0..Count-1 throws from the underlying list.
					return (C1.FenleVel.C1PrintDocument.ProgressObjectInfo)InnerList[index];
				}
			}
		}

		private enum ProgressStageEnum
		{
			GenerateDocument = 0,
			UpdatePageCount = 1
		}
	}

	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public abstract class DictionaryItem : C1.FenleVel.NamedCollectionItem
	{
		/// <summary>
		/// Leaves the name unset and, unlike the public constructor, performs no name check.
		/// </summary>
		internal DictionaryItem()
		{
		}

		/// <summary>
		/// Only null and empty are rejected, so a name such as " " is accepted. The exception is a
		/// plain Exception with a localized message.
		/// </summary>
		public DictionaryItem(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new System.Exception(C1.FenleVel.Localization.Strings.DictionaryItem.Errors.NameCantBeNullOrEmpty);
			}
			SetNameInt(name);
		}

		/// <summary>
		/// Applies the same non-empty rule on every rename before handing over to the base
		/// collection item.
		/// </summary>
		protected override void SetName(string newName)
		{
			if (string.IsNullOrEmpty(newName))
			{
				throw new System.Exception(C1.FenleVel.Localization.Strings.DictionaryItem.Errors.NameCantBeNullOrEmpty);
			}
			base.SetName(newName);
		}

		public C1.FenleVel.Dictionary Owner
		{
			get
			{
				// Direct cast, so the item must be held by a Dictionary (or have no owner) for
				// this getter to succeed.
				return (C1.FenleVel.Dictionary)base.Owner;
			}
		}
	}

	public class Dictionary : C1.FenleVel.NamedCollection
	{
		internal Dictionary()
		{
		}

		internal Dictionary(C1.FenleVel.ICollectionOwner owner) : base(owner)
		{
		}

		protected internal override System.Type GetItemType()
		{
			return typeof(C1.FenleVel.DictionaryItem);
		}

		public int Add(C1.FenleVel.DictionaryItem di)
		{
			return AddInt(di);
		}

		public void Remove(C1.FenleVel.DictionaryItem di)
		{
			RemoveInt(di);
		}

		public C1.FenleVel.C1PrintDocument Document
		{
			get
			{
				// Null both when there is no owner and when the owner is some other
				// ICollectionOwner.
				return Owner as C1.FenleVel.C1PrintDocument;
			}
		}

		/// <summary>
		/// Returns null for a null or empty name and for an unknown name instead of throwing. Link
		/// lookups rely on this: a link with ItemName null simply resolves to no data.
		/// </summary>
		public C1.FenleVel.DictionaryItem this[string index]
		{
			get
			{
				if (index == null || index.Length == 0)
				{
					return null;
				}
				int i = IndexOfName(index);
				if (i >= 0)
				{
					return (C1.FenleVel.DictionaryItem)GetByIndex(i);
				}
				return null;
			}
		}

		public C1.FenleVel.DictionaryItem this[int index]
		{
			get
			{
				return (C1.FenleVel.DictionaryItem)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
	}

	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class DictionaryImage : C1.FenleVel.DictionaryItem
	{
		/// <summary>
		/// The image this entry supplies to any link that names it; links read it by reference, so
		/// replacing it changes every such link.
		/// </summary>
		private System.Drawing.Image _image;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		private const int c_pidImage = 1001;

		public DictionaryImage()
		{
		}

		public DictionaryImage(string name) : base(name)
		{
		}

		public DictionaryImage(string name, System.Drawing.Image image) : base(name)
		{
			_image = image;
		}

		/// <summary>
		/// Base properties go first, then the image, which is skipped entirely when null.
		/// </summary>
		internal override void NS_Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteImagePropIfNotNull(c_pidImage, _image);
		}

		/// <summary>
		/// Claims only the image id; every other id is passed to the base so inherited properties
		/// still load.
		/// </summary>
		internal override void NS_DeserializeProp(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			if (reader.PropId == c_pidImage)
			{
				_image = reader.ReadImage();
				return;
			}
			base.NS_DeserializeProp(reader);
		}

		[System.Xml.Serialization.XmlElement("Image")]
		[C1.FenleVel.Serialization.C1C1dOnlySerializable]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.C1DImageData _imageData
		{
			get
			{
				return new C1.FenleVel.Serialization.C1DImageData(_image);
			}

			set
			{
				_image = value.Image;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeImage()
		{
			return _image != null;
		}

		[System.Xml.Serialization.XmlElement("OpenXmlImage")]
		[C1.FenleVel.Serialization.C1OpenXmlOnlySerializable]
		[C1.FenleVel.Serialization.C1OpenXmlSerialization(true, "dictionary/images")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private System.Drawing.Image _openXmlImageData
		{
			get
			{
				return _image;
			}

			set
			{
				_image = value;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlImage()
		{
			return _image != null;
		}

		/// <summary>
		/// Copies the image by cloning it, so the two items never share one Image instance and
		/// disposing one leaves the other usable. A source of another type leaves this item
		/// unchanged; the name is not copied here.
		/// </summary>
		public override void AssignFrom(C1.FenleVel.NamedCollectionItem source)
		{
			C1.FenleVel.DictionaryImage other = source as C1.FenleVel.DictionaryImage;
			if (other != null)
			{
				if (other._image == null)
				{
					_image = null;
					return;
				}
				_image = (System.Drawing.Image)other._image.Clone();
			}
		}

		/// <summary>
		/// Unlike AssignFrom, the setter stores the given reference without copying.
		/// </summary>
		public System.Drawing.Image Image
		{
			get
			{
				return _image;
			}

			set
			{
				_image = value;
			}
		}
	}

	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class DictionaryIcon : C1.FenleVel.DictionaryItem
	{
		/// <summary>
		/// The icon this entry supplies to links that name it.
		/// </summary>
		private System.Drawing.Icon _icon;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		private const int c_pidIcon = 1001;

		public DictionaryIcon()
		{
		}

		public DictionaryIcon(string name) : base(name)
		{
		}

		public DictionaryIcon(string name, System.Drawing.Icon icon) : base(name)
		{
			_icon = icon;
		}

		/// <summary>
		/// Base properties first, then the icon, skipped when null.
		/// </summary>
		internal override void NS_Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteIconPropIfNotNull(c_pidIcon, _icon);
		}

		internal override void NS_DeserializeProp(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			if (reader.PropId == c_pidIcon)
			{
				_icon = reader.ReadIcon();
				return;
			}
			base.NS_DeserializeProp(reader);
		}

		[System.Xml.Serialization.XmlElement("Icon")]
		[C1.FenleVel.Serialization.C1C1dOnlySerializable]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.C1DIconData _iconData
		{
			get
			{
				return new C1.FenleVel.Serialization.C1DIconData(_icon);
			}

			set
			{
				_icon = value.Icon;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeIcon()
		{
			return _icon != null;
		}

		[System.Xml.Serialization.XmlElement("OpenXmlIcon")]
		[C1.FenleVel.Serialization.C1OpenXmlOnlySerializable]
		[C1.FenleVel.Serialization.C1OpenXmlSerialization(true, "dictionary/icons")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private System.Drawing.Icon _openXmlIconData
		{
			get
			{
				return _icon;
			}

			set
			{
				_icon = value;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return _icon != null;
		}

		/// <summary>
		/// Clones the source icon so both items own separate Icon instances; a null source icon
		/// clears this one; a source of another type changes nothing.
		/// </summary>
		public override void AssignFrom(C1.FenleVel.NamedCollectionItem source)
		{
			C1.FenleVel.DictionaryIcon other = source as C1.FenleVel.DictionaryIcon;
			if (other != null)
			{
				if (other._icon == null)
				{
					_icon = null;
					return;
				}
				_icon = (System.Drawing.Icon)other._icon.Clone();
			}
		}

		public System.Drawing.Icon Icon
		{
			get
			{
				return _icon;
			}

			set
			{
				_icon = value;
			}
		}
	}

	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class DictionaryItemLink : C1.FenleVel.NativeSerialization.IC1NativeSerializable
	{
		[C1.FenleVel.Serialization.C1ParentReference]
		private C1.FenleVel.IDictionaryItemLinkOwner _owner;
		[System.Xml.Serialization.XmlAttribute("Name")]
		private string _itemName;
		private object _data;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidItemName = 1;

		/// <summary>
		/// Derived classes resolve ItemName against the owner's Dictionary here; called only when
		/// the link has no data of its own.
		/// </summary>
		protected abstract object GetItemData();

		internal DictionaryItemLink()
		{
		}

		public DictionaryItemLink(C1.FenleVel.IDictionaryItemLinkOwner owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// A link with neither a name nor data is left out of serialization.
		/// </summary>
		internal virtual bool ShouldSerialize()
		{
			return !string.IsNullOrEmpty(_itemName) || _data != null;
		}

		/// <summary>
		/// Writes only the name; derived classes append their own data after calling this.
		/// </summary>
		internal virtual void NS_Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidItemName, _itemName);
		}

		/// <summary>
		/// Every property read is routed through the virtual NS_DeserializeProp, so derived ids
		/// reach the derived handler; the base handles only the name id and does nothing for
		/// others.
		/// </summary>
		internal virtual void NS_Deserialize(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			_owner = reader.Serializer.ParentObject as C1.FenleVel.IDictionaryItemLinkOwner;
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			if (reader.PropId == c_pidItemName)
			{
				_itemName = reader.ReadString();
			}
		}

		/// <summary>
		/// Raw access that does not clear _itemName, used by the serializers. After loading, a link
		/// may therefore hold both a name and data, in which case Data wins.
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

		/// <summary>
		/// Copies the data reference without cloning, unlike DictionaryImage.AssignFrom. The name
		/// is copied only when there is no data, keeping the either-or rule: a source with data X
		/// and name "A" yields data X and a null name here.
		/// </summary>
		public virtual void AssignFrom(C1.FenleVel.DictionaryItemLink source)
		{
			_data = source._data;
			if (_data == null)
			{
				_itemName = source._itemName;
				return;
			}
			_itemName = null;
		}

		public C1.FenleVel.IDictionaryItemLinkOwner Owner
		{
			get
			{
				return _owner;
			}

			internal set
			{
				_owner = value;
			}
		}

		public C1.FenleVel.C1PrintDocument Document
		{
			get
			{
				// Null when the link has no owner or the owner has no dictionary.
				if (_owner == null || _owner.Dictionary == null)
				{
					return null;
				}
				return _owner.Dictionary.Document;
			}
		}

		public object Data
		{
			get
			{
				// Own data takes precedence; otherwise the item is looked up by name on every
				// read, so nothing resolved from the dictionary is cached.
				if (_data == null)
				{
					return GetItemData();
				}
				return _data;
			}

			set
			{
				// Clearing the name makes the assigned data authoritative; assigning null clears
				// both, so the link then resolves to nothing.
				_data = value;
				_itemName = null;
			}
		}

		public string ItemName
		{
			get
			{
				return _itemName;
			}

			set
			{
				_itemName = value;
				// Dropping own data makes the name lookup take effect at once.
				_data = null;
			}
		}

		public bool HasData
		{
			get
			{
				// Goes through Data, so a link that only has a name is true when that name
				// resolves to an item with non-null content.
				return Data != null;
			}
		}

		/// <summary>
		/// The explicit interface members forward to the virtual methods so derived overrides take
		/// part.
		/// </summary>
		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	}

	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DictionaryImageLink : C1.FenleVel.DictionaryItemLink
	{
		/// <summary>
		/// Set by SaveImageToMemory from the document and read by LoadImageFromMemory; it must stay
		/// with the bytes, which is why AssignFrom and serialization carry it.
		/// </summary>
		private C1.C1Zip.CompressionLevelEnum _compression;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		private const int c_pidData = 1001;
		private const int c_pidCompression = 1002;

		internal DictionaryImageLink()
		{
		}

		public DictionaryImageLink(C1.FenleVel.IDictionaryItemLinkOwner owner) : base(owner)
		{
		}

		/// <summary>
		/// The base copies the data reference; the compression level is copied too so copied byte
		/// data stays decodable.
		/// </summary>
		public override void AssignFrom(C1.FenleVel.DictionaryItemLink source)
		{
			base.AssignFrom(source);
			C1.FenleVel.DictionaryImageLink other = source as C1.FenleVel.DictionaryImageLink;
			if (other != null)
			{
				_compression = other._compression;
			}
		}

		internal override void NS_Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// The compression is written unconditionally, before the data. The data written is
			// only the link's own DataInt, not an image resolved from the dictionary, so a
			// name-only link stores just its name.
			writer.WriteEnumProp(c_pidCompression, (long)(int)_compression);
			writer.WriteObjectPropIfNotNull(c_pidData, DataInt, false, true);
		}

		internal override void NS_DeserializeProp(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			int propId = reader.PropId;
			if (propId == c_pidData)
			{
				// Stored as read, without decoding, so the relative order of the data and
				// compression properties does not matter here.
				DataInt = reader.ReadObject(null, null, null);
				return;
			}
			if (propId == c_pidCompression)
			{
				_compression = (C1.C1Zip.CompressionLevelEnum)(int)reader.ReadEnum();
				return;
			}
			base.NS_DeserializeProp(reader);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeCompression()
		{
			// The XML attribute is omitted when no compression is recorded.
			return _compression != C1.C1Zip.CompressionLevelEnum.NoCompression;
		}

		[System.Xml.Serialization.XmlAttribute("Compression")]
		private string SerializeCompression
		{
			get
			{
				C1.FenleVel.DictionaryImageLink.CompressionLevel level = (C1.FenleVel.DictionaryImageLink.CompressionLevel)(int)_compression;
				return level.ToString();
			}

			set
			{
				try
				{
					_compression = (C1.C1Zip.CompressionLevelEnum)(int)(C1.FenleVel.DictionaryImageLink.CompressionLevel)System.Enum.Parse(typeof(C1.FenleVel.DictionaryImageLink.CompressionLevel), value);
				}
				catch
				{
					// Any parse failure, such as null or an unknown name, falls back to
					// DefaultCompression instead of failing the load.
					_compression = C1.C1Zip.CompressionLevelEnum.DefaultCompression;
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeImage()
		{
			// Together with ShouldSerializeImageData, selects the element matching the runtime
			// type of the data: an Image writes "Image", a byte array writes "ImageData", and null
			// or any other type writes neither.
			return DataInt is System.Drawing.Image;
		}

		[System.Xml.Serialization.XmlElement("Image")]
		[C1.FenleVel.Serialization.C1C1dOnlySerializable]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.C1DImageData _image
		{
			get
			{
				return new C1.FenleVel.Serialization.C1DImageData((System.Drawing.Image)DataInt);
			}

			set
			{
				DataInt = value.Image;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeImageData()
		{
			return DataInt is byte[];
		}

		[System.Xml.Serialization.XmlElement("ImageData")]
		[C1.FenleVel.Serialization.C1C1dOnlySerializable]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.C1DData _imageData
		{
			get
			{
				return new C1.FenleVel.Serialization.C1DData((byte[])DataInt);
			}

			set
			{
				DataInt = value.Data;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeMetafile()
		{
			// Always returns false, so the Metafile element is not requested on write; the
			// property itself still maps the element to byte data.
			return false;
		}

		[System.Xml.Serialization.XmlElement("Metafile")]
		[C1.FenleVel.Serialization.C1C1dOnlySerializable]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.C1DData _metafile
		{
			get
			{
				return new C1.FenleVel.Serialization.C1DData((byte[])DataInt);
			}

			set
			{
				DataInt = value.Data;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlMetafile()
		{
			// Always returns false, like ShouldSerializeMetafile.
			return false;
		}

		[System.Xml.Serialization.XmlElement("OpenXmlMetafile")]
		[C1.FenleVel.Serialization.C1OpenXmlOnlySerializable]
		[C1.FenleVel.Serialization.C1OpenXmlSerialization(true, "/images")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.Serializer.ByteData _openXmlMetafile
		{
			get
			{
				return new C1.FenleVel.Serialization.Serializer.ByteData((byte[])DataInt);
			}

			set
			{
				DataInt = value.Data;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeOpenXmlImageData()
		{
			// Open XML counterpart of ShouldSerializeImageData; the same type test picks between
			// OpenXmlImageData and OpenXmlImage.
			return DataInt is byte[];
		}

		[System.Xml.Serialization.XmlElement("OpenXmlImageData")]
		[C1.FenleVel.Serialization.C1OpenXmlOnlySerializable]
		[C1.FenleVel.Serialization.C1OpenXmlSerialization(true, "/images")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.Serializer.ByteData _openXmlImageData
		{
			get
			{
				return new C1.FenleVel.Serialization.Serializer.ByteData((byte[])DataInt);
			}

			set
			{
				DataInt = value.Data;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlImage()
		{
			return DataInt is System.Drawing.Image;
		}

		[System.Xml.Serialization.XmlElement("OpenXmlImage")]
		[C1.FenleVel.Serialization.C1OpenXmlOnlySerializable]
		[C1.FenleVel.Serialization.C1OpenXmlSerialization(true, "/images")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private System.Drawing.Image _openXmlImage
		{
			get
			{
				return (System.Drawing.Image)DataInt;
			}

			set
			{
				DataInt = value;
			}
		}

		private byte[] SaveImageToMemory(System.Drawing.Image image)
		{
			// Overwrites _compression from the document at save time (no compression without a
			// document), even when encoding then fails. This level must match the bytes, since
			// LoadImageFromMemory decodes with it.
			_compression = Document != null ? Document.ImageCompressionLevel : C1.C1Zip.CompressionLevelEnum.NoCompression;
			// Encodes in the image's own RawFormat; a null stream means encoding failed and the
			// method returns null.
			System.IO.MemoryStream imageStream = C1.FenleVel.GraphicsUtils.SaveImageToStream(image, image.RawFormat, true);
			if (imageStream == null)
			{
				return null;
			}
			byte[] result = null;
			if (_compression == C1.C1Zip.CompressionLevelEnum.NoCompression)
			{
				result = imageStream.ToArray();
			}
			else
			{
				using (System.IO.MemoryStream compressed = C1.FenleVel.Utils.Compress(imageStream, _compression))
				{
					result = compressed.ToArray();
				}
			}
			imageStream.Dispose();
			return result;
		}

		/// <summary>
		/// Mirror of SaveImageToMemory: uncompressed bytes are decoded directly, compressed bytes
		/// are first inflated.
		/// </summary>
		private System.Drawing.Image LoadImageFromMemory(byte[] buf)
		{
			if (_compression == C1.C1Zip.CompressionLevelEnum.NoCompression)
			{
				return C1.FenleVel.GraphicsUtils.LoadImageFromMemory(buf);
			}
			using (System.IO.MemoryStream source = new System.IO.MemoryStream(buf))
			{
				// The decompressed stream is left open because an Image created by
				// Image.FromStream needs its stream for as long as it lives; a decode failure
				// returns null instead of throwing.
				System.IO.MemoryStream decompressed = C1.FenleVel.Utils.Decompress(source);
				try
				{
					return System.Drawing.Image.FromStream(decompressed);
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// An Image in Data is returned as is with disposeImage false, since the link or dictionary
		/// still owns it. Bytes are decoded into a new image on every call with disposeImage true,
		/// so the caller must dispose it. Any other data type yields null.
		/// </summary>
		internal void GetImage(out System.Drawing.Image image, out bool disposeImage)
		{
			image = null;
			disposeImage = false;
			object data = Data;
			image = data as System.Drawing.Image;
			if (image != null)
			{
				return;
			}
			byte[] bytes = data as byte[];
			if (bytes != null)
			{
				image = LoadImageFromMemory(bytes);
				if (image != null)
				{
					disposeImage = true;
				}
			}
		}

		/// <summary>
		/// Packs the result into an ImageInfo so callers can release a decoded image with using.
		/// </summary>
		internal C1.FenleVel.DictionaryImageLink.ImageInfo GetImage()
		{
			System.Drawing.Image image;
			bool disposeImage;
			GetImage(out image, out disposeImage);
			return new C1.FenleVel.DictionaryImageLink.ImageInfo(image, disposeImage);
		}

		/// <summary>
		/// Null when there is no owner, the name is unknown, or the named item is not a
		/// DictionaryImage.
		/// </summary>
		protected override object GetItemData()
		{
			if (Owner == null)
			{
				return null;
			}
			C1.FenleVel.DictionaryImage item = Owner.Dictionary[ItemName] as C1.FenleVel.DictionaryImage;
			if (item != null)
			{
				return item.Image;
			}
			return null;
		}

		public System.Drawing.Image Image
		{
			get
			{
				// For byte data this returns a newly decoded image on each read, and the disposal
				// flag is not passed on.
				System.Drawing.Image image;
				bool disposeImage;
				GetImage(out image, out disposeImage);
				return image;
			}

			set
			{
				// Null clears both data and name through the Data setter.
				if (value == null)
				{
					Data = value;
					return;
				}
				C1.FenleVel.C1PrintDocument document = Document;
				// Without a document, or when KeepImages is set, the Image object itself is
				// stored. Otherwise it is stored as encoded bytes at the document's compression
				// level, and Data becomes null if encoding fails.
				if (document == null || document.CompatibilityOptions.KeepImages)
				{
					Data = value;
					return;
				}
				Data = SaveImageToMemory(value);
			}
		}

		/// <summary>
		/// Dispose releases the image only when DisposeImage is set, so images owned by a link or
		/// dictionary survive; Empty holds a null image, so disposing it does nothing.
		/// </summary>
		internal class ImageInfo : System.IDisposable
		{
			public System.Drawing.Image Image;

			public bool DisposeImage;
			public static readonly C1.FenleVel.DictionaryImageLink.ImageInfo Empty = new C1.FenleVel.DictionaryImageLink.ImageInfo(null, false);

			public ImageInfo(System.Drawing.Image image, bool disposeImage)
			{
				Image = image;
				DisposeImage = disposeImage;
			}

			public void Dispose()
			{
				if (DisposeImage && Image != null)
				{
					Image.Dispose();
					Image = null;
				}
			}
		}

		/// <summary>
		/// Names used for the XML Compression attribute; values match the library's compression
		/// levels by integer.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		private enum CompressionLevel
		{
			NoCompression = 0,
			BestSpeed = 1,
			BestCompression = 9,
			DefaultCompression = -1
		}
	}

	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DictionaryIconLink : C1.FenleVel.DictionaryItemLink
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		private const int c_pidData = 1001;

		internal DictionaryIconLink()
		{
		}

		public DictionaryIconLink(C1.FenleVel.IDictionaryItemLinkOwner owner) : base(owner)
		{
		}

		internal override void NS_Serialize(C1.FenleVel.NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// Only own data is written; a name-only link stores just the name written by the base.
			writer.WriteObjectPropIfNotNull(c_pidData, DataInt, false, true);
		}

		internal override void NS_DeserializeProp(C1.FenleVel.NativeSerialization.C1ReaderBase reader)
		{
			if (reader.PropId == c_pidData)
			{
				DataInt = reader.ReadObject(null, null, null);
				return;
			}
			base.NS_DeserializeProp(reader);
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeIcon()
		{
			// Any non-null own data produces the element; the getter below casts it to Icon.
			return DataInt != null;
		}

		[System.Xml.Serialization.XmlElement("Icon")]
		[C1.FenleVel.Serialization.C1C1dOnlySerializable]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private C1.FenleVel.Serialization.C1DIconData _icon
		{
			get
			{
				return new C1.FenleVel.Serialization.C1DIconData((System.Drawing.Icon)DataInt);
			}

			set
			{
				DataInt = value.Icon;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlIcon()
		{
			return DataInt != null;
		}

		[System.Xml.Serialization.XmlElement("OpenXmlIcon")]
		[C1.FenleVel.Serialization.C1OpenXmlOnlySerializable]
		[C1.FenleVel.Serialization.C1OpenXmlSerialization(true, "/icons")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private System.Drawing.Icon _openXmlIcon
		{
			get
			{
				return (System.Drawing.Icon)DataInt;
			}

			set
			{
				DataInt = value;
			}
		}

		protected override object GetItemData()
		{
			if (Owner == null)
			{
				return null;
			}
			// Null when there is no owner, the name is unknown, or the named item is not a
			// DictionaryIcon.
			C1.FenleVel.DictionaryIcon item = Owner.Dictionary[ItemName] as C1.FenleVel.DictionaryIcon;
			if (item != null)
			{
				return item.Icon;
			}
			return null;
		}

		public System.Drawing.Icon Icon
		{
			get
			{
				// Reads through Data, so a name-only link returns the dictionary icon itself, not
				// a copy.
				return (System.Drawing.Icon)Data;
			}

			set
			{
				// Assigning clears ItemName, making this icon the link's own data.
				Data = value;
			}
		}
	}
}
