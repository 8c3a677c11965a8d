/*
 * Declares an empty proxy designer for the banded view that takes all of its behavior from
 * C1ComponentProxyDesigner.
 */
namespace C1.Win.FlexGrid.BandedView.Design.Client.Designers
{
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using C1.Win.Design.Client.Designers.Generic;

	internal class C1FlexGridBandedViewProxyDesigner : C1ComponentProxyDesigner
	{
	}
}
