// Stand-in additions for the FlexViewer's DirectX toolkit (065): custom effects (the toolkit's recolouring effect
// runs as a per-pixel function over a rectangle of its input bitmap, through GDI+ bitmaps), drawing an effect's
// output image at a point, the three-argument rectangle outline, blank Direct2D bitmaps of a size, the text rendering
// parameters of a context, and reading a bitmap's resolution into out parameters.
using System;
using System.Collections.Generic;
using SD = System.Drawing;
using SDD = System.Drawing.Drawing2D;
using SDI = System.Drawing.Imaging;

// In namespace C1, which encloses the toolkit's namespaces, so the call binds to this one class whichever of
// C1.Util.DX and C1.Util.DX.Direct2D a file imports (095's callers pass ref and take the instance method).
namespace C1
{
    public static class BitmapDpiExtensions
    {
        /// <summary>The bitmap's resolution in dots per inch; none recorded is Direct2D's default, 96.</summary>
        public static void GetDpi(this C1.Util.DX.Direct2D.Bitmap bitmap, out float dpiX, out float dpiY)
        {
            dpiX = 0;
            dpiY = 0;
            bitmap.GetDpi(ref dpiX, ref dpiY);
            if (dpiX <= 0)
                dpiX = 96f;
            if (dpiY <= 0)
                dpiY = 96f;
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    /// <summary>The property table of an effect (Direct2D's ID2D1Properties): boolean system properties such as the cache flag.</summary>
    public interface Properties
    {
        void SetValue(int index, bool value);
    }

    /// <summary>
    /// Base of a custom effect as this stand-in runs it: the rectangle of the input it reads and the function from an
    /// input pixel to an output pixel (straight, not premultiplied, colours), in place of a transform graph and a
    /// pixel shader.
    /// </summary>
    public abstract class CustomEffectBase : ComObject
    {
        internal Effect Owner { get; set; }

        /// <summary>The part of the input the effect reads; the whole input by default.</summary>
        public virtual RectL GetInputRect(int inputWidth, int inputHeight)
        {
            return new RectL(0, 0, inputWidth, inputHeight);
        }

        public abstract ColorF ShadePixel(ColorF color);

        /// <summary>True when the output is the input mirrored left to right (for right-to-left layouts).</summary>
        public virtual bool MirrorsOutput
        {
            get { return false; }
        }

        /// <summary>Tells the effect that its output must be made again (a property changed).</summary>
        protected void InvalidateOutput()
        {
            if (Owner != null)
                Owner.InvalidateOutput();
        }
    }

    public partial class Effect : Properties
    {
        readonly Dictionary<int, bool> _flags = new Dictionary<int, bool>();
        SD.Bitmap _output;
        Bitmap _renderedInput;

        /// <summary>Registers the custom effect class T with the factory and creates an effect running it.</summary>
        public static Effect RegisterAndCreateCustom<T>(Factory1 factory, DeviceContext context) where T : CustomEffectBase, new()
        {
            var custom = new T();
            var effect = new Effect(typeof(T).GUID) { CustomEffect = custom };
            custom.Owner = effect;
            return effect;
        }

        /// <summary>The custom effect object the effect runs (null for a built-in effect).</summary>
        public CustomEffectBase CustomEffect { get; private set; }

        public void SetValue(int index, bool value)
        {
            _flags[index] = value;
        }

        internal void InvalidateOutput()
        {
            if (_output != null)
                _output.Dispose();
            _output = null;
        }

        /// <summary>
        /// The effect's output: the custom effect's input rectangle of the input bitmap, each pixel run through its
        /// function (made once and kept until the input or a property changes).
        /// </summary>
        public Image Output
        {
            get
            {
                if (_renderedInput != Input)
                    InvalidateOutput();
                if (_output == null && CustomEffect != null && Input != null && Input.Image != null)
                {
                    _output = Render(Input.Image);
                    _renderedInput = Input;
                }
                return _output == null ? null : new Image(_output);
            }
        }

        SD.Bitmap Render(SD.Bitmap input)
        {
            var r = CustomEffect.GetInputRect(input.Width, input.Height);
            var rect = SD.Rectangle.Intersect(new SD.Rectangle(r.Left, r.Top, r.Width, r.Height), new SD.Rectangle(0, 0, input.Width, input.Height));
            var output = new SD.Bitmap(Math.Max(1, rect.Width), Math.Max(1, rect.Height), SDI.PixelFormat.Format32bppArgb);
            if (input.HorizontalResolution > 0 && input.VerticalResolution > 0)
                output.SetResolution(input.HorizontalResolution, input.VerticalResolution);
            for (int y = 0; y < rect.Height; y++)
            {
                for (int x = 0; x < rect.Width; x++)
                {
                    var c = input.GetPixel(rect.X + x, rect.Y + y);
                    var shaded = CustomEffect.ShadePixel(new ColorF(c));
                    output.SetPixel(CustomEffect.MirrorsOutput ? rect.Width - 1 - x : x, y, shaded.ToColor());
                }
            }
            return output;
        }

        protected override void Dispose(bool disposing)
        {
            InvalidateOutput();
            base.Dispose(disposing);
        }
    }

    public partial class Bitmap1
    {
        /// <summary>A blank (transparent) bitmap of size pixels; data, if given, is copied into it, pitch bytes a row.</summary>
        public static Bitmap1 Create(DeviceContext context, Size2L size, byte[] data, int pitch, BitmapProperties1 properties)
        {
            var format = properties.PixelFormat.AlphaMode == AlphaMode.Premultiplied ? SDI.PixelFormat.Format32bppPArgb : SDI.PixelFormat.Format32bppArgb;
            var bmp = new SD.Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), format);
            if (properties.DpiX > 0 && properties.DpiY > 0)
                bmp.SetResolution(properties.DpiX, properties.DpiY);
            if (data != null)
            {
                var bd = bmp.LockBits(new SD.Rectangle(0, 0, bmp.Width, bmp.Height), SDI.ImageLockMode.WriteOnly, format);
                try
                {
                    for (int y = 0; y < size.Height; y++)
                        System.Runtime.InteropServices.Marshal.Copy(data, y * pitch, bd.Scan0 + y * bd.Stride, 4 * size.Width);
                }
                finally
                {
                    bmp.UnlockBits(bd);
                }
            }
            return new Bitmap1(bmp, properties);
        }
    }

    public partial class DeviceContext
    {
        DirectWrite.RenderingParams _textRenderingParams;

        /// <summary>Kept for the context; GDI+ draws text with its own antialiasing.</summary>
        public void SetTextRenderingParams(DirectWrite.RenderingParams textRenderingParams)
        {
            _textRenderingParams = textRenderingParams;
        }

        public DirectWrite.RenderingParams GetTextRenderingParams()
        {
            return _textRenderingParams;
        }

        /// <summary>Draws the image with its top left corner at offset, at its size in device-independent pixels.</summary>
        internal void DrawImageAt(Image image, Point2F offset, InterpolationMode interpolationMode, CompositeMode compositeMode)
        {
            if (_g == null || image == null || image.Target == null)
                return;
            var img = image.Target;
            float dpiX = img.HorizontalResolution > 0 ? img.HorizontalResolution : 96f, dpiY = img.VerticalResolution > 0 ? img.VerticalResolution : 96f;
            float w = img.Width * 96f / dpiX, h = img.Height * 96f / dpiY;
            var state = _g.Save();
            if (compositeMode == CompositeMode.SourceCopy)
                _g.CompositingMode = SDD.CompositingMode.SourceCopy;
            _g.InterpolationMode = interpolationMode == InterpolationMode.NearestNeighbor ? SDD.InterpolationMode.NearestNeighbor : SDD.InterpolationMode.HighQualityBicubic;
            _g.PixelOffsetMode = SDD.PixelOffsetMode.Half;
            _g.DrawImage(img, new SD.RectangleF(offset.X, offset.Y, w, h));
            _g.Restore(state);
        }
    }

    public abstract partial class RenderTarget
    {
        public void DrawRectangle(RectF rect, Brush brush, float strokeWidth)
        {
            DrawingContext.DrawRectangle(rect, brush, strokeWidth, null);
        }

        public void DrawImage(Image image, Point2F targetOffset, InterpolationMode interpolationMode, CompositeMode compositeMode)
        {
            DrawingContext.DrawImageAt(image, targetOffset, interpolationMode, compositeMode);
        }
    }
}
