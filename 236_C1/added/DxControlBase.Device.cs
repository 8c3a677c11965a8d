using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using Device = C1.Util.DX.Direct2D.Device;

namespace C1.Win.FlexReport
{
    // The host control's device resources, which its render loop and OnHandleCreated create and DiscardDeviceResources
    // releases (in no part): the Direct2D device, a swap chain of the control's window at its size, and the device
    // context drawing into the swap chain's back buffer.
    public partial class DxControlBase
    {
        /// <summary>
        /// Creates the <see cref="Device"/>, the swap chain and the <see cref="DeviceContext"/> drawing into its buffer;
        /// a derived class creates its own device resources after calling this.
        /// </summary>
        protected virtual void CreateDeviceResources()
        {
            _vpWidth = Width;
            _vpHeight = Height;
            UpdateContentRect(_vpWidth, _vpHeight);
            if (_d2dDevice == null)
                _d2dDevice = Device.Create(_d2dFactory);
            using (var factory = Factory2.Create())
                _swapChain = factory.CreateSwapChainForHwnd(Handle, _vpWidth, _vpHeight, C1.Util.DX.DXGI.Format.B8G8R8A8Unorm);
            _d2dContext = _d2dDevice.CreateDeviceContext(DeviceContextOptions.None);
            // The context keeps its own reference to the target, so the surface and bitmap are released once bound.
            var surface = new Surface2(_swapChain.GetBuffer(0, DXUtil.GetGuidFromType(typeof(Surface2))));
            var target = _d2dContext.CreateBitmap1FromDxgiSurface(surface, _bmpPropsOutput);
            surface.Dispose();
            _d2dContext.SetTarget(target);
            target.Dispose();
            _deviceResourcesCreated = true;
        }
    }
}
