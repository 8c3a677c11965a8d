using System;

#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class OwnedCollectionBaseSerializer : ListSerializer
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public new static readonly OwnedCollectionBaseSerializer Instance = new OwnedCollectionBaseSerializer();

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      string typeFullName;
      int typeId;
      reader.ReadObjType(out typeFullName, out typeId);
      bool isStructToBeCreated;
      reader.Serializer.CheckObject(typeFullName, typeId, type, ref o, out isStructToBeCreated);

      if (!isStructToBeCreated)
      {
        reader.Serializer.PushDeserializedObject(o);
      }

      var list = (OwnedCollectionBase)o;
      list.Owner = reader.Serializer.ParentObject;
      list.Clear();
      reader.Serializer.AddRef(refId, o);

      int cnt = reader.ReadInt();

      if (ItemsAreReferences)
      {
        for (int i = 0; i < cnt; i++)
        {
          reader.ReadRef(list);
        }
      }
      else
      {
        for (int i = 0; i < cnt; i++)
        {
          list.AddWhenDeserialize(reader.ReadObject(null));
        }
      }

      if (!isStructToBeCreated)
      {
        reader.Serializer.PopDeserializedObject();
      }
    }
  }
}

#endif
