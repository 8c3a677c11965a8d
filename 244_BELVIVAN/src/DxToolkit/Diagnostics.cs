/*
 * Declares contracts for Direct2D image effects: IEffect exposes a disposable output image with
 * its pixel size and accepts an effect, while IRecoloringEffect adds an input rectangle and four
 * channel colors.
 */
#region ** header **

using System;

#endregion ** header **

#region ** effects

namespace BELVIVAN.DxToolkit
{
    interface IEffect : IDisposable
    {
        Util.DX.Direct2D.Image Image { get; }

        int ImagePixelWidth { get; }

        int ImagePixelHeight { get; }

        void SetEffect(Util.DX.Direct2D.Effect effect);
    }

    /// <summary>
    /// Extends IEffect, so implementers must also supply the image, its size and disposal.
    /// </summary>
    interface IRecoloringEffect : IEffect
    {
        Util.DX.RectL InputRect { get; set; }

        Util.DX.ColorF ChannelBlack { get; set; }

        Util.DX.ColorF ChannelWhite { get; set; }

        Util.DX.ColorF ChannelBlue { get; set; }

        Util.DX.ColorF ChannelMagenta { get; set; }
    }
}
#endregion ** effects
