using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Serialization;
using System.ComponentModel;

namespace BELVIVAN.Report
{
	/// <summary>
	/// Represents an object that stores the image for the document.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PictureHolder : IC1Serializable
	{
		// Source  -- Unparsed string, saved when no rendering target is available for resolving
		// File    -- File name or URL, saved when the rendering target can store the image
		// Image    -- Image bits, saved when the rendering target cannot store file or URL
		// Empty    -- Null image or reference to missing resource
		// Expression -- Expression - resolved during the report processing
		PictureHolderType _type;
		/// <summary>
		/// Holds the expression, file name, URL or unparsed text, depending on _type.
		/// </summary>
		string _strValue;
		C1ImageHelper _image;
		/// <summary>
		/// Key of the image in the render dictionary; it is cleared after rendering so the next
		/// render adds the image again.
		/// </summary>
		string _imageName;

		internal PictureHolder()
		{
		}

		#region Serialization
		const string c_propImage = "Image";
		const string c_propUrl   = "Url";
		const string c_propFile  = "File";
		const string c_propExpression = "Expression";
		const string c_propSource = "Source";

		#endregion

		#region Methods

		static C1ImageHelper WriteBitmapSourceToImage(BitmapSource bitmapSource)
		{
			//convert source bitmapsource to jpg stream to avoid encoding(PNG) issue sometime
			JpegBitmapEncoder jpegBitmapEncoder = new JpegBitmapEncoder();
			jpegBitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapSource));
			MemoryStream stream = new MemoryStream();
			jpegBitmapEncoder.Save(stream);

			return C1ImageHelper.FromStream(stream);
		}

		/// <summary>
		/// Indicate if the PictureHolder should be serialized. 
		/// </summary>
		/// <returns></returns>
		[DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// A zero type means nothing was ever assigned, and such a holder is not written.
			return _type != 0;
		}

		internal bool IsSameAs(object value)
		{
			// Image comparison is by reference. String kinds compare the stored text only, so two
			// holders with the same text but different types count as the same.
			if (value as PictureHolder == this)
				return true;

			switch (_type)
			{
				case PictureHolderType.Image:
					C1ImageHelper iv = value as C1ImageHelper;
					return _image == iv;
				case PictureHolderType.Empty:
					return value == null;
				case PictureHolderType.Expression:
				case PictureHolderType.File:
				case PictureHolderType.Url:
				case PictureHolderType.UnparsedString:
					if (!(value is string))
						return false;
					return (string)value == _strValue;
			}
			return false;
		}

		internal void AfterRender()
		{
			_imageName = null;
		}

		internal void ResetValue()
		{
			if (_type == PictureHolderType.UnparsedString || _type == PictureHolderType.Expression)
			{
				_image = null;
				_imageName = null;
			}
		}

		/// <summary>
		/// Resolves the picture before rendering. Unparsed text becomes a file or URL if it can be
		/// opened, and otherwise is evaluated as an expression.
		/// </summary>
		internal void CalculateValue(FlexReport report, BELVIVAN.Document.Dictionary dictionary)
		{
			if (_type == 0)
				return;

			if (_type == PictureHolderType.UnparsedString)
			{
				using (ResourceNameParser rnp = ResourceNameParser.Open(_strValue, FlexReport.GetActualBasePath(report)))
				{
					if (rnp != null)
					{
						_type = rnp is FileNameParser ? PictureHolderType.File : PictureHolderType.Url;
						_imageName = null;
						_image = LoadFromStream(rnp.Stream);
					}
					else
					{
						_type = PictureHolderType.Expression;
					}
				}
			}
			
			if (_type != PictureHolderType.Expression)
			{
				if (Image != null && string.IsNullOrEmpty(_imageName) && dictionary != null)
				{
					// The key is the dictionary's count before adding, e.g. "3" when three entries
					// exist, so keys stay unique only while entries are only ever added.
					_imageName = dictionary.Count.ToString();
					dictionary.Add(new DictionaryImage(_imageName, new C1Image(Image)));
				}
			}
			else
			{
				// An expression is evaluated again on every call. A failed evaluation leaves no
				// image.
				_image = null;
				_imageName = null;

				object val;
				if (!report.ScriptContext.Evaluate(_strValue, null, out val))
					return;

				string sv = val as string;
				byte[] bv = val as byte[];
				// A string result is tried first as a file or URL, then as Base64 image bytes. A
				// byte[] result is decoded directly.
				if (!string.IsNullOrEmpty(sv))
				{
					using (ResourceNameParser rnp = ResourceNameParser.Open(sv, FlexReport.GetActualBasePath(report)))
					{
						if (rnp != null)
							_image = LoadFromStream(rnp.Stream);
						else
						{
							try
							{
								bv = Convert.FromBase64String(sv);
							}
							catch
							{ }
						}
					}
				}

				if (bv != null)
					_image = LoadFromByteArray(bv);
			}
		}

		internal string StrValue
		{
			get { return _strValue; }
		}

		internal string ImageName
		{
			get { return _imageName; }
		}

		internal static void Assign(ref PictureHolder dst, PictureHolder src)
		{
			// Copies image, type and text by reference. The image name is not copied, so the
			// target registers its image again when rendered.
			if (dst == null)
			{
				if (src != null)
				{
					dst = new PictureHolder();
					dst._image = src._image;
					dst._type = src._type;
					dst._strValue = src._strValue;
				}
			}
			else if (src == null)
			{
				dst = null;
			}
			else
			{
				dst._image = src._image;
				dst._type = src._type;
				dst._strValue = src._strValue;
			}
		}

		internal static bool IsSameAs(PictureHolder pictureHolder, object v2)
		{
			return (pictureHolder == null && v2 == null) || (pictureHolder != null && v2 != null && pictureHolder.IsSameAs(v2));
		}

		internal static C1ImageHelper LoadFromStream(Stream s)
		{
			// Copies the source into memory because the parser's stream is disposed when the
			// caller leaves its using block.
			MemoryStream ms = new MemoryStream();
			Utils.CopyStream(s, ms);
			ms.Seek(0, SeekOrigin.Begin);

			try
			{
				return C1ImageHelper.FromStream(ms);

			}
			catch
			{
				ms.Dispose();
				return null;
			}

		}


		internal  static C1ImageHelper LoadFromByteArray(byte[] data)
		{
			if (data == null || data.Length == 0)
				return null;
			int offset = 0;

			// Serialized image with a header: skip the header up to the 'BM' bitmap signature
			if (data[0] == (byte)'\x15' && data[1] == (byte)'\x1C' && data.Length >= 80)
			{
				offset = 78;
				for (; offset < data.Length - 1; offset++)
				{
					if (data[offset] == (byte)'B' && data[offset + 1] == (byte)'M')
						break;
				}


				if (offset >= data.Length - 1 || data[offset] != (byte)'B' || data[offset + 1] != (byte)'M')
				{
					offset = 135;
				}
			}
			// Image from memory stream

			MemoryStream ms = new MemoryStream(data, offset, data.Length - offset);

			try
			{
				return C1ImageHelper.FromStream(ms);

			}
			catch
			{
				ms.Dispose();
				return null;
			}
		}

		/// <summary>
		/// Generates a text string that describes this instance.
		/// </summary>
		/// <returns>A string describing the picture.</returns>
		public override string ToString()
		{
			if (_type == PictureHolderType.Image)
			{
				if (_image == null)
					return Strings.GetNoneInBrackets();
				return Strings.GetPictureInBrackets();
			}
			else
			{
				return _strValue;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="BELVIVAN.Document.C1ImageHelper"/> object that stores the image.
        /// </summary>
		public C1ImageHelper Image
		{
			get { return _image; }
		}

		/// <summary>
		/// Gets a value that describes how an image has been stored.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PictureHolderType Type
		{
			get { return _type; }
		}

		#endregion

		#region Implicit stuff

		/// <summary>
		/// Converts the specified value to a PictureHolder object.
		/// </summary>
		/// <param name="value">
		/// A <see cref="T:System.Object"/> that can be converted to the PictureHolder type.
		/// </param>
		/// <param name="basePath">
		/// File path that is used to load the picture containing in the PictureHolder object.
		/// </param>
		/// <returns>
		/// A PictureHolder object.
		/// </returns>
		/// <exception cref="T:System.ArgumentException">
		/// If <paramref name="value"/> is not a valid value.
		/// </exception>
		public static PictureHolder FromObject(object value, string basePath)
		{
			if (value == null)
				return new PictureHolder();

			C1ImageHelper img = value as C1ImageHelper;

			if (img != null)
				return new PictureHolder
				{
					_image = img,
					_type = PictureHolderType.Image
				};

			System.Drawing.Image img2 = value as System.Drawing.Image;

			if (img2 != null)
			{
				MemoryStream ms = new MemoryStream();
				Utils.WriteImageToStream(img2, img2.RawFormat, ms);
				
				return new PictureHolder
				{
					_image = C1ImageHelper.FromStream(ms),	// no need to dispose the stream on successful load
					_type = PictureHolderType.Image
				};
            }

			BitmapSource source = value as BitmapSource;
			if (source != null)
				return new PictureHolder
					{
						_image = WriteBitmapSourceToImage(source),
						_type = PictureHolderType.Image
					};
			
            string sv = value as string;
			if (!string.IsNullOrWhiteSpace(sv))
			{
				string trimmed = sv.Trim();
				// A leading '=' marks an expression and is stripped. Text that starts with '[' or
				// has no dot is also treated as an expression.
				if (trimmed[0] == '=')
					return new PictureHolder()
					{
						_strValue = trimmed.Substring(1),
						_type = PictureHolderType.Expression
					};

				if (trimmed.StartsWith("[") || trimmed.IndexOf(".") < 0)
				{
					return new PictureHolder()
					{
						_strValue = trimmed,
						_type = PictureHolderType.Expression
					};
				}

				// The untrimmed text is used to open the resource but the trimmed text is stored.
				// If it cannot be opened, the original text is kept for resolving later.
				using (ResourceNameParser rnp = ResourceNameParser.Open(sv, basePath))
				{
					if (rnp != null)
						return new PictureHolder()
						{
							_image = LoadFromStream(rnp.Stream),
							_type = rnp is FileNameParser ? PictureHolderType.File : PictureHolderType.Url,
							_strValue = trimmed
						};
				}

				return new PictureHolder()
				{
					_strValue = sv,
					_type = PictureHolderType.UnparsedString
				};
			}

			byte[] bv = value as byte[];
			if (bv != null)
			{
				img = LoadFromByteArray(bv);
				if (img != null)
					return new PictureHolder()
						{
							_image = img,
							_type = PictureHolderType.Image
						};
			}

			PictureHolder p = value as PictureHolder;
			if (p != null)
				return new PictureHolder
					{
						_image = p._image,
						_strValue = p._strValue,
						_type = p._type
					};

			// Byte arrays that fail to decode fall through to here and throw, as do unsupported
			// types.
			throw new ArgumentException(Strings.InvalidPictureHolderParameter);
		}

		/// <summary>
		/// Returns a picture holder object that stores an expression.
		/// </summary>
		/// <param name="expression">
		/// The expression which should be evaluated.
		/// </param>
		/// <returns>
		/// The new picture holder object.
		/// </returns>
		public static PictureHolder FromExpression(string expression)
		{
			return new PictureHolder
				{
					_strValue = expression,
					_type = PictureHolderType.Expression
				};
		}

		/// <summary>
		/// Returns a picture holder object for an image which is stored in the file <paramref name="fileName"/>.
		/// </summary>
		/// <param name="fileName">
		/// The name of the image.
		/// </param>
		/// <param name="basePath">
		/// The path where the image is located.
		/// </param>
		/// <returns>
		/// The new picture holder object.
		/// </returns>
		public static PictureHolder FromFile(string fileName, string basePath)
		{
			// A missing file still gives a File holder with no image, so the name is kept and
			// saved.
			FileNameParser rnp = FileNameParser.Open(fileName, basePath, true);
			if (rnp == null)
				return new PictureHolder() { _image = null, _strValue = fileName, _type = PictureHolderType.File };
			using (rnp)
				return new PictureHolder
					{
						_image = LoadFromStream(rnp.Stream),
						_strValue = fileName,
						_type = PictureHolderType.File
					};
		}

		/// <summary>
		/// Returns a picture holder object for an image which is located by the <paramref name="url"/>.
		/// </summary>
		/// <param name="url">
		/// The image URL.
		/// </param>
		/// <param name="basePath">
		/// The path where the image is located.
		/// </param>
		/// <returns>
		/// The new picture holder object.
		/// </returns>
		public static PictureHolder FromUrl(string url, string basePath)
		{
			UrlParser rnp = UrlParser.Open(url, basePath);
			if (rnp == null)
				return new PictureHolder() { _image = null, _strValue = url, _type = PictureHolderType.Url };

			using(rnp)
				return new PictureHolder
					{
						_image = rnp != null ? LoadFromStream(rnp.Stream) : null,
						_strValue = url,
						_type = PictureHolderType.Url
					};
		}

		/// <summary>
		/// Extracts the image from the picture holder object.
		/// </summary>
		/// <param name="picHolder">
		/// The object of the PictureHolder class.
		/// </param>
		/// <returns>
		/// The image that is extracted from the picture holder object.
		/// </returns>
		public static implicit operator C1ImageHelper(PictureHolder picHolder)
		{
			// Throws on a null holder.
			return picHolder.Image;
		}
		#endregion

		#region IC1Serializable Members

		void IC1Serializable.Serialize(BELVIVAN.Document.Serialization.C1WriterBase writer)
		{
			C1ReportSerializer serializer = (C1ReportSerializer)writer.Serializer;

			if (_image != null)
			{
				// File, URL and unparsed holders embed their image bits only when the serializer
				// is set to embed images. Otherwise the reference text is written, and an
				// expression is always saved as text.
				if (_type == PictureHolderType.Image ||
					((_type == PictureHolderType.File ||
					  _type == PictureHolderType.Url||
					  _type == PictureHolderType.UnparsedString) &&
					  serializer.EmbedImages))
				{
					writer.WriteImage(c_propImage, _image);
					return;
				}
			}

			if (_type == PictureHolderType.UnparsedString)
			{
				writer.WriteString(c_propSource, _strValue);
				return;
			}

			if (_type == PictureHolderType.Expression)
			{
				writer.WriteString(c_propExpression, _strValue);
				return;
			}

			if (_type == PictureHolderType.File)
			{
				writer.WriteString(c_propFile, _strValue);
				return;
			}

			if (_type == PictureHolderType.Url)
			{
				writer.WriteString(c_propUrl, _strValue);
				return;
			}
		}

		void IC1Serializable.Deserialize(BELVIVAN.Document.Serialization.C1ReaderBase reader)
		{
			// Only the first property is read; no property means an empty picture.
			if (!reader.ReadProp())
			{
				_type = PictureHolderType.Empty;
				_strValue = null;
				_image = null;
				return;
			}

			switch (reader.PropName)
			{
				case c_propExpression:
					_type = PictureHolderType.Expression;
					_strValue = reader.ReadString();
					_image = null;
					break;

				case c_propSource:
					_type = PictureHolderType.UnparsedString;
					_strValue = reader.ReadString();
					_image = null;
					break;

				case c_propFile:
					_type = PictureHolderType.File;
					_strValue = reader.ReadString();
					// Files and URLs are reloaded relative to the serializer's base path at load
					// time; if the target is missing, the image is null.
					using (FileNameParser rnp = FileNameParser.Open(_strValue, reader.Serializer.BasePath, true))
						if (rnp == null)
							_image = null;
						else
							_image = LoadFromStream(rnp.Stream);
					break;

				case c_propUrl:
					_type = PictureHolderType.Url;
					_strValue = reader.ReadString();
					using (UrlParser rnp = UrlParser.Open(_strValue, reader.Serializer.BasePath))
						if (rnp == null)
							_image = null;
						else
							_image = LoadFromStream(rnp.Stream);
					break;

				case c_propImage:
					_type = PictureHolderType.Image;
					_image = reader.ReadImage();
					break;
			}
		}

		void IC1Serializable.ReadProp(BELVIVAN.Document.Serialization.C1ReaderBase reader)
		{
		}

		#endregion
	}
}
