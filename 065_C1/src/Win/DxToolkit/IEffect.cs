/*
 * Declares the contract for Direct2D effect wrappers that expose an output image with its pixel
 * size and take an effect through SetEffect, plus a recoloring variant.
 */
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.WIC;

namespace C1.Win.DxToolkit
{
    internal interface IEffect : IDisposable
    {
        C1.Util.DX.Direct2D.Image Image { get; }

        int ImagePixelWidth { get; }

        int ImagePixelHeight { get; }

        void SetEffect(C1.Util.DX.Direct2D.Effect effect);
    }

    /// <summary>
    /// Adds an input rectangle and four channel colors.
    /// </summary>
    internal interface IRecoloringEffect : IEffect, IDisposable
    {
        C1.Util.DX.RectL InputRect { get; set; }

        C1.Util.DX.ColorF ChannelBlack { get; set; }

        C1.Util.DX.ColorF ChannelWhite { get; set; }

        C1.Util.DX.ColorF ChannelBlue { get; set; }

        C1.Util.DX.ColorF ChannelMagenta { get; set; }
    }
}
