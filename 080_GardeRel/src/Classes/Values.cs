/*
 * A string-keyed dictionary of objects that serializes each entry as a property named by its key
 * and rebuilds itself from those properties.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;
using System.Xml.Serialization;

namespace GardeRel.Classes
{
	/// <summary>
	/// Класс для сериализации коллекции свойств
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]	
	public class Values : Dictionary<string, object>, ISerializable
	{
		void ISerializable.Reset()
		{
			Clear();
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			object value = serializer.ReadObject ();

			// Add throws ArgumentException if a property name repeats within one element.
			Add (propName, value);
		}

		void ISerializable.Write(Serializer serializer)
		{
			foreach (KeyValuePair<string, object> pair in this)
				serializer.WriteObjectProp(pair.Key, pair.Value, true);
		}

		void ISerializable.AfterDeserialization(Serializer serializer)
		{
			// Nothing special
		}
	}
}
