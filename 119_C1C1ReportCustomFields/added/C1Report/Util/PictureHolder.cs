// Holds a field's picture: an image, kept with the file name it came from when loaded from a file; saved in the
// report definition as base64 PNG or as the file name.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace C1.C1Report.Util
{
	/// <summary>Holds the picture of a field or of a report's watermark.</summary>
	public class PictureHolder
	{
		Image _image;
		string _fileName;

		/// <summary>Creates a holder of an image, or of the image in a file when <paramref name="value"/> is a file name.</summary>
		public PictureHolder(object value)
		{
			_image = value as Image;
			string s = value as string;
			if (!string.IsNullOrEmpty(s))
			{
				_fileName = s;
				if (File.Exists(s))
					_image = Image.FromFile(s);
			}
		}

		/// <summary>Gets the image (null when none).</summary>
		public Image Image { get { return _image; } }

		/// <summary>Gets the file the image was read from (null when embedded).</summary>
		public string FileName { get { return _fileName; } }

		/// <summary>Gets whether the holder has no image.</summary>
		public bool IsEmpty { get { return _image == null; } }

		internal static PictureHolder FromXml(XmlNode node)
		{
			string text = node.InnerText;
			if (string.IsNullOrEmpty(text))
				return null;
			XmlAttribute enc = node.Attributes != null ? node.Attributes["encoding"] : null;
			if (enc != null && enc.Value == "base64")
			{
				try { return new PictureHolder(Image.FromStream(new MemoryStream(Convert.FromBase64String(text)))); }
				catch (Exception) { return null; }
			}
			return new PictureHolder(text);
		}

		internal void Save(XmlNode parent)
		{
			if (_fileName != null)
			{
				ReportXml.Write(parent, "Picture", _fileName);
				return;
			}
			MemoryStream ms = new MemoryStream();
			_image.Save(ms, ImageFormat.Png);
			XmlElement e = ReportXml.Write(parent, "Picture", Convert.ToBase64String(ms.ToArray()));
			e.SetAttribute("encoding", "base64");
		}
	}
}
