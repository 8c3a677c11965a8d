using System;

#if !YUNIT && ASSEMBLED
using System.Drawing.Drawing2D;
namespace C1.TalreNex.NativeSerialization
{
  internal class BlendSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly BlendSerializer Instance = new BlendSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var blend = (Blend)o;
      writer.WriteFloatArray(blend.Factors);
      writer.WriteFloatArray(blend.Positions);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      var factors = reader.ReadFloatArray();
      var positions = reader.ReadFloatArray();

      var blend = new Blend(factors.Length);
      for (int i = 0; i < factors.Length; i++)
      {
        blend.Factors[i] = factors[i];
        blend.Positions[i] = positions[i];
      }
      o = blend;
      reader.Serializer.AddRef(refId, o);
    }

  }
}

#endif
