// The legacy reader's helpers the chart field's import (ChartField.cs, reading a chart of the older report format)
// calls on the report's own Utils; as added/Report/Utils.Shared.cs, each passes the call on to 037's Legacy.Utils.
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport
{
    static partial class Utils
    {
        public static bool ReadBool(XmlNodeWrapperBase node, string name, bool defValue) => Legacy.Utils.ReadBool(node, name, defValue);

        public static double ReadDouble(XmlNodeWrapperBase node, string name, double defValue) => Legacy.Utils.ReadDouble(node, name, defValue);

        public static float ReadFloat(XmlNodeWrapperBase node, string name, float defValue) => Legacy.Utils.ReadFloat(node, name, defValue);

        public static System.Drawing.Color ReadColor(XmlNodeWrapperBase node, string name, System.Drawing.Color defValue) => Legacy.Utils.ReadColor(node, name, defValue);

        public static PictureHolder ReadPictureHolder(XmlNodeWrapperBase node, string name, C1FlexReport report, PictureHolder defValue) => Legacy.Utils.ReadPictureHolder(node, name, report, defValue);
    }
}
