using System;

#if !YUNIT && ASSEMBLED
using System.Drawing;
using System.Drawing.Drawing2D;
namespace C1.TalreNex.NativeSerialization
{
  internal class TextureBrushSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly TextureBrushSerializer Instance = new TextureBrushSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var tb = (TextureBrush)o;
      writer.WriteImage(tb.Image);
      writer.WriteMatrix(tb.Transform);
      writer.WriteEnum((int)tb.WrapMode);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      var tb = new TextureBrush(reader.ReadImage());
      tb.Transform = reader.ReadMatrixObject();
      tb.WrapMode = (WrapMode)reader.ReadEnum();

      o = tb;
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
