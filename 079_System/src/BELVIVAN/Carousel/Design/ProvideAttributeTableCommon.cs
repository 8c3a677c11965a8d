using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using System.ComponentModel;


namespace BELVIVAN.Carousel.Design
{
    /// <summary>
    /// Provides metadata for VS Designer supporting Browsable attributes.
    /// </summary>
    public class ProvideAttributeTableCommon : ProvideAttributeTableBase
    {
        /// <summary>
        /// Runs while the designer attribute table is built; add further hide calls here.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // hide C1CarouselPanel 
            NoBrowsable("C1CarouselPanel");

        }

    }

}
