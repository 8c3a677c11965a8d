using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Forms;
using C1.TalreNex.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = false)]
  [DoNotObfuscate]
  internal class TagDateTimeInputParams : TagInputParams
  {
    #region native serialization
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal new const int c_pidFirst = 1001;
    private const int c_pidMinDate = c_pidFirst + 0;
    private const int c_pidMaxDate = c_pidFirst + 1;
    private const int c_pidFormat = c_pidFirst + 2;
    private const int c_pidCustomFormat = c_pidFirst + 3;

    internal override void NS_Serialize(C1WriterBase writer)
    {
      base.NS_Serialize(writer);

      // Each date is written only when it differs from its full-range default, DateTime.MinValue
      // or DateTime.MaxValue.
      writer.WriteDateTimeProp(c_pidMinDate, _minDate, c_DefMinDate);
      writer.WriteDateTimeProp(c_pidMaxDate, _maxDate, c_DefMaxDate);
      writer.WriteEnumProp(c_pidFormat, (int)_format, (int)c_DefFormat);
      writer.WriteStringPropIfNotEmpty(c_pidCustomFormat, _customFormat);
    }

    internal override void NS_DeserializeProp(C1ReaderBase reader)
    {
      switch (reader.PropId)
      {
        case c_pidMinDate:
          _minDate = reader.ReadDateTime();
          break;
        case c_pidMaxDate:
          _maxDate = reader.ReadDateTime();
          break;
        case c_pidFormat:
          _format = (DateTimePickerFormat)reader.ReadEnum();
          break;
        case c_pidCustomFormat:
          _customFormat = reader.ReadString();
          break;
        default:
          base.NS_DeserializeProp(reader);
          break;
      }
    }
    #endregion

    /// <summary>
    /// Readonly fields rather than constants, because a DateTime cannot be a const.
    /// </summary>
    internal static readonly DateTime c_DefMinDate = DateTime.MinValue;
    internal static readonly DateTime c_DefMaxDate = DateTime.MaxValue;
    internal const DateTimePickerFormat c_DefFormat = DateTimePickerFormat.Long;

    [XmlAttribute("MinDate")]
    private DateTime _minDate = c_DefMinDate;

    [XmlAttribute("MaxDate")]
    private DateTime _maxDate = c_DefMaxDate;

    [XmlAttribute("Format")]
    [DefaultValue(c_DefFormat)]
    private DateTimePickerFormat _format = c_DefFormat;

    [XmlAttribute("CustomFormat")]
    private string _customFormat;

    /// <summary>
    /// Initializes a new instance of the <see cref="TagDateTimeInputParams"/> class.
    /// </summary>
    public TagDateTimeInputParams()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TagDateTimeInputParams"/> class.
    /// </summary>
    /// <param name="minDate">The minimal valid date.</param>
    /// <param name="maxDate">The maximal valid date.</param>
    /// <param name="format">Date display format.</param>
    /// <param name="customFormat">Custom date format.</param>
    public TagDateTimeInputParams(DateTime minDate, DateTime maxDate, DateTimePickerFormat format, string customFormat)
      : this(format, customFormat)
    {
      // Dates are stored as given, with no check that the minimum is not later than the maximum.
      _minDate = minDate;
      _maxDate = maxDate;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TagDateTimeInputParams"/> class.
    /// </summary>
    /// <param name="format">Date display format.</param>
    /// <param name="customFormat">Custom date format.</param>
    public TagDateTimeInputParams(DateTimePickerFormat format, string customFormat)
    {
      _format = format;
      _customFormat = customFormat;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeMinDate()
    {
      // Keeps the XML free of the default lower bound.
      return _minDate != c_DefMinDate;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeMaxDate()
    {
      return _maxDate != c_DefMaxDate;
    }

    /// <summary>
    /// Copies the contents of the specified <see cref="TagDateTimeInputParams"/> object to this instance.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(TagInputParams source)
    {
      base.AssignFrom(source);

      TagDateTimeInputParams inputParams = source as TagDateTimeInputParams;
      if (inputParams != null)
      {
        _minDate = inputParams._minDate;
        _maxDate = inputParams._maxDate;
        _format = inputParams._format;
        // The string is copied by reference; strings are immutable, so nothing is shared that can
        // change.
        _customFormat = inputParams._customFormat;
      }
    }

    /// <summary>
    /// Gets ot sets display format if DateTimePickerFormat equals Custom.
    /// </summary>
    public string CustomFormat
    {
      get
      {
        // Null is reported as empty, while the stored null is what serialization skips.
        if (_customFormat == null)
          return string.Empty;
        return _customFormat;
      }
      set
      {
        _customFormat = value;
      }
    }

    /// <summary>
    /// Gets or sets the minimal valid date.
    /// </summary>
    public DateTime MinDate
    {
      get
      {
        return _minDate;
      }
      set
      {
        _minDate = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximal valid date.
    /// </summary>
    public DateTime MaxDate
    {
      get
      {
        return _maxDate;
      }
      set
      {
        _maxDate = value;
      }
    }

    /// <summary>
    /// Gets or sets date display format.
    /// </summary>
    public DateTimePickerFormat Format
    {
      get
      {
        return _format;
      }
      set
      {
        _format = value;
      }
    }
  }
}
