using System;
using System.Collections.Generic;
using System.IO;
using C1.Util.DX;
using C1.Util.DX.Storage;
using C1.Util.DX.WIC;
using C1.Util.DX.Direct2D;
using System.Windows.Media;
using System.Security;
using System.Runtime.InteropServices;

namespace BELVIVAN.Bitmap
{
  /// <summary>
  /// Provides methods to work with bitmap images.
  /// </summary>
  public class C1Bitmap : IDisposable
  {
    private C1.Util.DX.WIC.Bitmap _bm;
    /// <summary>
    /// The factory used for every native object this instance creates. It is disposed here only
    /// when _refCounter is set, that is, when this instance created it. A factory passed to the
    /// constructor stays owned by the caller.
    /// </summary>
    private ImagingFactory _wicFactory;
    /// <summary>
    /// Shared by this instance and by every bitmap returned from Transform. The last one disposed
    /// releases the factory. It is null when the factory came from the caller.
    /// </summary>
    private RefCounter _refCounter;

    // image metadata
    ContainerFormat _containerFormat;
    Dictionary<string, object> _globalMetadata;
    Dictionary<string, object> _frameMetadata;

    // global metadata
    PixelFormat _pixelFormat;
    int _pixelWidth;
    int _pixelHeight;
    double _dpiX;
    double _dpiY;


    // inner fields
    bool _hasMetadata;
    bool _extendedMetadata;
    bool _disposed;

    /// <summary>
    /// Indexed by (int)PixelFormat. Slot 0 (Unknown) stays Guid.Empty.
    /// </summary>
    static Guid[] _formatGuids;
    /// <summary>
    /// Reverse of _formatGuids. A GUID that is not found here stands for Unknown.
    /// </summary>
    static Dictionary<Guid, PixelFormat> _formatMap;
    /// <summary>
    /// Bits per pixel, indexed by (int)PixelFormat. Slot 0 stays 0, so any row size computed for
    /// Unknown comes out as 0 bytes.
    /// </summary>
    static byte[] _formatBpp;
    /// <summary>
    /// Must stay consistent with the switch in ToWPFPixelFormat, which maps the same pairs in the
    /// other direction.
    /// </summary>
    static Dictionary<System.Windows.Media.PixelFormat, PixelFormat> _wpfFormatMap;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1Bitmap"/> class.
    /// </summary>
    public C1Bitmap()
    {
      // This instance creates the factory and so owns it. The counter starts at 1 for this holder.
      _wicFactory = ImagingFactory.Create();
      _refCounter = new RefCounter();
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="C1Bitmap"/> class.
    /// </summary>
    /// <param name="imagingFactory">WIC imaging factory.</param>
    public C1Bitmap(ImagingFactory imagingFactory)
    {
      // No counter is created, so Dispose never disposes a factory supplied from outside.
      _wicFactory = imagingFactory;
    }
    /// <summary>
    /// Used by Transform. The copy gets no pixels, only the factory. When the source owns its
    /// factory, the copy joins the same counter, so neither disposes the factory while the other
    /// still uses it. When the source's factory came from a caller, the copy also leaves it to that
    /// caller.
    /// </summary>
    private C1Bitmap(C1Bitmap sourceBitmap)
    {
      // shallow copy for transformatin
      ImagingFactory factory = sourceBitmap._wicFactory;
      if (factory != null)
      {
        _wicFactory = factory;
        RefCounter refCounter = sourceBitmap._refCounter;
        if (refCounter != null)
        {
          _refCounter = refCounter;
          refCounter.AddRef();
        }
      }
    }

    #region ** class RefCounter

    /// <summary>
    /// Counts the C1Bitmap instances sharing one owned imaging factory. It starts at 1 for the
    /// creator.
    /// </summary>
    private class RefCounter
    {
      public RefCounter()
      {
      }

      internal void AddRef()
      {
        _counter++;
      }

      //return true if object must be liberated;
      internal bool Release()
      {
        // True only when the count reaches zero. Dispose calls this at most once per instance
        // because of the _disposed check.
        return (--_counter == 0);
      }

      private long _counter = 1;

    }

    #endregion

    #region ** class Palette

    /// <summary>
    /// Provides the image color palette.
    /// </summary>
    public class Palette
    {
      /// <summary>
      /// A managed copy of an image palette. Colors is used only when PaletteType is Custom; for
      /// any other type, the native palette is rebuilt from the type and HasAlpha alone.
      /// </summary>
      private PaletteType _paletteType;
      private List<PaletteColor> _colors;
      private bool _hasAlpha;

      /// <summary>
      /// Initializes a new instance of the <see cref="Palette"/> class.
      /// </summary>
      public Palette()
      {
        _colors = new List<PaletteColor>();
      }

      internal unsafe Palette(C1.Util.DX.WIC.Palette wicPalette)
      {
        _paletteType = wicPalette.GetTypeInfo();
        _hasAlpha = wicPalette.HasAlpha();
        int count = wicPalette.GetColorCount();
        // An empty native palette gives an empty list, and no buffer is pinned.
        if (count == 0)
        {
          _colors = new List<PaletteColor>();
          return;
        }
        uint[] colors = new uint[count];
        // Pinned so that the native call can write straight into the managed array.
        fixed (uint* colorBuffer = colors)
        {
          // The returned count can be smaller than requested, so only that many entries are
          // copied.
          count = wicPalette.GetColors(count, new IntPtr(colorBuffer));
        }
        _colors = new List<PaletteColor>(count);
        for (int i = 0; i < count; i++)
        {
          _colors.Add(new PaletteColor(colors[i]));
        }
      }

      /// <summary>
      /// Gets or sets the typr.
      /// </summary>
      public PaletteType PaletteType
      {
        get { return _paletteType; }
        set { _paletteType = value; }
      }

      /// <summary>
      /// Gets or sets the presence of the transparent color.
      /// </summary>
      public bool HasAlpha
      {
        get { return _hasAlpha; }
        set { _hasAlpha = value; }
      }

      /// <summary>
      /// Gets the color list.
      /// </summary>
      public List<PaletteColor> Colors
      {
        get { return _colors; }
      }

      internal unsafe void UpdateWicPalette(C1.Util.DX.WIC.Palette wicPalette)
      {
        // Predefined types ignore Colors, so edits to the list take effect only when PaletteType
        // is Custom.
        if (_paletteType != PaletteType.Custom)
        {
          wicPalette.Initialize(_paletteType, (Bool)_hasAlpha);
          return;
        }
        // Copied to an array so that one contiguous block can be pinned. Fixed over this array
        // requires PaletteColor to be an unmanaged struct, and each element is passed as it lies
        // in memory.
        PaletteColor[] colors = _colors.ToArray();
        fixed (PaletteColor* colorBuffer = colors)
        {
          wicPalette.Initialize(new IntPtr(colorBuffer), colors.Length);
        }
      }
    }
    #endregion

    #region ** static

    static C1Bitmap()
    {
      // _formatGuids and _formatBpp are indexed by the enum's integer value and sized by its
      // member count. PixelFormat values must therefore run contiguously from 0, with Unknown at
      // 0. A new member needs an entry in both tables and, if WPF has a counterpart, in both WPF
      // mappings below.
      int pixFmtsCount = Enum.GetValues(typeof(PixelFormat)).Length;

      _formatGuids = new Guid[pixFmtsCount];
      _formatGuids[(int)PixelFormat.FormatBlackWhite] = C1.Util.DX.WIC.PixelFormat.FormatBlackWhite;
      _formatGuids[(int)PixelFormat.Format1bppIndexed] = C1.Util.DX.WIC.PixelFormat.Format1bppIndexed;
      _formatGuids[(int)PixelFormat.Format2bppGray] = C1.Util.DX.WIC.PixelFormat.Format2bppGray;
      _formatGuids[(int)PixelFormat.Format2bppIndexed] = C1.Util.DX.WIC.PixelFormat.Format2bppIndexed;
      _formatGuids[(int)PixelFormat.Format4bppGray] = C1.Util.DX.WIC.PixelFormat.Format4bppGray;
      _formatGuids[(int)PixelFormat.Format4bppIndexed] = C1.Util.DX.WIC.PixelFormat.Format4bppIndexed;
      _formatGuids[(int)PixelFormat.Format8bppAlpha] = C1.Util.DX.WIC.PixelFormat.Format8bppAlpha;
      _formatGuids[(int)PixelFormat.Format8bppCb] = C1.Util.DX.WIC.PixelFormat.Format8bppCb;
      _formatGuids[(int)PixelFormat.Format8bppCr] = C1.Util.DX.WIC.PixelFormat.Format8bppCr;
      _formatGuids[(int)PixelFormat.Format8bppGray] = C1.Util.DX.WIC.PixelFormat.Format8bppGray;
      _formatGuids[(int)PixelFormat.Format8bppIndexed] = C1.Util.DX.WIC.PixelFormat.Format8bppIndexed;
      _formatGuids[(int)PixelFormat.Format8bppY] = C1.Util.DX.WIC.PixelFormat.Format8bppY;
      _formatGuids[(int)PixelFormat.Format16bppBGR555] = C1.Util.DX.WIC.PixelFormat.Format16bppBGR555;
      _formatGuids[(int)PixelFormat.Format16bppBGR565] = C1.Util.DX.WIC.PixelFormat.Format16bppBGR565;
      _formatGuids[(int)PixelFormat.Format16bppBGRA5551] = C1.Util.DX.WIC.PixelFormat.Format16bppBGRA5551;
      _formatGuids[(int)PixelFormat.Format16bppCbCr] = C1.Util.DX.WIC.PixelFormat.Format16bppCbCr;
      _formatGuids[(int)PixelFormat.Format16bppGray] = C1.Util.DX.WIC.PixelFormat.Format16bppGray;
      _formatGuids[(int)PixelFormat.Format16bppGrayFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format16bppGrayFixedPoint;
      _formatGuids[(int)PixelFormat.Format16bppGrayHalf] = C1.Util.DX.WIC.PixelFormat.Format16bppGrayHalf;
      _formatGuids[(int)PixelFormat.Format24bpp3Channels] = C1.Util.DX.WIC.PixelFormat.Format24bpp3Channels;
      _formatGuids[(int)PixelFormat.Format24bppBGR] = C1.Util.DX.WIC.PixelFormat.Format24bppBGR;
      _formatGuids[(int)PixelFormat.Format24bppRGB] = C1.Util.DX.WIC.PixelFormat.Format24bppRGB;
      _formatGuids[(int)PixelFormat.Format32bpp3ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format32bpp3ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format32bpp4Channels] = C1.Util.DX.WIC.PixelFormat.Format32bpp4Channels;
      _formatGuids[(int)PixelFormat.Format32bppBGR] = C1.Util.DX.WIC.PixelFormat.Format32bppBGR;
      _formatGuids[(int)PixelFormat.Format32bppBGR101010] = C1.Util.DX.WIC.PixelFormat.Format32bppBGR101010;
      _formatGuids[(int)PixelFormat.Format32bppBGRA] = C1.Util.DX.WIC.PixelFormat.Format32bppBGRA;
      _formatGuids[(int)PixelFormat.Format32bppCMYK] = C1.Util.DX.WIC.PixelFormat.Format32bppCMYK;
      _formatGuids[(int)PixelFormat.Format32bppGrayFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format32bppGrayFixedPoint;
      _formatGuids[(int)PixelFormat.Format32bppGrayFloat] = C1.Util.DX.WIC.PixelFormat.Format32bppGrayFloat;
      _formatGuids[(int)PixelFormat.Format32bppPBGRA] = C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA;
      _formatGuids[(int)PixelFormat.Format32bppPRGBA] = C1.Util.DX.WIC.PixelFormat.Format32bppPRGBA;
      _formatGuids[(int)PixelFormat.Format32bppRGB] = C1.Util.DX.WIC.PixelFormat.Format32bppRGB;
      _formatGuids[(int)PixelFormat.Format32bppRGBA] = C1.Util.DX.WIC.PixelFormat.Format32bppRGBA;
      _formatGuids[(int)PixelFormat.Format32bppRGBA1010102] = C1.Util.DX.WIC.PixelFormat.Format32bppRGBA1010102;
      _formatGuids[(int)PixelFormat.Format32bppRGBA1010102XR] = C1.Util.DX.WIC.PixelFormat.Format32bppRGBA1010102XR;
      _formatGuids[(int)PixelFormat.Format32bppRGBE] = C1.Util.DX.WIC.PixelFormat.Format32bppRGBE;
      _formatGuids[(int)PixelFormat.Format40bpp4ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format40bpp4ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format40bpp5Channels] = C1.Util.DX.WIC.PixelFormat.Format40bpp5Channels;
      _formatGuids[(int)PixelFormat.Format40bppCMYKAlpha] = C1.Util.DX.WIC.PixelFormat.Format40bppCMYKAlpha;
      _formatGuids[(int)PixelFormat.Format48bpp3Channels] = C1.Util.DX.WIC.PixelFormat.Format48bpp3Channels;
      _formatGuids[(int)PixelFormat.Format48bpp5ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format48bpp5ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format48bpp6Channels] = C1.Util.DX.WIC.PixelFormat.Format48bpp6Channels;
      _formatGuids[(int)PixelFormat.Format48bppBGR] = C1.Util.DX.WIC.PixelFormat.Format48bppBGR;
      _formatGuids[(int)PixelFormat.Format48bppBGRFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format48bppBGRFixedPoint;
      _formatGuids[(int)PixelFormat.Format48bppRGB] = C1.Util.DX.WIC.PixelFormat.Format48bppRGB;
      _formatGuids[(int)PixelFormat.Format48bppRGBFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format48bppRGBFixedPoint;
      _formatGuids[(int)PixelFormat.Format48bppRGBHalf] = C1.Util.DX.WIC.PixelFormat.Format48bppRGBHalf;
      _formatGuids[(int)PixelFormat.Format56bpp6ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format56bpp6ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format56bpp7Channels] = C1.Util.DX.WIC.PixelFormat.Format56bpp7Channels;
      _formatGuids[(int)PixelFormat.Format64bpp3ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format64bpp3ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format64bpp4Channels] = C1.Util.DX.WIC.PixelFormat.Format64bpp4Channels;
      _formatGuids[(int)PixelFormat.Format64bpp7ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format64bpp7ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format64bpp8Channels] = C1.Util.DX.WIC.PixelFormat.Format64bpp8Channels;
      _formatGuids[(int)PixelFormat.Format64bppBGRA] = C1.Util.DX.WIC.PixelFormat.Format64bppBGRA;
      _formatGuids[(int)PixelFormat.Format64bppBGRAFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format64bppBGRAFixedPoint;
      _formatGuids[(int)PixelFormat.Format64bppCMYK] = C1.Util.DX.WIC.PixelFormat.Format64bppCMYK;
      _formatGuids[(int)PixelFormat.Format64bppPBGRA] = C1.Util.DX.WIC.PixelFormat.Format64bppPBGRA;
      _formatGuids[(int)PixelFormat.Format64bppPRGBA] = C1.Util.DX.WIC.PixelFormat.Format64bppPRGBA;
      _formatGuids[(int)PixelFormat.Format64bppPRGBAHalf] = C1.Util.DX.WIC.PixelFormat.Format64bppPRGBAHalf;
      _formatGuids[(int)PixelFormat.Format64bppRGB] = C1.Util.DX.WIC.PixelFormat.Format64bppRGB;
      _formatGuids[(int)PixelFormat.Format64bppRGBA] = C1.Util.DX.WIC.PixelFormat.Format64bppRGBA;
      _formatGuids[(int)PixelFormat.Format64bppRGBAFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format64bppRGBAFixedPoint;
      _formatGuids[(int)PixelFormat.Format64bppRGBAHalf] = C1.Util.DX.WIC.PixelFormat.Format64bppRGBAHalf;
      _formatGuids[(int)PixelFormat.Format64bppRGBFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format64bppRGBFixedPoint;
      _formatGuids[(int)PixelFormat.Format64bppRGBHalf] = C1.Util.DX.WIC.PixelFormat.Format64bppRGBHalf;
      _formatGuids[(int)PixelFormat.Format72bpp8ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format72bpp8ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format80bpp4ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format80bpp4ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format80bpp5Channels] = C1.Util.DX.WIC.PixelFormat.Format80bpp5Channels;
      _formatGuids[(int)PixelFormat.Format80bppCMYKAlpha] = C1.Util.DX.WIC.PixelFormat.Format80bppCMYKAlpha;
      _formatGuids[(int)PixelFormat.Format96bpp5ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format96bpp5ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format96bpp6Channels] = C1.Util.DX.WIC.PixelFormat.Format96bpp6Channels;
      _formatGuids[(int)PixelFormat.Format96bppRGBFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format96bppRGBFixedPoint;
      _formatGuids[(int)PixelFormat.Format96bppRGBFloat] = C1.Util.DX.WIC.PixelFormat.Format96bppRGBFloat;
      _formatGuids[(int)PixelFormat.Format112bpp6ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format112bpp6ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format112bpp7Channels] = C1.Util.DX.WIC.PixelFormat.Format112bpp7Channels;
      _formatGuids[(int)PixelFormat.Format128bpp7ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format128bpp7ChannelsAlpha;
      _formatGuids[(int)PixelFormat.Format128bpp8Channels] = C1.Util.DX.WIC.PixelFormat.Format128bpp8Channels;
      _formatGuids[(int)PixelFormat.Format128bppPRGBAFloat] = C1.Util.DX.WIC.PixelFormat.Format128bppPRGBAFloat;
      _formatGuids[(int)PixelFormat.Format128bppRGBAFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format128bppRGBAFixedPoint;
      _formatGuids[(int)PixelFormat.Format128bppRGBAFloat] = C1.Util.DX.WIC.PixelFormat.Format128bppRGBAFloat;
      _formatGuids[(int)PixelFormat.Format128bppRGBFixedPoint] = C1.Util.DX.WIC.PixelFormat.Format128bppRGBFixedPoint;
      _formatGuids[(int)PixelFormat.Format128bppRGBFloat] = C1.Util.DX.WIC.PixelFormat.Format128bppRGBFloat;
      _formatGuids[(int)PixelFormat.Format144bpp8ChannelsAlpha] = C1.Util.DX.WIC.PixelFormat.Format144bpp8ChannelsAlpha;

      _formatBpp = new byte[pixFmtsCount];
      _formatBpp[(int)PixelFormat.FormatBlackWhite] = 1;
      _formatBpp[(int)PixelFormat.Format1bppIndexed] = 1;
      _formatBpp[(int)PixelFormat.Format2bppGray] = 2;
      _formatBpp[(int)PixelFormat.Format2bppIndexed] = 2;
      _formatBpp[(int)PixelFormat.Format4bppGray] = 4;
      _formatBpp[(int)PixelFormat.Format4bppIndexed] = 4;
      _formatBpp[(int)PixelFormat.Format8bppAlpha] = 8;
      _formatBpp[(int)PixelFormat.Format8bppCb] = 8;
      _formatBpp[(int)PixelFormat.Format8bppCr] = 8;
      _formatBpp[(int)PixelFormat.Format8bppGray] = 8;
      _formatBpp[(int)PixelFormat.Format8bppIndexed] = 8;
      _formatBpp[(int)PixelFormat.Format8bppY] = 8;
      _formatBpp[(int)PixelFormat.Format16bppBGR555] = 16;
      _formatBpp[(int)PixelFormat.Format16bppBGR565] = 16;
      _formatBpp[(int)PixelFormat.Format16bppBGRA5551] = 16;
      _formatBpp[(int)PixelFormat.Format16bppCbCr] = 16;
      _formatBpp[(int)PixelFormat.Format16bppGray] = 16;
      _formatBpp[(int)PixelFormat.Format16bppGrayFixedPoint] = 16;
      _formatBpp[(int)PixelFormat.Format16bppGrayHalf] = 16;
      _formatBpp[(int)PixelFormat.Format24bpp3Channels] = 24;
      _formatBpp[(int)PixelFormat.Format24bppBGR] = 24;
      _formatBpp[(int)PixelFormat.Format24bppRGB] = 24;
      _formatBpp[(int)PixelFormat.Format32bpp3ChannelsAlpha] = 32;
      _formatBpp[(int)PixelFormat.Format32bpp4Channels] = 32;
      _formatBpp[(int)PixelFormat.Format32bppBGR] = 32;
      _formatBpp[(int)PixelFormat.Format32bppBGR101010] = 32;
      _formatBpp[(int)PixelFormat.Format32bppBGRA] = 32;
      _formatBpp[(int)PixelFormat.Format32bppCMYK] = 32;
      _formatBpp[(int)PixelFormat.Format32bppGrayFixedPoint] = 32;
      _formatBpp[(int)PixelFormat.Format32bppGrayFloat] = 32;
      _formatBpp[(int)PixelFormat.Format32bppPBGRA] = 32;
      _formatBpp[(int)PixelFormat.Format32bppPRGBA] = 32;
      _formatBpp[(int)PixelFormat.Format32bppRGB] = 32;
      _formatBpp[(int)PixelFormat.Format32bppRGBA] = 32;
      _formatBpp[(int)PixelFormat.Format32bppRGBA1010102] = 32;
      _formatBpp[(int)PixelFormat.Format32bppRGBA1010102XR] = 32;
      _formatBpp[(int)PixelFormat.Format32bppRGBE] = 32;
      _formatBpp[(int)PixelFormat.Format40bpp4ChannelsAlpha] = 40;
      _formatBpp[(int)PixelFormat.Format40bpp5Channels] = 40;
      _formatBpp[(int)PixelFormat.Format40bppCMYKAlpha] = 40;
      _formatBpp[(int)PixelFormat.Format48bpp3Channels] = 48;
      _formatBpp[(int)PixelFormat.Format48bpp5ChannelsAlpha] = 48;
      _formatBpp[(int)PixelFormat.Format48bpp6Channels] = 48;
      _formatBpp[(int)PixelFormat.Format48bppBGR] = 48;
      _formatBpp[(int)PixelFormat.Format48bppBGRFixedPoint] = 48;
      _formatBpp[(int)PixelFormat.Format48bppRGB] = 48;
      _formatBpp[(int)PixelFormat.Format48bppRGBFixedPoint] = 48;
      _formatBpp[(int)PixelFormat.Format48bppRGBHalf] = 48;
      _formatBpp[(int)PixelFormat.Format56bpp6ChannelsAlpha] = 56;
      _formatBpp[(int)PixelFormat.Format56bpp7Channels] = 56;
      _formatBpp[(int)PixelFormat.Format64bpp3ChannelsAlpha] = 64;
      _formatBpp[(int)PixelFormat.Format64bpp4Channels] = 64;
      _formatBpp[(int)PixelFormat.Format64bpp7ChannelsAlpha] = 64;
      _formatBpp[(int)PixelFormat.Format64bpp8Channels] = 64;
      _formatBpp[(int)PixelFormat.Format64bppBGRA] = 64;
      _formatBpp[(int)PixelFormat.Format64bppBGRAFixedPoint] = 64;
      _formatBpp[(int)PixelFormat.Format64bppCMYK] = 64;
      _formatBpp[(int)PixelFormat.Format64bppPBGRA] = 64;
      _formatBpp[(int)PixelFormat.Format64bppPRGBA] = 64;
      _formatBpp[(int)PixelFormat.Format64bppPRGBAHalf] = 64;
      _formatBpp[(int)PixelFormat.Format64bppRGB] = 64;
      _formatBpp[(int)PixelFormat.Format64bppRGBA] = 64;
      _formatBpp[(int)PixelFormat.Format64bppRGBAFixedPoint] = 64;
      _formatBpp[(int)PixelFormat.Format64bppRGBAHalf] = 64;
      _formatBpp[(int)PixelFormat.Format64bppRGBFixedPoint] = 64;
      _formatBpp[(int)PixelFormat.Format64bppRGBHalf] = 64;
      _formatBpp[(int)PixelFormat.Format72bpp8ChannelsAlpha] = 72;
      _formatBpp[(int)PixelFormat.Format80bpp4ChannelsAlpha] = 80;
      _formatBpp[(int)PixelFormat.Format80bpp5Channels] = 80;
      _formatBpp[(int)PixelFormat.Format80bppCMYKAlpha] = 80;
      _formatBpp[(int)PixelFormat.Format96bpp5ChannelsAlpha] = 96;
      _formatBpp[(int)PixelFormat.Format96bpp6Channels] = 96;
      _formatBpp[(int)PixelFormat.Format96bppRGBFixedPoint] = 96;
      _formatBpp[(int)PixelFormat.Format96bppRGBFloat] = 96;
      _formatBpp[(int)PixelFormat.Format112bpp6ChannelsAlpha] = 112;
      _formatBpp[(int)PixelFormat.Format112bpp7Channels] = 112;
      _formatBpp[(int)PixelFormat.Format128bpp7ChannelsAlpha] = 128;
      _formatBpp[(int)PixelFormat.Format128bpp8Channels] = 128;
      _formatBpp[(int)PixelFormat.Format128bppPRGBAFloat] = 128;
      _formatBpp[(int)PixelFormat.Format128bppRGBAFixedPoint] = 128;
      _formatBpp[(int)PixelFormat.Format128bppRGBAFloat] = 128;
      _formatBpp[(int)PixelFormat.Format128bppRGBFixedPoint] = 128;
      _formatBpp[(int)PixelFormat.Format128bppRGBFloat] = 128;
      _formatBpp[(int)PixelFormat.Format144bpp8ChannelsAlpha] = 144;

      // Entry 0 is skipped because it belongs to Unknown and has no GUID. Dictionary.Add throws on
      // a repeated key, so every other member must be given its own distinct GUID above. A member
      // left unassigned keeps Guid.Empty, and two such members make the type initializer fail.
      _formatMap = new Dictionary<Guid, PixelFormat>(pixFmtsCount - 1);
      for (int i = 1; i < pixFmtsCount; i++)
      {
        _formatMap.Add(_formatGuids[i], (PixelFormat)i);
      }

      // The capacity of 25 matches the number of pairs added. Keep this list and the
      // ToWPFPixelFormat switch in step so that the two conversions round-trip.
      _wpfFormatMap = new Dictionary<System.Windows.Media.PixelFormat, PixelFormat>(25);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Bgr101010, PixelFormat.Format32bppBGR101010);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Bgr24, PixelFormat.Format24bppBGR);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Bgr32, PixelFormat.Format32bppBGR);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Bgr555, PixelFormat.Format16bppBGR555);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Bgr565, PixelFormat.Format16bppBGR565);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Bgra32, PixelFormat.Format32bppBGRA);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.BlackWhite, PixelFormat.FormatBlackWhite);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Cmyk32, PixelFormat.Format32bppCMYK);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Gray16, PixelFormat.Format16bppGray);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Gray2, PixelFormat.Format2bppGray);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Gray32Float, PixelFormat.Format32bppGrayFloat);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Gray4, PixelFormat.Format4bppGray);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Gray8, PixelFormat.Format8bppGray);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Indexed1, PixelFormat.Format1bppIndexed);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Indexed2, PixelFormat.Format2bppIndexed);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Indexed4, PixelFormat.Format4bppIndexed);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Indexed8, PixelFormat.Format8bppIndexed);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Pbgra32, PixelFormat.Format32bppPBGRA);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Prgba128Float, PixelFormat.Format128bppPRGBAFloat);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Prgba64, PixelFormat.Format64bppPRGBA);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Rgb128Float, PixelFormat.Format128bppRGBFloat);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Rgb24, PixelFormat.Format24bppRGB);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Rgb48, PixelFormat.Format48bppRGB);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Rgba128Float, PixelFormat.Format128bppRGBAFloat);
      _wpfFormatMap.Add(System.Windows.Media.PixelFormats.Rgba64, PixelFormat.Format64bppRGBA);
    }

    /// <summary>
    /// Returns the number of bits per pixel for the pixel format.
    /// </summary>
    /// <param name="pixelFormat">The pixel format.</param>
    public static int BitsPerPixel(PixelFormat pixelFormat)
    {
      // There is no range check. A value outside the enum throws IndexOutOfRangeException, and
      // Unknown returns 0.
      return _formatBpp[(int)pixelFormat];
    }

    /// <summary>
    /// Returns GUID corresponding to the specified pixel format.
    /// </summary>
    /// <param name="pixelFormat">The pixel format.</param>
    public static Guid PixelFormatToGuid(PixelFormat pixelFormat)
    {
      int i = (int)pixelFormat;
      // Slot 0 holds Guid.Empty, so Unknown is rejected here rather than passed on to WIC.
      if (i == 0)
        throw new ArgumentException("No GUID for Unknown pixel format.");
      return _formatGuids[i];
    }

    /// <summary>
    /// Returns the pixel format of the image associated with WIC GUID pixel format.
    /// </summary>
    /// <param name="pfGuid">The WIC GUID pixel format.</param>
    public static PixelFormat PixelFormatFromGuid(Guid pfGuid)
    {
      PixelFormat pixFmt;
      // Unmapped GUIDs, including WIC formats the enum lacks, come back as Unknown instead of
      // throwing.
      return _formatMap.TryGetValue(pfGuid, out pixFmt) ? pixFmt : PixelFormat.Unknown;
    }

    #region ** C1 pixel format <> WPF pixel format conversions

    /// <summary>
    /// Returns WPF pixel format corresponding to the specified C1 pixel format.
    /// </summary>
    /// <param name="pixelFormat">The pixel format.</param>
    public static System.Windows.Media.PixelFormat ToWPFPixelFormat(PixelFormat pixelFormat)
    {
      switch (pixelFormat)
      {
        case PixelFormat.Format32bppBGR101010:
          return System.Windows.Media.PixelFormats.Bgr101010;
        case PixelFormat.Format24bppBGR:
          return System.Windows.Media.PixelFormats.Bgr24;
        case PixelFormat.Format32bppBGR:
          return System.Windows.Media.PixelFormats.Bgr32;
        case PixelFormat.Format16bppBGR555:
          return System.Windows.Media.PixelFormats.Bgr555;
        case PixelFormat.Format16bppBGR565:
          return System.Windows.Media.PixelFormats.Bgr565;
        case PixelFormat.Format32bppBGRA:
          return System.Windows.Media.PixelFormats.Bgra32;
        case PixelFormat.FormatBlackWhite:
          return System.Windows.Media.PixelFormats.BlackWhite;
        case PixelFormat.Format32bppCMYK:
          return System.Windows.Media.PixelFormats.Cmyk32;
        case PixelFormat.Format16bppGray:
          return System.Windows.Media.PixelFormats.Gray16;
        case PixelFormat.Format2bppGray:
          return System.Windows.Media.PixelFormats.Gray2;
        case PixelFormat.Format32bppGrayFloat:
          return System.Windows.Media.PixelFormats.Gray32Float;
        case PixelFormat.Format4bppGray:
          return System.Windows.Media.PixelFormats.Gray4;
        case PixelFormat.Format8bppGray:
          return System.Windows.Media.PixelFormats.Gray8;
        case PixelFormat.Format1bppIndexed:
          return System.Windows.Media.PixelFormats.Indexed1;
        case PixelFormat.Format2bppIndexed:
          return System.Windows.Media.PixelFormats.Indexed2;
        case PixelFormat.Format4bppIndexed:
          return System.Windows.Media.PixelFormats.Indexed4;
        case PixelFormat.Format8bppIndexed:
          return System.Windows.Media.PixelFormats.Indexed8;
        case PixelFormat.Format32bppPBGRA:
          return System.Windows.Media.PixelFormats.Pbgra32;
        case PixelFormat.Format128bppPRGBAFloat:
          return System.Windows.Media.PixelFormats.Prgba128Float;
        case PixelFormat.Format64bppPRGBA:
          return System.Windows.Media.PixelFormats.Prgba64;
        case PixelFormat.Format128bppRGBFloat:
          return System.Windows.Media.PixelFormats.Rgb128Float;
        case PixelFormat.Format24bppRGB:
          return System.Windows.Media.PixelFormats.Rgb24;
        case PixelFormat.Format48bppRGB:
          return System.Windows.Media.PixelFormats.Rgb48;
        case PixelFormat.Format128bppRGBAFloat:
          return System.Windows.Media.PixelFormats.Rgba128Float;
        case PixelFormat.Format64bppRGBA:
          return System.Windows.Media.PixelFormats.Rgba64;
        default:
          // PixelFormats.Default is the "no WPF counterpart" result. Callers compare against it to
          // reject the format.
          return System.Windows.Media.PixelFormats.Default;
      }
    }

    /// <summary>
    /// Returns C1 pixel format corresponding to the specified WPF pixel format.
    /// </summary>
    /// <param name="pixelFormat">The pixel format.</param>
    public static PixelFormat FromWPFPixelFormat(System.Windows.Media.PixelFormat pixelFormat)
    {
      PixelFormat pixFmt;
      // Returns Unknown for WPF formats without a mapping, and PixelFormatToGuid then throws on
      // that value.
      return _wpfFormatMap.TryGetValue(pixelFormat, out pixFmt) ? pixFmt : PixelFormat.Unknown;
    }

    #endregion

    #endregion

    #region ** IDisposable

    /// <summary>
    /// Returns the <c>true</c> if the image was disposed, <c>false</c> otherwise.
    /// </summary>
    public bool IsDisposed
    {
      get
      {
        return _disposed;
      }
    }

    /// <summary>
    /// Disposes the image and releases unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <param name="disposing">
    /// Set to <c>true</c> if called from the public Dispose method (all references can be disposed), 
    /// <c>false</c> if called from the finalizer (only unmanaged resources must be disposed).
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // Only the explicit Dispose path releases anything. From the finalizer, the native bitmap
      // and the factory are left alone and only the flag is set.
      if (disposing)
      {
        // Prevents a second Dispose from releasing the shared counter twice. That would dispose
        // the factory while other holders still use it.
        if (!_disposed)
        {
          DiscardImage();
          if (_refCounter != null)
          {
            if (_refCounter.Release())
            {
              // Reached only by the last holder of a factory that this class created.
              _wicFactory.Dispose();
            }
          }
          // Cleared even for a caller-supplied factory, so a disposed instance no longer refers to
          // it.
          _wicFactory = null;
          _refCounter = null;
        }
      }
      _disposed = true;

    }

    ~C1Bitmap()
    {
      Dispose(false);
    }

    #endregion

    #region ** metadata

    /// <summary>
    /// Returns a reference to the WIC imaging factory.
    /// </summary>
    public ImagingFactory ImagingFactory
    {
      get { return _wicFactory; }
    }

    /// <summary>
    /// Returns a reference to the native WIC bitmap.
    /// </summary>
    public C1.Util.DX.WIC.Bitmap NativeBitmap
    {
      get { return _bm; }
    }

    /// <summary>
    /// Returns <c>true</c> if image was loaded or created, <c>false</c> otherwise.
    /// </summary>
    public bool HasImage
    {
      get
      {
        return _bm != null;
      }
    }

    /// <summary>
    /// Returns <c>true</c> if image metadata is loaded to the object, <c>false</c> otherwise.
    /// </summary>
    public bool HasMetadata
    {
      get { return _hasMetadata; }
    }

    /// <summary>
    /// Returns the container format of the image.
    /// </summary>
    public ContainerFormat ContainerFormat
    {
      get { return _containerFormat; }
    }
    /// <summary>
    /// Returns the pixel format of the image.
    /// </summary>
    public PixelFormat PixelFormat
    {
      get { return _pixelFormat; }
    }
    /// <summary>
    /// Returns the pixel width of the image.
    /// </summary>
    public int PixelWidth
    {
      get { return _pixelWidth; }
    }
    /// <summary>
    /// Returns the pixel height of the image.
    /// </summary>
    public int PixelHeight
    {
      get { return _pixelHeight; }
    }
    /// <summary>
    /// Returns the DPI-X of the image.
    /// </summary>
    public double DpiX
    {
      get { return _dpiX; }
    }
    /// <summary>
    /// Returns the DPI-Y of the image.
    /// </summary>
    public double DpiY
    {
      get { return _dpiY; }
    }
    /// <summary>
    /// Gets or sets the flag indicating whether to load all extended metadata on import.
    /// </summary>
    public bool ExtendedMetadata
    {
      get { return _extendedMetadata; }
      set { _extendedMetadata = value; }
    }

    /// <summary>
    /// Returns the dictionary with global metadata of imported image. 
    /// Only frequently used tags are retrieved from image. 
    /// <see cref="ExtendedMetadata"/> needs to be <c>true</c> to retrieve all metadata tags.
    /// </summary>
    public Dictionary<string, object> GlobalMetadata { get { return _globalMetadata; } }

    /// <summary>
    /// Returns the dictionary with frame metadata of imported image. 
    /// Only frequently used tags are retrieved from image. 
    /// <see cref="ExtendedMetadata"/> needs to be <c>true</c> to retrieve all metadata tags.
    /// </summary>
    public Dictionary<string, object> FrameMetadata { get { return _frameMetadata; } }

    #endregion

    #region ** image preparation

    /// <summary>
    /// Discards previously loaded image and creates a new one.
    /// </summary>
    /// <param name="width">The width of the image.</param>
    /// <param name="height">The height of the image.</param>
    /// <param name="pixelFormat">The pixel format of the image.</param>
    public void CreateImage(int width, int height, PixelFormat pixelFormat)
    {
      // The old image is dropped before the arguments are checked, so a rejected call still leaves
      // the object empty.
      DiscardImage();

      if (width <= 0 || height <= 0)
      {
        throw new ArgumentException("Unable to create an image of empty size.", width <= 0 ? "width" : "height");
      }

      if (pixelFormat == PixelFormat.Unknown)
      {
        throw new FormatException(string.Format("PixelFormat ({0}) of the image is unsupported.", pixelFormat));
      }

      // Unknown was rejected above, so PixelFormatToGuid cannot throw here.
      _bm = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixelFormat), BitmapCreateCacheOption.CacheOnLoad);
      // New images get 96 DPI, both on the native bitmap and in the cached fields.
      _dpiX = 96.0;
      _dpiY = 96.0;
      _bm.SetResolution(_dpiX, _dpiY);

      _pixelWidth = width;
      _pixelHeight = height;
      _pixelFormat = pixelFormat;
      // Set directly because the cached fields came from the arguments rather than being read
      // back.
      _hasMetadata = true;
    }

    /// <summary>
    /// Releases the reference on the internal image and discards cached metadata.
    /// </summary>
    public void DiscardImage()
    {
      if (_bm != null)
      {
        _bm.Dispose();
        _bm = null;
      }

      // The metadata reset does not depend on _bm, because LoadMetadata can fill these fields
      // without any native bitmap.
      if (_hasMetadata)
      {
        _hasMetadata = false;
        _containerFormat = ContainerFormat.Unknown;
        _globalMetadata = null;
        _frameMetadata = null;
        _pixelWidth = 0;
        _pixelHeight = 0;
        _pixelFormat = PixelFormat.Unknown;
        _dpiX = 0;
        _dpiY = 0;
      }
    }

    /// <summary>
    /// Changes the DPI of the image.
    /// </summary>
    /// <param name="dpi">The new value of DPI for the image.</param>
    public void SetDpi(double dpi)
    {
      SetDpi(dpi, dpi);
    }

    /// <summary>
    /// Changes DPI-X and DPI-Y of the image.
    /// </summary>
    /// <param name="dpiX">The new value of DPI-X for the image.</param>
    /// <param name="dpiY">The new value of DPI-Y for the image.</param>
    public void SetDpi(double dpiX, double dpiY)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      // The native bitmap is updated first, so the cached values change only if that call
      // succeeds.
      _bm.SetResolution(dpiX, dpiY);
      _dpiX = dpiX;
      _dpiY = dpiY;
    }

    /// <summary>
    /// Returns the image stride in bytes.
    /// </summary>
    public int GetImageStride()
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      int stride;
      // A whole-image read lock is taken only to query the stride, which includes any padding the
      // native bitmap adds to each row.
      using (BitmapLock bmLock = _bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
      {
        stride = bmLock.GetStride();
      }

      return stride;
    }

    #endregion

    #region ** load

    /// <summary>
    /// Loads an image from the specified stream.
    /// </summary>
    /// <param name="stream">The stream with image data.</param>
    /// <param name="transforms">Transforms to apply.</param>
    public void Load(Stream stream, params BaseTransform[] transforms)
    {
      Load(stream, ContainerFormat.Unknown, null, transforms);
    }

    /// <summary>
    /// Loads an image from the specified stream.
    /// </summary>
    /// <param name="stream">The stream with image data.</param>
    /// <param name="containerFormat">The container format of the image.</param>
    /// <param name="imageRect">The rectangular region of the image to load.</param>
    /// <param name="transforms">Transforms to apply.</param>
    public void Load(Stream stream, ContainerFormat containerFormat, ImageRect? imageRect, params BaseTransform[] transforms)
    {
      // The previous image and metadata are dropped first, so a failed load leaves no image
      // behind.
      DiscardImage();

      WicStream wicStream = null;
      BitmapFrameDecode frame = null;

      BitmapDecoder decoder = null;
      // Any other format value, including Unknown, leaves decoder null, so WIC picks a decoder
      // from the stream contents below.
      switch (containerFormat)
      {
        case ContainerFormat.Bmp:
          decoder = BmpBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Gif:
          decoder = GifBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Ico:
          // Created by container GUID, as there is no dedicated decoder wrapper for ICO here.
          decoder = _wicFactory.CreateDecoder(ContainerFormatGuids.Ico, null);
          break;
        case ContainerFormat.Jpeg:
          decoder = JpegBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.JpegXR:
          decoder = WmpBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Png:
          decoder = PngBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Tiff:
          decoder = TiffBitmapDecoder.Create(_wicFactory);
          break;
      }

      try
      {
        wicStream = WicStream.Create(_wicFactory, stream);
        // With extended metadata the decoder caches everything at once. Otherwise data is read on
        // demand while the stream is still open.
        DecodeOptions options = _extendedMetadata ? DecodeOptions.CacheOnLoad : DecodeOptions.CacheOnDemand;
        if (decoder == null)
        {
          decoder = BitmapDecoder.Create(_wicFactory, wicStream, options);
        }
        else
        {
          decoder.Initialize(wicStream, options);
        }

        // get metadata
        LoadGlobalMetadata(decoder);
        // Only the first frame is loaded. Further frames of a GIF or TIFF are ignored.
        frame = decoder.GetFrame(0);
        if (_extendedMetadata)
        {
          LoadFrameMetadata(frame);
        }

        // The pixels are copied into memory here, so the frame, stream and decoder can be disposed
        // in finally right afterwards.
        InitFromSource(frame, imageRect, transforms);

      }
      finally
      {
        DXUtil.Dispose(ref frame);
        DXUtil.Dispose(ref wicStream);
        DXUtil.Dispose(ref decoder);
      }
    }

    /// <summary>
    /// Loads metadata of the spcified stream.
    /// </summary>
    /// <param name="stream">The stream with image data.</param>
    /// <param name="containerFormat">The container format of the image.</param>
    public void LoadMetadata(Stream stream, ContainerFormat containerFormat)
    {
      DiscardImage();

      WicStream wicStream = null;
      BitmapFrameDecode frame = null;

      BitmapDecoder decoder = null;
      switch (containerFormat)
      {
        case ContainerFormat.Bmp:
          decoder = BmpBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Gif:
          decoder = GifBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Ico:
          decoder = _wicFactory.CreateDecoder(ContainerFormatGuids.Ico, null);
          break;
        case ContainerFormat.Jpeg:
          decoder = JpegBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.JpegXR:
          decoder = WmpBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Png:
          decoder = PngBitmapDecoder.Create(_wicFactory);
          break;
        case ContainerFormat.Tiff:
          decoder = TiffBitmapDecoder.Create(_wicFactory);
          break;
      }

      try
      {
        wicStream = WicStream.Create(_wicFactory, stream);
        if (decoder == null)
        {
          // Always caches on load, whatever ExtendedMetadata says.
          decoder = BitmapDecoder.Create(_wicFactory, wicStream, DecodeOptions.CacheOnLoad);
        }
        else
        {
          decoder.Initialize(wicStream, DecodeOptions.CacheOnLoad);
        }

        // get metadata
        LoadGlobalMetadata(decoder);
        frame = decoder.GetFrame(0);
        if (_extendedMetadata)
        {
          LoadFrameMetadata(frame);
        }

        // Fills size, format and DPI from the frame without creating a native bitmap. Afterwards
        // HasMetadata is true while HasImage stays false.
        RefreshMetadata(frame);

      }
      finally
      {
        DXUtil.Dispose(ref frame);
        DXUtil.Dispose(ref wicStream);
        DXUtil.Dispose(ref decoder);
      }
    }

    /// <summary>
    /// Loads an image from the specified file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="transforms">Transforms to apply.</param>
    public void Load(string fileName, params BaseTransform[] transforms)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        Load(fileStream, transforms);
      }
    }

    /// <summary>
    /// Loads an image from the specified file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="containerFormat">The container format of the image.</param>
    /// <param name="imageRect">The rectangular region of the image to load.</param>
    /// <param name="transforms">Transforms to apply.</param>
    public void Load(string fileName, ContainerFormat containerFormat, ImageRect? imageRect, params BaseTransform[] transforms)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        Load(fileStream, containerFormat, imageRect, transforms);
      }
    }

    /// <summary>
    /// Loads the image metadata from the specified file.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="containerFormat">The container format of the image.</param>
    public void LoadMetadata(string fileName, ContainerFormat containerFormat)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        LoadMetadata(fileStream, containerFormat);
      }
    }

    /// <summary>
    /// Maps the decoder's container GUID to ContainerFormat. Only GIF reads global metadata, and
    /// only when ExtendedMetadata is set; for every other format GlobalMetadata stays null.
    /// </summary>
    private void LoadGlobalMetadata(BitmapDecoder decoder)
    {
      Guid containerFormat = decoder.GetContainerFormat();
      if (containerFormat == ContainerFormatGuids.Png)
      {
        _containerFormat = ContainerFormat.Png;
      }
      else if (containerFormat == ContainerFormatGuids.Jpeg)
      {
        _containerFormat = ContainerFormat.Jpeg;
      }
      else if (containerFormat == ContainerFormatGuids.Gif)
      {
        _containerFormat = ContainerFormat.Gif;
        if (_extendedMetadata)
        {
          using (MetadataQueryReader queryReader = decoder.GetMetadataQueryReader())
          {
            if (queryReader != null)
            {
              // Created even when no query succeeds, so a GIF can end up with an empty dictionary.
              _globalMetadata = new Dictionary<string, object>();
              object val = null;
              foreach (string query in queryReader.QueryPaths)
              {
                // Paths whose value cannot be read are skipped.
                if (queryReader.TryGetMetadataByName(query, ref val).Success)
                  _globalMetadata.Add(query, val);
              }
            }
          }
        }
      }
      else if (containerFormat == ContainerFormatGuids.Ico)
      {
        _containerFormat = ContainerFormat.Ico;
      }
      else if (containerFormat == ContainerFormatGuids.Tiff)
      {
        _containerFormat = ContainerFormat.Tiff;
      }
      else if (containerFormat == ContainerFormatGuids.Bmp)
      {
        _containerFormat = ContainerFormat.Bmp;
      }
      else if (containerFormat == ContainerFormatGuids.Wmp)
      {
        // WMP is the WIC container GUID used for JPEG XR.
        _containerFormat = ContainerFormat.JpegXR;
      }
      else
      {
        _containerFormat = ContainerFormat.Unknown;
      }
    }

    private void LoadFrameMetadata(BitmapFrameDecode frame)
    {
      // BMP, ICO and Unknown are skipped, which leaves FrameMetadata null.
      switch (_containerFormat)
      {
        case ContainerFormat.Gif:
        case ContainerFormat.Jpeg:
        case ContainerFormat.JpegXR:
        case ContainerFormat.Png:
        case ContainerFormat.Tiff:
          using (MetadataQueryReader queryReader = frame.GetMetadataQueryReader())
          {
            if (queryReader != null)
            {
              Dictionary<string, object> metadata = null;
              object val = null;
              foreach (string query in queryReader.QueryPaths)
              {
                if (queryReader.TryGetMetadataByName(query, ref val).Success)
                {
                  // Created lazily, so FrameMetadata stays null when no tag could be read.
                  if (metadata == null)
                    metadata = new Dictionary<string, object>();
                  metadata.Add(query, val);
                }
              }
              _frameMetadata = metadata;
            }
          }
          break;
      }
    }

    #endregion
    #region ** save

    /// <summary>
    /// Saves the image to the specified stream in the specified format.
    /// </summary>
    /// <param name="stream">The stream to save the image.</param>
    /// <param name="format">The format of the file.</param>
    /// <param name="options">The codec-specific options.</param>
    public void Save(Stream stream, ContainerFormat format, BaseOptions options = null)
    {
      // Each cast throws InvalidCastException when the options belong to another format. A null
      // value passes through and means encoder defaults. ICO has no encoder and ends up in the
      // default branch.
      switch (format)
      {
        case ContainerFormat.Bmp:
          SaveAsBmp(stream, (BmpOptions)options);
          break;
        case ContainerFormat.Gif:
          SaveAsGif(stream, (GifOptions)options);
          break;
        case ContainerFormat.Jpeg:
          SaveAsJpeg(stream, (JpegOptions)options);
          break;
        case ContainerFormat.JpegXR:
          SaveAsJpegXR(stream, (JpegXROptions)options);
          break;
        case ContainerFormat.Png:
          SaveAsPng(stream, (PngOptions)options);
          break;
        case ContainerFormat.Tiff:
          SaveAsTiff(stream, (TiffOptions)options);
          break;
        default:
          throw new ArgumentException(string.Format("No encoder for {0} format.", format), "format");
      }
    }

    /// <summary>
    /// Saves the image to the specified stream in BMP format.
    /// </summary>
    /// <param name="stream">The stream to save the image.</param>
    /// <param name="options">BMP encoder options.</param>
    public unsafe void SaveAsBmp(Stream stream, BmpOptions options)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      using (BmpBitmapEncoder encoder = BmpBitmapEncoder.Create(_wicFactory, stream))
      {
        BitmapFrameEncode frame = BitmapFrameEncode.Create(encoder);
        if (options != null)
        {
          // Options must be set before Initialize, which hands them to the encoder.
          if (options.EnableV5Header32bppBGRA.HasValue)
            frame.Options.EnableV5Header32bppBGRA = options.EnableV5Header32bppBGRA.Value;
        }
        frame.Initialize();
        // A null SourceRect writes the whole image; otherwise only the rectangle is written.
        if (options == null || options.SourceRect == null)
        {
          frame.WriteSource(_bm, IntPtr.Zero);
        }
        else
        {
          // Pass rectangle by reference.
          ImageRect rect = options.SourceRect.Value;
          // A nullable's value cannot have its address taken, so it is copied to a local first.
          frame.WriteSource(_bm, new IntPtr(&rect));
        }
        // The frame must be committed before the encoder, which finishes the whole stream.
        frame.Commit();
        encoder.Commit();
        frame.Dispose();
      }
    }

    /// <summary>
    /// Saves the image to the specified stream in GIF format.
    /// </summary>
    /// <param name="stream">The stream to save the image.</param>
    /// <param name="options">GIF encoder options.</param>
    public unsafe void SaveAsGif(Stream stream, GifOptions options)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      using (GifBitmapEncoder encoder = GifBitmapEncoder.Create(_wicFactory, stream))
      {
        BitmapFrameEncode frame = BitmapFrameEncode.Create(encoder);
        frame.Initialize();
        if (options == null || options.SourceRect == null)
        {
          frame.WriteSource(_bm, IntPtr.Zero);
        }
        else
        {
          // Pass rectangle by reference.
          ImageRect rect = options.SourceRect.Value;
          frame.WriteSource(_bm, new IntPtr(&rect));
        }
        frame.Commit();
        encoder.Commit();
        frame.Dispose();
      }
    }

    /// <summary>
    /// Saves the image to the specified stream in JPEG format.
    /// </summary>
    /// <param name="stream">The stream to save the image.</param>
    /// <param name="options">JPEG encoder options.</param>
    public unsafe void SaveAsJpeg(Stream stream, JpegOptions options)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      using (JpegBitmapEncoder encoder = JpegBitmapEncoder.Create(_wicFactory, stream))
      {
        BitmapFrameEncode frame = BitmapFrameEncode.Create(encoder);
        if (options != null)
        {
          // Only options with a value override the encoder defaults.
          if (options.ImageQuality.HasValue)
            frame.Options.ImageQuality = options.ImageQuality.Value;
          if (options.TransformOptions.HasValue)
            frame.Options.BitmapTransform = options.TransformOptions.Value;
          if (options.SuppressApp0.HasValue)
            frame.Options.SuppressApp0 = options.SuppressApp0.Value;
        }
        frame.Initialize();
        if (options == null || options.SourceRect == null)
        {
          frame.WriteSource(_bm, IntPtr.Zero);
        }
        else
        {
          // Pass rectangle by reference.
          ImageRect rect = options.SourceRect.Value;
          frame.WriteSource(_bm, new IntPtr(&rect));
        }
        frame.Commit();
        encoder.Commit();
        frame.Dispose();
      }
    }

    /// <summary>
    /// Saves the image to the specified stream in Windows Media Photo format.
    /// </summary>
    /// <param name="stream">The stream to save the image.</param>
    /// <param name="options">Windows Media Photo encoder options.</param>
    public unsafe void SaveAsJpegXR(Stream stream, JpegXROptions options)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      using (WmpBitmapEncoder encoder = WmpBitmapEncoder.Create(_wicFactory, stream))
      {
        BitmapFrameEncode frame = BitmapFrameEncode.Create(encoder);
        if (options != null)
        {
          if (options.AlphaDataDiscard != null)
            frame.Options.AlphaDataDiscard = options.AlphaDataDiscard.Value;
          if (options.AlphaQuality != null)
            frame.Options.AlphaQuality = options.AlphaQuality.Value;
          if (options.TransformOptions != null)
            frame.Options.BitmapTransform = options.TransformOptions.Value;
          if (options.CompressedDomainTranscode != null)
            frame.Options.CompressedDomainTranscode = options.CompressedDomainTranscode.Value;
          if (options.FrequencyOrder != null)
            frame.Options.FrequencyOrder = options.FrequencyOrder.Value;
          if (options.HorizontalTileSlices != null)
            frame.Options.HorizontalTileSlices = options.HorizontalTileSlices.Value;
          if (options.IgnoreOverlap != null)
            frame.Options.IgnoreOverlap = options.IgnoreOverlap.Value;
          if (options.ImageDataDiscard != null)
            frame.Options.ImageDataDiscard = options.ImageDataDiscard.Value;
          if (options.ImageQuality != null)
            frame.Options.ImageQuality = options.ImageQuality.Value;
          if (options.InterleavedAlpha != null)
            frame.Options.InterleavedAlpha = options.InterleavedAlpha.Value;
          if (options.Lossless != null)
            frame.Options.Lossless = options.Lossless.Value;
          if (options.Overlap != null)
            frame.Options.Overlap = options.Overlap.Value;
          if (options.ProgressiveMode != null)
            frame.Options.ProgressiveMode = options.ProgressiveMode.Value;
          if (options.Quality != null)
            frame.Options.Quality = options.Quality.Value;
          if (options.StreamOnly != null)
            frame.Options.StreamOnly = options.StreamOnly.Value;
          if (options.Subsampling != null)
            frame.Options.Subsampling = options.Subsampling.Value;
          if (options.UseCodecOptions != null)
            frame.Options.UseCodecOptions = options.UseCodecOptions.Value;
          if (options.VerticalTileSlices != null)
            frame.Options.VerticalTileSlices = options.VerticalTileSlices.Value;
        }
        frame.Initialize();
        if (options == null || options.SourceRect == null)
        {
          frame.WriteSource(_bm, IntPtr.Zero);
        }
        else
        {
          // Pass rectangle by reference.
          ImageRect rect = options.SourceRect.Value;
          frame.WriteSource(_bm, new IntPtr(&rect));
        }
        frame.Commit();
        encoder.Commit();
        frame.Dispose();
      }
    }

    /// <summary>
    /// Saves the image to the specified stream in PNG format.
    /// </summary>
    /// <param name="stream">The stream to save the image.</param>
    /// <param name="options">PNG encoder options.</param>
    public unsafe void SaveAsPng(Stream stream, PngOptions options)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      using (PngBitmapEncoder encoder = PngBitmapEncoder.Create(_wicFactory, stream))
      {
        BitmapFrameEncode frame = BitmapFrameEncode.Create(encoder);
        if (options != null)
        {
          if (options.Interlace != null)
            frame.Options.InterlaceOption = options.Interlace.Value;
          if (options.Filter != null)
            frame.Options.FilterOption = options.Filter.Value;
        }
        frame.Initialize();
        if (options == null || options.SourceRect == null)
        {
          frame.WriteSource(_bm, IntPtr.Zero);
        }
        else
        {
          // Pass rectangle by reference.
          ImageRect rect = options.SourceRect.Value;
          frame.WriteSource(_bm, new IntPtr(&rect));
        }
        frame.Commit();
        encoder.Commit();
        frame.Dispose();
      }
    }

    /// <summary>
    /// Saves the image to the specified stream in TIFF format.
    /// </summary>
    /// <param name="stream">The stream to save the image.</param>
    /// <param name="options">TIFF encoder options.</param>
    public unsafe void SaveAsTiff(Stream stream, TiffOptions options)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      using (TiffBitmapEncoder encoder = TiffBitmapEncoder.Create(_wicFactory, stream))
      {
        BitmapFrameEncode frame = BitmapFrameEncode.Create(encoder);
        if (options != null)
        {
          if (options.CompressionQuality.HasValue)
            frame.Options.CompressionQuality = options.CompressionQuality.Value;
          if (options.TIFFCompressionMethod.HasValue)
            frame.Options.TiffCompressionMethod = options.TIFFCompressionMethod.Value;
        }
        frame.Initialize();
        if (options == null || options.SourceRect == null)
        {
          frame.WriteSource(_bm, IntPtr.Zero);
        }
        else
        {
          // Pass rectangle by reference.
          ImageRect rect = options.SourceRect.Value;
          frame.WriteSource(_bm, new IntPtr(&rect));
        }
        frame.Commit();
        encoder.Commit();
        frame.Dispose();
      }
    }

    /// <summary>
    /// Saves the image to the specified file in the specified format.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    /// <param name="format">The format of the file.</param>
    /// <param name="options">The codec-specific options.</param>
    public void Save(string fileName, ContainerFormat format, BaseOptions options = null)
    {
      switch (format)
      {
        case ContainerFormat.Bmp:
          SaveAsBmp(fileName, (BmpOptions)options);
          break;
        case ContainerFormat.Gif:
          SaveAsGif(fileName, (GifOptions)options);
          break;
        case ContainerFormat.Jpeg:
          SaveAsJpeg(fileName, (JpegOptions)options);
          break;
        case ContainerFormat.JpegXR:
          SaveAsJpegXR(fileName, (JpegXROptions)options);
          break;
        case ContainerFormat.Png:
          SaveAsPng(fileName, (PngOptions)options);
          break;
        case ContainerFormat.Tiff:
          SaveAsTiff(fileName, (TiffOptions)options);
          break;
        default:
          throw new ArgumentException(string.Format("No encoder for {0} format.", format), "format");
      }
    }

    /// <summary>
    /// Saves the image to the specified file in BMP format.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    /// <param name="options">BMP encoder options.</param>
    public void SaveAsBmp(string fileName, BmpOptions options)
    {
      // FileMode.Create truncates an existing file, so a failed save can leave a partial or empty
      // file.
      using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
      {
        SaveAsBmp(fileStream, options);
      }
    }

    /// <summary>
    /// Saves the image to the specified file in GIF format.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    /// <param name="options">GIF encoder options.</param>
    public void SaveAsGif(string fileName, GifOptions options)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
      {
        SaveAsGif(fileStream, options);
      }
    }

    /// <summary>
    /// Saves the image to the specified file in JPEG format.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    /// <param name="options">JPEG encoder options.</param>
    public void SaveAsJpeg(string fileName, JpegOptions options)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
      {
        SaveAsJpeg(fileStream, options);
      }
    }

    /// <summary>
    /// Saves the image to the specified file in Windows Media Photo format.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    /// <param name="options">Windows Media Photo encoder options.</param>
    public void SaveAsJpegXR(string fileName, JpegXROptions options)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
      {
        SaveAsJpegXR(fileStream, options);
      }
    }

    /// <summary>
    /// Saves the image to the specified file in PNG format.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    /// <param name="options">PNG encoder options.</param>
    public void SaveAsPng(string fileName, PngOptions options)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
      {
        SaveAsPng(fileStream, options);
      }
    }

    /// <summary>
    /// Saves the image to the specified file in TIFF format.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    /// <param name="options">TIFF encoder options.</param>
    public void SaveAsTiff(string fileName, TiffOptions options)
    {
      using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
      {
        SaveAsTiff(fileStream, options);
      }
    }

    #endregion

    #region ** pixel access

    /// <summary>
    /// Converts the image to a byte array.
    /// </summary>
    public unsafe byte[] ToByteArray()
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      // Rows are packed without padding and rounded up to whole bytes. For example, 10 pixels at 4
      // bpp take (40 + 7) >> 3 = 5 bytes, and 3 pixels at 24 bpp take 9 bytes.
      int rowBytes = (_pixelWidth * _formatBpp[(int)_pixelFormat] + 7) >> 3;
      byte[] bytes = new byte[rowBytes * _pixelHeight];

      using (BitmapLock bmLock = _bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
      {
        IntPtr src = bmLock.GetDataPointer();
        int stride = bmLock.GetStride();

        fixed (byte* buf = bytes)
        {
          IntPtr dst = new IntPtr(buf);
          // The source advances by the native stride and the destination by the packed row size,
          // which drops the per-row padding.
          for (int i = 0; i < _pixelHeight; i++)
          {
            DXUtil.CopyMemory(dst, src, rowBytes);
            src += stride;
            dst += rowBytes;
          }
        }
      }

      return bytes;
    }

    /// <summary>
    /// Converts the image to a byte array with stride included.
    /// </summary>
    /// <param name="stride">The stride in bytes.</param>
    public unsafe byte[] ToByteArray(out int stride)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      byte[] bytes = null;

      using (BitmapLock bmLock = _bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
      {
        IntPtr src = bmLock.GetDataPointer();
        stride = bmLock.GetStride();
        // This includes the padding after each row, so the array holds stride × height bytes. For
        // 10 pixels at 24 bpp with a stride of 32, each row brings 2 extra bytes beyond its 30
        // pixel bytes.
        int count = stride * _pixelHeight;
        bytes = new byte[count];

        fixed (byte* buf = bytes)
        {
          DXUtil.CopyMemory(new IntPtr(buf), src, count);
        }
      }

      return bytes;
    }

    /// <summary>
    /// Converts the image fragment to a byte array without stride. Throws an exception if PixelFormat is not a multiple of 8.
    /// </summary>
    /// <param name="srcRect">The rectangular fragment of the image to convert.</param>
    public unsafe byte[] ToByteArray(ImageRect srcRect)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      // An empty rectangle returns null, not an empty array.
      if (!srcRect.HasSpace)
        return null;

      if (srcRect.X < 0 || srcRect.Y < 0 || srcRect.Right > _pixelWidth || srcRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
      }

      int bpp = _formatBpp[(int)_pixelFormat];
      // The fragment must start on a byte boundary. At 4 bpp, X = 3 gives 12 bits and is rejected,
      // while X = 2 gives 8 bits and passes. Formats of 8 bpp or more pass for any X.
      if ((srcRect.X * bpp & 7) != 0)
      {
        throw new ArgumentException("Unable to export the image fragment with given X offset.", "srcRect");
      }

      int rowBytes = (srcRect.Width * bpp + 7) >> 3;
      byte[] bytes = new byte[rowBytes * srcRect.Height];

      // srcRect is a by-value parameter, so its address stays valid for the whole call. The data
      // pointer starts at the rectangle's first pixel, and successive rows are stride bytes apart.
      using (BitmapLock bmLock = _bm.Lock(new IntPtr(&srcRect), BitmapLockFlags.Read))
      {
        IntPtr src = bmLock.GetDataPointer();
        int stride = bmLock.GetStride();

        fixed (byte* buf = bytes)
        {
          IntPtr dst = new IntPtr(buf);
          for (int i = 0; i < srcRect.Height; i++)
          {
            DXUtil.CopyMemory(dst, src, rowBytes);
            src += stride;
            dst += rowBytes;
          }
        }
      }

      return bytes;
    }

    /// <summary>
    /// Exports the image fragment to a byte array without stride with format-specific alignment or to a buffer. 
    /// Throws an exception if PixelFormat is not a multiple of 8.
    /// </summary>
    /// <param name="dstPtr">The destination buffer.</param>
    /// <param name="srcRect">The rectangular fragment of the image to convert.</param>
    public unsafe int ExportFragment(IntPtr dstPtr, ImageRect srcRect)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      // An empty rectangle returns 0 and writes nothing.
      if (!srcRect.HasSpace)
        return 0;

      if (srcRect.X < 0 || srcRect.Y < 0 || srcRect.Right > _pixelWidth || srcRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
      }

      int bpp = _formatBpp[(int)_pixelFormat];
      if ((srcRect.X * bpp & 7) != 0)
      {
        throw new ArgumentException("Unable to export the image fragment with given X offset.", "srcRect");
      }

      int rowBytes = (srcRect.Width * bpp + 7) >> 3;
      int byteCount = rowBytes * srcRect.Height;

      // Passing IntPtr.Zero only computes the size: the byte count is returned without locking or
      // copying, so a caller can size its buffer first. A real buffer must hold at least byteCount
      // bytes, because nothing here can check it.
      if (dstPtr != IntPtr.Zero)
      {
        using (BitmapLock bmLock = _bm.Lock(new IntPtr(&srcRect), BitmapLockFlags.Read))
        {
          IntPtr src = bmLock.GetDataPointer();
          int stride = bmLock.GetStride();
          for (int i = 0; i < srcRect.Height; i++)
          {
            DXUtil.CopyMemory(dstPtr, src, rowBytes);
            src += stride;
            dstPtr += rowBytes;
          }
        }
      }

      return byteCount;
    }

    /// <summary>
    /// Converts the image to a WriteableBitmap for displaying with WPF Image.
    /// </summary>
    public System.Windows.Media.Imaging.WriteableBitmap ToWriteableBitmap()
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      System.Windows.Media.PixelFormat wb_pf = ToWPFPixelFormat(_pixelFormat);
      // Formats without a WPF counterpart are rejected before anything is allocated.
      if (wb_pf == System.Windows.Media.PixelFormats.Default)
      {
        throw new FormatException(string.Format("PixelFormat ({0}) of the image is incompatible with WriteableBitmap.", _pixelFormat));
      }

      ImageRect rect = new ImageRect(_pixelWidth, _pixelHeight);

      // The palette is non-null only for indexed formats whose image has a palette.
      System.Windows.Media.Imaging.WriteableBitmap wb = new System.Windows.Media.Imaging.WriteableBitmap(rect.Width, rect.Height, _dpiX, _dpiY, wb_pf, GetWPFPalette());
      ExportFragmentCore(wb, rect);
      return wb;
    }

    /// <summary>
    /// Converts the image fragment to a WriteableBitmap for displaying with WPF Image. Throws an exception if PixelFormat is not supported.
    /// </summary>
    /// <param name="srcRect">The rectangular fragment of the image to convert.</param>
    public System.Windows.Media.Imaging.WriteableBitmap ToWriteableBitmap(ImageRect srcRect)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      // An empty rectangle returns null.
      if (!srcRect.HasSpace)
        return null;

      if (srcRect.X < 0 || srcRect.Y < 0 || srcRect.Right > _pixelWidth || srcRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
      }

      System.Windows.Media.PixelFormat wb_pf = ToWPFPixelFormat(_pixelFormat);
      if (wb_pf == System.Windows.Media.PixelFormats.Default)
      {
        throw new FormatException(string.Format("PixelFormat ({0}) of the image is incompatible with WriteableBitmap.", _pixelFormat));
      }

      if ((srcRect.X * _formatBpp[(int)_pixelFormat] & 7) != 0)
      {
        throw new ArgumentException("Unable to export the image fragment with given X offset.", "srcRect");
      }

      System.Windows.Media.Imaging.WriteableBitmap wb = new System.Windows.Media.Imaging.WriteableBitmap(srcRect.Width, srcRect.Height, _dpiX, _dpiY, wb_pf, GetWPFPalette());
      ExportFragmentCore(wb, srcRect);
      return wb;
    }

    /// <summary>
    /// Converts the image to a WriteableBitmap for displaying with WPF Image.
    /// </summary>
    /// <param name="writeableBitmap">The destination WriteableBitmap.</param>
    /// <param name="srcRect">The source rectangle of the image to convert.</param>
    public void ExportFragment(System.Windows.Media.Imaging.WriteableBitmap writeableBitmap, ImageRect srcRect)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      if (!srcRect.HasSpace)
        return;

      // The sizes must match exactly, because no scaling is done.
      if (srcRect.Width != writeableBitmap.PixelWidth || srcRect.Height != writeableBitmap.PixelHeight)
      {
        throw new ArgumentException("The source size does not correspond to the size of the destination WriteableBitmap.", "srcRect");
      }

      if (srcRect.X < 0 || srcRect.Y < 0 || srcRect.Right > _pixelWidth || srcRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
      }

      if (ToWPFPixelFormat(_pixelFormat) != writeableBitmap.Format)
      {
        throw new FormatException(string.Format("PixelFormat ({0}) of the source image does not match the format of the target WriteableBitmap.", _pixelFormat));
      }

      if ((srcRect.X * _formatBpp[(int)_pixelFormat] & 7) != 0)
      {
        throw new ArgumentException("Unable to export the image fragment with given X offset.", "srcRect");
      }

      ExportFragmentCore(writeableBitmap, srcRect);
    }

    /// <summary>
    /// Builds a WPF palette only for the four indexed formats. It returns null for other formats or
    /// when the image has no palette.
    /// </summary>
    System.Windows.Media.Imaging.BitmapPalette GetWPFPalette()
    {
      System.Windows.Media.Imaging.BitmapPalette wb_pal = null;
      switch (_pixelFormat)
      {
        case PixelFormat.Format1bppIndexed:
        case PixelFormat.Format2bppIndexed:
        case PixelFormat.Format4bppIndexed:
        case PixelFormat.Format8bppIndexed:
          Palette pal = GetPalette();
          if (pal != null)
          {
            List<PaletteColor> colors = pal.Colors;
            List<System.Windows.Media.Color> wb_colors = new List<System.Windows.Media.Color>(colors.Count);
            for (int i = 0; i < colors.Count; i++)
            {
              wb_colors.Add(colors[i].ToColor());
            }
            wb_pal = new System.Windows.Media.Imaging.BitmapPalette(wb_colors);
          }
          break;
      }
      return wb_pal;
    }

    unsafe void ExportFragmentCore(System.Windows.Media.Imaging.WriteableBitmap wb, ImageRect srcRect)
    {
      using (BitmapLock bmLock = _bm.Lock(new IntPtr(&srcRect), BitmapLockFlags.Read))
      {
        int bufferSize;
        IntPtr data = bmLock.GetDataPointer(out bufferSize);
        int stride = bmLock.GetStride();
        // Writes the locked rectangle to (0,0) of the target. The lock's own buffer size and
        // stride are passed, so WPF skips the row padding instead of this code copying row by row.
        wb.WritePixels(new System.Windows.Int32Rect(0, 0, srcRect.Width, srcRect.Height), data, bufferSize, stride, 0, 0);
      }
    }

    /// <summary>
    /// Converts the image to a D2D.Bitmap1 for displaying as the background of the WPF D2D rendering target.
    /// </summary>
    /// <param name="context">The D2D context to use for conversion.</param>
    /// <param name="bitmapOptions">The options of the D2D.Bitmap1 to create.</param>
    /// <param name="transforms">Transforms to apply.</param>
    public Bitmap1 ToD2DBitmap1(DeviceContext context, BitmapOptions bitmapOptions, params BaseTransform[] transforms)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      Bitmap1 d2dBitmap = null;

      int c_trans = transforms != null ? transforms.Length : 0;
      List<ComObject> converted = null;
      if (c_trans > 0)
      {
        converted = new List<ComObject>(c_trans);
      }

      // Each transform wraps the previous link. The chain starts at the native bitmap, which this
      // method does not dispose.
      BitmapSource currLink = _bm;
      try
      {
        for (int i = 0; i < c_trans; i++)
        {
          currLink = transforms[i].Init(_wicFactory, currLink);
          // Every intermediate is recorded so that finally can release it whether or not creation
          // succeeds.
          converted.Add(currLink);
        }

        C1.Util.DX.DXGI.Format dxf = 0;
        AlphaMode am = 0;
        // The format checked is that of the last link in the chain, so a transform can convert an
        // unsupported image into one of the four accepted formats.
        switch (PixelFormatFromGuid(currLink.GetPixelFormat()))
        {
          case PixelFormat.Format8bppAlpha:
            dxf = C1.Util.DX.DXGI.Format.A8UNorm;
            am = AlphaMode.Straight;
            break;
          case PixelFormat.Format32bppPBGRA:
            dxf = C1.Util.DX.DXGI.Format.B8G8R8A8UNorm;
            am = AlphaMode.Premultiplied;
            break;
          case PixelFormat.Format32bppPRGBA:
            dxf = C1.Util.DX.DXGI.Format.R8G8B8A8UNorm;
            am = AlphaMode.Premultiplied;
            break;
          case PixelFormat.Format32bppBGR:
            dxf = C1.Util.DX.DXGI.Format.B8G8R8A8UNorm;
            // 32bppBGR has an unused fourth byte, so it is exposed as BGRA with the alpha ignored.
            am = AlphaMode.Ignore;
            break;
          default:
            throw new FormatException(string.Format("PixelFormat ({0}) of the image is incompatible with D2D.Bitmap1. Supported pixel formats: Format8bppAlpha, Format32bppPBGRA, Format32bppPRGBA, Format32bppBGR.", _pixelFormat));
        }
        // The resolution is taken from the cached DPI and narrowed to float for Direct2D.
        BitmapProperties1 bmpProperties = new BitmapProperties1(new C1.Util.DX.Direct2D.PixelFormat(dxf, am), (float)_dpiX, (float)_dpiY, bitmapOptions);
        d2dBitmap = context.CreateBitmap1FromWicBitmap(currLink, bmpProperties);

      }
      finally
      {
        // Release all temporary transformants:
        if (converted != null)
        {
          // Released only after CreateBitmap1FromWicBitmap has read the pixels into the Direct2D
          // bitmap.
          for (int i = 0; i < converted.Count; i++)
          {
            converted[i].Dispose();
          }
        }
      }

      return d2dBitmap;
    }

    #endregion

    #region ** import

    /// <summary>
    /// Imports a bitmap image from the specified object.
    /// </summary>
    /// <param name="bitmap">Bitmap to convert.</param>
    public void Import(C1Bitmap bitmap)
    {
      int width = bitmap._pixelWidth;
      int height = bitmap._pixelHeight;
      PixelFormat pixFmt = bitmap._pixelFormat;
      // Uses the source's width and format. For example, 100 pixels at 24 bpp take 300 bytes per
      // row.
      int rowBytes = (width * _formatBpp[(int)pixFmt] + 7) >> 3;

      // Fast path: when the size and format are the same, the existing native bitmap is reused and
      // rows are copied in place. Any mismatch falls through to building a new bitmap.
      if (_bm != null && _pixelWidth == width && _pixelFormat == pixFmt && _pixelHeight == height)
      {
        using (BitmapLock srcLock = bitmap._bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
        {
          using (BitmapLock dstLock = _bm.Lock(IntPtr.Zero, BitmapLockFlags.Write))
          {
            IntPtr src = srcLock.GetDataPointer();
            int srcStride = srcLock.GetStride();

            IntPtr dst = dstLock.GetDataPointer();
            int dstStride = dstLock.GetStride();

            for (int i = 0; i < height; i++)
            {
              DXUtil.CopyMemory(dst, src, rowBytes);
              src += srcStride;
              dst += dstStride;
            }
          }
        }
        // Only DPI can differ on the fast path. It is updated both on the native bitmap and in the
        // cached fields.
        if (_dpiX != bitmap._dpiX || _dpiY != bitmap._dpiY)
        {
          _dpiX = bitmap._dpiX;
          _dpiY = bitmap._dpiY;
          _bm.SetResolution(_dpiX, _dpiY);
        }
        return;
      }

      // The slow path always drops the current image first, so a source without an image leaves
      // this object empty.
      DiscardImage();

      if (bitmap._bm != null)
      {
        // Built in a temporary and assigned only after the copy succeeds. On failure the temporary
        // is disposed and this object stays empty.
        C1.Util.DX.WIC.Bitmap tempSelection = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixFmt), BitmapCreateCacheOption.CacheOnLoad);
        try
        {
          tempSelection.SetResolution(bitmap._dpiX, bitmap._dpiY);
          using (BitmapLock srcLock = bitmap._bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
          {
            using (BitmapLock dstLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
            {
              IntPtr src = srcLock.GetDataPointer();
              int srcStride = srcLock.GetStride();
              IntPtr dst = dstLock.GetDataPointer();
              int dstStride = dstLock.GetStride();
              for (int i = 0; i < height; i++)
              {
                DXUtil.CopyMemory(dst, src, rowBytes);
                src += srcStride;
                dst += dstStride;
              }
            }
          }
        }
        catch
        {
          tempSelection.Dispose();
          throw;
        }

        _bm = tempSelection;
        // ContainerFormat and the metadata dictionaries stay cleared after an import.
        RefreshMetadata(tempSelection);
      }
    }

    /// <summary>
    /// Imports the image fragment from the specified object.
    /// </summary>
    /// <param name="bitmap">Bitmap to convert.</param>
    /// <param name="dstX">The x-coordinate of the upper left corner of the destination rectangle.</param>
    /// <param name="dstY">The y-coordinate of the upper left corner of the destination rectangle.</param>
    public unsafe void ImportAsFragment(C1Bitmap bitmap, int dstX, int dstY)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      // The whole source image is copied to (dstX, dstY), so the rectangle takes the source's
      // size.
      ImageRect dstRect = new ImageRect { X = dstX, Y = dstY, Width = bitmap.PixelWidth, Height = bitmap.PixelHeight };
      if (!dstRect.HasSpace)
        return;

      if (dstX < 0 || dstRect.Right > _pixelWidth)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstX");
      }

      if (dstY < 0 || dstRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstY");
      }

      if (_pixelFormat != bitmap._pixelFormat)
      {
        throw new FormatException("Pixel format of the source bitmap does not match the format of the target bitmap.");
      }

      int pixelBits = _formatBpp[(int)_pixelFormat];

      // The destination must start on a byte boundary, for the same reason as in
      // ToByteArray(ImageRect).
      if ((dstX * pixelBits & 7) != 0)
      {
        throw new ArgumentException("Unable to import the image fragment with given X offset.", "dstX");
      }

      // Both bitmaps are locked at the same time. Source rows are read from its top-left corner.
      using (BitmapLock srcLock = bitmap._bm.Lock(IntPtr.Zero, BitmapLockFlags.Read))
      {
        using (BitmapLock dstLock = _bm.Lock(new IntPtr(&dstRect), BitmapLockFlags.Write))
        {
          IntPtr src = srcLock.GetDataPointer();
          int srcStride = srcLock.GetStride();
          IntPtr dst = dstLock.GetDataPointer();
          int dstStride = dstLock.GetStride();

          int rowBytes = (dstRect.Width * pixelBits + 7) >> 3;
          for (int i = 0; i < dstRect.Height; i++)
          {
            DXUtil.CopyMemory(dst, src, rowBytes);
            src += srcStride;
            dst += dstStride;
          }
        }
      }
    }

    /// <summary>
    /// Imports a bitmap image from the specified byte array.
    /// </summary>
    /// <param name="bytes">Byte array to copy.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="pixelFormat">Pixel format of the image.</param>
    public unsafe void Import(byte[] bytes, int width, int height, PixelFormat pixelFormat)
    {
      // The current image is dropped before validation. An empty size returns without throwing and
      // leaves the object empty, and a size mismatch throws with the object already empty.
      DiscardImage();

      if (width <= 0 || height <= 0)
        return;

      int rowBytes = (width * _formatBpp[(int)pixelFormat] + 7) >> 3;

      // The length must match exactly. For example, 10 pixels at 4 bpp over 3 rows need 5 × 3 = 15
      // bytes. Unknown gives 0 bytes per row, and PixelFormatToGuid then throws for it.
      if (bytes.Length != rowBytes * height)
      {
        throw new ArgumentException("Incorrect size of the source byte array.", "bytes");
      }

      C1.Util.DX.WIC.Bitmap tempSelection = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixelFormat), BitmapCreateCacheOption.CacheOnLoad);
      try
      {
        // Raw pixels carry no resolution, so 96 DPI is assumed.
        tempSelection.SetResolution(96.0, 96.0);
        using (BitmapLock bmLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
        {
          IntPtr dst = bmLock.GetDataPointer();
          int stride = bmLock.GetStride();

          fixed (byte* buf = bytes)
          {
            IntPtr ptrSrc = new IntPtr(buf);
            for (int i = 0; i < height; i++)
            {
              DXUtil.CopyMemory(dst, ptrSrc, rowBytes);
              dst += stride;
              ptrSrc += rowBytes;
            }
          }
        }
      }
      catch
      {
        tempSelection.Dispose();
        throw;
      }

      _bm = tempSelection;
      RefreshMetadata(tempSelection);
    }

    /// <summary>
    /// Imports a bitmap image from the specified byte array.
    /// </summary>
    /// <param name="bytes">Byte array to copy.</param>
    /// <param name="stride">The source stride in bytes.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="pixelFormat">Pixel format of the image.</param>
    public unsafe void Import(byte[] bytes, int stride, int width, int height, PixelFormat pixelFormat)
    {
      DiscardImage();

      if (width <= 0 || height <= 0)
        return;

      // Here the length must be stride × height. Each row starts stride bytes after the previous
      // one, but only its first rowBytes bytes are copied, so stride must be at least rowBytes.
      if (bytes.Length != stride * height)
      {
        throw new ArgumentException("Incorrect size of the source byte array.", "bytes");
      }

      int rowBytes = (width * _formatBpp[(int)pixelFormat] + 7) >> 3;

      C1.Util.DX.WIC.Bitmap tempSelection = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixelFormat), BitmapCreateCacheOption.CacheOnLoad);
      try
      {
        tempSelection.SetResolution(96.0, 96.0);
        using (BitmapLock bmLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
        {
          IntPtr dst = bmLock.GetDataPointer();
          int dstStride = bmLock.GetStride();

          fixed (byte* buf = bytes)
          {
            IntPtr ptrSrc = new IntPtr(buf);
            for (int i = 0; i < height; i++)
            {
              DXUtil.CopyMemory(dst, ptrSrc, rowBytes);
              ptrSrc += stride;
              dst += dstStride;
            }
          }
        }
      }
      catch
      {
        tempSelection.Dispose();
        throw;
      }

      _bm = tempSelection;
      RefreshMetadata(tempSelection);
    }

    /// <summary>
    /// Imports the image fragment from the specified byte array.
    /// </summary>
    /// <param name="bytes">The source byte array. It must not include stride.</param>
    /// <param name="dstRect">The destination rectangle of the target image.</param>
    public unsafe void ImportAsFragment(byte[] bytes, ImageRect dstRect)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      if (!dstRect.HasSpace)
        return;

      if (dstRect.X < 0 || dstRect.Y < 0 || dstRect.Right > _pixelWidth || dstRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstRect");
      }

      int pixelBits = _formatBpp[(int)_pixelFormat];
      if ((dstRect.X * pixelBits & 7) != 0)
      {
        throw new ArgumentException("Unable to import the image fragment with given X offset.", "dstRect");
      }

      int rowBytes = (dstRect.Width * pixelBits + 7) >> 3;
      // The source rows are packed with no stride, so the array must be exactly rowBytes × height
      // long.
      if (bytes.Length != rowBytes * dstRect.Height)
      {
        throw new ArgumentException("Incorrect size of the source byte array.", "bytes");
      }

      using (BitmapLock bmLock = _bm.Lock(new IntPtr(&dstRect), BitmapLockFlags.Write))
      {
        IntPtr dst = bmLock.GetDataPointer();
        int stride = bmLock.GetStride();
        fixed (byte* buf = bytes)
        {
          IntPtr ptrSrc = new IntPtr(buf);
          for (int i = 0; i < dstRect.Height; i++)
          {
            DXUtil.CopyMemory(dst, ptrSrc, rowBytes);
            ptrSrc += rowBytes;
            dst += stride;
          }
        }
      }
    }

    /// <summary>
    /// Imports a bitmap image from the specified buffer.
    /// </summary>
    /// <param name="srcPtr">The source buffer.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="pixelFormat">Pixel format of the image.</param>
    public void Import(IntPtr srcPtr, int width, int height, PixelFormat pixelFormat)
    {
      DiscardImage();

      if (width <= 0 || height <= 0)
        return;

      // No size check is possible for a raw pointer. The caller must supply at least rowBytes ×
      // height readable bytes.
      int rowBytes = (width * _formatBpp[(int)pixelFormat] + 7) >> 3;

      C1.Util.DX.WIC.Bitmap tempSelection = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixelFormat), BitmapCreateCacheOption.CacheOnLoad);
      try
      {
        tempSelection.SetResolution(96.0, 96.0);
        using (BitmapLock bmLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
        {
          IntPtr dst = bmLock.GetDataPointer();
          int stride = bmLock.GetStride();

          for (int i = 0; i < height; i++)
          {
            DXUtil.CopyMemory(dst, srcPtr, rowBytes);
            // srcPtr is a by-value copy, so advancing it does not affect the caller.
            srcPtr += rowBytes;
            dst += stride;
          }
        }
      }
      catch
      {
        tempSelection.Dispose();
        throw;
      }

      _bm = tempSelection;
      RefreshMetadata(tempSelection);
    }

    /// <summary>
    /// Imports a bitmap image from the specified buffer.
    /// </summary>
    /// <param name="srcPtr">The source buffer.</param>
    /// <param name="stride">The stride in bytes.</param>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    /// <param name="pixelFormat">Pixel format of the image.</param>
    public void Import(IntPtr srcPtr, int stride, int width, int height, PixelFormat pixelFormat)
    {
      DiscardImage();

      if (width <= 0 || height <= 0)
        return;

      int rowBytes = (width * _formatBpp[(int)pixelFormat] + 7) >> 3;

      C1.Util.DX.WIC.Bitmap tempSelection = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixelFormat), BitmapCreateCacheOption.CacheOnLoad);
      try
      {
        tempSelection.SetResolution(96.0, 96.0);
        using (BitmapLock bmLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
        {
          IntPtr dst = bmLock.GetDataPointer();
          int dstStride = bmLock.GetStride();

          for (int i = 0; i < height; i++)
          {
            DXUtil.CopyMemory(dst, srcPtr, rowBytes);
            // The caller must supply at least (height − 1) × stride + rowBytes readable bytes.
            srcPtr += stride;
            dst += dstStride;
          }
        }
      }
      catch
      {
        tempSelection.Dispose();
        throw;
      }

      _bm = tempSelection;
      RefreshMetadata(tempSelection);
    }

    /// <summary>
    /// Imports the image fragment from the specified buffer.
    /// </summary>
    /// <param name="srcPtr">The source buffer.</param>
    /// <param name="dstRect">The destination rectangle of the target image.</param>
    public unsafe void ImportAsFragment(IntPtr srcPtr, ImageRect dstRect)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      if (!dstRect.HasSpace)
        return;

      if (dstRect.X < 0 || dstRect.Y < 0 || dstRect.Right > _pixelWidth || dstRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstRect");
      }

      int pixelBits = _formatBpp[(int)_pixelFormat];
      if ((dstRect.X * pixelBits & 7) != 0)
      {
        throw new ArgumentException("Unable to import the image fragment with given X offset.", "dstRect");
      }

      int rowBytes = (dstRect.Width * pixelBits + 7) >> 3;

      using (BitmapLock bmLock = _bm.Lock(new IntPtr(&dstRect), BitmapLockFlags.Write))
      {
        IntPtr dst = bmLock.GetDataPointer();
        int stride = bmLock.GetStride();

        for (int i = 0; i < dstRect.Height; i++)
        {
          DXUtil.CopyMemory(dst, srcPtr, rowBytes);
          srcPtr += rowBytes;
          dst += stride;
        }
      }
    }

    /// <summary>
    /// Imports an image from the specified WriteableBitmap.
    /// </summary>
    /// <param name="writeableBitmap">The source image.</param>
    public void Import(System.Windows.Media.Imaging.WriteableBitmap writeableBitmap)
    {
      DiscardImage();

      int width = writeableBitmap.PixelWidth;
      int height = writeableBitmap.PixelHeight;

      // WPF formats without a mapping become Unknown, and PixelFormatToGuid throws before any
      // native bitmap exists.
      PixelFormat pixFmt = FromWPFPixelFormat(writeableBitmap.Format);
      C1.Util.DX.WIC.Bitmap tempSelection = _wicFactory.CreateBitmap(width, height, PixelFormatToGuid(pixFmt), BitmapCreateCacheOption.CacheOnLoad);
      try
      {
        tempSelection.SetResolution(writeableBitmap.DpiX, writeableBitmap.DpiY);

        // Indexed pixels hold palette indices, so the WPF palette is copied onto the new bitmap
        // before the pixels.
        switch (pixFmt)
        {
          case PixelFormat.Format1bppIndexed:
          case PixelFormat.Format2bppIndexed:
          case PixelFormat.Format4bppIndexed:
          case PixelFormat.Format8bppIndexed:
            System.Windows.Media.Imaging.BitmapPalette wb_pal = writeableBitmap.Palette;
            if (wb_pal != null)
            {
              Palette old_pal = new Palette();
              IList<System.Windows.Media.Color> wb_colors = wb_pal.Colors;
              for (int i = 0; i < wb_colors.Count; i++)
              {
                old_pal.Colors.Add(new PaletteColor(wb_colors[i]));
              }
              C1.Util.DX.WIC.Palette pal = _wicFactory.CreatePalette();
              try
              {
                old_pal.UpdateWicPalette(pal);
                tempSelection.SetPalette(pal);
              }
              finally
              {
                pal.Dispose();
              }
            }
            break;
        }

        // The back buffer is read directly, and rows are stepped by the WPF back-buffer stride.
        IntPtr src = writeableBitmap.BackBuffer;
        int srcStride = writeableBitmap.BackBufferStride;
        using (BitmapLock bmLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
        {
          IntPtr dst = bmLock.GetDataPointer();
          int dstStride = bmLock.GetStride();

          int rowBytes = (width * _formatBpp[(int)pixFmt] + 7) >> 3;
          for (int i = 0; i < height; i++)
          {
            DXUtil.CopyMemory(dst, src, rowBytes);
            src += srcStride;
            dst += dstStride;
          }
        }
      }
      catch
      {
        tempSelection.Dispose();
        throw;
      }

      _bm = tempSelection;
      RefreshMetadata(_bm);
    }

    /// <summary>
    /// Imports a fragment of an image from the specified WriteableBitmap.
    /// </summary>
    /// <param name="writeableBitmap">The source image.</param>
    /// <param name="dstX">The x-coordinate of the upper left corner of the destination rectangle.</param>
    /// <param name="dstY">The y-coordinate of the upper left corner of the destination rectangle.</param>
    public unsafe void ImportAsFragment(System.Windows.Media.Imaging.WriteableBitmap writeableBitmap, int dstX, int dstY)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      ImageRect dstRect = new ImageRect { X = dstX, Y = dstY, Width = writeableBitmap.PixelWidth, Height = writeableBitmap.PixelHeight };
      if (!dstRect.HasSpace)
        return;

      if (dstX < 0 || dstRect.Right > _pixelWidth)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstX");
      }

      if (dstY < 0 || dstRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstY");
      }

      // Formats are compared through ToWPFPixelFormat. No conversion is done, so they must match
      // exactly.
      if (ToWPFPixelFormat(_pixelFormat) != writeableBitmap.Format)
      {
        throw new FormatException("Pixel format of the source WriteableBitmap does not match the format of the target image.");
      }

      int pixelBits = _formatBpp[(int)_pixelFormat];
      if ((dstX * pixelBits & 7) != 0)
      {
        throw new ArgumentException("Unable to import the image fragment with given X offset.", "dstX");
      }

      IntPtr src = writeableBitmap.BackBuffer;
      int srcStride = writeableBitmap.BackBufferStride;

      using (BitmapLock bmLock = _bm.Lock(new IntPtr(&dstRect), BitmapLockFlags.Write))
      {
        IntPtr dst = bmLock.GetDataPointer();
        int dstStride = bmLock.GetStride();

        int rowBytes = (dstRect.Width * pixelBits + 7) >> 3;
        for (int i = 0; i < dstRect.Height; i++)
        {
          DXUtil.CopyMemory(dst, src, rowBytes);
          src += srcStride;
          dst += dstStride;
        }
      }
    }

    /// <summary>
    /// Imports the image from the specified D2D.Bitmap1.
    /// </summary>
    /// <param name="d2dBitmap">The source image.</param>
    public void Import(Bitmap1 d2dBitmap)
    {
      DiscardImage();

      // Map needs the CpuRead option. GPU-only bitmaps must go through the overload that takes a
      // DeviceContext.
      if ((d2dBitmap.GetOptions() & BitmapOptions.CpuRead) == 0)
      {
        throw new FormatException("For D2D.Bitmap1 without D2D.BitmapOptions.CpuRead flag use the Import method that accepts D2D.DeviceContext.");
      }

      PixelFormat pixFmt = FromD2DPixelFormat(d2dBitmap.GetPixelFormat());
      if (pixFmt == PixelFormat.Unknown)
      {
        throw new FormatException("Incompatible pixel format of the source D2D.Bitmap1.");
      }

      Size2L size = d2dBitmap.GetPixelSize();
      C1.Util.DX.WIC.Bitmap tempSelection = _wicFactory.CreateBitmap(size.Width, size.Height, PixelFormatToGuid(pixFmt), BitmapCreateCacheOption.CacheOnLoad);
      try
      {
        float dpiX, dpiY;
        d2dBitmap.GetDpi(out dpiX, out dpiY);
        tempSelection.SetResolution(dpiX, dpiY);
        MappedRectangle rect = default(MappedRectangle);
        // Unmap runs in finally, so the mapping is released even when the copy fails.
        d2dBitmap.Map(MapOptions.Read, ref rect);
        try
        {
          using (BitmapLock bmLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
          {
            IntPtr dst = bmLock.GetDataPointer();
            int dstStride = bmLock.GetStride();

            // There is no +7 rounding here because every format FromD2DPixelFormat returns is 8 or
            // 32 bpp, so rows are whole bytes. For example, 100 pixels at 32 bpp take 400 bytes.
            int rowBytes = (size.Width * _formatBpp[(int)pixFmt]) >> 3;
            IntPtr src = rect.Bits;
            for (int i = 0; i < size.Height; i++)
            {
              DXUtil.CopyMemory(dst, src, rowBytes);
              // Pitch is the row stride of the mapped memory and can exceed rowBytes.
              src += rect.Pitch;
              dst += dstStride;
            }
          }
        }
        finally
        {
          d2dBitmap.Unmap();
        }
      }
      catch
      {
        tempSelection.Dispose();
        throw;
      }
      _bm = tempSelection;
      RefreshMetadata(tempSelection);
    }

    /// <summary>
    /// Imports the image from the specified D2D.Bitmap1. The source image does not have the CpuRead flag.
    /// </summary>
    /// <param name="d2dBitmap">The source image.</param>
    /// <param name="context">The D2D context required for copying.</param>
    /// <param name="srcRect">The source rectangle of the D2D.Bitmap1.</param>
    public void Import(Bitmap1 d2dBitmap, DeviceContext context, C1.Util.DX.RectL srcRect)
    {
      // The current image is discarded before the rectangle checks, so an empty or rejected
      // rectangle still leaves this object empty.
      DiscardImage();

      if (!srcRect.HasSpace)
        return;

      Size2L size = d2dBitmap.GetPixelSize();
      if (srcRect.Left < 0 || srcRect.Right > size.Width || srcRect.Top < 0 || srcRect.Bottom > size.Height)
      {
        throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
      }

      PixelFormat pixFmt = FromD2DPixelFormat(d2dBitmap.GetPixelFormat());
      if (pixFmt == PixelFormat.Unknown)
      {
        throw new FormatException("Incompatible pixel format of the source D2D.Bitmap1.");
      }

      C1.Util.DX.WIC.Bitmap tempSelection;
      float dpiX, dpiY;
      d2dBitmap.GetDpi(out dpiX, out dpiY);
      // The temporary has the source's pixel format and DPI and is CPU-readable but not drawable,
      // so it can be mapped for reading after the GPU copy.
      BitmapProperties1 bmpProps = new BitmapProperties1(d2dBitmap.GetPixelFormat(), dpiX, dpiY, BitmapOptions.CpuRead | BitmapOptions.CannotDraw);
      using (Bitmap1 tempBitmap = Bitmap1.Create(context, new Size2L(srcRect.Width, srcRect.Height), bmpProps))
      {
        // Copies only the requested region into the temporary, which is exactly that region's
        // size.
        tempBitmap.CopyFromBitmap(d2dBitmap, srcRect);

        tempSelection = _wicFactory.CreateBitmap(srcRect.Width, srcRect.Height, PixelFormatToGuid(pixFmt), BitmapCreateCacheOption.CacheOnLoad);
        try
        {
          tempSelection.SetResolution(dpiX, dpiY);
          MappedRectangle rect = default(MappedRectangle);
          tempBitmap.Map(MapOptions.Read, ref rect);
          try
          {
            using (BitmapLock bmLock = tempSelection.Lock(IntPtr.Zero, BitmapLockFlags.Write))
            {
              IntPtr dst = bmLock.GetDataPointer();
              int dstStride = bmLock.GetStride();

              int rowBytes = (srcRect.Width * _formatBpp[(int)pixFmt]) >> 3;
              IntPtr src = rect.Bits;
              for (int i = 0; i < srcRect.Height; i++)
              {
                DXUtil.CopyMemory(dst, src, rowBytes);
                src += rect.Pitch;
                dst += dstStride;
              }
            }
          }
          finally
          {
            tempBitmap.Unmap();
          }
        }
        catch
        {
          tempSelection.Dispose();
          throw;
        }
      }
      // Assigned only after the copy has succeeded. On failure the temporary WIC bitmap is
      // disposed and this object stays empty.
      _bm = tempSelection;
      RefreshMetadata(tempSelection);
    }

    /// <summary>
    /// Imports the image fragment from the specified D2D.Bitmap1. The source image does not have the CpuRead flag.
    /// </summary>
    /// <param name="d2dBitmap">The source image.</param>
    /// <param name="context">The D2D context required for copying.</param>
    /// <param name="srcRect">The source rectangle of the D2D.Bitmap1.</param>
    /// <param name="dstX">The x-coordinate of the upper left corner of the destination rectangle.</param>
    /// <param name="dstY">The y-coordinate of the upper left corner of the destination rectangle.</param>
    public unsafe void ImportAsFragment(Bitmap1 d2dBitmap, DeviceContext context, C1.Util.DX.RectL srcRect, int dstX, int dstY)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      ImageRect dstRect = new ImageRect { X = dstX, Y = dstY, Width = srcRect.Width, Height = srcRect.Height };
      if (!dstRect.HasSpace)
        return;

      Size2L size = d2dBitmap.GetPixelSize();
      if (srcRect.Left < 0 || srcRect.Right > size.Width || srcRect.Top < 0 || srcRect.Bottom > size.Height)
      {
        throw new ArgumentException("Incorrect position of the source rectangle.", "srcRect");
      }

      if (dstRect.X < 0 || dstRect.Right > _pixelWidth)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstX");
      }

      if (dstRect.Y < 0 || dstRect.Bottom > _pixelHeight)
      {
        throw new ArgumentException("Incorrect position of the destination rectangle.", "dstY");
      }

      PixelFormat pixFmt = FromD2DPixelFormat(d2dBitmap.GetPixelFormat());
      // Unlike the whole-image import, this keeps the existing image. The D2D format must map to
      // the image's own format, because no conversion is done.
      if (pixFmt != _pixelFormat)
      {
        throw new FormatException("Pixel format of the source D2D.Bitmap1 does not match the format of the target image.");
      }

      float dpiX, dpiY;
      d2dBitmap.GetDpi(out dpiX, out dpiY);
      BitmapProperties1 bmpProps = new BitmapProperties1(d2dBitmap.GetPixelFormat(), dpiX, dpiY, BitmapOptions.CpuRead | BitmapOptions.CannotDraw);
      using (Bitmap1 tempBitmap = Bitmap1.Create(context, new Size2L(dstRect.Width, dstRect.Height), bmpProps))
      {
        tempBitmap.CopyFromBitmap(d2dBitmap, srcRect);

        MappedRectangle mapRect = default(MappedRectangle);
        tempBitmap.Map(MapOptions.Read, ref mapRect);
        try
        {

          using (BitmapLock bmLock = _bm.Lock(new IntPtr(&dstRect), BitmapLockFlags.Write))
          {
            IntPtr dst = bmLock.GetDataPointer();
            int dstStride = bmLock.GetStride();

            // Whole bytes only, as the D2D formats accepted here are 8 or 32 bpp.
            int rowBytes = (dstRect.Width * _formatBpp[(int)pixFmt]) >> 3;
            IntPtr src = mapRect.Bits;
            for (int i = 0; i < dstRect.Height; i++)
            {
              DXUtil.CopyMemory(dst, src, rowBytes);
              src += mapRect.Pitch;
              dst += dstStride;
            }
          }
        }
        finally
        {
          tempBitmap.Unmap();
        }
      }
    }

    /// <summary>
    /// With B8G8R8A8 or R8G8B8A8, straight or ignored alpha maps to the 32 bpp formats without
    /// alpha, so alpha is not kept on import. Any DXGI format not listed gives Unknown.
    /// </summary>
    static PixelFormat FromD2DPixelFormat(C1.Util.DX.Direct2D.PixelFormat d2dPf)
    {
      PixelFormat pixFmt = PixelFormat.Unknown;
      switch (d2dPf.Format)
      {
        case C1.Util.DX.DXGI.Format.B8G8R8A8UNorm:
          if (d2dPf.AlphaMode == AlphaMode.Premultiplied)
          {
            pixFmt = PixelFormat.Format32bppPBGRA;
          }
          else
          {
            pixFmt = PixelFormat.Format32bppBGR;
          }
          break;
        case C1.Util.DX.DXGI.Format.R8G8B8A8UNorm:
          if (d2dPf.AlphaMode == AlphaMode.Premultiplied)
          {
            pixFmt = PixelFormat.Format32bppPRGBA;
          }
          else
          {
            pixFmt = PixelFormat.Format32bppRGB;
          }
          break;
        case C1.Util.DX.DXGI.Format.A8UNorm:
          pixFmt = PixelFormat.Format8bppAlpha;
          break;
        case C1.Util.DX.DXGI.Format.B8G8R8X8UNorm:
          pixFmt = PixelFormat.Format32bppBGR;
          break;
      }
      return pixFmt;
    }

    #endregion

    #region ** palettes
    /// <summary>
    /// Creates a color palette with the specified parameters. 
    /// Note: COM-style palettes might occasionally have performance issues since marshaling happens on each individual color set.
    /// </summary>
    /// <param name="paletteType">Type or structure of the color palette.</param>
    /// <param name="addTransparentColor">Include a transparent alpha color in the palette if there is available space.</param>
    /// <returns>Color palette with the specified parameters.</returns>
    public Palette CreatePredefinedPalette(PaletteType paletteType, bool addTransparentColor)
    {
      Palette pal = null;
      using (C1.Util.DX.WIC.Palette wicPal = _wicFactory.CreatePalette())
      {
        wicPal.Initialize(paletteType, (Bool)addTransparentColor);
        pal = new Palette(wicPal);
      }
      return pal;
    }

    /// <summary>
    /// Creates a color palette which is the appoximation of the bitmap. 
    /// Note: COM-style palettes might occasionally have performance issues since marshaling happens on each individual color set.
    /// </summary>
    /// <param name="colorCount">The requested number of colors to have in the custom palette.</param>
    /// <param name="addTransparentColor">Include a transparent alpha color in the palette if there is available space.</param>
    public Palette CreatePaletteFromBitmap(int colorCount, bool addTransparentColor)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");
      Palette pal = null;
      using (C1.Util.DX.WIC.Palette wicPal = _wicFactory.CreatePalette())
      {
        // WIC builds this palette from the pixels of the current image.
        wicPal.Initialize(_bm, colorCount, (Bool)addTransparentColor);
        pal = new Palette(wicPal);
      }
      return pal;
    }

    /// <summary>
    /// Gets the palette associated with the current image. 
    /// WIC also has a fallback mechanism which is very useful for simple image formats. For example, when loading a 1-bit image all colors will be considered monochrome so black and white are used.
    /// </summary>
    /// <returns>The color palette or <c>null</c> associated with the image.</returns>
    public Palette GetPalette()
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");
      Palette pal = null;
      using (C1.Util.DX.WIC.Palette wicPal = _wicFactory.CreatePalette())
      {
        // Returns null when the image has no palette to copy.
        if (_bm.CopyPalette(wicPal, true))
        {
          pal = new Palette(wicPal);
        }
      }
      return pal;
    }

    /// <summary>
    /// Sets the palette on the image.
    /// </summary>
    /// <param name="palette">The source palette to use for initialization.</param>
    public void SetPalette(Palette palette)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      using (C1.Util.DX.WIC.Palette pal = _wicFactory.CreatePalette())
      {
        // For non-Custom palette types, Colors is ignored here.
        palette.UpdateWicPalette(pal);
        _bm.SetPalette(pal);
      }
    }
    #endregion

    /// <summary>
    /// Reads size, DPI and format back from the native source, so the cached fields show what
    /// transforms, cropping or WIC actually produced rather than what was requested. Format GUIDs
    /// missing from the table become Unknown.
    /// </summary>
    private void RefreshMetadata(BitmapSource source)
    {
      source.GetSize(ref _pixelWidth, ref _pixelHeight);
      source.GetResolution(ref _dpiX, ref _dpiY);
      _pixelFormat = PixelFormatFromGuid(source.GetPixelFormat());
      _hasMetadata = true;
    }

    private void InitFromSource(BitmapSource bitmapSource, ImageRect? imageRect, BaseTransform[] transforms)
    {
      BitmapSource currLink = bitmapSource;

      int c_trans = transforms != null ? transforms.Length : 0;
      List<ComObject> converted = null;
      if (c_trans > 0)
      {
        converted = new List<ComObject>(c_trans);
      }
      try
      {
        for (int i = 0; i < c_trans; i++)
        {
          currLink = transforms[i].Init(_wicFactory, currLink);
          converted.Add(currLink);
        }

        if (imageRect == null)
        {
          // CacheOnLoad copies the pixels now, so the intermediate transform objects can be
          // released in finally.
          _bm = _wicFactory.CreateBitmapFromSource(currLink, BitmapCreateCacheOption.CacheOnLoad);
        }
        else
        {
          ImageRect rect = imageRect.Value;
          // The crop is applied after the transforms, so its coordinates refer to the transformed
          // image.
          _bm = _wicFactory.CreateBitmapFromSourceRect(currLink, rect.X, rect.Y, rect.Width, rect.Height);
        }
        RefreshMetadata(_bm);

      }
      finally
      {
        // Release all temporary transformants:
        if (converted != null)
        {
          // Only the intermediates are released. The bitmapSource passed in stays owned by the
          // caller.
          for (int i = 0; i < converted.Count; i++)
          {
            converted[i].Dispose();
          }
        }
      }
    }

    #region *** conversions
    /// <summary>
    /// Terminates whether it is possible to convert the image into the specified format. Certain loaded metadata is required for this method.
    /// </summary>
    /// <param name="pixelFormat">The new pixel format.</param>
    public bool CanConvertTo(PixelFormat pixelFormat)
    {
      // Works after LoadMetadata alone, since only the cached format is needed. It returns false
      // when there is no metadata or the target is Unknown.
      if (!_hasMetadata || pixelFormat == PixelFormat.Unknown)
        return false;

      using (C1.Util.DX.WIC.FormatConverter conv = _wicFactory.CreateFormatConverter())
      {
        return conv.CanConvert(_formatGuids[(int)_pixelFormat], _formatGuids[(int)pixelFormat]);
      }
    }

    /// <summary>
    /// Transforms the image and returns the new modified C1Bitmap. The original image stays unchanged.
    /// </summary>
    /// <param name="transforms">Transforms to apply.</param>
    public C1Bitmap Transform(params BaseTransform[] transforms)
    {
      if (_bm == null)
        throw new Exception("Image was not loaded into C1Bitmap.");

      // The result shares this instance's factory and reference count and starts without an image.
      C1Bitmap result = new C1Bitmap(this);
      try
      {
        // _bm is only read as the start of the chain, so the original image is unchanged.
        result.InitFromSource(_bm, null, transforms);
      }
      catch
      {
        // Disposing the result drops its share of the reference count before the exception
        // propagates.
        result.Dispose();
        throw;
      }

      return result;
    }

    #endregion
  }
}
