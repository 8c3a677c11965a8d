// The serialization attributes the print document engine's classes carry (src/TalreNex), written from their uses:
// they mark how a field or class is stored by the XML serializer; none of them holds behaviour.
using System;

namespace C1.TalreNex.Serialization
{
	/// <summary>Marks the field holding the object's parent (restored from the enclosing object, not stored).</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1ParentReferenceAttribute : Attribute
	{
	}

	/// <summary>Marks a field stored as a reference to an object stored elsewhere in the document.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1ReferenceAttribute : Attribute
	{
	}

	/// <summary>Marks a field whose object may be the target of references (stored with an id).</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1ReferenceDestAttribute : Attribute
	{
	}

	/// <summary>How the type of a stored field is written (see C1TypeSerializationEnum).</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
	internal sealed class C1TypeSerializationAttribute : Attribute
	{
		private readonly C1TypeSerializationEnum _value;

		public C1TypeSerializationAttribute()
			: this(C1TypeSerializationEnum.Default)
		{
		}

		public C1TypeSerializationAttribute(C1TypeSerializationEnum value)
		{
			_value = value;
		}

		public C1TypeSerializationEnum Value { get { return _value; } }
	}

	/// <summary>Whether a class is stored by the document serializer.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	internal sealed class C1ClassSerializationAttribute : Attribute
	{
		private readonly bool _serializable;

		public C1ClassSerializationAttribute(bool serializable)
		{
			_serializable = serializable;
		}

		public bool Serializable { get { return _serializable; } }
	}

	/// <summary>Marks a field stored in the C1d (XML) form only.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1C1dOnlySerializableAttribute : Attribute
	{
	}

	/// <summary>The part (file name) of an Open XML package a field is stored in.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1OpenXmlSerializationAttribute : Attribute
	{
		private readonly string _partName;

		public C1OpenXmlSerializationAttribute(string partName)
		{
			_partName = partName;
		}

		public string PartName { get { return _partName; } }
	}

	/// <summary>Marks a field whose read errors are skipped instead of failing the load.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1IgnoreDeserializeErrorAttribute : Attribute
	{
	}

	/// <summary>Marks a field whose value is checked to be serializable before it is stored.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1CheckSerializableAttribute : Attribute
	{
	}

	/// <summary>How a stored collection's items are written: as references, and whether their types are written.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	internal sealed class C1CollectionSerializationAttribute : Attribute
	{
		private readonly bool _itemsAreReferences;
		private readonly bool _writeItemsType;

		public C1CollectionSerializationAttribute(bool itemsAreReferences, bool writeItemsType)
		{
			_itemsAreReferences = itemsAreReferences;
			_writeItemsType = writeItemsType;
		}

		public bool ItemsAreReferences { get { return _itemsAreReferences; } }

		public bool WriteItemsType { get { return _writeItemsType; } }
	}
}
