using System;
using System.IO;
using C1.Win.Bitmap;
using Xunit;
using SD = System.Drawing;

public class BitmapTests
{
    // A 2x1 PNG: red on the left, blue on the right.
    static MemoryStream RedBluePng()
    {
        var ms = new MemoryStream();
        using (var bmp = new SD.Bitmap(2, 1))
        {
            bmp.SetPixel(0, 0, SD.Color.Red);
            bmp.SetPixel(1, 0, SD.Color.Blue);
            bmp.Save(ms, SD.Imaging.ImageFormat.Png);
        }
        ms.Position = 0;
        return ms;
    }

    static int Argb(SD.Bitmap bmp, int x, int y) { return bmp.GetPixel(x, y).ToArgb(); }

    [Fact]
    public void Load_DecodesPngWithSizeFormatAndPixels()
    {
        using (var c1 = new C1Bitmap())
        {
            c1.Load(RedBluePng());
            Assert.Equal(ContainerFormat.Png, c1.ContainerFormat);
            Assert.Equal(2, c1.PixelWidth);
            Assert.Equal(1, c1.PixelHeight);
            using (var gdi = c1.ToGdiBitmap())
            {
                Assert.Equal(SD.Color.Red.ToArgb(), Argb(gdi, 0, 0));
                Assert.Equal(SD.Color.Blue.ToArgb(), Argb(gdi, 1, 0));
            }
        }
    }

    [Fact]
    public void Transform_RotatesAndConvertsIntoNewBitmap()
    {
        using (var c1 = new C1Bitmap())
        {
            c1.Load(RedBluePng());
            using (var t = c1.Transform(new FlipRotator(TransformOptions.Rotate90), new FormatConverter(PixelFormat.Format24bppBGR)))
            using (var gdi = t.ToGdiBitmap())
            {
                Assert.Equal(1, t.PixelWidth);
                Assert.Equal(2, t.PixelHeight);
                Assert.Equal(PixelFormat.Format24bppBGR, t.PixelFormat);
                Assert.Equal(SD.Color.Red.ToArgb(), Argb(gdi, 0, 0));
                Assert.Equal(SD.Color.Blue.ToArgb(), Argb(gdi, 0, 1));
            }
            Assert.Equal(2, c1.PixelWidth);
        }
    }

    [Fact]
    public void Save_WritesPngThatReloads()
    {
        using (var c1 = new C1Bitmap())
        {
            c1.Load(RedBluePng());
            var ms = new MemoryStream();
            c1.Save(ms, ContainerFormat.Png, new PngOptions { SourceRect = new ImageRect(1, 0, 1, 1) });
            ms.Position = 0;
            using (var back = new SD.Bitmap(ms))
            {
                Assert.Equal(1, back.Width);
                Assert.Equal(SD.Color.Blue.ToArgb(), Argb(back, 0, 0));
            }
        }
    }

    [Fact]
    public void Load_AppliesRectangleAfterTransforms()
    {
        using (var c1 = new C1Bitmap())
        {
            // After the rotation the image is 1x2, so the rectangle (0,1,1,1) is its lower (blue) pixel.
            c1.Load(RedBluePng(), ContainerFormat.Png, new ImageRect(0, 1, 1, 1), new FlipRotator(TransformOptions.Rotate90));
            using (var gdi = c1.ToGdiBitmap())
                Assert.Equal(SD.Color.Blue.ToArgb(), Argb(gdi, 0, 0));
        }
    }

    [Fact]
    public void Save_RejectsFormatsWithoutEncoderAndWrongOptions()
    {
        using (var c1 = new C1Bitmap())
        {
            c1.Load(RedBluePng());
            Assert.Throws<ArgumentException>(() => c1.Save(new MemoryStream(), ContainerFormat.Ico));
            Assert.Throws<InvalidCastException>(() => c1.Save(new MemoryStream(), ContainerFormat.Jpeg, new PngOptions()));
        }
    }

    [Fact]
    public void CreateImage_RejectedSizeLeavesNoImage()
    {
        using (var c1 = new C1Bitmap())
        {
            c1.Load(RedBluePng());
            Assert.Throws<ArgumentException>(() => c1.CreateImage(0, 5, PixelFormat.Format32bppBGRA));
            Assert.False(c1.HasImage);
            Assert.Throws<Exception>(() => c1.ToGdiBitmap());
        }
    }
}
