/*
 * Gathers static helpers for the document library: printer and display probing, DirectX detection,
 * image alignment, value conversion and report formatting, text search, and saving images and
 * metafiles. The static constructor fills the shared tables (number format, barcode map, reflected
 * encoder lookup) before any member runs, so every other method can rely on them. Report values
 * pass from FormatValueC1Report into Strings.Format, which tries FormatNamed first and then the
 * standard .NET formatting. FormatNamed in turn uses the Conversions class to turn values into
 * doubles, booleans and dates. Image writing tries raw metafile bytes first, then the requested
 * GDI+ encoder, then PNG as a last resort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using C1.Win.Interop;
using C1.Util.DX;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.DXGI;
using C1.Util.Win;
using Microsoft.Win32;
using System.Collections;

using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;

namespace C1.Win.Document
{
  /// <summary>
  /// Useful static routines.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  public static partial class Utils
  {
    /// <summary>
    /// Shared zero values, so callers need not build new empty points, sizes and rectangles.
    /// </summary>
    public static readonly Point ZeroPoint = new Point(0, 0);
    public static readonly Size ZeroSize = new Size(0, 0);
    public static readonly Rect ZeroRect = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Angles in radians, stored as float constants; the cosine and sine below are computed from
    /// the 45-degree value once, when the type is initialized.
    /// </summary>
    internal const float sAngle45 = 0.7853982f;
    internal const float sAngle90 = 1.5707964f;
    internal static readonly double sCos45 = Math.Cos(sAngle45);
    internal static readonly double sSin45 = Math.Sin(sAngle45);

    /// <summary>
    /// Number format whose decimal and currency separators the static constructor sets to a period,
    /// so any code that formats floats with it gets the same separator in every culture.
    /// </summary>
    internal static NumberFormatInfo FloatFormatInfo;

    /// <summary>
    /// Thresholds for GetVirtualProgressComplete; each sets the denominator for the iterations that
    /// do not exceed it.
    /// </summary>
    private static int[] s_VirtualProgressSteps = new int[] { 100, 1000, 10000, 100000 };
    /// <summary>
    /// Filled once in the static constructor and then only read by BarCodeEnumToCodeType.
    /// </summary>
    private static Dictionary<BarCodeEnum, C1.BarCode.CodeType> s_MappingCodeTypeToBarCodeEnum;
    /// <summary>
    /// Reflected parameterless FindEncoder method of ImageFormat, invoked by WriteImageToStream to
    /// learn whether GDI+ has an encoder for a format.
    /// </summary>
    private static MethodInfo s_FindEncoderMethodInfo;
    /// <summary>
    /// Cached IsDXAvailable result; null until the first probe finishes.
    /// </summary>
    private static bool? s_IsDXAvailable;

    /// <summary>
    /// Key that the static constructor passes to GcBitmap.SetLicenseKey.
    /// </summary>
    internal static readonly string GcBundleKey = "<license-key>";

    /// <summary>
    /// Upper bound on the characters FindNearPos may step over in one call.
    /// </summary>
    private const int c_MaxDistance = 20;

    /// <summary>
    /// Runs once before any member of Utils is used, so the license key, float format, encoder
    /// lookup and barcode map are ready for every static method.
    /// </summary>
    static Utils()
    {
      // The license key is set before any other setup.
      GrapeCity.Documents.Imaging.GcBitmap.SetLicenseKey(GcBundleKey);
      FloatFormatInfo = new NumberFormatInfo();
      FloatFormatInfo.NumberDecimalSeparator = ".";
      FloatFormatInfo.CurrencyDecimalSeparator = ".";
      // FindEncoder is looked up by name with public and non-public instance flags and an empty
      // parameter list, so it is found whatever its visibility.
      s_FindEncoderMethodInfo = typeof(ImageFormat).GetMethod(
          "FindEncoder",
          System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public,
          null,
          new Type[] { },
          null);
      // Maps every barcode enum value, None included, to the CodeType of the same name; an enum
      // value left out here makes BarCodeEnumToCodeType throw.
      s_MappingCodeTypeToBarCodeEnum = new Dictionary<BarCodeEnum, C1.BarCode.CodeType>();
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Ansi39, C1.BarCode.CodeType.Ansi39);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Ansi39x, C1.BarCode.CodeType.Ansi39x);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Codabar, C1.BarCode.CodeType.Codabar);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128_A, C1.BarCode.CodeType.Code_128_A);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128_B, C1.BarCode.CodeType.Code_128_B);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128_C, C1.BarCode.CodeType.Code_128_C);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_128auto, C1.BarCode.CodeType.Code_128auto);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code_2_of_5, C1.BarCode.CodeType.Code_2_of_5);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code25intlv, C1.BarCode.CodeType.Code25intlv);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code39, C1.BarCode.CodeType.Code39);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code39x, C1.BarCode.CodeType.Code39x);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code49, C1.BarCode.CodeType.Code49);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code93, C1.BarCode.CodeType.Code93);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Code93x, C1.BarCode.CodeType.Code93x);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.DataMatrix, C1.BarCode.CodeType.DataMatrix);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.EAN_13, C1.BarCode.CodeType.EAN_13);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.EAN_8, C1.BarCode.CodeType.EAN_8);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.EAN128FNC1, C1.BarCode.CodeType.EAN128FNC1);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.IntelligentMail, C1.BarCode.CodeType.IntelligentMail);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.JapanesePostal, C1.BarCode.CodeType.JapanesePostal);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.MicroPDF417, C1.BarCode.CodeType.MicroPDF417);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.MSI, C1.BarCode.CodeType.MSI);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.None, C1.BarCode.CodeType.None);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Pdf417, C1.BarCode.CodeType.Pdf417);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.PostNet, C1.BarCode.CodeType.PostNet);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.QRCode, C1.BarCode.CodeType.QRCode);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RM4SCC, C1.BarCode.CodeType.RM4SCC);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14, C1.BarCode.CodeType.RSS14);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14Stacked, C1.BarCode.CodeType.RSS14Stacked);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14StackedOmnidirectional, C1.BarCode.CodeType.RSS14StackedOmnidirectional);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSS14Truncated, C1.BarCode.CodeType.RSS14Truncated);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSSExpanded, C1.BarCode.CodeType.RSSExpanded);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSSExpandedStacked, C1.BarCode.CodeType.RSSExpandedStacked);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.RSSLimited, C1.BarCode.CodeType.RSSLimited);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UCCEAN128, C1.BarCode.CodeType.UCCEAN128);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UPC_A, C1.BarCode.CodeType.UPC_A);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UPC_E0, C1.BarCode.CodeType.UPC_E0);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.UPC_E1, C1.BarCode.CodeType.UPC_E1);
      s_MappingCodeTypeToBarCodeEnum.Add(BarCodeEnum.Matrix_2_of_5, C1.BarCode.CodeType.Matrix_2_of_5);
    }

    /// <summary>
    /// Walks from pos in the direction of delta (-1 or +1): first over non-letter-or-digit
    /// characters, then over the following letters or digits, so the result lands at the edge of
    /// the next word. Both loops share one step counter capped at c_MaxDistance and stop when pos
    /// reaches 0 or the last index; the character tested is always the one after the step, not the
    /// current one.
    /// </summary>
    static int FindNearPos(string s, int pos, int delta)
    {
      int nearDis = 0;
      // Phase one skips separators; it does not run when pos starts at 0 or at or past the last
      // index.
      while (pos > 0 && pos < s.Length - 1 && !Char.IsLetterOrDigit(s, pos + delta) && nearDis < c_MaxDistance)
      {
        pos += delta;
	nearDis++;
      }

      // Phase two crosses the word itself, using whatever steps phase one left.
      while (pos > 0 && pos < s.Length - 1 && Char.IsLetterOrDigit(s, pos + delta) && nearDis < c_MaxDistance)
      {
        pos += delta;
	nearDis++;
      }

      return pos;
    }

    /// <summary>
    /// Internal mirror of the alignment values that AlignImage casts align.AlignHorz and
    /// align.AlignVert into; any other number falls into the default branch of AlignDir.
    /// </summary>
    private enum ImageAlignBaseEnum
    {
      Min = 0,
      Center = 1,
      Max = 2,
    }

    /// <summary>
    /// Works out the placement along one axis. When tiling, the offset is 0 and repeat is how many
    /// copies of length cover space, with a partial copy counted: space 250 and length 100 give 2,
    /// and the nonzero IEEE remainder adds 1, making 3; space 200 gives exactly 2. Without tiling
    /// one copy is placed at the start, at the center or at the end.
    /// </summary>
    private static void AlignDir(double length, double space, ImageAlignBaseEnum align, bool tile, out double offset, out int repeat)
    {
      if (tile)
      {
        offset = 0;
        repeat = (int)(space / length);
        repeat += System.Math.IEEERemainder(space, length) == 0 ? 0 : 1;
      }
      else
      {
        repeat = 1;
        switch (align)
        {
          case ImageAlignBaseEnum.Min:
            offset = 0;
            break;
          case ImageAlignBaseEnum.Center:
            // Center offset is negative when the image is longer than the space, so it overhangs
            // both ends equally.
            offset = (space - length) / 2;
            break;
          case ImageAlignBaseEnum.Max:
            offset = space - length;
            break;
          default:
            offset = 0;
            break;
        }
      }
    }

    /// <summary>
    /// Result of AlignImage: the drawn size of one image copy, and per axis the offset of the first
    /// copy and the copy count.
    /// </summary>
    internal struct ImageAlignInfo
    {
      public Size ImageSize;
      public double OffsetX;
      public int RepeatX;
      public double OffsetY;
      public int RepeatY;
    }

    /// <summary>
    /// Reads the horizontal and vertical logical DPI of a device context through GetDeviceCaps.
    /// </summary>
    public static PointF GetDcDpi(IntPtr dc)
    {
      return new PointF(
        (float)Win32.GetDeviceCaps(dc, Win32.LOGPIXELSX),
        (float)Win32.GetDeviceCaps(dc, Win32.LOGPIXELSY));
    }

    /// <summary>
    /// Creates an information context for the named printer through the WINSPOOL driver; the call
    /// runs inside a Win32.FixFpu scope that is disposed once the handle is obtained. The caller
    /// owns the returned handle, which may be IntPtr.Zero.
    /// </summary>
    internal static IntPtr CreatePrinterIC(string printerName)
    {
      using (new Win32.FixFpu())
      {
        IntPtr dc = Win32.CreateIC("WINSPOOL", printerName, IntPtr.Zero, IntPtr.Zero);
        return dc;
      }
    }

    /// <summary>
    /// Picks a printer and its DC for measuring at at least minDpi. On platforms older than Win32NT
    /// it tries printer list 1, then list 2 if no DC was found. Otherwise it tries the default
    /// printer first; if that fails it tries list 2, and list 4 only when list 2 produced no
    /// printer name.
    /// </summary>
    internal static void FindBestPrinter(float minDpi, out float printerDpi, out IntPtr printerDc, out string printerName)
    {
      if (Environment.OSVersion.Platform < PlatformID.Win32NT)
      {
        FindBestPrinter(GetPrinters(1), minDpi, out printerDpi, out printerDc, out printerName);
        if (printerDc == IntPtr.Zero)
          FindBestPrinter(GetPrinters(2), minDpi, out printerDpi, out printerDc, out printerName);
      }
      else
      {
        printerDpi = 0;
        printerDc = IntPtr.Zero;
        // A null default printer name skips the CheckBestPrinter test and goes straight to the
        // printer lists.
        printerName = Win32.GetDefaultPrinter();

        if (printerName != null && CheckBestPrinter(printerName, minDpi, ref printerDpi, ref printerDc))
        {
          return;
        }

        FindBestPrinter(GetPrinters(2), minDpi, out printerDpi, out printerDc, out printerName);

        if (printerName == null)
        {
          FindBestPrinter(GetPrinters(4), minDpi, out printerDpi, out printerDc, out printerName);
        }
      }
    }

    /// <summary>
    /// Checks whether <paramref name="value"/> is <see cref="DBNull"/> or <c>null</c>
    /// and returns "NULL" string in this case; otherwise returns string representation
    /// of the <paramref name="value"/> followed by its type name.
    /// </summary>
    internal static string ValueToString(object value)
    {
      // Null and DBNull both print as NULL; anything else prints its value and full type name, so
      // 5 gives "5(System.Int32)".
      if (Utils.IsNull(value))
        return "NULL";
      return string.Format("{0}({1})", value, value.GetType().FullName);
    }

    /// <summary>
    /// RtlGetVersion reports the real OS version, unaffected by application compatibility
    /// manifests; version 6.2 and above counts as Windows 8.
    /// </summary>
    internal static bool IsWindows8_0OrHigher()
    {
      Win32.OSVERSIONINFOEX osvi = new Win32.OSVERSIONINFOEX();
      osvi.dwOSVersionInfoSize = (uint)Marshal.SizeOf(typeof(Win32.OSVERSIONINFOEX));
      Win32.RtlGetVersion(ref osvi);
      return (osvi.dwMajorVersion > 6) || ((osvi.dwMajorVersion == 6) && (osvi.dwMinorVersion >= 2));
    }

    /// <summary>
    /// Same check as IsWindows8_0OrHigher but needs minor version 3 when the major version is 6.
    /// </summary>
    internal static bool IsWindows8_1OrHigher()
    {
      Win32.OSVERSIONINFOEX osvi = new Win32.OSVERSIONINFOEX();
      osvi.dwOSVersionInfoSize = (uint)Marshal.SizeOf(typeof(Win32.OSVERSIONINFOEX));
      Win32.RtlGetVersion(ref osvi);
      return (osvi.dwMajorVersion > 6) || ((osvi.dwMajorVersion == 6) && (osvi.dwMinorVersion >= 3)); ;
    }

    /// <summary>
    /// Probes once whether a Direct3D 11 device can be made and caches the answer for later calls.
    /// Server Core installations are ruled out from the registry before any device is created.
    /// </summary>
    internal static bool IsDXAvailable()
    {
      if (s_IsDXAvailable.HasValue)
        return s_IsDXAvailable.Value;

      using (RegistryKey windowsNTKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
      {
        // A missing registry key gives a null key and therefore a null installation type, which
        // does not count as Server Core.
        string installationType = windowsNTKey?.GetValue("InstallationType") as string;
        if (installationType == "Server Core")
        {
          s_IsDXAvailable = false;
          return false;
        }
      }

      DeviceContext context = null;
      // The Device wrapper starts with a zero pointer and is filled by CreateDevice; it is
      // disposed after the probe whether or not creation succeeded.
      Device device = new Device(IntPtr.Zero);

      HResult hr = HResult.Ok;
      // Tries the hardware driver first. The WARP software driver is tried only if the hardware
      // attempt failed with one of the two result codes tested below; any other result, success
      // included, ends the loop.
      for (int i = 0; i <= 1; i++)
      {
        DriverType driverType = i == 0 ? DriverType.Hardware : DriverType.Warp;
        hr = D3D11.CreateDevice(null, driverType,
          IntPtr.Zero, DeviceCreationFlags.SingleThreaded | DeviceCreationFlags.BgraSupport,
          null, 0, D3D11.SdkVersion,
          device, out _, out context);
        if (!(hr.Code == unchecked((int)0x887A0004) ||
          hr.Code == unchecked((int)0x8899000B)))
          break;
      }

      // A non-negative HRESULT means success, so the cached flag records whether the last attempt
      // made a device.
      s_IsDXAvailable = hr.Code >= 0;
      context?.Dispose();
      device.Dispose();

      return s_IsDXAvailable.Value;
    }

    /// <summary>
    /// A null on either side returns the other path unchanged, where Path.Combine would throw.
    /// </summary>
    internal static string PathCombine(string path1, string path2)
    {
      if (path1 == null)
        return path2;
      if (path2 == null)
        return path1;
      return Path.Combine(path1, path2);
    }

    /// <summary>
    /// Gives a 0–1 fraction for progress whose total is unknown, measured against the first step
    /// the iteration does not exceed. Iteration 250 passes 100 and stops at 1000, giving 0.25;
    /// iteration 100 gives 1.0; past 100000 the denominator becomes int.MaxValue, so the fraction
    /// stays near zero.
    /// </summary>
    internal static double GetVirtualProgressComplete(int iteration)
    {
      int i;
      // Empty-bodied loop that only advances i to the first step that is at least the iteration.
      for (i = 0; i < s_VirtualProgressSteps.Length && iteration > s_VirtualProgressSteps[i]; i++) ;
      int maxIteration = (i < s_VirtualProgressSteps.Length) ? s_VirtualProgressSteps[i] : int.MaxValue;
      return (double)iteration / maxIteration;
    }

    /// <summary>
    /// Compare 2 paper sizes ignoring mm/10 tolerance.
    /// </summary>
    /// <param name="size1">paper size 1</param>
    /// <param name="size2">paper size 2</param>
    /// <returns>are the same or not</returns>
    public static bool SamePaperSizes(Size size1, Size size2)
    {
      // Each dimension is truncated to whole tens before the compare, so 2100 and 2109 match but
      // 2109 and 2110 do not, even though they differ by 1.
      return ((int)(size1.Width / 10) == (int)(size2.Width / 10)) &&
             ((int)(size1.Height / 10) == (int)(size2.Height / 10));
    }

    /// <summary>
    /// Copies all data from source stream to destination.
    /// Doesn't reset positions of both streams to the beginning.
    /// </summary>
    /// <param name="src">source stream</param>
    /// <param name="dst">destination stream</param>
    public static void CopyStream(Stream src, Stream dst)
    {
      // Copies in 16 KB chunks until Read returns 0, starting at each stream's current position.
      byte[] buffer = new byte[16384];
      int n;
      while ((n = src.Read(buffer, 0, buffer.Length)) != 0)
        dst.Write(buffer, 0, n);
    }

    /// <summary>
    /// Find embedded image in given assembly.
    /// </summary>
    /// <param name="asmb">Assembly to get image from.</param>
    /// <param name="resName">Resource name of the image.</param>
    /// <returns>Image or <c>null</c> if not found.</returns>
    public static C1Image GetResourceImage(Assembly asmb, string resName)
    {
      // Finds the resource by name suffix; the stream is disposed once the C1Image constructor
      // returns.
      Stream stream = GetResourceStream(asmb, resName);
      if (stream == null)
        return null;
      using (stream)
        return new C1Image(stream);
    }

    /// <summary>
    /// Find embedded resource stream in given assembly.
    /// </summary>
    /// <param name="asmb">Assembly to get stream from.</param>
    /// <param name="resName">Resource name end.</param>
    /// <returns>Stream or <c>null</c> if not found.</returns>
    public static Stream GetResourceStream(Assembly asmb, string resName)
    {
      // Returns the first manifest resource whose name ends with resName, so a short suffix can
      // match a resource other than the one intended.
      foreach (string name in asmb.GetManifestResourceNames())
        if (name.EndsWith(resName))
          return asmb.GetManifestResourceStream(name);

      return null;
    }

    //-----------------------------------
    internal static ImageAlignInfo AlignImage(Size imageSize, IImageAlign align, Rect alignRect)
    {
      // Starts from the natural image size and replaces each dimension only on the axes that
      // stretch.
      ImageAlignInfo info = new ImageAlignInfo();
      info.ImageSize.Width = imageSize.Width;
      info.ImageSize.Height = imageSize.Height;

      // With both axes stretched and aspect kept, the smaller scale ratio wins: a 200x100 image in
      // a 100x100 rectangle gets k = 0.5 and is drawn 100x50. Centered vertically, AlignDir then
      // gives it an OffsetY of 25.
      if (align.StretchHorz && align.StretchVert)
      {
        if (align.KeepAspectRatio)
        {
          double k = System.Math.Min(alignRect.Width / imageSize.Width, alignRect.Height / imageSize.Height);
          info.ImageSize.Width = imageSize.Width * k;
          info.ImageSize.Height = imageSize.Height * k;
        }
        else
        {
          info.ImageSize.Width = alignRect.Width;
          info.ImageSize.Height = alignRect.Height;
        }
      }
      else if (align.StretchVert)
      {
        // A single stretched axis takes the rectangle's extent on that axis only, and the aspect
        // ratio is not kept.
        info.ImageSize.Height = alignRect.Height;
      }
      else if (align.StretchHorz)
      {
        info.ImageSize.Width = alignRect.Width;
      }

      double offsetX, offsetY;
      int repeatX, repeatY;

      // Offsets and repeat counts are computed from the final drawn size, so a stretched axis gets
      // offset 0 and, when tiled, a single copy.
      AlignDir(info.ImageSize.Width, alignRect.Width, (ImageAlignBaseEnum)align.AlignHorz, align.TileHorz, out offsetX, out repeatX);
      info.OffsetX = offsetX;
      info.RepeatX = repeatX;

      AlignDir(info.ImageSize.Height, alignRect.Height, (ImageAlignBaseEnum)align.AlignVert, align.TileVert, out offsetY, out repeatY);
      info.OffsetY = offsetY;
      info.RepeatY = repeatY;

      return info;
    }


    #region value cast

    /// <summary>
    /// Tries to cast any object that may contain a number to a double.
    /// </summary>
    /// <param name="o">Object to cast.</param>
    /// <param name="nullAsZero">Should null be treated as 0 or an error.</param>
    /// <param name="cultureInfo">Culture.</param>
    /// <param name="value">Output value.</param>
    /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
    internal static bool TryCastNumber(object o, CultureInfo cultureInfo, bool nullAsZero, out double value)
    {
      // Null or DBNull gives 0; it succeeds only when nullAsZero is set.
      if (Utils.IsNull(o))
      {
        value = 0;
        return nullAsZero;
      }

      // in many cases getting the value is a lot simpler and more efficient - try it first
      if (TryAsNumber(o, out value))
        return true;

      // don't use 'else' because it would prevent arithmetic operation with chars
      if (o is char)
      {
        // A char converts to its UTF-16 code, so 'A' gives 65.
        value = (char)o;
        return true;
      }

      if (o is bool)
      {
        // True converts to -1 and false to 0, the same values used for the "true" and "false"
        // strings below.
        value = ((bool)o) ? (-1) : 0;
        return true;
      }

      string s = o as string;
      if (!string.IsNullOrEmpty(s))
      {
        // The words true and false are compared case-insensitively with the given culture's
        // compare rules.
        if (cultureInfo.CompareInfo.Compare(s, "true", CompareOptions.IgnoreCase) == 0)
        {
          value = -1;
          return true;
        }

        if (cultureInfo.CompareInfo.Compare(s, "false", CompareOptions.IgnoreCase) == 0)
        {
          value = 0;
          return true;
        }
      }

      // Any other object, a non-numeric string included, is parsed from its ToString text with
      // NumberStyles.Any in the given culture; failure returns false with value 0.
      s = o.ToString();
      if (double.TryParse(s, NumberStyles.Any, cultureInfo, out value))
        return true;

      value = 0;
      return false;
    }

    #endregion value cast

    /// <summary>
    /// Formats a report value from a format string, trying in order: null handling, empty format,
    /// date-part codes, sections split by ';' for strings, case codes, '@' placeholders, named
    /// aliases, Arabic or Roman numerals, and finally Strings.Format. If Strings.Format throws, the
    /// format string itself is returned.
    /// </summary>
    internal static string FormatValueC1Report(string fmt, CultureInfo cultureInfo, object val)
    {
      if (Utils.IsNull(val))
      {
        // A null value prints as empty unless the format has sections split by ';'; in that case
        // it is formatted as zero so the zero section can apply.
        if (fmt == null || fmt.IndexOf(';') < 0)
          return string.Empty;
        // Look for zero value.
        val = 0;
      }

      int i;
      string res;

      // Empty format or not a string
      if (fmt == null || fmt.Length == 0)
      {
        // With no format, a date at midnight prints as a short date and any other date prints in
        // full.
        if (val is DateTime)
        {
          DateTime d = (DateTime)val;
          return d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString();
        }
        return val.ToString();
      }

      // Check for date formats
      if (val is DateTime)
      {
        // A format that is exactly one of these codes returns a single date part as a number; "w"
        // returns the English day name from the DayOfWeek enum, not a localized one.
        DateTime v = (DateTime)val;
        switch(fmt)
        {
          case "d":
            i = v.Day;
            return i.ToString(cultureInfo);
          case "y":
            i = v.DayOfYear;
            return i.ToString(cultureInfo);
          case "h":
            i = v.Hour;
            return i.ToString(cultureInfo);
          case "n":
            i = v.Minute;
            return i.ToString(cultureInfo);
          case "m":
            i = v.Month;
            return i.ToString(cultureInfo);
          case "q":
            // Quarter from the month: months 1–3 give 1, and October gives (10 - 1) / 3 + 1 = 4.
            i = (v.Month - 1) / 3 + 1;
            return i.ToString(cultureInfo);
          case "s":
            i = v.Second;
            return i.ToString(cultureInfo);
          case "w":
            DayOfWeek w = v.DayOfWeek;
            return w.ToString();
          case "ww":
            // Week of year counts the week holding 1 January as week 1, with weeks starting on
            // Sunday.
            i = cultureInfo.Calendar.GetWeekOfYear(v, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
            return i.ToString(cultureInfo);
          case "yyyy":
            i = v.Year;
            return i.ToString(cultureInfo);
        }
      }

      // Check for positive; negative; zero formats
      i = fmt.IndexOf(';');
      // For strings, an empty value returns the text after the first ';'; a non-empty one keeps
      // only the section before it for the steps below.
      if ((val is string) && (i > -1))
      {
        if (((string)val).Length == 0)
          return fmt.Substring(i + 1);
        fmt = fmt.Substring(0, i);
      }

      // Check for upper/lower case
      if (val is string)
      {
        // '>' anywhere in the format upper-cases a string value and '<' lower-cases it; if both
        // appear, '>' wins.
        if (fmt.IndexOf('>') > -1)
          return val.ToString().ToUpper(cultureInfo);
        if (fmt.IndexOf('<') > -1)
          return val.ToString().ToLower(cultureInfo);
      }

      // Check for formatted string
      if (fmt.IndexOf('@') > -1)
      {
        // Each '@' takes the next character of the value, or a space once the value runs out, and
        // other characters are copied as they are. Characters left over are appended, so "@@-@@"
        // with 12345 gives "12-345" and with 12 gives "12-  ".
        StringBuilder result = new StringBuilder();
        string s = val.ToString();
        int si = 0;
        for (i = 0; i < fmt.Length; i++)
        {
          char c = fmt[i];
          if (c == '@')
            c = (si < s.Length) ? s[si++] : ' ';
          result.Append(c);
        }
        if (si < s.Length)
          result.Append(s.Substring(si));
        return result.ToString();
      }

      // Try some common formats
      if (cultureInfo.CompareInfo.Compare(fmt, "Date", CompareOptions.IgnoreCase) == 0)
        fmt = "Short Date";
      // Alias names are renamed to the names FormatNamed and the numeral checks below recognize;
      // the compares ignore case.
      if (cultureInfo.CompareInfo.Compare(fmt, "Time", CompareOptions.IgnoreCase) == 0)
        fmt = "H:mm";
      if (cultureInfo.CompareInfo.Compare(fmt, "Medium Date", CompareOptions.IgnoreCase) == 0)
        fmt = "dd-MMM-yy";
      if (cultureInfo.CompareInfo.Compare(fmt, "$", CompareOptions.IgnoreCase) == 0)
        fmt = "Currency";
      if (cultureInfo.CompareInfo.Compare(fmt, "Percentage", CompareOptions.IgnoreCase) == 0)
        fmt = "Percent";
      if (cultureInfo.CompareInfo.Compare(fmt, "Arabian", CompareOptions.IgnoreCase) == 0)
        fmt = "Arabic";

      // Arabic and Roman numerals apply only to integer types; a double or a numeric string goes
      // on to Strings.Format.
      if (IsInteger(val))
      {
        if (cultureInfo.CompareInfo.Compare(fmt, "Arabic", CompareOptions.IgnoreCase) == 0)
          return Utils.ToArabicText(Utils.AsInteger(val));
        else if (cultureInfo.CompareInfo.Compare(fmt, "Roman", CompareOptions.IgnoreCase) == 0)
          return Utils.ToRomanText(Utils.AsInteger(val));
      }

      // Yes/No is rewritten to the two-section form True;False.
      if (cultureInfo.CompareInfo.Compare(fmt, "Yes/No", CompareOptions.IgnoreCase) == 0)
        fmt = "True;False";

      // some cases requires a numeric value from a string (e.g. "0.00#").
      // Also a boolean is converted to a number once fmt has a ';' character.
      if ((fmt.IndexOf(';') > 0) && (val is bool))
        val = ((bool)val) ? 1 : -1;
      // A format containing '#' needs a number, so a numeric string is parsed into a double first;
      // a string that does not parse stays a string.
      double num;
      if ((fmt.IndexOf("#") > -1) && (val is string) && Utils.TryCastNumber(val, cultureInfo, false, out num))
        val = num;

      res = string.Empty;
      try
      {
        // Any exception from Strings.Format, for example a value that is not IConvertible, leaves
        // res as the raw format string.
        res = Strings.Format(val, fmt, cultureInfo);
      }
      catch
      {
        res = fmt;
      }
      return res;
    }

    /// <summary>
    /// Two NaNs count as equal here, though NaN == NaN is false; otherwise this is ordinary
    /// equality.
    /// </summary>
    internal static bool AreDoublesSame(double v1, double v2)
    {
      if (double.IsNaN(v1) && double.IsNaN(v2))
        return true;
      return v1 == v2;
    }

    /// <summary>
    /// Grows the rectangle outward by half of each side's line width, so a border stroked on its
    /// center line fits inside. Widths of 2 on every side move Left and Top by -1 and add 2 to
    /// Width and Height.
    /// </summary>
    public static Rect InflateHalfLine(this Rect rect, double left, double top, double right, double bottom)
    {
      return new Rect(rect.Left - left / 2, rect.Top - top / 2, rect.Width + left / 2 + right / 2, rect.Height + top / 2 + bottom / 2);
    }

    /// <summary>
    /// The reverse of InflateHalfLine: shrinks inward by half of each side's line width.
    /// </summary>
    public static Rect DeflateHalfLine(this Rect rect, double left, double top, double right, double bottom)
    {
      return new Rect(rect.Left + left / 2, rect.Top + top / 2, rect.Width - left / 2 - right / 2, rect.Height - top / 2 - bottom / 2);
    }

    /// <summary>
    /// Convert pixels to TWIPs (1/20th of a point and used in RTF).
    /// </summary>
    /// <param name="valuePixels">The value in pixels.</param>
    /// <param name="dpi">Dots per inch to use.</param>
    /// <returns>The value in TWIPs.</returns>
    public static double ToTwips(double valuePixels, double dpi)
    {
      // 1440 twips make an inch, so 96 pixels at 96 dpi give 1440.
      return valuePixels / dpi * 1440;
    }

    /// <summary>
    /// Returns the text of an embedded resource of the specified assembly.
    /// </summary>
    /// <param name="assembly">Assembly.</param>
    /// <param name="resourceName">Name of the resource.</param>
    /// <returns>Resource text or <c>null</c> if not found.</returns>
    public static string GetStringEmbeddedResource(Assembly assembly, string resourceName)
    {
      // Needs the exact resource name; the text is read as UTF-8 unless a byte order mark says
      // otherwise, and the reader disposes the stream.
      string res;
      var stream = assembly.GetManifestResourceStream(resourceName);
      if (stream == null)
        return null;
      using (var reader = new StreamReader(stream, Encoding.UTF8, true))
        res = reader.ReadToEnd();
      return res;
    }

    /// <summary>
    /// Returns an image stored as an embedded resource of the specified assembly.
    /// </summary>
    /// <param name="assembly">Assembly.</param>
    /// <param name="resourceName">Name of the resource.</param>
    /// <returns>Image</returns>
    public static Image GetImageEmbeddedResource(Assembly assembly, string resourceName)
    {
      // The stream is left open because a GDI+ image made by Image.FromStream needs its stream for
      // as long as the image lives.
      var stream = assembly.GetManifestResourceStream(resourceName);
      if (stream != null)
      {
        return Image.FromStream(stream);
      }
      return null;
    }

    /// <summary>
    /// Returns the text of an embedded resource of the C1Document assembly.
    /// </summary>
    /// <param name="name">Name of the resource stream.</param>
    public static string GetStringEmbeddedResource(string name)
    {
      // Prefixes the name with the library's resource namespace and looks it up in the assembly
      // that holds C1Document.
      return GetStringEmbeddedResource(typeof(C1Document).Assembly, "C1.Win.Document.Resources." + name);
    }

    /// <summary>
    /// Returns an image stored as an embedded resource of the C1Document assembly.
    /// </summary>
    /// <param name="imageName">Name of the image resource stream.</param>
    public static Image GetImageEmbeddedResource(string imageName)
    {
      return GetImageEmbeddedResource(typeof(C1Document).Assembly, "C1.Win.Document.Resources." + imageName);
    }

    /// <summary>
    /// Gets the relative path from one absolute path to another.
    /// </summary>
    /// <param name="basePath">Absolute base path (must be absolute path).</param>
    /// <param name="path">Absolute path to make relative (must be absolute path).</param>
    /// <returns>Relative path from basePath to path, or null if problems occurred.</returns>
    public static string GetRelativePath(string basePath, string path)
    {
      // Builds both paths as absolute URIs; a relative or malformed path makes the Uri constructor
      // throw, and that becomes null. The result uses URI form with forward slashes and escaping,
      // and a base path without a trailing separator is treated as a file, so its last segment is
      // not part of the base.
      try
      {
        Uri baseUri = new Uri(basePath);
        Uri pathUri = new Uri(path);
        return baseUri.MakeRelativeUri(pathUri).ToString();
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Shared empty parameter list for the constructor lookup.
    /// </summary>
    static readonly Type[] s_EmptyTypes = new Type[0];

    /// <summary>
    /// Gets a parameterless constructor of this type.
    /// Allows non-public ctors unlike the standard <see cref="Type.GetConstructor(Type[])"/>.
    /// </summary>
    public static ConstructorInfo GetParameterlessCtor(Type type)
    {
      // Also finds private and internal parameterless constructors; returns null when there is
      // none.
      return type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, s_EmptyTypes, null);
    }

    /// <summary>
    /// These wrappers pass straight through to the matching System.Type reflection members.
    /// </summary>
    public static Type GetInterface(Type type, string interfaceName, bool ignoreCase)
    {
      return type.GetInterface(interfaceName, ignoreCase);
    }

    public static bool IsEnum(Type type)
    {
      return type.IsEnum;
    }

    public static bool IsValueType(Type type)
    {
      return type.IsValueType;
    }

    public static MethodInfo GetMethod(Type type, string name, BindingFlags bindingFlags, Type[] paramTypes)
    {
      return type.GetMethod(name, bindingFlags, null, paramTypes, null);
    }

    public static PropertyInfo GetProperty(Type type, string name, BindingFlags bindingFlags, Type returnType, Type[] paramTypes)
    {
      return type.GetProperty(name, bindingFlags, null, returnType, paramTypes, null);
    }

    #region string

    /// <summary>
    /// Pass-through to String.Compare over a substring of each string; ordering follows the current
    /// culture.
    /// </summary>
    public static int Compare(string strA, int indexA, string strB, int indexB, int length, bool ignoreCase)
    {
      return String.Compare(strA, indexA, strB, indexB, length, ignoreCase);
    }

#endregion

    #region Enum Methods

    /// <summary>
    /// Indexes the static map; a value with no entry throws KeyNotFoundException.
    /// </summary>
    public static C1.BarCode.CodeType BarCodeEnumToCodeType(this BarCodeEnum bc)
    {
      return s_MappingCodeTypeToBarCodeEnum[bc];
    }

    #endregion

    #region Data Methods

    /// <summary>
    /// DBNull counts as null, since database values reach these helpers as DBNull.Value.
    /// </summary>
    public static bool IsNull(object v)
    {
      return (v == null || v == DBNull.Value);
    }

    /// <summary>
    /// Null, DBNull and arrays with no elements in their first dimension are empty; any other
    /// object, an empty string included, is not.
    /// </summary>
    public static bool IsEmpty(object v)
    {
      if (v == null || v == DBNull.Value)
        return true;
      Array ar = v as Array;
      if (ar == null)
        return false;
      return ar.GetLength(0) <= 0;
    }

    public static void Swap<T>(ref T v1, ref T v2)
    {
      T v = v1;
      v1 = v2;
      v2 = v;
    }

    /// <summary>
    /// Null fails at once; DBNull reaches the parse as its empty string text and fails there.
    /// </summary>
    public static bool TryObjectAsDouble(object obj, CultureInfo cultureInfo, out double value)
    {
      value = 0;
      if (obj == null)
        return false;

      // Numeric types convert directly; anything else, such as a string or a bool, goes through
      // ToString and a culture-aware parse.
      if (Utils.IsNumber(obj))
      {
        value = Utils.AsNumber(obj);
        return true;
      }

      // Either String or Boolean
      return double.TryParse(obj.ToString(), NumberStyles.Any, cultureInfo, out value);
    }

    /// <summary>
    /// True for the built-in numeric types; char and bool are not counted.
    /// </summary>
    public static bool IsNumber(object obj)
    {
      return (obj is byte ||
        obj is sbyte ||
        obj is int ||
        obj is short ||
        obj is int ||
        obj is long ||
        obj is uint ||
        obj is ushort ||
        obj is uint ||
        obj is ulong ||
        obj is decimal ||
        obj is float ||
        obj is double);
    }

    /// <summary>
    /// Widens a boxed number to double, with decimal converted explicitly; any other type throws
    /// InvalidCastException.
    /// </summary>
    public static double AsNumber(object obj)
    {
      if (obj is byte)
      {
        return (byte)obj;
      }
      else if (obj is sbyte)
      {
        return (sbyte)obj;
      }
      else if (obj is int)
      {
        return (int)obj;
      }
      else if (obj is short)
      {
        return (short)obj;
      }
      else if (obj is int)
      {
        return (int)obj;
      }
      else if (obj is long)
      {
        return (long)obj;
      }
      else if (obj is uint)
      {
        return (uint)obj;
      }
      else if (obj is ushort)
      {
        return (ushort)obj;
      }
      else if (obj is uint)
      {
        return (uint)obj;
      }
      else if (obj is ulong)
      {
        return (ulong)obj;
      }
      else if (obj is decimal)
      {
        return (double)(decimal)obj;
      }
      else if (obj is float)
      {
        return (float)obj;
      }
      else if (obj is double)
      {
        return (double)obj;
      }
      throw new InvalidCastException();
    }

    /// <summary>
    /// Like AsNumber but returns false with v = 0 instead of throwing; TryCastNumber calls it first
    /// as its fast path.
    /// </summary>
    public static bool TryAsNumber(object obj, out double v)
    {
      if (obj is byte)
      {
        v = (byte)obj;
      }
      else if (obj is int)
      {
        v = (int)obj;
      }
      else if (obj is short)
      {
        v = (short)obj;
      }
      else if (obj is int)
      {
        v = (int)obj;
      }
      else if (obj is long)
      {
        v = (long)obj;
      }
      else if (obj is uint)
      {
        v = (uint)obj;
      }
      else if (obj is ushort)
      {
        v = (ushort)obj;
      }
      else if (obj is uint)
      {
        v = (uint)obj;
      }
      else if (obj is ulong)
      {
        v = (ulong)obj;
      }
      else if (obj is decimal)
      {
        v = (double)(decimal)obj;
      }
      else if (obj is float)
      {
        v = (float)obj;
      }
      else if (obj is double)
      {
        v = (double)obj;
      }
      else
      {
        v = 0;
        return false;
      }
      return true;
    }

    /// <summary>
    /// True for boxed integral types only; floating types and decimal are false even when they hold
    /// whole numbers.
    /// </summary>
    internal static bool IsInteger(object obj)
    {
      return (obj is byte) ||
             (obj is sbyte) ||
             (obj is int) ||
             (obj is short) ||
             (obj is int) ||
             (obj is long) ||
             (obj is uint) ||
             (obj is ushort) ||
             (obj is uint) ||
             (obj is ulong);
    }

    /// <summary>
    /// Widens a boxed integer to long; ulong is cast to long, and any non-integer type throws
    /// InvalidCastException.
    /// </summary>
    internal static long AsInteger(object obj)
    {
      if (obj is byte)
      {
        return (byte)obj;
      }
      else if (obj is sbyte)
      {
        return (sbyte)obj;
      }
      else if (obj is int)
      {
        return (int)obj;
      }
      else if (obj is short)
      {
        return (short)obj;
      }
      else if (obj is int)
      {
        return (int)obj;
      }
      else if (obj is long)
      {
        return (long)obj;
      }
      else if (obj is uint)
      {
        return (uint)obj;
      }
      else if (obj is ushort)
      {
        return (ushort)obj;
      }
      else if (obj is uint)
      {
        return (uint)obj;
      }
      else if (obj is ulong)
      {
        return (long)(ulong)obj;
      }
      throw new InvalidCastException();
    }

    internal static string ToArabicText(long value)
    {
      // Formats the number with the invariant digits, then swaps each digit for the character at
      // that index in the digit string.
      return new string(value.ToString().Select(c => "۰۱۲۳۴۵۶۷۸۹"[c - '0']).ToArray());
    }

#region Roman Numeral

    /// <summary>
    /// Parallel tables of values and numerals, largest first, with the subtractive pairs in between
    /// so greedy subtraction gives the standard form.
    /// </summary>
    private static readonly int[] _decimalValue = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
    private static readonly string[] _romanNumeral = new string[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

    /// <summary>
    /// Appends each numeral as often as its value still fits: 1994 gives M, CM, XC, IV, that is
    /// MCMXCIV. Zero or a negative value gives an empty string.
    /// </summary>
    internal static string ToRomanText(long value)
    {
      System.Text.StringBuilder romanString = new System.Text.StringBuilder();
      for (int c = 0; c < _decimalValue.Length; ++c)
      {
        while (_decimalValue[c] <= value)
        {
          romanString.Append(_romanNumeral[c]);
          value -= _decimalValue[c];
        }
      }
      return romanString.ToString();
    }

    #endregion

    /// <summary>
    /// Equal values give the same number in both outputs.
    /// </summary>
    public static void GetMinMax(int v1, int v2, out int min, out int max)
    {
      if (v1 < v2)
      {
        min = v1;
        max = v2;
      }
      else
      {
        min = v2;
        max = v1;
      }
    }

    #region Flags

    /// <summary>
    /// True if any bit of the mask is set, not only when all of them are.
    /// </summary>
    public static bool GetFlag(int flags, int flagMask)
    {
      return (flags & flagMask) != 0;
    }

    /// <summary>
    /// Sets or clears every bit in the mask; for example flags 0b0101 with mask 0b0100 and false
    /// becomes 0b0001.
    /// </summary>
    public static void SetFlag(ref int flags, int flagMask, bool value)
    {
      if (value)
        flags |= flagMask;
      else
        flags &= ~flagMask;
    }

    #endregion

    /// <summary>
    /// Fast routine to find value in a sorted array.
    /// </summary>
    /// <param name="values">sorted array to search in</param>
    /// <param name="value">a value to search</param>
    /// <param name="index">if value is found index in values, otherwise a position
    /// where this value should be inserted</param>
    /// <returns>value is found or not</returns>
    public static bool FastFind(int[] values, int value, out int index)
    {
      // A null or empty array reports not found, with insertion index 0.
      if (values == null || values.Length == 0)
      {
        index = 0;
        return false;
      }

      // Binary search over the whole array; the array must be sorted ascending, or the results
      // mean nothing.
      int lo = 0, hi = values.Length - 1;
      do
      {
        // The midpoint is written as lo plus half the distance so that lo + hi cannot overflow.
        index = ((hi - lo) / 2) + lo;
        if (values[index] == value)
          return true;
        if (values[index] < value)
          lo = index + 1;
        else
          hi = index - 1;
      }
      while (lo <= hi);

      // On a miss, lo is where the value would be inserted: searching 4 in {1, 3, 5} ends with lo
      // = 2.
      index = lo;
      return false;
    }

    /// <summary>
    /// Only the direct inner exceptions are checked, and only TaskCanceledException counts; nested
    /// AggregateExceptions and plain OperationCanceledException do not.
    /// </summary>
    public static bool IsCancelled(AggregateException aex)
    {
      foreach (Exception inner in aex.InnerExceptions)
      {
        if (inner is TaskCanceledException)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Copies source into dest while keeping ownership right: a null source detaches the old dest
    /// from its owner and clears it.
    /// </summary>
    public static void Assign<T>(object owner, T source, ref T dest)
      where T : ICloneableObject, IOwnedObject, new()
    {
      if (source == null)
      {
        // A null source with a null dest changes nothing.
        if (dest != null)
        {
          dest.Owner = null;
          dest = default(T);
        }
      }
      else
      {
        // A new dest is created and given the owner only when none exists; an existing dest keeps
        // its current owner and just receives the copied data.
        if (dest == null)
        {
          dest = new T();
          dest.Owner = owner;
        }
        dest.AssignFrom(source);
      }
    }

    /// <summary>
    /// Same as the owned Assign, but with no owner bookkeeping; a null source clears dest.
    /// </summary>
    public static void Assign<T>(T source, ref T dest)
      where T : ICloneableObject, new()
    {
      if (source == null)
      {
        dest = default(T);
      }
      else
      {
        if (dest == null)
          dest = new T();
        dest.AssignFrom(source);
      }
    }

    /// <summary>
    /// The same instance, two nulls, or two cultures with the same Name count as the same.
    /// </summary>
    public static bool IsCulturesSame(CultureInfo v1, CultureInfo v2)
    {
      if (v1 == v2)
        return true;

      return (v1 != null && v2 != null && v1.Name == v2.Name);
    }

    #endregion

    #region Text manipulation

    /// <summary>
    /// Culture-aware conversions of the object types report values can hold, to strings, dates,
    /// doubles and booleans. FormatNamed relies on them, and they report bad input as
    /// InvalidCastException or ArgumentException.
    /// </summary>
    internal static class Conversions
    {
      /// <summary>
      /// Full width numbers need to be converted to half width numbers in localized date conversions.
      /// </summary>
      private static string ToHalfwidthNumbers(string s, CultureInfo culture)
      {
        // Only the primary language part of the LCID, its low 10 bits, is tested; for the three
        // listed languages the text is mapped through LCMapString with the given flag, and for any
        // other culture it is returned unchanged.
        switch (culture.LCID & 0x03FF)
        {
          case 0x04:
          case 0x11:
          case 0x12:
            return Strings.vbLCMapString(culture, 0x00400000, s);
          default:
            return s;
        }
      }

      /// <summary>
      /// Recognizes the &amp;H and &amp;O prefixes after any ASCII or ideographic spaces: "
      /// &amp;H1F" sets i64Value to 31 and returns true. Any other leading character returns false.
      /// '&amp;' followed by a letter other than h or o throws FormatException, as do bad digits
      /// from Convert.ToInt64, and the checked block makes arithmetic overflow throw.
      /// </summary>
      private static bool IsHexOrOctValue(string Value, CultureInfo culture, ref long i64Value)
      {
        int num = Value.Length;
        int i;
        checked
        {
          for (i = 0; i < num; i++)
          {
            char c = Value[i];
            if (c == '&' && i + 2 < num)
            {
              c = char.ToLower(Value[i + 1], CultureInfo.InvariantCulture);
              string s = ToHalfwidthNumbers(Value.Substring(i + 2), culture);
              switch (c)
              {
                case 'h':
                  {
                    i64Value = Convert.ToInt64(s, 16);
                    break;
                  }
                case 'o':
                  {
                    i64Value = Convert.ToInt64(s, 8);
                    break;
                  }
                default:
                  {
                    throw new FormatException();
                  }
              }
              return true;
            }
            switch (c)
            {
              case ' ':
              case '\u3000':
                break;
              default:
                {
                  return false;
                }
            }
          }
        }
        return false;
      }

      /// <summary>
      /// A date part equal to zero (0001-01-01) or to 1899-12-30 means a time-only value and is
      /// printed as a long time; midnight prints as a short date; anything else prints as general
      /// date and time.
      /// </summary>
      public static string ToString(DateTime Value, CultureInfo culture)
      {
        long ticks = Value.TimeOfDay.Ticks;
        if (ticks == Value.Ticks || (Value.Year == 1899 && Value.Month == 12 && Value.Day == 30))
        {
          return Value.ToString("T", culture);
        }
        if (ticks == 0L)
        {
          return Value.ToString("d", culture);
        }
        return Value.ToString("G", culture);
      }

      /// <summary>
      /// Null gives null and strings return as they are; other IConvertible values are converted by
      /// type code in the given culture, and char arrays become strings. DBNull and other
      /// IConvertible values with no case here, and any other object, throw ArgumentException.
      /// </summary>
      public static string ToString(object Value, CultureInfo culture)
      {
        if (Value == null)
        {
          return null;
        }
        string text = Value as string;
        if (text != null)
        {
          return text;
        }
        IConvertible convertible = Value as IConvertible;
        int intValue;
        char c;
        if (convertible != null)
        {
          switch (convertible.GetTypeCode())
          {
            case TypeCode.Boolean:
              {
                return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(convertible.ToBoolean(culture));
              }
            case TypeCode.Char:
              {
                c = convertible.ToChar(culture);
                return c.ToString(culture);
              }
            case TypeCode.SByte:
              intValue = convertible.ToSByte(culture);
              return intValue.ToString(culture);
            case TypeCode.Byte:
              {
                byte b = convertible.ToByte(culture);
                return b.ToString(culture);
              }
            case TypeCode.Int16:
              intValue = convertible.ToInt16(culture);
              return intValue.ToString(culture);
            case TypeCode.UInt16:
              {
                ushort num = convertible.ToUInt16(culture);
                return num.ToString(culture);
              }
            case TypeCode.Int32:
              intValue = convertible.ToInt32(culture);
              return intValue.ToString(culture);
            case TypeCode.UInt32:
              {
                uint num2 = convertible.ToUInt32(culture);
                return num2.ToString(culture);
              }
            case TypeCode.Int64:
              {
                long num3 = convertible.ToInt64(culture);
                return num3.ToString(culture);
              }
            case TypeCode.UInt64:
              {
                ulong num4 = convertible.ToUInt64(culture);
                return num4.ToString(culture);
              }
            case TypeCode.Single:
              {
                float num5 = convertible.ToSingle(culture);
                return num5.ToString(culture);
              }
            case TypeCode.Double:
              {
                double num6 = convertible.ToDouble(culture);
                return num6.ToString(culture);
              }
            case TypeCode.Decimal:
              {
                decimal num7 = convertible.ToDecimal(culture);
                return num7.ToString(culture);
              }
            case TypeCode.DateTime:
              {
                return ToString(convertible.ToDateTime(culture), culture);
              }
            case TypeCode.String:
              {
                return convertible.ToString(culture);
              }
            default:
              {
                break;
              }
          }
        }
        else
        {
          char[] array = Value as char[];
          if (array != null)
          {
            return new string(array);
          }
        }
        throw new ArgumentException();
      }

      /// <summary>
      /// Digits are mapped through ToHalfwidthNumbers before parsing. NoCurrentDateDefault makes a
      /// string with only a time get date 0001-01-01, which ToString(DateTime) then prints as a
      /// time.
      /// </summary>
      private static DateTime ToDate(string Value, CultureInfo cultureInfo)
      {
        return DateTime.Parse(ToHalfwidthNumbers(Value, cultureInfo), cultureInfo, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault);
      }

      /// <summary>
      /// Null gives DateTime's default value; only DateTime and string values convert, and anything
      /// else throws InvalidCastException.
      /// </summary>
      public static DateTime ToDate(object Value, CultureInfo culture)
      {
        if (Value == null)
        {
          return default(DateTime);
        }
        IConvertible convertible = Value as IConvertible;
        if (convertible != null)
        {
          switch (convertible.GetTypeCode())
          {
            case TypeCode.DateTime:
              {
                if (Value is DateTime)
                {
                  return (DateTime)Value;
                }
                return convertible.ToDateTime(culture);
              }
            case TypeCode.String:
              {
                string text = Value as string;
                if (text != null)
                {
                  return ToDate(text, culture);
                }
                return ToDate(convertible.ToString(culture), culture);
              }
          }
        }
        throw new InvalidCastException();
      }

      /// <summary>
      /// Hex and octal prefixes come first; then the culture is used only when the text contains
      /// its decimal separator, otherwise the invariant culture. With de-DE, "1,5" parses by
      /// culture and "1.5" by invariant rules, and both give 1.5. FormatException becomes
      /// InvalidCastException, while overflow exceptions pass through.
      /// </summary>
      private static double ToDouble(string Value, NumberFormatInfo NumberFormat, CultureInfo culture)
      {
        if (Value == null)
        {
          return 0.0;
        }
        double result;
        try
        {
          long i64Value = 0L;
          if (IsHexOrOctValue(Value, culture, ref i64Value))
          {
            result = i64Value;
          }
          else if (culture != null && culture.NumberFormat != null && Value.Contains(culture.NumberFormat.NumberDecimalSeparator))
          {
            result = double.Parse(Value, culture);
          }
          else
          {
            result = double.Parse(Value, CultureInfo.InvariantCulture);
          }
        }
        catch (FormatException)
        {
          throw new InvalidCastException();
        }
        return result;
      }

      /// <summary>
      /// Null gives 0 and booleans give -1 or 0, the same values TryCastNumber uses; numbers widen
      /// to double and strings go to the string overload. DateTime and any other type throw
      /// InvalidCastException.
      /// </summary>
      public static double ToDouble(object Value, NumberFormatInfo NumberFormat, CultureInfo culture)
      {
        if (Value == null)
        {
          return 0.0;
        }
        IConvertible convertible = Value as IConvertible;
        if (convertible != null)
        {
          switch (convertible.GetTypeCode())
          {
            case TypeCode.Boolean:
              {
                bool v = Value is bool ? ((bool)Value) : convertible.ToBoolean(culture);
                if (v)
                {
                  return -1.0;
                }
                return 0.0;
              }
            case TypeCode.SByte:
              {
                if (Value is sbyte)
                {
                  return (double)(sbyte)Value;
                }
                return (double)convertible.ToSByte((IFormatProvider)null);
              }
            case TypeCode.Byte:
              {
                if (Value is byte)
                {
                  return (double)(byte)Value;
                }
                return (double)convertible.ToByte(null);
              }
            case TypeCode.Int16:
              {
                if (Value is short)
                {
                  return (double)(short)Value;
                }
                return (double)convertible.ToInt16(null);
              }
            case TypeCode.UInt16:
              {
                if (Value is ushort)
                {
                  return (double)(ushort)Value;
                }
                return (double)convertible.ToUInt16(null);
              }
            case TypeCode.Int32:
              {
                if (Value is int)
                {
                  return (double)(int)Value;
                }
                return (double)convertible.ToInt32(null);
              }
            case TypeCode.UInt32:
              {
                if (Value is uint)
                {
                  return (double)(uint)Value;
                }
                return (double)convertible.ToUInt32(null);
              }
            case TypeCode.Int64:
              {
                if (Value is long)
                {
                  return (double)(long)Value;
                }
                return (double)convertible.ToInt64(null);
              }
            case TypeCode.UInt64:
              {
                if (Value is ulong)
                {
                  return (double)(ulong)Value;
                }
                return (double)convertible.ToUInt64(null);
              }
            case TypeCode.Single:
              {
                if (Value is float)
                {
                  return (float)Value;
                }
                return convertible.ToSingle(null);
              }
            case TypeCode.Double:
              {
                if (Value is double)
                {
                  return (double)Value;
                }
                return convertible.ToDouble(null);
              }
            case TypeCode.Decimal:
              {
                if (Value is decimal)
                {
                  return convertible.ToDouble(null);
                }
                return Convert.ToDouble(convertible.ToDecimal(null));
              }
            case TypeCode.String:
              {
                return ToDouble(convertible.ToString(culture), NumberFormat, culture);
              }
          }
        }
        throw new InvalidCastException();
      }

      /// <summary>
      /// Null is treated as an empty string, which fails double.Parse and so throws
      /// InvalidCastException. True and False match ignoring case; otherwise a hex or octal prefix
      /// or a parsed number is true when nonzero.
      /// </summary>
      public static bool ToBoolean(string Value, CultureInfo cultureInfo)
      {
        if (Value == null)
        {
          Value = "";
        }
        bool result;
        try
        {
          long i64Value = 0L;
          if (cultureInfo.CompareInfo.Compare(Value, "False", CompareOptions.IgnoreCase) == 0)
          {
            result = false;
          }
          else if (cultureInfo.CompareInfo.Compare(Value, "True", CompareOptions.IgnoreCase) == 0)
          {
            result = true;
          }
          else if (IsHexOrOctValue(Value, cultureInfo, ref i64Value))
          {
            result = (i64Value != 0L);
          }
          else
          {
            result = (double.Parse(Value, cultureInfo) != 0.0);
          }
        }
        catch (FormatException)
        {
          throw new InvalidCastException();
        }
        return result;
      }

      /// <summary>
      /// Null is false and numbers are true when nonzero; strings go to the string overload. Any
      /// other type throws InvalidCastException.
      /// </summary>
      public static bool ToBoolean(object Value, CultureInfo culture)
      {
        if (Value == null)
        {
          return false;
        }
        IConvertible convertible = Value as IConvertible;
        if (convertible != null)
        {
          switch (convertible.GetTypeCode())
          {
            case TypeCode.Boolean:
              {
                if (Value is bool)
                {
                  return (bool)Value;
                }
                return convertible.ToBoolean(culture);
              }
            case TypeCode.SByte:
              {
                sbyte b = Value is sbyte ? ((sbyte)Value) : convertible.ToSByte(culture);
                return b != 0;
              }
            case TypeCode.Byte:
              {
                byte b2 = Value is byte ? ((byte)Value) : convertible.ToByte(culture);
                return b2 > 0;
              }
            case TypeCode.Int16:
              {
                short num = Value is short ? ((short)Value) : convertible.ToInt16(culture);
                return num != 0;
              }
            case TypeCode.UInt16:
              {
                ushort num2 = Value is ushort ? ((ushort)Value) : convertible.ToUInt16(culture);
                return num2 > 0;
              }
            case TypeCode.Int32:
              {
                int num3 = Value is int ? ((int)Value) : convertible.ToInt32(culture);
                return num3 != 0;
              }
            case TypeCode.UInt32:
              {
                uint num4 = Value is uint ? ((uint)Value) : convertible.ToUInt32(culture);
                return num4 > 0;
              }
            case TypeCode.Int64:
              {
                long num5 = Value is long ? ((long)Value) : convertible.ToInt64(culture);
                return num5 != 0;
              }
            case TypeCode.UInt64:
              {
                ulong num6 = Value is ulong ? ((ulong)Value) : convertible.ToUInt64(culture);
                return num6 > 0;
              }
            case TypeCode.Single:
              {
                float num7 = (Value is float) ? ((float)Value) : convertible.ToSingle(culture);
                return num7 != 0f;
              }
            case TypeCode.Double:
              {
                double num8 = Value is double ? ((double)Value) : convertible.ToDouble(culture);
                return num8 != 0.0;
              }
            case TypeCode.Decimal:
              {
                decimal d = (Value is decimal) ? ((decimal)Value) : convertible.ToDecimal(culture);
                return Convert.ToBoolean(d, culture);
              }
            case TypeCode.String:
              {
                string text = Value as string;
                if (text != null)
                {
                  return ToBoolean(text, culture);
                }
                return ToBoolean(convertible.ToString(culture), culture);
              }
          }
        }
        throw new InvalidCastException();
      }
    }

    /// <summary>
    /// Formatting helpers: Format is the entry point that FormatValueC1Report uses, FormatNamed
    /// handles the built-in style names, and vbLCMapString wraps the Win32 string mapping call.
    /// </summary>
    static class Strings
    {
      /// <summary>
      /// Null or empty input gives an empty string. For cultures with a multi-byte ANSI code page
      /// the text is encoded into that code page and passed to LCMapStringA twice: the first call,
      /// with no output buffer, returns the needed size, and the second fills a buffer of that
      /// size. Single-byte code pages use the wide call with an output the same length as the
      /// input.
      /// </summary>
      internal static string vbLCMapString(CultureInfo loc, int dwMapFlags, string sSrc)
      {
        int srcLen;
        if (sSrc == null)
          srcLen = 0;
        else
          srcLen = sSrc.Length;
        if (srcLen == 0)
          return "";

        int LocaleId = loc.LCID;
        Encoding encoding = Encoding.GetEncoding(loc.TextInfo.ANSICodePage);
        if (!encoding.IsSingleByte)
        {
          string s = sSrc;
          byte[] sb = encoding.GetBytes(s);
          int result;
          result = Win32.LCMapStringA(LocaleId, dwMapFlags, // flags
            sb, sb.Length, null, 0);
          byte[] array = new byte[result];
          result = Win32.LCMapStringA(LocaleId, dwMapFlags, //flags
            sb, sb.Length,
            array, result);
          string str;
          str = encoding.GetString(array);
          return str;
        }
        string sDest = new string(' ', srcLen);
        int dest_ret = Win32.LCMapString(LocaleId, dwMapFlags, ref sSrc, srcLen, ref sDest, srcLen);
        return sDest;
      }

      /// <summary>
      /// This function is a special formatting function called by Format
      /// in order to handle any of the built in style formats.
      /// </summary>
      private static bool FormatNamed(object Expression, string Style, CultureInfo culture, ref string ReturnValue)
      {
        // Named styles are matched by their length, then by one telling character, before the full
        // case-insensitive compare; for example, length 9 checks index 5 to choose between "long
        // time" and "long date". Conversion errors thrown here are caught in Format.
        int length = Style.Length;
        ReturnValue = null;
        switch (length)
        {
          case 5:
            if (Style[0] == 'f' || Style[0] == 'F')
            {
              if (string.Compare(Style, 0, "fixed", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDouble(Expression, null, culture).ToString("0.00", culture);
                return true;
              }
            }
            break;
          case 6:
            if (Style[0] == 'y' || Style[0] == 'Y')
            {
              if (string.Compare(Style, 0, "yes/no", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToBoolean(Expression, culture) ? "Yes" : "No";
                return true;
              }
            }
            else if (Style[0] == 'o' || Style[0] == 'O')
            {
              if (string.Compare(Style, 0, "on/off", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToBoolean(Expression, culture) ? "On" : "Off";
                return true;
              }
            }
            break;
          case 7:
            if (Style[0] == 'p' || Style[0] == 'P')
            {
              if (string.Compare(Style, 0, "percent", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDouble(Expression, null, culture).ToString("0.00%", culture);
                return true;
              }
            }
            break;
          case 8:
            if (Style[0] == 's' || Style[0] == 'S')
            {
              if (string.Compare(Style, 0, "standard", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDouble(Expression, null, culture).ToString("N2", culture);
                return true;
              }
            }
            else if (Style[0] == 'c' || Style[0] == 'C')
            {
              if (string.Compare(Style, 0, "currency", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDouble(Expression, null, culture).ToString("C", culture);
                return true;
              }
            }
            break;
          case 9:
            if (Style[5] == 't' || Style[5] == 'T')
            {
              if (string.Compare(Style, 0, "long time", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDate(Expression, culture).ToString("T", culture);
                return true;
              }
            }
            else if (Style[5] == 'd' || Style[5] == 'D')
            {
              if (string.Compare(Style, 0, "long date", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDate(Expression, culture).ToString("D", culture);
                return true;
              }
            }
            break;
          case 10:
            switch (Style[6])
            {
              case 'A':
              case 'a':
                if (string.Compare(Style, 0, "true/false", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  ReturnValue = Utils.Conversions.ToBoolean(Expression, culture) ? "True" : "False";
                  return true;
                }
                break;
              case 'D':
              case 'd':
                if (string.Compare(Style, 0, "short date", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  ReturnValue = Utils.Conversions.ToDate(Expression, culture).ToString("d", culture);
                  return true;
                }
                break;
              case 'I':
              case 'i':
                if (string.Compare(Style, 0, "scientific", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  double num = Utils.Conversions.ToDouble(Expression, null, culture);
                  // NaN and infinity have no mantissa for the scientific pattern, so they use the
                  // general format.
                  if (double.IsNaN(num) || double.IsInfinity(num))
                  {
                    ReturnValue = num.ToString("G", null);
                  }
                  else
                  {
                    ReturnValue = num.ToString("0.00E+00", null);
                  }
                  return true;
                }
                break;
              case 'T':
              case 't':
                if (string.Compare(Style, 0, "short time", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                  ReturnValue = Utils.Conversions.ToDate(Expression, culture).ToString("t", culture);
                  return true;
                }
                break;
            }
            break;
          case 11:
            if (Style[7] == 't' || Style[7] == 'T')
            {
              if (string.Compare(Style, 0, "medium time", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDate(Expression, culture).ToString("T", culture);
                return true;
              }
            }
            else if (Style[7] == 'd' || Style[7] == 'D')
            {
              if (string.Compare(Style, 0, "medium date", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDate(Expression, culture).ToString("D", culture);
                // "medium time" uses the same T pattern as "long time", and "medium date" the same
                // D pattern as "long date".
                return true;
              }
            }
            break;
          case 12:
            if (Style[0] == 'g' || Style[0] == 'G')
            {
              if (string.Compare(Style, 0, "general date", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDate(Expression, culture).ToString("G", culture);
                return true;
              }
            }
            break;
          case 14:
            if (Style[0] == 'g' || Style[0] == 'G')
            {
              if (string.Compare(Style, 0, "general number", 0, length, StringComparison.OrdinalIgnoreCase) == 0)
              {
                ReturnValue = Utils.Conversions.ToDouble(Expression, null, culture).ToString("G", culture);
                return true;
              }
            }
            break;
        }
        return false;
      }

      /// <summary>
      /// Null gives an empty string and an empty style gives Conversions.ToString. Otherwise a
      /// named style is tried first, then standard .NET formatting chosen by type code.
      /// </summary>
      public static string Format(object Expression, string Style, CultureInfo culture)
      {
        string result;
        try
        {
          IFormatProvider provider = culture;
          if (Expression == null || Expression.GetType() == null)
          {
            result = "";
          }
          else if (Style == null || Style.Length == 0)
          {
            result = Utils.Conversions.ToString(Expression, culture);
          }
          else
          {
            // A value that does not implement IConvertible throws InvalidCastException here;
            // FormatValueC1Report catches it and returns the format string.
            IConvertible convertible = (IConvertible)Expression;
            TypeCode typeCode = convertible.GetTypeCode();
            if (Style.Length > 0)
            {
              try
              {
                string ReturnValue = null;
                // A matched style name returns at once; if converting the value for that style
                // fails, the plain string form is returned, but stack overflow, thread abort and
                // out-of-memory exceptions are rethrown.
                if (FormatNamed(Expression, Style, culture, ref ReturnValue))
                {
                  result = ReturnValue;
                  return result;
                }
              }
              catch (StackOverflowException ex)
              {
                throw ex;
              }
              catch (System.Threading.ThreadAbortException ex2)
              {
                throw ex2;
              }
              catch (OutOfMemoryException ex3)
              {
                throw ex3;
              }
              catch (Exception)
              {
                result = Utils.Conversions.ToString(Expression, culture);
                return result;
              }
            }
            IFormattable formattable = Expression as IFormattable;
            // Besides IFormattable types, only strings and booleans can take a style; others throw
            // ArgumentException.
            if (formattable == null)
            {
              typeCode = Convert.GetTypeCode(Expression);
              if (typeCode != TypeCode.String && typeCode != TypeCode.Boolean)
              {
                throw new ArgumentException();
              }
            }
            switch (typeCode)
            {
              case TypeCode.Empty:
                result = "";
                break;
              case TypeCode.Object:
              case TypeCode.Char:
              case TypeCode.SByte:
              case TypeCode.Byte:
              case TypeCode.Int16:
              case TypeCode.UInt16:
              case TypeCode.Int32:
              case TypeCode.UInt32:
              case TypeCode.Int64:
              case TypeCode.UInt64:
              case TypeCode.Decimal:
              case TypeCode.DateTime:
                result = formattable.ToString(Style, provider);
                break;
              case TypeCode.DBNull:
                result = "";
                break;
              case TypeCode.Boolean:
                // For booleans the style is used as a composite format string with "True" or
                // "False" as argument {0}.
                result = string.Format(provider, Style, Microsoft.VisualBasic.CompilerServices.Conversions.ToString(convertible.ToBoolean(null)));
                break;
              case TypeCode.Single:
                {
                  float num = convertible.ToSingle(culture);
                  if (Style == null || Style.Length == 0)
                  {
                    result = num.ToString(culture);
                    return result;
                  }
                  // Negative zero also equals zero, so this stores a positive zero and the value
                  // formats like zero.
                  if (num == 0f)
                  {
                    num = 0f;
                  }
                  result = num.ToString(Style, provider);
                  break;
                }
              case TypeCode.Double:
                {
                  double num2 = convertible.ToDouble(culture);
                  if (Style == null || Style.Length == 0)
                  {
                    result = num2.ToString(culture);
                    return result;
                  }
                  if (num2 == 0.0)
                  {
                    num2 = 0.0;
                  }
                  result = num2.ToString(Style, provider);
                  break;
                }
              case TypeCode.String:
                // For strings the style is a composite format string, with the value as argument
                // {0}.
                result = string.Format(provider, Style, Expression);
                break;
              default:
                result = formattable.ToString(Style, provider);
                break;
            }
          }
        }
        catch (Exception)
        {
          throw;
        }
        return result;
      }
    }

#endregion

    #region Text position

    /// <summary>
    /// Finds the run around index p made of characters of the same kind, letter-or-digit or not,
    /// and a p past the end is moved to the last character. In "ab cd" with p = 4, the run gives
    /// start 3 and length 2; with p = 2 it gives the single space.
    /// </summary>
    public static void GetWord(string s, int p, out int start, out int length)
    {
      if (p >= s.Length)
        p = s.Length - 1;

      // length of a word considered to be either letter or digit,
      // everything else is consider to be space or special character
      bool letter = Char.IsLetterOrDigit(s, p);

      start = p - 1;
      while (start >= 0 && Char.IsLetterOrDigit(s, start) == letter)
        start--;
      start++;

      int end = p + 1;
      while (end < s.Length && Char.IsLetterOrDigit(s, end) == letter)
        end++;

      length = end - start;
    }

    /// <summary>
    /// Widens the range [position, position + length] outward to nearby word edges with
    /// FindNearPos, so the search hit is shown with some surrounding context. positionInNearText
    /// gives the hit's offset inside the returned text.
    /// </summary>
    public static void GetNearText(string text, int position, int length, out string nearText, out int positionInNearText)
    {
      int start = FindNearPos(text, position, -1);
      int end = FindNearPos(text, position + length, 1);

      positionInNearText = position - start;
      // End is normally included, so the length is end - start + 1; when end has reached the text
      // length it is not.
      nearText = text.Substring(start, end >= text.Length ? end - start : end - start + 1);
    }

    /// <summary>
    /// Collects up to maxCount match indexes of what inside where, scanning forward from fromIdx
    /// over length characters, or backward from fromIdx. A length of int.MaxValue means to the end
    /// of the text. Without matchCase both strings are lower-cased with the current culture first.
    /// </summary>
    public static IList<int> FindTextInstances(string what, string where, int fromIdx, int length, int maxCount, bool forward, bool matchCase, bool word)
    {
      List<int> list = new List<int>();

      if (!matchCase)
      {
        what = what.ToLower();
        where = where.ToLower();
      }

      if (length == int.MaxValue)
        length = where.Length;

      if (forward)
      {
        int toIdx = Math.Min(where.Length, fromIdx + length);
        int p = fromIdx;
        for (int count = 0; count < maxCount; count++)
        {
          // Each search resumes after the previous match, so matches never overlap; a hit rejected
          // by the whole-word test still uses one of the maxCount tries.
          int instance = where.IndexOf(what, p, toIdx - p);

          if (instance < 0)
            break;

          if (!word || IsWholeWord(what, where, instance))
            list.Add(instance);

          p = instance + what.Length;
        }
      }
      else
      {
        int toIdx = Math.Max(-1, fromIdx - length);
        for (int i = fromIdx, count = 0; count < maxCount && i >= 0; count++)
        {
          // LastIndexOf searches backwards from i over i - toIdx characters, down to toIdx + 1;
          // the next try starts just before the last match.
          int instance = where.LastIndexOf(what, i, i - toIdx);
          if (instance < 0)
            break;

          if (!word || IsWholeWord(what, where, instance))
            list.Add(instance);

          i = instance - 1;
        }
      }

      return list;
    }

    /// <summary>
    /// A match is a whole word when the characters right before and right after it are not letters
    /// or digits, or it touches the start or end of the text.
    /// </summary>
    public static bool IsWholeWord(string word, string text, int idx)
    {
      return !(idx > 0 && Char.IsLetterOrDigit(text, idx - 1)) &&
        !(idx + word.Length < text.Length && Char.IsLetterOrDigit(text, idx + word.Length));
    }
    
    #endregion

    #region Match objects/object arrays

    /// <summary>
    /// Returns whether the specified values match.
    /// </summary>
    /// <param name="v1">Value to compare.</param>
    /// <param name="v2">Value to compare.</param>
    public static bool AreObjectsEqual(object v1, object v2)
    {
      // Null and DBNull count as equal to each other; otherwise the first value's Equals decides.
      if (Utils.IsNull(v1) && Utils.IsNull(v2))
        return true;

      if (Utils.IsNull(v1) || Utils.IsNull(v2))
        return false;

      return v1.Equals(v2);
    }

    /// <summary>
    /// Returns whether the specified array of values match.
    /// </summary>
    /// <param name="v1">Array to compare.</param>
    /// <param name="v2">Array to compare.</param>
    /// <remarks>Note that this method works with empty arrays.</remarks>
    public static bool AreObjectArraysEqual(object[] v1, object[] v2)
    {
      // Null and zero-length arrays count as equal; otherwise the lengths must match and each pair
      // of elements must pass AreObjectsEqual.
      bool empty1 = (v1 == null || v1.Length == 0);
      bool empty2 = (v2 == null || v2.Length == 0);
      if (empty1 && empty2)
        return true;

      if (empty1 != empty2)
        return false;

      if (v1.Length != v2.Length)
        return false;

      for (int i = 0; i < v1.Length; i++)
        if (!Utils.AreObjectsEqual(v1[i], v2[i]))
          return false;

      return true;
    }

    #endregion

    #region Image/Metafile IO

    /// <summary>
    /// Removes every character that is not allowed in file names, so "a:b?.txt" becomes "ab.txt".
    /// </summary>
    public static string ValidateFileName(string s)
    {
      char[] invalidChars = Path.GetInvalidFileNameChars();
      foreach (char c in invalidChars)
        s = s.Replace(new string(c, 1), "");
      return s;
    }

    /// <summary>
    /// Returns the enhanced metafile bytes, or null when their size is 0.
    /// </summary>
    internal static byte[] GetMetafileData(Metafile metafile)
    {
      byte[] data = null;
      // GetHenhmetafile leaves the Metafile object unusable, which is why WriteMetafileToMemory
      // passes a clone.
      IntPtr henhmetafile = metafile.GetHenhmetafile();
      // The first call, with no buffer, only returns the size needed; the second fills a buffer of
      // that size.
      uint sz = Win32.GetEnhMetaFileBits(henhmetafile, 0, IntPtr.Zero);
      if (sz > 0)
      {
        data = new byte[sz] ;
        Win32.GetEnhMetaFileBits(henhmetafile, sz, data);
      }
      // The handle is deleted here whether or not any bytes were copied.
      Win32.DeleteEnhMetaFile(henhmetafile);

      return data;
    }

    /// <summary>
    /// Serializes a metafile to bytes on a clone, so the caller's object stays usable. WMF data
    /// gets the placeable header written in front of it, and EMF or EMF+ data is copied as it is;
    /// any other kind, or no data, gives null.
    /// </summary>
    public static byte[] WriteMetafileToMemory(Metafile metafile)
    {
      using (Metafile clone = (Metafile)metafile.Clone())
      {
        MetafileHeader header = clone.GetMetafileHeader();
        if (header.IsWmf())
        {
          int width = clone.Width;
          int height = clone.Height;
          float dpi = clone.VerticalResolution;
          IntPtr henh = clone.GetHenhmetafile();
          // Size query first, then a second call fills the buffer; a size of 0 returns null.
          uint sz = Win32.GetMetaFileBitsEx(henh, 0, IntPtr.Zero);
          if (sz > 0)
          {
            Win32.WMF_SPECIAL_HEADER wh = new Win32.WMF_SPECIAL_HEADER();
            // The header uses the placeable key written as is; its bounds are the pixel size and
            // Inch is the vertical resolution.
            wh.Key = 0x9AC6CDD7;
            wh.Handle = 0;
            wh.Left = 0;
            wh.Top = 0;
            wh.Right = (short)width;
            wh.Bottom = (short)height;
            wh.Inch = (ushort)dpi;
            wh.Reserved = 0;
            wh.Checksum = 0;
            // The checksum is the XOR of every 16-bit word in the header before it, with the
            // 32-bit Key and Reserved fields split into low and high halves.
            wh.Checksum ^= (ushort)(wh.Key & 0xffff);
            wh.Checksum ^= (ushort)((wh.Key & 0xffff0000) >> 16);
            wh.Checksum ^= wh.Handle;
            wh.Checksum ^= (ushort)wh.Left;
            wh.Checksum ^= (ushort)wh.Top;
            wh.Checksum ^= (ushort)wh.Right;
            wh.Checksum ^= (ushort)wh.Bottom;
            wh.Checksum ^= wh.Inch;
            wh.Checksum ^= (ushort)(wh.Reserved & 0xffff);
            wh.Checksum ^= (ushort)((wh.Reserved & 0xffff0000) >> 16);

            byte[] file = new byte[sz];
            Win32.GetMetaFileBitsEx(henh, sz, file);
            Win32.DeleteMetaFile(henh);

            using (MemoryStream ms = new MemoryStream())
            {
              using (BinaryWriter bw = new BinaryWriter(ms))
              {
                // Fields are written one by one in header order, followed by the raw metafile
                // records.
                bw.Write(wh.Key);
                bw.Write(wh.Handle);
                bw.Write(wh.Left);
                bw.Write(wh.Top);
                bw.Write(wh.Right);
                bw.Write(wh.Bottom);
                bw.Write(wh.Inch);
                bw.Write(wh.Reserved);
                bw.Write(wh.Checksum);
                bw.Write(file, 0, file.Length);

                return ms.ToArray();
              }
            }
          }
          else
          {
            return null;
          }
        }
        else if (header.IsEmfOrEmfPlus())
        {
          byte[] data = GetMetafileData(clone);

          if (data != null)
          {
            return data;
          }
          else
          {
            return null;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Returns false and writes nothing when the metafile gave no bytes.
    /// </summary>
    public static bool WriteMetafileToStream(Metafile metafile, Stream stream)
    {
      byte[] data = WriteMetafileToMemory(metafile);
      if (data == null)
        return false;
      stream.Write(data, 0, data.Length);
      return true;
    }

    /// <summary>
    /// FileMode.Create creates or truncates the file before writing, so it stays empty when
    /// WriteMetafileToStream returns false.
    /// </summary>
    public static bool WriteMetafileToFile(Metafile metafile, string fileName)
    {
      using (FileStream stream = new FileStream(fileName, FileMode.Create))
      {
        return WriteMetafileToStream(metafile, stream);
      }
    }

    /// <summary>
    /// Writes image to stream.
    /// </summary>
    public static ImageFormat WriteImageToStream(Image image, ImageFormat imageFormat, Stream stream)
    {
      // A metafile asked for as EMF or WMF is first written as raw metafile bytes, and Emf is
      // returned for either request. If that gives no data, the GDI+ encoder path below runs.
      if (image is Metafile)
      {
        if (imageFormat.Equals(ImageFormat.Emf) || imageFormat.Equals(ImageFormat.Wmf))
        {
          if (WriteMetafileToStream((Metafile)image, stream))
            return ImageFormat.Emf;
        }
      }

      // FindEncoder returns null when GDI+ has no encoder for the format; such a format is saved
      // as PNG.
      ImageCodecInfo encoder = (ImageCodecInfo)s_FindEncoderMethodInfo.Invoke(imageFormat, null);
      if (encoder == null)
      {
        try
        {
          // The return value tells the caller which format was actually written, or null when
          // nothing could be saved.
          image.Save(stream, ImageFormat.Png);
          return ImageFormat.Png;
        }
        catch
        {
          return null;
        }
      }
      else
      {
        try
        {
          image.Save(stream, imageFormat);
          return imageFormat;
        }
        catch
        {
          // A failed save in any format other than PNG is retried once as PNG; a failed PNG save
          // gives null.
          if (!imageFormat.Guid.Equals(ImageFormat.Png.Guid))
          {
            try
            {
              image.Save(stream, ImageFormat.Png);
              return ImageFormat.Png;
            }
            catch
            {
              return null;
            }
          }
          else
          {
            return null;
          }
        }
      }
    }

    /// <summary>
    /// Any failure, including failure to open the file, gives null; the file is opened with read
    /// sharing while it is written.
    /// </summary>
    public static ImageFormat WriteImageToFile(Image image, ImageFormat imageFormat, string fileName)
    {
      try
      {
        using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
          return Utils.WriteImageToStream(image, imageFormat, fs);
      }
      catch
      {
        return null;
      }
    }

#endregion

  }


}
