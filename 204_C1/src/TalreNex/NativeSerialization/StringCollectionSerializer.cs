using System;

#if !YUNIT && ASSEMBLED
using System.Collections.Specialized;
namespace C1.TalreNex.NativeSerialization
{
  internal class StringCollectionSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly StringCollectionSerializer Instance = new StringCollectionSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var sc = (StringCollection)o;
      writer.WriteInt(sc.Count);
      for (int i = 0; i < sc.Count; i++)
      {
        writer.WriteString(sc[i]);
      }
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      if (o == null)
      {
        o = new StringCollection();
      }
      var sc = (StringCollection)o;
      int cnt = reader.ReadInt();
      sc.Clear();
      for (int i = 0; i < cnt; i++)
      {
        sc.Add(reader.ReadString());
      }
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
