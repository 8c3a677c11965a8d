using System;

#if !YUNIT && ASSEMBLED
using System.Drawing;
using System.Drawing.Drawing2D;
namespace C1.TalreNex.NativeSerialization
{
  internal class PathGradientBrushSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly PathGradientBrushSerializer Instance = new PathGradientBrushSerializer();
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var pgb = (PathGradientBrush)o;
      writer.WriteObject(pgb.Blend, BlendSerializer.Instance);
      writer.WriteColor(pgb.CenterColor);
      writer.WritePointF(pgb.CenterPoint);
      writer.WritePointF(pgb.FocusScales);
      try
      {
        writer.WriteObject(pgb.InterpolationColors, ColorBlendSerializer.Instance);
      }
      catch
      {
        writer.WriteObject(null);
      }
      writer.WriteRectangleF(pgb.Rectangle);
      writer.WriteColorArray(pgb.SurroundColors);
      writer.WriteMatrix(pgb.Transform);
      writer.WriteEnum((int)pgb.WrapMode);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      var pgb = new PathGradientBrush(new PointF[] { });
      pgb.Blend = (Blend)reader.ReadObject(null, BlendSerializer.Instance, typeof(Blend));
      pgb.CenterColor = reader.ReadColor();
      pgb.CenterPoint = reader.ReadPointF();
      pgb.FocusScales = reader.ReadPointF();
      var icb = (ColorBlend)reader.ReadObject(null, ColorBlendSerializer.Instance, typeof(ColorBlend));
      if (null != icb)
      {
        pgb.InterpolationColors = icb;
      }
      pgb.SurroundColors = reader.ReadColorArray();
      pgb.Transform = reader.ReadMatrixObject();
      pgb.WrapMode = (WrapMode)reader.ReadEnum();

      o = pgb;
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
