using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.Common;
using C1.Win.Design.Protocol.Endpoints.FlexGrid;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;

namespace C1.Win.FlexGrid.BandedView.Design.Client.Proxies
{
    /// <summary>
    /// The ProxyAspect for FlexGridBand.
    /// </summary>
    public class BandAspect : ProxyAspect<ObjectProxy>
    {
        /// <summary>
        /// Creates an instance of BandAspect based on the specified proxy.
        /// </summary>
        /// <param name="proxy">The proxy instance that this <see cref="ProxyAspect"/> wraps.</param>
        public BandAspect(ObjectProxy proxy) :
            base(proxy)
        {
        }

        /// <summary>
        /// Retrieves the 'Name' property of the object.
        /// </summary>
        /// <returns>The property value if found; otherwise null.</returns>
        public string GetName()
        {
            return (string)Proxy.GetPropertyValue("Name");
        }

        /// <summary>
        /// Retrieves the 'Caption' property of the object.
        /// </summary>
        /// <returns>The property value if found; otherwise null.</returns>
        public string GetCaption()
        {
            return (string)Proxy.GetPropertyValue("Caption");
        }

        /// <summary>
        /// Retrieves the child bands of the FlexGridBand.
        /// </summary>
        /// <returns>The child bands if any ; otherwise null.</returns>
        public IEnumerable<BandAspect> GetChildern()
        {
            var response = Client.SendRequest<GetBandsResponse>(new GetBandsRequest(Proxy));
            // A null response yields null rather than an empty sequence, so callers must check for
            // null.
            if (response == null)
                return null;
            // Each returned band becomes a BandAspect; the list is materialized here so the caller
            // does not re-enumerate the response.
            return response.Bands.Cast<ObjectProxy>().Select(item => item.GetAspect<BandAspect>()).ToList();
        }

        /// <summary>
        /// Sends a request to retrieve the image resource associated with the object.
        /// </summary>
        /// <returns>an Image containing the image resource associated with the object; otherwise null.</returns>
        public System.Drawing.Image GetImage()
        {
            // Any null along the chain (no response, no image, or a non-proxy image) makes the
            // result null.
            return (Client.SendRequest<GetImageResponse>(new GetImageRequest(Proxy))?.Image as ObjectProxy)?
                .GetAspect<ImageAspect>()?
                .AsImage();
        }

        /// <summary>
        /// Sets the image resource associated with the object.
        /// </summary>
        /// <param name="image">A System.Drawing.Image containing the image resource to save.</param>
        public void SetImage(System.Drawing.Image image)
        {
            Client.SendRequest<SetImageResponse>(new SetImageRequest(Proxy, ImageData.From(image)));
        }

        /// <summary>
        /// Send a request to add child bands for FlexGridBand.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="caption">The caption.</param>
        public BandAspect AddBand(string name = "", string caption = "")
        {
            var response = Client.SendRequest<AddBandResponse>(new AddBandRequest(Proxy, name, caption));
            // Null when the server gives no response; the new band is returned as a BandAspect
            // over its proxy.
            return response?.Band.ToObjectProxy().GetAspect<BandAspect>();
        }
        
        /// <summary>
        /// Send a request to remove a child band for FlexGridBand.
        /// </summary>
        /// <param name="parant">The parent.</param>
        public void RemoveBand(object parant)
        {
            // Unlike the grid-level removal, the band passed here goes first as the owner and this
            // band's own proxy second, being the one removed.
            Client.SendRequest<RemoveBandResponse>(new RemoveBandRequest(parant, Proxy));
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ObjectProxy>.Factory<BandAspect>
        {
            protected override BandAspect CreateProxyAspect(ObjectProxy proxy)
            {
                return new BandAspect(proxy);
            }

            protected override bool SupportsProxy(ObjectProxy proxy)
            {
                // Accepts every ObjectProxy, so any object proxy can be viewed as a band.
                return true;
            }
        }
    }
}
