/*
 * Captures a snapshot of the display, measurement and version settings of the running process and
 * stores it in a form that can be written out and read back. Initialize fills every field from the
 * screen, from GraphicsUtils, from static members of C1PrintDocument and from the environment. The
 * getters only return the stored fields. The native Serialize and Deserialize methods move the
 * same thirteen fields in one fixed order. The XmlAttribute marks name each field for XML
 * serialization.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;
using C1.TalreNex.Serialization;
using SmartAssembly.Attributes;

namespace C1.TalreNex
{
  [Obfuscation(Exclude = true, ApplyToMembers = false)]
  [DoNotObfuscate]
  internal class SystemInfo : IC1NativeSerializable
  {
    /// <summary>
    /// A new instance holds zeros, nulls and an empty Rectangle until Initialize or native
    /// deserialization fills these fields.
    /// </summary>
    [XmlAttribute("ScreenCount")]
    private int _screenCount;

    [XmlAttribute("LogicalDpiX")]
    private float _logicalDpiX;

    [XmlAttribute("LogicalDpiY")]
    private float _logicalDpiY;

    [XmlAttribute("PhysicalDpiX")]
    private float _physicalDpiX;

    [XmlAttribute("PhysicalDpiY")]
    private float _physicalDpiY;

    [XmlAttribute("PrimaryScreenBounds")]
    private System.Drawing.Rectangle _primaryScreenBounds;

    [XmlAttribute("MeasurementDevice")]
    private MeasurementDeviceEnum _measurementDevice;

    [XmlAttribute("MeasurementPrinterName")]
    private string _measurementPrinterName;

    [XmlAttribute("MeasurementDpi")]
    private float _measurementDpi;

    [XmlAttribute("DocumentFormatVersion")]
    private string _documentFormatVersion;

    [XmlAttribute("AssemblyVersion")]
    private string _assemblyVersion;

    [XmlAttribute("Culture")]
    private string _culture;

    [XmlAttribute("OSVersion")]
    private string _osVersion;

    /// <summary>
    /// Constructor
    /// </summary>
    public SystemInfo()
    {
    }

    /// <summary>
    /// Call this before serializing a fresh instance, or the defaults above are written instead of
    /// real values.
    /// </summary>
    public void Initialize()
    {
      // Counts all attached monitors, not only the primary one.
      _screenCount = Screen.AllScreens.Length;
      _logicalDpiX = GraphicsUtils.ScreenDpiX;
      _logicalDpiY = GraphicsUtils.ScreenDpiY;
      _physicalDpiX = GraphicsUtils.RealDpiX;
      _physicalDpiY = GraphicsUtils.RealDpiY;
      _primaryScreenBounds = Screen.PrimaryScreen.Bounds;

      // These come from static members of C1PrintDocument, so they reflect the process-wide
      // measurement settings at the moment of the call.
      _measurementPrinterName = C1PrintDocument.MeasurementPrinterName;
      _measurementDpi = C1PrintDocument.MeasurementDpi;
      _measurementDevice = C1PrintDocument.MeasurementDevice;
      _documentFormatVersion = C1PrintDocument.DocumentFormatVersion;
      _assemblyVersion = C1PrintDocument.FormatVersion.AssemblyVersion.ToString();
      _culture = Application.CurrentCulture.ToString();
      _osVersion = Environment.OSVersion.VersionString;
    }

    public int ScreenCount
    {
      get
      {
        return _screenCount;
      }
    }

    public float LogicalDpiX
    {
      get
      {
        return _logicalDpiX;
      }
    }

    public float LogicalDpiY
    {
      get
      {
        return _logicalDpiY;
      }
    }

    public float PhysicalDpiX
    {
      get
      {
        return _physicalDpiX;
      }
    }

    public float PhysicalDpiY
    {
      get
      {
        return _physicalDpiY;
      }
    }

    public Rectangle PrimaryScreenBounds
    {
      get
      {
        return _primaryScreenBounds;
      }
    }

    public MeasurementDeviceEnum MeasurementDevice
    {
      get
      {
        return _measurementDevice;
      }
    }

    public string MeasurementPrinterName
    {
      get
      {
        // A missing printer name becomes an empty string, so this getter never returns null.
        if (_measurementPrinterName == null)
          return string.Empty;
        return _measurementPrinterName;
      }
    }

    public float MeasurementDpi
    {
      get
      {
        return _measurementDpi;
      }
    }

    public string MeasurementDeviceDescription
    {
      get
      {
        // The Screen device yields the literal "Screen". Any other device yields the printer name,
        // or an empty string when none was recorded.
        if (_measurementDevice == MeasurementDeviceEnum.Screen)
          return "Screen";
        return MeasurementPrinterName;
      }
    }

    public string DocumentFormatVersion
    {
      get
      {
        return _documentFormatVersion;
      }
    }

    public string AssemblyVersion
    {
      get
      {
        return _assemblyVersion;
      }
    }

    public string Culture
    {
      get
      {
        return _culture;
      }
    }

    public string OSVersion
    {
      get
      {
        return _osVersion;
      }
    }

    /// <summary>
    /// The write order is the format. Deserialize reads the same types in the same order, so any
    /// new field must be added at the same position in both methods. The printer name is written
    /// from the raw field and may be null here.
    /// </summary>
    void IC1NativeSerializable.Serialize(C1WriterBase writer)
    {
      writer.WriteInt(_screenCount);
      writer.WriteFloat(_logicalDpiX);
      writer.WriteFloat(_logicalDpiY);
      writer.WriteFloat(_physicalDpiX);
      writer.WriteFloat(_physicalDpiY);
      writer.WriteRectangle(_primaryScreenBounds);
      writer.WriteEnum((int)_measurementDevice);
      writer.WriteString(_measurementPrinterName);
      writer.WriteFloat(_measurementDpi);
      writer.WriteString(_documentFormatVersion);
      writer.WriteString(_assemblyVersion);
      writer.WriteString(_culture);
      writer.WriteString(_osVersion);
    }

    /// <summary>
    /// Mirrors Serialize step by step. After the last field, ReadEnd is called.
    /// </summary>
    void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
    {
      _screenCount = reader.ReadInt();
      _logicalDpiX = reader.ReadFloat();
      _logicalDpiY = reader.ReadFloat();
      _physicalDpiX = reader.ReadFloat();
      _physicalDpiY = reader.ReadFloat();
      _primaryScreenBounds = reader.ReadRectangle();
      // The integer is cast straight to the enum with no range check, so unknown values are kept
      // as they are.
      _measurementDevice = (MeasurementDeviceEnum)reader.ReadEnum();
      _measurementPrinterName = reader.ReadString();
      _measurementDpi = reader.ReadFloat();
      _documentFormatVersion = reader.ReadString();
      _assemblyVersion = reader.ReadString();
      _culture = reader.ReadString();
      _osVersion = reader.ReadString();
      reader.ReadEnd();
    }
  }
}
