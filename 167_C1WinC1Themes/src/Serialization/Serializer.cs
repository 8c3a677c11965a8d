/*
 * Reads and writes trees of ISerializable objects, primitives and drawing values as XML, with
 * subclasses supplying the type table and how references map to paths. On reading, a Read entry
 * point resets state, reads the root attributes including DocVersion, then ReadObject picks a
 * concrete type, creates it and hands each attribute and child element to the object's ReadProp.
 * ReadProp calls back into the typed Read* methods. Reference properties are only queued while
 * reading and are assigned after the whole tree is read. On writing, WriteObjectProp emits an
 * element with its reserved attributes, then either the object's own Write callback or the value's
 * text.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using C1.Win.C1Themes.Utils;
using C1.Win.C1Themes;

namespace C1.Win.C1Themes.Serialization
{
  [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
  public abstract class Serializer
  {
    /// <summary>
    /// Written for every INamedSerializable value and copied into INamedSerializable.Name when an
    /// object is created or read into.
    /// </summary>
    public const string c_NameAttrName = "Name";
    /// <summary>
    /// Only the root's DocVersion is honoured: the Read entry points call ReadAttributes(false),
    /// while every later Read() passes true and drops nested DocVersion attributes.
    /// </summary>
    public const string c_DocVersionAttrName = "DocVersion";
    /// <summary>
    /// Type, Null, Name and DocVersion are reserved; they go to fields and are never replayed
    /// through ReadProp.
    /// </summary>
    const string c_TypeAttrName = "Type";
    const string c_NullAttrName = "Null";
    #region fields
    /// <summary>
    /// Non-reserved attributes of the current element; ReadObjectInt replays each one as a
    /// property, and it is cleared on every Read().
    /// </summary>
    Dictionary<string, string> _curAttrs = new Dictionary<string, string>();
    /// <summary>
    /// Full interface name handed to Type.GetInterface in ReadObject to test whether a type takes
    /// the ISerializable path.
    /// </summary>
    static string s_ISerializableName = typeof( ISerializable ).Namespace + "." + typeof( ISerializable ).Name;
    /// <summary>
    /// Fallback version from GetDefDocVersion, used when the root carries no DocVersion attribute.
    /// </summary>
    static readonly C1ThemeVersion c_DefDocVersion = new C1ThemeVersion( "0.0", "0.0.0.0" );
    internal const string c_SLC_Warnings = "Warnings";
    internal const string c_SLC_BackgroundConvertion = "Background convertion";

    /// <summary>
    /// Reset to the default at the start of each read and replaced by the root's DocVersion; on
    /// writing it holds the given version, which may be null.
    /// </summary>
    C1ThemeVersion _docVersion;
    /// <summary>
    /// Snapshot of the reader taken by Read() and the Read entry points. It is needed because
    /// ReadAttributes leaves the reader on an attribute node, where the element's name, depth and
    /// emptiness no longer show.
    /// </summary>
    bool _curIsEmptyElement;
    string _curElementName;
    int _curDepth;
    string _curNameAttr;
    string _curTypeAttr;
    bool _curNullAttr;
    /// <summary>
    /// Non-null only while ReadObjectInt feeds one attribute to ReadProp. ReadString returns it,
    /// ReadObject(ISerializable) parses it with FromString, and SkipToEndElement clears it instead
    /// of moving the reader.
    /// </summary>
    string _curCustomAttrValue;

    /// <summary>
    /// The root object: set by Read(obj, ...) and Write, or taken from the first ISerializable that
    /// ReadObject creates while it is still null.
    /// </summary>
    ISerializable _obj;
    XmlReader _reader;
    XmlWriter _writer;

    /// <summary>
    /// References queued by AddRef during a read, cleared at the start of each read and resolved
    /// after the tree is complete.
    /// </summary>
    List<RefInfo> _references = new List<RefInfo>();

    event ResolveReferenceDelegate _resolveReference;
    SerializerLog _log = new SerializerLog();
    #endregion
    #region inner types
    /// <summary>
    /// Remembers the element the reader is on and, when disposed, reads forward to that element's
    /// end. A ReadProp that consumes only part of an element, or none of it, therefore still leaves
    /// the reader in step for the next sibling. If created while the reader is not on an Element
    /// node, for example on an attribute, Depth is -1 and Dispose does nothing.
    /// </summary>
    struct XmlReaderPosition : IDisposable
    {
      public Serializer Serializer;
      public int Depth;
      public string Name;
      public XmlReaderPosition( Serializer serializer )
      {
        Serializer = serializer;
        if ( Serializer.Reader.NodeType == System.Xml.XmlNodeType.Element )
        {
          Depth = Serializer.Reader.Depth;
          Name = Serializer.Reader.Name;
        }
        else
        {
          Depth = -1;
          Name = null;
        }
      }
      void IDisposable.Dispose()
      {
        if (Depth != -1 && Name != null && Serializer != null)
        {
          Serializer.SkipToEndElement( Name, Depth );
        }
      }
    }
    /// <summary>
    /// Pairs a reference path read from the document with the callback that stores the resolved
    /// value.
    /// </summary>
    class RefInfo
    {
      public RefInfo(string refPath, SetReferenceDelegate setReferenceDelegate )
      {
        RefPath = refPath;
        SetReferenceDelegate = setReferenceDelegate;
      }
      public string RefPath;
      public SetReferenceDelegate SetReferenceDelegate;
    }
    #endregion

    protected Serializer()
    {
    }

    /// <summary>
    /// Maps a referenced object to the text written by WriteRefProp; GetReferenceValue maps that
    /// text back when ResolveReferences runs.
    /// </summary>
    protected abstract string GetReferencePath( object refValue );
    protected abstract object GetReferenceValue( string refPath );

    XmlReaderPosition GetXmlReaderPosition()
    {
      return new XmlReaderPosition( this );
    }
    #region reading
    /// <summary>
    /// Resets the per-node attribute state before scanning, so values from a previous element never
    /// leak. Afterwards the reader stays on the last attribute, which is why later code accepts
    /// Attribute as well as Element node types. Null is compared case-insensitively, so "True" also
    /// marks a null.
    /// </summary>
    void ReadAttributes(bool ignoreDocVersionAttr)
    {
      _curAttrs.Clear();
      _curNameAttr = null;
      _curTypeAttr = null;
      _curNullAttr = false;
      if (!Reader.MoveToFirstAttribute())
        return;
      do
      {
        switch (Reader.Name)
        {
          case c_NullAttrName:
            _curNullAttr = String.Compare( Reader.Value, "true", true ) == 0;
            break;
          case c_TypeAttrName:
            _curTypeAttr = Reader.Value;
            break;
          case c_NameAttrName:
            _curNameAttr = Reader.Value;
            break;
          case c_DocVersionAttrName:
            // In a do-while loop, continue jumps to the MoveToNextAttribute test, so an ignored
            // DocVersion is skipped rather than added to _curAttrs.
            if (ignoreDocVersionAttr)
              continue;
            _docVersion = C1ThemeVersion.Parse( Reader.Value, false, GetDefDocVersion() );
            break;
          default:
            _curAttrs.Add( Reader.Name, Reader.Value );
            break;
        }

      }
      while (Reader.MoveToNextAttribute());
    }
    /// <summary>
    /// Refreshes the snapshot even when Read returns false at end of input, and reads the new
    /// node's attributes with DocVersion ignored.
    /// </summary>
    bool Read()
    {
      bool res = Reader.Read();
      _curIsEmptyElement = Reader.IsEmptyElement;
      _curElementName = Reader.Name;
      _curDepth = Reader.Depth;
      ReadAttributes(true);
      return res;
    }
    /// <summary>
    /// Reset runs first, then each attribute is passed to ReadProp with a null type and name, and
    /// ReadProp reads its value through ReadString or ReadObject, which return _curCustomAttrValue.
    /// Child elements follow in document order. The loop stops at the first EndElement, which is
    /// this object's own end only if every ReadProp consumed its child in full.
    /// AfterDeserialization runs before ResolveReferences, so queued references are still unset at
    /// that point.
    /// </summary>
    private void ReadObjectInt( ISerializable obj )
    {
      obj.Reset();
      try
      {
        foreach (var pair in _curAttrs)
        {
          _curCustomAttrValue = pair.Value;
          obj.ReadProp( this, pair.Key, null, null );
        }
      }
      finally
      {
        _curCustomAttrValue = null;
      }
      if (!_curIsEmptyElement)
      {
        while (Read())
        {
          if (Reader.NodeType == System.Xml.XmlNodeType.EndElement)
            break;
          if (Reader.NodeType == System.Xml.XmlNodeType.Whitespace || Reader.NodeType == System.Xml.XmlNodeType.Comment)
            continue;
          // A child element that has attributes is reported as Attribute here, because Read()
          // leaves the reader on its last attribute.
          if (Reader.NodeType == System.Xml.XmlNodeType.Element || Reader.NodeType == System.Xml.XmlNodeType.Attribute)
          {
            obj.ReadProp( this, _curElementName, GetTypeByTypeName( _curTypeAttr ), _curNameAttr );
          }
          else if (Reader.NodeType == System.Xml.XmlNodeType.Text)
          {
            ISerializableAsString isas = obj as ISerializableAsString;
            if (isas != null)
              isas.FromString(this, Reader.Value);
            else
              throw new SerializerException( Reader );
          }
          else
            throw new SerializerException( Reader );
        }
      }
      obj.AfterDeserialization( this );
    }
    /// <summary>
    /// Fallback for types without a dedicated reader: a TypeConverter parses the text with the
    /// invariant culture. Empty or missing text gives null, even for value types.
    /// </summary>
    object ReadObjectInt( Type type )
    {
      string s = ReadString();
      if ( String.IsNullOrEmpty( s ))
        return null;
      var tc = System.ComponentModel.TypeDescriptor.GetConverter( type );
      if ( tc == null || !tc.CanConvertFrom( typeof( string )))
        throw new SerializerException( String.Format( Strings.InvalidString, s, type ), Reader );
      return tc.ConvertFrom( null, System.Globalization.CultureInfo.InvariantCulture, s );
    }
    protected virtual C1ThemeVersion GetDefDocVersion()
    {
      return c_DefDocVersion;
    }
    /// <summary>
    /// Runs after the root attributes and DocVersion are read and before any object is created, so
    /// an override can inspect DocVersion and abort the read.
    /// </summary>
    protected virtual void CheckDocVersion()
    {
    }
    /// <summary>
    /// The base TypeInfoTable property returns null, so these lookups depend on a subclass
    /// overriding it. A generic type becomes its definition's name followed by '-' and each
    /// argument's name; List&lt;int&gt; gives name(List&lt;&gt;) + "-" + name(int). Arguments are
    /// looked up directly, not recursively, so only one level of generics is encoded.
    /// </summary>
    public string GetTypeNameByType(Type type)
    {
      if ( !type.IsGenericType )
        return TypeInfoTable.GetTypeNameByType( type );
      System.Text.StringBuilder sb = new System.Text.StringBuilder(
        TypeInfoTable.GetTypeNameByType( type.GetGenericTypeDefinition() ) );
      foreach (var param in type.GetGenericArguments())
      {
        sb.Append( '-' );
        sb.Append( TypeInfoTable.GetTypeNameByType( param ) );
      }
      return sb.ToString();
    }
    /// <summary>
    /// Splits at the first '-': "A-B-C" gives open type A with arguments B and C. It returns null
    /// when any part is unknown or A is not generic. A wrong argument count makes MakeGenericType
    /// throw ArgumentException.
    /// </summary>
    public virtual Type GetTypeByTypeName(string typeName)
    {
      if ( string.IsNullOrEmpty( typeName ))
        return null;
      int i = typeName.IndexOf( '-' );
      if ( i < 0 )
        return TypeInfoTable.GetTypeByTypeName( typeName );

      var openType = TypeInfoTable.GetTypeByTypeName( typeName.Substring( 0, i ));
      if (openType == null || !openType.IsGenericType )
        return null;
      string [] names = typeName.Substring(i + 1).Split('-');
      Type[] args = new Type[names.Length];
      for (int j = 0; j < names.Length; j++)
      {
        args[j] = TypeInfoTable.GetTypeByTypeName( names[j] );
        if (args[j] == null)
          return null;
      }
      return openType.MakeGenericType( args );
    }
    /// <summary>
    /// Runs only after the whole tree is read, so a reference may point at an object that appears
    /// later in the document. Callbacks run in the order they were added.
    /// </summary>
    protected virtual void ResolveReferences()
    {
      foreach (RefInfo refInfo in _references)
      {
        object r = GetReferenceValue(refInfo.RefPath);
        refInfo.SetReferenceDelegate(this, r);
      }
    }

    /// <summary>
    /// Expects exactly one Text node followed by the EndElement, and leaves the reader on that
    /// EndElement. An empty element gives null if it had attributes (reader on Attribute) and "" if
    /// it had none. "&lt;X&gt;&lt;/X&gt;" reaches EndElement without Text and throws.
    /// </summary>
    public string ReadString()
    {
      if (_curCustomAttrValue != null)
        return _curCustomAttrValue;
      if (Reader.NodeType == System.Xml.XmlNodeType.Attribute)
      {
        if (_curIsEmptyElement)
          return null;
        if (!Read())
          throw new SerializerException(Reader);
      }
      else if (Reader.NodeType == System.Xml.XmlNodeType.Element)
      {
        if (Reader.IsEmptyElement)
          return string.Empty;
        if (!Read())
          throw new SerializerException(Reader);
      }
      else
        throw new SerializerException(Reader);
      if (Reader.NodeType != System.Xml.XmlNodeType.Text)
        throw new SerializerException(Reader);
      var res = Reader.Value;
      if (!Read())
        throw new SerializerException(Reader);
      if (Reader.NodeType != System.Xml.XmlNodeType.EndElement)
        throw new SerializerException(Reader);
      return res;
    }
    bool ContainsNodeType(XmlNodeType[] types, XmlNodeType type)
    {
      foreach (var t in types)
        if (t == type)
          return true;
      return false;
    }

    /// <summary>
    /// Always advances at least once before testing, and throws instead of returning when input
    /// ends before a wanted node type.
    /// </summary>
    XmlNodeType SkipTo(params XmlNodeType[] types)
    {
      do
      {
        if (!Read())
          throw new SerializerException(Reader);
      }
      while (!ContainsNodeType(types, Reader.NodeType));
      return Reader.NodeType;
    }


    /// <summary>
    /// Reads child elements of any name as one string each; an empty child or one without text
    /// gives "". Example: &lt;L&gt;&lt;Item&gt;a&lt;/Item&gt;&lt;Item/&gt;&lt;/L&gt; gives ["a",
    /// ""]. An empty list element or one with no children gives null, so a written empty collection
    /// reads back as null. The loop ends on the list's own EndElement.
    /// </summary>
    public List<string> ReadStrings()
    {
      if (_curCustomAttrValue != null)
        throw new SerializerException(Reader);
      if (_curIsEmptyElement)
        return null;
      if (SkipTo(XmlNodeType.Element, XmlNodeType.EndElement) == XmlNodeType.EndElement)
        return null;
      var res = new List<string>();
      do
      {
        if (_curIsEmptyElement)
          res.Add(string.Empty);
        else if (SkipTo(XmlNodeType.Text, XmlNodeType.EndElement) == XmlNodeType.EndElement)
          res.Add(string.Empty);
        else
        {
          res.Add(Reader.Value);
          SkipTo(XmlNodeType.EndElement);
        }
      }
      while (SkipTo(XmlNodeType.Element, XmlNodeType.EndElement) != XmlNodeType.EndElement);
      return res;
    }
    /// <summary>
    /// Each typed reader below parses ReadString's text and turns a parse failure into a
    /// SerializerException naming the text and the target type.
    /// </summary>
    public Blend ReadBlend()
    {
      var str = ReadString();
      Blend res;
      if (!Utils.Utils.TryBlendFromString(str, out res))
        throw new SerializerException( String.Format(Strings.InvalidString, str, typeof(Blend)), Reader );
      return res;
    }
    public ColorBlend ReadColorBlend()
    {
      var str = ReadString();
      ColorBlend res;
      if (!Utils.Utils.TryColorBlendFromString( str, out res ))
        throw new SerializerException( String.Format( Strings.InvalidString, str, typeof( ColorBlend ) ), Reader );
      return res;
    }
    public Point ReadPoint()
    {
      var str = ReadString();
      Point res;
      if (!Utils.Utils.TryPointFromString(str, out res))
        throw new SerializerException(String.Format(Strings.InvalidString, str, typeof(Point)), Reader);
      return res;
    }
    public System.Windows.Forms.Padding ReadPadding()
    {
      var str = ReadString();
      System.Windows.Forms.Padding res;
      if (!Utils.Utils.TryPaddingFromString(str, out res))
        throw new SerializerException(String.Format(Strings.InvalidString, str, typeof(System.Windows.Forms.Padding)), Reader);
      return res;
    }
    public ThemeFont ReadFont()
    {
      string s = ReadString();
      ThemeFont res;
      if (!ThemeFont.TryParse(s, out res))
        throw new SerializerException(String.Format(Strings.InvalidString, s, typeof(ThemeFont)), Reader);
      return res;
    }
    /// <summary>
    /// Null or empty text means no image; otherwise the text is Base64, and malformed Base64 makes
    /// Convert.FromBase64String throw FormatException.
    /// </summary>
    public Image ReadImage()
    {
      var s = ReadString();
      if (String.IsNullOrEmpty(s))
        return null;
      return Utils.Utils.LoadImageFromMemory(System.Convert.FromBase64String(s));
    }
    public Icon ReadIcon()
    {
      var s = ReadString();
      if (String.IsNullOrEmpty(s))
        return null;
      return Utils.Utils.LoadIconFromMemory(System.Convert.FromBase64String(s));
    }
    /// <summary>
    /// NumberStyles.Any with the invariant culture accepts thousands separators, so "1,000.5" reads
    /// as 1000.5.
    /// </summary>
    public double ReadDouble()
    {
      var str = ReadString();
      double res;
      if (!double.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
        throw new SerializerException(String.Format(Strings.InvalidString, str, typeof(double)), Reader);
      return res;
    }
    public float ReadFloat()
    {
      var str = ReadString();
      float res;
      if (!float.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
        throw new SerializerException(String.Format(Strings.InvalidString, str, typeof(float)), Reader);
      return res;
    }
    /// <summary>
    /// NumberStyles.Any includes a decimal point, so "1.0" parses as 1 while "1.5" fails and
    /// throws.
    /// </summary>
    public int ReadInt()
    {
      var str = ReadString();
      int res;
      if (!int.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res))
        throw new SerializerException(String.Format(Strings.InvalidString, str, typeof(int)), Reader);
      return res;
    }
    public bool ReadBool()
    {
      var str = ReadString();
      bool res;
      if (!Utils.Utils.TryBoolFromString(str, out res))
        throw new SerializerException(String.Format(Strings.InvalidString, str, typeof(bool)), Reader);
      return res;
    }
    public System.Drawing.Color ReadColor()
    {
      return Utils.Utils.ColorFromString(ReadString());
    }
    /// <summary>
    /// Enum.Parse is case-sensitive and also takes numeric text and comma-joined flag names. Every
    /// failure, including null text, is rethrown as a SerializerException.
    /// </summary>
    public object ReadEnum(Type enumType)
    {
      var str = ReadString();
      try
      {
        return Enum.Parse( enumType, str );
      }
      catch
      {
        throw new SerializerException(String.Format(Strings.InvalidString, str, enumType), Reader);
      }
    }
    /// <summary>
    /// The text is split on ',' and each part is parsed as one enum value. Example: "A,B" gives [A,
    /// B], and empty text gives null.
    /// </summary>
    public T[] ReadEnumArray<T>()
    {
      var str = ReadString();
      if (String.IsNullOrEmpty(str))
        return null;
      var strs = str.Split(',');
      T[] res = new T[strs.Length];
      for ( int i=0; i < strs.Length; ++i)
      {
        try
        {
          res[i] = (T)Enum.Parse(typeof(T), strs[i] );
        }
        catch
        {
          throw new SerializerException(String.Format(Strings.InvalidString, strs[i], typeof(T)), Reader);
        }
      }
      return res;
    }

    /// <summary>
    /// Unlike GetTypeByTypeName, an unknown name throws instead of returning null.
    /// </summary>
    public Type ReadType()
    {
      var typeName = ReadString();
      var type = GetTypeByTypeName(typeName);
      if ( type == null )
        throw new SerializerException( string.Format( Strings.InvalidType, typeName ), Reader );
      return type;
    }

    /// <summary>
    /// Only queues the request; the callback receives the value when ResolveReferences runs at the
    /// end of the read.
    /// </summary>
    public void AddRef(string refPath, SetReferenceDelegate setReferenceDelegate )
    {
      _references.Add( new RefInfo( refPath, setReferenceDelegate ));
    }
    public void ReadRef( SetReferenceDelegate setReferenceDelegate )
    {
      var refPath = ReadString();
      AddRef( refPath, setReferenceDelegate );
    }

    /// <summary>
    /// A factory registered in TypeInfoTable takes precedence. Otherwise Activator needs a public
    /// parameterless constructor and throws MissingMethodException without one.
    /// </summary>
    public object CreateObject( Type type )
    {
      var del = TypeInfoTable.GetCreateDelegate(type);
      if ( del != null )
        return del();
      return Activator.CreateInstance( type );
    }

    /// <summary>
    /// Reads into an existing instance. For an attribute value only ISerializableAsString can
    /// accept the text; anything else throws.
    /// </summary>
    public void ReadObject(ISerializable obj)
    {
      if ( _curCustomAttrValue != null )
      {
        var isas = obj as ISerializableAsString;
        if ( isas != null )
        {
          isas.FromString( this, _curCustomAttrValue );
          return;
        }
        else
          throw new SerializerException( Reader );
      }
      using ( GetXmlReaderPosition() )
        ReadObjectInt( obj );
    }
    /// <summary>
    /// The type is chosen in this order: the Type attribute, then objType, then the element name
    /// looked up as a type name. So &lt;Fill Type="X"&gt; reads an X even when objType is given. An
    /// element marked Null="true" is skipped and yields null. Types outside this dispatch chain,
    /// such as float or Color, go through the TypeConverter fallback, as they do in
    /// WriteObjectProp.
    /// </summary>
    public object ReadObject( Type objType )
    {
      using ( GetXmlReaderPosition() )
      {
        if (Reader.NodeType != XmlNodeType.Element && Reader.NodeType != XmlNodeType.Attribute)
          throw new SerializerException(Reader);
        if (_curNullAttr)
        {
          SkipCurrentElement();
          return null;
        }

        Type type;
        if (string.IsNullOrEmpty(_curTypeAttr))
        {
          if (objType != null)
            type = objType;
          else
          {
            type = GetTypeByTypeName( _curElementName );
            if (type == null)
              throw new SerializerException(String.Format(DesignStrings.Utils.TypeNotFound, _curElementName), Reader);
          }
        }
        else
        {
          type = GetTypeByTypeName( _curTypeAttr );
          if (type == null)
            throw new SerializerException(String.Format(DesignStrings.Utils.TypeNotFound, _curTypeAttr), Reader);
        }
        if ( type.GetInterface( s_ISerializableName, false ) != null )
        {
          var res = CreateObject( type ) as ISerializable;
          // Only a factory delegate returning null can reach this branch, since the chosen type
          // implements ISerializable.
          if ( res == null )
            return null;
          if ( _obj == null )
            _obj = res;
          if ( _curNameAttr != null )
          {
            var nsObj = res as INamedSerializable;
            if ( nsObj != null )
              nsObj.Name = _curNameAttr;
          }
          ReadObjectInt( res );
          return res;
        }
        else if (type == typeof(int))
        {
          return ReadInt();
        }
        else if (type == typeof(double))
        {
          return ReadDouble();
        }
        else if (type == typeof(string))
        {
          return ReadString();
        }
        else if (type ==  typeof(bool))
        {
          return ReadBool();
        }
        else if ( type.IsEnum )
        {
          return ReadEnum( type );
        }
        else if ( type == typeof( Blend ))
        {
          return ReadBlend();
        }
        else if ( type == typeof( ColorBlend ))
        {
          return ReadColorBlend();
        }
        else if ( type == typeof( Point ))
        {
          return ReadPoint();
        }
        else if ( typeof( Image ).IsAssignableFrom( type ))
        {
          return ReadImage();
        }
        else
        {
          return ReadObjectInt( type );
        }
      }
    }
    /// <summary>
    /// The type comes entirely from the document: its Type attribute or its element name.
    /// </summary>
    public object ReadObject()
    {
      return ReadObject((Type)null);
    }
    /// <summary>
    /// The order matters: state is reset, the root is located, the default version is set before
    /// ReadAttributes can replace it, CheckDocVersion runs, the tree is read, and references are
    /// resolved last. Write records no Type attribute on the root, so this overload only fits
    /// documents whose root element name is a known type name.
    /// </summary>
    public object Read(XmlReader reader)
    {
      _reader = reader;
      _references.Clear();
      _log.Clear();
      reader.MoveToContent();
      if (reader.NodeType != XmlNodeType.Element)
        throw new SerializerException(Reader);
      _docVersion = GetDefDocVersion();
      _curIsEmptyElement = reader.IsEmptyElement;
      _curElementName = reader.Name;
      _curDepth = reader.Depth;
      ReadAttributes(false);
      CheckDocVersion();
      object res = ReadObject();
      ResolveReferences();
      return res;
    }
    public object Read(Stream stream)
    {
      // With XmlResolver set to null, external DTDs and entities are not fetched. The reader is
      // not closed here, so the stream stays open for the caller.
      XmlTextReader reader = new XmlTextReader(stream) { XmlResolver = null };
      return Read(reader);
    }
    /// <summary>
    /// Reads into a given root, so the root's element name and Type attribute are ignored; its Name
    /// attribute is applied before the object's properties are read.
    /// </summary>
    public void Read(ISerializable obj, XmlReader reader)
    {
      _obj = obj;
      _reader = reader;
      _references.Clear();
      _log.Clear();
      reader.MoveToContent();
      if (reader.NodeType != XmlNodeType.Element)
        throw new SerializerException(Reader);
      _docVersion = GetDefDocVersion();
      _curIsEmptyElement = reader.IsEmptyElement;
      _curElementName = reader.Name;
      _curDepth = reader.Depth;
      ReadAttributes(false);
      CheckDocVersion();
      if (_curNameAttr != null)
      {
        var nsObj = obj as INamedSerializable;
        if (nsObj != null)
          nsObj.Name = _curNameAttr;
      }
      ReadObject(_obj);
      ResolveReferences();
    }
    public void Read(ISerializable obj, Stream stream)
    {
      XmlTextReader reader = new XmlTextReader(stream) { XmlResolver = null };
      Read(obj, reader);
    }
    public void Read(ISerializable obj, string fileName)
    {
      // FileShare.Read lets other readers open the file while it is being loaded.
      using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        Read( obj, fs );
      }
    }
    #endregion

    #region writing
    /// <summary>
    /// These converters mirror the Read* parsers, and the numeric ones use the invariant culture so
    /// output does not depend on the current culture.
    /// </summary>
    string BlendToString(Blend blend)
    {
      return Utils.Utils.BlendToString(blend);
    }
    string ColorBlendToString( ColorBlend blend )
    {
      return Utils.Utils.ColorBlendToString( blend );
    }

    string PointToString(Point point)
    {
      return Utils.Utils.PointToString(point);
    }
    string BoolToString(bool value)
    {
      return Utils.Utils.BoolToString(value);
    }
    string IntToString(int value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture); ;
    }
    string DoubleToString(double value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
    string FloatToString(float value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
    string ColorToString(System.Drawing.Color value)
    {
      return Utils.Utils.ColorToString(value);
    }
    /// <summary>
    /// A null image becomes null text, which WriteElementString writes as an empty element, and
    /// ReadImage turns that back into null.
    /// </summary>
    string ImageToString(Image value)
    {
      if (value == null)
        return null;
      var bytes = Utils.Utils.SaveImageToMemory(value);
      if (bytes == null)
        throw new SerializerException( String.Format( Strings.CanNotWriteImageToStream, value.GetType().Name ), Reader );
      return System.Convert.ToBase64String(bytes);
    }
    string IconToString(Icon value)
    {
      if (value == null)
        return null;
      var bytes = Utils.Utils.SaveIconToMemory(value);
      if (bytes == null)
        throw new SerializerException( String.Format(Strings.CanNotWriteIconToStream, value.GetType().Name), Reader);
      return System.Convert.ToBase64String(bytes);
    }
    /// <summary>
    /// Null or empty converter output is rejected, because empty text would read back as null and
    /// not as the value.
    /// </summary>
    string ObjectToString( object o )
    {
      Type type = o.GetType();
      var tc = System.ComponentModel.TypeDescriptor.GetConverter(type);
      if (tc == null || !tc.CanConvertTo( typeof(string) ))
        throw new SerializerException(String.Format(Strings.CanNotConvertToString, type), Reader);
      string res = tc.ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, o, typeof(string)) as string;
      if (string.IsNullOrEmpty(res))
        throw new SerializerException(String.Format(Strings.CanNotConvertToString, type), Reader);
      return res;
    }

    /// <summary>
    /// A null collection is written as an empty element, and an empty one also has no children, so
    /// ReadStrings returns null for both.
    /// </summary>
    public void WriteStringsProp(string propName, IEnumerable<string> value)
    {
      if (value == null)
      {
        Writer.WriteElementString(propName, null);
        return;
      }
      Writer.WriteStartElement(propName);
      int i = 1;
      foreach (var s in value)
      {
        Writer.WriteElementString("Item", s);
        ++i;
      }
      Writer.WriteEndElement();
    }
    /// <summary>
    /// A null value writes an empty element with no attributes, which ReadString reads back as ""
    /// and not as null.
    /// </summary>
    public void WriteStringProp(string propName, string value)
    {
      Writer.WriteElementString(propName, value);
    }
    public void WriteBlendProp(string propName, Blend value)
    {
      Writer.WriteElementString( propName, BlendToString( value ));
    }
    public void WriteColorBlendProp(string propName, ColorBlend value)
    {
      Writer.WriteElementString(propName, ColorBlendToString(value));
    }
    public void WritePointProp(string propName, Point value)
    {
      Writer.WriteElementString(propName, PointToString(value));
    }
    public void WritePaddingProp(string propName, System.Windows.Forms.Padding value)
    {
      Writer.WriteElementString(propName, Utils.Utils.PaddingToString( value ));
    }
    public void WriteFontProp(string propName, ThemeFont value)
    {
      Writer.WriteElementString(propName, value.ToString());
    }
    public void WriteIntProp(string propName, int value)
    {
      WriteStringProp(propName, IntToString(value));
    }
    public void WriteDoubleProp(string propName, double value)
    {
      WriteStringProp(propName, DoubleToString(value));
    }
    public void WriteFloatProp(string propName, float value)
    {
      WriteStringProp(propName, FloatToString(value));
    }
    public void WriteBoolProp(string propName, bool value)
    {
      WriteStringProp(propName, BoolToString(value));
    }
    public void WriteColorProp(string propName, Color value)
    {
      WriteStringProp(propName, ColorToString(value));
    }
    /// <summary>
    /// ToString gives the member name, or comma-joined names for combined flags, which ReadEnum's
    /// Enum.Parse accepts.
    /// </summary>
    public void WriteEnumProp<T>(string propName, T value)
      where T : struct
    {
      WriteStringProp(propName, value.ToString());
    }
    /// <summary>
    /// Values are joined with ',' with no spaces, so [A, B] is written as "A,B". Null and empty
    /// arrays both write "" and read back as null.
    /// </summary>
    public void WriteEnumArrayProp<T>(string propName, T[] value)
      where T : struct
    {
      if (value == null || value.Length == 0)
      {
        WriteStringProp(propName, string.Empty);
        return;
      }
      System.Text.StringBuilder sb = new System.Text.StringBuilder(value[0].ToString());
      for (int i = 1; i < value.Length; ++i)
      {
        sb.Append(",");
        sb.Append(value[i].ToString());
      }
      WriteStringProp(propName, sb.ToString());
    }
    public void WriteImageProp(string propName, Image value)
    {
      WriteStringProp( propName, ImageToString( value ));
    }
    public void WriteIconProp(string propName, Icon value)
    {
      WriteStringProp(propName, IconToString(value));
    }
    /// <summary>
    /// The path comes from the subclass and is read back by ReadRef, which queues it for
    /// resolution.
    /// </summary>
    public void WriteRefProp(string propName, object refValue)
    {
      WriteStringProp(propName, GetReferencePath(refValue));
    }
    /// <summary>
    /// A null value has no type name to use as element name, so it needs propName and is marked
    /// Null="true". Otherwise the element is named propName or, if that is empty, the value's type
    /// name; Type is written only for a named element with writeType set. All attributes are
    /// written before any content, as XmlWriter requires.
    /// </summary>
    void WriteObjectProp(string propName, object value, bool writeType, C1ThemeVersion docVersion)
    {
      if (value == null)
      {
        if (string.IsNullOrEmpty(propName))
          throw new InvalidOperationException();
        Writer.WriteStartElement(propName);
        if (docVersion != null)
          Writer.WriteAttributeString(c_DocVersionAttrName, docVersion.ToString());
        Writer.WriteAttributeString(c_NullAttrName, "true");
        Writer.WriteEndElement();
      }
      else
      {
        Type type = value.GetType();
        string typeName = GetTypeNameByType(type);
        if (string.IsNullOrEmpty(propName))
          Writer.WriteStartElement(typeName);
        else
        {
          Writer.WriteStartElement(propName);
          if (writeType)
            Writer.WriteAttributeString(c_TypeAttrName, typeName);
        }
        if (docVersion != null)
          Writer.WriteAttributeString(c_DocVersionAttrName, docVersion.ToString());
        var nsObj = value as INamedSerializable;
        if (nsObj != null)
          Writer.WriteAttributeString(c_NameAttrName, nsObj.Name);
        var cs = value as ISerializable;
        if (cs != null)
        {
          // A string form is preferred when the value gives one; a null string falls back to the
          // object's Write callback.
          var isiv = cs as ISerializableAsString;
          if (isiv != null)
          {
            var s = isiv.ToString(this);
            if (s != null)
              Writer.WriteString(s);
            else
              cs.Write(this);
          }
          else
            cs.Write(this);
        }
        else
        {
          string res = null;
          if (type == typeof(int))
          {
            res = IntToString( (int)value );
          }
          else if (type == typeof(double))
          {
            res = DoubleToString((double)value );
          }
          else if (type == typeof(string))
          {
            res = (string)value;
          }
          else if (type == typeof(bool))
          {
            res = BoolToString( (bool)value );
          }
          else if (type.IsEnum)
          {
            res = value.ToString();
          }
          else if (type == typeof(Blend))
          {
            res = BlendToString((Blend)value);
          }
          else if (type == typeof(ColorBlend))
          {
            res = ColorBlendToString((ColorBlend)value);
          }
          else if (type == typeof(Point))
          {
            res = PointToString((Point)value);
          }
          else if (typeof(Image).IsAssignableFrom( type ))
          {
            res = ImageToString( (Image)value );
          }
          else
            res = ObjectToString( value );
          Writer.WriteString( res );
        }
        Writer.WriteEndElement();
      }
    }
    public void WriteObjectProp(string propName, object value, bool writeType)
    {
      WriteObjectProp(propName, value, writeType, null);
    }
    /// <summary>
    /// The root is written with writeType false, so its type is not recorded in a Type attribute.
    /// Flush pushes the output through, but the writer is left open and stays the caller's.
    /// </summary>
    public void Write(string name, ISerializable obj, XmlWriter writer, C1ThemeVersion docVersion)
    {
      _obj = obj;
      _writer = writer;
      _docVersion = docVersion;
      _log.Clear();
      Writer.WriteStartDocument();
      WriteObjectProp(name, obj, false, docVersion);
      Writer.WriteEndDocument();
      Writer.Flush();
    }
    public void Write(string name, ISerializable obj, Stream stream, C1ThemeVersion docVersion)
    {
      XmlWriter writer = CreateXmlWriter(stream);
      Write(name, obj, writer, docVersion);
    }
    public void Write(string name, ISerializable obj, string fileName, C1ThemeVersion docVersion)
    {
      // FileMode.Create truncates any existing file before writing.
      using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
      {
        Write( name, obj, fs, docVersion );
      }
    }

    public void Write(string name, ISerializable obj, XmlWriter writer)
    {
      Write(name, obj, writer, null);
    }
    public void Write(string name, ISerializable obj, Stream stream)
    {
      Write(name, obj, stream, null);
    }
    public void Write(string name, ISerializable obj, string fileName)
    {
      Write( name, obj, fileName, null );
    }
    #endregion

    /// <summary>
    /// Returns false when no handler is attached or none set RefResolved. All handlers share one
    /// args instance, so the values left by the last one to set them are returned.
    /// </summary>
    public bool GetReference(object dest, string refPath, out object r)
    {
      if (_resolveReference == null)
      {
        r = null;
        return false;
      }
      var args = new ResolveReferenceEventArgs(dest, refPath);
      _resolveReference( this, args );
      r = args.Ref;
      return args.RefResolved;
    }
    /// <summary>
    /// While an attribute value is being read there is nothing in the XML to skip, so clearing the
    /// value marks it as used. An empty element has no end tag to find. Otherwise the loop tests
    /// before reading, so a reader already on the matching EndElement stays there. If no match is
    /// found, it stops silently at end of input.
    /// </summary>
    public void SkipToEndElement(string name, int depth)
    {
      if (_curCustomAttrValue != null)
      {
        _curCustomAttrValue = null;
        return;
      }
      if (_curDepth == depth && _curIsEmptyElement)
        return;
      if ( Reader.Depth == depth && Reader.IsEmptyElement )
        return;
      do
      {
        if (Reader.Depth == depth && Reader.NodeType == System.Xml.XmlNodeType.EndElement && Reader.Name == name)
          break;
      }
      while (Read());
    }

    public void SkipCurrentElement()
    {
      SkipToEndElement(_curElementName, _curDepth);
    }
    /// <summary>
    /// Line and position are only recorded when the reader is an XmlTextReader, as created by the
    /// Stream and file overloads.
    /// </summary>
    public SerializerLogItem AddLog(string category, string source, string message)
    {
      var res = new SerializerLogItem() { Category = category, Source = source, Message = message };
      var xmlReader = _reader as System.Xml.XmlTextReader;
      if ( xmlReader != null )
      {
        res.XmlLineNumber = xmlReader.LineNumber;
        res.XmlLinePosition = xmlReader.LinePosition;
      }
      _log.Add( res );
      return res;
    }
    public SerializerLogItem AddLog( string category, string source, string messageFormat, params object[] messageArgs )
    {
      return AddLog( category, source, string.Format( messageFormat, messageArgs ) );
    }

    #region properties
    /// <summary>
    /// Returns null here; type names, lookups and factories depend on a subclass overriding it.
    /// </summary>
    public virtual TypeInfoTable TypeInfoTable
    {
      get { return null; }
    }

    /// <summary>
    /// The live dictionary is returned, not a copy, and its contents change on the next Read().
    /// </summary>
    public Dictionary<string, string> CurrentNodeAttrs
    {
      get { return _curAttrs; }
    }
    public XmlWriter Writer
    {
      get { return _writer; }
    }

    public XmlReader Reader
    {
      get { return _reader; }
    }

    public string ReaderName
    {
      get { return _reader.Name; }
    }

    public ISerializable Obj
    {
      get { return _obj; }
    }

    /// <summary>
    /// After a read this is the root's DocVersion or the default; after a write it is the version
    /// passed in, which may be null.
    /// </summary>
    public C1ThemeVersion DocVersion
    {
      get { return _docVersion; }
    }
    public SerializerLog Log
    {
      get { return _log; }
    }
    #endregion
    #region static
    /// <summary>
    /// Writes UTF-8 with elements indented by two spaces.
    /// </summary>
    public static System.Xml.XmlWriter CreateXmlWriter(Stream stream)
    {
      return new XmlTextWriter(stream, System.Text.Encoding.UTF8) { Formatting = System.Xml.Formatting.Indented, Indentation = 2 };
    }
    #endregion
    #region events
    /// <summary>
    /// Handlers are stored in the private field so that GetReference can check for none and invoke
    /// them directly.
    /// </summary>
    public event ResolveReferenceDelegate ResolveReference
    {
      add { _resolveReference += value; }
      remove { _resolveReference -= value; }
    }
    #endregion
  }
}
