// Stand-in additions for the WPF viewer's toolkit host (part 244, BELVIVAN.DxToolkit's DxHost): the back buffer as
// a typed surface, presenting with the default sync, converting a bitmap's pixel format with the default dither and
// palette, and a colour from WPF's colour (this stand-in does not reference WPF: the colour's A, R, G, B bytes are
// read by name).
using System;

namespace C1.Util.DX.DXGI
{
    public partial class SwapChain1
    {
        /// <summary>The back buffer as a surface of type T (Surface2).</summary>
        public T GetBuffer<T>(int buffer) where T : Surface2
        {
            return (T)new Surface2(GetBuffer(buffer, typeof(T).GUID));
        }

        /// <summary>Presents on the next vertical blank, the whole buffer.</summary>
        public bool Present1()
        {
            return Present1(1, PresentFlags.None, null);
        }
    }
}

namespace C1.Util.DX.WIC
{
    public partial class FormatConverter
    {
        /// <summary>Converts to dstFormat with no dithering, no palette and no alpha threshold.</summary>
        public void Initialize(BitmapSource source, Guid dstFormat)
        {
            Initialize(source, dstFormat, BitmapDitherType.None, null, 0.0, BitmapPaletteType.Custom);
        }
    }
}

namespace C1.Util.DX
{
    public partial struct ColorF
    {
        /// <summary>
        /// A colour from a colour struct with byte properties A, R, G and B (WPF's System.Windows.Media.Color).
        /// </summary>
        public ColorF(ValueType color)
        {
            var type = color.GetType();
            Func<string, float> component = name =>
            {
                var property = type.GetProperty(name);
                if (property == null || property.PropertyType != typeof(byte))
                    throw new ArgumentException("Not a colour with byte A, R, G, B components: " + type, nameof(color));
                return (byte)property.GetValue(color) / 255f;
            };
            A = component("A");
            R = component("R");
            G = component("G");
            B = component("B");
        }
    }
}
