using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.Document.Serialization
{
	/// <summary>
	/// Represents a table to serialize/deserialize objects of specified type,
	/// using both methods defined in interface and user-defined methods.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1PropsTable<T> : IC1PropsTable
		where T : IC1Serializable
	{
		/// <summary>
		/// Method to call when serializing a property.
		/// </summary>
		/// <param name="writer">The <see cref="C1WriterBase"/> of writer object to write to.</param>
		/// <param name="obj">The object being serialized.</param>
		public delegate void WriteDelegate(C1WriterBase writer, T obj);

		/// <summary>
		/// Method to call when deserializing a property.
		/// </summary>
		/// <param name="reader">The <see cref="C1ReaderBase"/> of reader to read from.</param>
		/// <param name="obj">The object being deserialized.</param>
		public delegate void ReadDelegate(C1ReaderBase reader, T obj);

		/// <summary>
		/// Each entry pairs a property name with its read and write routines for objects of type T.
		/// </summary>
		private abstract class PropBase
		{
			public string PropName;

			public abstract void Read(C1ReaderBase reader, T obj);

			public abstract void Write(C1WriterBase writer, T obj);

			public PropBase(string propName)
			{
				PropName = propName;
			}
		}

		private class Prop : PropBase
		{
			public WriteDelegate WriteMethod;
			public ReadDelegate ReadMethod;
			public Prop(string propName, WriteDelegate writeMethod, ReadDelegate readMethod) :
				base(propName)
			{
				WriteMethod = writeMethod;
				ReadMethod = readMethod;
			}

			public override void Read(C1ReaderBase reader, T obj)
			{
				ReadMethod(reader, obj);
			}
			public override void Write(C1WriterBase writer, T obj)
			{
				WriteMethod(writer, obj);
			}
		}

		// this subclass automatically returns the item key needed to build internal dictionary
		private class Items : KeyedCollection<string, PropBase>
		{
			/// <summary>
			/// The key is the property name, so names must be unique within one table.
			/// </summary>
			protected override string GetKeyForItem(PropBase item)
			{
				return item.PropName;
			}
		}

		private Items _items = new Items();

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public C1PropsTable()
		{
		}

		/// <summary>
		/// Adds the property pair to the table.
		/// </summary>
		/// <param name="propName">The name of a property.</param>
		/// <param name="writeMethod">Method to call when serializing a property.</param>
		/// <param name="readMethod">Method to call when deserializing a property.</param>
		public void RegisterProp(string propName, WriteDelegate writeMethod, ReadDelegate readMethod)
		{
			// A duplicate propName throws ArgumentException from the keyed collection. Null
			// delegates are accepted here and fail only when Read or Write calls them.
			_items.Add(new Prop(propName, writeMethod, readMethod));
		}

		/// <summary>
		/// Serializes an object using the properties to write and methods to call.
		/// </summary>
		/// <param name="writer">The <see cref="C1WriterBase"/> of writer object to write to.</param>
		/// <param name="obj">The object to serialize properties to.</param>
		public void Serialize(C1WriterBase writer, T obj)
		{
			// Properties are written in registration order, because the keyed collection keeps
			// insertion order.
			foreach (var item in _items)
				item.Write(writer, obj);
		}

		/// <summary>
		/// Deserializes an object using the properties to read and methods to call.
		/// </summary>
		/// <param name="reader">The <see cref="C1ReaderBase"/> of reader to read from.</param>
		/// <param name="obj">The object of type <typeparamref name="T"/> being deserialized.</param>
		public void Deserialize(C1ReaderBase reader, T obj)
		{
			// Properties are looked up by name, so their order in the stream does not matter.
			// Names without a registered entry fall back to the object's own ReadProp.
			while (reader.ReadProp())
			{
				PropBase prop;
				if (_items.TryGetValue(reader.PropName, out prop))
					prop.Read(reader, obj);
				else
					obj.ReadProp(reader);
			}
		}
		#region IC1PropsTable implementation

		void IC1PropsTable.Serialize(C1WriterBase writer, IC1Serializable obj)
		{
			// The object must be a T, or the cast throws InvalidCastException. The same applies to
			// Deserialize below.
			Serialize(writer, (T)obj);
		}

		void IC1PropsTable.Deserialize(C1ReaderBase reader, IC1Serializable obj)
		{
			Deserialize(reader, (T)obj);
		}

		#endregion
	}
}
