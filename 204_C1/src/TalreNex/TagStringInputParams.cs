using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = false)]
  [DoNotObfuscate]
  internal class TagStringInputParams : TagInputParams
  {
    #region native serialization
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal new const int c_pidFirst = 1001;
    private const int c_pidMaxLength = c_pidFirst + 0;

    internal override void NS_Serialize(C1WriterBase writer)
    {
      base.NS_Serialize(writer);
      // Written only when it differs from 32767.
      writer.WriteIntProp(c_pidMaxLength, _maxLength, c_DefMaxLength);
    }

    internal override void NS_DeserializeProp(C1ReaderBase reader)
    {
      switch(reader.PropId)
      {
        case c_pidMaxLength:
          _maxLength = reader.ReadInt();
          break;
        default:
          base.NS_DeserializeProp(reader);
          break;
      }
    }
    #endregion

    /// <summary>
    /// Indicates default value for MaxLength property.
    /// </summary>
    internal const int c_DefMaxLength = 32767;

    [XmlAttribute("MaxLength")]
    [DefaultValue(c_DefMaxLength)]
    private int _maxLength = c_DefMaxLength;

    /// <summary>
    /// Initializes a new instance of the <see cref="TagStringInputParams"/> class.
    /// </summary>
    public TagStringInputParams()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TagStringInputParams"/> class.
    /// </summary>
    /// <param name="maxLength">Maximum number of chars in tag value.</param>
    public TagStringInputParams(int maxLength) : this()
    {
      // The value is stored as given, with no range check.
      _maxLength = maxLength;
    }

    /// <summary>
    /// Copies the contents of the specified <see cref="TagStringInputParams"/> object to this instance.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(TagInputParams source)
    {
      base.AssignFrom(source);

      // A source of another params type copies nothing at this level.
      TagStringInputParams inputParams = source as TagStringInputParams;
      if (inputParams != null)
      {
        _maxLength = inputParams._maxLength;
      }
    }

    /// <summary>
    /// Gets or sets maximum number of chars in tag value.
    /// </summary>
    public int MaxLength
    {
      get
      {
        return _maxLength;
      }
      set
      {
        _maxLength = value;
      }
    }
  }
}
