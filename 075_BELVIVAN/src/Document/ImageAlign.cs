/*
 * Holds image alignment settings: a horizontal and a vertical alignment enum plus five boolean
 * options packed as bits in one int. A static props table serializes each setting, passing its
 * default to the writer, and reads the booleans back into the flag bits. Copying, comparison and
 * hashing all work on the two enums and the flag int, so they agree with one another. The file
 * also declares Shadow, which has no members beyond a constructor.
 */
using System.ComponentModel;
using System.Windows;
using SmartAssembly.Attributes;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Document
{
  /// <summary>
  /// Exposes the boolean options as properties over a single flag field. BestFit is derived from
  /// three of these bits.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ImageAlign : VisualPrimitive, IImageAlign
  {
    #region static members

    /// <summary>
    /// Default is Left/Top with no flags set, which matches the constants below.
    /// </summary>
    internal static readonly ImageAlign Default = new ImageAlign();
    /// <summary>
    /// CenterImage centres the image with no stretching or tiling.
    /// </summary>
    internal static readonly ImageAlign CenterImage =
      new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, false, false, false, false, false);
    /// <summary>
    /// StretchImage stretches on both axes without keeping the aspect ratio.
    /// </summary>
    internal static readonly ImageAlign StretchImage =
      new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, false, false, false);

    #endregion

    #region defs and fields

    /// <summary>
    /// All boolean defaults are false, so the default flag word is 0, and ShouldSerialize relies on
    /// that.
    /// </summary>
    private const ImageAlignHorzEnum c_DefAlignHorz = ImageAlignHorzEnum.Left;
    private const ImageAlignVertEnum c_DefAlignVert = ImageAlignVertEnum.Top;
    private const bool c_DefStretchHorz = false;
    private const bool c_DefStretchVert = false;
    private const bool c_DefKeepAspectRatio = false;
    private const bool c_DefTileHorz = false;
    private const bool c_DefTileVert = false;
    private const int c_DefFlags = 0;

    /// <summary>
    /// Each option has its own bit. For example, stretching both ways with the aspect ratio kept
    /// gives 1 | 2 | 4 = 7.
    /// </summary>
    private const int c_flgStretchHorz = (1 << 0);
    private const int c_flgStretchVert = (1 << 1);
    private const int c_flgKeepAspectRatio = (1 << 2);
    private const int c_flgTileHorz = (1 << 3);
    private const int c_flgTileVert = (1 << 4);
    private ImageAlignHorzEnum _alignHorz = c_DefAlignHorz;
    private ImageAlignVertEnum _alignVert = c_DefAlignVert;
    private int _flags = c_DefFlags;

    #endregion

    #region object model

    public ImageAlign()
    { }

    public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert, bool stretchHorz, bool stretchVert,
      bool keepAspectRatio, bool tileHorz, bool tileVert)
    {
      _alignHorz = alignHorz;
      _alignVert = alignVert;
      // The flags are cleared first so that only the options passed as true end up set.
      _flags = 0;
      if (stretchHorz) _flags |= c_flgStretchHorz;
      if (stretchVert) _flags |= c_flgStretchVert;
      if (keepAspectRatio) _flags |= c_flgKeepAspectRatio;
      if (tileHorz) _flags |= c_flgTileHorz;
      if (tileVert) _flags |= c_flgTileVert;
    }

    #endregion

    #region serialization

    // IC1Serializable

    internal override IC1PropsTable GetPropsTable()
    { return s_PropsTable; }

    /// <summary>
    /// Enums are written and read as enum values, while each boolean is written from its property
    /// and read into _flags through its mask.
    /// </summary>
    private class PropsTable : PropsTable<ImageAlign>
    {
      private const string c_AlignHorz = "AlignHorz";
      private const string c_AlignVert = "AlignVert";
      private const string c_StretchHorz = "StretchHorz";
      private const string c_StretchVert = "StretchVert";
      private const string c_KeepAspectRatio = "KeepAspectRatio";
      private const string c_TileHorz = "TileHorz";
      private const string c_TileVert = "TileVert";

      public PropsTable()
      {
        RegisterProp(c_AlignHorz,
          (w, o) => w.WriteEnum(c_AlignHorz, o._alignHorz, c_DefAlignHorz),
          (r, o) => o._alignHorz = r.ReadEnum<ImageAlignHorzEnum>());
        RegisterProp(c_AlignVert,
          (w, o) => w.WriteEnum(c_AlignVert, o._alignVert, c_DefAlignVert),
          (r, o) => o._alignVert = r.ReadEnum<ImageAlignVertEnum>());
        RegisterProp(c_StretchHorz,
          (w, o) => w.WriteBool(c_StretchHorz, o.StretchHorz, c_DefStretchHorz),
          (r, o) => r.ReadFlag(ref o._flags, c_flgStretchHorz));
        RegisterProp(c_StretchVert,
          (w, o) => w.WriteBool(c_StretchVert, o.StretchVert, c_DefStretchVert),
          (r, o) => r.ReadFlag(ref o._flags, c_flgStretchVert));
        RegisterProp(c_KeepAspectRatio,
          (w, o) => w.WriteBool(c_KeepAspectRatio, o.KeepAspectRatio, c_DefKeepAspectRatio),
          (r, o) => r.ReadFlag(ref o._flags, c_flgKeepAspectRatio));
        RegisterProp(c_TileHorz,
          (w, o) => w.WriteBool(c_TileHorz, o.TileHorz, c_DefTileHorz),
          (r, o) => r.ReadFlag(ref o._flags, c_flgTileHorz));
        RegisterProp(c_TileVert,
          (w, o) => w.WriteBool(c_TileVert, o.TileVert, c_DefTileVert),
          (r, o) => r.ReadFlag(ref o._flags, c_flgTileVert));
      }
    }

    /// <summary>
    /// A single table instance is shared by every ImageAlign.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal bool ShouldSerialize()
    {
      // Returns true when either alignment differs from Left/Top or any option bit is set.
      return _alignHorz != c_DefAlignHorz || _alignVert != c_DefAlignVert || _flags != c_DefFlags;
    }

    private bool GetFlag(int flagMask)
    {
      return (_flags & flagMask) != 0;
    }

    /// <summary>
    /// Sets or clears only the masked bit and leaves the other options untouched.
    /// </summary>
    private void SetFlag(int flagMask, bool value)
    {
      if (value)
        _flags |= flagMask;
      else
        _flags &= ~flagMask;
    }

    #endregion

    #region IDeepCloneable, AssignFrom

    [DoNotObfuscate]
    internal void AssignFrom(IImageAlign source)
    {
      // Copies through the interface properties, setting each bit separately, so the source need
      // not be an ImageAlign.
      _alignHorz = source.AlignHorz;
      _alignVert = source.AlignVert;
      SetFlag(c_flgStretchHorz, source.StretchHorz);
      SetFlag(c_flgStretchVert, source.StretchVert);
      SetFlag(c_flgKeepAspectRatio, source.KeepAspectRatio);
      SetFlag(c_flgTileHorz, source.TileHorz);
      SetFlag(c_flgTileVert, source.TileVert);
    }

    #endregion

    #region C1VisualPrimitive overrides

    public override int GetHashCodeInt()
    {
      // XORs the enums with the flag word. Equal objects always hash alike, but different
      // combinations can collide.
      return (int)_alignHorz ^ (int)_alignVert ^ _flags;
    }

    public override VisualPrimitive CreateSame()
    { return new ImageAlign(); }

    public override void AssignFrom(VisualPrimitive source)
    {
      // A source that is not an ImageAlign is ignored without error.
      var src = source as ImageAlign;
      if (src == null) return;
      _alignHorz = src._alignHorz;
      _alignVert = src._alignVert;
      _flags = src._flags;
    }

    public override bool Compare(VisualPrimitive v)
    {
      var o = v as ImageAlign;
      return o != null &&
        _alignHorz == o._alignHorz && _alignVert == o._alignVert && _flags == o._flags;
    }

    public override string ToString()
    {
      // Doubled braces produce literal braces around the listed values.
      return string.Format("{{AlignHorz: {0}, AlignVert: {1}, StretchHorz: {2}, StretchVert: {3}, KeepAspectRatio: {4}, TileHorz: {5}, TileVert: {6}}}", AlignHorz, AlignVert, StretchHorz, StretchVert, KeepAspectRatio, TileHorz, TileVert);
    }

    #endregion

    #region 

    #region IC1ImageAlign

    public ImageAlignHorzEnum AlignHorz
    {
      get => _alignHorz;
      set => _alignHorz = value;
    }

    public ImageAlignVertEnum AlignVert
    {
      get => _alignVert;
      set => _alignVert = value;
    }

    public bool StretchHorz
    {
      get => GetFlag(c_flgStretchHorz);
      set => SetFlag(c_flgStretchHorz, value);
    }

    public bool StretchVert
    {
      get => GetFlag(c_flgStretchVert);
      set => SetFlag(c_flgStretchVert, value);
    }

    public bool KeepAspectRatio
    {
      get => GetFlag(c_flgKeepAspectRatio);
      set => SetFlag(c_flgKeepAspectRatio, value);
    }

    public bool TileHorz
    {
      get => GetFlag(c_flgTileHorz);
      set => SetFlag(c_flgTileHorz, value);
    }

    public bool TileVert
    {
      get => GetFlag(c_flgTileVert);
      set => SetFlag(c_flgTileVert, value);
    }

    #endregion

    public bool BestFit
    {
      get
      {
        // True only when stretching on both axes and keeping the aspect ratio are all set.
        return StretchHorz && StretchVert && KeepAspectRatio;
      }
      set
      {
        // Nothing changes when the requested value already matches.
        if (BestFit != value)
        {
          if (value)
          {
            SetFlag(c_flgStretchHorz, true);
            SetFlag(c_flgStretchVert, true);
            SetFlag(c_flgKeepAspectRatio, true);
          }
          else
            SetFlag(c_flgKeepAspectRatio, false);
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Shadow has no state or members beyond a parameterless constructor.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class Shadow
  {
    public Shadow()
    {
      
    }
  }
}
