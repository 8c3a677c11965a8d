/*
 * An image link holds either image data, as an Image or as encoded bytes, or the name of a
 * DictionaryImage, together with the compression level of those bytes. GetImage resolves Data. A
 * held Image is returned as is. A byte array is decoded into a new Image, decompressing first
 * unless the level is NoCompression, and the caller must dispose it as the disposeImage flag or
 * ImageInfo reports. Native serialization writes the base name, then the compression level, then
 * the data. XML picks the Image or ImageData element by the runtime type of the held data.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using C1.Zip;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents a link to an image in dictionary.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DictionaryImageLink : DictionaryItemLink
	{
		/// <summary>
		/// This must match how the bytes in DataInt were encoded, because LoadImageFromMemory
		/// decompresses only when it is not NoCompression.
		/// </summary>
		private CompressionLevelEnum _compression;

		#region Constructors

		internal DictionaryImageLink()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryImageLink"/> class with specified owner.
		/// </summary>
		/// <param name="owner">Owner of DictionaryImageLink.</param>
		public DictionaryImageLink(IDictionaryItemLinkOwner owner)
			: base(owner)
		{
		}

		#endregion

		public override void AssignFrom(DictionaryItemLink source)
		{
			// The base copies either the data or the name. Compression is copied only from another
			// image link; otherwise this link keeps its own level.
			base.AssignFrom(source);
			DictionaryImageLink other = source as DictionaryImageLink;
			if (other != null)
				_compression = other._compression;
		}

		#region Native Serialization

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		private const int c_pidData = c_pidFirst;
		private const int c_pidCompression = c_pidFirst + 1;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// The level is always written, even NoCompression, so byte data read back is decoded
			// with the level it was saved with.
			writer.WriteEnumProp(c_pidCompression, (int)_compression);
			writer.WriteObjectPropIfNotNull(c_pidData, this.DataInt, false, true);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidData:
					// This assigns DataInt, not Data, so the item name read by the base is kept.
					this.DataInt = reader.ReadObject(null, null, null);
					break;
				case c_pidCompression:
					_compression = (CompressionLevelEnum)reader.ReadEnum();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		#endregion

		#region props

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		enum CompressionLevel
		{
			NoCompression = 0,
			BestSpeed = 1,
			BestCompression = 9,
			DefaultCompression = -1
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeCompression()
		{
			// NoCompression is the default, so only other levels produce the Compression
			// attribute.
			return _compression != CompressionLevelEnum.NoCompression;
		}

		/// <summary>
		/// Gets or sets level of compression for "metafile" or bitmap image data in the cache.
		/// </summary>
		[XmlAttribute("Compression")]
		private string SerializeCompression
		{
			get
			{
				return _compression.ToString();
			}
			set
			{
				try
				{
					// The text is parsed as a name of the nested CompressionLevel enum and its
					// number is cast. For example, "BestSpeed" gives 1. Null or unknown text makes
					// Enum.Parse throw, and the level falls back to -1.
					_compression = (CompressionLevelEnum)Enum.Parse(typeof(CompressionLevel), value);
				}
				catch
				{
					_compression = (CompressionLevelEnum)(-1);
				}
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeImage()
		{
			// The Image element and the ImageData element below are mutually exclusive by data
			// type. A link that holds only a name writes neither.
			return DataInt is Image;
		}

		[XmlElement("Image"), C1C1dOnlySerializable, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DImageData _image
		{
			get
			{
				return new C1DImageData((Image)DataInt);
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

		[XmlElement("ImageData"), C1C1dOnlySerializable, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DData _imageData
		{
			get
			{
				return new C1DData((byte[])DataInt);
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
			// Returning false keeps the Metafile element out of written XML. When reading, its
			// setter can still load bytes into DataInt.
			return false;
		}

		[XmlElement("Metafile"), C1C1dOnlySerializable, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DData _metafile
		{
			get
			{
				return new C1DData((byte[])DataInt);
			}
			set
			{
				DataInt = value.Data;
			}
		}

		/// <summary>
		/// Gets or sets image of the item.
		/// </summary>
		public Image Image
		{
			get
			{
				Image image;
				bool disposeImage;
				// The dispose flag is dropped here. For byte data, each get decodes a fresh Image
				// that the caller then owns.
				GetImage(out image, out disposeImage);
				return image;
			}
			set
			{
				if (value != null)
				{
					C1PrintDocument doc = this.Document;
					this.Data = value;
				}
				else
				{
					this.Data = value;
				}
			}
		}
		#endregion
		#region helpers

		private byte[] SaveImageToMemory(Image image)
		{
			// The level comes from the owning document, or NoCompression when there is none. It is
			// stored so that later decoding matches.
			this._compression = Document != null ? Document.ImageCompressionLevel : CompressionLevelEnum.NoCompression;
			MemoryStream stm = GraphicsUtils.SaveImageToStream(image, image.RawFormat, true);
			// A null stream from the save helper yields null rather than an empty buffer.
			if (stm == null)
				return null;
			byte[] buf = null;
			if (this._compression == CompressionLevelEnum.NoCompression)
			{
				buf = stm.ToArray();
			}
			else
			{
				using (MemoryStream stmComp = Utils.Compress(stm, this._compression))
					buf = stmComp.ToArray();
			}
			stm.Dispose();
			return buf;
		}

		private Image LoadImageFromMemory(byte[] buf)
		{
			// Compressed bytes are decompressed and decoded with Image.FromStream. A decode
			// failure gives null instead of throwing.
			if (this._compression == CompressionLevelEnum.NoCompression)
				return GraphicsUtils.LoadImageFromMemory(buf);
			Image result;
			using (MemoryStream stm = new MemoryStream(buf))
			{
				MemoryStream resStm = Utils.Decompress(stm); 
				try
				{
					result = Image.FromStream(resStm);
				}
				catch
				{
					result = null;
				}
				return result;
			}
		}

		#endregion
		#region helpers

		internal void GetImage(out Image image, out bool disposeImage)
		{
			image = null;
			disposeImage = false;
			object data = this.Data;
			// A held Image keeps disposeImage false, because the link or dictionary entry owns it.
			// Any data other than an Image or bytes, or bytes that fail to decode, leaves image
			// null and the flag false.
			image = data as Image;
			if (image != null)
			{
				return;
			}
			byte[] buf = data as byte[];
			if (buf != null)
			{
				image = LoadImageFromMemory(buf);
				if(image != null)
				{
					// Only an image decoded here from bytes is new, so only it is marked for the
					// caller to dispose.
					disposeImage = true;
					return;
				}
			}
		}

		internal ImageInfo GetImage()
		{
			Image image;
			bool disposeImage;
			GetImage(out image, out disposeImage);
			// This bundles the image with its dispose flag so that callers can release it with a
			// using block.
			return new ImageInfo(image, disposeImage);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns data from source item.
		/// </summary>
		/// <returns>Item data.</returns>
		protected override object GetItemData()
		{
			if (Owner == null || Owner.Dictionary == null)
				return null;
			// A missing name, or an item that is not a DictionaryImage, yields null.
			DictionaryImage image = Owner.Dictionary[this.ItemName] as DictionaryImage;
			if (image != null)
			{
				return image.Image;
			}
			return null;
		}

		#endregion

		#region inner classes

		internal class ImageInfo : System.IDisposable
		{
			public Image Image;
			public bool DisposeImage;
			/// <summary>
			/// Empty ImageInfo object.
			/// </summary>
			public static readonly ImageInfo Empty = new ImageInfo(null, false);

			public ImageInfo(Image image, bool disposeImage)
			{
				this.Image = image;
				this.DisposeImage = disposeImage;
			}

			/// <summary>
			/// Only decoded images are disposed. The field is then nulled, so a second Dispose does
			/// nothing, and the shared Empty instance is never affected.
			/// </summary>
			public void Dispose()
			{
				if (this.DisposeImage && this.Image != null)
				{
					this.Image.Dispose();
					this.Image = null;
				}
			}
		}

		#endregion
	}
}
