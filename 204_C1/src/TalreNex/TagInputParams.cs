using System;
using System.ComponentModel;
using System.Reflection;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
	/// <summary>
	/// Base for prompt settings; the concrete subclass decides which control asks the user for a
	/// tag value.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	internal abstract class TagInputParams : ICloneable, IC1NativeSerializable
	{
    #region native serialization
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal const int c_pidFirst = 1;

    internal virtual void NS_Serialize(NativeSerialization.C1WriterBase writer)
    {
    }

    /// <summary>
    /// Reads properties until the end marker, passing each to the subclass hook; ids it does not
    /// know are ignored by the base.
    /// </summary>
    internal virtual void NS_Deserialize(NativeSerialization.C1ReaderBase reader)
    {
      while (reader.ReadProp())
      {
        NS_DeserializeProp(reader);
      }
    }

    internal virtual void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
    {
    }
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="TagInputParams"/> class.
    /// </summary>
    public TagInputParams()
		{
		}

    /// <summary>
    /// Copies the contents of the specified <see cref="TagInputParams"/> object to this instance.
    /// </summary>
		/// <param name="source">Source object.</param>
    public virtual void AssignFrom(TagInputParams source)
    {
    }

    /// <summary>
    /// Creates a new object that is a deep copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public TagInputParams Clone()
    {
      // Needs a public parameterless constructor on the concrete type; without one this call
      // fails.
      TagInputParams result = (TagInputParams) GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
      // Copies state through the virtual AssignFrom, so each subclass must copy its own fields
      // there.
      result.AssignFrom(this);
      return result;
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    void IC1NativeSerializable.Serialize(C1WriterBase writer)
    {
      NS_Serialize(writer);
    }

    void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
    {
      NS_Deserialize(reader);
    }
	}
}
