using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using C1.Win.Interop;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;

namespace C1.Win.Document.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Serializer
    {
        /// <summary>
        /// Maps each reference id to its RefInfo record during reading. AddRef fills it, and it is
        /// emptied at the start of every Serialize and Deserialize call.
        /// </summary>
        private Dictionary<int, RefInfo> _refByRefId = new Dictionary<int, RefInfo>();
        /// <summary>
        /// Gives each object written its reference id, so an object met a second time reuses the id
        /// it got first. Keys are matched by the objects' own Equals and GetHashCode, so two
        /// distinct objects that compare equal share one id.
        /// </summary>
        private Dictionary<object, int> _refIdByObject = new Dictionary<object, int>();

        private C1WriterBase _writer;
        private C1ReaderBase _reader;
        private C1FormatVersion _formatVersion;
        /// <summary>
        /// Must be assigned before any Serialize or Deserialize call. ResolveType, EncodeTypeName
        /// and GetTypeAlias all read it without a null check.
        /// </summary>
        private TypeAliases _aliases;

        /// <summary>
        /// Last id handed out by GetRefId. It is reset to 0 per call and incremented before use, so
        /// real ids start at 1 and 0 never names an object.
        /// </summary>
        private int _curRefId;

        private string _basePath;
        private IC1Serializable _rootObject;

        internal delegate void SetReferencedObjectDelegate(object v);

        /// <summary>
        /// Per-id record that pairs an id with its object, together with setter delegates and lists
        /// kept for that id.
        /// </summary>
        private class RefInfo
        {
            public int RefId;
            public object Value;
            public List<SetReferencedObjectDelegate> SetMethods = new List<SetReferencedObjectDelegate>();
            public List<IList> Lists = new List<IList>();
        }

        #region Runtime

        /// <summary>
        /// Returns null instead of throwing whenever loading fails. ResolveType turns that null
        /// into an unresolved type. Subclasses can override this to change how an assembly name
        /// from the stream is mapped to an assembly.
        /// </summary>
        protected virtual Assembly LoadAssembly(string assemblyName)
        {
            try
            {
                return (Assembly.LoadWithPartialName(assemblyName));
            }
            catch
            {
            }

            return null;
        }

        protected virtual void InitSerialize() { }
        protected virtual void InitDeserialize() { }

        /// <summary>
        /// Only types with a parameterless constructor, as found by Utils.GetParameterlessCtor, can
        /// be created. Any other type raises an exception that names the type.
        /// </summary>
        internal object CreateObject(Type type)
        {
            var ctor = Utils.GetParameterlessCtor(type);
            if (ctor == null)
            {
                throw new Exception(string.Format(Strings.NoParameterlessConstructor, type.Name));
            }

            return ctor.Invoke(null);
        }

        /// <summary>
        /// Undoes EncodeTypeName. A registered alias is tried first. A name without a comma is
        /// searched for across loaded assemblies by FindType. Otherwise the text before the first
        /// comma is the assembly name. For example, "A,N.T" loads assembly A and asks it for N.T,
        /// and the result is null if either step fails.
        /// </summary>
        internal virtual Type ResolveType(string typeName)
        {
            var type = _aliases.GetTypeByAlias(typeName);
            if (type != null)
                return type;

            var i = typeName.IndexOf(',');
            if (i < 0)
                return FindType(typeName);
            var assemblyName = typeName.Substring(0, i);
            typeName = typeName.Substring(i + 1);
            var assembly = LoadAssembly(assemblyName);
            if (assembly == null)
                return null;
            return (assembly.GetType(typeName));
        }

        /// <summary>
        /// An alias always wins, whatever the encoding. FullName mode writes only the type's full
        /// name. Any other mode prefixes the simple assembly name and a comma, so type N.T in
        /// assembly A becomes "A,N.T", which is the form ResolveType splits again.
        /// </summary>
        internal string EncodeTypeName(Type type, C1TypeNameEncodingMode encoding)
        {
            var alias = _aliases.GetAliasByType(type);
            if (alias != null)
                return alias.Alias;
            if (encoding == C1TypeNameEncodingMode.FullName)
                return type.FullName;

            return (type.Assembly.GetName().Name + "," + type.FullName);
        }

        /// <summary>
        /// Unlike EncodeTypeName this has no fallback: a type without an alias gives null.
        /// </summary>
        internal string GetTypeAlias(Type type)
        {
            var alias = _aliases.GetAliasByType(type);
            if (alias != null)
                return alias.Alias;
            return null;
        }

        /// <summary>
        /// Records that id refId stands for object v. Id 0 and null values are ignored. A new id
        /// gets a fresh RefInfo holding v. An id whose record has no value yet gets v filled in. An
        /// id that already has a value causes an exception, so each id can be resolved only once.
        /// </summary>
        internal void AddRef(int refId, object v)
        {
            if (refId == 0)
                return;
            if (v == null)
                return;
            RefInfo rf;
            if (!_refByRefId.TryGetValue(refId, out rf))
            {
                rf = new RefInfo();
                rf.RefId = refId;
                rf.Value = v;
                _refByRefId.Add(refId, rf);
                return;
            }

            // duplicated ref?
            if (rf.Value != null)
            {
                throw new Exception(string.Format(Strings.ReferenceAlreadyResolved, rf.RefId));
            }
            rf.Value = v;
        }

        /// <summary>
        /// Returns the id v already has, or assigns the next one. For example, the first three
        /// distinct objects get 1, 2 and 3, and writing the first object again returns 1. v must
        /// not be null, because the dictionary rejects null keys.
        /// </summary>
        internal int GetRefId(object v)
        {
            int refId;
            if (_refIdByObject.TryGetValue(v, out refId))
            {
                return refId;
            }
            _curRefId++;
            _refIdByObject.Add(v, _curRefId);
            return _curRefId;
        }

        /// <summary>
        /// Looks up typeName in one assembly. If that fails and the name contains a comma, it
        /// retries with the text before the first comma. This way "N.T, A" still finds N.T inside
        /// the given assembly.
        /// </summary>
        private static Type GetType(Assembly assembly, string typeName)
        {
            var t = assembly.GetType(typeName);
            if (t != null)
            {
                return t;
            }

            int i = typeName.IndexOf(',');
            if (i >= 0)
            {
                t = assembly.GetType(typeName.Substring(0, i));
            }

            return t;
        }

        /// <summary>
        /// Search order is Type.GetType, then the entry assembly, then every assembly loaded in the
        /// current AppDomain, and the first match wins. GetEntryAssembly can return null, which is
        /// why that step is guarded.
        /// </summary>
        internal static Type FindSingleType(string typeName)
        {
            // C#
            var type = Type.GetType(typeName);
            if (type != null)
                return type;

            // native or VB
            var assembly = System.Reflection.Assembly.GetEntryAssembly();
            if (assembly != null)
            {
                type = GetType(assembly, typeName);
                if (type != null)
                    return type;
            }

            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = GetType(asm, typeName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Parses generic names of the form G`2[[A],[B]]. The text before the first '[' is the
        /// generic definition, and each bracket group at depth one becomes a type argument,
        /// resolved recursively, so nested generics work. Any part that fails to resolve makes the
        /// whole result null.
        /// </summary>
        internal static Type FindType(string typeName)
        {
            int i = typeName.IndexOf('[');
            if (i == -1)
                return FindSingleType(typeName);
            // A '[' as the last character leaves nothing to parse.
            if (i >= typeName.Length - 1)
                return null;
            // "[]" right after the name marks an array type rather than generic arguments, so the
            // whole name goes to FindSingleType.
            if (typeName[i + 1] == ']')
                return FindSingleType(typeName);

            var gt = FindSingleType(typeName.Substring(0, i));
            if (gt == null)
                return null;

            // The argument list ends at the last ']'. Everything between the first '[' and it is
            // scanned.
            var ie = typeName.LastIndexOf(']');
            if (ie == -1)
                return null;

            int depth = 0;
            int start = 0;
            var at = new List<Type>();
            i++;
            // Trace for G`2[[A],[B]]: the inner '[' sets start at depth 0, and the matching ']'
            // returns depth to 0, so "A" is resolved. The ',' between the groups is skipped. "B"
            // follows the same way, and at ends up holding {A, B}.
            for (; i < ie; i++)
            {
                switch (typeName[i])
                {
                    case '[':
                        if (depth == 0)
                            start = i;
                        depth++;
                        break;
                    case ']':
                        depth--;
                        if (depth == 0)
                        {
                            var t = FindType(typeName.Substring(start + 1, i - start - 1));
                            if (t == null)
                                return null;
                            at.Add(t);
                        }
                        break;
                }
            }
            // MakeGenericType throws if the argument count or constraints do not fit the
            // definition. That case is reported as null, like every other failure here.
            try
            {
                return gt.MakeGenericType(at.ToArray());
            }
            catch
            {
                return null;
            }
        }

        #endregion Runtime

        #region Public API

        public void Serialize(XmlWriter xmlWriter, IC1Serializable rootObject, string name)
        {
            Serialize(xmlWriter, rootObject, name, C1TypeNameEncodingMode.None);
        }

        /// <summary>
        /// State is per instance and is reset on each call, so calls on one instance must not
        /// overlap. The reference tables are cleared and ids restart at 1 before InitSerialize
        /// runs. Subclasses therefore see a clean state in that hook, before the root is written.
        /// </summary>
        public void Serialize(XmlWriter xmlWriter, IC1Serializable rootObject, string name, C1TypeNameEncodingMode typeNameEncoding)
        {
            if (rootObject == null)
                throw new ArgumentException();
            _writer = new C1XmlWriter(this, xmlWriter);
            _refByRefId.Clear();
            _refIdByObject.Clear();
            _curRefId = 0;
            _rootObject = rootObject;
            InitSerialize();
            _writer.WriteRootObject(name, rootObject, typeNameEncoding);
        }

        /// <summary>
        /// Mirrors Serialize. The reader is created, the reference tables and id counter are
        /// cleared, and rootObject becomes RootObject before the InitDeserialize hook and the read.
        /// </summary>
        public void Deserialize(XmlNodeWrapperBase node, IC1Serializable rootObject)
        {
            _reader = new C1XmlNodeReader(this, node);
            _refByRefId.Clear();
            _refIdByObject.Clear();
            _curRefId = 0;
            _rootObject = rootObject;
            InitDeserialize();
            _reader.ReadRootObject();
        }

        public C1FormatVersion FormatVersion
        {
            get { return _formatVersion; }
            set { _formatVersion = value; }
        }

        public TypeAliases Aliases
        {
            get { return _aliases; }
            set { _aliases = value; }
        }

        public string BasePath
        {
            get { return _basePath; }
            set { _basePath = value; }
        }

        public IC1Serializable RootObject
        {
            get { return _rootObject; }
            internal set { _rootObject = value; }
        }

        #endregion Public API

        #region Utils

        /// <summary>
        /// Numbers use the invariant culture, whose decimal separator is '.', so the ',' between
        /// parts stays unambiguous. For example, a 10.5 by 20 size gives "10.5,20".
        /// </summary>
        public static string SizeToString(Size v)
        {
            return v.Width.ToString(CultureInfo.InvariantCulture) + "," + v.Height.ToString(CultureInfo.InvariantCulture);
        }

        public static string PointToString(Point v)
        {
            return v.X.ToString(CultureInfo.InvariantCulture) + "," + v.Y.ToString(CultureInfo.InvariantCulture);
        }

        public static string ThicknessToString(Thickness v)
        {
            return v.Left.ToString(CultureInfo.InvariantCulture) + "," + v.Top.ToString(CultureInfo.InvariantCulture) + "," + v.Right.ToString(CultureInfo.InvariantCulture) + "," + v.Bottom.ToString(CultureInfo.InvariantCulture);
        }

        public static string RectToString(Rect v)
        {
            return v.X.ToString(CultureInfo.InvariantCulture) + "," + v.Y.ToString(CultureInfo.InvariantCulture) + "," + v.Width.ToString(CultureInfo.InvariantCulture) + "," + v.Height.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The eight values are written in the same order that TryCornerRadiusFromString reads
        /// them: top-left, top-right, bottom-right, bottom-left, X before Y.
        /// </summary>
        public static string CornerRadiusToString(CornerRadius v)
        {
            return v.TopLeftX.ToString(CultureInfo.InvariantCulture) + "," + v.TopLeftY.ToString(CultureInfo.InvariantCulture) + "," +
                v.TopRightX.ToString(CultureInfo.InvariantCulture) + "," + v.TopRightY.ToString(CultureInfo.InvariantCulture) + "," +
                v.BottomRightX.ToString(CultureInfo.InvariantCulture) + "," + v.BottomRightY.ToString(CultureInfo.InvariantCulture) + "," +
                v.BottomLeftX.ToString(CultureInfo.InvariantCulture) + "," + v.BottomLeftY.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Inverse of CornerRadiusToString. It needs exactly eight comma-separated numbers. On any
        /// failure it returns false and leaves v as CornerRadius.Default. The assert only fires in
        /// debug builds, and a null s otherwise fails at Split.
        /// </summary>
        public static bool TryCornerRadiusFromString(string s, out CornerRadius v)
        {
            Debug.Assert(s != null);
            v = CornerRadius.Default;

            // Splitting on ',' first means no part contains a comma, so the thousands separator
            // allowed by NumberStyles.Any never applies.
            string[] parts = s.Split(',');
            if (parts.Length != 8)
            {
                return false;
            }

            double topLeftX, topLeftY, topRightX, topRightY, bottomRightX, bottomRightY, bottomLeftX, bottomLeftY;

            if (!double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out topLeftX) ||
                !double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out topLeftY) ||
                !double.TryParse(parts[2], NumberStyles.Any, CultureInfo.InvariantCulture, out topRightX) ||
                !double.TryParse(parts[3], NumberStyles.Any, CultureInfo.InvariantCulture, out topRightY) ||
                !double.TryParse(parts[4], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomRightX) ||
                !double.TryParse(parts[5], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomRightY) ||
                !double.TryParse(parts[6], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomLeftX) ||
                !double.TryParse(parts[7], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomLeftY))
            {
                return false;
            }

            // Fields are set only after all eight parses succeed, so a partial parse never leaks
            // into v.
            v.TopLeftX = topLeftX;
            v.TopLeftY = topLeftY;
            v.TopRightX = topRightX;
            v.TopRightY = topRightY;
            v.BottomRightX = bottomRightX;
            v.BottomRightY = bottomRightY;
            v.BottomLeftX = bottomLeftX;
            v.BottomLeftY = bottomLeftY;

            return true;
        }

        /// <summary>
        /// Accepts exactly two numbers, as PointToString writes them. For example, "3,4" gives X=3,
        /// Y=4, while "3" or "3,4,5" returns false with v left as a default Point.
        /// </summary>
        public static bool TryPointFromString(string s, out Point v)
        {
            Debug.Assert(s != null);
            v = new Point();

            string[] parts = s.Split(',');
            if (parts.Length != 2)
            {
                return false;
            }

            double x, y;
            if (!double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x) ||
                !double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y))
            {
                return false;
            }

            v.X = x;
            v.Y = y;
            return true;
        }

        /// <summary>
        /// Same two-part rule as TryPointFromString, with the parts read as width then height.
        /// </summary>
        public static bool TrySizeFromString(string s, out Size v)
        {
            Debug.Assert(s != null);
            v = new Size();

            string[] parts = s.Split(',');
            if (parts.Length != 2)
            {
                return false;
            }

            double width, height;
            if (!double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out width) ||
                !double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out height))
            {
                return false;
            }

            v.Width = width;
            v.Height = height;
            return true;
        }

        /// <summary>
        /// Needs exactly four parts in the order left, top, right, bottom. For example, "1,2,3,4"
        /// round-trips with ThicknessToString, but "1,2,3" returns false with v left as a default
        /// Thickness.
        /// </summary>
        public static bool TryThicknessFromString(string s, out Thickness v)
        {
            Debug.Assert(s != null);
            v = new Thickness();

            string[] parts = s.Split(',');
            if (parts.Length != 4)
            {
                return false;
            }

            double left, top, right, bottom;
            if (!double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out left) ||
                !double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out top) ||
                !double.TryParse(parts[2], NumberStyles.Any, CultureInfo.InvariantCulture, out right) ||
                !double.TryParse(parts[3], NumberStyles.Any, CultureInfo.InvariantCulture, out bottom))
            {
                return false;
            }

            v.Left = left;
            v.Top = top;
            v.Right = right;
            v.Bottom = bottom;
            return true;
        }

        /// <summary>
        /// Needs four parts in the order x, y, width, height, matching RectToString. Any count or
        /// parse failure returns false with a default Rect.
        /// </summary>
        public static bool TryRectFromString(string s, out Rect v)
        {
            Debug.Assert(s != null);
            v = new Rect();

            string[] parts = s.Split(',');
            if (parts.Length != 4)
            {
                return false;
            }

            double x, y, width, height;

            if (!double.TryParse(parts[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x) ||
                !double.TryParse(parts[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y) ||
                !double.TryParse(parts[2], NumberStyles.Any, CultureInfo.InvariantCulture, out width) ||
                !double.TryParse(parts[3], NumberStyles.Any, CultureInfo.InvariantCulture, out height))
            {
                return false;
            }

            v.X = x;
            v.Y = y;
            v.Width = width;
            v.Height = height;
            return true;
        }

        #endregion Utils
    }

    /// <summary>
    /// Common base for the writer and the reader. It keeps the serializer they work for, through
    /// which they reach the serializer's reference ids, type names and aliases.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1WriterReaderBase : IDisposable
    {
        /// <summary>
        /// Attribute names and "sys" value tokens shared by the writer and the reader. Changing any
        /// of them breaks reading of streams written with the old text.
        /// </summary>
        internal const string c_RefAttrName = "ref";
        internal const string c_NullAttrName = "null";
        internal const string c_TypeAttrName = "type";
        internal const string c_SysAttrName = "sys";
        internal const string c_sysString = "string";
        internal const string c_sysInteger = "int";
        internal const string c_sysEnum = "enum";
        internal const string c_sysDouble = "double";
        internal const string c_sysFloat = "float";
        internal const string c_sysColor = "color";
        internal const string c_sysImage = "image";
        internal const string c_sysDateTime = "datetime";
        internal const string c_sysBoolean = "bool";
        internal const string c_sysBytes = "bytes";
        internal const string c_sysPoint = "point";
        internal const string c_True = "true";
        internal const string c_False = "false";

        private C1Serializer _serializer;

        public C1WriterReaderBase(C1Serializer serializer)
        {
            _serializer = serializer;
        }

        /// <summary>
        /// Does nothing here, and derived writers and readers may override it.
        /// </summary>
        public virtual void Dispose()
        {
        }

        public C1Serializer Serializer
        {
            get { return (_serializer); }
        }
    }
}
