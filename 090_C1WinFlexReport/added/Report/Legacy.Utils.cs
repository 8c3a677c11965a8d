// The legacy (C1Report XML) reader's string read without a default, as the report's field import calls it
// (Field.cs): null when the node has no such child.
namespace C1.Win.FlexReport.Legacy
{
	public static partial class Utils
	{
		public static string ReadString(C1.Win.Document.Serialization.XmlNodeWrapperBase node, string name)
		{
			return ReadString(node, name, null);
		}
	}
}
