// Serializer types the grid's layout serializer (Util/Xml/Serialization) uses and no part of the tree holds.
using System;

namespace C1.Win.TrueDBGrid.Util.Xml.Serialization
{
	/// <summary>How the serializer writes the type name of a member's value.</summary>
	public enum TypeSerialization { None, FullName, AssemblyQualifiedName, Custom }

	/// <summary>Writes and reads the type names of a member's values (TypeSerialization.Custom).</summary>
	public interface IMemberTypeEncoder
	{
		string TypeToString(object o);
		Type StringToType(string s);
	}

	/// <summary>Told by the serializer while a long save or load runs.</summary>
	public interface IOnLongOpInProgressProvider
	{
		void OnLongOpInProgress();
	}
}
