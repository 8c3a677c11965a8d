// The property table's form the report engine (090) writes its tables in: entries made as Data (a name with its
// write and read routines) and put into the table at a position with Shift, ahead of the entries after it.
// (C1PropsTable itself is 075's, compiled here by the SharedSource step; made partial there.)
namespace C1.Win.Document.Serialization
{
	public partial class C1PropsTable<T>
	{
		/// <summary>
		/// A property of the table: its name and the routines that write and read it.
		/// </summary>
		public class Data
		{
			internal readonly string PropName;
			internal readonly WriteDelegate WriteMethod;
			internal readonly ReadDelegate ReadMethod;

			public Data(string propName, WriteDelegate writeMethod, ReadDelegate readMethod)
			{
				PropName = propName;
				WriteMethod = writeMethod;
				ReadMethod = readMethod;
			}
		}

		/// <summary>
		/// Puts the properties into the table at <paramref name="index"/>, in their order; the entries from that
		/// position on move after them (properties are written in table order).
		/// </summary>
		public void Shift(int index, params Data[] props)
		{
			foreach (Data d in props)
				_items.Insert(index++, new Prop(d.PropName, d.WriteMethod, d.ReadMethod));
		}
	}
}
