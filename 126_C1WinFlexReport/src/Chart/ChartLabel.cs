/*
 * Defines a chart label that stores its text, name, placement, rotation, 3D plane, style,
 * attachment data and optional image, and raises a change notification whenever one of these
 * values changes. Property setters raise that notification only when the value really changes, and
 * the nested style and attachment-data objects forward their own changes as changes of this label.
 * A label gets its style fallback and its image base path from the labels collection it is
 * attached to. A single static property table, shared by all labels, reads and writes every stored
 * value under a fixed key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Design;
using C1.Win.Interop;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
  public class ChartLabel : ChartRect
  {
    #region prop names
    /// <summary>
    /// These strings are both the serialization keys and the names passed to OnPropertyChanged, so
    /// changing one breaks reading previously saved reports and any listener that checks the name.
    /// </summary>
    const string c_Connected = "Connnected";
    const string c_Name = "Nname";
    const string c_Offset = "Offset";
    const string c_Style = "Style";
    const string c_Text = "Text";
    const string c_AttachMethod = "AttachMethod";
    const string c_AttachMethodData = "AttachMethodData";
    const string c_Compass = "Compass";
    const string c_RotationOverride = "RotationOverride";
    const string c_View3D = "View3D";
    const string c_Image = "Image";
    #endregion

    #region variables of default properties
    /// <summary>
    /// These defaults feed the DefaultValue attributes, the writer calls in the property table and
    /// the IsDefault test, so all three stay consistent only while these constants match the field
    /// initial values below.
    /// </summary>
    private const bool c_DefConnected = false;
    const string c_DefName = "";
    const double c_DefOffset = 0;
    const string c_DefText = "";
    const ChartAttachMethod c_DefAttachMethod = ChartAttachMethod.Coordinate;
    const ChartLabelCompass c_DefCompass = ChartLabelCompass.Auto;
    const int c_DefRotationOverride = 0;
    const ChartLabelView3D c_DefView3D = ChartLabelView3D.None;
    #endregion

    #region data
    bool _connected;
    string _name = "";
    double _offset;
    string _text = "";
    ChartAttachMethod _attachMethod;
    /// <summary>
    /// Initialised to Auto so that a new label matches c_DefCompass and counts as default.
    /// </summary>
    ChartLabelCompass _compass = ChartLabelCompass.Auto;
    int _rotationOverride;
    ChartLabelView3D _view3D;
    ChartStyle _style;
    PictureHolder _image;

    /// <summary>
    /// Set only through the Parent property, which also relinks the style's base style.
    /// </summary>
    ChartLabelsCollection _parent;
    /// <summary>
    /// Readonly so the change handler attached in Init stays with the one instance; copying and
    /// reading fill it in place instead of replacing it.
    /// </summary>
    readonly ChartAttachMethodData _attachMethodData = new ChartAttachMethodData();
    #endregion

    #region constructor
    public ChartLabel()
    {
      Init();
    }

    /// <summary>
    /// The style object is created here and never replaced, so the handler attached here lives for
    /// the whole label.
    /// </summary>
    void Init()
    {
      this.SetDefaultVisible(false);
      _style = new ChartStyle();
      // Any change inside the style is reported as a change of this label's Style property, so
      // listeners on the label see nested edits.
      _style.PropertyChanged += (s, e) => { OnPropertyChanged(c_Style); };
      _attachMethodData.PropertyChanged += (s, e) => { OnPropertyChanged(c_AttachMethodData); };
    }
    #endregion

    #region object model

    internal ChartLabelsCollection Parent
    {
      get { return _parent; }
      // Attaching to a collection makes the collection's DefaultLabelStyle the base style, so
      // values left unset on this label's style fall back to it. Setting null removes that link.
      set
      {
        _parent = value;
        _style.SetBaseStyle(_parent == null ? null : _parent.ChartLabels.DefaultLabelStyle);
      }
    }

    /// <summary>
    /// This property is not used.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public override C1.Win.Interop.Point Location
    {
      get { return base.Location; }
      set { base.Location = value; }
    }

    /// <summary>
    /// Indicates whether a connecting line is drawn to the associated data point.
    /// </summary>
    [DefaultValue(c_DefConnected), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.Connected", "Indicates whether a connecting line is drawn to the associated data point.")]
    public bool Connected
    {
      get { return _connected; }
      set
      {
        // The equality guard means assigning the current value raises no notification; for
        // example, setting Connected to false on a new label does nothing.
        if (_connected == value)
          return;
        _connected = value;
        this.OnPropertyChanged(c_Connected);
      }
    }

    /// <summary>
    /// The label name.
    /// </summary>
    [DefaultValue(c_DefName), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.Name", "The label name.")]
    public string Name
    {
      get { return _name; }
      set
      {
        if (_name == value)
          return;
        _name = value;
        this.OnPropertyChanged(c_Name);
      }
    }

    /// <summary>
    /// The offset distance from the associated data point in twips.
    /// </summary>
    [DefaultValue(c_DefOffset), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [TypeConverter(typeof(PageUnitConverter))]
    [C1Description("ChartLabel.Offset", "The offset distance from the associated data point in twips.")]
    public double Offset
    {
      get { return _offset; }
      set
      {
        // The comparison is exact on doubles, so even a tiny difference counts as a change and
        // raises a notification.
        if (_offset == value)
          return;
        _offset = value;
        this.OnPropertyChanged(c_Offset);
      }
    }

    /// <summary>
    /// The label text.
    /// </summary>
    [DefaultValue(c_DefText), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.Text", "The label text.")]
    public string Text
    {
      get { return _text; }
      set
      {
        if (_text == value)
          return;
        _text = value;
        this.OnPropertyChanged(c_Text);
      }
    }

    /// <summary>
    /// The label attachment method.
    /// </summary>
    [DefaultValue(c_DefAttachMethod), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.AttachMethod", "The label attachment method.")]
    public ChartAttachMethod AttachMethod
    {
      get { return _attachMethod; }
      set
      {
        if (_attachMethod == value)
          return;
        _attachMethod = value;
        this.OnPropertyChanged(c_AttachMethod);
      }
    }

    /// <summary>
    /// Gets the attachment data for the label.
    /// </summary>
    [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.AttachMethodData", "Gets the attachment data for the label.")]
    public ChartAttachMethodData AttachMethodData
    {
      get { return _attachMethodData; }
    }

    /// <summary>
    /// The designer finds this method through reflection by its exact name, pairing it with
    /// AttachMethodData, so it must keep this name. The property table also calls it to decide
    /// whether to write the data.
    /// </summary>
    [DoNotObfuscate, Obfuscation(Exclude = true)]
    private bool ShouldSerializeAttachMethodData()
    {
      return !_attachMethodData.IsDefault;
    }

    /// <summary>
    /// The position of the label relative to its specified location.
    /// </summary>
    [DefaultValue(c_DefCompass), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.Compass", "The position of the label relative to its specified location.")]
    public ChartLabelCompass Compass
    {
      get { return _compass; }
      set
      {
        if (_compass == value)
          return;
        _compass = value;
        this.OnPropertyChanged(c_Compass);
      }
    }

    /// <summary>
    /// The rotation angle of the label, in degrees. Overrides the Rotation value set in the style.
    /// </summary>
    [DefaultValue(c_DefRotationOverride), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.RotationOverride", "The rotation angle of the label, in degrees. Overrides the Rotation value set in the style.")]
    public int RotationOverride
    {
      get { return _rotationOverride; }
      set
      {
        if (_rotationOverride == value)
          return;
        _rotationOverride = value;
        this.OnPropertyChanged(c_RotationOverride);
      }
    }

    /// <summary>
    /// The 3D-View plane of a label of a 3D chart.
    /// </summary>
    [DefaultValue(c_DefView3D), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.View3D", "The 3D-View plane of a label of a 3D chart.")]
    public ChartLabelView3D View3D
    {
      get { return _view3D; }
      set
      {
        if (_view3D == value)
          return;
        _view3D = value;
        this.OnPropertyChanged(c_View3D);
      }
    }

    /// <summary>
    /// The style of the label.
    /// </summary>
    [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.Style", "The style of the label.")]
    public ChartStyle Style
    {
      get { return _style; }
    }

    [DoNotObfuscate, Obfuscation(Exclude = true)]
    private bool ShouldSerializeStyle()
    {
      // The style counts as default when none of its own values are set, so an untouched style is
      // neither shown as modified nor written out.
      return !_style.IsDefault;
    }

    /// <summary>
    /// The label's image
    /// </summary>
    [DefaultValue(null), NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
    [C1Description("ChartLabel.Image", "The label's image")]
    public object Image
    {
      get { return _image; }
      set
      {
        // Returns early when the new value is the same picture as the current one, so no new
        // holder is built and no notification is raised.
        if (PictureHolder.IsSameAs(_image, value))
          return;

        // The owning report supplies the base path used to build the picture holder; when the
        // label has no parent, a null report is passed. Attaching the label before setting Image
        // therefore affects how the picture is resolved.
        var report = _parent == null ? null : _parent.ChartLabels.Chart.ParentReport;
        _image = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(report));
        this.OnPropertyChanged(c_Image);
      }
    }

    #endregion

    #region common
    /// <summary>
    /// Gets detailed information about an object.
    /// </summary>
    public override string ToString()
    {
      // A null or empty name falls back to the base text.
      if (String.IsNullOrEmpty(_name))
        return base.ToString();
      return _name;
    }

    internal override bool IsDefault
    {
      get
      {
        // True only when every own field equals its default constant, the style and attachment
        // data are default and there is no image, on top of the base class test.
        return
          base.IsDefault &&
          _connected == c_DefConnected &&
          _name == c_DefName &&
          _offset == c_DefOffset &&
          _style.IsDefault &&
          _text == c_DefText &&
          _attachMethod == c_DefAttachMethod &&
          _compass == c_DefCompass &&
          _rotationOverride == c_DefRotationOverride &&
          _view3D == c_DefView3D &&
          _attachMethodData.IsDefault &&
          _image == null;
      }
    }

    /// <summary>
    /// Copies the properties of the specified object to this label.
    /// </summary>
    public override void AssignFrom(ChartObject source)
    {
      // The base part is always copied; when the source is not a ChartLabel, the method stops
      // after that.
      base.AssignFrom(source);
      ChartLabel sourceCL = source as ChartLabel;
      if (sourceCL == null) return;
      // Fields are written directly, so none of the setters' change notifications are raised for
      // these values.
      _connected = sourceCL._connected;
      _name = sourceCL._name;
      _offset = sourceCL._offset;
      _text = sourceCL._text;
      _attachMethod = sourceCL._attachMethod;
      _compass = sourceCL._compass;
      _rotationOverride = sourceCL._rotationOverride;
      _view3D = sourceCL._view3D;
      // Style and attachment data are copied into the existing objects rather than replaced, which
      // keeps their change handlers and the style's base-style link.
      _style.AssignFrom(sourceCL._style);
      _attachMethodData.AssignFrom(sourceCL._attachMethodData);

      // PictureHolder.Assign updates the field through ref, so this label's image field ends up
      // holding the source's image or null.
      PictureHolder.Assign(ref _image, sourceCL._image);
    }
    #endregion

    #region IC1Serializable interface
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    /// <summary>
    /// Built once and shared by all labels; it maps each key to a writer and a reader delegate.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable : PropsTable<ChartLabel>
    {
      public PropsTable()
      {
        // Each writer passes the default constant along with the value, and the reader restores
        // the field directly without raising a change notification.
        RegisterProp(c_Connected,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteBool(c_Connected, o._connected, c_DefConnected); },
          delegate(C1ReaderBase r, ChartLabel o) { o._connected = r.ReadBool(); });

        // Name and text are written only when they are neither null nor empty; when the key is
        // absent, the field keeps its current value.
        RegisterProp(c_Name,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteIfNotNullOrEmpty(c_Name, o._name); },
          delegate(C1ReaderBase r, ChartLabel o) { o._name = r.ReadString(); });

        RegisterProp(c_Text,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteIfNotNullOrEmpty(c_Text, o._text); },
          delegate(C1ReaderBase r, ChartLabel o) { o._text = r.ReadString(); });

        RegisterProp(c_AttachMethod,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteEnum(c_AttachMethod, o._attachMethod, c_DefAttachMethod); },
          delegate(C1ReaderBase r, ChartLabel o) { o._attachMethod = r.ReadEnum<ChartAttachMethod>(); });

        RegisterProp(c_Compass,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteEnum(c_Compass, o._compass, c_DefCompass); },
          delegate(C1ReaderBase r, ChartLabel o) { o._compass = r.ReadEnum<ChartLabelCompass>(); });

        RegisterProp(c_Offset,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteDouble(c_Offset, o._offset, c_DefOffset); },
          delegate(C1ReaderBase r, ChartLabel o) { o._offset = r.ReadDouble(); });

        RegisterProp(c_RotationOverride,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteInt(c_RotationOverride, o._rotationOverride, c_DefRotationOverride); },
          delegate(C1ReaderBase r, ChartLabel o) { o._rotationOverride = r.ReadInt(); });

        RegisterProp(c_View3D,
          delegate(C1WriterBase w, ChartLabel o) { w.WriteEnum(c_View3D, o._view3D, c_DefView3D); },
          delegate(C1ReaderBase r, ChartLabel o) { o._view3D = r.ReadEnum<ChartLabelView3D>(); });

        // The style is read into the existing object, so its forwarding handler and base style
        // remain attached after loading.
        RegisterProp(c_Style,
          delegate(C1WriterBase w, ChartLabel o) { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style, false, false); },
          delegate(C1ReaderBase r, ChartLabel o) { r.ReadObject(o._style, null); });

        // Written only when ShouldSerializeAttachMethodData reports non-default data, and read
        // into the existing readonly instance.
        RegisterProp(c_AttachMethodData,
          delegate(C1WriterBase w, ChartLabel o) { if (o.ShouldSerializeAttachMethodData()) w.WriteObject(c_AttachMethodData, o._attachMethodData, false, false); },
          delegate(C1ReaderBase r, ChartLabel o) { r.ReadObject(o._attachMethodData, null); });

        // Nothing is written when there is no image. On reading, a new empty holder is created,
        // filled from the stream and then stored, replacing any previous image.
        RegisterProp(c_Image,
         delegate(C1WriterBase w, ChartLabel o) { if (o._image != null) w.WriteObject(c_Image, o._image, false, false); },
         delegate(C1ReaderBase r, ChartLabel o) { var img = PictureHolder.FromObject(null, null); r.ReadObject(img, null); o._image = img; });
      }
    }
    #endregion
  }
}
