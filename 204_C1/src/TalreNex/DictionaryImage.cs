using System.Drawing;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;

namespace C1.TalreNex
{
	/// <summary>
	/// Represents an bitmap image in dictionary.
	/// </summary>
	[C1ClassSerialization(true)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class DictionaryImage : DictionaryItem
	{
		private Image _image;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryImage"/> class.
		/// </summary>
		public DictionaryImage()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryImage"/> class with specified name.
		/// </summary>
		/// <param name="name">Name of dictionary item.</param>
		public DictionaryImage(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryImage"/> class with specified name and image.
		/// </summary>
		/// <param name="name">Name of dictionary item.</param>
		/// <param name="image">Image of dictionary item.</param>
		public DictionaryImage(string name, Image image)
			: base(name)
		{
			_image = image;
		}

		#endregion

		#region Native Serialization

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;
		/// <summary>
		/// Property ids start at 1001 so they stay apart from ids the base item writes below that
		/// range.
		/// </summary>
		private const int c_pidImage = c_pidFirst;

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// A null image writes nothing, so after reading it back the image stays null.
			writer.WriteImagePropIfNotNull(c_pidImage, _image);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
			case c_pidImage:
				_image = reader.ReadImage();
				break;
			default:
				// Unknown ids are passed to the base so the name and other inherited properties
				// are still read.
				base.NS_DeserializeProp(reader);
				break;
			}
		}
		#endregion

		#region Props

		[XmlElement("Image"), C1C1dOnlySerializable, C1TypeSerialization(C1TypeSerializationEnum.None)]
		private C1DImageData _imageData
		{
			get
			{
				// XML path: wraps the image for writing as the "Image" element.
				return new C1DImageData(_image);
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
			// Keeps the XML "Image" element out of the output when there is no image.
			return _image != null;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeOpenXmlImage()
		{
			return _image != null;
		}

		#endregion

		#region methods
		/// <summary>
		/// Assigns a specified <see cref="NamedCollectionItem"/> to current <see cref="NamedCollectionItem"/>.
		/// </summary>
		/// <param name="source">The <see cref="NamedCollectionItem"/> to assign from.</param>
		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source of another type is ignored and leaves this item unchanged.
			DictionaryImage im = source as DictionaryImage;
			if (im != null)
			{
				if (im._image == null)
				{
					_image = null;
				}
				else
				{ 
					// Clones so that the two items never share one Image; disposing one leaves the
					// other usable.
					_image = (Image)im._image.Clone();
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets image of the item.
		/// </summary>
		public Image Image
		{
			get { return _image; }
			// Stores the reference as given; the caller still owns it and nothing here disposes
			// it.
			set { _image = value; }
		}
		#endregion
	}
}
