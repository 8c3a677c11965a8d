// Stand-in additions for the FlexViewer's host control DxControl (065): the DXGI device, adapter and output it makes
// its window swap chain with (the swap chain's description is in 065_C1/added/DxgiSwapChainDescription.cs). The
// Direct3D device of D3D11.CreateDevice gives this DXGI device; the swap chain is the GDI+ one of Dxgi.cs.
using System;

namespace C1.Util.DX.DXGI
{
    /// <summary>The DXGI side of a Direct3D device.</summary>
    public class Device1 : ComObject
    {
        int _maximumFrameLatency = 3;

        public Adapter GetAdapter()
        {
            return new Adapter();
        }

        /// <summary>The most frames the device may queue before presenting (DXGI's default is 3).</summary>
        public void SetMaximumFrameLatency(int maxLatency)
        {
            _maximumFrameLatency = maxLatency;
        }

        public int GetMaximumFrameLatency()
        {
            return _maximumFrameLatency;
        }
    }

    /// <summary>The display adapter of a device: its factory and its outputs.</summary>
    public class Adapter : ComObject
    {
        public T GetParent<T>() where T : ComObject
        {
            if (typeof(T) == typeof(Factory2))
                return (T)(ComObject)Factory2.Create();
            throw new NotSupportedException(typeof(T).Name);
        }

        public Output GetOutput(int output)
        {
            return new Output();
        }
    }

    /// <summary>A display output; GDI+ presenting has no vertical blank to wait for, so it waits one frame time.</summary>
    public class Output : ComObject
    {
        public void WaitForVBlank()
        {
            System.Threading.Thread.Sleep(16);
        }
    }
}
