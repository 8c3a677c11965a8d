/*
 * Holds the ControlInfo entries of a ProductSection and fills itself from serialized data, one
 * entry per child property, setting each entry's Owner as it is added.
 */
using System;
using System.Collections.Generic;

using C1.Win.Themes.Serialization;

namespace GardeRel.Classes
{
   public class ControlInfoCollection : List<ControlInfo>, ISerializable
   {
      private ProductSection _owner;

      public ControlInfoCollection()
      {
      }

      public ControlInfoCollection(ProductSection owner)
         : this()
      {
         _owner = owner;
      }

      /// <summary>
      /// Hides List.Add in order to set Owner. Calls made through a List&lt;ControlInfo&gt;
      /// reference bypass it and leave Owner unset.
      /// </summary>
      public new void Add(ControlInfo item)
      {
         item.Owner = this;
         base.Add(item);
      }

      public ProductSection Owner
      {
         get { return _owner; }
      }

      #region ISerializable

      void ISerializable.Reset()
      {
         Clear();
      }

      void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
      {
         // Each child is read as an object whatever its name. A child that is not a ControlInfo
         // becomes null, and Add then throws when it sets Owner.
         ControlInfo controlInfo = serializer.ReadObject() as ControlInfo;
         Add(controlInfo);
      }

      void ISerializable.Write(Serializer serializer)
      {
      }

      void ISerializable.AfterDeserialization(Serializer serializer)
      {
      }

      #endregion
   }
}
