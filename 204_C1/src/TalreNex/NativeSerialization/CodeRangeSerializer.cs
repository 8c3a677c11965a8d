using System;

#if !YUNIT && ASSEMBLED
using C1.Util;
namespace C1.TalreNex.NativeSerialization
{
  internal class CodeRangeSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly CodeRangeSerializer Instance = new CodeRangeSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var cr = (CodeRange)o;
      writer.WriteUint16((ushort)cr.First);
      writer.WriteUint16((ushort)cr.Last);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      o = new CodeRange(reader.ReadUint16(), reader.ReadUint16());
    }
  }
}

#endif
