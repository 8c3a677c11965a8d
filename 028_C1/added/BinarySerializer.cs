// Images and binary objects as Base64 text in the grid's XML layout files (GridXmlSerializer,
// Types.FromString/ToString). No part holds the grid's copy.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace C1.Win.Util
{
	internal static class BinarySerializer
	{
		public static string ImageToBase64String(Image image)
		{
			if (image == null)
				return null;
			using (var ms = new MemoryStream())
			{
				image.Save(ms, ImageFormat.Png);
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public static Image ImageFromBase64String(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			using (var ms = new MemoryStream(Convert.FromBase64String(text)))
				return new Bitmap(Image.FromStream(ms));
		}

		public static void SaveImage(XmlWriter w, Image image)
		{
			w.WriteString(ImageToBase64String(image));
		}

		public static Image LoadImage(XmlNode node)
		{
			return ImageFromBase64String(node.InnerText);
		}
	}
}

namespace C1.Win.FlexGrid
{
	internal partial class GridXmlSerializer
	{
		// data maps that are not plain lists are kept as serialized objects
		private static void SaveBinaryObject(object obj, XmlWriter w)
		{
			using (var ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, obj);
				w.WriteString(Convert.ToBase64String(ms.ToArray()));
			}
		}

		private static object LoadBinaryObject(XmlNode node)
		{
			using (var ms = new MemoryStream(Convert.FromBase64String(node.InnerText)))
				return new BinaryFormatter().Deserialize(ms);
		}
	}
}
