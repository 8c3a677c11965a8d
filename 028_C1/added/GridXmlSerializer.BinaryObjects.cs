// Binary objects as Base64 text in the grid's XML layout files. The images beside them are written by
// C1.Win.Util.BinarySerializer (099_C1WinRulesManager/added/BinarySerializer.cs).
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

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
