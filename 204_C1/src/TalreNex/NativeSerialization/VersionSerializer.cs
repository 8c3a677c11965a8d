using System;

#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class VersionSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly VersionSerializer Instance = new VersionSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var val = (Version)o;
      writer.WriteString(o.ToString());
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      var str = reader.ReadString();
      o = new Version(str);
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
