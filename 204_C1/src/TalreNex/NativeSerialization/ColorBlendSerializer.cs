using System;

#if !YUNIT && ASSEMBLED
using System.Drawing.Drawing2D;
namespace C1.TalreNex.NativeSerialization
{
  internal class ColorBlendSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly ColorBlendSerializer Instance = new ColorBlendSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var cb = (ColorBlend)o;
      writer.WriteColorArray(cb.Colors);
      writer.WriteFloatArray(cb.Positions);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      var colors = reader.ReadColorArray();
      var positions = reader.ReadFloatArray();

      var cb = new ColorBlend(colors.Length);
      for (int i = 0; i < colors.Length; i++)
      {
        cb.Colors[i] = colors[i];
        cb.Positions[i] = positions[i];
      }

      o = cb;
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
