// Stand-in additions for the FlexViewer's DirectX toolkit (065): the DirectWrite factory of version 1 and the text
// rendering parameters its host interface (IDxHostControl) hands to the elements.
using System;

namespace C1.Util.DX.DirectWrite
{
    /// <summary>The DirectWrite factory of version 1: the same measuring factory (GDI+).</summary>
    public partial class Factory1 : Factory
    {
        public static new Factory1 Create(FactoryType factoryType)
        {
            return new Factory1();
        }
    }

    /// <summary>Text rendering parameters, kept by the device context they are set on (GDI+ draws text its own way).</summary>
    public partial class RenderingParams : ComObject
    {
    }
}
