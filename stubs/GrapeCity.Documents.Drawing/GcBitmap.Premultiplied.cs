// Stand-in for the maker's imaging library, the members the document engine's Direct2D back end calls through
// 095's GcBitmapExt.ToD2DBitmap (src/GrapeCity/Documents/Imaging): whether the bitmap is opaque, and its pixels
// converted to and from premultiplied alpha in place.
namespace GrapeCity.Documents.Imaging
{
    public partial class GcBitmap
    {
        /// <summary>Whether every pixel is to be taken as opaque (the alpha bytes are then ignored).</summary>
        public bool Opaque { get; set; }

        /// <summary>Whether the colour bytes are premultiplied by alpha.</summary>
        public bool Premultiplied { get; private set; }

        /// <summary>Multiplies the colour bytes of every pixel by its alpha; nothing when they are already.</summary>
        public void ConvertToPremultipliedAlpha()
        {
            if (Premultiplied)
                return;
            for (int i = 0; i < _data.Length; i += 4)
            {
                int a = _data[i + 3];
                if (a == 255)
                    continue;
                _data[i] = (byte)((_data[i] * a + 127) / 255);
                _data[i + 1] = (byte)((_data[i + 1] * a + 127) / 255);
                _data[i + 2] = (byte)((_data[i + 2] * a + 127) / 255);
            }
            Premultiplied = true;
        }

        /// <summary>Divides the colour bytes of every pixel by its alpha; nothing when they are not premultiplied.</summary>
        public void ConvertFromPremultipliedAlpha()
        {
            if (!Premultiplied)
                return;
            for (int i = 0; i < _data.Length; i += 4)
            {
                int a = _data[i + 3];
                if (a == 255 || a == 0)
                    continue;
                _data[i] = (byte)System.Math.Min(255, (_data[i] * 255 + a / 2) / a);
                _data[i + 1] = (byte)System.Math.Min(255, (_data[i + 1] * 255 + a / 2) / a);
                _data[i + 2] = (byte)System.Math.Min(255, (_data[i + 2] * 255 + a / 2) / a);
            }
            Premultiplied = false;
        }
    }
}
