using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// The toolkit's recolouring effect (in no part, written from IRecoloringEffect and its callers, the scroll bar's
    /// arrows, the scroll viewer's pan spot and the viewer's outline buttons): it reads InputRect of a glyph bitmap
    /// and paints it in four channel colours. Glyph images are drawn in black, white, blue and magenta; a pixel is
    /// read as a mix of those four (green is the white part, red minus green the magenta part, blue minus red the
    /// blue part, the rest black) and the same mix of the channel colours is painted, at the pixel's alpha.
    /// </summary>
    internal class RecoloringEffect : CustomEffectBase, IRecoloringEffect
    {
        private Effect _effect;
        private RectL _inputRect;
        private ColorF _channelBlack;
        private ColorF _channelWhite;
        private ColorF _channelBlue;
        private ColorF _channelMagenta;

        public RectL InputRect
        {
            get { return _inputRect; }
            set { _inputRect = value; InvalidateOutput(); }
        }

        public ColorF ChannelBlack
        {
            get { return _channelBlack; }
            set { _channelBlack = value; InvalidateOutput(); }
        }

        public ColorF ChannelWhite
        {
            get { return _channelWhite; }
            set { _channelWhite = value; InvalidateOutput(); }
        }

        public ColorF ChannelBlue
        {
            get { return _channelBlue; }
            set { _channelBlue = value; InvalidateOutput(); }
        }

        public ColorF ChannelMagenta
        {
            get { return _channelMagenta; }
            set { _channelMagenta = value; InvalidateOutput(); }
        }

        public Image Image
        {
            get { return _effect != null ? _effect.Output : null; }
        }

        public int ImagePixelWidth
        {
            get { return _inputRect.Width; }
        }

        public int ImagePixelHeight
        {
            get { return _inputRect.Height; }
        }

        public void SetEffect(Effect effect)
        {
            _effect = effect;
        }

        public override RectL GetInputRect(int inputWidth, int inputHeight)
        {
            return _inputRect.HasSpace ? _inputRect : base.GetInputRect(inputWidth, inputHeight);
        }

        public override ColorF ShadePixel(ColorF color)
        {
            float white = Clamp(color.G);
            float magenta = Clamp(color.R - color.G);
            float blue = Clamp(color.B - color.R);
            float black = Clamp(1f - white - magenta - blue);

            // Mixed in premultiplied form, so a transparent channel adds nothing.
            float a = black * _channelBlack.A + white * _channelWhite.A + blue * _channelBlue.A + magenta * _channelMagenta.A;
            var result = new ColorF();
            if (a > 0f)
            {
                result.R = (black * _channelBlack.A * _channelBlack.R + white * _channelWhite.A * _channelWhite.R + blue * _channelBlue.A * _channelBlue.R + magenta * _channelMagenta.A * _channelMagenta.R) / a;
                result.G = (black * _channelBlack.A * _channelBlack.G + white * _channelWhite.A * _channelWhite.G + blue * _channelBlue.A * _channelBlue.G + magenta * _channelMagenta.A * _channelMagenta.G) / a;
                result.B = (black * _channelBlack.A * _channelBlack.B + white * _channelWhite.A * _channelWhite.B + blue * _channelBlue.A * _channelBlue.B + magenta * _channelMagenta.A * _channelMagenta.B) / a;
            }
            result.A = Clamp(a) * color.A;
            return result;
        }

        private static float Clamp(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }

        protected override void Dispose(bool disposing)
        {
            if (_effect != null)
            {
                var effect = _effect;
                _effect = null;
                effect.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
