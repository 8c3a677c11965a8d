/*
 * Reads an object graph back from XML by walking element nodes through XmlNodeWrapperBase, which
 * has implementations for both XmlDocument and LINQ to XML trees. ReadRootObject places the cursor
 * on the root element and hands control to the root object's Deserialize. Deserialize calls
 * ReadProp to step from one child element to the next and the typed Read methods to parse the
 * current element's text. Nested objects, collections and dictionaries save the cursor, descend
 * into the first child, read, and then restore it, so the caller's position is intact when they
 * return. Ids from the ref attribute are registered with the serializer as objects are created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Collections;
using C1.Win.Document.Serialization;
using System.ComponentModel;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using C1.Win.Interop;
using System.Linq;

namespace C1.Win.Document.Serialization
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1XmlNodeReader : C1ReaderBase
  {
    /// <summary>
    /// Root element given to the constructor; only ReadRootObject starts from it, and every later
    /// read goes through _currentPos.
    /// </summary>
    XmlNodeWrapperBase _xmlNode;

    /// <summary>
    /// Cursor over sibling elements. First marks a node that ReadProp has not yet handed out: the
    /// first ReadProp after a descent only clears the flag and returns that node, and later calls
    /// move on to the next element sibling.
    /// </summary>
    struct Pos
    {
      XmlNodeWrapperBase _node;
      bool _first;

      public Pos(XmlNodeWrapperBase node, bool first)
      {
        _node = node;
        _first = first;
      }

      public XmlNodeWrapperBase Node { get { return _node; } }
      public bool First { get { return _first; } }
      public bool IsEmpty
      {
        get { return _node == null; }
      }

      /// <summary>
      /// State ReadProp leaves behind once it runs past the last sibling.
      /// </summary>
      public static readonly Pos Empty = new Pos(null, false);
    }

    Pos _currentPos;

    public C1XmlNodeReader(C1Serializer serializer, XmlNodeWrapperBase xmlNode)
      : base(serializer)
    {
      _xmlNode = xmlNode;
    }

    /// <summary>
    /// The type name comes from the current node's type attribute, else from the fallback name. If
    /// neither is present, or the serializer cannot resolve the name, it throws with the node's
    /// full path in the message.
    /// </summary>
    System.Type ReadTypeAttr(string fallbackTypeName)
    {
      string typeName = GetAttr(c_TypeAttrName);
      if (string.IsNullOrEmpty(typeName))
        typeName = fallbackTypeName;

      if (string.IsNullOrEmpty(typeName))
        throw new Exception(string.Format(Strings.TypeNameNotSpecified, FullCurrentNodeName));

      System.Type type = Serializer.ResolveType(typeName);
      if (type == null)
        throw new Exception(string.Format(Strings.CanNotResolveType, typeName, FullCurrentNodeName));

      return type;
    }

    string GetAttr(string attrName)
    {
      return _currentPos.Node.GetAttr(attrName);
    }

    /// <summary>
    /// Registers o under the id held in the ref attribute. A missing or non-integer attribute is
    /// skipped without error; the writer emits this attribute only for ids above zero.
    /// </summary>
    void ReadRef(object o)
    {
      string s = GetAttr(c_RefAttrName);
      if (string.IsNullOrEmpty(s))
        return;
      int refId;
      if (!int.TryParse(s, out refId))
        return;
      Serializer.AddRef(refId, o);
    }

    /// <summary>
    /// Creates the instance when v is null, records its ref, then descends into the node's children
    /// to fill it. If no type name is found, or it cannot be resolved, and readUnknownObject is
    /// given, v stays null and the callback builds the value from the children with that type name
    /// (null when none was given). An element with no child elements is returned as created,
    /// without calling Deserialize or the callback.
    /// </summary>
    object ReadObject(object v, string fallbackTypeName, ReadUnknownObjectDelegate readUnknownObject)
    {
      // instantiating object when it is not specified without type
      string typeName = null;
      if (v == null)
      {
        System.Type t = null;

        typeName = GetAttr(c_TypeAttrName);
        if (string.IsNullOrEmpty(typeName))
          typeName = fallbackTypeName;

        if (string.IsNullOrEmpty(typeName))
        {
          if (readUnknownObject == null)
            throw new Exception(string.Format(Strings.TypeNameNotSpecified, FullCurrentNodeName));
        }
        else
        {
          t = Serializer.ResolveType(typeName);
          if (t == null)
          {
            if (readUnknownObject == null)
              throw new Exception(string.Format(Strings.CanNotResolveType, typeName, FullCurrentNodeName));
          }
          else
          {
            // The type is checked before it is created, and the result of CreateObject is checked
            // again; a null result also throws.
            if (!typeof(IC1Serializable).IsAssignableFrom(t))
              throw new Exception(string.Format(Strings.IC1SerializableNotSupported, t.FullName));
            v = Serializer.CreateObject(t);
            if (v == null || !(v is IC1Serializable))
              throw new Exception(string.Format(Strings.IC1SerializableNotSupported, t.FullName));
          }
        }
      }

      // add reference
      ReadRef(v);

      XmlNodeWrapperBase child = _currentPos.Node.GetFirstChild();
      if (child != null)
      {
        // Saved and restored in finally so that, after an exception mid-read, the cursor is back
        // on this object's element and the public ReadObject's error message names the right path.
        Pos oldPos = _currentPos;
        try
        {
          // read xml node
          _currentPos = new Pos(child, true);

          if (v == null)
            v = readUnknownObject(this, typeName);
          else
            ((IC1Serializable)v).Deserialize(this);
        }
        finally
        {
          _currentPos = oldPos;
        }
      }

      return v;
    }

    /// <summary>
    /// Enum reader for the sys path: the type must come from the type attribute, with no fallback.
    /// Enum.Parse also accepts the comma-joined flag names that DeclaredEnumName writes. Any parse
    /// failure is rethrown with the text and the type name.
    /// </summary>
    object ReadEnum()
    {
      System.Type type = ReadTypeAttr(null);
      if (!type.IsEnum)
        throw new Exception(string.Format(Strings.ExpectedEnumerationType, type.FullName));
      try
      {
        return Enum.Parse(type, _currentPos.Node.GetInnerText());
      }
      catch
      {
        throw new Exception(string.Format(Strings.InvalidString, _currentPos.Node.GetInnerText(), type.FullName));
      }
    }

    /// <summary>
    /// True only when the null attribute equals c_True exactly; a missing attribute gives false.
    /// </summary>
    bool GetNullAttr()
    {
      return GetAttr(c_NullAttrName) == c_True;
    }

    /// <summary>
    /// If the serializer has no root object yet, one is created from the root element's type
    /// attribute, which must name an IC1Serializable type. The ref is recorded even for a supplied
    /// root. A root with no child elements is left as created, and Deserialize is not called.
    /// </summary>
    internal override void ReadRootObject()
    {
      _currentPos = new Pos(_xmlNode, true);

      // read root
      if (Serializer.RootObject == null)
      {
        Type type = ReadTypeAttr(null);
        if (!typeof(IC1Serializable).IsAssignableFrom(type))
          throw new Exception(string.Format(Strings.IC1SerializableNotSupported, type.FullName));
        Serializer.RootObject = (IC1Serializable)Serializer.CreateObject(type);
      }

      ReadRef(Serializer.RootObject);

      XmlNodeWrapperBase child = _xmlNode.GetFirstChild();
      if (child == null)
        return;

      // First is set so that the root's first ReadProp returns this first child rather than
      // skipping it.
      _currentPos = new Pos(child, true);
      Serializer.RootObject.Deserialize(this);
    }

    /// <summary>
    /// Text of the current element. With XmlNodeWrapper this is all descendant text joined; with
    /// XContainerWrapper it is only the first text node.
    /// </summary>
    public override String ReadString()
    {
      return _currentPos.Node.GetInnerText();
    }

    public override byte[] ReadBytes()
    {
      string s = ReadString();
      byte[] v = Convert.FromBase64String(s);
      return v;
    }

    /// <summary>
    /// The Base64 text is decoded into a memory stream that is not disposed here; Image.FromStream
    /// needs its stream to stay open for the image's lifetime.
    /// </summary>
    public override Image ReadImage()
    {
      string s = ReadString();
      MemoryStream stream = new MemoryStream(Convert.FromBase64String(s));
      return Image.FromStream(stream);
    }

    public override int ReadInt()
    {
      string s = ReadString();
      int v;
      // NumberStyles.Any with the invariant culture reads the writer's invariant output and also
      // accepts thousands separators, currency signs and exponents; for example "1,000" reads as
      // 1000.
      if (!int.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(int)));
      return v;
    }
    public override char ReadChar()
    {
      string s = ReadString();
      // Empty text throws; longer text is accepted and only its first character is returned, so
      // "ab" gives 'a'.
      if (string.IsNullOrEmpty(s))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(char)));
      return s[0];
    }
    public override long ReadLong()
    {
      string s = ReadString();
      long v;
      if (!long.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(long)));
      return v;
    }

    public override T ReadEnum<T>() 
    {
      string s = ReadString();
      T v;
      // Enum.TryParse here is case-sensitive and also accepts numeric text; for example "2" parses
      // to the value 2 even when no member is defined for it.
      if (!Enum.TryParse(s, out v))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(T)));
      return v;
    }

    public override T? ReadNullableEnum<T>()
    {
      // The null attribute is checked first, so the element's text is never parsed for a null
      // value; the same pattern is used by the other nullable readers.
      if (GetNullAttr())
        return null;

      return ReadEnum<T>();
    }

    public override bool ReadBool()
    {
      string s = ReadString();
      // Compared with c_True and c_False ignoring case, so any casing of those strings reads back.
      // Any other text, including empty text, throws.
      if (string.Compare(s, c_True, StringComparison.CurrentCultureIgnoreCase) == 0)
        return true;
      else if (string.Compare(s, c_False, StringComparison.CurrentCultureIgnoreCase) == 0)
        return false;
      else
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(bool)));
    }

    public override bool? ReadNullableBool()
    {
      if (GetNullAttr())
        return null;

      return ReadBool();
    }

    public override double ReadDouble()
    {
      string s = ReadString();
      double v;
      if (!double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(double)));
      return v;
    }

    public override double? ReadNullableDouble()
    {
      if (GetNullAttr())
        return null;

      return ReadDouble();
    }

    public override float ReadFloat()
    {
      string s = ReadString();
      float v;
      if (!float.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(float)));
      return v;
    }

    public override Color? ReadNullableColor()
    {
      if (GetNullAttr())
        return null;

      return ReadColor();
    }

    public override Color ReadColor()
    {
      string s = ReadString();
      Color c = default(Color);
      if (!C1Colors.TryColorFromString(s, ref c))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(Color)));
      return c;
    }

    public override CultureInfo ReadCultureInfo()
    {
      string s = ReadString();
      try
      {
        // Empty text, which the writer produces for a null culture, yields the invariant culture
        // rather than null. An unknown name throws and is rewrapped with the text.
        return new CultureInfo(s);
      }
      catch
      {
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(CultureInfo)));
      }
    }

    public override byte ReadByte()
    {
      string s = ReadString();
      byte v;
      if (!byte.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out v))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(int)));
      return v;
    }

    public override DateTime ReadDateTime()
    {
      string s = ReadString();
      DateTime v;
      // Parses the writer's round-trip "o" text with the invariant culture. With
      // DateTimeStyles.None, a value ending in Z or carrying an offset comes back converted to
      // local time with Kind Local.
      if (!DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out v))
        throw new Exception(string.Format(Strings.InvalidString, s, typeof(DateTime)));
      return v;
    }

    /// <summary>
    /// Sets m_PropName to the element's name so the caller's Deserialize can dispatch on it.
    /// Returns false and empties the cursor when no sibling is left; for example, children A and B
    /// give true (A), true (B), then false.
    /// </summary>
    public override bool ReadProp()
    {
      if (_currentPos.First)
        _currentPos = new Pos(_currentPos.Node, false);
      else
      {
        var tmp = _currentPos.Node.GetNextSibling();
        if (tmp == null)
        {
          _currentPos = Pos.Empty;
          return false;
        }
        _currentPos = new Pos(tmp, false);
      }

      m_PropName = _currentPos.Node.GetName();
      return true;
    }

    /// <summary>
    /// Slash-joined path from the top ancestor down, used in error messages. For example, Item
    /// under List under Root gives "Root/List/Item". For XmlDocument trees the document node's
    /// "#document" heads the path, while XContainer trees stop at the root element.
    /// </summary>
    public string FullCurrentNodeName
    {
      get
      {
        if (_currentPos.Node == null)
          return string.Empty;

        StringBuilder sb = new StringBuilder(_currentPos.Node.GetName());

        XmlNodeWrapperBase parent = _currentPos.Node.GetParent();
        while (parent != null)
        {
          sb.Insert(0, '/');
          sb.Insert(0, parent.GetName());
          parent = parent.GetParent();
        }

        return sb.ToString();
      }
    }

    public XmlNodeWrapperBase CurrentXmlElement
    {
      get { return _currentPos.Node; }
    }

    /// <summary>
    /// A null attribute gives null. With no sys attribute the value is read as a serializable
    /// object through the private overload; otherwise sys selects a primitive reader that parses
    /// the current element's text.
    /// </summary>
    public override object ReadObject(object v, Type type, string fallbackTypeName, ReadUnknownObjectDelegate readUnknownObject)
    {
      if (GetAttr(c_NullAttrName) == c_True)
        return null;

      try
      {
        string sys = GetAttr(c_SysAttrName);
        if (string.IsNullOrEmpty(sys))
          return ReadObject(v, fallbackTypeName, readUnknownObject);

        switch (sys)
        {
          case c_sysEnum:
            return ReadEnum();
          case c_sysString:
            return ReadString();
          case c_sysInteger:
            return ReadInt();
          case c_sysImage:
            return ReadImage();
          case c_sysColor:
            return ReadColor();
          case c_sysDouble:
            return ReadDouble();
          case c_sysFloat:
            return ReadFloat();
          case c_sysDateTime:
            return ReadDateTime();
          case c_sysBoolean:
            return ReadBool();
          case c_sysBytes:
            return ReadBytes();
          case c_sysPoint:
            return ReadPoint();
          default:
            throw new Exception(string.Format(Strings.UnknownType, sys));
        }
      }
      catch (Exception e)
      {
        // An error from a nested ReadObject is wrapped again at each enclosing ReadObject, so the
        // message carries one path per nesting level.
        throw new Exception(string.Format(Strings.ReadObjectError, FullCurrentNodeName, e.Message));
      }
    }

    /// <summary>
    /// Creates the list when v is null, from the type argument or else the type attribute, and
    /// registers its ref. Each child element is then read as one item through the public
    /// ReadObject, with the element's name passed as the fallback type name. An item element with
    /// no type attribute therefore uses its own name as its type name.
    /// </summary>
    public override IList ReadCollection(IList v, Type type, ReadUnknownObjectDelegate readUnknownItem)
    {
      if (GetAttr(c_NullAttrName) == c_True)
        return null;

      if (v == null)
      {
        if (type == null)
          type = ReadTypeAttr(null);

        if (!typeof(IList).IsAssignableFrom(type))
          throw new Exception(string.Format(Strings.IListNotSupported, type.FullName));

        v = Serializer.CreateObject(type) as IList;

        if (v == null)
          throw new Exception(string.Format(Strings.IListNotSupported, type.FullName));
      }

      ReadRef(v);

      XmlNodeWrapperBase child = _currentPos.Node.GetFirstChild();
      if (child != null)
      {
        Pos oldPos = _currentPos;
        try
        {
          // Items go through IC1SerializableCollection.Add when the list implements it, otherwise
          // through IList.Add.
          var serializableCollection = v as IC1SerializableCollection;

          // read xml node
          _currentPos = new Pos(child, true);
          while (ReadProp())
          {
            string itemNodeName = _currentPos.Node.GetName();
            object item = ReadObject(null, null, itemNodeName, readUnknownItem);
            if (serializableCollection != null)
              serializableCollection.Add(item);
            else
              v.Add(item);
          }
        }
        finally
        {
          _currentPos = oldPos;
        }
      }

      return v;
    }

    /// <summary>
    /// Child elements alternate key, value, key, value, and each pair is added with
    /// IDictionary.Add. Unlike in ReadCollection, no fallback name is passed, so each key and value
    /// element needs a sys or type attribute, or the callback.
    /// </summary>
    public override IDictionary ReadDictionary(IDictionary v, Type type, ReadUnknownObjectDelegate readUnknownItem)
    {
      if (GetAttr(c_NullAttrName) == c_True)
        return null;

      if (v == null)
      {
         if (type == null)
          type = ReadTypeAttr(null);

        if (!typeof(IDictionary).IsAssignableFrom(type))
          throw new Exception(string.Format(Strings.IListNotSupported, type.FullName));

        v = Serializer.CreateObject(type) as IDictionary;

        if (v == null)
          throw new Exception(string.Format(Strings.IListNotSupported, type.FullName));
      }

      ReadRef(v);

      XmlNodeWrapperBase child = _currentPos.Node.GetFirstChild();
      if (child != null)
      {
        Pos oldPos = _currentPos;
        try
        {
          // read xml node
          _currentPos = new Pos(child, true);
          while (ReadProp())
          {
            object key = ReadObject(null, null, null, readUnknownItem);
            // A trailing key with no value element is dropped; for example, children K1, V1, K2
            // add only K1 mapped to V1.
            if (!ReadProp())
              break;
            object value = ReadObject(null, null, null, readUnknownItem);
            v.Add(key, value);
          }
        }
        finally
        {
          _currentPos = oldPos;
        }
      }

      return v;
    }
  }
}
