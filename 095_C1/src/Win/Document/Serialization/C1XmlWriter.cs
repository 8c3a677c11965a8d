/*
 * Writes serializer output as XML through an XmlWriter. Each property becomes an element opened by
 * WriteStartProp and closed by WriteEndProp, carrying null, ref, sys and type attributes, and each
 * value is written as the element's text. Numbers, dates, booleans and colors use invariant or
 * fixed text forms that C1XmlNodeReader parses back. Calls must go in the order start, value, end,
 * because XmlWriter accepts attributes only before an element's content.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Globalization;
using C1.Win.Interop;

namespace C1.Win.Document.Serialization
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1XmlWriter : C1WriterBase
  {
    XmlWriter _xmlWriter;

    public C1XmlWriter(C1Serializer serializer, XmlWriter xmlWriter)
      : base(serializer)
    {
      _xmlWriter = xmlWriter;
    }

    void WriteSysAttr(string sysValue)
    {
      _xmlWriter.WriteAttributeString(c_SysAttrName, sysValue);
    }

    /// <summary>
    /// Null and empty arrays write no text, leaving an empty element; ReadBytes decodes empty text
    /// into an empty array.
    /// </summary>
    protected override void WriteBytes(byte[] v)
    {
      if (v == null || v.Length == 0)
        return;

      string s = Convert.ToBase64String(v);
      WriteString(s);
    }

    protected override void WriteImage(Image v)
    {
      if (v == null)
        return;

      using (MemoryStream stream = new MemoryStream())
      {
        // When Utils.WriteImageToStream returns null, no text is written and the element stays
        // empty.
        if (Utils.WriteImageToStream(v, v.RawFormat, stream) == null)
          return;

        string s = Convert.ToBase64String(stream.ToArray());
        WriteString(s);
      }
    }

    /// <summary>
    /// A null value gets only the null attribute. Otherwise ref is written only for ids above zero,
    /// sys only when it is non-empty, and type only when a type is given and the encoding mode is
    /// not None.
    /// </summary>
    protected override void WriteStartProp(string name, bool isNull, string sys, System.Type type, C1TypeNameEncodingMode typeNameEncoding, int refId)
    {
      _xmlWriter.WriteStartElement(name);

      if (isNull)
        _xmlWriter.WriteAttributeString(c_NullAttrName, c_True);
      else
      {
        if (refId > 0)
          _xmlWriter.WriteAttributeString(c_RefAttrName, refId.ToString(CultureInfo.InvariantCulture));

        if (!string.IsNullOrEmpty(sys))
          _xmlWriter.WriteAttributeString(c_SysAttrName, sys);

        if (type != null && typeNameEncoding != C1TypeNameEncodingMode.None)
          _xmlWriter.WriteAttributeString(c_TypeAttrName, Serializer.EncodeTypeName(type, typeNameEncoding));
      }
    }

    protected override void WriteEndProp()
    {
      _xmlWriter.WriteEndElement();
    }

    protected override void WriteString(string v)
    {
      _xmlWriter.WriteString(v);
    }

    protected override void WriteChar(char v)
    {
      // Writes exactly one character; ReadChar takes the first character of the text back.
      _xmlWriter.WriteChars(new char[] { v }, 0, 1);
    }

    protected override void WriteInt(int v)
    {
      WriteString(v.ToString(CultureInfo.InvariantCulture));
    }

    protected override void WriteLong(long v)
    {
      WriteString(v.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Enums are written by name; the reader's Enum.TryParse accepts the same text. A value with more than one
    /// name (the names another edition gives it, declared after its own) is written by its first declared name,
    /// which ToString does not promise (Mono's gives AlignHorzEnum.Near as "Left").
    /// </summary>
    protected override void WriteEnum<T>(T v)
    {
      WriteString(DeclaredEnumName(v));
    }

    /// <summary>
    /// First returns the name of the first public static field whose value equals v. For a Flags
    /// enum with no exact match, names are collected in field order, each matched flag clearing its
    /// bits, and zero-valued fields are skipped. For example, Bold=1 and Italic=2 with value 3 give
    /// "Bold, Italic". If bits remain unnamed, or the enum is not Flags, ToString is used, which
    /// gives a number for undefined values.
    /// </summary>
    internal static string DeclaredEnumName(object v)
    {
      Type type = v.GetType();
      var fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
      foreach (var f in fields)
        if (f.GetValue(null).Equals(v))
          return f.Name;
      if (type.IsDefined(typeof(FlagsAttribute), false))
      {
        ulong bits = Convert.ToUInt64(v, CultureInfo.InvariantCulture), rest = bits;
        var names = new System.Collections.Generic.List<string>();
        foreach (var f in fields)
        {
          ulong flag = Convert.ToUInt64(f.GetValue(null), CultureInfo.InvariantCulture);
          if (flag != 0 && (rest & flag) == flag)
          {
            names.Add(f.Name);
            rest &= ~flag;
          }
        }
        if (rest == 0 && names.Count > 0)
          return string.Join(", ", names);
      }
      return v.ToString();
    }

    protected override void WriteBool(bool v)
    {
      // Writes the same c_True and c_False strings that ReadBool compares against.
      WriteString(v ? c_True : c_False);
    }

    protected override void WriteDouble(double v)
    {
      // The invariant culture keeps the decimal point a dot, matching the reader's invariant
      // parse.
      WriteString(v.ToString(CultureInfo.InvariantCulture));
    }

    protected override void WriteFloat(float v)
    {
      WriteString(v.ToString(CultureInfo.InvariantCulture));
    }

    protected override void WriteColor(Color v)
    {
      WriteString(C1Colors.ColorToString(v));
    }

    protected override void WriteCultureInfo(CultureInfo cultureInfo)
    {
      // A null culture is written as empty text, which ReadCultureInfo turns into the invariant
      // culture.
      WriteString(cultureInfo == null ? string.Empty : cultureInfo.Name);
    }

    protected override void WriteByte(byte v)
    {
      WriteString(v.ToString(CultureInfo.InvariantCulture));
    }

    protected override void WriteDateTime(DateTime v)
    {
      // The round-trip "o" format keeps the full ticks plus a Z or offset suffix where the Kind
      // carries one.
      WriteString(v.ToString("o", CultureInfo.InvariantCulture));
    }

    public XmlWriter XmlWriter { get { return _xmlWriter; } }
  }
}
