/*
 * Drives XML serialization of an object graph rooted at an IC1Serializable. Each run creates a
 * writer or node reader bound to this serializer, clears the shared reference tables, runs the
 * overridable init hook, then hands the root to the writer or reader. Type names are resolved
 * through the alias table first, then through assembly searches. Shared objects are tracked by
 * integer reference ids: GetRefId numbers objects while writing, and AddRef records objects by id
 * while reading. Static helpers write and parse geometry structs as comma-separated numbers in the
 * invariant culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using System.Reflection;
using System.Windows;

namespace BELVIVAN.Document.Serialization
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1Serializer
	{
		/// <summary>
		/// One entry per reference id. AddRef refuses to replace a Value that is already non-null.
		/// </summary>
		class RefInfo
		{
			public int RefId { get; set; }
			public object Value { get; set; }
			public List<SetReferencedObjectDelegate> SetMethods { get; set; }
			public List<IList> Lists { get; set; }

			public RefInfo()
			{
				SetMethods = new List<SetReferencedObjectDelegate>();
				Lists = new List<IList>();
			}
		}

		Dictionary<int, RefInfo> _refByRefId = new Dictionary<int, RefInfo>();
		/// <summary>
		/// Uses the default equality comparer, so two objects that compare equal through Equals and
		/// GetHashCode share one id.
		/// </summary>
		Dictionary<object, int> _refIdByObject = new Dictionary<object, int>();
		C1WriterBase m_writer;
		C1ReaderBase m_reader;
		C1FormatVersion _formatVersion;
		internal delegate void SetReferencedObjectDelegate(object v);
		TypeAliases _aliases;
		/// <summary>
		/// The last id handed out. It is reset to zero per run, so ids start at 1, and AddRef
		/// treats 0 as "no reference".
		/// </summary>
		int _curRefId;
		string _basePath;
		IC1Serializable _rootObject;

		#region Serializer info

		/// <summary>
		/// Returns null instead of throwing when loading fails, so ResolveType reports an
		/// unresolved type as null.
		/// </summary>
		protected virtual System.Reflection.Assembly LoadAssembly(string assemblyName)
		{
			try
			{
				return Assembly.LoadWithPartialName(assemblyName);
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// These hooks run after the reference state is reset and before the root object is written
		/// or read.
		/// </summary>
		protected virtual void InitSerialize()
		{
		}

		protected virtual void InitDeserialize()
		{
		}

		#endregion

		#region Internal methods

		internal object CreateObject(Type type)
		{
			var ci = Utils.GetParameterlessCtor(type);
			if (ci == null)
				throw new Exception(string.Format(Strings.NoParameterlessConstructor, type.Name));
			return ci.Invoke(null);
		}

		/// <summary>
		/// Tries an alias first. Otherwise the text before the first comma is taken as an assembly
		/// name, matching EncodeTypeName's non-FullName output. For example, "Lib,Lib.Shape" loads
		/// Lib and looks up Lib.Shape, while "Lib.Shape" with no comma is searched for by FindType.
		/// </summary>
		internal virtual Type ResolveType(string typeName)
		{
			Type type = _aliases.GetTypeByAlias(typeName);
			if (type != null)
				return type;

			int i = typeName.IndexOf(',');
			if (i < 0)
			{
				return FindType(typeName);
			}

			string assemblyName = typeName.Substring(0, i);
			typeName = typeName.Substring(i + 1);
			Assembly a = LoadAssembly(assemblyName);
			if (a == null)
				return null;

			return a.GetType(typeName);
		}

		internal string EncodeTypeName(Type type, C1TypeNameEncodingMode encoding)
		{
			TypeAlias ta = _aliases.GetAliasByType(type);
			if (ta != null)
				return ta.Alias;

			// FullName carries no assembly, so such names are resolved through FindType's assembly
			// search. Every other mode, None included, prefixes the assembly's simple name and a
			// comma.
			if (encoding == C1TypeNameEncodingMode.FullName)
				return type.FullName;
			else
				return type.Assembly.GetName().Name + "," + type.FullName;
		}

		internal string GetTypeAlias(Type type)
		{
			TypeAlias ta = _aliases.GetAliasByType(type);
			if (ta != null)
				return ta.Alias;

			return null;
		}

		internal void AddRef(int refId, object v)
		{
			// A zero id or a null value records nothing.
			if (refId == 0 || v == null)
				return;

			RefInfo refInfo;
			if (!_refByRefId.TryGetValue(refId, out refInfo))
			{
				refInfo = new RefInfo();
				refInfo.RefId = refId;
				refInfo.Value = v;
				_refByRefId.Add(refId, refInfo);
			}
			else
			{
				// A second object under an id that already holds a value is an error. An entry
				// whose Value is null is filled in.
				if (refInfo.Value != null)
					throw new Exception(string.Format(Strings.ReferenceAlreadyResolved, refInfo.RefId));

				refInfo.Value = v;
			}
		}

		internal int GetRefId(object v)
		{
			int refId;
			// An object seen before returns its existing id. A new one gets the next number, so
			// the first object is 1 and the second is 2.
			if (_refIdByObject.TryGetValue(v, out refId))
				return refId;

			_curRefId++;
			_refIdByObject.Add(v, _curRefId);
			return _curRefId;
		}
		#endregion

		#region Type resolve

		/// <summary>
		/// When the name carries an assembly qualifier after a comma, retries with only the part
		/// before it: "A.B, Lib" becomes "A.B".
		/// </summary>
		static Type GetType(Assembly assembly, string typeName)
		{
			Type type = assembly.GetType(typeName);
			if (type != null)
				return type;

			int i = typeName.IndexOf(',');
			if (i >= 0)
				type = assembly.GetType(typeName.Substring(0, i));

			return type;
		}

		/// <summary>
		/// Searches in order: Type.GetType (the calling assembly and the core library for
		/// unqualified names), then the entry assembly, then every assembly loaded in the
		/// AppDomain. The first match wins.
		/// </summary>
		internal static Type FindSingleType(string typeName)
		{
			Type type = Type.GetType(typeName);
			if (type != null)
				return type;

			Assembly entryAssembly = Assembly.GetEntryAssembly();
			if (entryAssembly != null)
			{
				type = GetType(entryAssembly, typeName);
				if (type != null)
					return type;
			}

			Assembly[] appAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in appAssemblies)
			{
				type = GetType(assembly, typeName);
				if (type != null)
					return type;
			}
			return null;
		}

		/// <summary>
		/// Builds closed generic types from names in the CLR bracket form. In
		/// "N.G`1[[System.Int32]]", the base "N.G`1" is found first, then each top-level bracketed
		/// argument is resolved recursively.
		/// </summary>
		internal static Type FindType(string typeName)
		{
			int i = typeName.IndexOf('[');
			if (i == -1)
				return FindSingleType(typeName);

			if (i >= typeName.Length - 1)
				return null;

			// A name such as "N.T[]" is an array, which Type.GetType already handles, so the whole
			// name is passed through.
			if (typeName[i + 1] == ']')
				return FindSingleType(typeName);

			Type baseType = FindSingleType(typeName.Substring(0, i));

			if (baseType == null)
				return null;

			int j = typeName.LastIndexOf(']');
			if (j == -1)
				return null;

			// k counts bracket depth, and an argument ends when depth returns to zero. For
			// "G`2[[A],[B]]", the scan starts after the outer bracket, stops at the last ']' and
			// yields "A" then "B". The comma at depth zero is skipped.
			int k = 0;
			int start = 0;
			List<Type> paramTypes = new List<Type>();
			i++;
			while (i < j)
			{
				if (typeName[i] == '[')
				{
					if (k == 0)
						start = i;
					k++;
				}
				else if (typeName[i] == ']')
				{
					k--;
					if (k == 0)
					{
						string x = typeName.Substring(start + 1, i - start - 1);

						Type xType = FindType(x);
						if (xType == null)
							return null;

						paramTypes.Add(xType);
					}
				}

				i++;
			}

			// MakeGenericType throws when the argument count or constraints don't fit the base
			// type. That case is reported as null, like any other unresolved name.
			try
			{
				return baseType.MakeGenericType(paramTypes.ToArray());
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Serialize Deserialize

		public void Serialize(XmlWriter xmlWriter, IC1Serializable rootObject, string name)
		{
			Serialize(xmlWriter, rootObject, name, C1TypeNameEncodingMode.None);
		}

		public void Serialize(XmlWriter xmlWriter, IC1Serializable rootObject, string name, C1TypeNameEncodingMode typeNameEncoding)
		{
			// A null root is rejected before any state changes.
			if (rootObject == null)
				throw new ArgumentException();

			m_writer = new C1XmlWriter(this, xmlWriter);

			// Clearing both tables and the counter keeps ids from a previous run out of this
			// document.
			_refByRefId.Clear();
			_refIdByObject.Clear();
			_curRefId = 0;
			_rootObject = rootObject;

			InitSerialize();

			m_writer.WriteRootObject(name, rootObject, typeNameEncoding);
		}

		public void Deserialize(XmlNodeWrapperBase node, IC1Serializable rootObject)
		{
			// Mirrors Serialize with a node reader. The given root is visible through RootObject
			// while reading.
			m_reader = new C1XmlNodeReader(this, node);

			_refByRefId.Clear();
			_refIdByObject.Clear();
			_curRefId = 0;
			_rootObject = rootObject;

			InitDeserialize();

			m_reader.ReadRootObject();
		}
		#endregion

		#region Serializer helpers

		public static string SizeToString(Size v)
		{
			// The invariant culture keeps a dot as the decimal point, so the comma separator stays
			// unambiguous. Size(1.5, 2) becomes "1.5,2" on any locale, and TrySizeFromString reads
			// it back.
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

		public static string CornerRadiusToString(CornerRadius v)
		{
			// The order is TopLeft, TopRight, BottomRight, BottomLeft, each as X then Y.
			// TryCornerRadiusFromString reads the eight numbers in the same order.
			return v.TopLeftX.ToString(CultureInfo.InvariantCulture)
				+ "," + v.TopLeftY.ToString(CultureInfo.InvariantCulture)
				+ "," + v.TopRightX.ToString(CultureInfo.InvariantCulture)
				+ "," + v.TopRightY.ToString(CultureInfo.InvariantCulture)
				+ "," + v.BottomRightX.ToString(CultureInfo.InvariantCulture)
				+ "," + v.BottomRightY.ToString(CultureInfo.InvariantCulture)
				+ "," + v.BottomLeftX.ToString(CultureInfo.InvariantCulture)
				+ "," + v.BottomLeftY.ToString(CultureInfo.InvariantCulture);
		}

		public static bool TryCornerRadiusFromString(string s, out CornerRadius v)
		{
			// On failure, v keeps CornerRadius.Default.
			v = CornerRadius.Default;

			string[] nums = s.Split(',');
			if (nums.Length != 8)
				return false;

			double topLeftX, topLeftY, topRightX, topRightY, bottomRightX, bottomRightY, bottomLeftX, bottomLeftY;
			// NumberStyles.Any would accept a comma as a group separator, but the split has
			// already removed every comma. Each part is one number.
			if (
				!double.TryParse(nums[0], NumberStyles.Any, CultureInfo.InvariantCulture, out topLeftX) ||
				!double.TryParse(nums[1], NumberStyles.Any, CultureInfo.InvariantCulture, out topLeftY) ||
				!double.TryParse(nums[2], NumberStyles.Any, CultureInfo.InvariantCulture, out topRightX) ||
				!double.TryParse(nums[3], NumberStyles.Any, CultureInfo.InvariantCulture, out topRightY) ||
				!double.TryParse(nums[4], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomRightX) ||
				!double.TryParse(nums[5], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomRightY) ||
				!double.TryParse(nums[6], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomLeftX) ||
				!double.TryParse(nums[7], NumberStyles.Any, CultureInfo.InvariantCulture, out bottomLeftY))
				return false;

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

		public static bool TryPointFromString(string s, out Point v)
		{
			// v is reset first, so a failed parse leaves a zero point.
			v = new Point();
			string[] nums = s.Split(',');
			if (nums.Length != 2)
				return false;

			double a, b;
			if (
				!double.TryParse(nums[0], NumberStyles.Any, CultureInfo.InvariantCulture, out a) ||
				!double.TryParse(nums[1], NumberStyles.Any, CultureInfo.InvariantCulture, out b))
				return false;

			v.X = a;
			v.Y = b;
			return true;
		}

		public static bool TrySizeFromString(string s, out Size v)
		{
			v = new Size();
			// Exactly two parts are required, so "3" and "1,2,3" both fail.
			string[] nums = s.Split(',');
			if (nums.Length != 2)
				return false;

			double a, b;
			if (
				!double.TryParse(nums[0], NumberStyles.Any, CultureInfo.InvariantCulture, out a) ||
				!double.TryParse(nums[1], NumberStyles.Any, CultureInfo.InvariantCulture, out b))
				return false;

			v.Width = a;
			v.Height = b;
			return true;
		}

		public static bool TryThicknessFromString(string s, out Thickness v)
		{
			v = new Thickness();

			string[] nums = s.Split(',');
			// The four parts are left, top, right, bottom, the order ThicknessToString writes.
			if (nums.Length != 4)
				return false;

			double l, t, r, b;
			if (
				!double.TryParse(nums[0], NumberStyles.Any, CultureInfo.InvariantCulture, out l) ||
				!double.TryParse(nums[1], NumberStyles.Any, CultureInfo.InvariantCulture, out t) ||
				!double.TryParse(nums[2], NumberStyles.Any, CultureInfo.InvariantCulture, out r) ||
				!double.TryParse(nums[3], NumberStyles.Any, CultureInfo.InvariantCulture, out b))
				return false;

			v.Left = l;
			v.Top = t;
			v.Right = r;
			v.Bottom = b;
			return true;
		}

		public static bool TryRectFromString(string s, out Rect v)
		{
			v = new Rect();

			string[] nums = s.Split(',');
			// The four parts are x, y, width, height, the order RectToString writes.
			if (nums.Length != 4)
				return false;

			double x, y, w, h;
			if (
				!double.TryParse(nums[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x) ||
				!double.TryParse(nums[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y) ||
				!double.TryParse(nums[2], NumberStyles.Any, CultureInfo.InvariantCulture, out w) ||
				!double.TryParse(nums[3], NumberStyles.Any, CultureInfo.InvariantCulture, out h))
				return false;

			v.X = x;
			v.Y = y;
			v.Width = w;
			v.Height = h;
			return true;
		}
		#endregion

		public C1FormatVersion FormatVersion
		{
			get { return _formatVersion; }
			set { _formatVersion = value; }
		}

		/// <summary>
		/// ResolveType, EncodeTypeName and GetTypeAlias use this without a null check, so it must
		/// be set before a run.
		/// </summary>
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

		/// <summary>
		/// Serialize and Deserialize set this at the start of each run.
		/// </summary>
		public IC1Serializable RootObject
		{
			get { return _rootObject; }
			internal set { _rootObject = value; }
		}
	}
}
