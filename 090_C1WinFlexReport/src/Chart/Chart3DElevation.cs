/*
 * Holds a chart group's 3D elevation settings: the DepthCur and DropLines scatter flags, the
 * meshed and shaded flags, four mesh and shading colors, and data transparency. Each setter stores
 * a new value only when it differs, then raises OnPropertyChanged with the property's
 * serialization name. The colors have no DefaultValue attribute, so paired ShouldSerialize and
 * Reset methods give the designer their defaults. A single static PropsTable maps each name to a
 * write and a read delegate over the private fields. IsDefault and AssignFrom cover the same nine
 * values, so a new property must be added to all of them.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.Document.Serialization;
using C1.Win.Interop;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// A strong-typed class holding properties of the 3D chart elevation.
  /// </summary>
  public class Chart3DElevation : ChartObject
  {
    #region Constructor
    /// <summary>
    /// Internal, so instances are created only inside this assembly, each tied to the Chart3DGroup
    /// passed in. That reference is kept for the object's lifetime, because AssignFrom never
    /// replaces it.
    /// </summary>
    internal Chart3DElevation(Chart3DGroup group)
    {
      _group = group;
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Gets the group object owning this instance.
    /// </summary>
    internal Chart3DGroup Group
    {
      get { return _group; }
    }

    #endregion

    #region Public ChartObject Properties

    /// <summary>
    /// Gets or sets whether a scatter chart's point sizes are dependant upon their distance from the eye.
    /// </summary>
    [C1Description("Chart3DElevation.DepthCur", "Indicates whether a scatter chart's point sizes are dependant upon their distance from the eye.")]
    [DefaultValue(c_DefDepthCur)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool DepthCur
    {
      get { return _depthCur; }
      set
      {
        // Returning early on an equal value means OnPropertyChanged fires only for real changes,
        // so setting DepthCur to false on a fresh instance raises nothing.
        if (_depthCur == value) return;
        _depthCur = value;
        // The change is reported under the same name constant that PropsTable registers as the
        // serialization key, so both use one set of names.
        OnPropertyChanged(c_DepthCur);
      }
    }

    /// <summary>
    /// Gets or sets whether a scatter chart's points should have drop lines.
    /// </summary>
    [C1Description("Chart3DElevation.DropLines", "Indicates whether a scatter chart's points should have drop lines.")]
    [DefaultValue(c_DefDropLines)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool DropLines
    {
      get { return _dropLines; }
      set
      {
        if (_dropLines == value) return;
        _dropLines = value;
        OnPropertyChanged(c_DropLines);
      }
    }

    /// <summary>
    /// Gets or sets whether surface charts are meshed, or whether bars in bar charts are outlined.
    /// </summary>
    [C1Description("Chart3DElevation.IsMeshed", "Indicates whether surface charts are meshed, or whether bars in bar charts are outlined.")]
    [DefaultValue(c_DefIsMeshed)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool IsMeshed
    {
      get { return _isMeshed; }
      set
      {
        if (_isMeshed == value) return;
        _isMeshed = value;
        OnPropertyChanged(c_IsMeshed);
      }
    }

    /// <summary>
    /// Gets or sets whether surface or bar charts use shading.
    /// </summary>
    [C1Description("Chart3DElevation.IsShaded", "Indicates whether surface or bar charts use shading.")]
    [DefaultValue(c_DefIsShaded)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public bool IsShaded
    {
      get { return _isShaded; }
      set
      {
        if (_isShaded == value) return;
        _isShaded = value;
        OnPropertyChanged(c_IsShaded);
      }
    }

    /// <summary>
    /// Gets or sets the bottom color of a mesh.
    /// </summary>
    [C1Description("Chart3DElevation.MeshBottomColor", "The bottom color of a mesh.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color MeshBottomColor
    {
      get { return _meshBottomColor; }
      set
      {
        // Colors are compared through C1Colors.AreColorsEqual, and the same test drives
        // ShouldSerialize and IsDefault, so all three agree on what counts as unchanged.
        if (C1Colors.AreColorsEqual(_meshBottomColor, value)) return;
        _meshBottomColor = value;
        OnPropertyChanged(c_MeshBottomColor);
      }
    }
    /// <summary>
    /// The designer finds ShouldSerializeMeshBottomColor and ResetMeshBottomColor by name through
    /// reflection. They take the place of a DefaultValue attribute, which cannot take a static
    /// readonly Color because attribute arguments must be constants.
    /// </summary>
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeMeshBottomColor()
    {
      return !C1Colors.AreColorsEqual(_meshBottomColor, c_DefMeshBottomColor);
    }
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetMeshBottomColor()
    {
      // Reset goes through the property setter rather than the field, so a reset that changes the
      // color still raises OnPropertyChanged.
      MeshBottomColor = c_DefMeshBottomColor;
    }

    /// <summary>
    /// Gets or sets the top color of the mesh.
    /// </summary>
    [C1Description("Chart3DElevation.MeshTopColor", "The top color of the mesh.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color MeshTopColor
    {
      get { return _meshTopColor; }
      set
      {
        if (C1Colors.AreColorsEqual( _meshTopColor, value)) return;
        _meshTopColor = value;
        OnPropertyChanged(c_MeshTopColor);
      }
    }
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeMeshTopColor()
    {
      return !C1Colors.AreColorsEqual(_meshTopColor, c_DefMeshTopColor);
    }
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetMeshTopColor()
    {
      MeshTopColor = c_DefMeshTopColor;
    }

    /// <summary>
    /// Gets or sets the bottom color of the shaded surface.
    /// </summary>
    [C1Description("Chart3DElevation.ShadedBottomColor", "The bottom color of the shaded surface.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color ShadedBottomColor
    {
      get { return _shadedBottomColor; }
      set
      {
        if (C1Colors.AreColorsEqual( _shadedBottomColor, value)) return;
        _shadedBottomColor = value;
        OnPropertyChanged(c_ShadedBottomColor);
      }
    }
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeShadedBottomColor()
    {
      return !C1Colors.AreColorsEqual(_shadedBottomColor, c_DefShadedBottomColor);
    }
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetShadedBottomColor()
    {
      ShadedBottomColor = c_DefShadedBottomColor;
    }

    /// <summary>
    /// Gets or sets the top color of a shaded surface.
    /// </summary>
    [C1Description("Chart3DElevation.ShadedTopColor", "The top color of a shaded surface.")]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public Color ShadedTopColor
    {
      get { return _shadedTopColor; }
      set
      {
        if (C1Colors.AreColorsEqual(_shadedTopColor, value)) return;
        _shadedTopColor = value;
        OnPropertyChanged(c_ShadedTopColor);
      }
    }
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeShadedTopColor()
    {
      return !C1Colors.AreColorsEqual(_shadedTopColor, c_DefShadedTopColor);
    }
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetShadedTopColor()
    {
      ShadedTopColor = c_DefShadedTopColor;
    }

    /// <summary>
    /// Gets or sets the transparency of chart data,
    /// from 0 (transparent) to 255 (opaque).
    /// Used only for non-contoured and non-zoned charts.
    /// </summary>
    [C1Description("Chart3DElevation.Transparency", "The transparency of chart data, from 0 (transparent) to 255 (opaque). Used only for non-contoured and non-zoned charts.")]
    [DefaultValue(c_DefTransparency)]
    [NotifyParentProperty(true)]
    [RefreshProperties(RefreshProperties.All)]
    public byte Transparency
    {
      get { return _transparency; }
      // Being a byte, the value is limited to 0–255 by its type, so the setter needs no range
      // check; the default is 255.
      set
      {
        if (_transparency == value) return;
        _transparency = value;
        OnPropertyChanged(c_Transparency);
      }
    }

    #endregion

    #region Privates

    // default values:
    private static readonly Color c_DefMeshBottomColor = C1Colors.Black;
    /// <summary>
    /// Color is a struct that C# cannot declare const, so the color defaults are static readonly.
    /// The bool and byte defaults below are const and can therefore also appear in DefaultValue
    /// attributes.
    /// </summary>
    private static readonly Color c_DefMeshTopColor = C1Colors.Black;
    private static readonly Color c_DefShadedBottomColor = C1Colors.FromRgb(169, 169, 169);
    private static readonly Color c_DefShadedTopColor = C1Colors.White;
    private const bool c_DefDepthCur = false;
    private const bool c_DefDropLines = false;
    private const bool c_DefIsMeshed = true;
    private const bool c_DefIsShaded = true;
    private const byte c_DefTransparency = 255;

    // fields:
    private Chart3DGroup _group;
    /// <summary>
    /// _depthCur and _dropLines have no initializer because the bool default, false, already equals
    /// their c_Def constants. The other fields are set explicitly to their defaults.
    /// </summary>
    private bool _depthCur;
    private bool _dropLines;
    private bool _isMeshed = c_DefIsMeshed;
    private bool _isShaded = c_DefIsShaded;
    private Color _meshBottomColor = c_DefMeshBottomColor;
    private Color _meshTopColor = c_DefMeshTopColor;
    private Color _shadedBottomColor = c_DefShadedBottomColor;
    private Color _shadedTopColor = c_DefShadedTopColor;
    private byte _transparency = c_DefTransparency;

    // properties:
    internal override bool IsDefault
    {
      get
      {
        // A fresh instance reports true only if the base ChartObject state is default too. The
        // colors reuse the ShouldSerialize checks, so this test matches what the designer decides
        // to persist.
        return base.IsDefault &&
          !_depthCur &&
          !_dropLines &&
          _isMeshed == c_DefIsMeshed &&
          _isShaded == c_DefIsShaded &&
          !ShouldSerializeMeshBottomColor() &&
          !ShouldSerializeMeshTopColor() &&
          !ShouldSerializeShadedBottomColor() &&
          !ShouldSerializeShadedTopColor() &&
          _transparency == c_DefTransparency;
      }
    }

    // serialization:
    private const string c_DepthCur = "DepthCur";
    private const string c_DropLines = "DropLines";
    private const string c_IsMeshed = "IsMeshed";
    private const string c_IsShaded = "IsShaded";
    private const string c_MeshBottomColor = "MeshBottomColor";
    private const string c_MeshTopColor = "MeshTopColor";
    private const string c_ShadedBottomColor = "ShadedBottomColor";
    private const string c_ShadedTopColor = "ShadedTopColor";
    private const string c_Transparency = "Transparency";
    // This is how we optimize the serialized code.
    private static readonly PropsTable s_PropsTable = new PropsTable();
    /// <summary>
    /// Built once and shared by all instances through the static s_PropsTable. Each RegisterProp
    /// call pairs a property name with a writer, which receives the field value together with its
    /// default constant, and a reader that stores the value read back.
    /// </summary>
    private class PropsTable : C1PropsTable<Chart3DElevation>
    {
        public PropsTable()
        {
            // Readers assign the private fields directly, bypassing the setters, so loading raises
            // no OnPropertyChanged and performs no equality check.
            RegisterProp(c_DepthCur,
                    (w, o) => w.WriteBool(c_DepthCur, o._depthCur, c_DefDepthCur),
                    (r, o) => o._depthCur = r.ReadBool());

            RegisterProp(c_DropLines,
                    (w, o) => w.WriteBool(c_DropLines, o._dropLines, c_DefDropLines),
                    (r, o) => o._dropLines = r.ReadBool());

            RegisterProp(c_IsMeshed,
                    (w, o) => w.WriteBool(c_IsMeshed, o._isMeshed, c_DefIsMeshed),
                    (r, o) => o._isMeshed = r.ReadBool());

            RegisterProp(c_IsShaded,
                    (w, o) => w.WriteBool(c_IsShaded, o._isShaded, c_DefIsShaded),
                    (r, o) => o._isShaded = r.ReadBool());

            // Transparency is written as an int and narrowed back with a byte cast on read. In
            // C#'s default unchecked context, a stored value outside 0–255 such as 300 would come
            // back as 44 (300 − 256).
            RegisterProp(c_Transparency,
                    (w, o) => w.WriteInt(c_Transparency, o._transparency, c_DefTransparency),
                    (r, o) => o._transparency = (byte)r.ReadInt());

            RegisterProp(c_MeshBottomColor,
                     (w, o) => w.WriteColor(c_MeshBottomColor, o._meshBottomColor, c_DefMeshBottomColor),
                     (r, o) => o._meshBottomColor = r.ReadColor());

            RegisterProp(c_MeshTopColor,
                     (w, o) => w.WriteColor(c_MeshTopColor, o._meshTopColor, c_DefMeshTopColor),
                     (r, o) => o._meshTopColor = r.ReadColor());

            RegisterProp(c_ShadedBottomColor,
                     (w, o) => w.WriteColor(c_ShadedBottomColor, o._shadedBottomColor, c_DefShadedBottomColor),
                     (r, o) => o._shadedBottomColor = r.ReadColor());

            RegisterProp(c_ShadedTopColor,
                     (w, o) => w.WriteColor(c_ShadedTopColor, o._shadedTopColor, c_DefShadedTopColor),
                     (r, o) => o._shadedTopColor = r.ReadColor());

        }
    }

    /// <summary>
    /// Assigns values from another object.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(ChartObject source)
    {
      // The base copy runs first. If source is not a Chart3DElevation, only those base values are
      // taken and the elevation fields keep their current values.
      base.AssignFrom(source);
      Chart3DElevation e = source as Chart3DElevation;
      if (e == null) return;
      // Fields are copied directly, so no change notifications are raised for them. _group is left
      // alone, so the object stays with its own owning group.
      _depthCur = e._depthCur;
      _dropLines = e._dropLines;
      _isMeshed = e._isMeshed;
      _isShaded = e._isShaded;
      _meshBottomColor = e._meshBottomColor;
      _meshTopColor = e._meshTopColor;
      _shadedBottomColor = e._shadedBottomColor;
      _shadedTopColor = e._shadedTopColor;
      _transparency = e._transparency;
    }

    /// <summary>
    /// Returns the single shared table built in the s_PropsTable initializer, so every instance
    /// serializes through the same registrations.
    /// </summary>
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    #endregion
  }
}
