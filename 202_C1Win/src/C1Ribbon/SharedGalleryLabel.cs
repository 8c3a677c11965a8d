using C1.Win.C1Ribbon;


namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// RibbonGalleryLabel shared class
	/// </summary>
	/// <remarks>
	/// This item intended to be displayed inside a RibbonGallery.
	/// </remarks>
	internal class SharedGalleryLabel : SharedGalleryBaseItem
	{
		/// <summary>
		/// RibbonGalleryLabel constructor
		/// </summary>
		/// <param name="firstElement">Indicates the first Gallery label</param>
		internal SharedGalleryLabel(XRibbonGalleryLabel firstElement) : base(firstElement)
		{
		}
	}
}
