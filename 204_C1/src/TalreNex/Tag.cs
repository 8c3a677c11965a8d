using System;
using System.ComponentModel;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  /// <summary>
  /// Represents tag, i.e. some
  /// string variable with name in format [name] which can be used in text fields.
  /// Tag can contain user defined value (instance of type object) or can be calculated.
  /// </summary>
  [TypeConverter(typeof(TagConverter))]
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  [DoNotObfuscateType]
  internal class Tag : TagBase
  {
    // user defined value
    [XmlElement("Value")]
    [C1CheckSerializable]
    [C1TypeSerialization]
    [C1IgnoreDeserializeError]
    private object _value;

    // short summary about meaning of the tag
    [XmlAttribute("Description")]
    private string _description;

    // flags
    [XmlAttribute("Flags")]
    [DefaultValue(c_DefFlags)]
    private byte _flags = c_DefFlags;

    // type of the tag (can be null, if not set)
    private Type _type;

    // optional input parameters
    [XmlElement("InputParams")]
    [C1IgnoreDeserializeError]
    [C1CheckSerializable]
    [C1TypeSerialization]
    private TagInputParams _inputParams;

    /// <summary>
    /// Level flag constants
    /// </summary>
    // If true, the tag is shown in user's code in Tag dialog
    internal const byte c_flgShowInDialog = 1;
    // If true, the Calculated event handler is called in viewer and the obtained value is assigned to the Value field
    internal const byte c_flgCalculated = 2;
    // If true, the value is not serialized
    internal const byte c_flgNotSerializeValue = 4;
    // default flags
    internal const byte c_DefFlags = c_flgShowInDialog;

    #region native serialization
    /// <summary>
    /// Ids start at 1001 to stay clear of base-class property ids; each id is part of the stored
    /// format, so existing numbers must not change.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal new const int c_pidFirst = 1001;
    private const int c_pidValue = c_pidFirst + 0;
    private const int c_pidDescription = c_pidFirst + 1;
    private const int c_pidFlags = c_pidFirst + 2;
    private const int c_pidType = c_pidFirst + 3;
    private const int c_pidInputParams = c_pidFirst + 4;

    /// <summary>
    /// Base properties are written first, then this class's, each identified by id so that default
    /// or empty values can be omitted.
    /// </summary>
    internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
    {
      base.NS_Serialize(writer);
      
      if (SerializeValue)
        writer.WriteObjectPropIfNotNull(c_pidValue, _value, false);
      writer.WriteStringPropIfNotEmpty(c_pidDescription, _description);
      // Written only when the flags differ from the default value, so a tag with default flags
      // stores nothing here.
      writer.WriteByteProp(c_pidFlags, _flags, c_DefFlags);
      writer.WriteTypePropIfNotNull(c_pidType, _type);
      writer.WriteObjectPropIfNotNull(c_pidInputParams, _inputParams, false, true);
    }

    /// <summary>
    /// Unknown ids fall through to the base class, so the ids handled here must not overlap the
    /// base range.
    /// </summary>
    internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
    {
      switch (reader.PropId)
      {
        case c_pidValue:
          // The value is read back regardless of the SerializeValue flag, which only governs
          // writing.
          _value = reader.ReadObject();
          break;
        case c_pidDescription:
          _description = reader.ReadString();
          break;
        case c_pidFlags:
          _flags = reader.ReadByte();
          break;
        case c_pidType:
          _type = reader.ReadType();
          break;
        case c_pidInputParams:
          // The existing instance is passed in, so the reader may fill it instead of creating a
          // new one.
          _inputParams = (TagInputParams)reader.ReadObject(_inputParams);
          break;
        default:
          base.NS_DeserializeProp(reader);
          break;
      }
    }
    #endregion
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Tag"/> class.
    /// </summary>
    internal Tag()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Tag"/> class.
    /// </summary>
    /// <param name="name">Name of tag.</param>
    /// <param name="value">Value of tag.</param>
    public Tag(string name, object value)
      : this(name, value, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Tag"/> class.
    /// </summary>
    /// <param name="name">Tag name.</param>
    public Tag(string name)
      : this(name, null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Tag"/> class.
    /// </summary>
    /// <param name="name">Name of tag.</param>
    /// <param name="value">Value of tag.</param>
    /// <param name="type">Type of tag.</param>
    public Tag(string name, object value, Type type)
    {
      // Assigned through the property so SetName's null and empty check applies.
      Name = name;
      _value = value;
      _type = type;
    }

    /// <summary>
    /// Returns the string containing the underlying value of type tag.
    /// </summary>
    [XmlAttribute("Type")]
    private string SerializeType
    {
      get
      {
        // Null type is omitted from XML rather than written as an empty name.
        if (_type == null)
          return null;
        return SerializerBase.GetAssemblyQualifiedTypeName(_type);
      }
      set
      {
        // A type name that cannot be resolved leaves the type as whatever FindType returns.
        _type = Utils.FindType(value);
      }
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeValue()
    {
      // XML omits the value when it is null or when the tag is flagged not to serialize its value.
      return _value != null && SerializeValue;
    }

    /// <summary>
    /// Overrides the base method.
    /// </summary>
    /// <param name="newName">New name of tag.</param>
    protected override void SetName(string newName)
    {
      // Rejects null and empty names; otherwise the base class's rules apply.
      if (newName == null || newName.Length == 0)
        throw new Exception("Name of tag can't be null or empty.");
      base.SetName(newName);
    }

    /// <summary>
    /// Assigns the state of the specified <see cref="NamedCollectionItem"/>
    /// object to this <see cref="Tag"/> object.
    /// </summary>
    /// <param name="source">Source object to assign.</param>
    public override void AssignFrom(NamedCollectionItem source)
    {
      // A non-Tag source leaves this tag unchanged.
      Tag tag = source as Tag;
      if (tag != null)
      {
        _value = tag._value;
        _description = tag._description;
        _flags = tag._flags;
        _type = tag._type;
        // Input params are cloned so the two tags do not share them; the value itself is copied by
        // reference.
        _inputParams = tag._inputParams != null ? tag._inputParams.Clone() : null;
      }
    }

    /// <summary>
    /// Gets or sets if the value of this tag is serialized.
    /// </summary>
    public bool SerializeValue
    {
      get
      {
        return !Utils.GetFlag(_flags, c_flgNotSerializeValue);
      }
      set
      {
        // Stored inverted: the flag is set when the value is not serialized, so the default flags
        // mean the value is serialized.
        Utils.SetFlag(ref _flags, c_flgNotSerializeValue, !value);
      }
    }

    /// <summary>
    /// Gets or sets if user defined dialog should show this tag.
    /// </summary>
    public bool ShowInDialog
    {
      get
      {
        return Utils.GetFlag(_flags, c_flgShowInDialog);
      }
      set
      {
        Utils.SetFlag(ref _flags, c_flgShowInDialog, value);
      }
    }

    /// <summary>
    /// Determines if viewer should call Calculated event and assign 
    /// result to Value.
    /// </summary>
    public bool Calculated
    {
      get
      {
        return Utils.GetFlag(_flags, c_flgCalculated);
      }
      set
      {
        Utils.SetFlag(ref _flags, c_flgCalculated, value);
      }
    }

    /// <summary>
    /// Gets or sets short info about tag. Can be shown in user defined dialog.
    /// </summary>
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
      }
    }

    /// <summary>
    /// Gets or sets type of tag value.
    /// </summary>
    [Browsable(false)]
    public Type Type
    {
      get
      {
        return _type;
      }
      set
      {
        _type = value;
      }
    }

    /// <summary>
    /// Gets or sets value of variable. 
    /// </summary>
    [TypeConverter(typeof(TagValueConverter))]
    public override object Value
    {
      get
      {
        return _value;
      }
      set
      {
        _value = value;
      }
    }

    /// <summary>
    /// Gets or sets optional dialog parameters.
    /// </summary>
    [Browsable(false)]
    public TagInputParams InputParams
    {
      get
      {
        return _inputParams;
      }
      set
      {
        _inputParams = value;
      }
    }

    /// <summary>
    /// Lets designers generate code with the (name, value) constructor; the description, flags,
    /// type and input params are not included.
    /// </summary>
    public class TagConverter : TypeConverter
    {
      public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
      {
        if (type == typeof(InstanceDescriptor))
          return true;
        // String conversion is refused so a tag is not edited as a plain string.
        if (type == typeof(string))
          return false;
        return base.CanConvertTo(context, type);
      }

      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
      {
        if (type == typeof(InstanceDescriptor))
        {
          ConstructorInfo ci = typeof(Tag).GetConstructor(new Type[] { typeof(string), typeof(object) });
          if (ci != null)
          {
            Tag tag = (Tag)value;
            return new InstanceDescriptor(ci, new object[] { tag.Name, tag.Value });
          }
        }
        return base.ConvertTo(context, culture, value, type);
      }
    }

    public class TagValueConverter : StringConverter
    {
      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
        // An empty string entered in a property grid becomes null, which clears the value.
        if (value is string && ((string)value).Length == 0)
          return null;
        return base.ConvertFrom(context, culture, value);
      }
    }
  }
}
