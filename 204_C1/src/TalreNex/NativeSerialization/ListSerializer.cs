using System;
using System.Collections;
using System.Collections.Generic;

#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class ListSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly ListSerializer Instance = new ListSerializer();

    protected virtual bool ItemsCanBeReferenced
    {
      get
      {
        return true;
      }
    }

    protected virtual bool ItemsAreReferences
    {
      get
      {
        return false;
      }
    }

    protected virtual bool ThrowExceptionIfItemCanNotBeSerialized
    {
      get
      {
        return true;
      }
    }

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var list = (IList)o;
      writer.WriteObjType(o, writeType);
      writer.WriteInt(list.Count);
      if (ItemsAreReferences)
      {
        for (int i = 0; i < list.Count; i++)
        {
          writer.WriteRef(list[i]);
        }
      }
      else
      {
        for (int i = 0; i < list.Count; i++)
        {
          writer.WriteObject(list[i], ItemsCanBeReferenced, ThrowExceptionIfItemCanNotBeSerialized);
        }
      }
    }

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

      var list = (IList)o;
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
          list.Add(reader.ReadObject(null));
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
