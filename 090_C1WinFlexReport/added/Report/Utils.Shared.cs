// The report's helpers that its files call on its own Utils (inside namespace C1.Win.FlexReport the name is 090's
// class) but which stand in the document engine's Utils (095) and the legacy XML reader (037's Legacy.Utils, compiled
// here under this edition's names). Each passes the call on.
using System;
using System.Reflection;
using C1.Win.Document.Serialization;
using Size = C1.Win.Interop.Size;

namespace C1.Win.FlexReport
{
    static partial class Utils
    {
        public static readonly Size ZeroSize = C1.Win.Document.Utils.ZeroSize;

        public static bool IsNull(object v) => C1.Win.Document.Utils.IsNull(v);

        public static bool IsEmpty(object v) => C1.Win.Document.Utils.IsEmpty(v);

        public static bool AreObjectsEqual(object v1, object v2) => C1.Win.Document.Utils.AreObjectsEqual(v1, v2);

        public static bool TryAsNumber(object obj, out double v) => C1.Win.Document.Utils.TryAsNumber(obj, out v);

        public static string ValueToString(object value) => C1.Win.Document.Utils.ValueToString(value);

        public static bool GetFlag(int flags, int flagMask) => C1.Win.Document.Utils.GetFlag(flags, flagMask);

        public static void SetFlag(ref int flags, int flagMask, bool value) => C1.Win.Document.Utils.SetFlag(ref flags, flagMask, value);

        public static ConstructorInfo GetParameterlessCtor(Type type) => C1.Win.Document.Utils.GetParameterlessCtor(type);

        public static Type GetInterface(Type type, string interfaceName, bool ignoreCase) => C1.Win.Document.Utils.GetInterface(type, interfaceName, ignoreCase);

        public static string ReadString(XmlNodeWrapperBase node, string name, string defValue) => Legacy.Utils.ReadString(node, name, defValue);

        public static int ReadInt(XmlNodeWrapperBase node, string name, int defValue) => Legacy.Utils.ReadInt(node, name, defValue);

        public static T ReadEnum<T>(XmlNodeWrapperBase node, string name, T defValue) where T : struct => Legacy.Utils.ReadEnum<T>(node, name, defValue);

        public static object ReadTag(XmlNodeWrapperBase node, string name, object defValue) => Legacy.Utils.ReadTag(node, name, defValue);

        public static string Unquote(string s) => Legacy.Utils.Unquote(s);
    }
}
