/*
 * Serves as one node of the AppSettings tree, mapping names to objects that may themselves be
 * Values nodes, and reads and writes each entry as a named serialized property.
 */
using System;
using System.Collections.Generic;
using C1.Win.Themes;
using C1.Win.Themes.Serialization;
using SmartAssembly.Attributes;

namespace GardeRel.Classes
{
   [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
   [DoNotObfuscateType]
   public class Values : Dictionary<string, object>, ISerializable
   {
      #region ISerializable

      void ISerializable.Reset()
      {
         Clear();
      }

      void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
      {
         object value = serializer.ReadObject();
         // Add throws ArgumentException if the same property name appears twice within one node.
         Add(propName, value);
      }

      void ISerializable.Write(Serializer serializer)
      {
         foreach (KeyValuePair<string, object> pair in this)
         {
            serializer.WriteObjectProp(pair.Key, pair.Value, true);
         }
      }

      void ISerializable.AfterDeserialization(Serializer serializer)
      {
      }

      #endregion

   }
}
