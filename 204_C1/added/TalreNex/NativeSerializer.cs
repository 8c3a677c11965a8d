// The native (binary, .c1db) document serializer, which no part holds, written from its callers: C1PrintDocument
// creates it for the C1db format, the binary writer (src/TalreNex/NativeSerialization/C1BinaryWriter.cs) asks it for
// reference ids, type ids and names and for the serializer of values that do not serialize themselves, and the
// object serializers use it while reading (references, the objects being read, their types); its reading side reads the
// binary form back through C1BinaryReader (added/TalreNex/C1BinaryReader.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;

namespace C1.TalreNex.NativeSerialization
{
	internal class NativeSerializer : SerializerBase
	{
		// Reference ids are numbered from 1 in the order objects are first met (0 means "no reference").
		private readonly Dictionary<object, int> _refIds = new Dictionary<object, int>(ReferenceComparer.Instance);
		private readonly Dictionary<int, object> _refs = new Dictionary<int, object>();
		private readonly List<object> _deserializedObjects = new List<object>();

		#region writing
		/// <summary>The reference id of <paramref name="o"/>, given on first request.</summary>
		internal int GetRefId(object o)
		{
			int id;
			if (!_refIds.TryGetValue(o, out id))
			{
				id = _refIds.Count + 1;
				_refIds.Add(o, id);
			}
			return id;
		}

		/// <summary>The alias id registered for <paramref name="type"/>, or c_NullTypeId.</summary>
		internal int GetTypeId(Type type)
		{
			TypeAlias alias = GetAliasByType(type);
			return alias == null ? c_NullTypeId : alias.Id;
		}

		/// <summary>The alias registered for <paramref name="type"/>, else its assembly-qualified name.</summary>
		internal string GetTypeName(Type type)
		{
			TypeAlias alias = GetAliasByType(type);
			return alias != null ? alias.Alias : GetAssemblyQualifiedTypeName(type);
		}

		/// <summary>The serializer of a value that does not serialize itself, or null.</summary>
		internal static ObjectSerializerBase GetObjectSerializer(object v)
		{
			if (v is Font)
				return FontSerializer.Instance;
			if (v is Version)
				return VersionSerializer.Instance;
			if (v is SolidBrush)
				return SolidBrushSerializer.Instance;
			if (v is HatchBrush)
				return HatchBrushSerializer.Instance;
			if (v is TextureBrush)
				return TextureBrushSerializer.Instance;
			if (v is LinearGradientBrush)
				return LinearGradientBrushSerializer.Instance;
			if (v is PathGradientBrush)
				return PathGradientBrushSerializer.Instance;
			if (v is ColorBlend)
				return ColorBlendSerializer.Instance;
			if (v is Blend)
				return BlendSerializer.Instance;
			if (v is StringCollection)
				return StringCollectionSerializer.Instance;
			if (v is C1.Util.CodeRange)
				return CodeRangeSerializer.Instance;
			if (v is OwnedCollectionBase)
				return OwnedCollectionBaseSerializer.Instance;
			if (v is C1.TalreNex.Util.FastList)
				return FastListSerializer.Instance;
			if (v is IList && !(v is Array))
				return ListSerializer.Instance;
			return null;
		}

		/// <summary>The converter that writes <paramref name="type"/> as a string, or null when it has none of its own.</summary>
		internal static TypeConverter GetTypeConverter(Type type)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(type);
			return IsValidTypeConverter(converter) ? converter : null;
		}

		/// <summary>Writes <paramref name="o"/> (the root object) to <paramref name="stream"/> in the binary form.</summary>
		protected override void InternalSerialize(Stream stream, object o)
		{
			_refIds.Clear();
			using (C1BinaryWriter writer = new C1BinaryWriter(stream))
			{
				writer.Serializer = this;
				writer.WriteObject(o, true, true);
			}
		}
		#endregion

		#region reading
		// Setters of references read before the object they refer to, by reference id.
		private readonly Dictionary<int, List<SetReferencedObjectDelegate>> _pendingRefs = new Dictionary<int, List<SetReferencedObjectDelegate>>();

		/// <summary>Reads the root object written by InternalSerialize into <paramref name="o"/> (or a new one).</summary>
		protected override object InternalDeserialize(Stream stream, object o, Type type)
		{
			_refs.Clear();
			_pendingRefs.Clear();
			_deserializedObjects.Clear();
			using (C1BinaryReader reader = new C1BinaryReader(stream))
			{
				reader.Serializer = this;
				object result = reader.ReadObject(o, null, type);
				if (_pendingRefs.Count != 0)
					throw new FormatException(string.Format("{0} references cannot be resolved.", _pendingRefs.Count));
				_refs.Clear();
				return result;
			}
		}

		/// <summary>Records the object read under <paramref name="refId"/> (0: not referencable) and hands it to the
		/// references read before it.</summary>
		internal void AddRef(int refId, object o)
		{
			if (refId == 0)
				return;
			_refs[refId] = o;
			List<SetReferencedObjectDelegate> setters;
			if (_pendingRefs.TryGetValue(refId, out setters))
			{
				_pendingRefs.Remove(refId);
				foreach (SetReferencedObjectDelegate setter in setters)
					setter(o);
			}
		}

		/// <summary>Hands the object read under <paramref name="refId"/> to <paramref name="setter"/>, now or once it is read.</summary>
		internal void AddRefMethod(int refId, SetReferencedObjectDelegate setter)
		{
			object o;
			if (_refs.TryGetValue(refId, out o))
			{
				setter(o);
				return;
			}
			List<SetReferencedObjectDelegate> setters;
			if (!_pendingRefs.TryGetValue(refId, out setters))
			{
				setters = new List<SetReferencedObjectDelegate>();
				_pendingRefs.Add(refId, setters);
			}
			setters.Add(setter);
		}

		/// <summary>The type stored under <paramref name="typeName"/>: a registered alias, else an assembly-qualified name.</summary>
		internal Type GetTypeByName(string typeName)
		{
			return GetTypeByAlias(typeName) ?? Type.GetType(typeName, false);
		}

		/// <summary>The object serializer stored by its type's alias id or name (its static Instance).</summary>
		internal ObjectSerializerBase GetObjectSerializer(string typeName, int typeId)
		{
			Type type = typeId != c_NullTypeId ? GetTypeById(typeId) : (string.IsNullOrEmpty(typeName) ? null : GetTypeByName(typeName));
			if (type == null)
				throw new FormatException(string.Format("The object serializer [{0}] cannot be resolved.", typeId != c_NullTypeId ? typeId.ToString() : typeName));
			System.Reflection.FieldInfo instance = type.GetField("Instance", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			ObjectSerializerBase serializer = instance == null ? null : instance.GetValue(null) as ObjectSerializerBase;
			if (serializer == null)
				throw new FormatException(string.Format("[{0}] is not an object serializer.", type.FullName));
			return serializer;
		}

		/// <summary>The object read under <paramref name="refId"/>, or null when it is not read yet.</summary>
		internal object GetRef(int refId)
		{
			object o;
			return _refs.TryGetValue(refId, out o) ? o : null;
		}

		internal void PushDeserializedObject(object o)
		{
			_deserializedObjects.Add(o);
		}

		internal void PopDeserializedObject()
		{
			_deserializedObjects.RemoveAt(_deserializedObjects.Count - 1);
		}

		/// <summary>The parent of the object now read (the reader and the list serializers push each object they read
		/// before reading its data, so the object now read is the last one pushed).</summary>
		internal object ParentObject
		{
			get { return _deserializedObjects.Count < 2 ? null : _deserializedObjects[_deserializedObjects.Count - 2]; }
		}

		/// <summary>
		/// Resolves the stored type (by alias id, else by name, else <paramref name="type"/>), which must be a
		/// <paramref name="type"/> when that is given, and creates <paramref name="o"/> when it is null; <paramref name="isStructToBeCreated"/> tells a value type, which is not pushed as a parent.
		/// </summary>
		internal void CheckObject(string typeFullName, int typeId, Type type, ref object o, out bool isStructToBeCreated)
		{
			Type storedType = null;
			if (typeId != c_NullTypeId)
				storedType = GetTypeById(typeId);
			else if (!string.IsNullOrEmpty(typeFullName))
				storedType = GetTypeByAlias(typeFullName) ?? Type.GetType(typeFullName, false);
			if (storedType == null)
				storedType = o != null ? o.GetType() : type;
			if (storedType == null)
				throw new FormatException(string.Format("Type [{0}] cannot be resolved.", typeFullName));
			// Only an object of the type expected is made (a file names the types to create).
			if (type != null && !type.IsAssignableFrom(storedType))
				throw new FormatException(string.Format("The stored type [{0}] is not a {1}.", storedType.FullName, type.Name));
			isStructToBeCreated = storedType.IsValueType;
			if (o == null || !storedType.IsInstanceOfType(o))
				o = Activator.CreateInstance(storedType, true);
		}
		#endregion

		/// <summary>Compares objects by identity (documents hold equal but distinct objects).</summary>
		private sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();

			bool IEqualityComparer<object>.Equals(object x, object y)
			{
				return ReferenceEquals(x, y);
			}

			int IEqualityComparer<object>.GetHashCode(object obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}
	}
}
