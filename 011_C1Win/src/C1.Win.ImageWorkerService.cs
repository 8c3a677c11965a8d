/*
 * Makes single-color copies of images and caches them, and loads images embedded in the assembly
 * into a cache shared by every instance. GetColoredImage checks a per-instance cache keyed by the
 * source image's hash code and a text form of the color. On a miss, RepaintImage copies the pixels
 * into an int array with PrepareScan and rebuilds a bitmap in the new color with
 * GenerateColoredGlyph. Both Clear overloads dispose cached copies, and Dispose clears the cache
 * and drops it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win
{
  internal class ImageWorkerService : IDisposable
  {
    private static Dictionary<string, Image> _resources = new Dictionary<string, Image>();
    /// <summary>
    /// Owns every image it holds, because both Clear overloads dispose entries; callers of
    /// GetColoredImage must not dispose what they get back.
    /// </summary>
    private Dictionary<string, Image> _images;

    public ImageWorkerService()
    {
      _images = new Dictionary<string, Image>();
    }

    public Image GetColoredImage(Image img, Color color)
    {
      if (img == null || color == Color.Transparent)
        return null;

      var colorStr = ConvertColorToString(color, "");
      // Keys look like "1234_Red" for a named color or "1234_10; 20; 30" for an opaque unnamed
      // one. Clear(Image) finds entries by the "hash_" prefix.
      var key = string.Format("{0}_{1}", img.GetHashCode().ToString(), colorStr);
      if (_images.ContainsKey(key))
        return _images[key];

      var newImage = RepaintImage(img, color);
      _images.Add(key, newImage);

      return newImage;
    }

    public static Image RepaintImage(Image img, Color color)
    {
      if (img == null || color == Color.Transparent)
        return null;

      int w = img.Width;
      int h = img.Height;
      int[] scan = PrepareScan(img, w, h);
      // The requested color's alpha is dropped, so 0x80FF0000 becomes 0x00FF0000; the output's
      // alpha comes from the source pixels instead.
      int c = color.ToArgb() & 0xFFFFFF;
      return GenerateColoredGlyph(scan, c, img.Size);
    }

    public static Image GetImageFromResource(string resourceName)
    {
      if (_resources.ContainsKey(resourceName))
        return _resources[resourceName];

      string str = GetFullResourceName(resourceName);
      using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(str))
      {
        // Copying into a new Bitmap frees the cached image from the stream. GDI+ needs that stream
        // to stay open for an image made by Image.FromStream, and the using block closes it.
        using (var loaded = Image.FromStream(stream))
          _resources[resourceName] = new Bitmap(loaded);
        return _resources[resourceName];
      }
    }

    public void Clear(Image sourceImage)
    {
      if (_images != null)
      {
        // Remove all items that were generated based on the specified image. 
        var itemName = string.Format("{0}_", sourceImage.GetHashCode().ToString());
        // ToArray takes a snapshot so entries can be removed while looping. Only keys that start
        // with this hash and its separator match.
        foreach (var key in _images.Keys.Where(x => x.StartsWith(itemName, StringComparison.Ordinal)).ToArray())
        {
          _images[key].Dispose();
          _images.Remove(key);
        }
      }
    }

    public void Clear()
    {
      if (_images != null)
      {
        foreach (var item in _images)
          item.Value.Dispose();
        _images.Clear();
      }
    }

    private static int[] PrepareScan(Image srcImage, int w, int h)
    {
      int area = w * h;
      int[] tempScan = new int[area];

      //1. Scan the glyph and prepare scan line.
      Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
      using (Graphics g = Graphics.FromImage(bmp))
      {
        g.DrawImage(srcImage, 0, 0, w, h);
      }
      // Drawing into a fresh 32bpp bitmap of size w by h first brings any source format to four
      // bytes per pixel. The stride is then exactly w*4, so one copy of w*h ints reads the whole
      // image.
      var bmpData = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
      Marshal.Copy(bmpData.Scan0, tempScan, 0, area);
      bmp.UnlockBits(bmpData);
      bmp.Dispose();
      // Turns a nonzero pixel's inverted red byte into its alpha byte: ~ flips every bit and << 8
      // moves red to the top. Opaque black 0xFF000000 gives 0xFFFFFF00, alpha 255; opaque white
      // gives 0, alpha 0. Zero pixels stay fully clear.
      for (int j = 0; j < area; j++)
        tempScan[j] = (tempScan[j] == 0) ? tempScan[j] : ~tempScan[j] << 8;
      return tempScan;
    }

    private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
    {
      int area = sz.Width * sz.Height;
      // Keeps only the top byte built by PrepareScan and writes the color into the low 24 bits,
      // changing scan in place; unchecked is needed because 0xFF000000 is above int.MaxValue.
      for (int m = 0; m < area; m++)
        scan[m] = (scan[m] & unchecked((int)0xFF000000)) | c;
      Bitmap bmp1 = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
      BitmapData bmpData1 = bmp1.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
      System.Runtime.InteropServices.Marshal.Copy(scan, 0, bmpData1.Scan0, area);
      bmp1.UnlockBits(bmpData1);
      return bmp1;
    }

    private static string GetFullResourceName(string resourceName)
    {
      Assembly a = Assembly.GetExecutingAssembly();
      // The leading dot makes "Icon.png" match only a whole last segment such as "X.Icon.png", not
      // "MyIcon.png". The first match in manifest order wins, and an empty string means no match.
      resourceName = "." + resourceName;
      string[] a1 = a.GetManifestResourceNames();
      string s = string.Empty;

      for (int i = 0; i < a1.Length; i++)
      {
        s = a1[i];
        if (s.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
        {
          return s;
        }
      }
      return string.Empty;
    }

    private static void ParseImages(Image batchImage, Image[] images)
    {
      if (batchImage != null)
      {
        Bitmap sourcebmp = null;
        int count = images.Length;
        int height = batchImage.Height;
        // Splits a horizontal strip into images.Length equal frames: 64 px wide with 4 slots gives
        // 16 px each, and integer division drops any leftover columns.
        int width = batchImage.Width / count;
        Rectangle destBmp = new Rectangle(0, 0, width, height);
        for (int i = 0; i < count; i++)
        {
          sourcebmp = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
          Graphics g = Graphics.FromImage(sourcebmp);
          g.DrawImage(batchImage, destBmp, new Rectangle(i * width, 0, width, height), GraphicsUnit.Pixel);
          g.Dispose();
          images[i] = sourcebmp;
        }
      }
    }

    /// <summary>
    /// Converts the color to string.
    /// </summary>
    /// <param name="c">The <see cref="Color" />.</param>
    /// <param name="emptyColorCaption"></param>
    /// <returns><see cref="String" /> that describes the color.</returns>
    private static string ConvertColorToString(Color c, string emptyColorCaption)
    {
      if (string.IsNullOrEmpty(emptyColorCaption))
        emptyColorCaption = string.Empty;
      // empty Color
      if (c.IsEmpty)
        return emptyColorCaption;

      // known color
      if (c.IsNamedColor)
        return c.Name;

      // GDI+ color
      if (c.A == 255)
        return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);

      // html color with alpha
      return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);        // ARGB
    }

    //-------------------------------------------------------------------------------

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Clear();
        _images = null;
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
