using System.ComponentModel;

namespace C1.Win.Document.Serialization
{
	/// <summary>
	/// Specifies how type names are encoded during serialization.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum C1TypeNameEncodingMode
	{
		/// <summary>
		/// Type names are not encoded.
		/// </summary>
		None = 0,
		/// <summary>
		/// The full type name is used.
		/// </summary>
		FullName = 1,
		/// <summary>
		/// The assembly name is used.
		/// </summary>
		AssemblyName = 2,
		// The report engine's (090): the shortest name that reads back, the type's registered alias, else as AssemblyName.
		Short = 3,
	}

	/// <summary>
	/// Represents a table of properties used to serialize and deserialize an object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1PropsTable
	{
		/// <summary>
		/// Writes the object using the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="obj">The object to write.</param>
		void Serialize(C1WriterBase writer, IC1Serializable obj);

		/// <summary>
		/// Reads the object using the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="obj">The object to read into.</param>
		void Deserialize(C1ReaderBase reader, IC1Serializable obj);
	}

	/// <summary>
	/// Represents an object that can be serialized.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1Serializable
	{
		/// <summary>
		/// Writes the object using the specified writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		void Serialize(C1WriterBase writer);

		/// <summary>
		/// Reads the object using the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		void Deserialize(C1ReaderBase reader);

		/// <summary>
		/// Reads a single property using the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		void ReadProp(C1ReaderBase reader);
	}

	/// <summary>
	/// Represents a collection that can be filled during deserialization.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1SerializableCollection
	{
		/// <summary>
		/// Adds an object to the collection.
		/// </summary>
		/// <param name="obj">The object to add.</param>
		void Add(object obj);
	}

	/// <summary>
	/// Represents a method that reads an object of an unknown type.
	/// </summary>
	/// <param name="reader">The reader.</param>
	/// <param name="typeName">The name of the type.</param>
	/// <returns>The object that was read.</returns>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate object ReadUnknownObjectDelegate(C1ReaderBase reader, string typeName);
}
