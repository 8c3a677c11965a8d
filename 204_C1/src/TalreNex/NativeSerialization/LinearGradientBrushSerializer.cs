using System;

#if !YUNIT && ASSEMBLED
using System.Drawing;
using System.Drawing.Drawing2D;
namespace C1.TalreNex.NativeSerialization
{
  internal class LinearGradientBrushSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly LinearGradientBrushSerializer Instance = new LinearGradientBrushSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var lgb = (LinearGradientBrush)o;
      writer.WriteMatrix(lgb.Transform);
      writer.WriteColorArray(lgb.LinearColors);
      writer.WriteRectangleF(lgb.Rectangle);
      writer.WriteObject(lgb.Blend, BlendSerializer.Instance);
      writer.WriteBool(lgb.GammaCorrection);
      if (!GraphicsUtils.IsLinearGradientBrushHasInterpolationColors(lgb))
      {
        writer.WriteObject(null);
      }
      else
      {
        var icb = lgb.InterpolationColors;
        if (null == icb)
        {
          writer.WriteObject(null);
        }
        else
        {
          writer.WriteObject(icb, ColorBlendSerializer.Instance);
        }
      }

      writer.WriteEnum((int)lgb.WrapMode);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      var matr = reader.ReadMatrix();
      var angle = GraphicsUtils.GetAngleFromTransformMatrix(matr[1], matr[2], matr[3], matr[4], matr[5]) * 180.0 / Math.PI;
      var lcolors = reader.ReadColorArray();
      var lgb = new LinearGradientBrush(reader.ReadRectangleF(), lcolors[0], lcolors[1], (float)angle);
      var b = (Blend)reader.ReadObject(null, BlendSerializer.Instance);
      if (null != b)
      {
        lgb.Blend = b;
      }
      lgb.GammaCorrection = reader.ReadBool();
      var icb = (ColorBlend)reader.ReadObject(null, ColorBlendSerializer.Instance);
      if (null != icb)
      {
        lgb.InterpolationColors = icb;
      }
      lgb.WrapMode = (WrapMode)reader.ReadEnum();

      o = lgb;
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
