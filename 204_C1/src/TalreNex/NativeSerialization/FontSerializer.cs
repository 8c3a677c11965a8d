using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

#if !YUNIT && ASSEMBLED

namespace C1.TalreNex.NativeSerialization
{
  internal class FontSerializer : ObjectSerializerBase
  {
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly FontSerializer Instance = new FontSerializer();

    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      var font = (Font)o;

      string fontString = TypeDescriptor.GetConverter(typeof(Font)).
        ConvertToString(null, CultureInfo.InvariantCulture, font);
      writer.WriteString(fontString);
    }

    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      o = TypeDescriptor.GetConverter(typeof(Font)).
        ConvertFromString(null, CultureInfo.InvariantCulture, reader.ReadString());
      reader.Serializer.AddRef(refId, o);
    }
  }
}

#endif
