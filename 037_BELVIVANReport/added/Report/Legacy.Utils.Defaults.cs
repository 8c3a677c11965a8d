// The legacy (C1Report XML) reader's reads without a default, as the report's field and layout import calls them
// (TextField.cs, Layout.cs): 0 for a missing integer, null for a missing picture (as the WinForms edition's two-argument
// string read, 090's added/Report/Legacy.Utils.cs, gives null).
namespace BELVIVAN.Report.Legacy
{
	public static partial class Utils
	{
		public static int ReadInt(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name)
		{
			return ReadInt(node, name, 0);
		}

		public static PictureHolder ReadPictureHolder(BELVIVAN.Document.Serialization.XmlNodeWrapperBase node, string name, FlexReport report)
		{
			return ReadPictureHolder(node, name, report, null);
		}
	}
}
