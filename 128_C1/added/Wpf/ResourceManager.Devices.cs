using System;

namespace BELVIVAN.Chart
{
    internal partial class ResourceManager
    {
        /// <summary>
        /// Creates what the Direct2D drawing stands on: the Direct3D 11 device with its immediate context, the
        /// DXGI factory, the Direct2D device, the event query that <see cref="Wait"/> ends, and the drawing
        /// surface at the size of the panel (at least one pixel).
        /// </summary>
        private void CreateDeviceResources()
        {
            _d3dDevice = C1.Util.DX.Direct3D11.Device.Create();
            _d3dContext = _d3dDevice.ImmediateContext;
            _dxgiFactory = C1.Util.DX.DXGI.Factory2.Create();
            _d2dDevice = C1.Util.DX.Direct2D.Device.Create(_d2dFactory);
            _query = C1.Util.DX.Direct3D11.Query.Create(_d3dDevice, new C1.Util.DX.Direct3D11.QueryDescription { Type = C1.Util.DX.Direct3D11.QueryType.Event });
            _deviceResourcesCreated = true;
            ResizeContent(Size(_panel.Width), Size(_panel.Height), true);
        }

        private static double Size(double length)
        {
            return double.IsNaN(length) ? 1 : Math.Max(1, length);
        }
    }
}
