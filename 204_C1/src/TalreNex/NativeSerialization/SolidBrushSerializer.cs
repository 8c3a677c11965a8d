using System;

#if !YUNIT && ASSEMBLED
using System.Drawing;
namespace C1.TalreNex.NativeSerialization
{
  internal class SolidBrushSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly SolidBrushSerializer Instance = new SolidBrushSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var b = (SolidBrush)o;
      writer.WriteColor(b.Color);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      o = new SolidBrush(reader.ReadColor());
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
