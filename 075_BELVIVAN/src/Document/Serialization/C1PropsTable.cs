/*
 * Maps property names to read and write callbacks for one serializable type T, kept in
 * registration order in a keyed collection. Serialize calls every registered writer in that order.
 * Deserialize walks the properties the reader yields and sends each one by name to its read
 * callback. Names with no callback go to the object's own ReadProp. The non-generic interface
 * methods cast to T, so callers can use a table without knowing T.
 */
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;

namespace BELVIVAN.Document.Serialization
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public partial class C1PropsTable<T> : IC1PropsTable
		where T : IC1Serializable
	{
		public delegate void ReadDelegate(C1ReaderBase reader, T obj);
		public delegate void WriteDelegate(C1WriterBase writer, T obj);

		abstract class PropBase
		{
			public string PropName;
			public abstract void Read(C1ReaderBase reader, T obj);
			public abstract void Write(C1WriterBase writer, T obj);

			public PropBase(string propName)
			{
				PropName = propName;
			}
		}

		class Prop : PropBase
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

		/// <summary>
		/// The collection is keyed by PropName, so registering the same name twice makes Add throw
		/// ArgumentException.
		/// </summary>
		class Items : KeyedCollection<string, PropBase>
		{
			protected override string GetKeyForItem(PropBase item)
			{
				return item.PropName;
			}

			/// <summary>
			/// Looks a name up without throwing when it is absent, unlike the collection's indexer.
			/// </summary>
			public bool TryGetValue(string key, out PropBase item)
			{
				return base.Dictionary.TryGetValue(key, out item);
			}
		}

		Items _items = new Items();

		public void RegisterProp(string propName, WriteDelegate writeMethod, ReadDelegate readMethod)
		{
			_items.Add(new Prop(propName, writeMethod, readMethod));
		}

		public void Serialize(C1WriterBase writer, T obj)
		{
			foreach (PropBase a in _items)
				(a as Prop).WriteMethod(writer, obj);
		}

		public void Deserialize(C1ReaderBase reader, T obj)
		{
			// Lookup is by name, so the order of properties in the input need not match
			// registration order.
			while (reader.ReadProp())
			{
				PropBase a;
				if (_items.TryGetValue(reader.PropName, out a))
				{
					a.Read(reader, obj);
				}
				else
				{
					obj.ReadProp(reader);
				}
			}
		}

		void IC1PropsTable.Serialize(C1WriterBase writer, IC1Serializable obj)
		{
			// The cast throws InvalidCastException when obj is not a T.
			Serialize(writer, (T)obj);
		}

		void IC1PropsTable.Deserialize(C1ReaderBase reader, IC1Serializable obj)
		{
			Deserialize(reader, (T)obj);
		}
	}
}
