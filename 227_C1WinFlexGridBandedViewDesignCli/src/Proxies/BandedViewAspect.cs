using System.Collections.Generic;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.FlexGrid;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.FlexGrid.BandedView.Design.Client.Proxies
{
    /// <summary>
    /// The ProxyAspect for C1FlexGridBandedView.
    /// </summary>
    public class BandedViewAspect : ProxyAspect<ComponentProxy>
    {
        /// <summary>
        /// Creates an instance of BandedViewAspect based on the specified proxy.
        /// </summary>
        /// <param name="proxy">The proxy instance that this <see cref="ProxyAspect"/> wraps.</param>
        public BandedViewAspect(ComponentProxy proxy) :
            base(proxy)
        {
        }
        
        /// <summary>
        /// Send a request to add child band for the grid.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="caption">The caption.</param>
        public BandAspect AddBand(string name = "", string caption = "")
        {
            var response = Client.SendRequest<AddBandResponse>(new AddBandRequest(Proxy, name, caption));
            return response?.Band.ToObjectProxy().GetAspect<BandAspect>();
        }
        
        /// <summary>
        /// Sends a request to remove a band from the grid.
        /// </summary>
        /// <param name="band">band to remove from grid.</param>
        public void RemoveBand(object band)
        {
            // The grid proxy goes first as the owner and the band to remove second.
            Client.SendRequest<RemoveBandResponse>(new RemoveBandRequest(Proxy, band));
        }
        
        /// <summary>
        /// Sends a request to get the bands of the grid.
        /// </summary>
        /// <returns>Return an array of items containing the bands into the grid.</returns>
        public IEnumerable<BandAspect> GetBands()
        {
            var response = Client.SendRequest<GetBandsResponse>(new GetBandsRequest(Proxy));
            // A null response yields null rather than an empty sequence, so callers must check for
            // null.
            if (response == null)
                return null;
            return response.Bands.Cast<ObjectProxy>().Select(item => item.GetAspect<BandAspect>()).ToList();
        }
        
        /// <summary>
        /// Sends a request to set the bands for the grid.
        /// <param name="bands">array to containing the bands to set into the grid.</param>
        /// </summary>
        public void SetBands(object[] bands)
        {
            // As with the other calls, the matching response type is expected.
            Client.SendRequest<SetBandsResponse>(new SetBandsRequest(Proxy, bands));
        }

        [ExportProxyAspectFactory]
        private class Factory : ProxyAspect<ComponentProxy>.Factory<BandedViewAspect>
        {
            protected override BandedViewAspect CreateProxyAspect(ComponentProxy proxy)
            {
                return new BandedViewAspect(proxy);
            }

            protected override bool SupportsProxy(ComponentProxy proxy)
            {
                // Accepts every ComponentProxy, so any component proxy can be viewed as a banded
                // view.
                return true;
            }
        }
    }
}
