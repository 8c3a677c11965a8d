using System;
using System.Drawing.Drawing2D;

#if !YUNIT && ASSEMBLED
namespace C1.TalreNex.NativeSerialization
{
  internal class HatchBrushSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly HatchBrushSerializer Instance = new HatchBrushSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var brush = (HatchBrush)o;
      writer.WriteColor(brush.BackgroundColor);
      writer.WriteColor(brush.ForegroundColor);
      writer.WriteEnum((int)brush.HatchStyle);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      var bc = reader.ReadColor();
      var fc = reader.ReadColor();
      var hs = (HatchStyle)reader.ReadEnum();

      o = new HatchBrush(hs, fc, bc);
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
